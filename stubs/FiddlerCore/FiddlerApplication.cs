// Stand-in for FiddlerCore, which no package registry serves: a small local HTTP proxy with only
// the members that PandoraCapture calls. It differs from FiddlerCore in that it proxies plain HTTP
// only (no HTTPS decryption, no CONNECT), listens on 127.0.0.1 alone, and accepts the
// RegisterAsSystemProxy flag but does nothing with it, since a system proxy is a Windows host
// setting. Each client connection carries one request, forwarded with HttpWebRequest, so the
// machine's default proxy is followed.
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Fiddler
{
    public delegate void SessionStateHandler(Session oSession);

    [Flags]
    public enum FiddlerCoreStartupFlags
    {
        RegisterAsSystemProxy = 1,
        Default = RegisterAsSystemProxy
    }

    public static class FiddlerApplication
    {
        static readonly string[] HopByHop = { "transfer-encoding", "connection", "keep-alive", "proxy-connection" };
        static TcpListener listener;

        /// <summary>
        /// Raised when a request has been read, before it is forwarded.
        /// </summary>
        public static event SessionStateHandler BeforeRequest;

        /// <summary>
        /// Raised after the response has gone back to the client.
        /// </summary>
        public static event SessionStateHandler AfterSessionComplete;

        public static void Startup(int port, FiddlerCoreStartupFlags flags)
        {
            var running = new TcpListener(IPAddress.Loopback, port);
            running.Start();
            listener = running;
            new Thread(() => Accept(running)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening and frees the port. Does nothing when no proxy runs.
        /// </summary>
        public static void Shutdown()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        static void Accept(TcpListener running)
        {
            try
            {
                while (true)
                {
                    var client = running.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop was called.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    AfterSessionComplete?.Invoke(Forward(client.GetStream()));
                }
                catch (Exception ex)
                {
                    // One failed connection must not stop the listener.
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }
        }

        static Session Forward(NetworkStream stream)
        {
            var requestLine = ReadLine(stream).Split(' ');
            var request = (HttpWebRequest)WebRequest.Create(requestLine[1]);
            request.Method = requestLine[0];
            request.AllowAutoRedirect = false;
            long contentLength = 0;
            for (var line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
            {
                var colon = line.IndexOf(':');
                var name = line.Substring(0, colon).Trim();
                var value = line.Substring(colon + 1).Trim();
                switch (name.ToLowerInvariant())
                {
                    case "accept": request.Accept = value; break;
                    case "content-type": request.ContentType = value; break;
                    case "user-agent": request.UserAgent = value; break;
                    case "referer": request.Referer = value; break;
                    case "content-length": contentLength = long.Parse(value); break;
                    default:
                        if (!WebHeaderCollection.IsRestricted(name) && !name.StartsWith("Proxy-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Headers.Add(name, value);
                        }
                        break;
                }
            }

            var session = new Session(request.RequestUri);
            BeforeRequest?.Invoke(session);

            if (contentLength > 0)
            {
                request.ContentLength = contentLength;
                using (var body = request.GetRequestStream())
                {
                    Copy(stream, body, contentLength);
                }
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }

            using (response)
            {
                session.responseCode = (int)response.StatusCode;
                var reply = new StringBuilder();
                reply.AppendFormat("HTTP/1.1 {0} {1}\r\n", session.responseCode, response.StatusDescription);
                foreach (var name in response.Headers.AllKeys)
                {
                    session.oResponse.headers[name] = response.Headers[name];
                    if (Array.IndexOf(HopByHop, name.ToLowerInvariant()) < 0)
                    {
                        reply.AppendFormat("{0}: {1}\r\n", name, response.Headers[name]);
                    }
                }
                reply.Append("Connection: close\r\n\r\n");

                var received = new MemoryStream();
                try
                {
                    Copy(response.GetResponseStream(), received, long.MaxValue);
                }
                catch (Exception ex) when (ex is IOException || ex is WebException)
                {
                    // The origin closed early: the session keeps what arrived.
                }
                session.responseBodyBytes = received.ToArray();

                var head = Encoding.ASCII.GetBytes(reply.ToString());
                stream.Write(head, 0, head.Length);
                stream.Write(session.responseBodyBytes, 0, session.responseBodyBytes.Length);
            }
            return session;
        }

        static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            for (var b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0)
                {
                    throw new EndOfStreamException();
                }
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }

        static void Copy(Stream from, Stream to, long count)
        {
            var buffer = new byte[81920];
            int read;
            while (count > 0 && (read = from.Read(buffer, 0, (int)Math.Min(buffer.Length, count))) > 0)
            {
                to.Write(buffer, 0, read);
                count -= read;
            }
        }
    }

    public class Session
    {
        internal Session(Uri url)
        {
            fullUrl = url.AbsoluteUri;
            hostname = url.Host;
        }

        public string fullUrl { get; }

        public string hostname { get; }

        public int responseCode { get; internal set; }

        public ServerChatter oResponse { get; } = new ServerChatter();

        /// <summary>
        /// The body as it arrived, content encoding included until utilDecodeResponse runs.
        /// </summary>
        public byte[] responseBodyBytes;

        /// <summary>
        /// The body as text, its content encoding undone, in the Content-Type's charset or else
        /// UTF-8.
        /// </summary>
        public string GetResponseBodyAsString()
        {
            var charset = Array.Find(oResponse.headers["Content-Type"].Split(';'), p => p.Trim().StartsWith("charset=", StringComparison.OrdinalIgnoreCase));
            var encoding = charset == null ? Encoding.UTF8 : Encoding.GetEncoding(charset.Split('=')[1].Trim(' ', '"'));
            return encoding.GetString(Decode(responseBodyBytes, oResponse.headers["Content-Encoding"]));
        }

        /// <summary>
        /// Undoes a gzip or deflate Content-Encoding in place and drops that header.
        /// </summary>
        public void utilDecodeResponse()
        {
            responseBodyBytes = Decode(responseBodyBytes, oResponse.headers["Content-Encoding"]);
            oResponse.headers.Remove("Content-Encoding");
        }

        public void SaveResponseBody(string path)
        {
            File.WriteAllBytes(path, responseBodyBytes);
        }

        static byte[] Decode(byte[] body, string contentEncoding)
        {
            Stream decoded;
            switch (contentEncoding.Trim().ToLowerInvariant())
            {
                case "gzip":
                    decoded = new GZipStream(new MemoryStream(body), CompressionMode.Decompress);
                    break;
                case "deflate":
                    // A zlib header (0x78 ...) goes before the raw deflate data that DeflateStream reads.
                    var start = body.Length > 1 && body[0] == 0x78 ? 2 : 0;
                    decoded = new DeflateStream(new MemoryStream(body, start, body.Length - start), CompressionMode.Decompress);
                    break;
                default:
                    return body;
            }
            using (decoded)
            using (var result = new MemoryStream())
            {
                decoded.CopyTo(result);
                return result.ToArray();
            }
        }
    }

    public class ServerChatter
    {
        public HTTPResponseHeaders headers { get; } = new HTTPResponseHeaders();

        /// <summary>
        /// The Content-Type without its parameters, e.g. "text/xml" for "text/xml; charset=utf-8".
        /// </summary>
        public string MIMEType
        {
            get { return headers["Content-Type"].Split(';')[0].Trim(); }
        }
    }

    /// <summary>
    /// Header names are case-insensitive; a missing header reads as the empty string.
    /// </summary>
    public class HTTPResponseHeaders
    {
        readonly NameValueCollection items = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

        public string this[string name]
        {
            get { return items[name] ?? string.Empty; }
            set { items[name] = value; }
        }

        internal void Remove(string name)
        {
            items.Remove(name);
        }
    }
}
