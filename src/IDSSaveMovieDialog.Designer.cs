namespace Thorlabs.TELDEVIA.SolneNo
{
    partial class IDSSaveMovieDialog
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
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.nudMaxMegabytes = new System.Windows.Forms.NumericUpDown();
            this.nudMaxFrames = new System.Windows.Forms.NumericUpDown();
            this.cbMaxFileSize = new System.Windows.Forms.CheckBox();
            this.nudImageQuality = new System.Windows.Forms.NumericUpDown();
            this.lblImageQuality = new System.Windows.Forms.Label();
            this.cbMaxFrames = new System.Windows.Forms.CheckBox();
            this.lblCurrentSize = new System.Windows.Forms.Label();
            this.lblFramesDroppedPct = new System.Windows.Forms.Label();
            this.lblFramesSaved = new System.Windows.Forms.Label();
            this.lblFramesReceived = new System.Windows.Forms.Label();
            this.lblSaved = new System.Windows.Forms.Label();
            this.lblDropppedPct = new System.Windows.Forms.Label();
            this.lblMegabytes = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnRecordMovie = new System.Windows.Forms.Button();
            this.gbRecordingInformation = new System.Windows.Forms.GroupBox();
            this.btnLaunchSaveConfigurator = new System.Windows.Forms.Button();
            this.tbPathPreview = new System.Windows.Forms.TextBox();
            this.gbSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxMegabytes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageQuality)).BeginInit();
            this.gbRecordingInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSettings
            // 
            this.gbSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSettings.Controls.Add(this.nudMaxMegabytes);
            this.gbSettings.Controls.Add(this.nudMaxFrames);
            this.gbSettings.Controls.Add(this.cbMaxFileSize);
            this.gbSettings.Controls.Add(this.nudImageQuality);
            this.gbSettings.Controls.Add(this.lblImageQuality);
            this.gbSettings.Controls.Add(this.cbMaxFrames);
            this.gbSettings.Location = new System.Drawing.Point(12, 12);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(227, 169);
            this.gbSettings.TabIndex = 0;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Settings";
            // 
            // nudMaxMegabytes
            // 
            this.nudMaxMegabytes.DecimalPlaces = 1;
            this.nudMaxMegabytes.Enabled = false;
            this.nudMaxMegabytes.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMaxMegabytes.Location = new System.Drawing.Point(133, 51);
            this.nudMaxMegabytes.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.nudMaxMegabytes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMaxMegabytes.Name = "nudMaxMegabytes";
            this.nudMaxMegabytes.Size = new System.Drawing.Size(80, 20);
            this.nudMaxMegabytes.TabIndex = 25;
            this.nudMaxMegabytes.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudMaxMegabytes.ValueChanged += new System.EventHandler(this.nudMaxMegabytes_ValueChanged);
            // 
            // nudMaxFrames
            // 
            this.nudMaxFrames.Enabled = false;
            this.nudMaxFrames.Location = new System.Drawing.Point(133, 20);
            this.nudMaxFrames.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.nudMaxFrames.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxFrames.Name = "nudMaxFrames";
            this.nudMaxFrames.Size = new System.Drawing.Size(80, 20);
            this.nudMaxFrames.TabIndex = 24;
            this.nudMaxFrames.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudMaxFrames.ValueChanged += new System.EventHandler(this.nudMaxFrames_ValueChanged);
            // 
            // cbMaxFileSize
            // 
            this.cbMaxFileSize.AutoSize = true;
            this.cbMaxFileSize.Location = new System.Drawing.Point(9, 53);
            this.cbMaxFileSize.Name = "cbMaxFileSize";
            this.cbMaxFileSize.Size = new System.Drawing.Size(89, 17);
            this.cbMaxFileSize.TabIndex = 19;
            this.cbMaxFileSize.Text = "Maximal [MB]";
            this.cbMaxFileSize.UseVisualStyleBackColor = true;
            this.cbMaxFileSize.CheckedChanged += new System.EventHandler(this.cbMaxFileSize_CheckedChanged);
            // 
            // nudImageQuality
            // 
            this.nudImageQuality.Location = new System.Drawing.Point(133, 138);
            this.nudImageQuality.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudImageQuality.Name = "nudImageQuality";
            this.nudImageQuality.Size = new System.Drawing.Size(80, 20);
            this.nudImageQuality.TabIndex = 18;
            this.nudImageQuality.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.nudImageQuality.ValueChanged += new System.EventHandler(this.nudImageQuality_ValueChanged);
            // 
            // lblImageQuality
            // 
            this.lblImageQuality.AutoSize = true;
            this.lblImageQuality.Location = new System.Drawing.Point(9, 142);
            this.lblImageQuality.Name = "lblImageQuality";
            this.lblImageQuality.Size = new System.Drawing.Size(107, 13);
            this.lblImageQuality.TabIndex = 16;
            this.lblImageQuality.Text = "Image Quality (1-100)";
            // 
            // cbMaxFrames
            // 
            this.cbMaxFrames.AutoSize = true;
            this.cbMaxFrames.Location = new System.Drawing.Point(9, 22);
            this.cbMaxFrames.Name = "cbMaxFrames";
            this.cbMaxFrames.Size = new System.Drawing.Size(86, 17);
            this.cbMaxFrames.TabIndex = 2;
            this.cbMaxFrames.Text = "Max. Frames";
            this.cbMaxFrames.UseVisualStyleBackColor = true;
            this.cbMaxFrames.CheckedChanged += new System.EventHandler(this.cbMaxFrames_CheckedChanged);
            // 
            // lblCurrentSize
            // 
            this.lblCurrentSize.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCurrentSize.AutoSize = true;
            this.lblCurrentSize.Location = new System.Drawing.Point(103, 87);
            this.lblCurrentSize.Name = "lblCurrentSize";
            this.lblCurrentSize.Size = new System.Drawing.Size(13, 13);
            this.lblCurrentSize.TabIndex = 23;
            this.lblCurrentSize.Text = "0";
            // 
            // lblFramesDroppedPct
            // 
            this.lblFramesDroppedPct.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFramesDroppedPct.AutoSize = true;
            this.lblFramesDroppedPct.Location = new System.Drawing.Point(103, 55);
            this.lblFramesDroppedPct.Name = "lblFramesDroppedPct";
            this.lblFramesDroppedPct.Size = new System.Drawing.Size(13, 13);
            this.lblFramesDroppedPct.TabIndex = 22;
            this.lblFramesDroppedPct.Text = "0";
            // 
            // lblFramesSaved
            // 
            this.lblFramesSaved.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFramesSaved.AutoSize = true;
            this.lblFramesSaved.Location = new System.Drawing.Point(103, 24);
            this.lblFramesSaved.Name = "lblFramesSaved";
            this.lblFramesSaved.Size = new System.Drawing.Size(13, 13);
            this.lblFramesSaved.TabIndex = 21;
            this.lblFramesSaved.Text = "0";
            // 
            // lblFramesReceived
            // 
            this.lblFramesReceived.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFramesReceived.AutoSize = true;
            this.lblFramesReceived.Location = new System.Drawing.Point(161, 132);
            this.lblFramesReceived.Name = "lblFramesReceived";
            this.lblFramesReceived.Size = new System.Drawing.Size(13, 13);
            this.lblFramesReceived.TabIndex = 20;
            this.lblFramesReceived.Text = "0";
            this.lblFramesReceived.Visible = false;
            // 
            // lblSaved
            // 
            this.lblSaved.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSaved.AutoSize = true;
            this.lblSaved.Location = new System.Drawing.Point(49, 24);
            this.lblSaved.Name = "lblSaved";
            this.lblSaved.Size = new System.Drawing.Size(44, 13);
            this.lblSaved.TabIndex = 15;
            this.lblSaved.Text = "Saved :";
            // 
            // lblDropppedPct
            // 
            this.lblDropppedPct.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDropppedPct.AutoSize = true;
            this.lblDropppedPct.Location = new System.Drawing.Point(20, 55);
            this.lblDropppedPct.Name = "lblDropppedPct";
            this.lblDropppedPct.Size = new System.Drawing.Size(73, 13);
            this.lblDropppedPct.TabIndex = 14;
            this.lblDropppedPct.Text = "Dropped Pct :";
            // 
            // lblMegabytes
            // 
            this.lblMegabytes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMegabytes.AutoSize = true;
            this.lblMegabytes.Location = new System.Drawing.Point(20, 86);
            this.lblMegabytes.Name = "lblMegabytes";
            this.lblMegabytes.Size = new System.Drawing.Size(72, 13);
            this.lblMegabytes.TabIndex = 11;
            this.lblMegabytes.Text = "Current [MB] :";
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(375, 187);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(50, 40);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.bnExit_Click);
            // 
            // btnRecordMovie
            // 
            this.btnRecordMovie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRecordMovie.Location = new System.Drawing.Point(305, 187);
            this.btnRecordMovie.Name = "btnRecordMovie";
            this.btnRecordMovie.Size = new System.Drawing.Size(50, 40);
            this.btnRecordMovie.TabIndex = 3;
            this.btnRecordMovie.Text = "Record";
            this.btnRecordMovie.UseVisualStyleBackColor = true;
            this.btnRecordMovie.Click += new System.EventHandler(this.btnRecordMovie_Click);
            // 
            // gbRecordingInformation
            // 
            this.gbRecordingInformation.Controls.Add(this.lblMegabytes);
            this.gbRecordingInformation.Controls.Add(this.lblCurrentSize);
            this.gbRecordingInformation.Controls.Add(this.lblDropppedPct);
            this.gbRecordingInformation.Controls.Add(this.lblFramesDroppedPct);
            this.gbRecordingInformation.Controls.Add(this.lblSaved);
            this.gbRecordingInformation.Controls.Add(this.lblFramesSaved);
            this.gbRecordingInformation.Controls.Add(this.lblFramesReceived);
            this.gbRecordingInformation.Location = new System.Drawing.Point(245, 12);
            this.gbRecordingInformation.Name = "gbRecordingInformation";
            this.gbRecordingInformation.Size = new System.Drawing.Size(180, 169);
            this.gbRecordingInformation.TabIndex = 4;
            this.gbRecordingInformation.TabStop = false;
            this.gbRecordingInformation.Text = "Information";
            // 
            // btnLaunchSaveConfigurator
            // 
            this.btnLaunchSaveConfigurator.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnLaunchSaveConfigurator.BackgroundImage = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Save_Settings_32;
            this.btnLaunchSaveConfigurator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnLaunchSaveConfigurator.Location = new System.Drawing.Point(245, 187);
            this.btnLaunchSaveConfigurator.Name = "btnLaunchSaveConfigurator";
            this.btnLaunchSaveConfigurator.Size = new System.Drawing.Size(40, 40);
            this.btnLaunchSaveConfigurator.TabIndex = 8;
            this.btnLaunchSaveConfigurator.UseVisualStyleBackColor = false;
            this.btnLaunchSaveConfigurator.Click += new System.EventHandler(this.btnLaunchSaveConfigurator_Click);
            // 
            // tbPathPreview
            // 
            this.tbPathPreview.BackColor = System.Drawing.SystemColors.Control;
            this.tbPathPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbPathPreview.Location = new System.Drawing.Point(21, 201);
            this.tbPathPreview.Multiline = true;
            this.tbPathPreview.Name = "tbPathPreview";
            this.tbPathPreview.ReadOnly = true;
            this.tbPathPreview.Size = new System.Drawing.Size(227, 44);
            this.tbPathPreview.TabIndex = 9;
            this.tbPathPreview.Text = "Save path preview goes here.";
            // 
            // IDSSaveMovieDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 243);
            this.Controls.Add(this.tbPathPreview);
            this.Controls.Add(this.btnLaunchSaveConfigurator);
            this.Controls.Add(this.gbRecordingInformation);
            this.Controls.Add(this.btnRecordMovie);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.gbSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IDSSaveMovieDialog";
            this.Text = "Record Movie";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IDSSaveMovieDialog_FormClosing);
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxMegabytes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageQuality)).EndInit();
            this.gbRecordingInformation.ResumeLayout(false);
            this.gbRecordingInformation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code

        private readonly Thorlabs.TELDEVIA.CoreInterfaces.IImageWriter m_tiffImageWriter;
        private bool colorCamera;
        private int frameCount;
        private IDSLiveWindow host;
        private Thorlabs.TELDEVIA.CoreInterfaces.ImageWriteConfiguration iwc;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnRecordMovie;
        private System.Windows.Forms.CheckBox cbMaxFileSize;
        private uc480.Defines.ColorMode colorMode = uc480.Defines.ColorMode.Jpeg;

        // state
        private uc480.Camera m_Camera;

        private System.Windows.Forms.Button btnLaunchSaveConfigurator;
        private IMAGE_COMPRESSION_ALGORITHM m_imageCompressionAlg;
        private System.Windows.Forms.GroupBox gbSettings;
        private System.Windows.Forms.Label lblImageQuality;
        private System.Windows.Forms.Label lblSaved;
        private System.Windows.Forms.Label lblDropppedPct;
        private System.Windows.Forms.Label lblMegabytes;
        private System.Windows.Forms.NumericUpDown nudImageQuality;
        private System.Windows.Forms.CheckBox cbMaxFrames;
        private System.Windows.Forms.Label lblFramesDroppedPct;
        private System.Windows.Forms.Label lblFramesSaved;
        private System.Windows.Forms.Label lblFramesReceived;
        private System.Windows.Forms.Label lblCurrentSize;
        private System.Windows.Forms.NumericUpDown nudMaxMegabytes;
        private System.Windows.Forms.NumericUpDown nudMaxFrames;
        private System.Windows.Forms.GroupBox gbRecordingInformation;
        private string recordingSavePath;
        private SharpAvi.Output.IAviVideoStream mPegStream;
        private SharpAvi.Output.AviWriter mPegWriter;
        private System.Windows.Forms.TextBox tbPathPreview;

        // capture status
        private const int windowLength = 101;
        private readonly ulong[] newDroppedFrames = new ulong[windowLength];
        private readonly ulong[] newSuccessfulFrames = new ulong[windowLength];

        // helpers
        private readonly object obj = new object();

        // These vars are used for calculation of dropped frames percentage.
        private int headIndex = windowLength - 1;

        private int tailIndex;

        private thorlabs_teldevia_core_cli.TeldeviaTiffDotNet tiff;

        public delegate void CacheRecordingImageQualityHandler(System.UInt32 imageQualityPercentage);

        public delegate void CacheRecordingMaxFrameCountHandler(System.UInt32 recordingFrameCount);

        public delegate void CacheRecordingMaxMegabytesHandler(decimal maxMegaBytes);

        public delegate void RequestLaunchSaveConfigurationToolHandler();

        public delegate void RequestStartLiveCaptureHandler();
    }
}
