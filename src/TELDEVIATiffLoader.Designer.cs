using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    partial class TELDEVIATiffLoader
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TELDEVIATiffLoader));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslFrameNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslMousePosition = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslIntensityValue3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslSpacer3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslHelpText = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbSaveImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFirstPage = new System.Windows.Forms.ToolStripButton();
            this.tsbBack1Page = new System.Windows.Forms.ToolStripButton();
            this.tsbPlay = new System.Windows.Forms.ToolStripButton();
            this.tsbForward1Page = new System.Windows.Forms.ToolStripButton();
            this.tsbLastPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHistogram = new System.Windows.Forms.ToolStripButton();
            this.tsbLineHoriz = new System.Windows.Forms.ToolStripButton();
            this.tsbLineVert = new System.Windows.Forms.ToolStripButton();
            this.tsbAnalysisROI = new System.Windows.Forms.ToolStripButton();
            this.tsbPixelPeek = new System.Windows.Forms.ToolStripButton();
            this.tsbClickerCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tspFitWindow = new System.Windows.Forms.ToolStripButton();
            this.tspFit1to1 = new System.Windows.Forms.ToolStripButton();
            this.tspFit1to2 = new System.Windows.Forms.ToolStripButton();
            this.tsbReticle = new System.Windows.Forms.ToolStripButton();
            this.tsbDisplaySettings = new System.Windows.Forms.ToolStripButton();
            this.tsbTiffInfo = new System.Windows.Forms.ToolStripButton();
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
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.pbDisplay = new System.Windows.Forms.PictureBox();
            this.m_postFormConstructionTimer = new System.Windows.Forms.Timer(this.components);
            this.statusStrip.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.tsAnnotations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel3,
            this.tsslSpacer1,
            this.tsslFrameNumber,
            this.tsslSpacer2,
            this.tsslMousePosition,
            this.tsslIntensityValue1,
            this.tsslIntensityValue2,
            this.tsslIntensityValue3,
            this.tsslSpacer3,
            this.tsslHelpText});
            this.statusStrip.Location = new System.Drawing.Point(0, 525);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(746, 24);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.statusStrip_Paint);
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(0, 19);
            // 
            // tsslSpacer1
            // 
            this.tsslSpacer1.AutoSize = false;
            this.tsslSpacer1.Name = "tsslSpacer1";
            this.tsslSpacer1.Size = new System.Drawing.Size(37, 19);
            // 
            // tsslFrameNumber
            // 
            this.tsslFrameNumber.BackColor = System.Drawing.Color.White;
            this.tsslFrameNumber.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.tsslFrameNumber.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslFrameNumber.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslFrameNumber.Name = "tsslFrameNumber";
            this.tsslFrameNumber.Size = new System.Drawing.Size(64, 19);
            this.tsslFrameNumber.Text = "Frame = 0";
            this.tsslFrameNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer2
            // 
            this.tsslSpacer2.Name = "tsslSpacer2";
            this.tsslSpacer2.Size = new System.Drawing.Size(149, 19);
            this.tsslSpacer2.Spring = true;
            // 
            // tsslMousePosition
            // 
            this.tsslMousePosition.AutoSize = false;
            this.tsslMousePosition.BackColor = System.Drawing.Color.White;
            this.tsslMousePosition.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.tsslMousePosition.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslMousePosition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslMousePosition.Name = "tsslMousePosition";
            this.tsslMousePosition.Size = new System.Drawing.Size(82, 19);
            this.tsslMousePosition.Text = "X = 0";
            this.tsslMousePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue1
            // 
            this.tsslIntensityValue1.AutoSize = false;
            this.tsslIntensityValue1.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue1.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.tsslIntensityValue1.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue1.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue1.Name = "tsslIntensityValue1";
            this.tsslIntensityValue1.Size = new System.Drawing.Size(65, 20);
            this.tsslIntensityValue1.Text = "R = 00000";
            this.tsslIntensityValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue2
            // 
            this.tsslIntensityValue2.AutoSize = false;
            this.tsslIntensityValue2.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue2.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.tsslIntensityValue2.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue2.Name = "tsslIntensityValue2";
            this.tsslIntensityValue2.Size = new System.Drawing.Size(65, 20);
            this.tsslIntensityValue2.Text = "G = 00000";
            this.tsslIntensityValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslIntensityValue3
            // 
            this.tsslIntensityValue3.AutoSize = false;
            this.tsslIntensityValue3.BackColor = System.Drawing.Color.White;
            this.tsslIntensityValue3.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.tsslIntensityValue3.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslIntensityValue3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tsslIntensityValue3.Name = "tsslIntensityValue3";
            this.tsslIntensityValue3.Size = new System.Drawing.Size(65, 20);
            this.tsslIntensityValue3.Text = "B = 00000";
            this.tsslIntensityValue3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslSpacer3
            // 
            this.tsslSpacer3.Name = "tsslSpacer3";
            this.tsslSpacer3.Size = new System.Drawing.Size(149, 19);
            this.tsslSpacer3.Spring = true;
            // 
            // tsslHelpText
            // 
            this.tsslHelpText.BackColor = System.Drawing.SystemColors.Control;
            this.tsslHelpText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslHelpText.Name = "tsslHelpText";
            this.tsslHelpText.Size = new System.Drawing.Size(54, 19);
            this.tsslHelpText.Text = "Help text";
            this.tsslHelpText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSaveImage,
            this.toolStripSeparator3,
            this.tsbFirstPage,
            this.tsbBack1Page,
            this.tsbPlay,
            this.tsbForward1Page,
            this.tsbLastPage,
            this.toolStripSeparator5,
            this.tsbHistogram,
            this.tsbLineHoriz,
            this.tsbLineVert,
            this.tsbAnalysisROI,
            this.tsbPixelPeek,
            this.tsbClickerCounter,
            this.toolStripSeparator7,
            this.tspFitWindow,
            this.tspFit1to1,
            this.tspFit1to2,
            this.tsbReticle,
            this.tsbDisplaySettings,
            this.tsbTiffInfo});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(746, 39);
            this.tsMain.TabIndex = 3;
            this.tsMain.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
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
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbFirstPage
            // 
            this.tsbFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFirstPage.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.RewindtoBegining_32;
            this.tsbFirstPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFirstPage.Name = "tsbFirstPage";
            this.tsbFirstPage.Size = new System.Drawing.Size(36, 36);
            this.tsbFirstPage.Text = "First Page";
            this.tsbFirstPage.Click += new System.EventHandler(this.tsbFirstPage_Click);
            // 
            // tsbBack1Page
            // 
            this.tsbBack1Page.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbBack1Page.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.StepBackwardOneFrame_32;
            this.tsbBack1Page.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBack1Page.Name = "tsbBack1Page";
            this.tsbBack1Page.Size = new System.Drawing.Size(36, 36);
            this.tsbBack1Page.Text = "Back one page";
            this.tsbBack1Page.Click += new System.EventHandler(this.tsbBack1Page_Click);
            // 
            // tsbPlay
            // 
            this.tsbPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPlay.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Play_blue_32;
            this.tsbPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPlay.Name = "tsbPlay";
            this.tsbPlay.Size = new System.Drawing.Size(36, 36);
            this.tsbPlay.Text = "Play";
            this.tsbPlay.Click += new System.EventHandler(this.tsbPlay_Click);
            // 
            // tsbForward1Page
            // 
            this.tsbForward1Page.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbForward1Page.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.StepForwardOneFrame_32;
            this.tsbForward1Page.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbForward1Page.Name = "tsbForward1Page";
            this.tsbForward1Page.Size = new System.Drawing.Size(36, 36);
            this.tsbForward1Page.Text = "Forward one page";
            this.tsbForward1Page.Click += new System.EventHandler(this.tsbForward1Page_Click);
            // 
            // tsbLastPage
            // 
            this.tsbLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLastPage.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.AdvancetoEnd_32;
            this.tsbLastPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLastPage.Name = "tsbLastPage";
            this.tsbLastPage.Size = new System.Drawing.Size(36, 36);
            this.tsbLastPage.Text = "Last page";
            this.tsbLastPage.Click += new System.EventHandler(this.tsbLastPage_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 39);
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
            this.tsbLineHoriz.Click += new System.EventHandler(this.tsbLineHoriz_Click);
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
            // tsbAnalysisROI
            // 
            this.tsbAnalysisROI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAnalysisROI.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Selection;
            this.tsbAnalysisROI.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAnalysisROI.Name = "tsbAnalysisROI";
            this.tsbAnalysisROI.Size = new System.Drawing.Size(36, 36);
            this.tsbAnalysisROI.Text = "Analysis ROI";
            this.tsbAnalysisROI.Click += new System.EventHandler(this.tsbAnalysisROI_Click);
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
            // tsbTiffInfo
            // 
            this.tsbTiffInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTiffInfo.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.information;
            this.tsbTiffInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTiffInfo.Name = "tsbTiffInfo";
            this.tsbTiffInfo.Size = new System.Drawing.Size(36, 36);
            this.tsbTiffInfo.Text = "Image Information";
            this.tsbTiffInfo.Click += new System.EventHandler(this.tsbTiffInfo_Click);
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
            this.tsAnnotations.Size = new System.Drawing.Size(37, 486);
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
            // timerPlay
            // 
            this.timerPlay.Interval = 143;
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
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
            this.pbDisplay.Location = new System.Drawing.Point(40, 42);
            this.pbDisplay.Name = "pbDisplay";
            this.pbDisplay.Size = new System.Drawing.Size(694, 482);
            this.pbDisplay.TabIndex = 2;
            this.pbDisplay.TabStop = false;
            this.pbDisplay.Paint += new System.Windows.Forms.PaintEventHandler(this.pbDisplay_Paint);
            this.pbDisplay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseDown);
            this.pbDisplay.MouseEnter += new System.EventHandler(this.pbDisplay_MouseEnter);
            this.pbDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseMove);
            this.pbDisplay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDisplay_MouseUp);
            this.pbDisplay.Resize += new System.EventHandler(this.pbDisplay_Resize);
            // 
            // m_postFormConstructionTimer
            // 
            this.m_postFormConstructionTimer.Tick += new System.EventHandler(this.m_postFormConstructionTimer_Tick);
            // 
            // TELDEVIATiffLoader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(746, 549);
            this.Controls.Add(this.tsAnnotations);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.pbDisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TELDEVIATiffLoader";
            this.Text = "Image Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TELDEVIATiffLoader_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TELDEVIATiffLoader_KeyDown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tsAnnotations.ResumeLayout(false);
            this.tsAnnotations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDisplay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ToolStrip tsMain;
        private ToolStripButton tsbSaveImage;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tsbDisplaySettings;
        private ToolStripButton tsbHistogram;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton tspFitWindow;
        private ToolStripButton tspFit1to1;
        private ToolStripButton tspFit1to2;
        private PictureBox pbDisplay;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbLineHoriz;
        private ToolStripButton tsbLineVert;
        private ToolStripStatusLabel tsslMousePosition;
        private ToolStrip tsAnnotations;
        private ToolStripButton tsbDrawFreehandLine;
        private ToolStripButton tsbDrawLine;
        private ToolStripButton tsbDrawRectangle;
        private ToolStripButton tsbDrawCircle;
        private ToolStripButton tsbDrawText;
        private ToolStripButton tsbChooseColor;
        private ToolStripButton tsbClearAnnotations;
        private ToolStripButton tsbClickerCounter;
        private ToolStripStatusLabel tsslFrameNumber;
        private ToolStripButton tsbDrawMeasureLine;
        private ToolStripButton tsbAnalysisROI;
        private ToolStripButton tsbFirstPage;
        private ToolStripButton tsbBack1Page;
        private ToolStripButton tsbForward1Page;
        private ToolStripButton tsbLastPage;
        private ToolStripButton tsbPlay;
        private Timer timerPlay;
        private ToolStripButton tsbTiffInfo;
        private ToolStripButton tsbPixelPeek;
        private ToolStripStatusLabel tsslHelpText;
        private Timer m_postFormConstructionTimer;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel tsslSpacer2;
        private ToolStripStatusLabel tsslSpacer3;
        private ToolStripStatusLabel tsslSpacer1;
        private StatusStrip statusStrip;
        private ToolStripButton tsbDrawTimeStamp;
        private ToolStripButton tsbReticle;
        private ToolStripStatusLabel tsslIntensityValue1;
        private ToolStripStatusLabel tsslIntensityValue2;
        private ToolStripStatusLabel tsslIntensityValue3;

        public delegate void AutoScaleIntensityCompleteHandler
        (
            double scaledMinimumIntensity,
            double scaledMaximumIntensity
        );

        public delegate void ImageBitDepthChangedHandler(uint newBitDepth);

        public delegate void VolatileImageDataAvailableHandler(ushort[] imageData, uint width, uint height,
            uint channelCount, uint bitDepth, ImageDataFormat imageDataFormat, Rectangle regionOfInterest, int minScale, int maxScale, string scaledUnitSymbol, string scaledUnitLabel);
    }
}
