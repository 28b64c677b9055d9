namespace PandoraCapture
{
    partial class frmOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
            this.chkSystemProxy = new System.Windows.Forms.CheckBox();
            this.tbxPandoraPath = new System.Windows.Forms.TextBox();
            this.tbxLastFmPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnPandoraBrowse = new System.Windows.Forms.Button();
            this.btnLastFMBrowse = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbxProxyPort = new System.Windows.Forms.MaskedTextBox();
            this.chkOrganize = new System.Windows.Forms.CheckBox();
            this.radArtistAlbumTitle = new System.Windows.Forms.RadioButton();
            this.radArtistTitle = new System.Windows.Forms.RadioButton();
            this.radGenre = new System.Windows.Forms.RadioButton();
            this.chkUseStationAsGenre = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxFfmpegPath = new System.Windows.Forms.TextBox();
            this.btnFfmpegBrowse = new System.Windows.Forms.Button();
            this.tbxFfmpegArgs = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ttFfmpeg = new System.Windows.Forms.ToolTip(this.components);
            this.btnAbout = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkSystemProxy
            // 
            this.chkSystemProxy.AutoSize = true;
            this.chkSystemProxy.Location = new System.Drawing.Point(12, 12);
            this.chkSystemProxy.Name = "chkSystemProxy";
            this.chkSystemProxy.Size = new System.Drawing.Size(108, 17);
            this.chkSystemProxy.TabIndex = 0;
            this.chkSystemProxy.Text = "Set System Proxy";
            this.chkSystemProxy.UseVisualStyleBackColor = true;
            // 
            // tbxPandoraPath
            // 
            this.tbxPandoraPath.Location = new System.Drawing.Point(12, 140);
            this.tbxPandoraPath.Name = "tbxPandoraPath";
            this.tbxPandoraPath.Size = new System.Drawing.Size(234, 20);
            this.tbxPandoraPath.TabIndex = 1;
            // 
            // tbxLastFmPath
            // 
            this.tbxLastFmPath.Location = new System.Drawing.Point(12, 261);
            this.tbxLastFmPath.Name = "tbxLastFmPath";
            this.tbxLastFmPath.Size = new System.Drawing.Size(234, 20);
            this.tbxLastFmPath.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 124);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Pandora Path";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 245);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "LastFM Path";
            // 
            // btnPandoraBrowse
            // 
            this.btnPandoraBrowse.Location = new System.Drawing.Point(252, 139);
            this.btnPandoraBrowse.Name = "btnPandoraBrowse";
            this.btnPandoraBrowse.Size = new System.Drawing.Size(28, 21);
            this.btnPandoraBrowse.TabIndex = 5;
            this.btnPandoraBrowse.Text = "...";
            this.btnPandoraBrowse.UseVisualStyleBackColor = true;
            this.btnPandoraBrowse.Click += new System.EventHandler(this.btnPandoraBrowse_Click);
            // 
            // btnLastFMBrowse
            // 
            this.btnLastFMBrowse.Location = new System.Drawing.Point(252, 260);
            this.btnLastFMBrowse.Name = "btnLastFMBrowse";
            this.btnLastFMBrowse.Size = new System.Drawing.Size(28, 21);
            this.btnLastFMBrowse.TabIndex = 6;
            this.btnLastFMBrowse.Text = "...";
            this.btnLastFMBrowse.UseVisualStyleBackColor = true;
            this.btnLastFMBrowse.Click += new System.EventHandler(this.btnLastFMBrowse_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(205, 310);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(124, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tbxProxyPort
            // 
            this.tbxProxyPort.Location = new System.Drawing.Point(126, 10);
            this.tbxProxyPort.Mask = "0000";
            this.tbxProxyPort.Name = "tbxProxyPort";
            this.tbxProxyPort.Size = new System.Drawing.Size(154, 20);
            this.tbxProxyPort.TabIndex = 9;
            this.tbxProxyPort.Text = "9999";
            // 
            // chkOrganize
            // 
            this.chkOrganize.AutoSize = true;
            this.chkOrganize.Location = new System.Drawing.Point(12, 35);
            this.chkOrganize.Name = "chkOrganize";
            this.chkOrganize.Size = new System.Drawing.Size(89, 17);
            this.chkOrganize.TabIndex = 10;
            this.chkOrganize.Text = "Organize files";
            this.chkOrganize.UseVisualStyleBackColor = true;
            this.chkOrganize.CheckedChanged += new System.EventHandler(this.chkOrganize_CheckedChanged);
            // 
            // radArtistAlbumTitle
            // 
            this.radArtistAlbumTitle.AutoSize = true;
            this.radArtistAlbumTitle.Enabled = false;
            this.radArtistAlbumTitle.Location = new System.Drawing.Point(30, 58);
            this.radArtistAlbumTitle.Name = "radArtistAlbumTitle";
            this.radArtistAlbumTitle.Size = new System.Drawing.Size(166, 17);
            this.radArtistAlbumTitle.TabIndex = 11;
            this.radArtistAlbumTitle.TabStop = true;
            this.radArtistAlbumTitle.Text = "Organize by Artist/Album/Title";
            this.radArtistAlbumTitle.UseVisualStyleBackColor = true;
            // 
            // radArtistTitle
            // 
            this.radArtistTitle.AutoSize = true;
            this.radArtistTitle.Location = new System.Drawing.Point(30, 81);
            this.radArtistTitle.Name = "radArtistTitle";
            this.radArtistTitle.Size = new System.Drawing.Size(132, 17);
            this.radArtistTitle.TabIndex = 12;
            this.radArtistTitle.TabStop = true;
            this.radArtistTitle.Text = "Organize by Artist/Title";
            this.radArtistTitle.UseVisualStyleBackColor = true;
            // 
            // radGenre
            // 
            this.radGenre.AutoSize = true;
            this.radGenre.Location = new System.Drawing.Point(30, 104);
            this.radGenre.Name = "radGenre";
            this.radGenre.Size = new System.Drawing.Size(206, 17);
            this.radGenre.TabIndex = 13;
            this.radGenre.TabStop = true;
            this.radGenre.Text = "Organize by Genre (station on LastFM)";
            this.radGenre.UseVisualStyleBackColor = true;
            // 
            // chkUseStationAsGenre
            // 
            this.chkUseStationAsGenre.AutoSize = true;
            this.chkUseStationAsGenre.Location = new System.Drawing.Point(12, 287);
            this.chkUseStationAsGenre.Name = "chkUseStationAsGenre";
            this.chkUseStationAsGenre.Size = new System.Drawing.Size(164, 17);
            this.chkUseStationAsGenre.TabIndex = 14;
            this.chkUseStationAsGenre.Text = "Use LastFm Station as Genre";
            this.chkUseStationAsGenre.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 167);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "FFMPeg Executable";
            this.ttFfmpeg.SetToolTip(this.label3, "Required for Pandora\r\nPandora sends m4a, and we have to convert it to mp3 before" +
        " adding tags.\r\nIf FFMPEG isn\'t found, the files will be saved as mp4 and won\'t " +
        "be tagged.");
            // 
            // tbxFfmpegPath
            // 
            this.tbxFfmpegPath.Location = new System.Drawing.Point(30, 183);
            this.tbxFfmpegPath.Name = "tbxFfmpegPath";
            this.tbxFfmpegPath.Size = new System.Drawing.Size(216, 20);
            this.tbxFfmpegPath.TabIndex = 16;
            this.ttFfmpeg.SetToolTip(this.tbxFfmpegPath, "Required for Pandora\r\nPandora sends m4a, and we have to convert it to mp3 before" +
        " adding tags.\r\nIf FFMPEG isn\'t found, the files will be saved as mp4 and won\'t " +
        "be tagged.");
            this.tbxFfmpegPath.TextChanged += new System.EventHandler(this.tbxFfmpegExe_TextChanged);
            // 
            // btnFfmpegBrowse
            // 
            this.btnFfmpegBrowse.Location = new System.Drawing.Point(252, 183);
            this.btnFfmpegBrowse.Name = "btnFfmpegBrowse";
            this.btnFfmpegBrowse.Size = new System.Drawing.Size(28, 21);
            this.btnFfmpegBrowse.TabIndex = 17;
            this.btnFfmpegBrowse.Text = "...";
            this.btnFfmpegBrowse.UseVisualStyleBackColor = true;
            this.btnFfmpegBrowse.Click += new System.EventHandler(this.btnFfmpegBrowse_Click);
            // 
            // tbxFfmpegArgs
            // 
            this.tbxFfmpegArgs.Location = new System.Drawing.Point(30, 222);
            this.tbxFfmpegArgs.Name = "tbxFfmpegArgs";
            this.tbxFfmpegArgs.Size = new System.Drawing.Size(250, 20);
            this.tbxFfmpegArgs.TabIndex = 18;
            this.ttFfmpeg.SetToolTip(this.tbxFfmpegArgs, resources.GetString("tbxFfmpegArgs.ToolTip"));
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 206);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Ffmpeg Arguments";
            this.ttFfmpeg.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // btnAbout
            // 
            this.btnAbout.Location = new System.Drawing.Point(43, 310);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(75, 23);
            this.btnAbout.TabIndex = 20;
            this.btnAbout.Text = "About";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // frmOptions
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 345);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbxFfmpegArgs);
            this.Controls.Add(this.btnFfmpegBrowse);
            this.Controls.Add(this.tbxFfmpegPath);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkUseStationAsGenre);
            this.Controls.Add(this.radGenre);
            this.Controls.Add(this.radArtistTitle);
            this.Controls.Add(this.radArtistAlbumTitle);
            this.Controls.Add(this.chkOrganize);
            this.Controls.Add(this.tbxProxyPort);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnLastFMBrowse);
            this.Controls.Add(this.btnPandoraBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbxLastFmPath);
            this.Controls.Add(this.tbxPandoraPath);
            this.Controls.Add(this.chkSystemProxy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmOptions";
            this.Text = "Options";
            this.Load += new System.EventHandler(this.frmOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkSystemProxy;
        private System.Windows.Forms.TextBox tbxPandoraPath;
        private System.Windows.Forms.TextBox tbxLastFmPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnPandoraBrowse;
        private System.Windows.Forms.Button btnLastFMBrowse;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.MaskedTextBox tbxProxyPort;
        private System.Windows.Forms.CheckBox chkOrganize;
        private System.Windows.Forms.RadioButton radArtistAlbumTitle;
        private System.Windows.Forms.RadioButton radArtistTitle;
        private System.Windows.Forms.RadioButton radGenre;
        private System.Windows.Forms.CheckBox chkUseStationAsGenre;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxFfmpegPath;
        private System.Windows.Forms.Button btnFfmpegBrowse;
        private System.Windows.Forms.TextBox tbxFfmpegArgs;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip ttFfmpeg;
        private System.Windows.Forms.Button btnAbout;
    }
}
