using System.Windows.Forms;
using Thorlabs.TELDEVIA.SolneNo.Properties;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class IDSLiveWindow : System.Windows.Forms.Form, ThorCamInterfaces.IPluginHost_v1, ThorCamInterfaces.ILiveWindow
    {

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDSLiveWindow));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslLastSavedPath = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslAnnotationNotification = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSaveConfigurationChanged = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsslSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslMousePosition = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslFrameGroup = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslHelpText = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbCameraProfile = new System.Windows.Forms.ToolStripDropDownButton();
            this.loadProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbVideo = new System.Windows.Forms.ToolStripButton();
            this.tsbFrame = new System.Windows.Forms.ToolStripButton();
            this.tsbContinuousTrigger = new System.Windows.Forms.ToolStripButton();
            this.tsbSnapshotTrigger = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCreateMovie = new System.Windows.Forms.ToolStripButton();
            this.tsbTimedSeries = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveImage = new System.Windows.Forms.ToolStripButton();
            this.tsbQuickSaveSetup = new System.Windows.Forms.ToolStripButton();
            this.tsbBrowseQuickSaveImages = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHistogram = new System.Windows.Forms.ToolStripButton();
            this.tsbLineHoriz = new System.Windows.Forms.ToolStripButton();
            this.tsbLineVert = new System.Windows.Forms.ToolStripButton();
            this.tsbPixelPeek = new System.Windows.Forms.ToolStripButton();
            this.tsbClickerCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCropToROI = new System.Windows.Forms.ToolStripButton();
            this.tspFitWindow = new System.Windows.Forms.ToolStripButton();
            this.tspFit1to1 = new System.Windows.Forms.ToolStripButton();
            this.tspFit1to2 = new System.Windows.Forms.ToolStripButton();
            this.tsbReticle = new System.Windows.Forms.ToolStripButton();
            this.tsbDisplaySettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbPlugins = new System.Windows.Forms.ToolStripDropDownButton();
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
            this.shortCutsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerFPS = new System.Windows.Forms.Timer(this.components);
            this.m_timerSaveNotificationFlash = new System.Windows.Forms.Timer(this.components);
            this.m_postFormConstructionTimer = new System.Windows.Forms.Timer(this.components);
            this.pbDisplay = new System.Windows.Forms.PictureBox();
            this.tsslIntensityValue1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.tsAnnotations.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslLastSavedPath,
            this.tsslAnnotationNotification,
            this.tsslSpacer3,
            this.tsslSaveConfigurationChanged});
            this.statusStrip1.Location = new System.Drawing.Point(37, 621);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1008, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.statusStrip1_Paint);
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
            // tsslSpacer3
            // 
            this.tsslSpacer3.Name = "tsslSpacer3";
            this.tsslSpacer3.Size = new System.Drawing.Size(578, 17);
            this.tsslSpacer3.Spring = true;
            // 
            // tsslSaveConfigurationChanged
            // 
            this.tsslSaveConfigurationChanged.BackColor = System.Drawing.Color.Yellow;
            this.tsslSaveConfigurationChanged.Name = "tsslSaveConfigurationChanged";
            this.tsslSaveConfigurationChanged.Size = new System.Drawing.Size(177, 17);
            this.tsslSaveConfigurationChanged.Text = "Report Save Configuration Reset";
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslSpacer,
            this.tsslMousePosition,
            this.tsslIntensityValue1,
            this.tsslIntensityValue2,
            this.tsslIntensityValue3,
            this.tsslSpacer1,
            this.tsslFrameGroup,
            this.tsslSpacer2,
            this.tsslHelpText});
            this.statusStrip.Location = new System.Drawing.Point(0, 643);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip.Size = new System.Drawing.Size(1045, 24);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            this.statusStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.statusStrip_Paint);
            // 
            // tsslSpacer
            // 
            this.tsslSpacer.AutoSize = false;
            this.tsslSpacer.Name = "tsslSpacer";
            this.tsslSpacer.Size = new System.Drawing.Size(37, 19);
            // 
            // tsslMousePosition
            // 
            this.tsslMousePosition.AutoSize = false;
            this.tsslMousePosition.BackColor = System.Drawing.Color.White;
            this.tsslMousePosition.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslMousePosition.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslMousePosition.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslMousePosition.Name = "tsslMousePosition";
            this.tsslMousePosition.Size = new System.Drawing.Size(82, 20);
            this.tsslMousePosition.Text = "X = 0   Y = 0    ";
            this.tsslMousePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer1
            // 
            this.tsslSpacer1.Name = "tsslSpacer1";
            this.tsslSpacer1.Size = new System.Drawing.Size(266, 19);
            this.tsslSpacer1.Spring = true;
            // 
            // tsslFrameGroup
            // 
            this.tsslFrameGroup.BackColor = System.Drawing.Color.White;
            this.tsslFrameGroup.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslFrameGroup.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslFrameGroup.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslFrameGroup.Name = "tsslFrameGroup";
            this.tsslFrameGroup.Size = new System.Drawing.Size(124, 20);
            this.tsslFrameGroup.Text = "FPS = 0.0    Frame = 0";
            this.tsslFrameGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer2
            // 
            this.tsslSpacer2.Name = "tsslSpacer2";
            this.tsslSpacer2.Size = new System.Drawing.Size(266, 19);
            this.tsslSpacer2.Spring = true;
            // 
            // tsslHelpText
            // 
            this.tsslHelpText.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslHelpText.Name = "tsslHelpText";
            this.tsslHelpText.Size = new System.Drawing.Size(54, 20);
            this.tsslHelpText.Text = "Help text";
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCameraProfile,
            this.tsbVideo,
            this.tsbFrame,
            this.tsbContinuousTrigger,
            this.tsbSnapshotTrigger,
            this.toolStripSeparator2,
            this.tsbCreateMovie,
            this.tsbTimedSeries,
            this.tsbSaveImage,
            this.tsbQuickSaveSetup,
            this.tsbBrowseQuickSaveImages,
            this.toolStripSeparator3,
            this.tsbSettings,
            this.toolStripSeparator6,
            this.tsbHistogram,
            this.tsbLineHoriz,
            this.tsbLineVert,
            this.tsbPixelPeek,
            this.tsbClickerCounter,
            this.toolStripSeparator7,
            this.tsbCropToROI,
            this.tspFitWindow,
            this.tspFit1to1,
            this.tspFit1to2,
            this.tsbReticle,
            this.tsbDisplaySettings,
            this.toolStripSeparator1,
            this.tsbPlugins});
            this.tsMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(1045, 39);
            this.tsMain.TabIndex = 1;
            this.tsMain.Text = "toolStrip1";
            this.tsMain.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
            // 
            // tsbCameraProfile
            // 
            this.tsbCameraProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCameraProfile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadProfileToolStripMenuItem,
            this.saveProfileToolStripMenuItem});
            this.tsbCameraProfile.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Settings_App_32;
            this.tsbCameraProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCameraProfile.Name = "tsbCameraProfile";
            this.tsbCameraProfile.Size = new System.Drawing.Size(45, 36);
            this.tsbCameraProfile.Text = "Load/Save Camera Settings";
            // 
            // loadProfileToolStripMenuItem
            // 
            this.loadProfileToolStripMenuItem.Name = "loadProfileToolStripMenuItem";
            this.loadProfileToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.loadProfileToolStripMenuItem.Text = "Load Profile";
            this.loadProfileToolStripMenuItem.Click += new System.EventHandler(this.loadProfileToolStripMenuItem_Click);
            // 
            // saveProfileToolStripMenuItem
            // 
            this.saveProfileToolStripMenuItem.Name = "saveProfileToolStripMenuItem";
            this.saveProfileToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.saveProfileToolStripMenuItem.Text = "Save Profile";
            this.saveProfileToolStripMenuItem.Click += new System.EventHandler(this.saveProfileToolStripMenuItem_Click);
            // 
            // tsbVideo
            // 
            this.tsbVideo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbVideo.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.StartCapture_32;
            this.tsbVideo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVideo.Name = "tsbVideo";
            this.tsbVideo.Size = new System.Drawing.Size(36, 36);
            this.tsbVideo.Text = "Start Capture";
            this.tsbVideo.Click += new System.EventHandler(this.tsbVideo_Click);
            // 
            // tsbFrame
            // 
            this.tsbFrame.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFrame.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Snapshot_32;
            this.tsbFrame.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFrame.Name = "tsbFrame";
            this.tsbFrame.Size = new System.Drawing.Size(36, 36);
            this.tsbFrame.Text = "Snapshot";
            this.tsbFrame.Click += new System.EventHandler(this.tsbFrame_Click);
            // 
            // tsbContinuousTrigger
            // 
            this.tsbContinuousTrigger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbContinuousTrigger.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.StartContinuousTrigger_32;
            this.tsbContinuousTrigger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbContinuousTrigger.Name = "tsbContinuousTrigger";
            this.tsbContinuousTrigger.Size = new System.Drawing.Size(36, 36);
            this.tsbContinuousTrigger.Text = "Start Continuous Trigger";
            this.tsbContinuousTrigger.Click += new System.EventHandler(this.tsbContinuousTrigger_Click);
            // 
            // tsbSnapshotTrigger
            // 
            this.tsbSnapshotTrigger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSnapshotTrigger.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.TriggeredSingleFramedSnapshot_32;
            this.tsbSnapshotTrigger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSnapshotTrigger.Name = "tsbSnapshotTrigger";
            this.tsbSnapshotTrigger.Size = new System.Drawing.Size(36, 36);
            this.tsbSnapshotTrigger.Text = "Triggered Snapshot";
            this.tsbSnapshotTrigger.Click += new System.EventHandler(this.tsbSnapshotTrigger_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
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
            this.tsbTimedSeries.Text = "Timed Series";
            this.tsbTimedSeries.Click += new System.EventHandler(this.tspTimedSeries_Click);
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
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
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
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 39);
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
            this.tsbLineVert.Click += new System.EventHandler(this.tsbLineVert_Click);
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
            // tsbCropToROI
            // 
            this.tsbCropToROI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCropToROI.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Crop;
            this.tsbCropToROI.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCropToROI.Name = "tsbCropToROI";
            this.tsbCropToROI.Size = new System.Drawing.Size(36, 36);
            this.tsbCropToROI.Text = "Select ROI";
            this.tsbCropToROI.ToolTipText = "Crop to Region of Interest";
            this.tsbCropToROI.Click += new System.EventHandler(this.tsbSelectROI_Click);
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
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
            this.tsAnnotations.Size = new System.Drawing.Size(37, 604);
            this.tsAnnotations.TabIndex = 2;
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
            this.tsbDrawLine.ToolTipText = "Draw Line";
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
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shortCutsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(980, 30);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // shortCutsToolStripMenuItem
            // 
            this.shortCutsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.shortCutsToolStripMenuItem.Name = "shortCutsToolStripMenuItem";
            this.shortCutsToolStripMenuItem.Size = new System.Drawing.Size(74, 26);
            this.shortCutsToolStripMenuItem.Text = "Short Cuts";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // timerFPS
            // 
            this.timerFPS.Enabled = true;
            this.timerFPS.Interval = 2000;
            this.timerFPS.Tick += new System.EventHandler(this.timerFPS_Tick);
            // 
            // m_timerSaveNotificationFlash
            // 
            this.m_timerSaveNotificationFlash.Interval = 2000;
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
            this.pbDisplay.BackgroundImage = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.TELDEVIA_Thorlabs_Background;
            this.pbDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbDisplay.Location = new System.Drawing.Point(41, 44);
            this.pbDisplay.Margin = new System.Windows.Forms.Padding(4);
            this.pbDisplay.Name = "pbDisplay";
            this.pbDisplay.Size = new System.Drawing.Size(999, 575);
            this.pbDisplay.TabIndex = 0;
            this.pbDisplay.TabStop = false;
            this.pbDisplay.Paint += new System.Windows.Forms.PaintEventHandler(this.pbDisplay_Paint);
            this.pbDisplay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseDown);
            this.pbDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseMove);
            this.pbDisplay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseUp);
            this.pbDisplay.Resize += new System.EventHandler(this.pbDisplay_Resize);
            // 
            // tsslIntensityValue1
            // 
            this.tsslIntensityValue1.AutoSize = false;
            this.tsslIntensityValue1.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslIntensityValue1.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue1.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue1.Name = "tsslIntensityValue1";
            this.tsslIntensityValue1.Size = new System.Drawing.Size(55, 20);
            this.tsslIntensityValue1.Text = "R = 0000";
            this.tsslIntensityValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue3
            // 
            this.tsslIntensityValue3.AutoSize = false;
            this.tsslIntensityValue3.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslIntensityValue3.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue3.Name = "tsslIntensityValue3";
            this.tsslIntensityValue3.Size = new System.Drawing.Size(55, 20);
            this.tsslIntensityValue3.Text = "B = 0000";
            this.tsslIntensityValue3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue2
            // 
            this.tsslIntensityValue2.AutoSize = false;
            this.tsslIntensityValue2.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslIntensityValue2.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue2.Name = "tsslIntensityValue2";
            this.tsslIntensityValue2.Size = new System.Drawing.Size(55, 20);
            this.tsslIntensityValue2.Text = "G = 0000";
            this.tsslIntensityValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IDSLiveWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(1045, 667);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tsAnnotations);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pbDisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "IDSLiveWindow";
            this.Text = "LiveWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IDSLiveWindow_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IDSLiveWindow_KeyDown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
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

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslLastSavedPath;
        private System.Windows.Forms.ToolStripStatusLabel tsslAnnotationNotification;
        private System.Windows.Forms.ToolStripStatusLabel tsslSpacer3;
        private System.Windows.Forms.ToolStripStatusLabel tsslSaveConfigurationChanged;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsslSpacer;
        private System.Windows.Forms.ToolStripStatusLabel tsslMousePosition;
        private System.Windows.Forms.ToolStripStatusLabel tsslSpacer1;
        private System.Windows.Forms.ToolStripStatusLabel tsslFrameGroup;
        private System.Windows.Forms.ToolStripStatusLabel tsslSpacer2;
        private System.Windows.Forms.ToolStripStatusLabel tsslHelpText;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripDropDownButton tsbCameraProfile;
        private System.Windows.Forms.ToolStripMenuItem loadProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbVideo;
        private System.Windows.Forms.ToolStripButton tsbFrame;
        private System.Windows.Forms.ToolStripButton tsbContinuousTrigger;
        private System.Windows.Forms.ToolStripButton tsbSnapshotTrigger;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbCreateMovie;
        private System.Windows.Forms.ToolStripButton tsbTimedSeries;
        private System.Windows.Forms.ToolStripButton tsbSaveImage;
        private System.Windows.Forms.ToolStripButton tsbQuickSaveSetup;
        private System.Windows.Forms.ToolStripButton tsbBrowseQuickSaveImages;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tsbHistogram;
        private System.Windows.Forms.ToolStripButton tsbLineHoriz;
        private System.Windows.Forms.ToolStripButton tsbLineVert;
        private System.Windows.Forms.ToolStripButton tsbPixelPeek;
        private System.Windows.Forms.ToolStripButton tsbClickerCounter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton tsbCropToROI;
        private System.Windows.Forms.ToolStripButton tspFitWindow;
        private System.Windows.Forms.ToolStripButton tspFit1to1;
        private System.Windows.Forms.ToolStripButton tspFit1to2;
        private System.Windows.Forms.ToolStripButton tsbReticle;
        private System.Windows.Forms.ToolStripButton tsbDisplaySettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton tsbPlugins;
        private System.Windows.Forms.ToolStrip tsAnnotations;
        private System.Windows.Forms.ToolStripButton tsbDrawFreehandLine;
        private System.Windows.Forms.ToolStripButton tsbDrawLine;
        private System.Windows.Forms.ToolStripButton tsbDrawRectangle;
        private System.Windows.Forms.ToolStripButton tsbDrawCircle;
        private System.Windows.Forms.ToolStripButton tsbDrawText;
        private System.Windows.Forms.ToolStripButton tsbDrawMeasureLine;
        private System.Windows.Forms.ToolStripButton tsbChooseColor;
        private System.Windows.Forms.ToolStripButton tsbDrawTimeStamp;
        private System.Windows.Forms.ToolStripButton tsbClearAnnotations;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem shortCutsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.Timer timerFPS;
        private System.Windows.Forms.Timer m_timerSaveNotificationFlash;
        private System.Windows.Forms.Timer m_postFormConstructionTimer;
        private System.Windows.Forms.PictureBox pbDisplay;
        private System.Windows.Forms.ToolStripStatusLabel tsslIntensityValue1;
        private System.Windows.Forms.ToolStripStatusLabel tsslIntensityValue3;
        private System.Windows.Forms.ToolStripStatusLabel tsslIntensityValue2;
    }
}
