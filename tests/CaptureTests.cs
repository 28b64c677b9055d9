/*
 * Each test sets the static Settings, uses the shared ProgramFixture to arrange origin responses
 * (Serve, Redirect), fetches them through the running program's proxy with Get, and then checks
 * the results. Pandora captures are checked as an m4a, its xml and the mp3 with its tags. Last.fm
 * captures are checked as organized mp3 files, and the options tests check the registry and the
 * port the proxy listens on. The Collection attribute shares one fixture across these tests, and
 * because Settings are static, values set by one test stay for the next unless something resets
 * them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using TagLib.Id3v2;
using Xunit;

namespace PandoraCapture.Tests
{
    /// <summary>
    /// Each test drives the running program through its proxy and reads what a user would see:
    /// the files under the configured folders, the list and the registry.
    /// </summary>
    [Collection("Program")]
    public class CaptureTests
    {
        readonly ProgramFixture program;

        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor runs before every test
        /// and resets OrganizeFiles and FfmpegPath. Without it, a test that turns organizing on or
        /// points FfmpegPath elsewhere would change the outcome of the tests that run after it.
        /// </summary>
        public CaptureTests(ProgramFixture program)
        {
            this.program = program;
            Settings.OrganizeFiles = false;
            Settings.FfmpegPath = ProgramFixture.Ffmpeg;
        }

        [Fact]
        public void ProxyOnConfiguredPortPassesTheOriginsBodyBack()
        {
            var body = Encoding.UTF8.GetBytes("<html>hello</html>");
            program.Serve("http://www.example.org/page", "text/html", body);

            Assert.Equal(body, program.Get("http://www.example.org/page"));
        }

        [Fact]
        public void PandoraTrackIsConvertedToMp3AndTagged()
        {
            var audio = CapturePandora("Song");
            var mp3 = Path.ChangeExtension(audio, "mp3");
            // The test treats the removal of the xml beside the m4a as the end of processing, and
            // waits on it before checking the list, the files and the tags.
            ProgramFixture.WaitFor(() => !File.Exists(Path.ChangeExtension(audio, "xml")));

            Assert.Contains("Song - Album - Artist", program.ListedItems());
            Assert.True(File.Exists(mp3));
            Assert.False(File.Exists(audio));
            var file = TagLib.File.Create(mp3);
            var tag = (Tag)file.GetTag(TagLib.TagTypes.Id3v2);
            Assert.Equal("Song", tag.Title);
            Assert.Equal("Album", tag.Album);
            Assert.Equal(new[] { "Artist" }, tag.Performers);
            // The two genres from the playlist's array are expected as two separate TCON frames
            // with one value each, in playlist order, not as one frame holding both.
            Assert.Equal(new[] { "Rock", "Indie" }, tag.GetFrames<TextInformationFrame>("TCON").Select(f => f.Text[0]));
            Assert.Equal(new[] { "Composer" }, tag.Composers);
            // ToDictionary throws on a repeated description, so this line also checks that each
            // comment description occurs only once.
            var comments = tag.GetFrames<CommentsFrame>().ToDictionary(f => f.Description, f => f.Text);
            Assert.Equal("http://www.amazon.com/dp/1", comments["Amazon URL"]);
            Assert.Contains("<name>audioURL</name>", comments["Pandora XML Fragment"]);
            // The cover is compared byte for byte with the png that was served, so it must be
            // stored exactly as fetched.
            Assert.Equal(program.Png, tag.Pictures.Single().Data.Data);
            Assert.True(file.Properties.Duration > TimeSpan.Zero);
        }

        [Fact]
        public void PandoraTrackIsCapturedOnceAndStaysAsM4aWhenFfmpegIsMissing()
        {
            // Points FfmpegPath at a path under the fixture's root that this test never creates,
            // so conversion has no ffmpeg to run.
            Settings.FfmpegPath = Path.Combine(program.Root, "no-ffmpeg");

            // With fetches set to 2, the same audio URL goes through the proxy twice.
            // Assert.Single then checks that the second fetch adds no second list entry.
            var audio = CapturePandora("Unconverted", fetches: 2);
            // A failed conversion leaves no change to wait for, so a fixed one-second pause gives
            // the program time before checking that the m4a and xml remain and no mp3 appeared.
            Thread.Sleep(1000);

            Assert.Single(program.ListedItems(), "Unconverted - Album - Artist");
            Assert.True(File.Exists(audio));
            Assert.True(File.Exists(Path.ChangeExtension(audio, "xml")));
            Assert.False(File.Exists(Path.ChangeExtension(audio, "mp3")));
        }

        [Fact]
        public void LastFmTrackIsSavedInItsStationFolderAndTagged()
        {
            // With Genre organization and the station used as genre, the expected folder is named
            // after the station ("Station").
            Settings.OrganizeFiles = true;
            Settings.OrganizationMethod = Settings.OrganizationMethods.Genre;
            Settings.UseLastFmStationAsGenre = true;

            var mp3 = CaptureLastFm("Station", "Track", "Record", "Band");

            Assert.Equal(Path.Combine(Settings.LastFmPath, "Station", "Track - Record - Band.mp3"), mp3);
            Assert.Contains("Track - Record - Band", program.ListedItems());
            Assert.False(File.Exists(Path.ChangeExtension(mp3, "xml")));
            var tag = (Tag)TagLib.File.Create(mp3).GetTag(TagLib.TagTypes.Id3v2);
            Assert.Equal("Track", tag.Title);
            Assert.Equal("Record", tag.Album);
            Assert.Equal(new[] { "Band" }, tag.Performers);
            Assert.Equal(new[] { "Station" }, tag.Genres);
            Assert.Equal("Station", tag.GetTextAsString("TRSN"));
            Assert.Contains("<creator>Band</creator>", tag.Comment);
            Assert.Equal(program.Png, tag.Pictures.Single().Data.Data);
        }

        [Fact]
        public void LastFmTrackCutShortIsListedAsCanceledAndNotKept()
        {
            Settings.OrganizeFiles = false;

            // The missing value goes to the fixture's Serve for the audio. A null result means
            // CaptureLastFm found no matching mp3, or no last.fm folder at all.
            var mp3 = CaptureLastFm("Station", "Short", "Record", "Band", missing: 1000);

            Assert.Contains("*Canceled* Short - Record - Band", program.ListedItems());
            Assert.Null(mp3);
        }

        [Fact]
        public void OrganizationMethodsGiveTheirFolderLayout()
        {
            Settings.OrganizeFiles = true;
            Settings.OrganizationMethod = Settings.OrganizationMethods.ArtistAlbumTitle;
            // Each '/' in artist, album and station turns into '_' in folder and file names. The
            // titles Hells, Bells and Shells differ so each file name is unique, and
            // SingleOrDefault in CaptureLastFm finds exactly one match.
            Assert.Equal(Path.Combine(Settings.LastFmPath, "AC_DC", "Back_Black", "Hells - Back_Black - AC_DC.mp3"),
                CaptureLastFm("Hard/Rock", "Hells", "Back/Black", "AC/DC"));

            Settings.OrganizationMethod = Settings.OrganizationMethods.ArtistTitle;
            Assert.Equal(Path.Combine(Settings.LastFmPath, "AC_DC", "Bells - Back_Black - AC_DC.mp3"),
                CaptureLastFm("Hard/Rock", "Bells", "Back/Black", "AC/DC"));

            Settings.OrganizationMethod = Settings.OrganizationMethods.Genre;
            Assert.Equal(Path.Combine(Settings.LastFmPath, "Hard_Rock", "Shells - Back_Black - AC_DC.mp3"),
                CaptureLastFm("Hard/Rock", "Shells", "Back/Black", "AC/DC"));
        }

        [Fact]
        public void OptionsDialogShowsSettingsAndSavesThemAndMovesTheProxy()
        {
            // WinForms controls belong to the UI thread, so this test touches them only through
            // Invoke or BeginInvoke on the form.
            var form = Form1.Instance;
            var oldPort = Settings.ProxyPort;
            var newPort = ProgramFixture.FreePort();
            var dialog = OpenOptions();

            // These assertions run on the UI thread. Invoke rethrows an exception from the
            // delegate on the calling thread, so a failing assertion still fails the test.
            form.Invoke(new Action(() =>
            {
                Assert.Equal(Settings.PandoraPath, dialog.Controls["tbxPandoraPath"].Text);
                Assert.Equal(oldPort.ToString(), dialog.Controls["tbxProxyPort"].Text);
                dialog.Controls["tbxProxyPort"].Text = newPort.ToString();
                ((Button)dialog.Controls["btnOk"]).PerformClick();
            }));

            // Registry values are read back as strings, so the port is compared as text.
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\GARTALIN\PandoraCapture\Settings"))
            {
                Assert.Equal(newPort.ToString(), key.GetValue("ProxyPort"));
                Assert.Equal(Settings.LastFmPath, key.GetValue("LastFmPath"));
            }
            program.Serve("http://www.example.org/moved", "text/plain", "moved");
            Assert.Equal("moved", Encoding.UTF8.GetString(program.Get("http://www.example.org/moved")));
            // Nothing should listen on the old port any more. The TcpClient constructor throws
            // SocketException when the connection is refused.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", oldPort));
        }

        [Fact]
        public void OptionsDialogBrowsesWithoutFfmpegPathAndKeepsThePortWhenItsBoxIsEmpty()
        {
            var form = Form1.Instance;
            var port = Settings.ProxyPort;
            var dialog = OpenOptions();
            form.Invoke(new Action(() => dialog.Controls["tbxFfmpegPath"].Text = ""));
            // BeginInvoke returns at once, so the test thread stays free to find the form titled
            // "FFmpeg" and close it even if the click keeps the UI thread busy until that form
            // closes.
            form.BeginInvoke(new Action(() => ((Button)dialog.Controls["btnFfmpegBrowse"]).PerformClick()));
            Form browse = null;
            ProgramFixture.WaitFor(() => (browse = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "FFmpeg")) != null);
            form.Invoke(new Action(() => browse.Close()));

            form.Invoke(new Action(() =>
            {
                // An empty port box is expected to keep ProxyPort and the running proxy unchanged,
                // while the emptied ffmpeg box is saved as an empty FfmpegPath.
                dialog.Controls["tbxProxyPort"].Text = "";
                ((Button)dialog.Controls["btnOk"]).PerformClick();
            }));

            Assert.False(dialog.Visible);
            Assert.Equal(port, Settings.ProxyPort);
            Assert.Equal("", Settings.FfmpegPath);
            program.Serve("http://www.example.org/kept", "text/plain", "kept");
            Assert.Equal("kept", Encoding.UTF8.GetString(program.Get("http://www.example.org/kept")));
        }

        frmOptions OpenOptions()
        {
            var form = Form1.Instance;
            // The click is posted with BeginInvoke for the same reason as the browse click. The
            // wait also requires the dialog's handle, so its controls exist before the test reads
            // them.
            form.BeginInvoke(new Action(() => ((Button)form.Controls["btnOptions"]).PerformClick()));
            frmOptions dialog = null;
            ProgramFixture.WaitFor(() => (dialog = Application.OpenForms.OfType<frmOptions>().FirstOrDefault()) != null && dialog.IsHandleCreated);
            return dialog;
        }

        /// <summary>
        /// Sends a Pandora playlist and then its audio through the proxy, the audio as often as
        /// fetches says; returns where the m4a is saved.
        /// </summary>
        string CapturePandora(string song, int fetches = 1)
        {
            // A fresh id puts a unique segment in every URL, so responses served for other calls
            // or tests never answer this one.
            var id = Guid.NewGuid().ToString("N");
            // The audio is requested with another token than the playlist's: only the last 75
            // characters differ.
            var audioUrl = "http://audio-dc6-t1-1.p-cdn.com/access/" + id + "?version=4&lid=1&token=";
            var playlist = "<?xml version=\"1.0\"?><methodResponse><params><param><value><array><data><value><struct>" +
                Member("songTitle", song) + Member("albumTitle", "Album") + Member("artistSummary", "Artist") +
                "<member><name>genre</name><value><array><data><value>Rock</value><value>Indie</value></data></array></value></member>" +
                Member("composerName", "Composer") + Member("amazonUrl", "http://www.amazon.com/dp/1") +
                Member("artRadio", "http://images-1.p-cdn.com/" + id + ".png") + Member("audioURL", audioUrl + new string('a', 75)) +
                "</struct></value></data></array></value></param></params></methodResponse>";
            program.Serve("http://www.pandora.com/radio/xmlrpc/" + id, "text/xml; charset=utf-8", playlist);
            // Only the 'b' token URL is served and fetched, while the playlist names the 'a' one.
            // The capture therefore depends on the program matching the two despite the differing
            // token.
            program.Serve(audioUrl + new string('b', 75), "audio/mp4", program.M4a);
            program.Serve("http://images-1.p-cdn.com/" + id + ".png", "image/png", program.Png);

            program.Get("http://www.pandora.com/radio/xmlrpc/" + id);
            for (var i = 0; i < fetches; i++)
            {
                program.Get(audioUrl + new string('b', 75));
            }

            // Callers derive the xml and mp3 paths from this one by changing the extension.
            return Path.Combine(Settings.PandoraPath, song + " - Album - Artist.m4a");
        }

        static string Member(string name, string value)
        {
            // Escaping &, <, > and quotes keeps the playlist well-formed whatever the value holds.
            return string.Format("<member><name>{0}</name><value>{1}</value></member>", name, System.Security.SecurityElement.Escape(value));
        }

        /// <summary>
        /// Sends a last.fm playlist, the redirect from its track location and the audio it points
        /// at through the proxy; returns the mp3 file found in the last.fm folder, or null.
        /// </summary>
        string CaptureLastFm(string station, string title, string album, string creator, int missing = 0)
        {
            var id = Guid.NewGuid().ToString("N");
            // These values go in unescaped. The '/' in values such as "Back/Black" is legal XML
            // text.
            var playlist = "<lfm status=\"ok\"><playlist version=\"1\" xmlns=\"http://xspf.org/ns/0/\"><title>" + station + "</title><trackList><track>" +
                "<location>http://play.last.fm/user/" + id + ".mp3</location><title>" + title + "</title><creator>" + creator + "</creator>" +
                "<album>" + album + "</album><image>http://userserve-ak.last.fm/" + id + ".png</image></track></trackList></playlist></lfm>";
            program.Serve("http://ws.audioscrobbler.last.fm/radio/" + id, "text/xml", playlist);
            // The track location answers with a redirect to the s1 URL, and the three Gets below
            // follow that order: playlist, location, then audio.
            program.Redirect("http://play.last.fm/user/" + id + ".mp3", "http://s1.last.fm/" + id + ".mp3");
            program.Serve("http://s1.last.fm/" + id + ".mp3", "audio/mpeg", program.Mp3, missing);
            program.Serve("http://userserve-ak.last.fm/" + id + ".png", "image/png", program.Png);

            program.Get("http://ws.audioscrobbler.last.fm/radio/" + id);
            program.Get("http://play.last.fm/user/" + id + ".mp3");
            program.Get("http://s1.last.fm/" + id + ".mp3");

            // The file name is built with each '/' replaced by '_', so "Hells", "Back/Black",
            // "AC/DC" gives "Hells - Back_Black - AC_DC.mp3". All subfolders are searched because
            // the organization settings choose the folder, and SingleOrDefault throws if two files
            // match.
            var name = string.Format("{0} - {1} - {2}", title, album, creator).Replace('/', '_') + ".mp3";
            return Directory.Exists(Settings.LastFmPath) ? Directory.GetFiles(Settings.LastFmPath, name, SearchOption.AllDirectories).SingleOrDefault() : null;
        }
    }
}
