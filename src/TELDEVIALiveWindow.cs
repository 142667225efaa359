/*
 * Runs the live view window for one camera. The constructor checks its arguments, stores the
 * camera and processing SDKs in a shared-data object, reads the sensor type and bit depth,
 * subscribes to frame and diagnostics events, builds the helper dialogs, and starts the UI timers;
 * if any step throws, the catch passes the half-built form to ConstructorCleaner. Code that reads
 * or writes camera state takes a lock on liveWindowLockableSharedData. Series images reach the
 * TIFF writer from a worker thread while holding a lock on that writer. Save notices can be raised
 * from any thread and are moved onto the UI thread before they touch controls.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ColorInterfaces;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.PolarizationInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
#endregion

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        #region Fields

        /// <summary>
        /// Capacity handed to both ReusableBitmaps pools below, so each pool is built with a limit
        /// of 3 bitmaps.
        /// </summary>
        private const int maximumNumberOfReusableBitmapsToKeep = 3;
        /// <summary>
        /// One length of 101 sizes the dropped and successful frame arrays and the write-speed
        /// averaging queue, so they all cover the same number of entries.
        /// </summary>
        private const int rollingFrameWindowLength = 101;
        /// <summary>
        /// Colons are replaced by dashes so the timestamp can be used in a file name. The
        /// upper-case FFF leaves out trailing zeros of the fractional seconds, so the names do not
        /// all have the same length.
        /// </summary>
        private const string quickSaveDateTimeFormat = "yyyy-MM-ddTHH-mm-ss.FFF";

        private readonly List<Form> activePluginForms = new List<Form>();
        private readonly List<AnnotationObject> annotationObjects = new List<AnnotationObject>();
        private readonly Range<uint> cachedGainIndicesRange;
        private readonly List<Point> clickPoints = new List<Point>();
        private readonly ColorFilterArrayPhase colorFilterArrayPhase;
        /// <summary>
        /// Two free-space thresholds in megabytes for image writing. The warn level of 1000 is
        /// above the stop level of 100, so the warning is reached before the stop.
        /// </summary>
        private readonly double imageWriting_spaceLeftBeforeWarn_mB = 1000;
        private readonly int imageWriting_spaceLeftBeforeStop_mB = 100;
        private readonly TimeSpan histogramTimeSpacing;
        /// <summary>
        /// Holds the camera, SDKs, demosaicker and bit depth. The constructor reads and changes
        /// these only inside lock blocks on this object.
        /// </summary>
        private readonly TELDEVIALiveWindowLockableSharedData liveWindowLockableSharedData = new TELDEVIALiveWindowLockableSharedData();
        private readonly object lockableMJPEGer = new object();
        /// <summary>
        /// Nine values in row order with ones on the diagonal, which is the 3x3 identity matrix.
        /// </summary>
        private readonly double[] m_chromaticAdaptationMatrix = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        /// <summary>
        /// Windows Forms filter syntax: description and pattern pairs joined by '|'. The order of
        /// the entries sets the index of each format.
        /// </summary>
        private readonly string m_recordingSaveFilter = "MJPEG AVI 8 bit (*.avi)|*.avi|TIFF 8 bit (*.tif)|*.tif|TIFF 16 bit LZW (*.tif)|*.tif|TIFF 16 bit (*.tif)|*.tif";
        private readonly string m_snapshotSaveFilter = "TIFF 16 bit (*.tif)|*.tif|TIFF 8 bit with Annotations (*.tif)|*.tif|TIFF 8 bit LZW (*.tif)|*.tif|PNG 8 bit with Annotations (*.png)|*.png|JPG 8 bit with Annotations (*.jpg)|*.jpg|BMP 8 bit with Annotations (*.bmp)|*.bmp";
        private readonly ulong[] newDroppedFrames = new ulong[rollingFrameWindowLength];
        private readonly ulong[] newSuccessfulFrames = new ulong[rollingFrameWindowLength];
        private readonly PseudocolorMethod oldPseudoColorMethod = new PseudocolorMethod("None", false);
        private readonly List<PluginWithParameters> pluginsWithParameters;
        private readonly PolarPhase polarPhase;
        private readonly PseudocolorMethod pseudocolorMethod = new PseudocolorMethod("None", false);
        private readonly Random rand = new Random();
        private readonly CameraSensorType sensorType;
        /// <summary>
        /// Also used as the lock object in AddSeriesImageForSave_runsOnWorkerThread, so every write
        /// through it is serialized.
        /// </summary>
        public readonly IImageWriter tiffImageWriter_lockable;
        private readonly Color wndColor;
        private RectangleF analysisRoiScreenRect;
        private Cursor annotateCursor;
        private AnnotationMode annotateMode;
        private Color annotationColor = Color.Yellow;
        private ILogger autoExposureLogger_orNull;
        private float autoExposureMinimumTimeBetweenTriggers_us_orNaN;
        private bool isAutoExposureReady;
        private uint autoWhiteBalanceFrameCounter;
        private uint? cachedExposureTimeForTiffTag_us_orNull;
        private Point clickBalancePoint;
        private ClickCounterDialog clickCounterDialog = new ClickCounterDialog();
        private ColorSpace color_transform;
        private ColorFilterArrayPhase currentColorFilterArrayPhase;
        private ROIAndBin currentROIAndBin;
        private PolarizationTransformType currentImagePolarizationTransformType;
        private string dataUnitLabel;
        private string dataUnitSymbol;
        private ushort[] demosaickedData_reusableBuffer_orNull;
        private double diagnosticsFPSDisplayedLastFPSMeasurement;
        private int diagnosticsFPSDisplayedNumberOfFrames;
        private double diagnosticsFPSPaintedLastFPSMeasurement;
        private int diagnosticsFPSPaintedNumberOfFrames;
        private DateTime diagnosticsFPSStartTime;
        /// <summary>
        /// Created with the 101-entry rolling window. It receives one bytes-per-second sample for
        /// each successful diagnostic write.
        /// </summary>
        private readonly AveragingQueue diagnosticsWriteSpeedAveragingQueue_BytesPerSecond = new AveragingQueue(rollingFrameWindowLength);
        private readonly System.Diagnostics.Stopwatch diagnosticsWriteSpeedStopwatch = new System.Diagnostics.Stopwatch();
        private System.Windows.Threading.DispatcherTimer dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull;
        private System.Windows.Threading.DispatcherTimer dispatcherTimerCheckIfCoolerUnpluggedOrNull;
        private double displayMaximumIntensity;
        private double displayMinimumIntensity;
        private DisplaySettings displaySettings;
        private bool dragZoom;
        private bool drawAnnotation;
        private ThorCamHistogram formThorCamHistogram;
        private double frameRateControlValue_preSnapshot;
        private RectangleF fullRect;
        private int headIndex;
        private readonly IImageAverager imageAverager;
        private volatile bool invalidationRequested_volatile;
        private bool isAutoExposureCurrentlyInactive_forUiNotification;
        private bool isClickBalancePointSet;
        private bool isClickWhiteBalanceInitiated;
        private bool isColor;
        private volatile bool isContinueProcessingSDKImagesRequested;
        private bool isDiagnosticsModeEnabled;
        private bool isDimensionsChangedFlag;
        private bool isDraggingROI;
        private bool isDroppedFramesVisible;
        private bool isForcedUnprocessed;
        private bool isFrameRateControlEnabled_preSnapshot;
        private bool isPolarized;
        private bool isRequestingFullScaleIndicators;
        /// <summary>
        /// Declared volatile because the worker-thread save path reads it without going through the
        /// UI thread.
        /// </summary>
        private volatile bool isSavingMultipageTiff_volatile;
        private bool isAnalysisROIUpdatedFirstTime;
        private bool isUpdateDisplaySizeRequested;
        private int lastReceivedImageHeight_pixels;
        private int lastReceivedImageWidth_pixels;
        private Point lineProfilePt;
        private LineProfileWindow lineProfileWindowHorizontal;
        private LineProfileWindow lineProfileWindowVertical;
        private int m_autoContrastFrameInterval;
        private int m_autoContrastFrameNumber;
        private bool m_autoContrastRequested;
        private bool m_flipImageHorizontal;
        private bool m_flipImageVertical;
        private FrameGroupData m_frameGroupData;
        private uint m_imageBitsPerChannel;
        private Point m_imagePoint;
        private byte[] m_intensityLUT;
        private bool m_IsAcquiringImages;
        private bool m_isUseROIRequested;
        private double m_oldDisplayMax;
        private double m_oldDisplayMin;
        private uint m_oldImageBitsPerChannel;
        private PixelPeekDialog m_peekWindow;
        private byte[,] m_pseudoColorLUT;
        private string m_recordingFilePath;
        private int m_rotationDegrees;
        private SaveConfigurationDialog m_saveConfigurationWindow;
        private string m_saveFileName;
        private string m_recordingSavePathPreview;
        private string m_timedSeriesSavePathPreview;
        private string m_imageSavePathPreview;
        private uint m_softwareTriggeredFramesReceived;
        private IMAGE_COMPRESSION_ALG m_tifCompressionAlg;
        private short m_tiffRecordingBitDepth;
        private TELDEVIATimedSeries m_timedSeriesDialog;
        private uint m_timedSeriesFrameCount = 10;
        private uint m_timedSeriesTimeDelay = 1;
        private Point mousePt;
        private Cursor panCursor;
        private Bitmap pluginGeneratedBitmap;
        private int polarMaxScaleValue;
        private int polarMinScaleValue;
        private PolarizationTransformType polarTransform;
        private PointF ptGrab;
        /// <summary>
        /// Both bitmap pools share the same limit, so neither one keeps more than
        /// maximumNumberOfReusableBitmapsToKeep bitmaps.
        /// </summary>
        private ReusableBitmaps reusableBitmapsAnnotated = new ReusableBitmaps(maximumNumberOfReusableBitmapsToKeep);
        private ReusableBitmaps reusableBitmapsDisplay = new ReusableBitmaps(maximumNumberOfReusableBitmapsToKeep);
        private PointF roiStartPointF;
        private bool showHorizontalLine;
        private bool showVerticalLine;
        private System.Diagnostics.Stopwatch stopwatchAutoExposureTimeBetweenTriggersOrNull;
        private int tailIndex;
        private RectangleF viewRect;
        private TELDEVIACameraSettingsDialog teldeviaCameraSettingsDialog1;

        #endregion

        #region Constructors

        // ReSharper disable once UnusedParameter.Local
        public TELDEVIALiveWindow(ITLCamera tlCamera, IColorProcessorSDK colorProcessorSDK, IDemosaicker demosaicker, IPolarizationProcessorSDK polarizationProcessorSDK, String cameraSerialNumber, String cameraName, String interfaceClassString, String interfaceSpecificBus,
            List<PluginWithParameters> pluginsWithParameters, IMessageReporter messageReporter)
        {
            // The whole body is inside this try, so any failed check or camera call ends at
            // ConstructorCleaner rather than leaving a partly wired form.
            try
            {
                // The designer controls have to exist first, because later steps resize, hide and
                // relabel status-bar items and subscribe to pbDisplay events.
                InitializeComponent();
                Verify.IsNotNull(tlCamera, nameof(tlCamera));
                Verify.IsNotNull(cameraName, nameof(cameraName));
                // The serial number must contain non-whitespace text. The camera name only has to
                // be non-null, and an empty or blank name gives the plain title set below.
                Verify.IsNotNullOrWhitespace(cameraSerialNumber, nameof(cameraSerialNumber));
                Verify.IsNotNull(pluginsWithParameters, nameof(pluginsWithParameters));
                Verify.IsNotNull(messageReporter, nameof(messageReporter));

                CameraName = cameraName;
                CameraSerialNumber = cameraSerialNumber;
                MessageReporter = messageReporter;

                // The color and polarization SDKs are kept both on the public properties and in
                // the shared data. The demosaicker is stored only in the shared data.
                ColorProcessorSDK = colorProcessorSDK;
                liveWindowLockableSharedData.colorProcessorSDK = colorProcessorSDK;
                liveWindowLockableSharedData.demosaicker = demosaicker;
                PolarizationProcessorSDK = polarizationProcessorSDK;
                liveWindowLockableSharedData.polarizationProcessorSDK = polarizationProcessorSDK;
                liveWindowLockableSharedData.TLCamera = tlCamera;
                InterfaceClassString = interfaceClassString;
                InterfaceSpecificBus = interfaceSpecificBus;
                this.pluginsWithParameters = pluginsWithParameters;
                tiffImageWriter_lockable = Fenrir.FenrirTiffWriterFactory.CreateTiffFileWriter();

                InitializePlugins();

                MouseWheel += teldeviaLiveWindow_MouseWheel;
                pbDisplay.MouseWheel += pbDisplay_MouseWheel; // Also intercept the mouse wheel over the picture box
                viewRect = new RectangleF(0, 0, 1, 1);
                Text = "Live Window" + (string.IsNullOrWhiteSpace(CameraName) ? string.Empty : " - " + CameraName);

                // Picks a random RGB color and then forces its luminosity to 60 through HSLColor,
                // so the tint changes from window to window while its brightness stays the same.
                // The peek, click counter, save configuration and line profile dialogs are given
                // this color too.
                wndColor = Color.FromArgb(rand.Next(256), rand.Next(256), rand.Next(256));
                wndColor = (Color)new HSLColor(wndColor) { Luminosity = 60 };
                BackColor = wndColor;

                m_peekWindow = new PixelPeekDialog(wndColor, LineProfileWindow.DataStructure.GRAY_8bit, MessageReporter)
                {
                    Owner = this,
                    TopLevel = true,
                    IsActive = false
                };
                m_peekWindow.Load += OnPeekWindowLoad;
                m_peekWindow.VisibleChanged += OnPeekWindowVisibleChanged;

                // Camera access from here on happens under the shared-data lock.
                lock (liveWindowLockableSharedData)
                {
                    // Throwing here sends control to the outer catch and ConstructorCleaner.
                    if (liveWindowLockableSharedData.TLCamera == null)
                    {
                        throw new InvalidOperationException("Cannot get a handle to the camera.");
                    }

                    // Must be assigned in the constructor because the field is readonly.
                    cachedGainIndicesRange = liveWindowLockableSharedData.TLCamera.GainRange;

                    // Events are subscribed while the lock is held, so the camera setup below
                    // completes under the same lock.
                    liveWindowLockableSharedData.TLCamera.OnImageFrameAvailable += TLCamera_OnImageFrameAvailable_runsOnWorkerThread;
                    liveWindowLockableSharedData.TLCamera.OnDiagnosticsMessage += TLCamera_OnDiagnosticsMessage;
                    // Exactly one of three layouts is chosen: Bayer gives color with R, G and B
                    // labels; MonochromePolarized gives polarized; any other sensor type falls to
                    // monochrome.
                    isColor = liveWindowLockableSharedData.TLCamera.CameraSensorType == CameraSensorType.Bayer;
                    isPolarized = liveWindowLockableSharedData.TLCamera.CameraSensorType == CameraSensorType.MonochromePolarized;
                    // Each label is given a sample string of the widest reading it is expected to
                    // show before its starting text is set.
                    SetStatusBarLabelWidth("X = 5000  Y = 5000 ", tsslMousePosition);

                    if (isColor)
                    {   // Color camera
                        // These readonly phase fields are set only in their own branch. On other
                        // sensor types colorFilterArrayPhase and polarPhase keep their default
                        // values.
                        colorFilterArrayPhase = liveWindowLockableSharedData.TLCamera.ColorFilterArrayPhase;
                        SetStatusBarLabelWidth("R = 16384 ", tsslIntensityValue1);
                        SetStatusBarLabelWidth("G = 16384 ", tsslIntensityValue2);
                        SetStatusBarLabelWidth("B = 16384 ", tsslIntensityValue3);
                        tsslIntensityValue1.Text = "R = 0";
                        tsslIntensityValue2.Text = "G = 0";
                        tsslIntensityValue3.Text = "B = 0";
                    }
                    else if (isPolarized)
                    {   // Polarized camera
                        SetStatusBarLabelWidth("Value = XXXXXX ", tsslIntensityValue1);
                        tsslIntensityValue1.Text = "Intensity = 0";
                        // Polarized and monochrome cameras show a single value, so the second and
                        // third intensity labels are hidden.
                        tsslIntensityValue2.Visible = false;
                        tsslIntensityValue3.Visible = false;
                        polarPhase = liveWindowLockableSharedData.TLCamera.PolarPhase;
                    }
                    else
                    {   // Monochrome camera
                        SetStatusBarLabelWidth("Intensity = XXXXXX ", tsslIntensityValue1);
                        tsslIntensityValue1.Text = "Intensity = 0";
                        tsslIntensityValue2.Visible = false;
                        tsslIntensityValue3.Visible = false;
                    }

                    var bitDepth = liveWindowLockableSharedData.TLCamera.BitDepth;

                    // The property name marks zero as unlimited, so each trigger keeps delivering
                    // frames with no fixed count.
                    liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 0;

                    liveWindowLockableSharedData.BitDepth = bitDepth;
                    
                    InitializeDisplayDialog();
                    // Sets the full-scale display range from the bit depth. For example, a 12-bit
                    // camera gives 2^12 - 1 = 4095, and the minimum is 0.
                    displayMaximumIntensity = Math.Pow(2, bitDepth) - 1.0;
                    displayMinimumIntensity = 0;

                    clickCounterDialog.Owner = this;
                    clickCounterDialog.TopLevel = true;
                    clickCounterDialog.BackColor = wndColor;
                    // The dialog is positioned when it loads, not here, because it has not been
                    // shown yet.
                    clickCounterDialog.Load += (sender, args) => { PositionForm(clickCounterDialog); };

                    UpdateDroppedFrames();

                    // clear out number of frames to average
                    ((liveWindowLockableSharedData.TLCamera as Thorlabs.TELDEVIA.TLCamera.TLCamera1))?.SetNumberOfFramesToAverage(1);

                    // Called after the sensor-specific label setup, so the status bar is updated
                    // with the labels already configured.
                    UpdateStatusBar();

                    InitializeSettingsDialog();
                    // A 20 ms interval gives about 50 ticks per second.
                    refreshTimer.Interval = 20;
                    refreshTimer.Tick += RefreshTimer_Tick;
                    refreshTimer.Start();

                    // The form's Load handler is attached last, after the camera fields it may
                    // depend on have been set.
                    Load += TELDEVIALiveWindow_Load;
                }

                // The snapshot and recording filter strings are passed in. The window subscribes
                // to the three path-preview events so it can keep the last preview paths of the
                // dialog.
                m_saveConfigurationWindow = new SaveConfigurationDialog(m_snapshotSaveFilter, m_recordingSaveFilter, MessageReporter)
                {
                    Owner = this,
                    BackColor = BackColor
                };

                m_saveConfigurationWindow.Load += (sender, args) => { PositionForm(m_saveConfigurationWindow); };
                m_saveConfigurationWindow.ImageSavePathPreviewChangedEvent += HandleImageSavePathPreviewChangeEvent;
                m_saveConfigurationWindow.RecordingSavePathPreviewChangedEvent += HandleRecordingSeriesSavePathPreviewChangedEvent;
                m_saveConfigurationWindow.TimedSeriesSavePathPreviewChangedEvent += HandleTimedSeriesSavePathPreviewChangedEvent;
                AcquisitionStateChangedEvent += HandleAcquisitionStateChangedEvent;
                // Clears the designer placeholder text, so these labels start out empty.
                tsslConnectionNotification.Text = string.Empty;
                tsslEEPWarning.Text = string.Empty;
                tsslAnnotationNotification.Text = string.Empty;

                // The timed-series button keeps a boolean state in its Tag, which starts as false.
                tsbTimedSeries.Tag = false;

                UpdateFrameGroup();

                InitializeHistogramDialog();

                lineProfileWindowHorizontal = new LineProfileWindow(isColor, MessageReporter)
                {
                    Text = "Horizontal Line Profile --- hold down shift key and left mouse button simultaneously to drag line profile position across the image",
                    BackColor = wndColor,
                    Owner = this,
                    TopLevel = true,
                    Visible = false
                };
                lineProfileWindowHorizontal.Load += (o, args) =>
                {
                    PositionForm((Form)o);
                };

                lineProfileWindowVertical = new LineProfileWindow(isColor, MessageReporter)
                {
                    Text = "Vertical Line Profile --- hold down shift key and left mouse button simultaneously to drag line profile position across the image",
                    BackColor = wndColor,
                    Owner = this,
                    TopLevel = true,
                    Visible = false
                };
                lineProfileWindowVertical.Load += (sender, args) => { PositionForm(lineProfileWindowVertical); };

                // A Windows Forms timer ticks through the message loop on the UI thread, so the
                // first tick after 100 ms cannot run before this constructor has returned.
                m_postFormConstructionTimer.Interval = 100;
                m_postFormConstructionTimer.Start();

                // Done with form setup. Now doing a couple of (possibly complicated) things.
                string firmwareVersionString = string.Empty;
                string cameraModel;

                // A second lock to read identity and capability values once the UI setup is done.
                lock (liveWindowLockableSharedData)
                {
                    sensorType = liveWindowLockableSharedData.TLCamera.CameraSensorType;
                    // Replaces the argument with the serial number the camera reports. Only the
                    // log message below uses this value; CameraSerialNumber keeps the argument.
                    cameraSerialNumber = liveWindowLockableSharedData.TLCamera.SerialNumber;
                    cameraModel = liveWindowLockableSharedData.TLCamera.Model;

                    // Firmware is read only for TLCamera2, and a read that throws falls back to
                    // empty. For other camera types the string stays empty in the log.
                    if (liveWindowLockableSharedData.TLCamera is Thorlabs.TELDEVIA.TLCamera.TLCamera2)
                    {   // TLCamera2 specific code
                        try
                        { // older cameras (fka Apps) will throw since they don't report firmware, so catch that
                            firmwareVersionString = Utilities.GetCSVSafeColumn_doesNotIncludeDoubleQuoteDelimiters(liveWindowLockableSharedData.TLCamera.FirmwareVersion);
                        }
                        catch
                        {
                            firmwareVersionString = string.Empty;
                        }
                    }

                    // Only cameras with cooling that cannot be adjusted get the 5-second check,
                    // which runs DispatcherTimerCheckIfCoolerUnplugged_Tick.
                    if (liveWindowLockableSharedData.TLCamera.IsCoolingSupported && !liveWindowLockableSharedData.TLCamera.IsCoolingAdjustable)
                    {   // This option means that there may be an issue with the cooler not being plugged in or the fan not operating.
                        // In such cases, we should warn the user if he's using a long exposure time for the camera, since no cooling
                        // is present and that means we can expect more noise in our images.

                        dispatcherTimerCheckIfCoolerUnpluggedOrNull = new System.Windows.Threading.DispatcherTimer()
                        {
                            Interval = TimeSpan.FromSeconds(5),
                        };
                        dispatcherTimerCheckIfCoolerUnpluggedOrNull.Tick += DispatcherTimerCheckIfCoolerUnplugged_Tick;
                        dispatcherTimerCheckIfCoolerUnpluggedOrNull.Start();
                    }
                }

                // Sized with the settings dialog's maximum frame count, so an averaging count
                // chosen in that dialog stays within this capacity.
                imageAverager = new SimpleMovingAverager(TELDEVIACameraSettingsDialog.MaxFramesToAverage);

                messageReporter.ReportMessage($"TELDEVIALiveWindow started. cameraModel='{cameraModel}', cameraSerialNumber='{cameraSerialNumber}', firmwareVersion='{firmwareVersionString}'");
            }
            catch (Exception e)
            {
                // Receives any exception from the body together with the form being built.
                ConstructorCleaner.CleanConstructor(this, e);
            }
        }
        #endregion

        #region Properties, indexes, and events
        public event AcquisitionStateChangedEventHandler AcquisitionStateChangedEvent;

        public event AutoScaleIntensityCompleteHandler AutoScaleIntensityCompleteEvent;

        public event ImageBitDepthChangedHandler ImageBitDepthChangedEvent;

        public event SoftwareWhiteBalanceChangedHandler SoftwareWhiteBalanceChangedEvent;

        public event TimedSeriesImageDataAvailableHandler TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread;

        /// <summary>
        /// Every assignment refreshes the status bar and cursor, so changes should go through this
        /// property and not the field.
        /// </summary>
        private AnnotationMode AnnotateMode
        {
            get
            {
                return annotateMode;
            }
            set
            {
                annotateMode = value;
                UpdateStatusBar();
                UpdateCursor();
            }
        }

        public bool IsCameraConnected { get; set; } = true;

        private bool IsDraggingLineProfile { get; set; }

        /// <summary>
        /// Like AnnotateMode, setting this updates the status bar and cursor right away.
        /// </summary>
        private bool IsDraggingROI
        {
            get
            {
                return isDraggingROI;
            }
            set
            {
                isDraggingROI = value;
                UpdateStatusBar();
                UpdateCursor();
            }
        }

        /// <summary>
        /// Clearing the dialog reference is allowed only after refreshTimer has been released;
        /// Verify.IsNull checks for that first.
        /// </summary>
        private TELDEVIACameraSettingsDialog TELDEVIACameraSettingsDialog {
            get
            {
                return teldeviaCameraSettingsDialog1;
            }
            set
            {
                if(value == null)
                {
                    Verify.IsNull(refreshTimer, nameof(refreshTimer));
                }
                teldeviaCameraSettingsDialog1 = value;
            }
        }

        #region IPluginHost_v1 members

        /// <summary>
        ///     Get the (moniker) name of this host
        /// </summary>
        /// <returns>
        ///     The (moniker) name of this host
        /// </returns>
        public string HostName()
        {
            return CameraName;
        }

        /// <summary>
        ///     Get the type of this plugin host
        /// </summary>
        /// <returns>
        ///     The type of this plugin host
        /// </returns>
        public PluginHostType HostType()
        {
            return PluginHostType.LiveWindow;
        }

        #endregion

        #region ILiveWindow members

        /// <summary>
        /// Always -1 for this window type.
        /// </summary>
        public int IDSIndexOrNegativeOne { get { return -1; } }
        public String InterfaceClassString { get; }

        public String InterfaceSpecificBus { get; }

        public IColorProcessorSDK ColorProcessorSDK { get; }

        public IMessageReporter MessageReporter { get; }

        public IPolarizationProcessorSDK PolarizationProcessorSDK { get; }

        /// <summary>
        /// Set once in the constructor; the setter is private.
        /// </summary>
        public string CameraName { get; private set; }
        public string CameraSerialNumber { get; }

        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Steps run in order: listeners learn that acquisition stopped, the record button is
        /// reset, the camera is disarmed, the button is unchecked, and four buttons are re-enabled.
        /// Because Checked is set to false before the re-enable steps read it, each of those
        /// buttons ends up enabled. UpdateGUI_noThrow runs directly, not through the cleaner.
        /// </summary>
        private void AbortRecording()
        {
            MessageReporter.ReportMessage("AbortRecording called.");
            using (var cleaner = new Cleaner())
            {
                cleaner.Clean(() => AcquisitionStateChangedEvent?.Invoke(false, false));
                cleaner.Clean(() => tsbCreateMovie.Text = "Start Recording");
                cleaner.Clean(() => tsbCreateMovie.Image = Properties.Resources.Save_rec_32);
                cleaner.Clean(() => liveWindowLockableSharedData.TLCamera.Disarm());
                cleaner.Clean(() => tsbCreateMovie.Checked = false);
                cleaner.Clean(() => tsbQuickSaveSetup.Enabled = !tsbCreateMovie.Checked);
                cleaner.Clean(() => tsbTimedSeries.Enabled = !tsbCreateMovie.Checked);
                cleaner.Clean(() => tsbLiveCapture.Enabled = !tsbCreateMovie.Checked);
                cleaner.Clean(() => tsbSnapshot.Enabled = !tsbCreateMovie.Checked);
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Add images to capture to a TIF file on a background thread, if running.
        /// </summary>
        /// <param name="seriesImageInfo">
        /// The image information for the image to add to the TIF capture
        /// </param>
        /// <param name="imageWritingCameraInfo">
        /// The camera information for the image to add to the TIF capture
        /// </param>
        /// <returns>
        /// True if the image was accepted for saving, false otherwise.
        /// </returns>
        public bool AddSeriesImageForSave_runsOnWorkerThread(ImageInformation seriesImageInfo, ImageWritingCameraParameters imageWritingCameraInfo)
        {
            // Any exception is reported through MessageReporter and turns into a false result for
            // the caller.
            try
            {
                // Takes the writer lock, so this write cannot overlap with other code that locks
                // the same writer.
                lock (tiffImageWriter_lockable)
                {
                    // A null recording path means no capture is running, so the image is turned
                    // down before any configuration is built.
                    if (m_recordingFilePath == null)
                    {   // We know we're not running a capture so return quickly
                        return false;
                    }

                    var configuration = PrepareTiffImageWriteConfiguration(m_recordingFilePath, seriesImageInfo, m_tifCompressionAlg, m_tiffRecordingBitDepth, imageWritingCameraInfo);
                    // Because && short-circuits, AddWrite is called only while a multipage TIFF
                    // save is active; otherwise the result is false and nothing is written.
                    var successfullyWrote = isSavingMultipageTiff_volatile && tiffImageWriter_lockable.AddWrite(configuration, MessageReporter);

                    if (isDiagnosticsModeEnabled & successfullyWrote)
                    {
                        // Frame bytes divided by seconds since the last write. For example, 1920 x
                        // 1080 x 1 channel x (16 / 8) = 4,147,200 bytes, and 99 ms of elapsed time
                        // gives (99 + 1) / 1000 = 0.1 s, so the rate is 41,472,000 B/s. The +1
                        // keeps the divisor above zero when no time has passed.
                        var bytesPerSecond = (configuration.Width * configuration.Height * configuration.ChannelCount * (configuration.BitsPerChannel / 8)) / ((diagnosticsWriteSpeedStopwatch.ElapsedMilliseconds + 1) / 1000.0);
                        diagnosticsWriteSpeedAveragingQueue_BytesPerSecond.PushItem(bytesPerSecond);
                        // Restarting here makes the next sample cover only the gap between two
                        // successful writes.
                        diagnosticsWriteSpeedStopwatch.Restart();
                    }

                    return successfullyWrote;
                }
            }
            catch (Exception e)
            {
                MessageReporter.ReportMessage(e.Message, e.ToString(), MessageTypeHint.ExceptionCaught);
                return false;
            }
        }

        /// <summary>
        ///     Shows the last save location and a save notification in the status bar
        /// </summary>
        /// <param name="saveNotificationHeader">Header text for the save notification</param>
        /// <param name="finalSavePath">Path the data was saved to</param>
        /// <param name="warnAboutAnnotations">True if the saved data includes annotations</param>
        private void AnnounceSaveInformation(string saveNotificationHeader, string finalSavePath, bool warnAboutAnnotations)
        {
            // All control updates are collected in one delegate so they can run on the UI thread
            // whatever thread called this method.
            Action announce = () =>
            {
                tsslLastSavedPath.Text = "Last Save: " + PathTools.CreateTwoLineSavePath(saveNotificationHeader, finalSavePath);

                if (warnAboutAnnotations)
                {
                    // Starts with a newline, and adds a second one while the EEP warning is
                    // visible, so the label text is pushed down further in that case.
                    tsslAnnotationNotification.Text = $"{Environment.NewLine}{(tsslEEPWarning.Visible ? Environment.NewLine : string.Empty)}Processing includes annotations";
                }

                tsslConnectionNotification.BackColor = Color.Lime;
                tsslConnectionNotification.Text = "SAVE SUCCEEDED!";
                tsslConnectionNotification.ToolTipText = tsslLastSavedPath.Text;

                // Stopping before starting resets the 2000 ms interval, so a second save during
                // the flash starts the full wait again.
                m_timerSaveNotificationFlash.Stop();
                m_timerSaveNotificationFlash.Start();
            };

            // From a worker thread the update is queued with BeginInvoke, and the method returns
            // without waiting for it to run.
            if (InvokeRequired)
            {
                BeginInvoke(announce);
                return;
            }

            announce();
        }
        #endregion
    }
}
