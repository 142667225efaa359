namespace Thorlabs.TELDEVIA.SolneNo
{
    partial class TELDEVIACameraSettingsDialog
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbEEPEnable = new System.Windows.Forms.CheckBox();
            this.cbHotPixelCorrection = new System.Windows.Forms.CheckBox();
            this.cbLEDLights = new System.Windows.Forms.CheckBox();
            this.lblBlackLevel = new System.Windows.Forms.Label();
            this.lblGain = new System.Windows.Forms.Label();
            this.lblExposure = new System.Windows.Forms.Label();
            this.cbCooling = new System.Windows.Forms.CheckBox();
            this.cbTapBalance = new System.Windows.Forms.CheckBox();
            this.nudBlackLevel = new System.Windows.Forms.NumericUpDown();
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull = new System.Windows.Forms.NumericUpDown();
            this.nudExposure_ms = new System.Windows.Forms.NumericUpDown();
            this.lblOriginX = new System.Windows.Forms.Label();
            this.btnROI_FullFrame = new System.Windows.Forms.Button();
            this.cbROI_MaintainAspectRatio = new System.Windows.Forms.CheckBox();
            this.nudROI_Width = new System.Windows.Forms.NumericUpDown();
            this.nudROI_Height = new System.Windows.Forms.NumericUpDown();
            this.lblROI_MaxWidth = new System.Windows.Forms.Label();
            this.lblROI_MaxHeight = new System.Windows.Forms.Label();
            this.lblOriginY = new System.Windows.Forms.Label();
            this.nudROI_Y = new System.Windows.Forms.NumericUpDown();
            this.nudROI_X = new System.Windows.Forms.NumericUpDown();
            this.tbFrameRateControl = new System.Windows.Forms.TrackBar();
            this.btnDataRateTest = new System.Windows.Forms.Button();
            this.lblTaps = new System.Windows.Forms.Label();
            this.lblReadoutSpeed = new System.Windows.Forms.Label();
            this.comboBoxTapsIndex = new System.Windows.Forms.ComboBox();
            this.comboBoxReadoutSpeed = new System.Windows.Forms.ComboBox();
            this.lblFrameToAverage = new System.Windows.Forms.Label();
            this.nudFramesToAverage = new System.Windows.Forms.NumericUpDown();
            this.lblFramesPerTrigger = new System.Windows.Forms.Label();
            this.nudFramesPerTriggerOrNull = new System.Windows.Forms.NumericUpDown();
            this.lblBinY = new System.Windows.Forms.Label();
            this.nudBinY = new System.Windows.Forms.NumericUpDown();
            this.lblBinX = new System.Windows.Forms.Label();
            this.nudBinX = new System.Windows.Forms.NumericUpDown();
            this.cbClickWhiteBalance = new System.Windows.Forms.CheckBox();
            this.cbUseROI = new System.Windows.Forms.CheckBox();
            this.lblFrames = new System.Windows.Forms.Label();
            this.nudAutoWhiteBalancePerFrame = new System.Windows.Forms.NumericUpDown();
            this.lblBlueGain = new System.Windows.Forms.Label();
            this.nudBlueGain = new System.Windows.Forms.NumericUpDown();
            this.trackBarBlueGain = new System.Windows.Forms.TrackBar();
            this.lblGreenGain = new System.Windows.Forms.Label();
            this.nudGreenGain = new System.Windows.Forms.NumericUpDown();
            this.trackBarGreenGain = new System.Windows.Forms.TrackBar();
            this.lblRedGain = new System.Windows.Forms.Label();
            this.nudRedGain = new System.Windows.Forms.NumericUpDown();
            this.trackBarRedGain = new System.Windows.Forms.TrackBar();
            this.btnResetToDefaultWhiteBalance = new System.Windows.Forms.Button();
            this.btnResetColorGainsToOne = new System.Windows.Forms.Button();
            this.btnPerformColorWhiteBalance = new System.Windows.Forms.Button();
            this.cbAutoWhiteBalance = new System.Windows.Forms.CheckBox();
            this.lblHardwareTriggeringPolarity = new System.Windows.Forms.Label();
            this.rbHardwareTriggerPolarityOnLow = new System.Windows.Forms.RadioButton();
            this.rbHardwareTriggerPolarityOnHigh = new System.Windows.Forms.RadioButton();
            this.rbHardwareTriggerBulb = new System.Windows.Forms.RadioButton();
            this.rbHardwareTriggerNone = new System.Windows.Forms.RadioButton();
            this.rbHardwareTriggerStandard = new System.Windows.Forms.RadioButton();
            this.cbColorImageType = new System.Windows.Forms.ComboBox();
            this.comboBoxPolarizationImageType = new System.Windows.Forms.ComboBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            this.btnLoadCameraSettings = new System.Windows.Forms.Button();
            this.btnSaveCameraSettings = new System.Windows.Forms.Button();
            this.tabControlSettings = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.tlpGeneral = new System.Windows.Forms.TableLayoutPanel();
            this.tbBlackLevel = new System.Windows.Forms.TrackBar();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbLowReadNoise = new System.Windows.Forms.RadioButton();
            this.rbHighFrameRate = new System.Windows.Forms.RadioButton();
            this.cbNIRBoost = new System.Windows.Forms.CheckBox();
            this.lblDecibelUnit = new System.Windows.Forms.Label();
            this.tbExposureInTenthsOfMilliseconds = new System.Windows.Forms.TrackBar();
            this.tbGainIndexOnAllButCS135 = new System.Windows.Forms.TrackBar();
            this.lblPolarizationImageType = new System.Windows.Forms.Label();
            this.nudHotPixelCorrectionThreshold = new System.Windows.Forms.NumericUpDown();
            this.tbHotPixelCorrectionThreshold = new System.Windows.Forms.TrackBar();
            this.lblHotPixelCorrectionNone = new System.Windows.Forms.Label();
            this.lblHotPixelCorrectionAggressive = new System.Windows.Forms.Label();
            this.lblEEPPulseWidth = new System.Windows.Forms.Label();
            this.nudEEPWidth = new System.Windows.Forms.NumericUpDown();
            this.lblEEPPulseWidthUnitsOfMeasure = new System.Windows.Forms.Label();
            this.lblExposureTimeUnit = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblExposureMinimumMaximum_ms = new System.Windows.Forms.Label();
            this.nudExposureMaximum_ms = new System.Windows.Forms.NumericUpDown();
            this.lblGainIndexMinimum = new System.Windows.Forms.Label();
            this.lblGainIndexMaximum = new System.Windows.Forms.Label();
            this.lblBlackLevelMinimum = new System.Windows.Forms.Label();
            this.lblBlackLevelMaximum = new System.Windows.Forms.Label();
            this.lblFrameRateControlMinimum_fps = new System.Windows.Forms.Label();
            this.lblFrameRateControlMaximum_fps = new System.Windows.Forms.Label();
            this.lblExposureMaximumHint = new System.Windows.Forms.Label();
            this.lblExposureMaximumTo = new System.Windows.Forms.Label();
            this.lblGainIndexTo = new System.Windows.Forms.Label();
            this.lblBlackLevelTo = new System.Windows.Forms.Label();
            this.lblFrameRateControlTo = new System.Windows.Forms.Label();
            this.cbFrameRateControlEnable = new System.Windows.Forms.CheckBox();
            this.nudFrameRateControl_fps = new System.Windows.Forms.NumericUpDown();
            this.lblFrameRateControlUnitsOfMeasure = new System.Windows.Forms.Label();
            this.lblFrameRateControlInactive = new System.Windows.Forms.Label();
            this.lblDroppedFramesPercentage = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.cbAutoExposure = new System.Windows.Forms.CheckBox();
            this.pbAutoexposureConflictImage = new System.Windows.Forms.PictureBox();
            this.pbFrameRateControlConflictImage = new System.Windows.Forms.PictureBox();
            this.tabPageROIAndBinning = new System.Windows.Forms.TabPage();
            this.tlpROIAndBinning = new System.Windows.Forms.TableLayoutPanel();
            this.lblROI_Width = new System.Windows.Forms.Label();
            this.lblROI_Height = new System.Windows.Forms.Label();
            this.lblBinningUnavailable = new System.Windows.Forms.Label();
            this.tabPageTriggering = new System.Windows.Forms.TabPage();
            this.tlpHardwareTriggering = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblHardwareTriggeringMode = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbHardwareTriggerConflictImage = new System.Windows.Forms.PictureBox();
            this.tabPageColor = new System.Windows.Forms.TabPage();
            this.tlpColorImageType = new System.Windows.Forms.TableLayoutPanel();
            this.lblColorImageType = new System.Windows.Forms.Label();
            this.tlpColor = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel16 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel15 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel14 = new System.Windows.Forms.TableLayoutPanel();
            this.postFormConstructionTimerOrNull = new System.Windows.Forms.Timer(this.components);
            this.ttExposure = new System.Windows.Forms.ToolTip(this.components);
            this.ttGain = new System.Windows.Forms.ToolTip(this.components);
            this.ttExposureLimitingFps = new System.Windows.Forms.ToolTip(this.components);
            this.ttBlackLevel = new System.Windows.Forms.ToolTip(this.components);
            this.ttAutoexposureConflict = new System.Windows.Forms.ToolTip(this.components);
            this.ttTriggerConflict = new System.Windows.Forms.ToolTip(this.components);
            this.ttFrameRateControlConflict = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudBlackLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExposure_ms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_Width)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_Height)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbFrameRateControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFramesToAverage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFramesPerTriggerOrNull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBinY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBinX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoWhiteBalancePerFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlueGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBlueGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGreenGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGreenGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRedGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRedGain)).BeginInit();
            this.panelMain.SuspendLayout();
            this.tableLayoutPanel13.SuspendLayout();
            this.tabControlSettings.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tlpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbBlackLevel)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbExposureInTenthsOfMilliseconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGainIndexOnAllButCS135)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHotPixelCorrectionThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbHotPixelCorrectionThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEEPWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExposureMaximum_ms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameRateControl_fps)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbAutoexposureConflictImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFrameRateControlConflictImage)).BeginInit();
            this.tabPageROIAndBinning.SuspendLayout();
            this.tlpROIAndBinning.SuspendLayout();
            this.tabPageTriggering.SuspendLayout();
            this.tlpHardwareTriggering.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHardwareTriggerConflictImage)).BeginInit();
            this.tabPageColor.SuspendLayout();
            this.tlpColorImageType.SuspendLayout();
            this.tlpColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbEEPEnable
            // 
            this.cbEEPEnable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbEEPEnable.AutoCheck = false;
            this.cbEEPEnable.AutoSize = true;
            this.tlpGeneral.SetColumnSpan(this.cbEEPEnable, 6);
            this.cbEEPEnable.Location = new System.Drawing.Point(0, 320);
            this.cbEEPEnable.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbEEPEnable.Name = "cbEEPEnable";
            this.cbEEPEnable.Size = new System.Drawing.Size(129, 17);
            this.cbEEPEnable.TabIndex = 7;
            this.cbEEPEnable.Text = "Equal-Exposure Pulse";
            this.cbEEPEnable.UseVisualStyleBackColor = true;
            this.cbEEPEnable.CheckedChanged += new System.EventHandler(this.cbEEP_CheckedChanged);
            this.cbEEPEnable.Click += new System.EventHandler(this.cbEEP_Click);
            // 
            // cbHotPixelCorrection
            // 
            this.cbHotPixelCorrection.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbHotPixelCorrection.AutoSize = true;
            this.cbHotPixelCorrection.Location = new System.Drawing.Point(0, 519);
            this.cbHotPixelCorrection.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbHotPixelCorrection.Name = "cbHotPixelCorrection";
            this.cbHotPixelCorrection.Size = new System.Drawing.Size(119, 17);
            this.cbHotPixelCorrection.TabIndex = 15;
            this.cbHotPixelCorrection.Text = "Hot-Pixel Correction";
            this.cbHotPixelCorrection.UseVisualStyleBackColor = true;
            this.cbHotPixelCorrection.CheckedChanged += new System.EventHandler(this.cbHotPixelCorrection_CheckedChanged);
            // 
            // cbLEDLights
            // 
            this.cbLEDLights.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbLEDLights.AutoSize = true;
            this.cbLEDLights.Location = new System.Drawing.Point(0, 584);
            this.cbLEDLights.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbLEDLights.Name = "cbLEDLights";
            this.cbLEDLights.Size = new System.Drawing.Size(96, 17);
            this.cbLEDLights.TabIndex = 18;
            this.cbLEDLights.Text = "LED Indicators";
            this.cbLEDLights.UseVisualStyleBackColor = true;
            this.cbLEDLights.Visible = false;
            this.cbLEDLights.CheckedChanged += new System.EventHandler(this.cbLEDLights_CheckedChanged);
            // 
            // lblBlackLevel
            // 
            this.lblBlackLevel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBlackLevel.AutoSize = true;
            this.lblBlackLevel.Location = new System.Drawing.Point(0, 260);
            this.lblBlackLevel.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblBlackLevel.Name = "lblBlackLevel";
            this.lblBlackLevel.Size = new System.Drawing.Size(63, 13);
            this.lblBlackLevel.TabIndex = 8;
            this.lblBlackLevel.Text = "Black Level";
            // 
            // lblGain
            // 
            this.lblGain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGain.AutoSize = true;
            this.lblGain.Location = new System.Drawing.Point(0, 197);
            this.lblGain.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblGain.Name = "lblGain";
            this.lblGain.Size = new System.Drawing.Size(29, 13);
            this.lblGain.TabIndex = 7;
            this.lblGain.Text = "Gain";
            // 
            // lblExposure
            // 
            this.lblExposure.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblExposure.AutoSize = true;
            this.lblExposure.Location = new System.Drawing.Point(0, 28);
            this.lblExposure.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblExposure.Name = "lblExposure";
            this.lblExposure.Size = new System.Drawing.Size(51, 13);
            this.lblExposure.TabIndex = 6;
            this.lblExposure.Text = "Exposure";
            // 
            // cbCooling
            // 
            this.cbCooling.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbCooling.AutoSize = true;
            this.cbCooling.Location = new System.Drawing.Point(0, 631);
            this.cbCooling.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbCooling.Name = "cbCooling";
            this.cbCooling.Size = new System.Drawing.Size(61, 17);
            this.cbCooling.TabIndex = 19;
            this.cbCooling.Text = "Cooling";
            this.cbCooling.UseVisualStyleBackColor = true;
            this.cbCooling.Visible = false;
            this.cbCooling.CheckedChanged += new System.EventHandler(this.cbCooling_CheckedChanged);
            // 
            // cbTapBalance
            // 
            this.cbTapBalance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbTapBalance.AutoSize = true;
            this.tlpGeneral.SetColumnSpan(this.cbTapBalance, 3);
            this.cbTapBalance.Location = new System.Drawing.Point(247, 825);
            this.cbTapBalance.Margin = new System.Windows.Forms.Padding(10, 30, 0, 0);
            this.cbTapBalance.Name = "cbTapBalance";
            this.cbTapBalance.Size = new System.Drawing.Size(87, 17);
            this.cbTapBalance.TabIndex = 23;
            this.cbTapBalance.Text = "Tap Balance";
            this.cbTapBalance.UseVisualStyleBackColor = true;
            this.cbTapBalance.Visible = false;
            this.cbTapBalance.CheckedChanged += new System.EventHandler(this.cbTapBalance_CheckedChanged);
            // 
            // nudBlackLevel
            // 
            this.nudBlackLevel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nudBlackLevel.Location = new System.Drawing.Point(120, 257);
            this.nudBlackLevel.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.nudBlackLevel.Name = "nudBlackLevel";
            this.nudBlackLevel.Size = new System.Drawing.Size(90, 20);
            this.nudBlackLevel.TabIndex = 5;
            this.nudBlackLevel.ValueChanged += new System.EventHandler(this.nudBlackLevel_ValueChanged);
            // 
            // nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull
            // 
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.DecimalPlaces = 1;
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Location = new System.Drawing.Point(120, 194);
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Name = "nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull";
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Size = new System.Drawing.Size(90, 20);
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.TabIndex = 3;
            this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.ValueChanged += new System.EventHandler(this.nudGainCameraUnitsOrNull_ValueChanged);
            // 
            // nudExposure_ms
            // 
            this.nudExposure_ms.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nudExposure_ms.DecimalPlaces = 3;
            this.nudExposure_ms.Location = new System.Drawing.Point(120, 25);
            this.nudExposure_ms.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.nudExposure_ms.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudExposure_ms.Name = "nudExposure_ms";
            this.nudExposure_ms.Size = new System.Drawing.Size(90, 20);
            this.nudExposure_ms.TabIndex = 0;
            this.nudExposure_ms.Tag = "";
            this.nudExposure_ms.ValueChanged += new System.EventHandler(this.nudExposure_ValueChanged);
            // 
            // lblOriginX
            // 
            this.lblOriginX.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOriginX.AutoSize = true;
            this.lblOriginX.Location = new System.Drawing.Point(0, 3);
            this.lblOriginX.Margin = new System.Windows.Forms.Padding(0);
            this.lblOriginX.Name = "lblOriginX";
            this.lblOriginX.Size = new System.Drawing.Size(72, 13);
            this.lblOriginX.TabIndex = 1;
            this.lblOriginX.Text = "ROI Origin - X";
            // 
            // btnROI_FullFrame
            // 
            this.btnROI_FullFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnROI_FullFrame.AutoSize = true;
            this.btnROI_FullFrame.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpROIAndBinning.SetColumnSpan(this.btnROI_FullFrame, 2);
            this.btnROI_FullFrame.Location = new System.Drawing.Point(0, 132);
            this.btnROI_FullFrame.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.btnROI_FullFrame.Name = "btnROI_FullFrame";
            this.btnROI_FullFrame.Size = new System.Drawing.Size(155, 23);
            this.btnROI_FullFrame.TabIndex = 5;
            this.btnROI_FullFrame.Text = "Full Frame";
            this.btnROI_FullFrame.UseVisualStyleBackColor = true;
            this.btnROI_FullFrame.Click += new System.EventHandler(this.btnROI_FullFrame_Click);
            // 
            // cbROI_MaintainAspectRatio
            // 
            this.cbROI_MaintainAspectRatio.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbROI_MaintainAspectRatio.AutoSize = true;
            this.tlpROIAndBinning.SetColumnSpan(this.cbROI_MaintainAspectRatio, 2);
            this.cbROI_MaintainAspectRatio.Location = new System.Drawing.Point(12, 105);
            this.cbROI_MaintainAspectRatio.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.cbROI_MaintainAspectRatio.Name = "cbROI_MaintainAspectRatio";
            this.cbROI_MaintainAspectRatio.Size = new System.Drawing.Size(130, 17);
            this.cbROI_MaintainAspectRatio.TabIndex = 4;
            this.cbROI_MaintainAspectRatio.Text = "Maintain Aspect Ratio";
            this.cbROI_MaintainAspectRatio.UseVisualStyleBackColor = true;
            // 
            // nudROI_Width
            // 
            this.nudROI_Width.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nudROI_Width.Location = new System.Drawing.Point(75, 50);
            this.nudROI_Width.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.nudROI_Width.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudROI_Width.Name = "nudROI_Width";
            this.nudROI_Width.Size = new System.Drawing.Size(80, 20);
            this.nudROI_Width.TabIndex = 2;
            this.nudROI_Width.Tag = "";
            this.nudROI_Width.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudROI_Width.ValueChanged += new System.EventHandler(this.nudROI_Width_ValueChanged);
            // 
            // nudROI_Height
            // 
            this.nudROI_Height.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nudROI_Height.Location = new System.Drawing.Point(75, 75);
            this.nudROI_Height.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.nudROI_Height.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudROI_Height.Name = "nudROI_Height";
            this.nudROI_Height.Size = new System.Drawing.Size(80, 20);
            this.nudROI_Height.TabIndex = 3;
            this.nudROI_Height.Tag = "";
            this.nudROI_Height.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudROI_Height.ValueChanged += new System.EventHandler(this.nudROI_Height_ValueChanged);
            // 
            // lblROI_MaxWidth
            // 
            this.lblROI_MaxWidth.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblROI_MaxWidth.AutoSize = true;
            this.lblROI_MaxWidth.Location = new System.Drawing.Point(165, 53);
            this.lblROI_MaxWidth.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.lblROI_MaxWidth.Name = "lblROI_MaxWidth";
            this.lblROI_MaxWidth.Size = new System.Drawing.Size(63, 13);
            this.lblROI_MaxWidth.TabIndex = 9;
            this.lblROI_MaxWidth.Text = "(Max: 9999)";
            // 
            // lblROI_MaxHeight
            // 
            this.lblROI_MaxHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblROI_MaxHeight.AutoSize = true;
            this.lblROI_MaxHeight.Location = new System.Drawing.Point(165, 78);
            this.lblROI_MaxHeight.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.lblROI_MaxHeight.Name = "lblROI_MaxHeight";
            this.lblROI_MaxHeight.Size = new System.Drawing.Size(63, 13);
            this.lblROI_MaxHeight.TabIndex = 11;
            this.lblROI_MaxHeight.Text = "(Max: 9999)";
            // 
            // lblOriginY
            // 
            this.lblOriginY.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOriginY.AutoSize = true;
            this.lblOriginY.Location = new System.Drawing.Point(0, 28);
            this.lblOriginY.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblOriginY.Name = "lblOriginY";
            this.lblOriginY.Size = new System.Drawing.Size(72, 13);
            this.lblOriginY.TabIndex = 3;
            this.lblOriginY.Text = "ROI Origin - Y";
            // 
            // nudROI_Y
            // 
            this.nudROI_Y.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nudROI_Y.Location = new System.Drawing.Point(75, 25);
            this.nudROI_Y.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.nudROI_Y.Name = "nudROI_Y";
            this.nudROI_Y.Size = new System.Drawing.Size(80, 20);
            this.nudROI_Y.TabIndex = 1;
            this.nudROI_Y.ValueChanged += new System.EventHandler(this.nudROI_Y_ValueChanged);
            // 
            // nudROI_X
            // 
            this.nudROI_X.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nudROI_X.Location = new System.Drawing.Point(75, 0);
            this.nudROI_X.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.nudROI_X.Name = "nudROI_X";
            this.nudROI_X.Size = new System.Drawing.Size(80, 20);
            this.nudROI_X.TabIndex = 0;
            this.nudROI_X.ValueChanged += new System.EventHandler(this.nudROI_X_ValueChanged);
            // 
            // tbFrameRateControl
            // 
            this.tbFrameRateControl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tbFrameRateControl.AutoSize = false;
            this.tbFrameRateControl.BackColor = System.Drawing.SystemColors.Window;
            this.tlpGeneral.SetColumnSpan(this.tbFrameRateControl, 3);
            this.tbFrameRateControl.LargeChange = 1000;
            this.tbFrameRateControl.Location = new System.Drawing.Point(247, 108);
            this.tbFrameRateControl.Margin = new System.Windows.Forms.Padding(10, 30, 0, 0);
            this.tbFrameRateControl.Name = "tbFrameRateControl";
            this.tbFrameRateControl.Size = new System.Drawing.Size(160, 20);
            this.tbFrameRateControl.SmallChange = 200;
            this.tbFrameRateControl.TabIndex = 14;
            this.tbFrameRateControl.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbFrameRateControl.ValueChanged += new System.EventHandler(this.tbFrameRateControl_ValueChanged);
            this.tbFrameRateControl.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.tbFrameRateControl_Scroll);
            // 
            // btnDataRateTest
            // 
            this.btnDataRateTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDataRateTest.AutoSize = true;
            this.btnDataRateTest.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDataRateTest.Location = new System.Drawing.Point(0, 874);
            this.btnDataRateTest.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.btnDataRateTest.Name = "btnDataRateTest";
            this.btnDataRateTest.Size = new System.Drawing.Size(120, 23);
            this.btnDataRateTest.TabIndex = 24;
            this.btnDataRateTest.Text = "Data-Rate Test";
            this.btnDataRateTest.UseVisualStyleBackColor = true;
            this.btnDataRateTest.Click += new System.EventHandler(this.btnLaunchCommunicationSpeedTestTool_Click);
            // 
            // lblTaps
            // 
            this.lblTaps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTaps.AutoSize = true;
            this.lblTaps.Location = new System.Drawing.Point(0, 827);
            this.lblTaps.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblTaps.Name = "lblTaps";
            this.lblTaps.Size = new System.Drawing.Size(31, 13);
            this.lblTaps.TabIndex = 19;
            this.lblTaps.Text = "Taps";
            // 
            // lblReadoutSpeed
            // 
            this.lblReadoutSpeed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblReadoutSpeed.AutoSize = true;
            this.lblReadoutSpeed.Location = new System.Drawing.Point(0, 776);
            this.lblReadoutSpeed.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblReadoutSpeed.Name = "lblReadoutSpeed";
            this.lblReadoutSpeed.Size = new System.Drawing.Size(82, 13);
            this.lblReadoutSpeed.TabIndex = 21;
            this.lblReadoutSpeed.Text = "Readout Speed";
            // 
            // comboBoxTapsIndex
            // 
            this.comboBoxTapsIndex.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxTapsIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTapsIndex.FormattingEnabled = true;
            this.comboBoxTapsIndex.Location = new System.Drawing.Point(120, 823);
            this.comboBoxTapsIndex.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.comboBoxTapsIndex.Name = "comboBoxTapsIndex";
            this.comboBoxTapsIndex.Size = new System.Drawing.Size(90, 21);
            this.comboBoxTapsIndex.TabIndex = 22;
            this.comboBoxTapsIndex.SelectedIndexChanged += new System.EventHandler(this.cbTapsIndex_SelectedIndexChanged);
            // 
            // comboBoxReadoutSpeed
            // 
            this.comboBoxReadoutSpeed.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxReadoutSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReadoutSpeed.FormattingEnabled = true;
            this.comboBoxReadoutSpeed.Location = new System.Drawing.Point(120, 772);
            this.comboBoxReadoutSpeed.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.comboBoxReadoutSpeed.Name = "comboBoxReadoutSpeed";
            this.comboBoxReadoutSpeed.Size = new System.Drawing.Size(90, 21);
            this.comboBoxReadoutSpeed.TabIndex = 21;
            this.comboBoxReadoutSpeed.SelectedIndexChanged += new System.EventHandler(this.cbReadoutSpeed_SelectedIndexChanged);
            // 
            // lblFrameToAverage
            // 
            this.lblFrameToAverage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrameToAverage.AutoSize = true;
            this.lblFrameToAverage.Location = new System.Drawing.Point(0, 471);
            this.lblFrameToAverage.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblFrameToAverage.Name = "lblFrameToAverage";
            this.lblFrameToAverage.Size = new System.Drawing.Size(96, 13);
            this.lblFrameToAverage.TabIndex = 15;
            this.lblFrameToAverage.Text = "Frames to Average";
            // 
            // nudFramesToAverage
            // 
            this.nudFramesToAverage.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nudFramesToAverage.Location = new System.Drawing.Point(120, 468);
            this.nudFramesToAverage.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.nudFramesToAverage.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudFramesToAverage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFramesToAverage.Name = "nudFramesToAverage";
            this.nudFramesToAverage.Size = new System.Drawing.Size(90, 20);
            this.nudFramesToAverage.TabIndex = 11;
            this.nudFramesToAverage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFramesToAverage.ValueChanged += new System.EventHandler(this.nudFramesToAverage_ValueChanged);
            // 
            // lblFramesPerTrigger
            // 
            this.lblFramesPerTrigger.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFramesPerTrigger.AutoSize = true;
            this.lblFramesPerTrigger.Location = new System.Drawing.Point(0, 446);
            this.lblFramesPerTrigger.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblFramesPerTrigger.Name = "lblFramesPerTrigger";
            this.lblFramesPerTrigger.Size = new System.Drawing.Size(95, 13);
            this.lblFramesPerTrigger.TabIndex = 13;
            this.lblFramesPerTrigger.Text = "Frames per Trigger";
            // 
            // nudFramesPerTriggerOrNull
            // 
            this.nudFramesPerTriggerOrNull.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nudFramesPerTriggerOrNull.Location = new System.Drawing.Point(120, 443);
            this.nudFramesPerTriggerOrNull.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.nudFramesPerTriggerOrNull.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudFramesPerTriggerOrNull.Name = "nudFramesPerTriggerOrNull";
            this.nudFramesPerTriggerOrNull.Size = new System.Drawing.Size(90, 20);
            this.nudFramesPerTriggerOrNull.TabIndex = 10;
            this.nudFramesPerTriggerOrNull.ValueChanged += new System.EventHandler(this.nudFramesPerTrigger_ValueChanged);
            // 
            // lblBinY
            // 
            this.lblBinY.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBinY.AutoSize = true;
            this.lblBinY.Location = new System.Drawing.Point(0, 213);
            this.lblBinY.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblBinY.Name = "lblBinY";
            this.lblBinY.Size = new System.Drawing.Size(38, 13);
            this.lblBinY.TabIndex = 7;
            this.lblBinY.Text = "Bin - Y";
            // 
            // nudBinY
            // 
            this.nudBinY.Location = new System.Drawing.Point(75, 210);
            this.nudBinY.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.nudBinY.Name = "nudBinY";
            this.nudBinY.Size = new System.Drawing.Size(80, 20);
            this.nudBinY.TabIndex = 7;
            this.nudBinY.ValueChanged += new System.EventHandler(this.nudBinY_ValueChanged);
            // 
            // lblBinX
            // 
            this.lblBinX.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBinX.AutoSize = true;
            this.lblBinX.Location = new System.Drawing.Point(0, 188);
            this.lblBinX.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblBinX.Name = "lblBinX";
            this.lblBinX.Size = new System.Drawing.Size(38, 13);
            this.lblBinX.TabIndex = 5;
            this.lblBinX.Text = "Bin - X";
            // 
            // nudBinX
            // 
            this.nudBinX.Location = new System.Drawing.Point(75, 185);
            this.nudBinX.Margin = new System.Windows.Forms.Padding(3, 30, 0, 0);
            this.nudBinX.Name = "nudBinX";
            this.nudBinX.Size = new System.Drawing.Size(80, 20);
            this.nudBinX.TabIndex = 6;
            this.nudBinX.ValueChanged += new System.EventHandler(this.nudBinX_ValueChanged);
            // 
            // cbClickWhiteBalance
            // 
            this.cbClickWhiteBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbClickWhiteBalance.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbClickWhiteBalance.AutoSize = true;
            this.tlpColor.SetColumnSpan(this.cbClickWhiteBalance, 3);
            this.cbClickWhiteBalance.Location = new System.Drawing.Point(0, 140);
            this.cbClickWhiteBalance.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbClickWhiteBalance.Name = "cbClickWhiteBalance";
            this.cbClickWhiteBalance.Size = new System.Drawing.Size(207, 23);
            this.cbClickWhiteBalance.TabIndex = 5;
            this.cbClickWhiteBalance.Text = "Manually Click Image White Point";
            this.cbClickWhiteBalance.UseVisualStyleBackColor = true;
            this.cbClickWhiteBalance.CheckedChanged += new System.EventHandler(this.cbClickWhiteBalance_CheckedChanged);
            // 
            // cbUseROI
            // 
            this.cbUseROI.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbUseROI.AutoSize = true;
            this.tlpColor.SetColumnSpan(this.cbUseROI, 5);
            this.cbUseROI.Location = new System.Drawing.Point(0, 93);
            this.cbUseROI.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.cbUseROI.Name = "cbUseROI";
            this.cbUseROI.Size = new System.Drawing.Size(273, 17);
            this.cbUseROI.TabIndex = 4;
            this.cbUseROI.Text = "White Balance Using Only Selected Analysis Region";
            this.cbUseROI.UseVisualStyleBackColor = true;
            // 
            // lblFrames
            // 
            this.lblFrames.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrames.AutoSize = true;
            this.lblFrames.Location = new System.Drawing.Point(280, 66);
            this.lblFrames.Margin = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.lblFrames.Name = "lblFrames";
            this.lblFrames.Size = new System.Drawing.Size(41, 13);
            this.lblFrames.TabIndex = 15;
            this.lblFrames.Text = "Frames";
            // 
            // nudAutoWhiteBalancePerFrame
            // 
            this.nudAutoWhiteBalancePerFrame.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nudAutoWhiteBalancePerFrame.Enabled = false;
            this.nudAutoWhiteBalancePerFrame.Location = new System.Drawing.Point(207, 63);
            this.nudAutoWhiteBalancePerFrame.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.nudAutoWhiteBalancePerFrame.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudAutoWhiteBalancePerFrame.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAutoWhiteBalancePerFrame.Name = "nudAutoWhiteBalancePerFrame";
            this.nudAutoWhiteBalancePerFrame.Size = new System.Drawing.Size(70, 20);
            this.nudAutoWhiteBalancePerFrame.TabIndex = 3;
            this.nudAutoWhiteBalancePerFrame.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudAutoWhiteBalancePerFrame.ValueChanged += new System.EventHandler(this.nudAutoWhiteBalancePerFrame_ValueChanged);
            // 
            // lblBlueGain
            // 
            this.lblBlueGain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBlueGain.AutoSize = true;
            this.lblBlueGain.Location = new System.Drawing.Point(0, 246);
            this.lblBlueGain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblBlueGain.Name = "lblBlueGain";
            this.lblBlueGain.Size = new System.Drawing.Size(53, 13);
            this.lblBlueGain.TabIndex = 12;
            this.lblBlueGain.Text = "Blue Gain";
            // 
            // nudBlueGain
            // 
            this.nudBlueGain.DecimalPlaces = 2;
            this.nudBlueGain.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudBlueGain.Location = new System.Drawing.Point(61, 243);
            this.nudBlueGain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.nudBlueGain.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudBlueGain.Name = "nudBlueGain";
            this.nudBlueGain.Size = new System.Drawing.Size(80, 20);
            this.nudBlueGain.TabIndex = 10;
            this.nudBlueGain.ValueChanged += new System.EventHandler(this.nudBlueGain_ValueChanged);
            // 
            // trackBarBlueGain
            // 
            this.trackBarBlueGain.AutoSize = false;
            this.trackBarBlueGain.BackColor = System.Drawing.SystemColors.Window;
            this.tlpColor.SetColumnSpan(this.trackBarBlueGain, 3);
            this.trackBarBlueGain.Location = new System.Drawing.Point(141, 243);
            this.trackBarBlueGain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.trackBarBlueGain.Maximum = 1000;
            this.trackBarBlueGain.Name = "trackBarBlueGain";
            this.trackBarBlueGain.Size = new System.Drawing.Size(160, 20);
            this.trackBarBlueGain.TabIndex = 11;
            this.trackBarBlueGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarBlueGain.Scroll += new System.EventHandler(this.trackBarBlueGain_Scroll);
            // 
            // lblGreenGain
            // 
            this.lblGreenGain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGreenGain.AutoSize = true;
            this.lblGreenGain.Location = new System.Drawing.Point(0, 221);
            this.lblGreenGain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblGreenGain.Name = "lblGreenGain";
            this.lblGreenGain.Size = new System.Drawing.Size(61, 13);
            this.lblGreenGain.TabIndex = 9;
            this.lblGreenGain.Text = "Green Gain";
            // 
            // nudGreenGain
            // 
            this.nudGreenGain.DecimalPlaces = 2;
            this.nudGreenGain.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudGreenGain.Location = new System.Drawing.Point(61, 218);
            this.nudGreenGain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.nudGreenGain.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudGreenGain.Name = "nudGreenGain";
            this.nudGreenGain.Size = new System.Drawing.Size(80, 20);
            this.nudGreenGain.TabIndex = 8;
            this.nudGreenGain.ValueChanged += new System.EventHandler(this.nudGreenGain_ValueChanged);
            // 
            // trackBarGreenGain
            // 
            this.trackBarGreenGain.AutoSize = false;
            this.trackBarGreenGain.BackColor = System.Drawing.SystemColors.Window;
            this.tlpColor.SetColumnSpan(this.trackBarGreenGain, 3);
            this.trackBarGreenGain.Location = new System.Drawing.Point(141, 218);
            this.trackBarGreenGain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.trackBarGreenGain.Maximum = 1000;
            this.trackBarGreenGain.Name = "trackBarGreenGain";
            this.trackBarGreenGain.Size = new System.Drawing.Size(160, 20);
            this.trackBarGreenGain.TabIndex = 9;
            this.trackBarGreenGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarGreenGain.Scroll += new System.EventHandler(this.trackBarGreenGain_Scroll);
            // 
            // lblRedGain
            // 
            this.lblRedGain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRedGain.AutoSize = true;
            this.lblRedGain.Location = new System.Drawing.Point(0, 196);
            this.lblRedGain.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblRedGain.Name = "lblRedGain";
            this.lblRedGain.Size = new System.Drawing.Size(52, 13);
            this.lblRedGain.TabIndex = 6;
            this.lblRedGain.Text = "Red Gain";
            // 
            // nudRedGain
            // 
            this.nudRedGain.DecimalPlaces = 2;
            this.nudRedGain.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudRedGain.Location = new System.Drawing.Point(61, 193);
            this.nudRedGain.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.nudRedGain.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudRedGain.Name = "nudRedGain";
            this.nudRedGain.Size = new System.Drawing.Size(80, 20);
            this.nudRedGain.TabIndex = 6;
            this.nudRedGain.ValueChanged += new System.EventHandler(this.nudRedGain_ValueChanged);
            // 
            // trackBarRedGain
            // 
            this.trackBarRedGain.AutoSize = false;
            this.trackBarRedGain.BackColor = System.Drawing.SystemColors.Window;
            this.tlpColor.SetColumnSpan(this.trackBarRedGain, 3);
            this.trackBarRedGain.Location = new System.Drawing.Point(141, 193);
            this.trackBarRedGain.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.trackBarRedGain.Maximum = 1000;
            this.trackBarRedGain.Name = "trackBarRedGain";
            this.trackBarRedGain.Size = new System.Drawing.Size(160, 20);
            this.trackBarRedGain.TabIndex = 7;
            this.trackBarRedGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRedGain.Scroll += new System.EventHandler(this.trackBarRedGain_Scroll);
            // 
            // btnResetToDefaultWhiteBalance
            // 
            this.btnResetToDefaultWhiteBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetToDefaultWhiteBalance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpColor.SetColumnSpan(this.btnResetToDefaultWhiteBalance, 3);
            this.btnResetToDefaultWhiteBalance.Location = new System.Drawing.Point(0, 293);
            this.btnResetToDefaultWhiteBalance.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.btnResetToDefaultWhiteBalance.Name = "btnResetToDefaultWhiteBalance";
            this.btnResetToDefaultWhiteBalance.Size = new System.Drawing.Size(207, 23);
            this.btnResetToDefaultWhiteBalance.TabIndex = 12;
            this.btnResetToDefaultWhiteBalance.Text = "Use Default Gains";
            this.btnResetToDefaultWhiteBalance.UseVisualStyleBackColor = true;
            this.btnResetToDefaultWhiteBalance.Click += new System.EventHandler(this.btnResetToDefaultWhiteBalance_Click);
            // 
            // btnResetColorGainsToOne
            // 
            this.btnResetColorGainsToOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetColorGainsToOne.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpColor.SetColumnSpan(this.btnResetColorGainsToOne, 3);
            this.btnResetColorGainsToOne.Location = new System.Drawing.Point(0, 326);
            this.btnResetColorGainsToOne.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.btnResetColorGainsToOne.Name = "btnResetColorGainsToOne";
            this.btnResetColorGainsToOne.Size = new System.Drawing.Size(207, 23);
            this.btnResetColorGainsToOne.TabIndex = 13;
            this.btnResetColorGainsToOne.Text = "Clear Gains";
            this.btnResetColorGainsToOne.UseVisualStyleBackColor = true;
            this.btnResetColorGainsToOne.Click += new System.EventHandler(this.btnResetColorGainsToOne_Click);
            // 
            // btnPerformColorWhiteBalance
            // 
            this.btnPerformColorWhiteBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPerformColorWhiteBalance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpColor.SetColumnSpan(this.btnPerformColorWhiteBalance, 3);
            this.btnPerformColorWhiteBalance.Location = new System.Drawing.Point(0, 30);
            this.btnPerformColorWhiteBalance.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.btnPerformColorWhiteBalance.Name = "btnPerformColorWhiteBalance";
            this.btnPerformColorWhiteBalance.Size = new System.Drawing.Size(207, 23);
            this.btnPerformColorWhiteBalance.TabIndex = 1;
            this.btnPerformColorWhiteBalance.Text = "Perform Auto White Balance";
            this.btnPerformColorWhiteBalance.UseVisualStyleBackColor = true;
            this.btnPerformColorWhiteBalance.Click += new System.EventHandler(this.btnPerformColorWhiteBalance_Click);
            // 
            // cbAutoWhiteBalance
            // 
            this.cbAutoWhiteBalance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbAutoWhiteBalance.AutoSize = true;
            this.tlpColor.SetColumnSpan(this.cbAutoWhiteBalance, 3);
            this.cbAutoWhiteBalance.Location = new System.Drawing.Point(0, 64);
            this.cbAutoWhiteBalance.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.cbAutoWhiteBalance.Name = "cbAutoWhiteBalance";
            this.cbAutoWhiteBalance.Size = new System.Drawing.Size(207, 17);
            this.cbAutoWhiteBalance.TabIndex = 2;
            this.cbAutoWhiteBalance.Text = "Continuous Auto White Balance Every";
            this.cbAutoWhiteBalance.UseVisualStyleBackColor = true;
            this.cbAutoWhiteBalance.CheckedChanged += new System.EventHandler(this.cbAutoWhiteBalance_CheckedChanged);
            // 
            // lblHardwareTriggeringPolarity
            // 
            this.lblHardwareTriggeringPolarity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblHardwareTriggeringPolarity.AutoSize = true;
            this.lblHardwareTriggeringPolarity.Location = new System.Drawing.Point(0, 88);
            this.lblHardwareTriggeringPolarity.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblHardwareTriggeringPolarity.Name = "lblHardwareTriggeringPolarity";
            this.lblHardwareTriggeringPolarity.Size = new System.Drawing.Size(44, 13);
            this.lblHardwareTriggeringPolarity.TabIndex = 1;
            this.lblHardwareTriggeringPolarity.Text = "Polarity:";
            // 
            // rbHardwareTriggerPolarityOnLow
            // 
            this.rbHardwareTriggerPolarityOnLow.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbHardwareTriggerPolarityOnLow.AutoSize = true;
            this.rbHardwareTriggerPolarityOnLow.Checked = true;
            this.rbHardwareTriggerPolarityOnLow.Location = new System.Drawing.Point(74, 0);
            this.rbHardwareTriggerPolarityOnLow.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.rbHardwareTriggerPolarityOnLow.Name = "rbHardwareTriggerPolarityOnLow";
            this.rbHardwareTriggerPolarityOnLow.Size = new System.Drawing.Size(62, 17);
            this.rbHardwareTriggerPolarityOnLow.TabIndex = 1;
            this.rbHardwareTriggerPolarityOnLow.TabStop = true;
            this.rbHardwareTriggerPolarityOnLow.Text = "On Low";
            this.rbHardwareTriggerPolarityOnLow.UseVisualStyleBackColor = true;
            this.rbHardwareTriggerPolarityOnLow.CheckedChanged += new System.EventHandler(this.rbTrigOnLow_CheckedChanged);
            // 
            // rbHardwareTriggerPolarityOnHigh
            // 
            this.rbHardwareTriggerPolarityOnHigh.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbHardwareTriggerPolarityOnHigh.AutoSize = true;
            this.rbHardwareTriggerPolarityOnHigh.Location = new System.Drawing.Point(0, 0);
            this.rbHardwareTriggerPolarityOnHigh.Margin = new System.Windows.Forms.Padding(0);
            this.rbHardwareTriggerPolarityOnHigh.Name = "rbHardwareTriggerPolarityOnHigh";
            this.rbHardwareTriggerPolarityOnHigh.Size = new System.Drawing.Size(64, 17);
            this.rbHardwareTriggerPolarityOnHigh.TabIndex = 0;
            this.rbHardwareTriggerPolarityOnHigh.Text = "On High";
            this.rbHardwareTriggerPolarityOnHigh.UseVisualStyleBackColor = true;
            this.rbHardwareTriggerPolarityOnHigh.CheckedChanged += new System.EventHandler(this.rbTrigOnHigh_CheckedChanged);
            // 
            // rbHardwareTriggerBulb
            // 
            this.rbHardwareTriggerBulb.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbHardwareTriggerBulb.AutoSize = true;
            this.rbHardwareTriggerBulb.Location = new System.Drawing.Point(139, 0);
            this.rbHardwareTriggerBulb.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.rbHardwareTriggerBulb.Name = "rbHardwareTriggerBulb";
            this.rbHardwareTriggerBulb.Size = new System.Drawing.Size(107, 17);
            this.rbHardwareTriggerBulb.TabIndex = 2;
            this.rbHardwareTriggerBulb.Text = "Bulb (PDX) Mode";
            this.rbHardwareTriggerBulb.UseVisualStyleBackColor = true;
            this.rbHardwareTriggerBulb.CheckedChanged += new System.EventHandler(this.rbHWTrigPDX_CheckedChanged);
            // 
            // rbHardwareTriggerNone
            // 
            this.rbHardwareTriggerNone.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbHardwareTriggerNone.AutoSize = true;
            this.rbHardwareTriggerNone.Checked = true;
            this.rbHardwareTriggerNone.Location = new System.Drawing.Point(0, 0);
            this.rbHardwareTriggerNone.Margin = new System.Windows.Forms.Padding(0);
            this.rbHardwareTriggerNone.Name = "rbHardwareTriggerNone";
            this.rbHardwareTriggerNone.Size = new System.Drawing.Size(51, 17);
            this.rbHardwareTriggerNone.TabIndex = 0;
            this.rbHardwareTriggerNone.TabStop = true;
            this.rbHardwareTriggerNone.Text = "None";
            this.rbHardwareTriggerNone.UseVisualStyleBackColor = true;
            this.rbHardwareTriggerNone.CheckedChanged += new System.EventHandler(this.rbSWTrigger_CheckedChanged);
            // 
            // rbHardwareTriggerStandard
            // 
            this.rbHardwareTriggerStandard.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbHardwareTriggerStandard.AutoSize = true;
            this.rbHardwareTriggerStandard.Location = new System.Drawing.Point(61, 0);
            this.rbHardwareTriggerStandard.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.rbHardwareTriggerStandard.Name = "rbHardwareTriggerStandard";
            this.rbHardwareTriggerStandard.Size = new System.Drawing.Size(68, 17);
            this.rbHardwareTriggerStandard.TabIndex = 1;
            this.rbHardwareTriggerStandard.Text = "Standard";
            this.rbHardwareTriggerStandard.UseVisualStyleBackColor = true;
            this.rbHardwareTriggerStandard.CheckedChanged += new System.EventHandler(this.rbHWTrigStandard_CheckedChanged);
            // 
            // cbColorImageType
            // 
            this.cbColorImageType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbColorImageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColorImageType.FormattingEnabled = true;
            this.cbColorImageType.Location = new System.Drawing.Point(90, 0);
            this.cbColorImageType.Margin = new System.Windows.Forms.Padding(0);
            this.cbColorImageType.Name = "cbColorImageType";
            this.cbColorImageType.Size = new System.Drawing.Size(117, 21);
            this.cbColorImageType.TabIndex = 0;
            this.cbColorImageType.SelectedIndexChanged += new System.EventHandler(this.cbColorImageType_SelectedIndexChanged);
            // 
            // comboBoxPolarizationImageType
            // 
            this.comboBoxPolarizationImageType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBoxPolarizationImageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPolarizationImageType.FormattingEnabled = true;
            this.comboBoxPolarizationImageType.Location = new System.Drawing.Point(120, 392);
            this.comboBoxPolarizationImageType.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.comboBoxPolarizationImageType.Name = "comboBoxPolarizationImageType";
            this.comboBoxPolarizationImageType.Size = new System.Drawing.Size(80, 21);
            this.comboBoxPolarizationImageType.TabIndex = 9;
            this.comboBoxPolarizationImageType.SelectedIndexChanged += new System.EventHandler(this.cbPolarImageType_SelectedIndexChanged);
            // 
            // panelMain
            // 
            this.panelMain.AutoSize = true;
            this.panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.Controls.Add(this.tableLayoutPanel13);
            this.panelMain.Controls.Add(this.tabControlSettings);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(10, 10);
            this.panelMain.Margin = new System.Windows.Forms.Padding(0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
            this.panelMain.Size = new System.Drawing.Size(590, 1041);
            this.panelMain.TabIndex = 0;
            // 
            // tableLayoutPanel13
            // 
            this.tableLayoutPanel13.AutoSize = true;
            this.tableLayoutPanel13.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel13.ColumnCount = 2;
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel13.Controls.Add(this.btnLoadCameraSettings, 0, 0);
            this.tableLayoutPanel13.Controls.Add(this.btnSaveCameraSettings, 1, 0);
            this.tableLayoutPanel13.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel13.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel13.Name = "tableLayoutPanel13";
            this.tableLayoutPanel13.RowCount = 1;
            this.tableLayoutPanel13.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel13.Size = new System.Drawing.Size(203, 23);
            this.tableLayoutPanel13.TabIndex = 45;
            // 
            // btnLoadCameraSettings
            // 
            this.btnLoadCameraSettings.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnLoadCameraSettings.AutoSize = true;
            this.btnLoadCameraSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLoadCameraSettings.Location = new System.Drawing.Point(0, 0);
            this.btnLoadCameraSettings.Margin = new System.Windows.Forms.Padding(0);
            this.btnLoadCameraSettings.Name = "btnLoadCameraSettings";
            this.btnLoadCameraSettings.Size = new System.Drawing.Size(91, 23);
            this.btnLoadCameraSettings.TabIndex = 0;
            this.btnLoadCameraSettings.Text = "Load Settings...";
            this.btnLoadCameraSettings.UseVisualStyleBackColor = true;
            this.btnLoadCameraSettings.Click += new System.EventHandler(this.btnLoadCameraSettings_Click);
            // 
            // btnSaveCameraSettings
            // 
            this.btnSaveCameraSettings.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSaveCameraSettings.AutoSize = true;
            this.btnSaveCameraSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveCameraSettings.Location = new System.Drawing.Point(111, 0);
            this.btnSaveCameraSettings.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.btnSaveCameraSettings.Name = "btnSaveCameraSettings";
            this.btnSaveCameraSettings.Size = new System.Drawing.Size(92, 23);
            this.btnSaveCameraSettings.TabIndex = 1;
            this.btnSaveCameraSettings.Text = "Save Settings...";
            this.btnSaveCameraSettings.UseVisualStyleBackColor = true;
            this.btnSaveCameraSettings.Click += new System.EventHandler(this.btnSaveCameraSettings_Click);
            // 
            // tabControlSettings
            // 
            this.tabControlSettings.Controls.Add(this.tabPageGeneral);
            this.tabControlSettings.Controls.Add(this.tabPageROIAndBinning);
            this.tabControlSettings.Controls.Add(this.tabPageTriggering);
            this.tabControlSettings.Controls.Add(this.tabPageColor);
            this.tabControlSettings.Location = new System.Drawing.Point(10, 53);
            this.tabControlSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tabControlSettings.Name = "tabControlSettings";
            this.tabControlSettings.SelectedIndex = 0;
            this.tabControlSettings.Size = new System.Drawing.Size(550, 971);
            this.tabControlSettings.TabIndex = 0;
            this.tabControlSettings.SelectedIndexChanged += new System.EventHandler(this.tabControlSettings_SelectedIndexChanged);
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.tlpGeneral);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Size = new System.Drawing.Size(542, 945);
            this.tabPageGeneral.TabIndex = 1;
            this.tabPageGeneral.Text = "General Settings";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // tlpGeneral
            // 
            this.tlpGeneral.AutoSize = true;
            this.tlpGeneral.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGeneral.BackColor = System.Drawing.Color.Transparent;
            this.tlpGeneral.ColumnCount = 6;
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.Controls.Add(this.tbBlackLevel, 3, 9);
            this.tlpGeneral.Controls.Add(this.flowLayoutPanel3, 0, 21);
            this.tlpGeneral.Controls.Add(this.cbNIRBoost, 0, 20);
            this.tlpGeneral.Controls.Add(this.lblGain, 0, 7);
            this.tlpGeneral.Controls.Add(this.lblDecibelUnit, 2, 7);
            this.tlpGeneral.Controls.Add(this.nudExposure_ms, 1, 1);
            this.tlpGeneral.Controls.Add(this.lblExposure, 0, 1);
            this.tlpGeneral.Controls.Add(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull, 1, 7);
            this.tlpGeneral.Controls.Add(this.tbExposureInTenthsOfMilliseconds, 3, 1);
            this.tlpGeneral.Controls.Add(this.tbGainIndexOnAllButCS135, 3, 7);
            this.tlpGeneral.Controls.Add(this.nudBlackLevel, 1, 9);
            this.tlpGeneral.Controls.Add(this.lblBlackLevel, 0, 9);
            this.tlpGeneral.Controls.Add(this.nudFramesToAverage, 1, 15);
            this.tlpGeneral.Controls.Add(this.lblFrameToAverage, 0, 15);
            this.tlpGeneral.Controls.Add(this.nudFramesPerTriggerOrNull, 1, 14);
            this.tlpGeneral.Controls.Add(this.lblFramesPerTrigger, 0, 14);
            this.tlpGeneral.Controls.Add(this.cbEEPEnable, 0, 11);
            this.tlpGeneral.Controls.Add(this.lblPolarizationImageType, 0, 13);
            this.tlpGeneral.Controls.Add(this.comboBoxPolarizationImageType, 1, 13);
            this.tlpGeneral.Controls.Add(this.cbLEDLights, 0, 18);
            this.tlpGeneral.Controls.Add(this.cbCooling, 0, 19);
            this.tlpGeneral.Controls.Add(this.lblReadoutSpeed, 0, 22);
            this.tlpGeneral.Controls.Add(this.comboBoxReadoutSpeed, 1, 22);
            this.tlpGeneral.Controls.Add(this.lblTaps, 0, 23);
            this.tlpGeneral.Controls.Add(this.comboBoxTapsIndex, 1, 23);
            this.tlpGeneral.Controls.Add(this.cbHotPixelCorrection, 0, 16);
            this.tlpGeneral.Controls.Add(this.nudHotPixelCorrectionThreshold, 1, 16);
            this.tlpGeneral.Controls.Add(this.tbHotPixelCorrectionThreshold, 3, 16);
            this.tlpGeneral.Controls.Add(this.lblHotPixelCorrectionNone, 3, 17);
            this.tlpGeneral.Controls.Add(this.lblHotPixelCorrectionAggressive, 5, 17);
            this.tlpGeneral.Controls.Add(this.btnDataRateTest, 0, 25);
            this.tlpGeneral.Controls.Add(this.cbTapBalance, 3, 23);
            this.tlpGeneral.Controls.Add(this.lblEEPPulseWidth, 0, 12);
            this.tlpGeneral.Controls.Add(this.nudEEPWidth, 1, 12);
            this.tlpGeneral.Controls.Add(this.lblEEPPulseWidthUnitsOfMeasure, 2, 12);
            this.tlpGeneral.Controls.Add(this.lblExposureTimeUnit, 2, 1);
            this.tlpGeneral.Controls.Add(this.label5, 2, 14);
            this.tlpGeneral.Controls.Add(this.lblExposureMinimumMaximum_ms, 3, 2);
            this.tlpGeneral.Controls.Add(this.nudExposureMaximum_ms, 5, 2);
            this.tlpGeneral.Controls.Add(this.lblGainIndexMinimum, 3, 8);
            this.tlpGeneral.Controls.Add(this.lblGainIndexMaximum, 5, 8);
            this.tlpGeneral.Controls.Add(this.lblBlackLevelMinimum, 3, 10);
            this.tlpGeneral.Controls.Add(this.lblBlackLevelMaximum, 5, 10);
            this.tlpGeneral.Controls.Add(this.lblFrameRateControlMinimum_fps, 3, 5);
            this.tlpGeneral.Controls.Add(this.lblFrameRateControlMaximum_fps, 5, 5);
            this.tlpGeneral.Controls.Add(this.lblExposureMaximumHint, 5, 3);
            this.tlpGeneral.Controls.Add(this.lblExposureMaximumTo, 4, 2);
            this.tlpGeneral.Controls.Add(this.lblGainIndexTo, 4, 8);
            this.tlpGeneral.Controls.Add(this.lblBlackLevelTo, 4, 10);
            this.tlpGeneral.Controls.Add(this.lblFrameRateControlTo, 4, 5);
            this.tlpGeneral.Controls.Add(this.cbFrameRateControlEnable, 0, 4);
            this.tlpGeneral.Controls.Add(this.nudFrameRateControl_fps, 1, 4);
            this.tlpGeneral.Controls.Add(this.lblFrameRateControlUnitsOfMeasure, 2, 4);
            this.tlpGeneral.Controls.Add(this.tbFrameRateControl, 3, 4);
            this.tlpGeneral.Controls.Add(this.lblFrameRateControlInactive, 0, 6);
            this.tlpGeneral.Controls.Add(this.lblDroppedFramesPercentage, 3, 6);
            this.tlpGeneral.Controls.Add(this.flowLayoutPanel4, 0, 0);
            this.tlpGeneral.Controls.Add(this.pbFrameRateControlConflictImage, 0, 5);
            this.tlpGeneral.Location = new System.Drawing.Point(10, 10);
            this.tlpGeneral.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGeneral.Name = "tlpGeneral";
            this.tlpGeneral.RowCount = 26;
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGeneral.Size = new System.Drawing.Size(407, 897);
            this.tlpGeneral.TabIndex = 39;
            // 
            // tbBlackLevel
            // 
            this.tbBlackLevel.AutoSize = false;
            this.tbBlackLevel.BackColor = System.Drawing.SystemColors.Window;
            this.tlpGeneral.SetColumnSpan(this.tbBlackLevel, 3);
            this.tbBlackLevel.Location = new System.Drawing.Point(247, 257);
            this.tbBlackLevel.Margin = new System.Windows.Forms.Padding(10, 30, 0, 0);
            this.tbBlackLevel.Maximum = 0;
            this.tbBlackLevel.Name = "tbBlackLevel";
            this.tbBlackLevel.Size = new System.Drawing.Size(160, 20);
            this.tbBlackLevel.TabIndex = 6;
            this.tbBlackLevel.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbBlackLevel.ValueChanged += new System.EventHandler(this.tbBlackLevel_ValueChanged);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGeneral.SetColumnSpan(this.flowLayoutPanel3, 6);
            this.flowLayoutPanel3.Controls.Add(this.rbLowReadNoise);
            this.flowLayoutPanel3.Controls.Add(this.rbHighFrameRate);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 725);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(219, 17);
            this.flowLayoutPanel3.TabIndex = 44;
            this.flowLayoutPanel3.WrapContents = false;
            // 
            // rbLowReadNoise
            // 
            this.rbLowReadNoise.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbLowReadNoise.AutoSize = true;
            this.rbLowReadNoise.Checked = true;
            this.rbLowReadNoise.Location = new System.Drawing.Point(0, 0);
            this.rbLowReadNoise.Margin = new System.Windows.Forms.Padding(0);
            this.rbLowReadNoise.Name = "rbLowReadNoise";
            this.rbLowReadNoise.Size = new System.Drawing.Size(104, 17);
            this.rbLowReadNoise.TabIndex = 0;
            this.rbLowReadNoise.TabStop = true;
            this.rbLowReadNoise.Text = "Low Read-Noise";
            this.rbLowReadNoise.UseVisualStyleBackColor = true;
            this.rbLowReadNoise.CheckedChanged += new System.EventHandler(this.rbLowReadNoise_CheckedChanged);
            // 
            // rbHighFrameRate
            // 
            this.rbHighFrameRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbHighFrameRate.AutoSize = true;
            this.rbHighFrameRate.Location = new System.Drawing.Point(114, 0);
            this.rbHighFrameRate.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.rbHighFrameRate.Name = "rbHighFrameRate";
            this.rbHighFrameRate.Size = new System.Drawing.Size(105, 17);
            this.rbHighFrameRate.TabIndex = 1;
            this.rbHighFrameRate.TabStop = true;
            this.rbHighFrameRate.Text = "High Frame Rate";
            this.rbHighFrameRate.UseVisualStyleBackColor = true;
            // 
            // cbNIRBoost
            // 
            this.cbNIRBoost.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbNIRBoost.AutoSize = true;
            this.cbNIRBoost.Location = new System.Drawing.Point(0, 678);
            this.cbNIRBoost.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbNIRBoost.Name = "cbNIRBoost";
            this.cbNIRBoost.Size = new System.Drawing.Size(75, 17);
            this.cbNIRBoost.TabIndex = 20;
            this.cbNIRBoost.Text = "NIR Boost";
            this.cbNIRBoost.UseVisualStyleBackColor = true;
            this.cbNIRBoost.Visible = false;
            this.cbNIRBoost.CheckedChanged += new System.EventHandler(this.cbNIRBoost_CheckedChanged);
            // 
            // lblDecibelUnit
            // 
            this.lblDecibelUnit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDecibelUnit.AutoSize = true;
            this.lblDecibelUnit.Location = new System.Drawing.Point(210, 197);
            this.lblDecibelUnit.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblDecibelUnit.Name = "lblDecibelUnit";
            this.lblDecibelUnit.Size = new System.Drawing.Size(20, 13);
            this.lblDecibelUnit.TabIndex = 31;
            this.lblDecibelUnit.Text = "dB";
            // 
            // tbExposureInTenthsOfMilliseconds
            // 
            this.tbExposureInTenthsOfMilliseconds.AutoSize = false;
            this.tbExposureInTenthsOfMilliseconds.BackColor = System.Drawing.SystemColors.Window;
            this.tlpGeneral.SetColumnSpan(this.tbExposureInTenthsOfMilliseconds, 3);
            this.tbExposureInTenthsOfMilliseconds.LargeChange = 10;
            this.tbExposureInTenthsOfMilliseconds.Location = new System.Drawing.Point(247, 25);
            this.tbExposureInTenthsOfMilliseconds.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.tbExposureInTenthsOfMilliseconds.Maximum = 100000;
            this.tbExposureInTenthsOfMilliseconds.Name = "tbExposureInTenthsOfMilliseconds";
            this.tbExposureInTenthsOfMilliseconds.Size = new System.Drawing.Size(160, 20);
            this.tbExposureInTenthsOfMilliseconds.TabIndex = 1;
            this.tbExposureInTenthsOfMilliseconds.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbExposureInTenthsOfMilliseconds.ValueChanged += new System.EventHandler(this.tbExposureInTenthsOfMilliseconds_ValueChanged);
            // 
            // tbGainIndexOnAllButCS135
            // 
            this.tbGainIndexOnAllButCS135.AutoSize = false;
            this.tbGainIndexOnAllButCS135.BackColor = System.Drawing.SystemColors.Window;
            this.tlpGeneral.SetColumnSpan(this.tbGainIndexOnAllButCS135, 3);
            this.tbGainIndexOnAllButCS135.LargeChange = 10;
            this.tbGainIndexOnAllButCS135.Location = new System.Drawing.Point(247, 194);
            this.tbGainIndexOnAllButCS135.Margin = new System.Windows.Forms.Padding(10, 30, 0, 0);
            this.tbGainIndexOnAllButCS135.Maximum = 0;
            this.tbGainIndexOnAllButCS135.Name = "tbGainIndexOnAllButCS135";
            this.tbGainIndexOnAllButCS135.Size = new System.Drawing.Size(160, 20);
            this.tbGainIndexOnAllButCS135.TabIndex = 4;
            this.tbGainIndexOnAllButCS135.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbGainIndexOnAllButCS135.ValueChanged += new System.EventHandler(this.tbGain_ValueChanged);
            // 
            // lblPolarizationImageType
            // 
            this.lblPolarizationImageType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPolarizationImageType.AutoSize = true;
            this.lblPolarizationImageType.Location = new System.Drawing.Point(0, 396);
            this.lblPolarizationImageType.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblPolarizationImageType.Name = "lblPolarizationImageType";
            this.lblPolarizationImageType.Size = new System.Drawing.Size(120, 13);
            this.lblPolarizationImageType.TabIndex = 48;
            this.lblPolarizationImageType.Text = "Polarization Image Type";
            // 
            // nudHotPixelCorrectionThreshold
            // 
            this.nudHotPixelCorrectionThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nudHotPixelCorrectionThreshold.DecimalPlaces = 2;
            this.nudHotPixelCorrectionThreshold.Location = new System.Drawing.Point(120, 518);
            this.nudHotPixelCorrectionThreshold.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.nudHotPixelCorrectionThreshold.Name = "nudHotPixelCorrectionThreshold";
            this.nudHotPixelCorrectionThreshold.Size = new System.Drawing.Size(90, 20);
            this.nudHotPixelCorrectionThreshold.TabIndex = 16;
            this.nudHotPixelCorrectionThreshold.ValueChanged += new System.EventHandler(this.nudHotPixelCorrectionThreshold_ValueChanged);
            // 
            // tbHotPixelCorrectionThreshold
            // 
            this.tbHotPixelCorrectionThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.tbHotPixelCorrectionThreshold.AutoSize = false;
            this.tbHotPixelCorrectionThreshold.BackColor = System.Drawing.SystemColors.Window;
            this.tlpGeneral.SetColumnSpan(this.tbHotPixelCorrectionThreshold, 3);
            this.tbHotPixelCorrectionThreshold.LargeChange = 1000;
            this.tbHotPixelCorrectionThreshold.Location = new System.Drawing.Point(247, 518);
            this.tbHotPixelCorrectionThreshold.Margin = new System.Windows.Forms.Padding(10, 30, 0, 0);
            this.tbHotPixelCorrectionThreshold.Name = "tbHotPixelCorrectionThreshold";
            this.tbHotPixelCorrectionThreshold.Size = new System.Drawing.Size(160, 20);
            this.tbHotPixelCorrectionThreshold.TabIndex = 17;
            this.tbHotPixelCorrectionThreshold.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbHotPixelCorrectionThreshold.ValueChanged += new System.EventHandler(this.tbHotPixelCorrectionThreshold_ValueChanged);
            // 
            // lblHotPixelCorrectionNone
            // 
            this.lblHotPixelCorrectionNone.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblHotPixelCorrectionNone.AutoSize = true;
            this.lblHotPixelCorrectionNone.Location = new System.Drawing.Point(247, 541);
            this.lblHotPixelCorrectionNone.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            this.lblHotPixelCorrectionNone.Name = "lblHotPixelCorrectionNone";
            this.lblHotPixelCorrectionNone.Size = new System.Drawing.Size(33, 13);
            this.lblHotPixelCorrectionNone.TabIndex = 28;
            this.lblHotPixelCorrectionNone.Text = "None";
            // 
            // lblHotPixelCorrectionAggressive
            // 
            this.lblHotPixelCorrectionAggressive.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblHotPixelCorrectionAggressive.AutoSize = true;
            this.lblHotPixelCorrectionAggressive.Location = new System.Drawing.Point(348, 541);
            this.lblHotPixelCorrectionAggressive.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lblHotPixelCorrectionAggressive.Name = "lblHotPixelCorrectionAggressive";
            this.lblHotPixelCorrectionAggressive.Size = new System.Drawing.Size(59, 13);
            this.lblHotPixelCorrectionAggressive.TabIndex = 29;
            this.lblHotPixelCorrectionAggressive.Text = "Aggressive";
            // 
            // lblEEPPulseWidth
            // 
            this.lblEEPPulseWidth.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEEPPulseWidth.AutoSize = true;
            this.lblEEPPulseWidth.Location = new System.Drawing.Point(0, 345);
            this.lblEEPPulseWidth.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblEEPPulseWidth.Name = "lblEEPPulseWidth";
            this.lblEEPPulseWidth.Size = new System.Drawing.Size(64, 13);
            this.lblEEPPulseWidth.TabIndex = 50;
            this.lblEEPPulseWidth.Text = "Pulse Width";
            // 
            // nudEEPWidth
            // 
            this.nudEEPWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nudEEPWidth.DecimalPlaces = 1;
            this.nudEEPWidth.Location = new System.Drawing.Point(120, 342);
            this.nudEEPWidth.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.nudEEPWidth.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudEEPWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.nudEEPWidth.Name = "nudEEPWidth";
            this.nudEEPWidth.Size = new System.Drawing.Size(90, 20);
            this.nudEEPWidth.TabIndex = 8;
            this.nudEEPWidth.Tag = "";
            this.nudEEPWidth.Value = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.nudEEPWidth.ValueChanged += new System.EventHandler(this.nudExposurePulse_ValueChanged);
            // 
            // lblEEPPulseWidthUnitsOfMeasure
            // 
            this.lblEEPPulseWidthUnitsOfMeasure.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEEPPulseWidthUnitsOfMeasure.AutoSize = true;
            this.lblEEPPulseWidthUnitsOfMeasure.Location = new System.Drawing.Point(210, 343);
            this.lblEEPPulseWidthUnitsOfMeasure.Margin = new System.Windows.Forms.Padding(0);
            this.lblEEPPulseWidthUnitsOfMeasure.Name = "lblEEPPulseWidthUnitsOfMeasure";
            this.lblEEPPulseWidthUnitsOfMeasure.Size = new System.Drawing.Size(20, 13);
            this.lblEEPPulseWidthUnitsOfMeasure.TabIndex = 51;
            this.lblEEPPulseWidthUnitsOfMeasure.Text = "ms";
            // 
            // lblExposureTimeUnit
            // 
            this.lblExposureTimeUnit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblExposureTimeUnit.AutoSize = true;
            this.lblExposureTimeUnit.Location = new System.Drawing.Point(210, 28);
            this.lblExposureTimeUnit.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblExposureTimeUnit.Name = "lblExposureTimeUnit";
            this.lblExposureTimeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblExposureTimeUnit.TabIndex = 52;
            this.lblExposureTimeUnit.Text = "ms";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.tlpGeneral.SetColumnSpan(this.label5, 4);
            this.label5.Location = new System.Drawing.Point(220, 446);
            this.label5.Margin = new System.Windows.Forms.Padding(10, 30, 0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(163, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "(Enter zero for continuous mode.)";
            // 
            // lblExposureMinimumMaximum_ms
            // 
            this.lblExposureMinimumMaximum_ms.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblExposureMinimumMaximum_ms.AutoSize = true;
            this.lblExposureMinimumMaximum_ms.Location = new System.Drawing.Point(247, 48);
            this.lblExposureMinimumMaximum_ms.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblExposureMinimumMaximum_ms.Name = "lblExposureMinimumMaximum_ms";
            this.lblExposureMinimumMaximum_ms.Size = new System.Drawing.Size(23, 13);
            this.lblExposureMinimumMaximum_ms.TabIndex = 55;
            this.lblExposureMinimumMaximum_ms.Text = "min";
            // 
            // nudExposureMaximum_ms
            // 
            this.nudExposureMaximum_ms.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.nudExposureMaximum_ms.Location = new System.Drawing.Point(314, 45);
            this.nudExposureMaximum_ms.Margin = new System.Windows.Forms.Padding(0);
            this.nudExposureMaximum_ms.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudExposureMaximum_ms.Name = "nudExposureMaximum_ms";
            this.nudExposureMaximum_ms.Size = new System.Drawing.Size(80, 20);
            this.nudExposureMaximum_ms.TabIndex = 56;
            this.nudExposureMaximum_ms.ValueChanged += new System.EventHandler(this.nudExposureMaximum_ms_ValueChanged);
            // 
            // lblGainIndexMinimum
            // 
            this.lblGainIndexMinimum.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGainIndexMinimum.AutoSize = true;
            this.lblGainIndexMinimum.Location = new System.Drawing.Point(247, 214);
            this.lblGainIndexMinimum.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblGainIndexMinimum.Name = "lblGainIndexMinimum";
            this.lblGainIndexMinimum.Size = new System.Drawing.Size(23, 13);
            this.lblGainIndexMinimum.TabIndex = 57;
            this.lblGainIndexMinimum.Text = "min";
            // 
            // lblGainIndexMaximum
            // 
            this.lblGainIndexMaximum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblGainIndexMaximum.AutoSize = true;
            this.lblGainIndexMaximum.Location = new System.Drawing.Point(381, 214);
            this.lblGainIndexMaximum.Margin = new System.Windows.Forms.Padding(0);
            this.lblGainIndexMaximum.Name = "lblGainIndexMaximum";
            this.lblGainIndexMaximum.Size = new System.Drawing.Size(26, 13);
            this.lblGainIndexMaximum.TabIndex = 58;
            this.lblGainIndexMaximum.Text = "max";
            // 
            // lblBlackLevelMinimum
            // 
            this.lblBlackLevelMinimum.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBlackLevelMinimum.AutoSize = true;
            this.lblBlackLevelMinimum.Location = new System.Drawing.Point(247, 277);
            this.lblBlackLevelMinimum.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblBlackLevelMinimum.Name = "lblBlackLevelMinimum";
            this.lblBlackLevelMinimum.Size = new System.Drawing.Size(23, 13);
            this.lblBlackLevelMinimum.TabIndex = 61;
            this.lblBlackLevelMinimum.Text = "min";
            // 
            // lblBlackLevelMaximum
            // 
            this.lblBlackLevelMaximum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblBlackLevelMaximum.AutoSize = true;
            this.lblBlackLevelMaximum.Location = new System.Drawing.Point(381, 277);
            this.lblBlackLevelMaximum.Margin = new System.Windows.Forms.Padding(0);
            this.lblBlackLevelMaximum.Name = "lblBlackLevelMaximum";
            this.lblBlackLevelMaximum.Size = new System.Drawing.Size(26, 13);
            this.lblBlackLevelMaximum.TabIndex = 62;
            this.lblBlackLevelMaximum.Text = "max";
            // 
            // lblFrameRateControlMinimum_fps
            // 
            this.lblFrameRateControlMinimum_fps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrameRateControlMinimum_fps.AutoSize = true;
            this.lblFrameRateControlMinimum_fps.Location = new System.Drawing.Point(247, 131);
            this.lblFrameRateControlMinimum_fps.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblFrameRateControlMinimum_fps.Name = "lblFrameRateControlMinimum_fps";
            this.lblFrameRateControlMinimum_fps.Size = new System.Drawing.Size(23, 13);
            this.lblFrameRateControlMinimum_fps.TabIndex = 61;
            this.lblFrameRateControlMinimum_fps.Text = "min";
            // 
            // lblFrameRateControlMaximum_fps
            // 
            this.lblFrameRateControlMaximum_fps.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblFrameRateControlMaximum_fps.AutoSize = true;
            this.lblFrameRateControlMaximum_fps.Location = new System.Drawing.Point(381, 131);
            this.lblFrameRateControlMaximum_fps.Margin = new System.Windows.Forms.Padding(0);
            this.lblFrameRateControlMaximum_fps.Name = "lblFrameRateControlMaximum_fps";
            this.lblFrameRateControlMaximum_fps.Size = new System.Drawing.Size(26, 13);
            this.lblFrameRateControlMaximum_fps.TabIndex = 62;
            this.lblFrameRateControlMaximum_fps.Text = "max";
            // 
            // lblExposureMaximumHint
            // 
            this.lblExposureMaximumHint.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblExposureMaximumHint.AutoSize = true;
            this.lblExposureMaximumHint.Location = new System.Drawing.Point(306, 65);
            this.lblExposureMaximumHint.Margin = new System.Windows.Forms.Padding(0);
            this.lblExposureMaximumHint.Name = "lblExposureMaximumHint";
            this.lblExposureMaximumHint.Size = new System.Drawing.Size(97, 13);
            this.lblExposureMaximumHint.TabIndex = 63;
            this.lblExposureMaximumHint.Text = "(Max Slider Range)";
            // 
            // lblExposureMaximumTo
            // 
            this.lblExposureMaximumTo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblExposureMaximumTo.AutoSize = true;
            this.lblExposureMaximumTo.Location = new System.Drawing.Point(283, 48);
            this.lblExposureMaximumTo.Name = "lblExposureMaximumTo";
            this.lblExposureMaximumTo.Size = new System.Drawing.Size(16, 13);
            this.lblExposureMaximumTo.TabIndex = 64;
            this.lblExposureMaximumTo.Text = "to";
            // 
            // lblGainIndexTo
            // 
            this.lblGainIndexTo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblGainIndexTo.AutoSize = true;
            this.lblGainIndexTo.Location = new System.Drawing.Point(283, 214);
            this.lblGainIndexTo.Name = "lblGainIndexTo";
            this.lblGainIndexTo.Size = new System.Drawing.Size(16, 13);
            this.lblGainIndexTo.TabIndex = 65;
            this.lblGainIndexTo.Text = "to";
            // 
            // lblBlackLevelTo
            // 
            this.lblBlackLevelTo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblBlackLevelTo.AutoSize = true;
            this.lblBlackLevelTo.Location = new System.Drawing.Point(283, 277);
            this.lblBlackLevelTo.Name = "lblBlackLevelTo";
            this.lblBlackLevelTo.Size = new System.Drawing.Size(16, 13);
            this.lblBlackLevelTo.TabIndex = 66;
            this.lblBlackLevelTo.Text = "to";
            // 
            // lblFrameRateControlTo
            // 
            this.lblFrameRateControlTo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFrameRateControlTo.AutoSize = true;
            this.lblFrameRateControlTo.Location = new System.Drawing.Point(283, 131);
            this.lblFrameRateControlTo.Name = "lblFrameRateControlTo";
            this.lblFrameRateControlTo.Size = new System.Drawing.Size(16, 13);
            this.lblFrameRateControlTo.TabIndex = 64;
            this.lblFrameRateControlTo.Text = "to";
            // 
            // cbFrameRateControlEnable
            // 
            this.cbFrameRateControlEnable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbFrameRateControlEnable.AutoSize = true;
            this.cbFrameRateControlEnable.Location = new System.Drawing.Point(0, 109);
            this.cbFrameRateControlEnable.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.cbFrameRateControlEnable.Name = "cbFrameRateControlEnable";
            this.cbFrameRateControlEnable.Size = new System.Drawing.Size(117, 17);
            this.cbFrameRateControlEnable.TabIndex = 12;
            this.cbFrameRateControlEnable.Text = "Frame-Rate Control";
            this.cbFrameRateControlEnable.UseVisualStyleBackColor = true;
            this.cbFrameRateControlEnable.Visible = false;
            this.cbFrameRateControlEnable.CheckedChanged += new System.EventHandler(this.cbFrameRateControlEnable_CheckedChanged);
            // 
            // nudFrameRateControl_fps
            // 
            this.nudFrameRateControl_fps.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nudFrameRateControl_fps.DecimalPlaces = 3;
            this.nudFrameRateControl_fps.Location = new System.Drawing.Point(120, 108);
            this.nudFrameRateControl_fps.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.nudFrameRateControl_fps.Name = "nudFrameRateControl_fps";
            this.nudFrameRateControl_fps.Size = new System.Drawing.Size(90, 20);
            this.nudFrameRateControl_fps.TabIndex = 13;
            this.nudFrameRateControl_fps.ValueChanged += new System.EventHandler(this.nudFrameRateControl_ValueChanged);
            // 
            // lblFrameRateControlUnitsOfMeasure
            // 
            this.lblFrameRateControlUnitsOfMeasure.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrameRateControlUnitsOfMeasure.AutoSize = true;
            this.lblFrameRateControlUnitsOfMeasure.Location = new System.Drawing.Point(210, 111);
            this.lblFrameRateControlUnitsOfMeasure.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.lblFrameRateControlUnitsOfMeasure.Name = "lblFrameRateControlUnitsOfMeasure";
            this.lblFrameRateControlUnitsOfMeasure.Size = new System.Drawing.Size(27, 13);
            this.lblFrameRateControlUnitsOfMeasure.TabIndex = 54;
            this.lblFrameRateControlUnitsOfMeasure.Text = "FPS";
            // 
            // lblFrameRateControlInactive
            // 
            this.lblFrameRateControlInactive.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrameRateControlInactive.AutoSize = true;
            this.tlpGeneral.SetColumnSpan(this.lblFrameRateControlInactive, 3);
            this.lblFrameRateControlInactive.ForeColor = System.Drawing.Color.Firebrick;
            this.lblFrameRateControlInactive.Location = new System.Drawing.Point(0, 151);
            this.lblFrameRateControlInactive.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lblFrameRateControlInactive.Name = "lblFrameRateControlInactive";
            this.lblFrameRateControlInactive.Size = new System.Drawing.Size(167, 13);
            this.lblFrameRateControlInactive.TabIndex = 38;
            this.lblFrameRateControlInactive.Text = "Exposure time is limiting frame rate";
            this.lblFrameRateControlInactive.Visible = false;
            // 
            // lblDroppedFramesPercentage
            // 
            this.lblDroppedFramesPercentage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDroppedFramesPercentage.AutoSize = true;
            this.tlpGeneral.SetColumnSpan(this.lblDroppedFramesPercentage, 3);
            this.lblDroppedFramesPercentage.Location = new System.Drawing.Point(274, 151);
            this.lblDroppedFramesPercentage.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            this.lblDroppedFramesPercentage.Name = "lblDroppedFramesPercentage";
            this.lblDroppedFramesPercentage.Size = new System.Drawing.Size(105, 13);
            this.lblDroppedFramesPercentage.TabIndex = 38;
            this.lblDroppedFramesPercentage.Text = "Dropped Frames: 0%";
            // 
            // flowLayoutPanel4
            // 
            this.tlpGeneral.SetColumnSpan(this.flowLayoutPanel4, 2);
            this.flowLayoutPanel4.Controls.Add(this.cbAutoExposure);
            this.flowLayoutPanel4.Controls.Add(this.pbAutoexposureConflictImage);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(200, 14);
            this.flowLayoutPanel4.TabIndex = 71;
            // 
            // cbAutoExposure
            // 
            this.cbAutoExposure.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbAutoExposure.AutoSize = true;
            this.cbAutoExposure.Location = new System.Drawing.Point(0, 0);
            this.cbAutoExposure.Margin = new System.Windows.Forms.Padding(0);
            this.cbAutoExposure.Name = "cbAutoExposure";
            this.cbAutoExposure.Size = new System.Drawing.Size(91, 17);
            this.cbAutoExposure.TabIndex = 69;
            this.cbAutoExposure.Text = "Autoexposure";
            this.cbAutoExposure.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbAutoExposure.UseVisualStyleBackColor = true;
            this.cbAutoExposure.CheckedChanged += new System.EventHandler(this.cbAutoExposure_CheckedChanged);
            // 
            // pbAutoexposureConflictImage
            // 
            this.pbAutoexposureConflictImage.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Warning;
            this.pbAutoexposureConflictImage.Location = new System.Drawing.Point(91, 0);
            this.pbAutoexposureConflictImage.Margin = new System.Windows.Forms.Padding(0);
            this.pbAutoexposureConflictImage.Name = "pbAutoexposureConflictImage";
            this.pbAutoexposureConflictImage.Size = new System.Drawing.Size(57, 17);
            this.pbAutoexposureConflictImage.TabIndex = 70;
            this.pbAutoexposureConflictImage.TabStop = false;
            this.pbAutoexposureConflictImage.Visible = false;
            // 
            // pbFrameRateControlConflictImage
            // 
            this.pbFrameRateControlConflictImage.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Warning;
            this.pbFrameRateControlConflictImage.Location = new System.Drawing.Point(0, 131);
            this.pbFrameRateControlConflictImage.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.pbFrameRateControlConflictImage.Name = "pbFrameRateControlConflictImage";
            this.pbFrameRateControlConflictImage.Size = new System.Drawing.Size(100, 14);
            this.pbFrameRateControlConflictImage.TabIndex = 72;
            this.pbFrameRateControlConflictImage.TabStop = false;
            this.pbFrameRateControlConflictImage.Visible = false;
            // 
            // tabPageROIAndBinning
            // 
            this.tabPageROIAndBinning.Controls.Add(this.tlpROIAndBinning);
            this.tabPageROIAndBinning.Location = new System.Drawing.Point(4, 22);
            this.tabPageROIAndBinning.Name = "tabPageROIAndBinning";
            this.tabPageROIAndBinning.Size = new System.Drawing.Size(542, 945);
            this.tabPageROIAndBinning.TabIndex = 3;
            this.tabPageROIAndBinning.Text = "ROI And Binning";
            this.tabPageROIAndBinning.UseVisualStyleBackColor = true;
            // 
            // tlpROIAndBinning
            // 
            this.tlpROIAndBinning.AutoSize = true;
            this.tlpROIAndBinning.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpROIAndBinning.ColumnCount = 3;
            this.tlpROIAndBinning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpROIAndBinning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpROIAndBinning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpROIAndBinning.Controls.Add(this.lblOriginX, 0, 2);
            this.tlpROIAndBinning.Controls.Add(this.btnROI_FullFrame, 0, 7);
            this.tlpROIAndBinning.Controls.Add(this.cbROI_MaintainAspectRatio, 0, 6);
            this.tlpROIAndBinning.Controls.Add(this.nudROI_Height, 1, 5);
            this.tlpROIAndBinning.Controls.Add(this.nudROI_Width, 1, 4);
            this.tlpROIAndBinning.Controls.Add(this.nudROI_Y, 1, 3);
            this.tlpROIAndBinning.Controls.Add(this.lblOriginY, 0, 3);
            this.tlpROIAndBinning.Controls.Add(this.nudROI_X, 1, 2);
            this.tlpROIAndBinning.Controls.Add(this.lblBinX, 0, 11);
            this.tlpROIAndBinning.Controls.Add(this.nudBinX, 1, 11);
            this.tlpROIAndBinning.Controls.Add(this.lblBinY, 0, 12);
            this.tlpROIAndBinning.Controls.Add(this.nudBinY, 1, 12);
            this.tlpROIAndBinning.Controls.Add(this.lblROI_Width, 0, 4);
            this.tlpROIAndBinning.Controls.Add(this.lblROI_MaxWidth, 2, 4);
            this.tlpROIAndBinning.Controls.Add(this.lblROI_MaxHeight, 2, 5);
            this.tlpROIAndBinning.Controls.Add(this.lblROI_Height, 0, 5);
            this.tlpROIAndBinning.Controls.Add(this.lblBinningUnavailable, 0, 13);
            this.tlpROIAndBinning.Location = new System.Drawing.Point(10, 10);
            this.tlpROIAndBinning.Name = "tlpROIAndBinning";
            this.tlpROIAndBinning.RowCount = 14;
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpROIAndBinning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpROIAndBinning.Size = new System.Drawing.Size(336, 250);
            this.tlpROIAndBinning.TabIndex = 25;
            // 
            // lblROI_Width
            // 
            this.lblROI_Width.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblROI_Width.AutoSize = true;
            this.lblROI_Width.Location = new System.Drawing.Point(0, 53);
            this.lblROI_Width.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblROI_Width.Name = "lblROI_Width";
            this.lblROI_Width.Size = new System.Drawing.Size(57, 13);
            this.lblROI_Width.TabIndex = 30;
            this.lblROI_Width.Text = "ROI Width";
            // 
            // lblROI_Height
            // 
            this.lblROI_Height.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblROI_Height.AutoSize = true;
            this.lblROI_Height.Location = new System.Drawing.Point(0, 78);
            this.lblROI_Height.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblROI_Height.Name = "lblROI_Height";
            this.lblROI_Height.Size = new System.Drawing.Size(60, 13);
            this.lblROI_Height.TabIndex = 29;
            this.lblROI_Height.Text = "ROI Height";
            // 
            // lblBinningUnavailable
            // 
            this.lblBinningUnavailable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBinningUnavailable.AutoSize = true;
            this.tlpROIAndBinning.SetColumnSpan(this.lblBinningUnavailable, 3);
            this.lblBinningUnavailable.Location = new System.Drawing.Point(0, 233);
            this.lblBinningUnavailable.Margin = new System.Windows.Forms.Padding(0);
            this.lblBinningUnavailable.Name = "lblBinningUnavailable";
            this.lblBinningUnavailable.Size = new System.Drawing.Size(336, 13);
            this.lblBinningUnavailable.TabIndex = 31;
            this.lblBinningUnavailable.Text = "(Set color/polarization image type to \'Unprocessed\' to enable binning.)";
            // 
            // tabPageTriggering
            // 
            this.tabPageTriggering.Controls.Add(this.tlpHardwareTriggering);
            this.tabPageTriggering.Location = new System.Drawing.Point(4, 22);
            this.tabPageTriggering.Name = "tabPageTriggering";
            this.tabPageTriggering.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTriggering.Size = new System.Drawing.Size(542, 945);
            this.tabPageTriggering.TabIndex = 4;
            this.tabPageTriggering.Text = "Hardware Triggering";
            this.tabPageTriggering.UseVisualStyleBackColor = true;
            // 
            // tlpHardwareTriggering
            // 
            this.tlpHardwareTriggering.AutoSize = true;
            this.tlpHardwareTriggering.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpHardwareTriggering.ColumnCount = 3;
            this.tlpHardwareTriggering.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHardwareTriggering.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHardwareTriggering.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpHardwareTriggering.Controls.Add(this.flowLayoutPanel2, 1, 1);
            this.tlpHardwareTriggering.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tlpHardwareTriggering.Controls.Add(this.lblHardwareTriggeringPolarity, 0, 1);
            this.tlpHardwareTriggering.Controls.Add(this.lblHardwareTriggeringMode, 0, 0);
            this.tlpHardwareTriggering.Controls.Add(this.label1, 0, 2);
            this.tlpHardwareTriggering.Controls.Add(this.pbHardwareTriggerConflictImage, 2, 0);
            this.tlpHardwareTriggering.Location = new System.Drawing.Point(10, 10);
            this.tlpHardwareTriggering.Margin = new System.Windows.Forms.Padding(0);
            this.tlpHardwareTriggering.Name = "tlpHardwareTriggering";
            this.tlpHardwareTriggering.RowCount = 3;
            this.tlpHardwareTriggering.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHardwareTriggering.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHardwareTriggering.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHardwareTriggering.Size = new System.Drawing.Size(340, 146);
            this.tlpHardwareTriggering.TabIndex = 26;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.rbHardwareTriggerPolarityOnHigh);
            this.flowLayoutPanel2.Controls.Add(this.rbHardwareTriggerPolarityOnLow);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(74, 86);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(30, 30, 0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(136, 17);
            this.flowLayoutPanel2.TabIndex = 27;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.rbHardwareTriggerNone);
            this.flowLayoutPanel1.Controls.Add(this.rbHardwareTriggerStandard);
            this.flowLayoutPanel1.Controls.Add(this.rbHardwareTriggerBulb);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(74, 19);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(246, 17);
            this.flowLayoutPanel1.TabIndex = 27;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // lblHardwareTriggeringMode
            // 
            this.lblHardwareTriggeringMode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblHardwareTriggeringMode.AutoSize = true;
            this.lblHardwareTriggeringMode.Location = new System.Drawing.Point(0, 21);
            this.lblHardwareTriggeringMode.Margin = new System.Windows.Forms.Padding(0);
            this.lblHardwareTriggeringMode.Name = "lblHardwareTriggeringMode";
            this.lblHardwareTriggeringMode.Size = new System.Drawing.Size(37, 13);
            this.lblHardwareTriggeringMode.TabIndex = 28;
            this.lblHardwareTriggeringMode.Text = "Mode:";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.tlpHardwareTriggering.SetColumnSpan(this.label1, 2);
            this.label1.Location = new System.Drawing.Point(5, 133);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(310, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Set the number of frames per trigger on the General Settings tab.";
            // 
            // pbHardwareTriggerConflictImage
            // 
            this.pbHardwareTriggerConflictImage.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Warning;
            this.pbHardwareTriggerConflictImage.Location = new System.Drawing.Point(323, 3);
            this.pbHardwareTriggerConflictImage.Name = "pbHardwareTriggerConflictImage";
            this.pbHardwareTriggerConflictImage.Size = new System.Drawing.Size(14, 50);
            this.pbHardwareTriggerConflictImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbHardwareTriggerConflictImage.TabIndex = 30;
            this.pbHardwareTriggerConflictImage.TabStop = false;
            this.pbHardwareTriggerConflictImage.Visible = false;
            // 
            // tabPageColor
            // 
            this.tabPageColor.Controls.Add(this.tlpColorImageType);
            this.tabPageColor.Controls.Add(this.tlpColor);
            this.tabPageColor.Controls.Add(this.tableLayoutPanel16);
            this.tabPageColor.Controls.Add(this.tableLayoutPanel15);
            this.tabPageColor.Controls.Add(this.tableLayoutPanel14);
            this.tabPageColor.Location = new System.Drawing.Point(4, 22);
            this.tabPageColor.Name = "tabPageColor";
            this.tabPageColor.Size = new System.Drawing.Size(542, 945);
            this.tabPageColor.TabIndex = 2;
            this.tabPageColor.Text = "Color";
            this.tabPageColor.UseVisualStyleBackColor = true;
            // 
            // tlpColorImageType
            // 
            this.tlpColorImageType.AutoSize = true;
            this.tlpColorImageType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpColorImageType.BackColor = System.Drawing.Color.Transparent;
            this.tlpColorImageType.ColumnCount = 3;
            this.tlpColorImageType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColorImageType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColorImageType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColorImageType.Controls.Add(this.lblColorImageType, 0, 0);
            this.tlpColorImageType.Controls.Add(this.cbColorImageType, 1, 0);
            this.tlpColorImageType.Location = new System.Drawing.Point(10, 10);
            this.tlpColorImageType.Margin = new System.Windows.Forms.Padding(0);
            this.tlpColorImageType.Name = "tlpColorImageType";
            this.tlpColorImageType.RowCount = 1;
            this.tlpColorImageType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColorImageType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tlpColorImageType.Size = new System.Drawing.Size(207, 21);
            this.tlpColorImageType.TabIndex = 40;
            // 
            // lblColorImageType
            // 
            this.lblColorImageType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblColorImageType.AutoSize = true;
            this.lblColorImageType.Location = new System.Drawing.Point(0, 4);
            this.lblColorImageType.Margin = new System.Windows.Forms.Padding(0);
            this.lblColorImageType.Name = "lblColorImageType";
            this.lblColorImageType.Size = new System.Drawing.Size(90, 13);
            this.lblColorImageType.TabIndex = 0;
            this.lblColorImageType.Text = "Color Image Type";
            // 
            // tlpColor
            // 
            this.tlpColor.AutoSize = true;
            this.tlpColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpColor.BackColor = System.Drawing.Color.Transparent;
            this.tlpColor.ColumnCount = 5;
            this.tlpColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColor.Controls.Add(this.btnPerformColorWhiteBalance, 0, 1);
            this.tlpColor.Controls.Add(this.cbAutoWhiteBalance, 0, 2);
            this.tlpColor.Controls.Add(this.lblFrames, 4, 2);
            this.tlpColor.Controls.Add(this.cbUseROI, 0, 3);
            this.tlpColor.Controls.Add(this.cbClickWhiteBalance, 0, 4);
            this.tlpColor.Controls.Add(this.lblRedGain, 0, 5);
            this.tlpColor.Controls.Add(this.lblGreenGain, 0, 6);
            this.tlpColor.Controls.Add(this.lblBlueGain, 0, 7);
            this.tlpColor.Controls.Add(this.trackBarRedGain, 2, 5);
            this.tlpColor.Controls.Add(this.trackBarGreenGain, 2, 6);
            this.tlpColor.Controls.Add(this.trackBarBlueGain, 2, 7);
            this.tlpColor.Controls.Add(this.nudRedGain, 1, 5);
            this.tlpColor.Controls.Add(this.nudGreenGain, 1, 6);
            this.tlpColor.Controls.Add(this.nudBlueGain, 1, 7);
            this.tlpColor.Controls.Add(this.btnResetColorGainsToOne, 0, 9);
            this.tlpColor.Controls.Add(this.btnResetToDefaultWhiteBalance, 0, 8);
            this.tlpColor.Controls.Add(this.nudAutoWhiteBalancePerFrame, 3, 2);
            this.tlpColor.Location = new System.Drawing.Point(10, 30);
            this.tlpColor.Margin = new System.Windows.Forms.Padding(0);
            this.tlpColor.Name = "tlpColor";
            this.tlpColor.RowCount = 10;
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColor.Size = new System.Drawing.Size(321, 349);
            this.tlpColor.TabIndex = 40;
            // 
            // tableLayoutPanel16
            // 
            this.tableLayoutPanel16.AutoSize = true;
            this.tableLayoutPanel16.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel16.ColumnCount = 2;
            this.tableLayoutPanel16.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel16.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel16.Location = new System.Drawing.Point(16, 939);
            this.tableLayoutPanel16.Name = "tableLayoutPanel16";
            this.tableLayoutPanel16.RowCount = 1;
            this.tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel16.Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanel16.TabIndex = 20;
            // 
            // tableLayoutPanel15
            // 
            this.tableLayoutPanel15.AutoSize = true;
            this.tableLayoutPanel15.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel15.ColumnCount = 3;
            this.tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel15.Location = new System.Drawing.Point(16, 853);
            this.tableLayoutPanel15.Name = "tableLayoutPanel15";
            this.tableLayoutPanel15.RowCount = 3;
            this.tableLayoutPanel15.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel15.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel15.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel15.Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanel15.TabIndex = 19;
            // 
            // tableLayoutPanel14
            // 
            this.tableLayoutPanel14.AutoSize = true;
            this.tableLayoutPanel14.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel14.ColumnCount = 5;
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel14.Location = new System.Drawing.Point(16, 744);
            this.tableLayoutPanel14.Name = "tableLayoutPanel14";
            this.tableLayoutPanel14.RowCount = 2;
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel14.Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanel14.TabIndex = 18;
            // 
            // postFormConstructionTimerOrNull
            // 
            this.postFormConstructionTimerOrNull.Tick += new System.EventHandler(this.postFormConstructionTimer_Tick);
            // 
            // ttAutoexposureConflict
            // 
            this.ttAutoexposureConflict.AutomaticDelay = 100;
            this.ttAutoexposureConflict.AutoPopDelay = 32000;
            this.ttAutoexposureConflict.InitialDelay = 100;
            this.ttAutoexposureConflict.ReshowDelay = 100;
            this.ttAutoexposureConflict.ShowAlways = true;
            this.ttAutoexposureConflict.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.ttAutoexposureConflict.ToolTipTitle = "To use Autoexposure, please change the following:";
            // 
            // ttTriggerConflict
            // 
            this.ttTriggerConflict.AutomaticDelay = 100;
            this.ttTriggerConflict.AutoPopDelay = 32000;
            this.ttTriggerConflict.InitialDelay = 100;
            this.ttTriggerConflict.ReshowDelay = 100;
            this.ttTriggerConflict.ShowAlways = true;
            this.ttTriggerConflict.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.ttTriggerConflict.ToolTipTitle = "To adjust Hardware Triggering, please change the following:";
            // 
            // ttFrameRateControlConflict
            // 
            this.ttFrameRateControlConflict.AutomaticDelay = 100;
            this.ttFrameRateControlConflict.AutoPopDelay = 32000;
            this.ttFrameRateControlConflict.InitialDelay = 100;
            this.ttFrameRateControlConflict.ReshowDelay = 100;
            this.ttFrameRateControlConflict.ShowAlways = true;
            this.ttFrameRateControlConflict.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.ttFrameRateControlConflict.ToolTipTitle = "To use Frame-Rate Control, please change the following:";
            // 
            // TELDEVIACameraSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(610, 1061);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TELDEVIACameraSettingsDialog";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.Text = "Camera Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TLCameraSettingsDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudBlackLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExposure_ms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_Width)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_Height)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudROI_X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbFrameRateControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFramesToAverage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFramesPerTriggerOrNull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBinY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBinX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoWhiteBalancePerFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlueGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBlueGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGreenGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGreenGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRedGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRedGain)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tableLayoutPanel13.ResumeLayout(false);
            this.tableLayoutPanel13.PerformLayout();
            this.tabControlSettings.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.tlpGeneral.ResumeLayout(false);
            this.tlpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbBlackLevel)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbExposureInTenthsOfMilliseconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGainIndexOnAllButCS135)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHotPixelCorrectionThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbHotPixelCorrectionThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEEPWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExposureMaximum_ms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameRateControl_fps)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbAutoexposureConflictImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFrameRateControlConflictImage)).EndInit();
            this.tabPageROIAndBinning.ResumeLayout(false);
            this.tabPageROIAndBinning.PerformLayout();
            this.tlpROIAndBinning.ResumeLayout(false);
            this.tlpROIAndBinning.PerformLayout();
            this.tabPageTriggering.ResumeLayout(false);
            this.tabPageTriggering.PerformLayout();
            this.tlpHardwareTriggering.ResumeLayout(false);
            this.tlpHardwareTriggering.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHardwareTriggerConflictImage)).EndInit();
            this.tabPageColor.ResumeLayout(false);
            this.tabPageColor.PerformLayout();
            this.tlpColorImageType.ResumeLayout(false);
            this.tlpColorImageType.PerformLayout();
            this.tlpColor.ResumeLayout(false);
            this.tlpColor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
