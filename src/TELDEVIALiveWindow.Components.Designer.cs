using Thorlabs.TELDEVIA.SolneNo.Properties;

namespace Thorlabs.TELDEVIA.SolneNo
{
    using System;
    using System.Windows.Forms;
    using Thorlabs.TELDEVIA.ThorCamInterfaces;

    public sealed partial class TELDEVIALiveWindow : Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TELDEVIALiveWindow));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsslSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslMousePosition = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslImageRotation = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslFrameGroup = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslHelpText = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslLastSavedPath = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslAnnotationNotification = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslConnectionNotification = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslEEPWarning = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslCoolerUnpluggedWarning = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslAutoexposure = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbLiveCapture = new System.Windows.Forms.ToolStripButton();
            this.tsbSnapshot = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCreateMovie = new System.Windows.Forms.ToolStripButton();
            this.tsbTimedSeries = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveImage = new System.Windows.Forms.ToolStripButton();
            this.tsbQuickSaveSetup = new System.Windows.Forms.ToolStripButton();
            this.tsbBrowseQuickSaveImages = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHistogram = new System.Windows.Forms.ToolStripButton();
            this.tsbLineHoriz = new System.Windows.Forms.ToolStripButton();
            this.tsbLineVert = new System.Windows.Forms.ToolStripButton();
            this.tsbPixelPeek = new System.Windows.Forms.ToolStripButton();
            this.tsbAnalysisROI = new System.Windows.Forms.ToolStripButton();
            this.tsbClickerCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tspFitWindow = new System.Windows.Forms.ToolStripButton();
            this.tspFit1to1 = new System.Windows.Forms.ToolStripButton();
            this.tspFit1to2 = new System.Windows.Forms.ToolStripButton();
            this.tsbRotate90CounterClockwise = new System.Windows.Forms.ToolStripButton();
            this.tsbRotate90Clockwise = new System.Windows.Forms.ToolStripButton();
            this.tsbFlipHorizontal = new System.Windows.Forms.ToolStripButton();
            this.tsbFlipVertical = new System.Windows.Forms.ToolStripButton();
            this.tsbReticle = new System.Windows.Forms.ToolStripButton();
            this.tsbDisplaySettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbPlugins = new System.Windows.Forms.ToolStripDropDownButton();
            this.timerFPS = new System.Windows.Forms.Timer(this.components);
            this.tsAnnotations = new System.Windows.Forms.ToolStrip();
            this.tsbDrawFreehandLine = new System.Windows.Forms.ToolStripButton();
            this.tsbDrawLine = new System.Windows.Forms.ToolStripButton();
            this.tsbDrawRectangle = new System.Windows.Forms.ToolStripButton();
            this.tsbDrawCircle = new System.Windows.Forms.ToolStripButton();
            this.tsbDrawText = new System.Windows.Forms.ToolStripButton();
            this.tsbDrawMeasureLine = new System.Windows.Forms.ToolStripButton();
            this.tsbChooseColor = new System.Windows.Forms.ToolStripButton();
            this.tsbDrawTimeStamp = new System.Windows.Forms.ToolStripButton();
            this.tsbClearAnnotations = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.shorcutsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_timerSaveNotificationFlash = new System.Windows.Forms.Timer(this.components);
            this.m_postFormConstructionTimer = new System.Windows.Forms.Timer(this.components);
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.m_connectionNotificationTimer = new System.Windows.Forms.Timer(this.components);
            this.pbDisplay = new System.Windows.Forms.PictureBox();
            this.statusStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.tsAnnotations.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslSpacer,
            this.tsslMousePosition,
            this.tsslIntensityValue1,
            this.tsslIntensityValue2,
            this.tsslIntensityValue3,
            this.tsslSpacer1,
            this.tsslImageRotation,
            this.tsslSpacer2,
            this.tsslFrameGroup,
            this.tsslSpacer3,
            this.tsslHelpText});
            this.statusStrip.Location = new System.Drawing.Point(0, 716);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip.Size = new System.Drawing.Size(1045, 28);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.statusStrip_Paint);
            // 
            // tsslSpacer
            // 
            this.tsslSpacer.AutoSize = false;
            this.tsslSpacer.Name = "tsslSpacer";
            this.tsslSpacer.Size = new System.Drawing.Size(37, 23);
            // 
            // tsslMousePosition
            // 
            this.tsslMousePosition.AutoSize = false;
            this.tsslMousePosition.BackColor = System.Drawing.Color.White;
            this.tsslMousePosition.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslMousePosition.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslMousePosition.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslMousePosition.Name = "tsslMousePosition";
            this.tsslMousePosition.Size = new System.Drawing.Size(82, 24);
            this.tsslMousePosition.Text = "X = 0   Y = 0    ";
            this.tsslMousePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue1
            // 
            this.tsslIntensityValue1.AutoSize = false;
            this.tsslIntensityValue1.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslIntensityValue1.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue1.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue1.Name = "tsslIntensityValue1";
            this.tsslIntensityValue1.Size = new System.Drawing.Size(65, 24);
            this.tsslIntensityValue1.Text = "R = 00000";
            this.tsslIntensityValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue2
            // 
            this.tsslIntensityValue2.AutoSize = false;
            this.tsslIntensityValue2.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslIntensityValue2.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue2.Name = "tsslIntensityValue2";
            this.tsslIntensityValue2.Size = new System.Drawing.Size(65, 24);
            this.tsslIntensityValue2.Text = "G = 00000";
            this.tsslIntensityValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue3
            // 
            this.tsslIntensityValue3.AutoSize = false;
            this.tsslIntensityValue3.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslIntensityValue3.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue3.Name = "tsslIntensityValue3";
            this.tsslIntensityValue3.Size = new System.Drawing.Size(65, 24);
            this.tsslIntensityValue3.Text = "B = 00000";
            this.tsslIntensityValue3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer1
            // 
            this.tsslSpacer1.Name = "tsslSpacer1";
            this.tsslSpacer1.Size = new System.Drawing.Size(97, 23);
            this.tsslSpacer1.Spring = true;
            // 
            // tsslImageRotation
            // 
            this.tsslImageRotation.AutoSize = false;
            this.tsslImageRotation.BackColor = System.Drawing.Color.White;
            this.tsslImageRotation.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslImageRotation.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslImageRotation.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslImageRotation.Name = "tsslImageRotation";
            this.tsslImageRotation.Size = new System.Drawing.Size(94, 24);
            this.tsslImageRotation.Text = "Rotation = 0";
            this.tsslImageRotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer2
            // 
            this.tsslSpacer2.Name = "tsslSpacer2";
            this.tsslSpacer2.Size = new System.Drawing.Size(97, 23);
            this.tsslSpacer2.Spring = true;
            // 
            // tsslFrameGroup
            // 
            this.tsslFrameGroup.BackColor = System.Drawing.Color.White;
            this.tsslFrameGroup.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslFrameGroup.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslFrameGroup.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslFrameGroup.Name = "tsslFrameGroup";
            this.tsslFrameGroup.Size = new System.Drawing.Size(270, 24);
            this.tsslFrameGroup.Text = "FPS = 0.0    Frame = 0      Dropped Frames = 0       ";
            this.tsslFrameGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer3
            // 
            this.tsslSpacer3.Name = "tsslSpacer3";
            this.tsslSpacer3.Size = new System.Drawing.Size(97, 23);
            this.tsslSpacer3.Spring = true;
            // 
            // tsslHelpText
            // 
            this.tsslHelpText.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslHelpText.Name = "tsslHelpText";
            this.tsslHelpText.Size = new System.Drawing.Size(54, 24);
            this.tsslHelpText.Text = "Help text";
            this.tsslHelpText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslLastSavedPath,
            this.tsslAnnotationNotification,
            this.tsslConnectionNotification,
            this.tsslEEPWarning,
            this.tsslCoolerUnpluggedWarning,
            this.tsslAutoexposure});
            this.statusStrip1.Location = new System.Drawing.Point(37, 694);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1008, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslLastSavedPath
            // 
            this.tsslLastSavedPath.BackColor = System.Drawing.SystemColors.Control;
            this.tsslLastSavedPath.Name = "tsslLastSavedPath";
            this.tsslLastSavedPath.Size = new System.Drawing.Size(98, 17);
            this.tsslLastSavedPath.Text = "No Images Saved";
            // 
            // tsslAnnotationNotification
            // 
            this.tsslAnnotationNotification.Name = "tsslAnnotationNotification";
            this.tsslAnnotationNotification.Size = new System.Drawing.Size(140, 17);
            this.tsslAnnotationNotification.Text = "Report Annotation Status";
            // 
            // tsslConnectionNotification
            // 
            this.tsslConnectionNotification.BackColor = System.Drawing.SystemColors.Control;
            this.tsslConnectionNotification.Name = "tsslConnectionNotification";
            this.tsslConnectionNotification.Size = new System.Drawing.Size(135, 17);
            this.tsslConnectionNotification.Text = "Connection Notification";
            // 
            // tsslEEPWarning
            // 
            this.tsslEEPWarning.Name = "tsslEEPWarning";
            this.tsslEEPWarning.Size = new System.Drawing.Size(71, 17);
            this.tsslEEPWarning.Text = "EEPWarning";
            // 
            // tsslCoolerUnpluggedWarning
            // 
            this.tsslCoolerUnpluggedWarning.BackColor = System.Drawing.Color.Yellow;
            this.tsslCoolerUnpluggedWarning.Name = "tsslCoolerUnpluggedWarning";
            this.tsslCoolerUnpluggedWarning.Size = new System.Drawing.Size(104, 17);
            this.tsslCoolerUnpluggedWarning.Text = "Cooler Unplugged";
            this.tsslCoolerUnpluggedWarning.Visible = false;
            // 
            // tsslAutoexposure
            // 
            this.tsslAutoexposure.ActiveLinkColor = System.Drawing.Color.Red;
            this.tsslAutoexposure.BackColor = System.Drawing.SystemColors.Control;
            this.tsslAutoexposure.Name = "tsslAutoexposure";
            this.tsslAutoexposure.Size = new System.Drawing.Size(80, 17);
            this.tsslAutoexposure.Text = "Autoexposure";
            this.tsslAutoexposure.Visible = false;
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbLiveCapture,
            this.tsbSnapshot,
            this.toolStripSeparator3,
            this.tsbCreateMovie,
            this.tsbTimedSeries,
            this.tsbSaveImage,
            this.tsbQuickSaveSetup,
            this.tsbBrowseQuickSaveImages,
            this.toolStripSeparator1,
            this.tsbSettings,
            this.toolStripSeparator4,
            this.tsbHistogram,
            this.tsbLineHoriz,
            this.tsbLineVert,
            this.tsbPixelPeek,
            this.tsbAnalysisROI,
            this.tsbClickerCounter,
            this.toolStripSeparator7,
            this.tspFitWindow,
            this.tspFit1to1,
            this.tspFit1to2,
            this.tsbRotate90CounterClockwise,
            this.tsbRotate90Clockwise,
            this.tsbFlipHorizontal,
            this.tsbFlipVertical,
            this.tsbReticle,
            this.tsbDisplaySettings,
            this.toolStripSeparator5,
            this.tsbPlugins});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(1045, 39);
            this.tsMain.TabIndex = 3;
            this.tsMain.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
            // 
            // tsbLiveCapture
            // 
            this.tsbLiveCapture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLiveCapture.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Play_32;
            this.tsbLiveCapture.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLiveCapture.Name = "tsbLiveCapture";
            this.tsbLiveCapture.Size = new System.Drawing.Size(36, 36);
            this.tsbLiveCapture.Text = "Start Capture";
            this.tsbLiveCapture.Click += new System.EventHandler(this.tsbLiveCapture_Click);
            // 
            // tsbSnapshot
            // 
            this.tsbSnapshot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSnapshot.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Camera_32_Centered;
            this.tsbSnapshot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSnapshot.Name = "tsbSnapshot";
            this.tsbSnapshot.Size = new System.Drawing.Size(36, 36);
            this.tsbSnapshot.Text = "Snapshot";
            this.tsbSnapshot.Click += new System.EventHandler(this.tsbSnapshot_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbCreateMovie
            // 
            this.tsbCreateMovie.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCreateMovie.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Save_rec_32;
            this.tsbCreateMovie.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCreateMovie.Name = "tsbCreateMovie";
            this.tsbCreateMovie.Size = new System.Drawing.Size(36, 36);
            this.tsbCreateMovie.Text = "Start Recording";
            this.tsbCreateMovie.Click += new System.EventHandler(this.tsbCreateMovie_Click);
            // 
            // tsbTimedSeries
            // 
            this.tsbTimedSeries.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTimedSeries.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Timed_Series_32;
            this.tsbTimedSeries.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTimedSeries.Name = "tsbTimedSeries";
            this.tsbTimedSeries.Size = new System.Drawing.Size(36, 36);
            this.tsbTimedSeries.Tag = "";
            this.tsbTimedSeries.Text = "Timed Series";
            this.tsbTimedSeries.Click += new System.EventHandler(this.tsbTimedSeries_Click);
            // 
            // tsbSaveImage
            // 
            this.tsbSaveImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveImage.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Save_picture_32;
            this.tsbSaveImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveImage.Name = "tsbSaveImage";
            this.tsbSaveImage.Size = new System.Drawing.Size(36, 36);
            this.tsbSaveImage.Text = "Save Image";
            this.tsbSaveImage.Click += new System.EventHandler(this.tsbSaveImage_Click);
            // 
            // tsbQuickSaveSetup
            // 
            this.tsbQuickSaveSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbQuickSaveSetup.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Save_Settings_32;
            this.tsbQuickSaveSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbQuickSaveSetup.Name = "tsbQuickSaveSetup";
            this.tsbQuickSaveSetup.Size = new System.Drawing.Size(36, 36);
            this.tsbQuickSaveSetup.Text = "Setup Image Save";
            this.tsbQuickSaveSetup.Click += new System.EventHandler(this.tsbQuickSaveSetup_Click);
            // 
            // tsbBrowseQuickSaveImages
            // 
            this.tsbBrowseQuickSaveImages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbBrowseQuickSaveImages.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Quick_Open_48;
            this.tsbBrowseQuickSaveImages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBrowseQuickSaveImages.Name = "tsbBrowseQuickSaveImages";
            this.tsbBrowseQuickSaveImages.Size = new System.Drawing.Size(36, 36);
            this.tsbBrowseQuickSaveImages.Text = "Browse Saved Images";
            this.tsbBrowseQuickSaveImages.Click += new System.EventHandler(this.tsbBrowseQuickSaveImages_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbSettings
            // 
            this.tsbSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSettings.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Settings_32;
            this.tsbSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSettings.Name = "tsbSettings";
            this.tsbSettings.Size = new System.Drawing.Size(36, 36);
            this.tsbSettings.Text = "Settings";
            this.tsbSettings.Click += new System.EventHandler(this.tsbSettings_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbHistogram
            // 
            this.tsbHistogram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbHistogram.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Histogram_32;
            this.tsbHistogram.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHistogram.Name = "tsbHistogram";
            this.tsbHistogram.Size = new System.Drawing.Size(36, 36);
            this.tsbHistogram.Text = "Histogram";
            this.tsbHistogram.Click += new System.EventHandler(this.tsbHistogram_Click);
            // 
            // tsbLineHoriz
            // 
            this.tsbLineHoriz.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLineHoriz.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.HorizontalLineProfile_32;
            this.tsbLineHoriz.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLineHoriz.Name = "tsbLineHoriz";
            this.tsbLineHoriz.Size = new System.Drawing.Size(36, 36);
            this.tsbLineHoriz.Text = "Horizontal Line Profile";
            this.tsbLineHoriz.Click += new System.EventHandler(this.tsbLineHorizontal_Click);
            // 
            // tsbLineVert
            // 
            this.tsbLineVert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLineVert.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.VerticalLineProfile_32;
            this.tsbLineVert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLineVert.Name = "tsbLineVert";
            this.tsbLineVert.Size = new System.Drawing.Size(36, 36);
            this.tsbLineVert.Text = "Vertical Line Profile";
            this.tsbLineVert.Click += new System.EventHandler(this.tsbLineVertical_Click);
            // 
            // tsbPixelPeek
            // 
            this.tsbPixelPeek.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPixelPeek.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Grid_32;
            this.tsbPixelPeek.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPixelPeek.Name = "tsbPixelPeek";
            this.tsbPixelPeek.Size = new System.Drawing.Size(36, 36);
            this.tsbPixelPeek.Text = "Pixel Peek";
            this.tsbPixelPeek.Click += new System.EventHandler(this.tsbPixelPeek_Click);
            // 
            // tsbAnalysisROI
            // 
            this.tsbAnalysisROI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAnalysisROI.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Selection;
            this.tsbAnalysisROI.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAnalysisROI.Name = "tsbAnalysisROI";
            this.tsbAnalysisROI.Size = new System.Drawing.Size(36, 36);
            this.tsbAnalysisROI.Text = "Analysis Region";
            this.tsbAnalysisROI.ToolTipText = "Select Analysis Region of Interest";
            this.tsbAnalysisROI.Click += new System.EventHandler(this.tsbAnalysisROI_Click);
            // 
            // tsbClickerCounter
            // 
            this.tsbClickerCounter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClickerCounter.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Click_Counter_32;
            this.tsbClickerCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClickerCounter.Name = "tsbClickerCounter";
            this.tsbClickerCounter.Size = new System.Drawing.Size(36, 36);
            this.tsbClickerCounter.Text = "Tally Counter";
            this.tsbClickerCounter.Click += new System.EventHandler(this.tsbClickerCounter_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 39);
            // 
            // tspFitWindow
            // 
            this.tspFitWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tspFitWindow.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Fit_to_Screen_32;
            this.tspFitWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspFitWindow.Name = "tspFitWindow";
            this.tspFitWindow.Size = new System.Drawing.Size(36, 36);
            this.tspFitWindow.Text = "Fit to Screen";
            this.tspFitWindow.Click += new System.EventHandler(this.tspFitWindow_Click);
            // 
            // tspFit1to1
            // 
            this.tspFit1to1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tspFit1to1.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources._1_1_Ratio_32;
            this.tspFit1to1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspFit1to1.Name = "tspFit1to1";
            this.tspFit1to1.Size = new System.Drawing.Size(36, 36);
            this.tspFit1to1.Text = "Display 1:1";
            this.tspFit1to1.Click += new System.EventHandler(this.tspFit1to1_Click);
            // 
            // tspFit1to2
            // 
            this.tspFit1to2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tspFit1to2.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources._1_2_Ratio_32;
            this.tspFit1to2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspFit1to2.Name = "tspFit1to2";
            this.tspFit1to2.Size = new System.Drawing.Size(36, 36);
            this.tspFit1to2.Text = "Display 1:2";
            this.tspFit1to2.Click += new System.EventHandler(this.tspFit1to2_Click);
            // 
            // tsbRotate90CounterClockwise
            // 
            this.tsbRotate90CounterClockwise.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRotate90CounterClockwise.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Rotate_Left_32;
            this.tsbRotate90CounterClockwise.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRotate90CounterClockwise.Name = "tsbRotate90CounterClockwise";
            this.tsbRotate90CounterClockwise.Size = new System.Drawing.Size(36, 36);
            this.tsbRotate90CounterClockwise.Text = "Rotate Counter-clockwise 90 Degrees";
            this.tsbRotate90CounterClockwise.Click += new System.EventHandler(this.tsbRotate90CounterClockwise_Click);
            // 
            // tsbRotate90Clockwise
            // 
            this.tsbRotate90Clockwise.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRotate90Clockwise.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Rotate_Right_32;
            this.tsbRotate90Clockwise.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRotate90Clockwise.Name = "tsbRotate90Clockwise";
            this.tsbRotate90Clockwise.Size = new System.Drawing.Size(36, 36);
            this.tsbRotate90Clockwise.Text = "Rotate Clockwise 90 Degrees";
            this.tsbRotate90Clockwise.Click += new System.EventHandler(this.tsbRotate90Clockwise_Click);
            // 
            // tsbFlipHorizontal
            // 
            this.tsbFlipHorizontal.BackColor = System.Drawing.SystemColors.Control;
            this.tsbFlipHorizontal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFlipHorizontal.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Flip_Horizontal2_32;
            this.tsbFlipHorizontal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFlipHorizontal.Name = "tsbFlipHorizontal";
            this.tsbFlipHorizontal.Size = new System.Drawing.Size(36, 36);
            this.tsbFlipHorizontal.Text = "Flip Horizontal";
            this.tsbFlipHorizontal.Click += new System.EventHandler(this.tsbFlipHorizontal_Click);
            // 
            // tsbFlipVertical
            // 
            this.tsbFlipVertical.BackColor = System.Drawing.SystemColors.Control;
            this.tsbFlipVertical.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFlipVertical.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Flip_Vertical2_32;
            this.tsbFlipVertical.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFlipVertical.Name = "tsbFlipVertical";
            this.tsbFlipVertical.Size = new System.Drawing.Size(36, 36);
            this.tsbFlipVertical.Text = "Flip Vertical";
            this.tsbFlipVertical.Click += new System.EventHandler(this.tsbFlipVertical_Click);
            // 
            // tsbReticle
            // 
            this.tsbReticle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbReticle.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Centroid_32;
            this.tsbReticle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReticle.Name = "tsbReticle";
            this.tsbReticle.Size = new System.Drawing.Size(36, 36);
            this.tsbReticle.Text = "Reticle";
            this.tsbReticle.Click += new System.EventHandler(this.tsbReticle_Click);
            // 
            // tsbDisplaySettings
            // 
            this.tsbDisplaySettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDisplaySettings.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.BrightnessContrast_32;
            this.tsbDisplaySettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDisplaySettings.Name = "tsbDisplaySettings";
            this.tsbDisplaySettings.Size = new System.Drawing.Size(36, 36);
            this.tsbDisplaySettings.Text = "Display Settings";
            this.tsbDisplaySettings.Click += new System.EventHandler(this.tsbDisplaySettings_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbPlugins
            // 
            this.tsbPlugins.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPlugins.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Plugin_32;
            this.tsbPlugins.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPlugins.Name = "tsbPlugins";
            this.tsbPlugins.Size = new System.Drawing.Size(45, 36);
            this.tsbPlugins.Text = "Plugins";
            // 
            // timerFPS
            // 
            this.timerFPS.Enabled = true;
            this.timerFPS.Interval = 2000;
            this.timerFPS.Tick += new System.EventHandler(this.timerFPS_Tick);
            // 
            // tsAnnotations
            // 
            this.tsAnnotations.Dock = System.Windows.Forms.DockStyle.Left;
            this.tsAnnotations.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsAnnotations.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsAnnotations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDrawFreehandLine,
            this.tsbDrawLine,
            this.tsbDrawRectangle,
            this.tsbDrawCircle,
            this.tsbDrawText,
            this.tsbDrawMeasureLine,
            this.tsbChooseColor,
            this.tsbDrawTimeStamp,
            this.tsbClearAnnotations});
            this.tsAnnotations.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.tsAnnotations.Location = new System.Drawing.Point(0, 39);
            this.tsAnnotations.Name = "tsAnnotations";
            this.tsAnnotations.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsAnnotations.Size = new System.Drawing.Size(37, 677);
            this.tsAnnotations.TabIndex = 5;
            // 
            // tsbDrawFreehandLine
            // 
            this.tsbDrawFreehandLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawFreehandLine.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.DrawFreehand_32;
            this.tsbDrawFreehandLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawFreehandLine.Name = "tsbDrawFreehandLine";
            this.tsbDrawFreehandLine.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawFreehandLine.Text = "Draw Freehand Line";
            this.tsbDrawFreehandLine.Click += new System.EventHandler(this.tsbDrawFreehandLine_Click);
            // 
            // tsbDrawLine
            // 
            this.tsbDrawLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawLine.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.DrawLine_32;
            this.tsbDrawLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawLine.Name = "tsbDrawLine";
            this.tsbDrawLine.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawLine.Text = "Draw Line";
            this.tsbDrawLine.Click += new System.EventHandler(this.tsbDrawLine_Click);
            // 
            // tsbDrawRectangle
            // 
            this.tsbDrawRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawRectangle.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.DrawRectangle_32;
            this.tsbDrawRectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawRectangle.Name = "tsbDrawRectangle";
            this.tsbDrawRectangle.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawRectangle.Text = "Draw Rectangle";
            this.tsbDrawRectangle.Click += new System.EventHandler(this.tsbDrawRectangle_Click);
            // 
            // tsbDrawCircle
            // 
            this.tsbDrawCircle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawCircle.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.DrawCircle_32;
            this.tsbDrawCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawCircle.Name = "tsbDrawCircle";
            this.tsbDrawCircle.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawCircle.Text = "Draw Circle";
            this.tsbDrawCircle.Click += new System.EventHandler(this.tsbDrawCircle_Click);
            // 
            // tsbDrawText
            // 
            this.tsbDrawText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawText.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Type_32;
            this.tsbDrawText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawText.Name = "tsbDrawText";
            this.tsbDrawText.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawText.Text = "Draw Text";
            this.tsbDrawText.Click += new System.EventHandler(this.tsbDrawText_Click);
            // 
            // tsbDrawMeasureLine
            // 
            this.tsbDrawMeasureLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawMeasureLine.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Ruler_32;
            this.tsbDrawMeasureLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawMeasureLine.Name = "tsbDrawMeasureLine";
            this.tsbDrawMeasureLine.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawMeasureLine.Text = "Measure";
            this.tsbDrawMeasureLine.Click += new System.EventHandler(this.tsbMeasure_Click);
            // 
            // tsbChooseColor
            // 
            this.tsbChooseColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbChooseColor.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Choose_Color_32;
            this.tsbChooseColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbChooseColor.Name = "tsbChooseColor";
            this.tsbChooseColor.Size = new System.Drawing.Size(36, 36);
            this.tsbChooseColor.Text = "Choose Annotation Color";
            this.tsbChooseColor.Click += new System.EventHandler(this.tsbChooseColor_Click);
            // 
            // tsbDrawTimeStamp
            // 
            this.tsbDrawTimeStamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDrawTimeStamp.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.TimeStamp_32;
            this.tsbDrawTimeStamp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDrawTimeStamp.Name = "tsbDrawTimeStamp";
            this.tsbDrawTimeStamp.Size = new System.Drawing.Size(36, 36);
            this.tsbDrawTimeStamp.Text = "Time Stamp";
            this.tsbDrawTimeStamp.Click += new System.EventHandler(this.tsbDrawTimeStamp_Click);
            // 
            // tsbClearAnnotations
            // 
            this.tsbClearAnnotations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearAnnotations.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Delete_32;
            this.tsbClearAnnotations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearAnnotations.Name = "tsbClearAnnotations";
            this.tsbClearAnnotations.Size = new System.Drawing.Size(36, 36);
            this.tsbClearAnnotations.Text = "Undo Last Annotation";
            this.tsbClearAnnotations.Click += new System.EventHandler(this.tsbClearAnnotations_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shorcutsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(835, 30);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // shorcutsToolStripMenuItem
            // 
            this.shorcutsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.shorcutsToolStripMenuItem.Name = "shorcutsToolStripMenuItem";
            this.shorcutsToolStripMenuItem.Size = new System.Drawing.Size(65, 26);
            this.shorcutsToolStripMenuItem.Text = "Shorcuts";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // m_timerSaveNotificationFlash
            // 
            this.m_timerSaveNotificationFlash.Interval = 4000;
            this.m_timerSaveNotificationFlash.Tick += new System.EventHandler(this.timerSaveNotificationFlash_Tick);
            // 
            // m_postFormConstructionTimer
            // 
            this.m_postFormConstructionTimer.Tick += new System.EventHandler(this.m_postFormConstructionTimer_Tick);
            // 
            // pbDisplay
            // 
            this.pbDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.pbDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbDisplay.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.TELDEVIA_Thorlabs_Background;
            this.pbDisplay.ImageLocation = "";
            this.pbDisplay.Location = new System.Drawing.Point(41, 44);
            this.pbDisplay.Margin = new System.Windows.Forms.Padding(4);
            this.pbDisplay.Name = "pbDisplay";
            this.pbDisplay.Size = new System.Drawing.Size(999, 651);
            this.pbDisplay.TabIndex = 2;
            this.pbDisplay.TabStop = false;
            this.pbDisplay.Paint += new System.Windows.Forms.PaintEventHandler(this.pbDisplay_Paint);
            this.pbDisplay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseDown);
            this.pbDisplay.MouseEnter += new System.EventHandler(this.pbDisplay_MouseEnter);
            this.pbDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseMove);
            this.pbDisplay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseUp);
            this.pbDisplay.Resize += new System.EventHandler(this.pbDisplay_Resize);
            // 
            // TELDEVIALiveWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(1045, 744);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tsAnnotations);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.pbDisplay);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TELDEVIALiveWindow";
            this.Text = "TELDEVIALiveWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TELDEVIALiveWindow_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TELDEVIALiveWindow_KeyDown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tsAnnotations.ResumeLayout(false);
            this.tsAnnotations.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        private Timer refreshTimer;
        private ToolStrip tsMain;
        private ToolStripButton tsbLiveCapture;
        private ToolStripButton tsbSaveImage;
        private ToolStripButton tsbSettings;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton tsbCreateMovie;
        private ToolStripButton tsbHistogram;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton tspFitWindow;
        private ToolStripButton tspFit1to1;
        private ToolStripButton tspFit1to2;
        private PictureBox pbDisplay;
        private Timer timerFPS;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbLineHoriz;
        private ToolStripButton tsbLineVert;
        private ToolStripButton tsbTimedSeries;
        private ToolStrip tsAnnotations;
        private ToolStripButton tsbDrawFreehandLine;
        private ToolStripButton tsbDrawLine;
        private ToolStripButton tsbDrawRectangle;
        private ToolStripButton tsbDrawCircle;
        private ToolStripButton tsbDrawText;
        private ToolStripButton tsbChooseColor;
        private ToolStripButton tsbClearAnnotations;
        private ToolStripButton tsbClickerCounter;
        private ToolStripButton tsbDrawMeasureLine;
        private ToolStripButton tsbAnalysisROI;
        private ToolStripDropDownButton tsbPlugins;
        private ToolStripButton tsbPixelPeek;
        private ToolStripButton tsbReticle;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem shorcutsToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripButton tsbViewResults;
        private ToolStripButton tsbSnapshot;
        private ToolStripStatusLabel tsslHelpText;
        private ToolStripButton tsbQuickSaveSetup;
        private ToolStripButton tsbBrowseQuickSaveImages;
        private ToolStripSeparator toolStripSeparator1;
        private Timer m_timerSaveNotificationFlash;
        private ToolStripButton tsbRotate90Clockwise;
        private ToolStripButton tsbRotate90CounterClockwise;
        private ToolStripButton tsbDisplaySettings;
        private Timer m_postFormConstructionTimer;
        private ToolStripStatusLabel tsslLastSavedPath;
        private ToolStripStatusLabel tsslConnectionNotification;
        private ToolStripStatusLabel tsslSpacer;
        private Timer m_connectionNotificationTimer;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripStatusLabel tsslAnnotationNotification;
        private ToolStripButton tsbFlipHorizontal;
        private ToolStripButton tsbFlipVertical;
        private ToolStripStatusLabel tsslImageRotation;
        private ToolStripStatusLabel tsslSpacer2;
        private ToolStripStatusLabel tsslSpacer1;
        private ToolStripStatusLabel tsslMousePosition;
        private ToolStripStatusLabel tsslFrameGroup;
        private ToolStripStatusLabel tsslSpacer3;
        private StatusStrip statusStrip;
        private StatusStrip statusStrip1;
        private ToolStripButton tsbDrawTimeStamp;
        private ToolStripStatusLabel tsslIntensityValue3;
        private ToolStripStatusLabel tsslIntensityValue1;
        private ToolStripStatusLabel tsslIntensityValue2;
        private ToolStripStatusLabel tsslEEPWarning;
        private ToolStripStatusLabel tsslCoolerUnpluggedWarning;
        private ToolStripStatusLabel tsslAutoexposure;

        #endregion
    }
}
