/*
 * Shows the options dialog, which fills its controls on Load from field copies of the current
 * Settings values. On OK it writes the controls back into Settings, saves them and closes. The
 * proxy checkbox and port are compared against those copies, so the main form is asked to reset
 * the proxy only when one of the two changed. Typing in the ffmpeg path box restarts a half-second
 * timer that turns the box red if no file exists at that path. The browse buttons fill the path
 * boxes from folder or file dialogs, and About builds a message from the product name and version.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PandoraCapture
{
    public partial class frmOptions : Form
    {
        /// <summary>
        /// These snapshots are taken when the form is constructed. btnOk_Click compares the proxy
        /// pair against them to decide whether a reset is needed.
        /// </summary>
        bool _setSystemProxy = Settings.SetSystemProxy;
        int _proxyPort = Settings.ProxyPort;
        string _pandoraPath = Settings.PandoraPath;
        string _lastFmPath = Settings.LastFmPath;
        bool _organizeFiles = Settings.OrganizeFiles;
        Settings.OrganizationMethods _organizationMethod = Settings.OrganizationMethod;
        bool _useLastFmStationAsGenre = Settings.UseLastFmStationAsGenre;
        /// <summary>
        /// Created on the first edit of the ffmpeg path box and reused afterwards.
        /// </summary>
        System.Windows.Forms.Timer tmrCheck = null;

        public frmOptions()
        {
            InitializeComponent();
        }

        private void frmOptions_Load(object sender, EventArgs e)
        {
            chkSystemProxy.Checked = _setSystemProxy;
            tbxPandoraPath.Text = _pandoraPath;
            tbxLastFmPath.Text = _lastFmPath;
            tbxProxyPort.Text = _proxyPort.ToString();
            chkOrganize.Checked = _organizeFiles;
            // Selects the radio button that matches the stored method. A value outside the three
            // cases leaves all of them unchecked.
            switch (_organizationMethod)
            {
                case Settings.OrganizationMethods.ArtistAlbumTitle:
                    radArtistAlbumTitle.Checked = true;
                    break;
                case Settings.OrganizationMethods.ArtistTitle:
                    radArtistTitle.Checked = true;
                    break;
                case Settings.OrganizationMethods.Genre:
                    radGenre.Checked = true;
                    break;
            }
            // Called directly because assigning an unchanged Checked value raises no
            // CheckedChanged, which would leave the radio buttons' enabled state as the designer
            // set it.
            chkOrganize_CheckedChanged(null, null);
            chkUseStationAsGenre.Checked = Settings.UseLastFmStationAsGenre;
            // When this differs from the box's current text, TextChanged fires and starts the
            // timer, so the loaded path is checked as well.
            tbxFfmpegPath.Text = Settings.FfmpegPath;
            tbxFfmpegArgs.Text = Settings.FfmpegArgs;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            bool shouldReset = false;
            int proxyPort;
            // An empty or unreadable port box keeps the stored port.
            if (!int.TryParse(tbxProxyPort.Text, out proxyPort))
            {
                proxyPort = _proxyPort;
            }
            // Example: with a stored port of 9999 and the box reading 8888, shouldReset is set,
            // and toggling the checkbox does the same. No other option triggers a reset.
            if(_setSystemProxy != chkSystemProxy.Checked || _proxyPort != proxyPort)
            {
                shouldReset = true;
            }

            Settings.SetSystemProxy = chkSystemProxy.Checked;
            Settings.ProxyPort = proxyPort;
            Settings.PandoraPath = tbxPandoraPath.Text;
            Settings.LastFmPath = tbxLastFmPath.Text;
            Settings.OrganizeFiles = chkOrganize.Checked;
            // Falls through to Genre when neither of the first two buttons is checked, including
            // when all three were left unchecked.
            Settings.OrganizationMethod = radArtistAlbumTitle.Checked ? Settings.OrganizationMethods.ArtistAlbumTitle : radArtistTitle.Checked ? Settings.OrganizationMethods.ArtistTitle : Settings.OrganizationMethods.Genre;
            Settings.UseLastFmStationAsGenre = chkUseStationAsGenre.Checked;
            Settings.FfmpegPath = tbxFfmpegPath.Text;
            Settings.FfmpegArgs = tbxFfmpegArgs.Text;
            Settings.SaveSettings();
            if (shouldReset)
            {
                Form1.Instance.ResetProxy();
            }
            this.Close();
        }

        private void chkOrganize_CheckedChanged(object sender, EventArgs e)
        {
            // The radio buttons can only be selected while organization is on. Their checked state
            // is kept either way, so OK still saves the chosen method.
            radArtistAlbumTitle.Enabled = radArtistTitle.Enabled = radGenre.Enabled = chkOrganize.Checked;            
        }

        private void tbxFfmpegExe_TextChanged(object sender, EventArgs e)
        {
            if (tmrCheck == null)
            {
                tmrCheck = new System.Windows.Forms.Timer();
                tmrCheck.Tick += new EventHandler(tmrCheck_Tick);
            }
            // Disabling and then re-enabling restarts the countdown. The check therefore runs 500
            // ms after the last keystroke rather than once per character.
            tmrCheck.Enabled = false;
            tmrCheck.Interval = 500;
            tmrCheck.Enabled = true;
        }

        private void tmrCheck_Tick(object sender, EventArgs e)
        {
            // Stopped first so the check runs once per pause in typing instead of repeating every
            // 500 ms.
            tmrCheck.Enabled = false; 
            // A missing file, including an empty box, turns the text red. An existing file
            // restores the normal window text color.
            if (!File.Exists(tbxFfmpegPath.Text))
            {
                tbxFfmpegPath.ForeColor = Color.Red;
            }
            else
            {
                tbxFfmpegPath.ForeColor = System.Drawing.SystemColors.WindowText;
            }
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            var msg = new StringBuilder();
            // {0} and {1} are placeholders that string.Format fills in below with the product name
            // and version.
            msg.AppendLine("{0} v{1}");
            msg.AppendLine();
            msg.AppendLine("{0} is open source and donation-ware, licensed under GPL.  If you'd like to make a donation, send an email to donations@capture-author.example and I'll set up a paypal account or something.  (I haven't actually read the license, but what my expectation of it comes down to is that if you use the app or the code to make money, I want some of it).");
            msg.AppendLine();
            msg.AppendLine("{0} was originally written in C# with Visual Studio 2012 and .Net 4.0.");
            msg.AppendLine("{0} uses UltraId3Lib, found at http://home.fuse.net/honnert/UltraID3Lib.  UltraId3Lib is used to add meta tags to the saved mp3 files.");
            msg.AppendLine("{0} also uses FFmpeg.  FFmpeg is required to convert the m4a files received from Pandora into mp3 files that can then be tagged.");
            // The ffmpeg hint is added only when no file exists at the saved path, which can
            // differ from unsaved text in the path box.
            if (!File.Exists(Settings.FfmpegPath))
            {
                msg.AppendLine("Unfortunately, I'm not a lawyer and there are too many opinions online about what can and can not be shipped with another app, so I can't ship FFmpeg.  If you would like {0} to have Pandora music saved as mp3, go to http://ffmpeg.zeranoe.com/builds/ and download whatever build applies to your system and then modify the path under \"Options\" to point to ffmpeg.exe");
            }
            MessageBox.Show(this, string.Format(msg.ToString(), Application.ProductName, Application.ProductVersion), string.Format("About {0} v{1}", Application.ProductName, Application.ProductVersion), MessageBoxButtons.OK);
        }

        private void btnPandoraBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog f = new FolderBrowserDialog())
            {
                f.Description = "Where do I put Pandora music?";
                // The browser opens at the current text, and the box changes only when the user
                // confirms with OK.
                f.SelectedPath = tbxPandoraPath.Text;
                f.ShowNewFolderButton = true;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    tbxPandoraPath.Text = f.SelectedPath;
                }
            }
        }

        private void btnFfmpegBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog f = new OpenFileDialog())
            {
                f.Title = "FFmpeg";
                f.CheckFileExists = true;
                f.FileName = tbxFfmpegPath.Text;
                f.Filter = "All Files (*.*)|*.*|Executables (*.exe)|*.exe|ffmpeg.exe|ffmpeg.exe";
                // FilterIndex is one-based, so 2 selects the Executables (*.exe) entry.
                f.FilterIndex = 2;
                try
                {
                    f.InitialDirectory = Path.GetDirectoryName(tbxFfmpegPath.Text);
                }
                catch (ArgumentException)
                {
                    // An empty or malformed path opens the dialog in its default folder.
                }
                f.Multiselect = false;
                // The process's current directory is put back after the dialog closes.
                f.RestoreDirectory = true;
                f.ValidateNames = true;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    tbxFfmpegPath.Text = f.FileName;
                }
            }
        }

        private void btnLastFMBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog f = new FolderBrowserDialog())
            {
                f.Description = "Where do I put LastFm music?";
                // Same flow as the Pandora browse button, applied to the LastFM folder box.
                f.SelectedPath = tbxLastFmPath.Text;
                f.ShowNewFolderButton = true;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    tbxLastFmPath.Text = f.SelectedPath;
                }
            }
        }
    }
}
