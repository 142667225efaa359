/*
 * Builds a Windows Forms settings dialog around one camera and pushes the user's edits back to it.
 * The constructor reads the camera's capabilities once into cached fields, chooses between a
 * discrete-decibel gain control and the continuous gain controls, and adjusts the black-level,
 * trigger and data-rate controls. It then reads every setting into the UI and starts a 250 ms
 * timer that runs the pending-update check and a 100 ms post-construction timer. ApplyROI sends
 * the ROI and binning fields to the camera, reads back what the camera accepted and its ROI
 * limits, and rewrites the controls from that. ApplyChromaticAdaptationMatrix rebuilds both color
 * processors' matrix chains, and the public properties expose current UI values to callers.
 */
using System;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ColorInterfaces;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCamera;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Timer = System.Windows.Forms.Timer;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A control to set TELDEVIA camera parameters and white balance parameters
    /// </summary>
    public partial class TELDEVIACameraSettingsDialog : Form
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TELDEVIACameraSettingsDialog"/> class.
        /// </summary>
        /// <param name="camera">The camera.</param>
        public TELDEVIACameraSettingsDialog(ITLCamera camera, IColorProcessor linearRgbColorProcessor, IColorProcessor standardRGBColorProcessor, IMessageReporter messageReporter)
        {
            // Any exception thrown anywhere in construction, including the ApplicationException
            // below, is handed with this form to ConstructorCleaner.CleanConstructor instead of
            // propagating from here.
            try
            {
                // Must run before anything else, because every later step writes to
                // designer-created controls such as ttGain, lblDecibelUnit, tabControlSettings and
                // postFormConstructionTimerOrNull.
                InitializeComponent();
                // Only the camera and the message reporter are checked here; the two color
                // processors are stored as given, and only the standard one is checked later, in
                // ApplyChromaticAdaptationMatrix.
                Verify.IsNotNull(camera, "camera");
                Verify.IsNotNull(messageReporter, "messageReporter");
                MessageReporter = messageReporter;
                TLCamera = camera;

                LinearRGBColorProcessor = linearRgbColorProcessor;
                StandardRGBColorProcessor = standardRGBColorProcessor;

                // These capability values are read from the camera once; the fields are readonly,
                // so the constructor is the only place they can be assigned.
                cachedCameraModel = TLCamera.Model;
                cachedGainIndexRange = TLCamera.GainRange;

                // These control are going to be shared, at least for now, so caching these will suffice.
                cachedCameraSensorType = TLCamera.CameraSensorType;
                cachedCameraName = TLCamera.Name;

                // The cast requires the camera object to also implement ITLCameraInternal; if it
                // does not, the cast throws and construction falls into the catch block.
                cachedIsDynamicFrameRateControlSupported = ((ITLCameraInternal)TLCamera).IsDynamicFrameRateControlSupported;

                cachedBlackLevelRange = TLCamera.BlackLevelRange;

                cachedIsEEPSupported = TLCamera.IsEEPSupported;

                // Cached for later use; the constructor itself asks the camera again before
                // switching trigger mode.
                cachedIsHardwareTriggerSupported = TLCamera.GetIsOperationModeSupported(OperationMode.HardwareTriggered);

                // A gain-index maximum of exactly 3 means four indices, 0 through 3; together with
                // a TLCamera2 camera this selects the discrete-decibel gain control instead of the
                // continuous one.
                bool isStellarCamera3 = (cachedGainIndexRange.Maximum == 3u);
                if (TLCamera is TLCamera2 && isStellarCamera3)
                {
                    // Need to convert these to decibels
                    var allGainsDB = new double[cachedGainIndexRange.Maximum + 1];
                    var supportedGainsText = string.Empty;
                    for (var i = 0; i <= cachedGainIndexRange.Maximum; ++i)
                    {
                        allGainsDB[i] = TLCamera.ConvertGainToDecibels((uint)i);
                        // Each value except the last is followed by ", " and the last is prefixed
                        // with "or "; if the conversions returned 0, 6, 12 and 18 the text becomes
                        // "0, 6, 12, or 18".
                        supportedGainsText += i == cachedGainIndexRange.Maximum ? string.Format("or {0}", allGainsDB[i]) : string.Format("{0}, ", allGainsDB[i]);
                    }
                    // The discrete control gets the decibel table, shows whole numbers and is
                    // read-only, so the user steps between table entries instead of typing
                    // arbitrary values.
                    nudGainDiscreteDecibelsOrNull = new NumericUpDownGainDecibels(allGainsDB) { DecimalPlaces = 0, Increment = 1, ReadOnly = true };

                    // The tooltip appends the supported decibel list built in the loop above to
                    // the standard gain description.
                    string tooltip = "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.\nThis camera supports " + supportedGainsText + " decibels";

                    ttGain.SetToolTip(nudGainDiscreteDecibelsOrNull, tooltip);
                    ttGain.SetToolTip(lblDecibelUnit, tooltip);
                    // The unit label still gets the tooltip but is hidden on this path.
                    lblDecibelUnit.Visible = false;
                }
                else
                {
                    // On the continuous path the same gain description goes on the numeric box,
                    // track bar and the minimum, maximum and "to" labels.
                    ttGain.SetToolTip(nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull, "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.");
                    ttGain.SetToolTip(tbGainIndexOnAllButCS135, "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.");
                    ttGain.SetToolTip(lblGainIndexMinimum, "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.");
                    ttGain.SetToolTip(lblGainIndexMaximum, "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.");
                    ttGain.SetToolTip(lblGainIndexTo, "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.");
                }
                // The main gain label gets the tooltip on both paths.
                ttGain.SetToolTip(lblGain, "Gain refers to the scaling of pixel values up or down for a given amount of light.\nThis scaling is applied prior to digitization.");

                // The method name states the camera must be disarmed; here it runs during
                // construction, before either timer is started.
                maxExposureTime_us = GetDiscoveredMaximumExposure_us_mustBeDisarmed();
                minExposureTime_us = TLCamera.ExposureTimeRange_us.Minimum;

                // Stays true while settings are read into the UI and the trigger mode is switched
                // below, and is cleared once that work is done.
                isInitializingSupport = true;
                // A black-level maximum of zero is taken as no black-level support, so range
                // discovery, the limit labels and the tooltips are all skipped.
                if (cachedBlackLevelRange.Maximum != 0)
                {
                    // The camera-reported maximum is replaced by the discovered one while the
                    // original minimum is kept, and the limit labels show the resulting range.
                    uint newMaximumBlackLevel = GetDiscoveredMaximumBlackLevel_mustBeDisarmed_zeroIfNotSupported();
                    cachedBlackLevelRange = new Range<uint>(cachedBlackLevelRange.Minimum, newMaximumBlackLevel);
                    lblBlackLevelMinimum.Text = cachedBlackLevelRange.Minimum.ToString();
                    lblBlackLevelMaximum.Text = cachedBlackLevelRange.Maximum.ToString();

                    const string blackLevelTooltip = @"Black level adds an offset to pixel values.";
                    ttBlackLevel.SetToolTip(nudBlackLevel, blackLevelTooltip);
                    ttBlackLevel.SetToolTip(tbBlackLevel, blackLevelTooltip);
                    ttBlackLevel.SetToolTip(lblBlackLevelMinimum, blackLevelTooltip);
                    ttBlackLevel.SetToolTip(lblBlackLevelMaximum, blackLevelTooltip);
                    ttBlackLevel.SetToolTip(lblBlackLevelTo, blackLevelTooltip);
                    ttBlackLevel.SetToolTip(lblBlackLevel, blackLevelTooltip);
                }

                // The auto-exposure check box is shown only when the camera type passes
                // IsCameraTypeSupportedForAutoExposure.
                cbAutoExposure.Visible = IsCameraTypeSupportedForAutoExposure();

                FinalizeUILayout();

                // Gain limit labels are filled only when gain is adjustable (maximum not zero) and
                // the discrete-decibel path was not chosen.
                if (cachedGainIndexRange.Maximum != 0u && !isStellarCamera3)
                {
                    // TLCamera1 cameras show the raw gain index; other cameras show the index
                    // converted to decibels with one decimal, such as "0.0".
                    lblGainIndexMinimum.Text = ((TLCamera is TLCamera1) ? (cachedGainIndexRange.Minimum.ToString()) : (string.Format("{0:0.0}", TLCamera.ConvertGainToDecibels(cachedGainIndexRange.Minimum))));
                    lblGainIndexMaximum.Text = ((TLCamera is TLCamera1) ? (cachedGainIndexRange.Maximum.ToString()) : (string.Format("{0:0.0}", TLCamera.ConvertGainToDecibels(cachedGainIndexRange.Maximum))));
                }

                // Subscribed before the settings read below, so any of these events raised during
                // that read already reach their handlers.
                ColorImageTypeChanged += TELDEVIACameraSettingsDialog_ColorImageTypeChanged;
                PolarizedImageTypeChanged += TELDEVIACameraSettingsDialog_HandlePolarizedImageTypeChanged;


                // A false result turns into an ApplicationException, which the catch block below
                // receives.
                if (!ReadAndUpdateAllUIParameters_callsUpdateGUI())
                {
                    throw new ApplicationException("There was an error retrieving settings from the camera.");
                }

                // Put the thing out of HT mode, so that it can be (potentially) manipulated by the user.
                if (TLCamera.GetIsOperationModeSupported(OperationMode.HardwareTriggered))
                {
                    // Cameras that support hardware triggering are moved to software-triggered
                    // mode; cameras without it lose the Triggering tab entirely.
                    SetOperationMode(OperationMode.SoftwareTriggered);
                }
                else
                {
                    tabControlSettings.TabPages.Remove(tabPageTriggering);
                }

                // From here on the dialog is no longer in its initializing state.
                isInitializingSupport = false;

                // The data-rate radio buttons are set only for TLCamera2 cameras supporting the
                // HDR data rate; exactly one of the two ends up checked, chosen from the camera's
                // current rate.
                if (TLCamera is TLCamera2 && TLCamera.GetIsDataRateSupported(DataRate.LowReadNoise_HighDynamicRange_HDR))
                {
                    rbLowReadNoise.Checked = TLCamera.DataRate == DataRate.LowReadNoise_HighDynamicRange_HDR;
                    rbHighFrameRate.Checked = TLCamera.DataRate != DataRate.LowReadNoise_HighDynamicRange_HDR;
                }

                // Check pending updates every quarter second
                dispatcherTimerCheckPendingUpdates = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250.0) };
                // The tick handler is attached before Start, so no tick can fire without it.
                dispatcherTimerCheckPendingUpdates.Tick += DispatcherTimerCheckPendingUpdates_Tick;
                dispatcherTimerCheckPendingUpdates.Start();

                // The post-construction timer comes from the designer; only its interval and start
                // happen here, as the last step of construction.
                postFormConstructionTimerOrNull.Interval = 100;
                postFormConstructionTimerOrNull.Start();
            }
            catch (Exception ex)
            {
                // Receives every exception raised above, including camera query failures and the
                // failed settings read.
                ConstructorCleaner.CleanConstructor(this, ex);
            }
        }
        #endregion

        #region Constants

        /// <summary>
        /// Display texts used to label the color image type choices.
        /// </summary>
        private const string imageTypeTextLinearRGB = "Linear sRGB";
        private const string imageTypeTextStandardRGB = "sRGB";
        private const string imageTypeTextUnprocessed = "Unprocessed";
        #endregion

        #region Fields

        /// <summary>
        /// Holds the camera's range at first; when its maximum is nonzero the constructor replaces
        /// the maximum with the discovered one.
        /// </summary>
        private readonly Range<uint> cachedBlackLevelRange;
        private readonly string cachedCameraModel;
        private readonly string cachedCameraName;
        private readonly CameraSensorType cachedCameraSensorType;
        private readonly bool cachedIsEEPSupported;
        private readonly bool cachedIsHardwareTriggerSupported;
        /// <summary>
        /// A maximum of 0 means gain is not adjustable; a maximum of 3 on a TLCamera2 selects the
        /// discrete-decibel gain control.
        /// </summary>
        private readonly Range<uint> cachedGainIndexRange;
        private readonly bool cachedIsDynamicFrameRateControlSupported; // Set in constructor

        /// <summary>
        /// Created and started in the constructor with a 250 ms interval; each tick runs
        /// DispatcherTimerCheckPendingUpdates_Tick.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer dispatcherTimerCheckPendingUpdates;
        /// <summary>
        /// True only during the settings read and trigger-mode switch in the constructor.
        /// </summary>
        private readonly bool isInitializingSupport;
        private readonly NumericUpDownEx nudFramesPerTriggerEx = new NumericUpDownEx();
        /// <summary>
        /// Assigned only on the discrete-decibel gain path; it stays null for every other camera.
        /// </summary>
        private readonly NumericUpDownGainDecibels nudGainDiscreteDecibelsOrNull;
        /// <summary>
        /// Refreshed from the camera at the end of ApplyROI, since the frame time follows the ROI.
        /// </summary>
        private double cachedFrameTime_us;
        private DataRateTestTool dataRateTestTool;
        private double defaultGainBlue;
        private double defaultGainGreen;
        private double defaultGainRed;
        private Range<uint> hotPixelCorrectionThresholdRange;
        private bool isAcquiringImages;

        private bool isIgnoreForAutoWhiteBalance;
        private bool isNIRBoostSupported;
        private bool isRearmNeededForRequestedExposure;
        private bool isROIBinDirty;

        /// <summary>
        /// Used to disable reconciliation of black-level value when setting it programmatically.
        /// </summary>
        private bool isSettingBlackLevelProgrammatically;

        /// <summary>
        /// These flags track whether a control is currently being written by code rather than by
        /// the user.
        /// </summary>
        private bool isSettingExposureMaximumProgrammatically;
        private bool isSettingExposureProgrammatically;
        private bool isSettingFrameRateControlEnableProgrammatically;
        private bool isSettingFrameRateControlValueProgrammatically;
        private bool isSettingFramesPerTriggerProgrammatically;
        private bool isSettingGainProgrammatically;
        private bool isSettingWBGainProgrammatically;
        private bool isUSBCamera;
        private uint maxExposureTime_us;
        private uint minExposureTime_us;
        private bool nirBoostCachedValue;
        /// <summary>
        /// Width divided by height, used by ApplyROIAspectRatioToControl; a zero ratio makes the
        /// height branch there throw, and that error is reported instead of being applied.
        /// </summary>
        private decimal ratioWidthToHeight;
        /// <summary>
        /// The requested values below hold settings waiting to be applied; ApplyROI sets the
        /// frame-rate one from the camera right before calling CheckPendingUpdates.
        /// </summary>
        private uint? requestedBlackLevel_nullable;
        private uint? requestedExposure_us_nullable;
        private bool isFrameRateControlSupported;
        private double? requestedFrameRateControlValue_fps_nullable;
        private uint? requestedFramesPerTrigger_nullable;
        private decimal? requestedGainOrNull_displayUnits;
        private double whiteBalanceGainBlue;
        private double whiteBalanceGainGreen;
        private double whiteBalanceGainRed;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private NumericUpDown nudExposure_ms;
        private NumericUpDown nudBlackLevel;
        /// <summary>
        /// Gets the continuous gain tooltip only when the discrete-decibel control is not in use.
        /// </summary>
        private NumericUpDown nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull;
        private CheckBox cbAutoWhiteBalance;
        private Button btnPerformColorWhiteBalance;
        private Button btnResetColorGainsToOne;
        private Button btnResetToDefaultWhiteBalance;
        private TrackBar trackBarRedGain;
        private NumericUpDown nudRedGain;
        private Label lblRedGain;
        private Label lblBlueGain;
        private NumericUpDown nudBlueGain;
        private TrackBar trackBarBlueGain;
        private Label lblGreenGain;
        private NumericUpDown nudGreenGain;
        private TrackBar trackBarGreenGain;
        private CheckBox cbTapBalance;
        private CheckBox cbCooling;
        private Label lblBinX;
        private NumericUpDown nudBinX;
        private Label lblOriginY;
        private NumericUpDown nudROI_Y;
        private Label lblOriginX;
        private NumericUpDown nudROI_X;
        private Label lblBlackLevel;
        private Label lblGain;
        private Label lblExposure;
        private Label lblBinY;
        private NumericUpDown nudBinY;
        private Label lblFrameToAverage;
        private NumericUpDown nudFramesToAverage;
        private Label lblFramesPerTrigger;
        private Label lblROI_MaxHeight;
        private NumericUpDown nudROI_Height;
        private Label lblROI_MaxWidth;
        private NumericUpDown nudROI_Width;
        private ComboBox comboBoxReadoutSpeed;
        private Label lblTaps;
        private Label lblReadoutSpeed;
        private ComboBox comboBoxTapsIndex;
        private Button btnROI_FullFrame;
        private ComboBox cbColorImageType;
        private RadioButton rbHardwareTriggerBulb;
        private RadioButton rbHardwareTriggerStandard;
        private RadioButton rbHardwareTriggerNone;
        private Label lblHardwareTriggeringPolarity;
        private RadioButton rbHardwareTriggerPolarityOnLow;
        private RadioButton rbHardwareTriggerPolarityOnHigh;
        private NumericUpDown nudFramesPerTriggerOrNull;
        private NumericUpDown nudAutoWhiteBalancePerFrame;
        private Panel panelMain;
        private Label lblFrames;
        private Button btnDataRateTest;
        /// <summary>
        /// Started in the constructor with a 100 ms interval, as the final construction step.
        /// </summary>
        private Timer postFormConstructionTimerOrNull;
        private CheckBox cbLEDLights;
        private CheckBox cbROI_MaintainAspectRatio;
        private CheckBox cbUseROI;
        private CheckBox cbClickWhiteBalance;
        private CheckBox cbHotPixelCorrection;
        private CheckBox cbEEPEnable;
        private TrackBar tbHotPixelCorrectionThreshold;
        private Label lblHotPixelCorrectionNone;
        private Label lblHotPixelCorrectionAggressive;
        private NumericUpDown nudHotPixelCorrectionThreshold;
        private Label lblDecibelUnit;
        private RadioButton rbHighFrameRate;
        private RadioButton rbLowReadNoise;
        private NumericUpDown nudEEPWidth;
        private ComboBox comboBoxPolarizationImageType;
        private Button btnSaveCameraSettings;
        private Button btnLoadCameraSettings;
        private CheckBox cbFrameRateControlEnable;
        private TrackBar tbFrameRateControl;
        private NumericUpDown nudFrameRateControl_fps;
        private TabControl tabControlSettings;
        private TabPage tabPageGeneral;
        private TabPage tabPageColor;
        private TableLayoutPanel tlpGeneral;
        private TableLayoutPanel tableLayoutPanel13;
        private TableLayoutPanel tableLayoutPanel14;
        private TableLayoutPanel tableLayoutPanel16;
        private TableLayoutPanel tableLayoutPanel15;
        /// <summary>
        /// Exposure slider whose positions, per its name, are tenths of a millisecond.
        /// </summary>
        private TrackBar tbExposureInTenthsOfMilliseconds;
        private TrackBar tbGainIndexOnAllButCS135;
        private ToolTip ttExposure;
        private ToolTip ttGain;
        private ToolTip ttExposureLimitingFps;
        private TabPage tabPageROIAndBinning;
        private TabPage tabPageTriggering;
        private Label lblPolarizationImageType;
        public Label lblDroppedFramesPercentage;
        public Label lblFrameRateControlInactive;
        private Label lblEEPPulseWidth;
        private Label lblEEPPulseWidthUnitsOfMeasure;
        private Label lblExposureTimeUnit;
        private Label label5;
        private Label lblFrameRateControlUnitsOfMeasure;
        private TableLayoutPanel tlpROIAndBinning;
        private CheckBox cbNIRBoost;
        private Label lblROI_Width;
        private Label lblROI_Height;
        private TableLayoutPanel tlpHardwareTriggering;
        private Label lblHardwareTriggeringMode;
        private TableLayoutPanel tlpColorImageType;
        private TableLayoutPanel tlpColor;
        private Label lblColorImageType;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel3;
        private TrackBar tbBlackLevel;
        private Label lblExposureMinimumMaximum_ms;
        private NumericUpDown nudExposureMaximum_ms;
        private Label lblGainIndexMinimum;
        private Label lblGainIndexMaximum;
        private Label lblBlackLevelMinimum;
        private Label lblBlackLevelMaximum;
        private Label lblFrameRateControlMinimum_fps;
        private Label lblFrameRateControlMaximum_fps;
        private Label lblExposureMaximumHint;
        private Label lblExposureMaximumTo;
        private Label lblGainIndexTo;
        private Label lblBlackLevelTo;
        private Label lblFrameRateControlTo;
        private Label label1;
        private Label lblBinningUnavailable;
        private ToolTip ttBlackLevel;
        private ToolTip ttAutoexposureConflict;
        private FlowLayoutPanel flowLayoutPanel4;
        private CheckBox cbAutoExposure;
        private PictureBox pbAutoexposureConflictImage;
        private PictureBox pbHardwareTriggerConflictImage;
        private ToolTip ttTriggerConflict;
        private PictureBox pbFrameRateControlConflictImage;
        private ToolTip ttFrameRateControlConflict;

        #endregion

        /// <summary>
        /// Gets or sets the camera color correction matrix.
        /// </summary>
        public float[] CameraColorCorrectionMatrix { get; set; }
        #region Properties

        /// <summary>
        /// Gets a value indicating auto white balance frame interval.
        /// </summary>
        /// <value>The amount of frames to grab before calculating new white balance gains.</value>
        public uint AutoWhiteBalanceFrameInterval
        {
            get
            {
                // The decimal value is cast to uint, so any fractional part is dropped.
                return (uint)nudAutoWhiteBalancePerFrame.Value;
            }
        }

        /// <summary>
        /// Gets the current black level from the UI.
        /// </summary>
        /// <value>The black level.</value>
        public int BlackLevel_fromUi
        {
            get
            {
                // Math.Round on a decimal rounds halves to even, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                return (int)Math.Round(nudBlackLevel.Value);
            }
        }

        /// <summary>
        /// Gets the blue gain from the UI.
        /// </summary>
        /// <value>The blue gain.</value>
        public double BlueGain_fromUi
        {
            get
            {
                return (double)nudBlueGain.Value;
            }
        }

        /// <summary>
        /// Gets the blue scaler max.
        /// </summary>
        /// <value>The blue scaler max.</value>
        public double BlueScalerMax
        {
            get
            {
                // Reports the control's upper limit, not the current red, green or blue gain.
                return (double)nudBlueGain.Maximum;
            }
        }

        /// <summary>
        /// Gets the camera.
        /// </summary>
        /// <value>The camera.</value>
        public ITLCamera TLCamera { get; }

        /// <summary>
        /// Gets the frames to average.
        /// </summary>
        /// <value>The frames to average.</value>
        public int FramesToAverage
        {
            get
            {
                // The cast truncates any fraction in the control's value.
                return (int)nudFramesToAverage.Value;
            }
        }

        /// <summary>
        /// Gets the max frames to average.
        /// </summary>
        /// <value>The max frames to average.</value>
        public int MaxFramesToAverage
        {
            get
            {
                return (int)nudFramesToAverage.Maximum;
            }
        }

        /// <summary>
        /// Gets the green gain from the UI.
        /// </summary>
        /// <value>The green gain.</value>
        public double GreenGain_fromUi
        {
            get
            {
                return (double)nudGreenGain.Value;
            }
        }

        /// <summary>
        /// Gets the green scaler max.
        /// </summary>
        /// <value>The green scaler max.</value>
        public double GreenScalerMax
        {
            get
            {
                return (double)nudGreenGain.Maximum;
            }
        }

        /// <summary>
        /// Gets a value indicating whether auto exposure is enabled.
        /// </summary>
        /// <value><c>true</c> if auto exposure is enabled; otherwise, <c>false</c>.</value>
        public bool IsAutoExposureEnabled
        {
            get
            {
                // Counts as enabled only when the check box is both enabled and checked; a checked
                // but disabled box yields false here.
                return cbAutoExposure.Enabled && cbAutoExposure.Checked;
            }
        }

        /// <summary>
        /// Returns the check box state alone, ignoring whether it is enabled, unlike
        /// IsAutoExposureEnabled.
        /// </summary>
        public bool IsAutoExposureChecked
        {
            get
            {
                return cbAutoExposure.Checked;
            }
        }

        /// <summary>
        /// Gets a value indicating whether color balance is continuous.
        /// </summary>
        /// <value><c>true</c> if color balance is continuous; otherwise, <c>false</c>.</value>
        public bool IsColorBalanceContinuous
        {
            get
            {
                return cbAutoWhiteBalance.Checked;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is custom white balance is needed.
        /// </summary>
        /// <value>
        /// <c>true</c> if is custom white balance is needed; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustomWhiteBalanceNeeded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether dynamic parameter update is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if dynamic parameter update is available; otherwise, <c>false</c>.
        /// </value>
        public bool IsDynamicParameterUpdateAvailable
        {
            get
            {
                // Disabling the main panel also disables every control it contains, which is how
                // dynamic updates are blocked.
                return panelMain.Enabled;
            }
            set
            {
                panelMain.Enabled = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is using ROI for white balance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is using ROI for white balance; otherwise, <c>false</c>.
        /// </value>
        public bool IsUseROIForWhiteBalance
        {
            get
            {
                return cbUseROI.Checked;
            }
        }

        /// <summary>
        /// Gets the linear RGB color processor.
        /// </summary>
        /// <value>The linear RGB color processor.</value>
        public IColorProcessor LinearRGBColorProcessor { get; }

        /// <summary>
        /// Gets the message reporter.
        /// </summary>
        /// <value>The message reporter.</value>
        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// Gets the red gain from the UI.
        /// </summary>
        /// <value>The red gain.</value>
        public double RedGain_fromUi
        {
            get
            {
                return (double)nudRedGain.Value;
            }
        }

        /// <summary>
        /// Gets the red scaler max.
        /// </summary>
        /// <value>The red scaler max.</value>
        public double RedScalerMax
        {
            get
            {
                return (double)nudRedGain.Maximum;
            }
        }

        /// <summary>
        /// Gets the standard RGB color processor.
        /// </summary>
        /// <value>The standard RGB color processor.</value>
        public IColorProcessor StandardRGBColorProcessor { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Applies the chromatic adaptation matrix to the large and small color processors.
        /// </summary>
        /// <param name="chromaticAdaptationMatrix">The chromatic adaptation matrix.</param>
        /// <param name="colorMatrixType">Type of the color matrix.</param>
        public bool ApplyChromaticAdaptationMatrix(float[] chromaticAdaptationMatrix, ColorSpace colorMatrixType)
        {
            try
            {
                // The linear processor is not checked; any exception from either processor is
                // caught below and turned into false.
                Verify.IsNotNull(StandardRGBColorProcessor, "StandardRGBColorProcessor");

                // Only the LinearRGB and sRGB color spaces are handled; any other value returns
                // false and leaves both processors unchanged.
                if (colorMatrixType == ColorSpace.LinearRGB || colorMatrixType == ColorSpace.sRGB)
                {
                    // The chromatic adaptation matrix for the small color space can be quite different from that of the large.
                    if (StandardRGBColorProcessor.NumberOfColorTransformMatrices > 0)
                    {
                        // Clearing first means the two inserts leave exactly two matrices: the
                        // adaptation matrix at index 0, then the camera correction matrix at index
                        // 1.
                        StandardRGBColorProcessor.ClearColorTransformMatrices();
                    }
                    StandardRGBColorProcessor.InsertColorTransformMatrix(0, chromaticAdaptationMatrix);
                    // CameraColorCorrectionMatrix is whatever a caller last assigned to the
                    // property; it is inserted as given.
                    StandardRGBColorProcessor.InsertColorTransformMatrix(1, CameraColorCorrectionMatrix);

                    //This should be the same for both
                    if (LinearRGBColorProcessor.NumberOfColorTransformMatrices > 0)
                    {
                        LinearRGBColorProcessor.ClearColorTransformMatrices();
                    }
                    // The linear processor gets the same two-matrix chain in the same order as the
                    // standard one.
                    LinearRGBColorProcessor.InsertColorTransformMatrix(0, chromaticAdaptationMatrix);
                    LinearRGBColorProcessor.InsertColorTransformMatrix(1, CameraColorCorrectionMatrix);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the ROI.
        /// </summary>
        private void ApplyROI()
        {
            Range<int> widthRange;
            Range<int> heightRange;

            // The origin must be non-negative before it is cast to uint for the camera structure.
            Verify.IsTrue(nudROI_X.Value >= 0, "Data out of range.");
            Verify.IsTrue(nudROI_Y.Value >= 0, "Data out of range.");

            ROIAndBin roiAndBin;

            roiAndBin.ROIOriginX_pixels = (uint)nudROI_X.Value;
            roiAndBin.ROIOriginY_pixels = (uint)nudROI_Y.Value;

            // The widest ROI that still fits from this origin; with a control maximum of 1920 and
            // an origin of 100 the limit is 1820.
            decimal maxROIWidth = (nudROI_Width.Maximum - nudROI_X.Value);

            // An oversized width is clamped: the fitting limit is used when it lies within the
            // control's range, the control minimum when the limit is below that range, and
            // otherwise the control maximum.
            if (nudROI_Width.Value > maxROIWidth)
                nudROI_Width.Value = maxROIWidth >= nudROI_Width.Minimum && maxROIWidth <= nudROI_Width.Maximum ? maxROIWidth :
                                     maxROIWidth <  nudROI_Width.Minimum                                       ? nudROI_Width.Minimum :
                                                                                                                 nudROI_Width.Maximum;

            Verify.IsTrue(nudROI_Width.Value >= 0, "Data out of range.");

            roiAndBin.ROIWidth_pixels = (uint)nudROI_Width.Value;

            decimal maxROIHeight = (nudROI_Height.Maximum - nudROI_Y.Value);

            // Same clamping rule for height, using the vertical origin.
            if (nudROI_Height.Value > maxROIHeight)
                nudROI_Height.Value = maxROIHeight >= nudROI_Height.Minimum && maxROIHeight <= nudROI_Height.Maximum ? maxROIHeight :
                                      maxROIHeight <  nudROI_Height.Minimum                                           ? nudROI_Height.Minimum :
                                                                                                                        nudROI_Height.Maximum;

            Verify.IsTrue(nudROI_Height.Value >= 0, "Data out of range.");

            Verify.IsTrue(nudBinX.Value >= 0, "Data out of range.");
            Verify.IsTrue(nudBinY.Value >= 0, "Data out of range.");

            roiAndBin.ROIHeight_pixels = (uint)nudROI_Height.Value;
            roiAndBin.BinX = (uint)nudBinX.Value;
            roiAndBin.BinY = (uint)nudBinY.Value;

            // Only TLCamera1 cameras get this extra limit: each bin factor is lowered to the
            // matching ROI dimension when it exceeds it.
            if (TLCamera is TLCamera1)
            {
                // set constraints
                if (nudBinX.Value > nudROI_Width.Value)
                {
                    nudBinX.Value = nudROI_Width.Value;
                }

                Verify.IsTrue(nudBinX.Value >= 0, "Data out of range.");
                roiAndBin.BinX = (uint)nudBinX.Value;

                // set constraints
                if (nudBinY.Value > nudROI_Height.Value)
                {
                    nudBinY.Value = nudROI_Height.Value;
                }

                Verify.IsTrue(nudBinY.Value >= 0, "Data out of range.");
                roiAndBin.BinY = (uint)nudBinY.Value;
            }

            // Sends the requested ROI and binning to the camera; the values the camera actually
            // accepted are read back afterwards and drive the controls.
            TLCamera.ROIAndBin = roiAndBin;

            // Update frame rate control constraints, as they vary with ROI
            if (isFrameRateControlSupported)
            {
                // The frame-rate range depends on the ROI, so the range is refreshed and the
                // camera's current frame rate becomes the requested value before the
                // pending-update check runs.
                UpdateFrameRateControlRange();
                requestedFrameRateControlValue_fps_nullable = TLCamera.FrameRateControlValue_fps;
                CheckPendingUpdates();
            }

            bool cachedMaintainROIAspectRatio = cbROI_MaintainAspectRatio.Checked;
            // Aspect-ratio linking is switched off while width and height are rewritten from the
            // camera, so those writes do not resize each other; the saved state is restored near
            // the end.
            cbROI_MaintainAspectRatio.Checked = false;

            ROIAndBin actualROIAndBin = TLCamera.ROIAndBin;

            uint upperLeftXMin, upperLeftXMax, upperLeftYMin, upperLeftYMax;
            uint lowerRightXMin, lowerRightXMax, lowerRightYMin, lowerRightYMax;
            this.TLCamera.GetROIRange(out upperLeftXMin, out upperLeftXMax, out upperLeftYMin, out upperLeftYMax, out lowerRightXMin, out lowerRightXMax, out lowerRightYMin, out lowerRightYMax);
            // Every limit used in the casts below must fit in an int; otherwise the method throws
            // before any control changes.
            if (lowerRightXMax > int.MaxValue || upperLeftXMax > int.MaxValue || lowerRightYMax > int.MaxValue || upperLeftYMax > int.MaxValue || upperLeftXMin > int.MaxValue || upperLeftYMin > int.MaxValue)
            {
                throw new InvalidOperationException("Minimum / Maximum value > int.MaxValue.");
            }
            // The smallest width starts at the rightmost allowed left edge, and the largest starts
            // at the leftmost; with left edges 0 to 1400 and a right-edge maximum of 1439 the
            // range is 40 to 1440.
            widthRange = new Range<int>((int)(lowerRightXMax - upperLeftXMax + 1), (int)(lowerRightXMax - upperLeftXMin + 1));
            heightRange = new Range<int>((int)(lowerRightYMax - upperLeftYMax + 1), (int)(lowerRightYMax - upperLeftYMin + 1));

            // Limits are set before values, because a NumericUpDown throws when Value is outside
            // its Minimum and Maximum.
            nudROI_Width.Minimum = widthRange.Minimum;
            nudROI_Width.Maximum = widthRange.Maximum;
            lblROI_MaxWidth.Text = string.Format("(Min: {0} Max: {1})", nudROI_Width.Minimum, nudROI_Width.Maximum);

            nudROI_Height.Minimum = heightRange.Minimum;
            nudROI_Height.Maximum = heightRange.Maximum;
            lblROI_MaxHeight.Text = string.Format("(Min: {0} Max: {1})", nudROI_Height.Minimum, nudROI_Height.Maximum);

            nudROI_Width.Value = actualROIAndBin.ROIWidth_pixels;
            nudROI_Height.Value = actualROIAndBin.ROIHeight_pixels;

            // The origin can go at most to the last pixel column of the widest ROI, so its maximum
            // is the width maximum minus one.
            nudROI_X.Maximum = (nudROI_Width.Maximum - 1);
            nudROI_X.Value = actualROIAndBin.ROIOriginX_pixels;

            nudROI_Y.Maximum = (nudROI_Height.Maximum - 1);
            nudROI_Y.Value = actualROIAndBin.ROIOriginY_pixels;

            nudBinX.Value = actualROIAndBin.BinX;
            nudBinY.Value = actualROIAndBin.BinY;

            // Set the pulse width based on the new exposure and frame rate control settings.
            if (cachedIsEEPSupported)
            {
                // With EEP support, the warning is re-evaluated after the ROI change.
                ShowHideEEPWarningMessage();
            }

            // Listeners get the width and height the controls now show, which come from the
            // camera's read-back values.
            ImageDimensionsChanged?.Invoke((uint)nudROI_Width.Value, (uint)nudROI_Height.Value);

            cbROI_MaintainAspectRatio.Checked = cachedMaintainROIAspectRatio;

            // Stored last, after the camera has applied the new ROI.
            cachedFrameTime_us = TLCamera.FrameTime_us;
        }

        /// <summary>
        /// Applies an aspect ratio to update numeric controls in a safe manner when a ROI change is in progress
        /// </summary>
        /// <param name="instigator">instigating control</param>
        /// <param name="toBeUpdated">target control</param>
        private void ApplyROIAspectRatioToControl(NumericUpDown instigator, NumericUpDown toBeUpdated)
        {
            try
            {
                if (toBeUpdated == nudROI_Width)
                {
                    // Width is the height times the ratio, truncated and clamped to the width
                    // limits; with a ratio of 1.5 and a height of 480 this gives 720.
                    int calculatedValue = (int)(ratioWidthToHeight * instigator.Value);
                    calculatedValue = Utilities.Clamp(calculatedValue, (int)toBeUpdated.Minimum, (int)toBeUpdated.Maximum);
                    // Tag is set before Value is written, so it is already true when the
                    // value-changed events raised by that write run.
                    toBeUpdated.Tag = true;
                    toBeUpdated.Value = calculatedValue;
                }
                else if (toBeUpdated == nudROI_Height)
                {
                    // Height is the width divided by the ratio, truncated and clamped; a width of
                    // 720 at ratio 1.5 gives 480.
                    int calculatedValue = (int)(1 / ratioWidthToHeight * instigator.Value);
                    calculatedValue = Utilities.Clamp(calculatedValue, (int)toBeUpdated.Minimum, (int)toBeUpdated.Maximum);
                    toBeUpdated.Tag = true;
                    toBeUpdated.Value = calculatedValue;
                }
                else
                {
                    // Only the ROI width and height controls can be targets; anything else is
                    // rejected and reported through the catch below.
                    throw new ArgumentException("Attempted to apply aspect ratio on an unknown control");
                }
                
            }
            catch (Exception ex)
            {
                // Errors are shown to the user as a critical message and not rethrown, so the
                // caller keeps running with the target control unchanged.
                MessageReporter.ReportMessage("Error updating aspect ratio:\n\n" + ex.Message, null, MessageTypeHint.Critical);
            }

        }
        #endregion
    }
}
