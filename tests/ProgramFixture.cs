using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PandoraCapture.Tests
{
    /// <summary>
    /// Runs the main window once for all tests, as Program.Main does, with the settings pointed
    /// at temporary folders, a free port and the machine's ffmpeg. pandora.com and last.fm are
    /// played by a small HTTP server on 127.0.0.1 that the program reaches as its upstream proxy.
    /// </summary>
    public class ProgramFixture
    {
        public const string Ffmpeg = "/usr/bin/ffmpeg";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "PandoraCaptureTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The whole response the origin sends for each absolute URL.
        /// </summary>
        readonly ConcurrentDictionary<string, byte[]> origin = new ConcurrentDictionary<string, byte[]>();
        public readonly byte[] M4a, Mp3, Png;

        public ProgramFixture()
        {
            M4a = MakeAudio("m4a", "aac");
            Mp3 = MakeAudio("mp3", "libmp3lame");
            using (var image = new Bitmap(2, 2))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                Png = stream.ToArray();
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => RunOrigin(listener)) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);

            Settings.PandoraPath = Path.Combine(Root, "pandora");
            Settings.LastFmPath = Path.Combine(Root, "lastfm");
            Settings.FfmpegPath = Ffmpeg;
            Settings.ProxyPort = FreePort();
            var ui = new Thread(() => Application.Run(new Form1())) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            WaitFor(() => Form1.Instance != null && Form1.Instance.IsHandleCreated);
        }

        byte[] MakeAudio(string extension, string codec)
        {
            Directory.CreateDirectory(Root);
            var file = Path.Combine(Root, "tone." + extension);
            var args = string.Format("-v error -f lavfi -i sine=duration=0.5 -c:a {0} \"{1}\"", codec, file);
            using (var process = Process.Start(new ProcessStartInfo(Ffmpeg, args) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
            return File.ReadAllBytes(file);
        }

        void RunOrigin(TcpListener listener)
        {
            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    var url = reader.ReadLine().Split(' ')[1];
                    while (reader.ReadLine().Length > 0)
                    {
                    }
                    byte[] response;
                    if (!origin.TryGetValue(url, out response))
                    {
                        response = Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n");
                    }
                    stream.Write(response, 0, response.Length);
                }
            }
        }

        /// <summary>
        /// missing bytes are declared in Content-Length but never sent, as when a download is cut
        /// short.
        /// </summary>
        public void Serve(string url, string contentType, byte[] body, int missing = 0)
        {
            var head = string.Format("HTTP/1.1 200 OK\r\nContent-Type: {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", contentType, body.Length + missing);
            origin[url] = Encoding.ASCII.GetBytes(head).Concat(body).ToArray();
        }

        public void Serve(string url, string contentType, string body)
        {
            Serve(url, contentType, Encoding.UTF8.GetBytes(body));
        }

        public void Redirect(string url, string location)
        {
            origin[url] = Encoding.ASCII.GetBytes("HTTP/1.1 302 Found\r\nLocation: " + location + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
        }

        /// <summary>
        /// A four-digit port, since the Options dialog's port box takes four digits.
        /// </summary>
        public static int FreePort()
        {
            var random = new Random();
            while (true)
            {
                var port = random.Next(2000, 10000);
                try
                {
                    var probe = new TcpListener(IPAddress.Loopback, port);
                    probe.Start();
                    probe.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
            }
        }

        /// <summary>
        /// A GET through the program's proxy, as a browser set to use it sends it. The body is
        /// read until the proxy closes the connection, which it does once the program has handled
        /// the session. A redirect is not followed.
        /// </summary>
        public byte[] Get(string url)
        {
            using (var client = new TcpClient("127.0.0.1", Settings.ProxyPort))
            using (var response = new MemoryStream())
            {
                var request = Encoding.ASCII.GetBytes("GET " + url + " HTTP/1.1\r\nHost: " + new Uri(url).Host + "\r\n\r\n");
                client.GetStream().Write(request, 0, request.Length);
                client.GetStream().CopyTo(response);
                var bytes = response.ToArray();
                var head = Encoding.ASCII.GetString(bytes).IndexOf("\r\n\r\n") + 4;
                return bytes.Skip(head).ToArray();
            }
        }

        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Thread.Sleep(100);
            }
        }

        public string[] ListedItems()
        {
            var list = (ListBox)Form1.Instance.Controls["listBox1"];
            return (string[])Form1.Instance.Invoke(new Func<string[]>(() => list.Items.Cast<string>().ToArray()));
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
