namespace Thorlabs.TELDEVIA.SolneNo
{
    #region

    using System.Windows.Forms;

    #endregion

    public sealed partial class TELDEVIALiveWindow
    {
        #region Methods

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TELDEVIALiveWindow));
            refreshTimer = new Timer(components);
            tsMain = new ToolStrip();
            tsbLiveCapture = new ToolStripButton();
            tsbSnapshot = new ToolStripButton();
            tsbCreateMovie = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            tsbQuickSaveSetup = new ToolStripButton();
            tsbBrowseQuickSaveImages = new ToolStripButton();
            tsbTimedSeries = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            tsbPixelPeek = new ToolStripButton();
            tsbClickerCounter = new ToolStripButton();
            tsbAnalysisROI = new ToolStripButton();
            tsbHistogram = new ToolStripButton();
            tsbLineHoriz = new ToolStripButton();
            tsbLineVert = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            tsbPlugins = new ToolStripDropDownButton();
            toolStripSeparator5 = new ToolStripSeparator();
            tspFitWindow = new ToolStripButton();
            tspFit1to1 = new ToolStripButton();
            tspFit1to2 = new ToolStripButton();
            tsbRotate90Clockwise = new ToolStripButton();
            tsbRotate90CounterClockwise = new ToolStripButton();
            tsbFlipHorizontal = new ToolStripButton();
            tsbFlipVertical = new ToolStripButton();
            tsbDisplaySettings = new ToolStripButton();
            toolStripSeparator7 = new ToolStripSeparator();
            tsbSaveImage = new ToolStripButton();
            tsbSettings = new ToolStripButton();
            pbDisplay = new PictureBox();
            timerFPS = new Timer(components);
            tsAnnotations = new ToolStrip();
            tsbDrawFreehandLine = new ToolStripButton();
            tsbDrawLine = new ToolStripButton();
            tsbDrawMeasureLine = new ToolStripButton();
            tsbDrawRectangle = new ToolStripButton();
            tsbDrawCircle = new ToolStripButton();
            tsbDrawText = new ToolStripButton();
            tsbChooseColor = new ToolStripButton();
            tsbClearAnnotations = new ToolStripButton();
            tsbReticle = new ToolStripButton();
            tsbDrawTimeStamp = new ToolStripButton();
            menuStrip1 = new MenuStrip();
            shorcutsToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem = new ToolStripMenuItem();
            tsbViewResults = new ToolStripButton();
            tsslHelpText = new ToolStripStatusLabel();
            m_timerSaveNotificationFlash = new Timer(components);
            m_postFormConstructionTimer = new Timer(components);
            tsslLastSavedPath = new ToolStripStatusLabel();
            tsslSpacer = new ToolStripStatusLabel();
            tsslConnectionNotification = new ToolStripStatusLabel();
            m_connectionNotificationTimer = new Timer(components);
            tsslAnnotationNotification = new ToolStripStatusLabel();
            tsslImageRotation = new ToolStripStatusLabel();
            tsslSpacer2 = new ToolStripStatusLabel();
            tsslSpacer1 = new ToolStripStatusLabel();
            tsslMousePosition = new ToolStripStatusLabel();
            tsslIntensityValue1 = new ToolStripStatusLabel();
            tsslIntensityValue2 = new ToolStripStatusLabel();
            tsslIntensityValue3 = new ToolStripStatusLabel();
            tsslFrameGroup = new ToolStripStatusLabel();
            tsslSpacer3 = new ToolStripStatusLabel();
            tsslEEPWarning = new ToolStripStatusLabel();
            tsslCoolerUnpluggedWarning = new ToolStripStatusLabel();
            tsslAutoexposure = new ToolStripStatusLabel();
            statusStrip = new StatusStrip();
            statusStrip1 = new StatusStrip();
            tsMain.SuspendLayout();
            tsAnnotations.SuspendLayout();
            menuStrip1.SuspendLayout();
            statusStrip.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // tsMain
            // 
            tsMain.BackColor = System.Drawing.SystemColors.Control;
            tsMain.GripStyle = ToolStripGripStyle.Hidden;
            tsMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            tsMain.Items.AddRange(new ToolStripItem[] { tsbLiveCapture, tsbSnapshot, tsbCreateMovie, toolStripSeparator4, tsbQuickSaveSetup, tsbBrowseQuickSaveImages,
                tsbTimedSeries, toolStripSeparator3, tsbPixelPeek, tsbClickerCounter, tsbAnalysisROI, tsbHistogram, tsbLineHoriz, tsbLineVert,
                toolStripSeparator1, tsbPlugins, toolStripSeparator5, tspFitWindow, tspFit1to1, tspFit1to2, tsbRotate90Clockwise, tsbRotate90CounterClockwise,
                tsbFlipHorizontal, tsbFlipVertical, tsbDisplaySettings, toolStripSeparator7, tsbSaveImage, tsbSettings, tsbViewResults });
            tsMain.Location = new System.Drawing.Point(0, 0);
            tsMain.Name = "tsMain";
            tsMain.Size = new System.Drawing.Size(643, 39);
            tsMain.TabIndex = 25;
            tsMain.Text = "Main";
            // 
            // tsbLiveCapture
            // 
            tsbLiveCapture.Font = new System.Drawing.Font("Arial", 8F);
            tsbLiveCapture.Image = Properties.Resources.stopwatch_32;
            tsbLiveCapture.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbLiveCapture.Name = "tsbLiveCapture";
            tsbLiveCapture.Size = new System.Drawing.Size(37, 36);
            tsbLiveCapture.Text = "Live Capture";
            tsbLiveCapture.ToolTipText = "Running Live Capture";
            tsbLiveCapture.Click += TSBLiveCapture_Click;
            // 
            // tsbSnapshot
            // 
            tsbSnapshot.Font = new System.Drawing.Font("Arial", 8F);
            tsbSnapshot.Image = Properties.Resources.SnapShot_32;
            tsbSnapshot.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbSnapshot.Margin = new Padding(15, 1, 0, 2);
            tsbSnapshot.Name = "tsbSnapshot";
            tsbSnapshot.Size = new System.Drawing.Size(29, 36);
            tsbSnapshot.Text = "Snap Shot";
            tsbSnapshot.ToolTipText = "Snapshot";
            tsbSnapshot.Click += TSBSnapshot_Click;
            // 
            // tsbCreateMovie
            // 
            tsbCreateMovie.Font = new System.Drawing.Font("Arial", 8F);
            tsbCreateMovie.Image = Properties.Resources.Save_rec_32;
            tsbCreateMovie.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbCreateMovie.Margin = new Padding(0, 1, 0, 2);
            tsbCreateMovie.Name = "tsbCreateMovie";
            tsbCreateMovie.Size = new System.Drawing.Size(31, 36);
            tsbCreateMovie.Text = "Create Movie";
            tsbCreateMovie.ToolTipText = "Start Recording";
            tsbCreateMovie.Click += TSBCreateMovie_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbQuickSaveSetup
            // 
            tsbQuickSaveSetup.Font = new System.Drawing.Font("Arial", 8F);
            tsbQuickSaveSetup.Image = Properties.Resources.save_folder_32;
            tsbQuickSaveSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbQuickSaveSetup.Name = "tsbQuickSaveSetup";
            tsbQuickSaveSetup.Size = new System.Drawing.Size(68, 36);
            tsbQuickSaveSetup.Text = "SaveSetup";
            tsbQuickSaveSetup.ToolTipText = "Save Setup";
            tsbQuickSaveSetup.Click += TSBQuickSaveSetup_Click;
            // 
            // tsbBrowseQuickSaveImages
            // 
            tsbBrowseQuickSaveImages.AutoToolTip = true;
            tsbBrowseQuickSaveImages.Font = new System.Drawing.Font("Arial", 8F);
            tsbBrowseQuickSaveImages.Image = Properties.Resources.Colorful_folder_open_32;
            tsbBrowseQuickSaveImages.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbBrowseQuickSaveImages.Name = "tsbBrowseQuickSaveImages";
            tsbBrowseQuickSaveImages.Size = new System.Drawing.Size(61, 36);
            tsbBrowseQuickSaveImages.Text = "Browse";
            tsbBrowseQuickSaveImages.ToolTipText = "Browse Saved Images";
            tsbBrowseQuickSaveImages.Click += TSBBrowseQuickSaveImages_Click;
            // 
            // tsbTimedSeries
            // 
            tsbTimedSeries.Font = new System.Drawing.Font("Arial", 8F);
            tsbTimedSeries.Image = Properties.Resources.chart_32;
            tsbTimedSeries.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbTimedSeries.Name = "tsbTimedSeries";
            tsbTimedSeries.Size = new System.Drawing.Size(46, 36);
            tsbTimedSeries.Text = "Series";
            tsbTimedSeries.ToolTipText = "Timed Series";
            tsbTimedSeries.Click += TSBTimedSeries_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbPixelPeek
            // 
            tsbPixelPeek.Font = new System.Drawing.Font("Arial", 8F);
            tsbPixelPeek.Image = Properties.Resources.PixelValueReadout_32;
            tsbPixelPeek.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbPixelPeek.Margin = new Padding(10, 1, 0, 2);
            tsbPixelPeek.Name = "tsbPixelPeek";
            tsbPixelPeek.Size = new System.Drawing.Size(38, 36);
            tsbPixelPeek.Text = "Peek";
            tsbPixelPeek.ToolTipText = "Peek";
            tsbPixelPeek.Click += TSBPixelPeek_Click;
            // 
            // tsbClickerCounter
            // 
            tsbClickerCounter.Font = new System.Drawing.Font("Arial", 8F);
            tsbClickerCounter.Image = Properties.Resources.point_32;
            tsbClickerCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbClickerCounter.Margin = new Padding(0, 1, 0, 2);
            tsbClickerCounter.Name = "tsbClickerCounter";
            tsbClickerCounter.Size = new System.Drawing.Size(64, 36);
            tsbClickerCounter.Text = "Counter";
            tsbClickerCounter.ToolTipText = "Marker Counter";
            tsbClickerCounter.Click += TSBClickerCounter_Click;
            // 
            // tsbAnalysisROI
            // 
            tsbAnalysisROI.Font = new System.Drawing.Font("Arial", 8F);
            tsbAnalysisROI.Image = Properties.Resources.ROI_32;
            tsbAnalysisROI.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbAnalysisROI.Margin = new Padding(0, 1, 0, 2);
            tsbAnalysisROI.Name = "tsbAnalysisROI";
            tsbAnalysisROI.Size = new System.Drawing.Size(32, 36);
            tsbAnalysisROI.Text = "ROI";
            tsbAnalysisROI.ToolTipText = "Region Of Interest";
            tsbAnalysisROI.Click += TSBAnalysisROI_Click;
            // 
            // tsbHistogram
            // 
            tsbHistogram.Font = new System.Drawing.Font("Arial", 8F);
            tsbHistogram.Image = Properties.Resources.Histogram_32;
            tsbHistogram.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbHistogram.Margin = new Padding(0, 1, 0, 2);
            tsbHistogram.Name = "tsbHistogram";
            tsbHistogram.Size = new System.Drawing.Size(50, 36);
            tsbHistogram.Text = "ibVIEW";
            tsbHistogram.ToolTipText = "ibVIEW Focus Finder";
            tsbHistogram.Click += TSBHistogram_Click;
            // 
            // tsbLineHoriz
            // 
            tsbLineHoriz.AutoToolTip = true;
            tsbLineHoriz.Font = new System.Drawing.Font("Arial", 8F);
            tsbLineHoriz.Image = Properties.Resources.Ruler_horiz_v2_32;
            tsbLineHoriz.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbLineHoriz.Margin = new Padding(0, 1, 0, 2);
            tsbLineHoriz.Name = "tsbLineHoriz";
            tsbLineHoriz.Size = new System.Drawing.Size(49, 36);
            tsbLineHoriz.Text = "Horz X";
            tsbLineHoriz.ToolTipText = "Line Profile";
            tsbLineHoriz.Click += TSBLineHoriz_Click;
            // 
            // tsbLineVert
            // 
            tsbLineVert.AutoToolTip = true;
            tsbLineVert.Font = new System.Drawing.Font("Arial", 8F);
            tsbLineVert.Image = Properties.Resources.Ruler_vert_32;
            tsbLineVert.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbLineVert.Margin = new Padding(0, 1, 0, 2);
            tsbLineVert.Name = "tsbLineVert";
            tsbLineVert.Size = new System.Drawing.Size(45, 36);
            tsbLineVert.Text = "Vert Y";
            tsbLineVert.ToolTipText = "Line Profile";
            tsbLineVert.Click += TSBLineVert_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbPlugins
            // 
            tsbPlugins.Font = new System.Drawing.Font("Arial", 8F);
            tsbPlugins.Image = Properties.Resources.plugin_32;
            tsbPlugins.ImageScaling = ToolStripItemImageScaling.None;
            tsbPlugins.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbPlugins.Margin = new Padding(0, 1, 0, 2);
            tsbPlugins.Name = "tsbPlugins";
            tsbPlugins.Size = new System.Drawing.Size(60, 36);
            tsbPlugins.Text = "Plugins";
            tsbPlugins.ToolTipText = "Plugins";
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(6, 39);
            // 
            // tspFitWindow
            // 
            tspFitWindow.Font = new System.Drawing.Font("Arial", 8F);
            tspFitWindow.Image = Properties.Resources.Fit_32;
            tspFitWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            tspFitWindow.Name = "tspFitWindow";
            tspFitWindow.Size = new System.Drawing.Size(33, 36);
            tspFitWindow.Text = "Fit";
            tspFitWindow.ToolTipText = "Fit To Window";
            tspFitWindow.Click += TSPFitWindow_Click;
            // 
            // tspFit1to1
            // 
            tspFit1to1.Font = new System.Drawing.Font("Arial", 8F);
            tspFit1to1.Image = Properties.Resources.Fit_one_to_1;
            tspFit1to1.ImageTransparentColor = System.Drawing.Color.Magenta;
            tspFit1to1.Name = "tspFit1to1";
            tspFit1to1.Size = new System.Drawing.Size(32, 36);
            tspFit1to1.Text = "1 : 1";
            tspFit1to1.ToolTipText = "Fit 1 to 1";
            tspFit1to1.Click += Tsp1To1_Click;
            // 
            // tspFit1to2
            // 
            tspFit1to2.Font = new System.Drawing.Font("Arial", 8F);
            tspFit1to2.Image = Properties.Resources.Fit_1to2;
            tspFit1to2.ImageTransparentColor = System.Drawing.Color.Magenta;
            tspFit1to2.Name = "tspFit1to2";
            tspFit1to2.Size = new System.Drawing.Size(32, 36);
            tspFit1to2.Text = "1 : 2";
            tspFit1to2.ToolTipText = "Fit At 1 to 2";
            tspFit1to2.Click += Tsp1To2_Click;
            // 
            // tsbRotate90Clockwise
            // 
            tsbRotate90Clockwise.AutoToolTip = true;
            tsbRotate90Clockwise.Font = new System.Drawing.Font("Arial", 8F);
            tsbRotate90Clockwise.Image = Properties.Resources.rotate_clockwise_32;
            tsbRotate90Clockwise.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbRotate90Clockwise.Name = "tsbRotate90Clockwise";
            tsbRotate90Clockwise.Size = new System.Drawing.Size(31, 36);
            tsbRotate90Clockwise.Text = "Rotate +90";
            tsbRotate90Clockwise.ToolTipText = "Rotate 90 Clockwise";
            tsbRotate90Clockwise.Click += TSBRotate90Clockwise_Click;
            // 
            // tsbRotate90CounterClockwise
            // 
            tsbRotate90CounterClockwise.AutoToolTip = true;
            tsbRotate90CounterClockwise.Font = new System.Drawing.Font("Arial", 8F);
            tsbRotate90CounterClockwise.Image = Properties.Resources.rotate_counterclockwise_32;
            tsbRotate90CounterClockwise.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbRotate90CounterClockwise.Name = "tsbRotate90CounterClockwise";
            tsbRotate90CounterClockwise.Size = new System.Drawing.Size(32, 36);
            tsbRotate90CounterClockwise.Text = "Rotate -90";
            tsbRotate90CounterClockwise.ToolTipText = "Rotate 90 Counterclockwise";
            tsbRotate90CounterClockwise.Click += TSBRotate90CounterClockwise_Click;
            // 
            // tsbFlipHorizontal
            // 
            tsbFlipHorizontal.AutoToolTip = true;
            tsbFlipHorizontal.Font = new System.Drawing.Font("Arial", 8F);
            tsbFlipHorizontal.Image = Properties.Resources.horizontal_flip_32;
            tsbFlipHorizontal.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbFlipHorizontal.Name = "tsbFlipHorizontal";
            tsbFlipHorizontal.Size = new System.Drawing.Size(25, 36);
            tsbFlipHorizontal.Text = "HFlip";
            tsbFlipHorizontal.ToolTipText = "Flip Image Horizontally";
            tsbFlipHorizontal.Click += TSBFlipHorizontal_Click;
            // 
            // tsbFlipVertical
            // 
            tsbFlipVertical.AutoToolTip = true;
            tsbFlipVertical.Font = new System.Drawing.Font("Arial", 8F);
            tsbFlipVertical.Image = Properties.Resources.vertical_flip_32;
            tsbFlipVertical.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbFlipVertical.Name = "tsbFlipVertical";
            tsbFlipVertical.Size = new System.Drawing.Size(23, 36);
            tsbFlipVertical.Text = "VFlip";
            tsbFlipVertical.ToolTipText = "Flip Image Vertically";
            tsbFlipVertical.Click += TSBFlipVertical_Click;
            // 
            // tsbDisplaySettings
            // 
            tsbDisplaySettings.AutoToolTip = true;
            tsbDisplaySettings.Font = new System.Drawing.Font("Arial", 8F);
            tsbDisplaySettings.Image = Properties.Resources.monitor_32;
            tsbDisplaySettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDisplaySettings.Name = "tsbDisplaySettings";
            tsbDisplaySettings.Size = new System.Drawing.Size(43, 36);
            tsbDisplaySettings.Text = "Display";
            tsbDisplaySettings.ToolTipText = "Display Settings";
            tsbDisplaySettings.Click += TSBDisplaySettings_Click;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbSaveImage
            // 
            tsbSaveImage.Font = new System.Drawing.Font("Arial", 8F);
            tsbSaveImage.Image = Properties.Resources.Photo_32;
            tsbSaveImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbSaveImage.Margin = new Padding(7, 1, 0, 2);
            tsbSaveImage.Name = "tsbSaveImage";
            tsbSaveImage.Size = new System.Drawing.Size(41, 36);
            tsbSaveImage.Text = "Image";
            tsbSaveImage.ToolTipText = "Save Image";
            tsbSaveImage.Click += TSBSaveImage_Click;
            // 
            // tsbSettings
            // 
            tsbSettings.Font = new System.Drawing.Font("Arial", 8F);
            tsbSettings.Image = Properties.Resources.switch_32;
            tsbSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbSettings.Name = "tsbSettings";
            tsbSettings.Size = new System.Drawing.Size(53, 36);
            tsbSettings.Text = "Settings";
            tsbSettings.ToolTipText = "Camera Settings";
            tsbSettings.Click += TSBSettings_Click;
            // 
            // pbDisplay
            // 
            pbDisplay.BackColor = System.Drawing.SystemColors.ControlDark;
            pbDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            pbDisplay.Location = new System.Drawing.Point(0, 83);
            pbDisplay.Name = "pbDisplay";
            pbDisplay.Size = new System.Drawing.Size(132, 67);
            pbDisplay.SizeMode = PictureBoxSizeMode.CenterImage;
            pbDisplay.TabIndex = 0;
            pbDisplay.TabStop = false;
            pbDisplay.Click += PbDisplay_Click;
            pbDisplay.Paint += PbDisplay_Paint;
            pbDisplay.MouseDown += PbDisplay_MouseDown;
            pbDisplay.MouseEnter += PbDisplay_MouseEnter;
            pbDisplay.MouseLeave += PbDisplay_MouseLeave;
            pbDisplay.MouseMove += PbDisplay_MouseMove;
            pbDisplay.MouseUp += PbDisplay_MouseUp;
            // 
            // timerFPS
            // 
            timerFPS.Interval = 5000;
            timerFPS.Tick += TimerFPS_Tick;
            // 
            // tsAnnotations
            // 
            tsAnnotations.BackColor = System.Drawing.SystemColors.Control;
            tsAnnotations.GripStyle = ToolStripGripStyle.Hidden;
            tsAnnotations.ImageScalingSize = new System.Drawing.Size(32, 32);
            tsAnnotations.Items.AddRange(new ToolStripItem[] { tsbDrawFreehandLine, tsbDrawLine, tsbDrawMeasureLine, tsbDrawRectangle, tsbDrawCircle, tsbDrawText, tsbDrawTimeStamp, tsbChooseColor, tsbClearAnnotations, tsbReticle });
            tsAnnotations.Location = new System.Drawing.Point(0, 38);
            tsAnnotations.Name = "tsAnnotations";
            tsAnnotations.Size = new System.Drawing.Size(643, 39);
            tsAnnotations.TabIndex = 32;
            // 
            // tsbDrawFreehandLine
            // 
            tsbDrawFreehandLine.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawFreehandLine.Image = Properties.Resources.pencil_act_32;
            tsbDrawFreehandLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawFreehandLine.Name = "tsbDrawFreehandLine";
            tsbDrawFreehandLine.Size = new System.Drawing.Size(69, 36);
            tsbDrawFreehandLine.Text = "Freehand";
            tsbDrawFreehandLine.ToolTipText = "Draw free hand lines";
            tsbDrawFreehandLine.Click += TSBDrawFreehandLine_Click;
            // 
            // tsbDrawLine
            // 
            tsbDrawLine.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawLine.Image = Properties.Resources.line_act_32;
            tsbDrawLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawLine.Name = "tsbDrawLine";
            tsbDrawLine.Size = new System.Drawing.Size(36, 36);
            tsbDrawLine.Text = "Line";
            tsbDrawLine.ToolTipText = "Draw individual lines";
            tsbDrawLine.Click += TSBDrawLine_Click;
            // 
            // tsbDrawMeasureLine
            // 
            tsbDrawMeasureLine.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawMeasureLine.Image = Properties.Resources.DrawMeasurementLine_32;
            tsbDrawMeasureLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawMeasureLine.Name = "tsbDrawMeasureLine";
            tsbDrawMeasureLine.Size = new System.Drawing.Size(90, 36);
            tsbDrawMeasureLine.Text = "Measure";
            tsbDrawMeasureLine.ToolTipText = "Measure distance along a line";
            tsbDrawMeasureLine.Click += TSBDrawMeasureLine_Click;
            // 
            // tsbDrawRectangle
            // 
            tsbDrawRectangle.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawRectangle.Image = Properties.Resources.square_act_32;
            tsbDrawRectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawRectangle.Name = "tsbDrawRectangle";
            tsbDrawRectangle.Size = new System.Drawing.Size(68, 36);
            tsbDrawRectangle.Text = "Square";
            tsbDrawRectangle.ToolTipText = "Draw Square";
            tsbDrawRectangle.Click += TSBDrawRectangle_Click;
            // 
            // tsbDrawCircle
            // 
            tsbDrawCircle.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawCircle.Image = Properties.Resources.Oval_act_32;
            tsbDrawCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawCircle.Name = "tsbDrawCircle";
            tsbDrawCircle.Size = new System.Drawing.Size(57, 36);
            tsbDrawCircle.Text = "Circle";
            tsbDrawCircle.ToolTipText = "Draw Circle";
            tsbDrawCircle.Click += TSBDrawCircle_Click;
            // 
            // tsbDrawText
            // 
            tsbDrawText.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawText.Image = Properties.Resources.Text_be_32;
            tsbDrawText.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawText.Name = "tsbDrawText";
            tsbDrawText.Size = new System.Drawing.Size(39, 36);
            tsbDrawText.Text = "Text";
            tsbDrawText.ToolTipText = "Draw text";
            tsbDrawText.Click += TSBDrawText_Click;
            // 
            // tsbChooseColor
            // 
            tsbChooseColor.Font = new System.Drawing.Font("Arial", 8F);
            tsbChooseColor.Image = Properties.Resources.colors_32;
            tsbChooseColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbChooseColor.Margin = new Padding(10, 1, 0, 2);
            tsbChooseColor.Name = "tsbChooseColor";
            tsbChooseColor.Size = new System.Drawing.Size(69, 36);
            tsbChooseColor.Text = "Colors";
            tsbChooseColor.ToolTipText = "Choose Color";
            tsbChooseColor.Click += TSBChooseColor_Click;
            // 
            // tsbClearAnnotations
            // 
            tsbClearAnnotations.Font = new System.Drawing.Font("Arial", 8F);
            tsbClearAnnotations.Image = Properties.Resources.Clear_2_32;
            tsbClearAnnotations.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbClearAnnotations.Margin = new Padding(10, 1, 10, 2);
            tsbClearAnnotations.Name = "tsbClearAnnotations";
            tsbClearAnnotations.Size = new System.Drawing.Size(60, 36);
            tsbClearAnnotations.Text = "Clear";
            tsbClearAnnotations.ToolTipText = "Clear Annotations";
            tsbClearAnnotations.Click += TSBClearAnnotations_Click;
            // 
            // tsbReticle
            // 
            tsbReticle.Font = new System.Drawing.Font("Arial", 8F);
            tsbReticle.Image = Properties.Resources.Reticle_32;
            tsbReticle.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbReticle.Name = "tsbReticle";
            tsbReticle.Size = new System.Drawing.Size(56, 36);
            tsbReticle.Text = "Reticle";
            tsbReticle.ToolTipText = "Reticle";
            tsbReticle.Click += TSBReticle_Click;
            // 
            // tsbDrawTimeStamp
            // 
            tsbDrawTimeStamp.Font = new System.Drawing.Font("Arial", 8F);
            tsbDrawTimeStamp.Image = Properties.Resources.clock_32;
            tsbDrawTimeStamp.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbDrawTimeStamp.Name = "tsbDrawTimeStamp";
            tsbDrawTimeStamp.Size = new System.Drawing.Size(54, 36);
            tsbDrawTimeStamp.Text = "Time";
            tsbDrawTimeStamp.ToolTipText = "Draw time stamp";
            tsbDrawTimeStamp.Click += TSBDrawTimeStamp_Click;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { shorcutsToolStripMenuItem });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(643, 24);
            menuStrip1.TabIndex = 39;
            menuStrip1.Text = "menuStrip1";
            // 
            // shorcutsToolStripMenuItem
            // 
            shorcutsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { copyToolStripMenuItem });
            shorcutsToolStripMenuItem.Name = "shorcutsToolStripMenuItem";
            shorcutsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            shorcutsToolStripMenuItem.Text = "Shorcuts";
            shorcutsToolStripMenuItem.Visible = false;
            // 
            // copyToolStripMenuItem
            // 
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            copyToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            copyToolStripMenuItem.Text = "Copy";
            copyToolStripMenuItem.Visible = false;
            copyToolStripMenuItem.Click += CopyToolStripMenuItem_Click;
            // 
            // tsbViewResults
            // 
            tsbViewResults.Font = new System.Drawing.Font("Arial", 8F);
            tsbViewResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsbViewResults.Name = "tsbViewResults";
            tsbViewResults.Size = new System.Drawing.Size(76, 36);
            tsbViewResults.Text = "View Results";
            tsbViewResults.ToolTipText = "View the results of the connect-and-click autowhite balance";
            tsbViewResults.Visible = false;
            tsbViewResults.Click += TSBViewResults_Click;
            // 
            // tsslHelpText
            // 
            tsslHelpText.Name = "tsslHelpText";
            tsslHelpText.Size = new System.Drawing.Size(394, 19);
            tsslHelpText.Spring = true;
            tsslHelpText.Text = "Select an action";
            tsslHelpText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_timerSaveNotificationFlash
            // 
            m_timerSaveNotificationFlash.Interval = 2000;
            m_timerSaveNotificationFlash.Tick += M_timerSaveNotificationFlash_Tick;
            // 
            // m_postFormConstructionTimer
            // 
            m_postFormConstructionTimer.Tick += M_postFormConstructionTimer_Tick;
            // 
            // tsslLastSavedPath
            // 
            tsslLastSavedPath.AutoToolTip = false;
            tsslLastSavedPath.BackColor = System.Drawing.SystemColors.Control;
            tsslLastSavedPath.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslLastSavedPath.Name = "tsslLastSavedPath";
            tsslLastSavedPath.Size = new System.Drawing.Size(66, 19);
            tsslLastSavedPath.Text = "<Last Save>";
            tsslLastSavedPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsslLastSavedPath.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // tsslSpacer
            // 
            tsslSpacer.Name = "tsslSpacer";
            tsslSpacer.Size = new System.Drawing.Size(20, 19);
            tsslSpacer.Spring = true;
            // 
            // tsslConnectionNotification
            // 
            tsslConnectionNotification.BackColor = System.Drawing.Color.Transparent;
            tsslConnectionNotification.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslConnectionNotification.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            tsslConnectionNotification.Name = "tsslConnectionNotification";
            tsslConnectionNotification.Size = new System.Drawing.Size(26, 19);
            tsslConnectionNotification.Text = "XXX";
            // 
            // m_connectionNotificationTimer
            // 
            m_connectionNotificationTimer.Interval = 1000;
            m_connectionNotificationTimer.Tick += M_connectionNotificationTimer_Tick;
            // 
            // tsslAnnotationNotification
            // 
            tsslAnnotationNotification.AutoToolTip = true;
            tsslAnnotationNotification.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            tsslAnnotationNotification.ForeColor = System.Drawing.Color.Red;
            tsslAnnotationNotification.Name = "tsslAnnotationNotification";
            tsslAnnotationNotification.Size = new System.Drawing.Size(26, 19);
            tsslAnnotationNotification.Text = "XXX";
            tsslAnnotationNotification.ToolTipText = "These annotations are baked into your saved images.";
            // 
            // tsslImageRotation
            // 
            tsslImageRotation.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslImageRotation.Name = "tsslImageRotation";
            tsslImageRotation.Size = new System.Drawing.Size(69, 19);
            tsslImageRotation.Text = "Rotation Ccw";
            // 
            // tsslSpacer2
            // 
            tsslSpacer2.Name = "tsslSpacer2";
            tsslSpacer2.Size = new System.Drawing.Size(20, 19);
            tsslSpacer2.Spring = true;
            // 
            // tsslSpacer1
            // 
            tsslSpacer1.Name = "tsslSpacer1";
            tsslSpacer1.Size = new System.Drawing.Size(13, 19);
            tsslSpacer1.Spring = true;
            // 
            // tsslMousePosition
            // 
            tsslMousePosition.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslMousePosition.Name = "tsslMousePosition";
            tsslMousePosition.Size = new System.Drawing.Size(80, 19);
            tsslMousePosition.Text = "X = 5000  Y = 5000";
            // 
            // tsslIntensityValue1
            // 
            tsslIntensityValue1.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslIntensityValue1.Name = "tsslIntensityValue1";
            tsslIntensityValue1.Size = new System.Drawing.Size(114, 19);
            tsslIntensityValue1.Text = "Intensity = 0";
            // 
            // tsslIntensityValue2
            // 
            tsslIntensityValue2.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslIntensityValue2.Name = "tsslIntensityValue2";
            tsslIntensityValue2.Size = new System.Drawing.Size(114, 19);
            tsslIntensityValue2.Text = "Intensity = 0";
            // 
            // tsslIntensityValue3
            // 
            tsslIntensityValue3.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslIntensityValue3.Name = "tsslIntensityValue3";
            tsslIntensityValue3.Size = new System.Drawing.Size(114, 19);
            tsslIntensityValue3.Text = "Intensity = 0";
            // 
            // tsslFrameGroup
            // 
            tsslFrameGroup.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslFrameGroup.Name = "tsslFrameGroup";
            tsslFrameGroup.Size = new System.Drawing.Size(73, 19);
            tsslFrameGroup.Text = "Frame: null";
            // 
            // tsslSpacer3
            // 
            tsslSpacer3.Name = "tsslSpacer3";
            tsslSpacer3.Size = new System.Drawing.Size(13, 19);
            tsslSpacer3.Spring = true;
            // 
            // tsslEEPWarning
            // 
            tsslEEPWarning.AutoSize = false;
            tsslEEPWarning.BackColor = System.Drawing.Color.Yellow;
            tsslEEPWarning.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslEEPWarning.ForeColor = System.Drawing.Color.Black;
            tsslEEPWarning.Name = "tsslEEPWarning";
            tsslEEPWarning.Size = new System.Drawing.Size(200, 19);
            tsslEEPWarning.Text = "EEP Cooler Is Inactive!";
            tsslEEPWarning.Visible = false;
            // 
            // tsslCoolerUnpluggedWarning
            // 
            tsslCoolerUnpluggedWarning.AutoSize = false;
            tsslCoolerUnpluggedWarning.BackColor = System.Drawing.Color.Red;
            tsslCoolerUnpluggedWarning.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslCoolerUnpluggedWarning.ForeColor = System.Drawing.Color.White;
            tsslCoolerUnpluggedWarning.Name = "tsslCoolerUnpluggedWarning";
            tsslCoolerUnpluggedWarning.Size = new System.Drawing.Size(220, 19);
            tsslCoolerUnpluggedWarning.Text = "Peltier Cooler May Be Inactive.";
            tsslCoolerUnpluggedWarning.Visible = false;
            // 
            // tsslAutoexposure
            // 
            tsslAutoexposure.AutoSize = false;
            tsslAutoexposure.BorderSides = ToolStripStatusLabelBorderSides.All;
            tsslAutoexposure.Name = "tsslAutoexposure";
            tsslAutoexposure.Size = new System.Drawing.Size(160, 19);
            tsslAutoexposure.Text = "<Autoexposure>";
            tsslAutoexposure.Visible = false;
            // 
            // statusStrip
            // 
            statusStrip.BackColor = System.Drawing.Color.White;
            statusStrip.GripStyle = ToolStripGripStyle.Hidden;
            statusStrip.Items.AddRange(new ToolStripItem[] { tsslSpacer3 });
            statusStrip.Location = new System.Drawing.Point(0, 179);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new System.Drawing.Size(643, 22);
            statusStrip.SizingGrip = false;
            statusStrip.TabIndex = 33;
            // 
            // statusStrip1
            // 
            statusStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            statusStrip1.Items.AddRange(new ToolStripItem[] { tsslHelpText, tsslLastSavedPath, tsslSpacer, tsslConnectionNotification, tsslAnnotationNotification, tsslImageRotation, tsslSpacer2, tsslSpacer1, tsslMousePosition, tsslIntensityValue1, tsslIntensityValue2, tsslIntensityValue3, tsslFrameGroup, tsslSpacer3, tsslEEPWarning, tsslCoolerUnpluggedWarning, tsslAutoexposure });
            statusStrip1.Location = new System.Drawing.Point(0, 201);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(643, 24);
            statusStrip1.TabIndex = 34;
            statusStrip1.Text = "statusStrip1";
            // 
            // TELDEVIALiveWindow
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(643, 225);
            Controls.Add(statusStrip);
            Controls.Add(tsAnnotations);
            Controls.Add(pbDisplay);
            Controls.Add(menuStrip1);
            Controls.Add(statusStrip1);
            Controls.Add(tsMain);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.Sizable;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MinimumSize = new System.Drawing.Size(593, 263);
            Name = "TELDEVIALiveWindow";
            ShowIcon = false;
            tsMain.ResumeLayout(false);
            tsMain.PerformLayout();
            tsAnnotations.ResumeLayout(false);
            tsAnnotations.PerformLayout();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
