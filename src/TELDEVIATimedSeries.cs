using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SharpAvi.Codecs;
using SharpAvi.Output;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Arm and capture a time dependent series of images from a camera
    /// </summary>
    public sealed class TELDEVIATimedSeries : Form
    {
        /// <summary>
        /// Delegate for reporting the number of frames to cache for the next time series.
        /// </summary>
        /// <param name="timedSeriesFrameCount">The number of frames to cache.</param>
        public delegate void CacheTimedSeriesFrameCountHandler(uint timedSeriesFrameCount);
        /// <summary>
        /// Delegate for reporting the amount of time to delay between images of the next time series.
        /// </summary>
        /// <param name="timeDelay">The amount of time to delay in milliseconds.</param>
        public delegate void CacheTimedSeriesTimeDelayHandler(uint timeDelay);
        /// <summary>
        /// Delegate for reporting a request to launch the save configuration tool.
        /// </summary>
        public delegate void RequestLaunchSaveConfigurationToolHandler();

        #region Fields
        /// <summary>
        /// The image writer to write tif images.
        /// </summary>
        private readonly IImageWriter m_tiffImageWriter;

        /// <summary>
        /// This timer used to control the frame rate.
        /// </summary>
        private readonly Timer timerSeries = new Timer();

        /// <summary>
        /// The date time last time a frame was requested
        /// </summary>
        private DateTime dateTimeLastSWTrigger;

        /// <summary>
        /// Exposure time set in camera when the Time Series Started
        /// </summary>
        private int m_exposureTimeAtStartOfTimeSeries;

        /// <summary>
        /// The image compression algorithm to use while saving time series images to .tif. Will use the value from the Save Configurator.
        /// </summary>
        private IMAGE_COMPRESSION_ALG m_imageCompressionAlg;

        /// <summary>
        /// The previous frames per trigger count. This is stored such that it can be set to this value
        /// when this Time Series completes.
        /// </summary>
        private uint m_previousFramesPerTriggerCount;
        
        /// <summary>
        /// The bitdepth to record at. Default is 16 bits for unprocessed images and 32 bits for processed images. This value will not be used for .avi images.
        /// </summary>
        private short m_tiffRecordingBitdepth = 16;

        /// <summary>
        /// Counts how many images have been received during a running time series.
        /// </summary>
        private int m_receivedImages;

        /// <summary>
        /// The degrees that the image to save will be rotated, a multiple of 90.
        /// </summary>
        private int m_rotationDegrees;

        /// <summary>
        /// The file path of the image series file (.tif file or folder of .tif files, or a .avi file) that is currently being saved.
        /// </summary>
        private string m_timedSeriesRecordingFilePath = string.Empty;

        /// <summary>
        /// If true, then a software trigger was issued and the timedSeries is waiting for its image.
        /// </summary>
        private bool m_waitingForFrame;

        private IAviVideoStream mPegStream;
        private AviWriter mPegWriter;
        #endregion

        /// <summary>
        /// Specifies whether the camera is connected or not.
        /// </summary>
        public bool IsCameraConnected { get; set; } = true;

        /// <summary>
        /// Initializes a timed series window.
        /// </summary>
        /// <param name="lockableSharedData">Lockable object shared among all plugin windows that can be used to lock access to shared resources.</param>
        /// <param name="windowColor">The background color of the window.</param>
        /// <param name="messageReporter">A delegate used to report messages and errors.</param>
        public TELDEVIATimedSeries(TELDEVIALiveWindowLockableSharedData lockableSharedData, Color windowColor, IMessageReporter messageReporter)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Verify input
            Verify.IsNotNull(lockableSharedData, nameof(lockableSharedData));
            Verify.IsNotNull(messageReporter, nameof(messageReporter));

            // Assign needed member variables
            MessageReporter = messageReporter;
            m_tiffImageWriter = TiffWriterFactory.CreateTiffFileWriter();
            LockableSharedData = lockableSharedData;
            BackColor = windowColor;
        }

        /// <summary>
        /// Initializes a timed series window with defaults.
        /// </summary>
        /// <param name="lockableSharedData">Lockable object shared among all plugin windows that can be used to lock access to shared resources.</param>
        /// <param name="windowColor">The background color of the window.</param>
        /// <param name="defaultFrameCount">The default number of frames to capture.</param>
        /// <param name="defaultTimeDelay">The default time delay between frames.</param>
        /// <param name="savePathPreview">Preview of the where files in this timed series will be saved.</param>
        /// <param name="messageReporter">A delegate used to report messages and errors.</param>
        public TELDEVIATimedSeries(TELDEVIALiveWindowLockableSharedData lockableSharedData, Color windowColor, uint defaultFrameCount, uint defaultTimeDelay, string savePathPreview, IMessageReporter messageReporter)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Verify input
            Verify.IsNotNull(lockableSharedData, nameof(lockableSharedData));
            Verify.IsNotNull(savePathPreview, nameof(savePathPreview));
            Verify.IsNotNull(messageReporter, nameof(messageReporter));

            // Dynamically Link
            MessageReporter = messageReporter;
            m_tiffImageWriter = TiffWriterFactory.CreateTiffFileWriter();

            // Setup the window
            InitializeSupport(lockableSharedData, windowColor, defaultFrameCount, defaultTimeDelay, savePathPreview);
        }

        /// <summary>
        /// Gets the lockable shared data.
        /// </summary>
        /// <value>
        /// The lockable shared data. 
        /// </value>
        public TELDEVIALiveWindowLockableSharedData LockableSharedData { get; private set; }

        /// <summary>
        /// Gets the message reporter. Messages to show to the user are placed in this object and shown when the View is next updated.
        /// </summary>
        /// <value>
        /// The message reporter.
        /// </value>
        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// Gets the save file path, which shows where the time series will be saved when it is done.
        /// </summary>
        /// <value>
        /// The save file path.
        /// </value>
        internal string SaveFilePath => m_timedSeriesRecordingFilePath;

        /// <summary>
        /// Event invoked to cache the frame count selected for the time series.
        /// </summary>
        /// <remarks>
        /// This event is raised when the value of the NumImagesInTimedSeries field changes.
        /// </remarks>
        public event CacheTimedSeriesFrameCountHandler CacheTimedSeriesFrameCountEvent;

        /// <summary>
        /// Event invoked to cache the time delay in milliseconds selected for the time series.
        /// </summary>
        /// <remarks>
        /// This event is raised when the value of the TimeDelaySec field changes.
        /// </remarks>
        public event CacheTimedSeriesTimeDelayHandler CacheTimedSeriesTimeDelayEvent;

        /// <summary>
        /// Occurs when  <param name="acquiringImages"/> and <param name="isSettingsDialogDisabled"/> is changed. 
        /// May be called from a worker thread; the work is marshalled to the UI thread.
        /// </summary>
        public void HandleAcquisitionStateChangedEvent(bool acquiringImages, bool isSettingsDialogDisabled)
        {
            // Only the end of acquisition is acted on. The start of acquisition needs no change
            // here.
            if (!acquiringImages)
            {
                // This may be raised on a worker thread, so the work is queued to the UI thread
                // that owns the controls.
                this.BeginInvoke((Action)(() =>
                {
                    // Clean up time series resources
                    try
                    {
                        // A disabled Start button means a series is running, so only then does the
                        // series need stopping.
                        if (!btnStart.Enabled)
                        {
                            StopTimeSeries__can_run_on_worker_thread();
                        }
                    }
                    catch (Exception exception)
                    {
                        MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                    }

                    // Ensure the window doesn't malfunction
                    try
                    {
                        btnStart.Enabled = true;
                        btnStop.Enabled = false;
                        nudNumImages.Enabled = true;
                        nudTimeDelay.Enabled = true;
                        ActiveControl = btnStart;
                    }
                    catch (Exception exception)
                    {
                        MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                    }
                }));
            }
        }

        /// <summary>
        /// Occurs when the preview of the save path has changed.
        /// </summary>
        public void HandleSavePathPreviewChangedEvent(string previewFilePath)
        {
            // The same prefix is used for the preview and for the live recording path shown during
            // a series.
            tbPathPreview.Text = "Save Path Preview: " + previewFilePath;
        }

        /// <summary>
        /// Occurs when image data becomes available.
        /// </summary>
        /// <param name="imageInfoForTif">Image information including the RawImageData that is to be recorded into the timed series tif (must be specified if recording to tif)</param>
        /// <param name="bytesForAVI">Singular image rendered for AVI (must be specified if recording to AVI)</param>
        /// <param name="imageWritingCameraParameters">Camera parameters needed for writing the image into the timed series</param>
        /// <remarks>For thread safety, this should only be invoked via this view's Form.Invoke() or Form.BeginInvoke() methods
        /// since this method directly manipulates UI elements.  Invoking via Form.Invoke() and BeginInvoke()  ensures that the underlying UI elements will only be manipulated
        /// on the same thread used to create this view.
        /// </remarks>
        public void HandleTimedSeriesImageDataAvailableEvent_RunsOnWorkerThread(
            ImageInformation imageInfoForTif,
            byte[] bytesForAVI,
            ImageWritingCameraParameters imageWritingCameraParameters)
        {
            // Issue the next frame request or stop
            try
            {
                // If recording is active, process the frame. Otherwise, ignore.
                if (!string.IsNullOrEmpty(m_timedSeriesRecordingFilePath))
                {
                    // Check if we have exceeded the requested number of frames. If so, stop. Otherwise, request the
                    // next frame.
                    if (Convert.ToDecimal(++m_receivedImages) >= nudNumImages.Value)
                    {
                        // Stop the time series
                        StopTimeSeries__can_run_on_worker_thread();

                        // Stop updating the UI
                        this.BeginInvoke((Action)Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series);
                        // Returning here keeps the frame that hit the count out of the file,
                        // because the stop above has already closed the writers.
                        return;
                    }
                    // Clearing the flag before the write lets the next timer tick issue a trigger
                    // on schedule, even while this frame is still being saved.
                    m_waitingForFrame = false;

                    // Save the image differently depending on what kind of file the image series is being saved to
                    if (m_timedSeriesRecordingFilePath.Contains(".tif"))
                    {
                        if (imageInfoForTif == null)
                        {
                            throw new ArgumentException(
                                "The image data needed to write a tif was not provided for this timed series.");
                        }
                        if (imageInfoForTif.RawImageData == null)
                        {
                            throw new ArgumentException(
                                "The image data needed to write a tif was not provided for this timed series.");
                        }

                        // Apply captured data to image write configuration
                        var imageWriteConfiguration = PrepareTifImageWriteConfiguration(m_timedSeriesRecordingFilePath,
                            imageInfoForTif, m_imageCompressionAlg, m_tiffRecordingBitdepth, imageWritingCameraParameters);

                        // A failed write is reported, but the series continues with the next
                        // frame.
                        if (!m_tiffImageWriter.AddWrite(imageWriteConfiguration, MessageReporter))
                        {
                            MessageReporter.ReportMessage("Unable to write image to timed series recording.", null, MessageTypeHint.Fatal);
                        }
                    }
                    else if (m_timedSeriesRecordingFilePath.Contains(".avi"))
                    {
                        if (bytesForAVI == null)
                        {
                            throw new ArgumentException(
                                "The image data needed to write an AVI was not provided for this timed series.");
                        }

                        // Every frame is marked as a key frame, since each Motion-JPEG frame is
                        // encoded on its own.
                        mPegStream.WriteFrame(true, bytesForAVI, 0, bytesForAVI.Length);
                    }
                    else
                    {
                        // Only .tif and .avi paths are handled. Any other path is reported through
                        // the catch below.
                        throw new InvalidOperationException(
                            "Attempted to add image to timed series using an unsupported recording format.");
                    }
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
            }
        }

        /// <summary>
        /// Occurs when the user has requested to launch the save configurator tool.
        /// </summary>
        public event RequestLaunchSaveConfigurationToolHandler RequestLaunchSaveConfigurationToolEvent;

        /// <summary>
        /// Records a time series.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bnStart_Click(object sender, EventArgs e)
        {
            void StartRecordingViaMotionJPEG(string filePath)
            {
                // At one frame per second, each saved frame plays for one second whatever delay
                // was used to capture it.
                mPegWriter = new AviWriter(filePath)
                {
                    FramesPerSecond = 1,
                    EmitIndex1 = true
                };
                // Swap the frame dimensions when the saved image is rotated by 90 degrees
                ROIAndBin roiAndBin = LockableSharedData.TLCamera.ROIAndBin;
                // At 90 or -90 degrees the saved image is rotated, so width and height swap. For
                // example, a 1920x1080 ROI with 2x2 binning gives frames that are 540 wide and 960
                // high.
                var height = m_rotationDegrees != 90 && m_rotationDegrees != -90 ? (int)roiAndBin.ROIHeight_pixels / (int)roiAndBin.BinY : (int)roiAndBin.ROIWidth_pixels / (int)roiAndBin.BinX;
                var width = m_rotationDegrees != 90 && m_rotationDegrees != -90 ? (int)roiAndBin.ROIWidth_pixels / (int)roiAndBin.BinX : (int)roiAndBin.ROIHeight_pixels / (int)roiAndBin.BinY;

                // Add the stream to the writer.
                var encoder = new SingleThreadedVideoEncoderWrapper(() => new MotionJpegVideoEncoderWpf(width, height, 70));
                // Passing true gives the stream ownership of the encoder, so it is released along
                // with the writer.
                mPegStream = mPegWriter.AddEncodingVideoStream(encoder, true, width, height);
            }

            // Setup the timer and start recording the time series
            try
            {
                // The shared lock serializes camera access with the other plugin windows for the
                // whole start sequence.
                lock (LockableSharedData)
                {
                    // The owner must be a TELDEVIALiveWindow, or this cast throws and the catch
                    // below unwinds the start.
                    TELDEVIALiveWindow owner = (TELDEVIALiveWindow)Owner;

                    //reset the timed series arrays that hold which frames were successfully passed through OnImageAvailable to reset the percentage of dropped frames
                    owner.ResetArraysForDroppedFramesPercentageCalculation();

                    // Retrieve save directory and see if we will start a recording
                    if (owner.SetTimedSeriesRecordingInformation(true, out m_timedSeriesRecordingFilePath,
                        out m_imageCompressionAlg, out m_tiffRecordingBitdepth, out m_rotationDegrees))
                    {
                        // If a time series was started, then enable the timer
                        timerSeries.Start();
                        // This must run after the timer has started, because it reads
                        // timerSeries.Enabled to decide whether the controls show the running
                        // state.
                        Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();

                        // Configure the camera to deliver one frame per software trigger
                        m_previousFramesPerTriggerCount = 0;
                        m_exposureTimeAtStartOfTimeSeries = 0;
                        // The previous frames-per-trigger value is saved before being forced to 1,
                        // and it is restored when the series stops.
                        m_previousFramesPerTriggerCount = LockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited;
                        LockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 1;

                        uint exposureTime = LockableSharedData.TLCamera.ExposureTime_us;
                        // The exposure is captured once and drives the overdue limit in
                        // timerSeries_Tick. An exposure above int.MaxValue µs throws here and is
                        // handled by the catch below.
                        m_exposureTimeAtStartOfTimeSeries = Convert.ToInt32(exposureTime);

                        // Set the timer interval from the requested time delay
                        UpdateTimerInterval(false);

                        // The handler is attached on every start and detached in
                        // StopTimeSeries__can_run_on_worker_thread, so each start needs a matching
                        // stop or ticks would fire once per extra handler. The timer is already
                        // running, but its ticks are handled on this UI thread, so none can be
                        // handled before this click handler returns.
                        timerSeries.Tick += timerSeries_Tick;

                        // Arm the camera
                        LockableSharedData.TLCamera.Arm();

                        // If the file path specifies a known format, initialize, depending on the chosen format
                        String fileExtension = Path.GetExtension(m_timedSeriesRecordingFilePath);
                        // Path.GetExtension returns an empty string, not null, for a path with no
                        // extension, so such a path reaches the unsupported-format report.
                        Verify.IsNotNull(fileExtension, nameof(fileExtension));

                        //if .tif, no further setup is needed; if .avi, begin recording images into the .avi
                        if (!fileExtension.Contains(".tif"))
                        {
                            if (fileExtension.Contains(".avi"))
                            {
                                StartRecordingViaMotionJPEG(m_timedSeriesRecordingFilePath);
                            }
                            else
                            {
                                MessageReporter.ReportMessage("Attempted to save recording in unsupported format.", "Ensure the plugin or quick save configurator is aware of the image save formats that are supported.", MessageTypeHint.Fatal);   
                            }
                        }

                        //immediately show path of file to save which will remain until timed series completes or is stopped
                        HandleSavePathPreviewChangedEvent(m_timedSeriesRecordingFilePath);

                        // Start the time series
                        m_receivedImages = -1;
                        // The first trigger is issued at once rather than after a full delay.
                        // Later triggers come from timerSeries_Tick.
                        SnapImage();
                    }
                    else
                    {
                        // When the owner declines to start a recording, the controls are refreshed
                        // back to the idle state.
                        Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                // Stopping and refreshing the controls are in separate try blocks, so a failure in
                // one still lets the other run.
                try
                {
                    StopTimeSeries__can_run_on_worker_thread();
                }
                catch (Exception exception2)
                {
                    MessageReporter.ReportMessage(exception2.Message, exception2.ToString(), MessageTypeHint.Fatal);
                }

                try
                {
                    Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();
                }
                catch (Exception exception3)
                {
                    MessageReporter.ReportMessage(exception3.Message, exception3.ToString(), MessageTypeHint.Fatal);
                }
            }
        }

        /// <summary>
        /// Stop the time series acquisition.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bnStop_Click(object sender, EventArgs e)
        {
            try
            {
                StopTimeSeries__can_run_on_worker_thread();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
            }

            // The controls are refreshed even if stopping threw, so the window returns to the idle
            // state.
            try
            {
                Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
            }
        }

        /// <summary>
        /// Reports the button click to the parent.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnLaunchSaveConfigurator_Click(object sender, EventArgs e)
        {
            RequestLaunchSaveConfigurationToolEvent?.Invoke();
        }

        /// <summary>
        /// Initializes the support.
        /// </summary>
        /// <param name="lockableSharedData">Lockable object shared among all plugin windows that can be used to lock access to shared resources.</param>
        /// <param name="WndColor">The window color.</param>
        /// <param name="defaultFrameCount">The default frame count.</param>
        /// <param name="defaultTimeDelay">The default time delay.</param>
        /// <param name="savePathPreview">Preview of the where files in this timed series will be saved.</param>
        private void InitializeSupport(TELDEVIALiveWindowLockableSharedData lockableSharedData, Color WndColor, uint defaultFrameCount, uint defaultTimeDelay, string savePathPreview)
        {
            // Initialize fields to a known state
            LockableSharedData = lockableSharedData;
            BackColor = WndColor;
            nudNumImages.Value = defaultFrameCount;
            nudTimeDelay.Value = defaultTimeDelay;

            // Register for event when this window's visibility changes
            VisibleChanged += (sender, args) =>
            {
                try
                {
                    // The host window is disabled while this dialog is visible and enabled again
                    // when it is hidden.
                    PluginEvents.Plugin_EnableHost((IPluginHost_v1)Owner, !Visible);
                }
                catch (Exception exception)
                {
                    MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                }
            };

            //set initial text of the save file path
            HandleSavePathPreviewChangedEvent(savePathPreview);
        }

        /// <summary>
        /// Handles the ValueChanged event of the nudNumImages control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void nudNumImages_ValueChanged(object sender, EventArgs e)
        {
            // The control's minimum is 2 and its default precision is whole numbers, so this cast
            // to uint never sees a negative or fractional value.
            CacheTimedSeriesFrameCountEvent?.Invoke((uint)nudNumImages.Value);
        }

        /// <summary>
        /// Handles the ValueChanged event of the nudTimeDelay control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void nudTimeDelay_ValueChanged(object sender, EventArgs e)
        {
            // The control's minimum is 1, so this cast to uint never sees a negative value.
            CacheTimedSeriesTimeDelayEvent?.Invoke((uint)nudTimeDelay.Value);
        }

        /// <summary>
        /// Generates an image write configuration for writing an image to disk. The configuration is then used with the image writer to save a given image.
        /// </summary>
        /// <param name="filePath">The file path and name to write the image to.</param>
        /// <param name="seriesImageInfo">The information about the image the configuration is being generated for.</param>
        /// <param name="tiffCompressionMethod">The compression method for tiffs.</param>
        /// <param name="bitDepth">The bit depth to write at, used by tiffs.</param>
        /// <param name="imageWritingCameraSettingsCache">The camera parameters needed by the image writer to write the image.</param>
        /// <returns>The write configuration used by the image writer.</returns>
        private ImageWriteConfiguration PrepareTifImageWriteConfiguration(string filePath, ImageInformation seriesImageInfo, IMAGE_COMPRESSION_ALG tiffCompressionMethod, short bitDepth, ImageWritingCameraParameters imageWritingCameraSettingsCache)
        {
            return ThorCamUtilities.GenerateImageWriteConfiguration(filePath, seriesImageInfo, imageWritingCameraSettingsCache, tiffCompressionMethod, bitDepth);
        }

        // sets that images are being taken, takes the next image, and records its date to keep track of when to fire snapImage in the event it errors
        private void SnapImage()
        {
            // The flag is set before the trigger, so a frame that arrives quickly clears it
            // afterwards instead of having it set again behind it.
            m_waitingForFrame = true;
            lock (LockableSharedData)
            {
                DateTime currDateTime = DateTime.Now;
                // This timestamp is what the overdue test in timerSeries_Tick measures from.
                dateTimeLastSWTrigger = currDateTime;
                LockableSharedData.TLCamera.IssueSoftwareTrigger();
            }
        }

        /// <summary>
        /// Stops the Time Series acquisition, closes its associated resources, and restores the camera to its original recording state.
        /// </summary>
        private void StopTimeSeries__can_run_on_worker_thread()
        {
            lock (LockableSharedData)
            {
                TELDEVIALiveWindow owner = (TELDEVIALiveWindow)Owner;

                //if .tif, close file writer; if .avi, close writer
                if (m_timedSeriesRecordingFilePath.Contains(".tif"))
                {
                    m_tiffImageWriter.StopWrite(MessageReporter);
                }
                else if (m_timedSeriesRecordingFilePath.Contains(".avi"))
                {
                    mPegWriter.Close();
                }
                // Passing false tells the owner the recording has ended. The path, compression,
                // bit depth and rotation are all reassigned here.
                owner.SetTimedSeriesRecordingInformation(false, out m_timedSeriesRecordingFilePath,
                    out m_imageCompressionAlg, out m_tiffRecordingBitdepth, out m_rotationDegrees);

                // Clean up the time series timer
                timerSeries.Tick -= timerSeries_Tick;

                // The camera is disarmed and its frames-per-trigger restored only while it is
                // connected.
                if (IsCameraConnected)
                {
                    // Disarm the TL Camera
                    LockableSharedData.TLCamera.Disarm();
                    LockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = m_previousFramesPerTriggerCount;
                }

                // Cleanup member variables
                timerSeries.Stop();
                // The counters return to their start values so a later start begins clean.
                m_receivedImages = -1;
                m_waitingForFrame = false;
            }
        }

        /// <summary>
        /// Handles the Tick event of the timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void timerSeries_Tick(object sender, EventArgs e)
        {
            try
            {
                //once snap time has elapsed, check to see if the last frame came in
                DateTime currDateTime = DateTime.Now;
                // A new trigger is issued when the last frame has arrived, or when it is overdue
                // by the exposure plus three seconds. For example, an exposure of 500000 µs gives
                // a limit of 0.5 + 3 = 3.5 s after the last trigger, so a lost frame cannot stall
                // the series.
                if (m_waitingForFrame == false || currDateTime.Subtract(dateTimeLastSWTrigger).TotalSeconds > (m_exposureTimeAtStartOfTimeSeries / 1e6) + 3)
                {
                    m_waitingForFrame = false;

                    SnapImage();
                    UpdateTimerInterval(false);
                }
                else
                {
                    // While a frame is outstanding the timer polls every 20 ms, so the next
                    // trigger follows the late frame closely instead of a whole delay later.
                    UpdateTimerInterval(true);  // the frame has not come in yet, so check again shortly
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                try
                {
                    StopTimeSeries__can_run_on_worker_thread();
                }
                catch (Exception exception2)
                {
                    MessageReporter.ReportMessage(exception2.Message, exception2.ToString(), MessageTypeHint.Fatal);
                }

                try
                {
                    Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();
                }
                catch (Exception exception3)
                {
                    MessageReporter.ReportMessage(exception3.Message, exception3.ToString(), MessageTypeHint.Fatal);
                }
            }
        }

        /// <summary>
        /// Hides the window when closing
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void TELDEVIATimedSeries_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clean up
            try
            {
                StopTimeSeries__can_run_on_worker_thread();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
            }
            if (IsCameraConnected)
            {
                try
                {
                    Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();
                }
                catch (Exception exception)
                {
                    MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                }
            }

            // Enable the host
            try
            {
                PluginEvents.Plugin_EnableHost((IPluginHost_v1)Owner, true);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
            }
            // Closing is cancelled and the form is hidden, so the same instance is reused. The
            // host is re-enabled above because hiding is the only exit.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            Hide();
        }

        /// <summary>
        /// Handles the Load event of the TELDEVIATimedSeries control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TELDEVIATimedSeries_Load(object sender, EventArgs e)
        {
            try
            {
                lock (LockableSharedData)
                {
                    // The camera is disarmed when the dialog loads. The series arms it again on
                    // Start.
                    LockableSharedData.TLCamera.Disarm();
                }
                PluginEvents.Plugin_EnableHost((IPluginHost_v1)Owner, false);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Fatal);
                try
                {
                    StopTimeSeries__can_run_on_worker_thread();
                }
                catch (Exception exception2)
                {
                    MessageReporter.ReportMessage(exception2.Message, exception2.ToString(), MessageTypeHint.Fatal);
                }

                try
                {
                    Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series();
                }
                catch (Exception exception3)
                {
                    MessageReporter.ReportMessage(exception3.Message, exception3.ToString(), MessageTypeHint.Fatal);
                }
            }
        }

        /// <summary>
        /// Updates the controls on main thread.
        /// </summary>
        private void Update_Controls__calls_back_to_the_parent_window_and_sets_camera_params_if_time_series()
        {
            // A running timer is the sole sign of a running series, both here and in the owner.
            if (timerSeries.Enabled)
            {
                btnStart.Enabled = false;
                btnStop.Enabled = true;
                nudNumImages.Enabled = false;
                nudTimeDelay.Enabled = false;
                ActiveControl = btnStop;
                TELDEVIALiveWindow liveWindow = (TELDEVIALiveWindow)Owner;
                liveWindow.UpdateSettingsRunningStateForTimedSeries(true);
            }
            else
            {
                btnStart.Enabled = true;
                btnStop.Enabled = false;
                nudNumImages.Enabled = true;
                nudTimeDelay.Enabled = true;
                ActiveControl = btnStart;
                TELDEVIALiveWindow liveWindow = (TELDEVIALiveWindow)Owner;
                liveWindow.UpdateSettingsRunningStateForTimedSeries(false);
            }
        }

        /// <summary>
        /// Updates time interval of Timed Series based on the time delay parameter.
        /// </summary>
        /// <param name="isFrameOverdue">if the last frame has not come in yet, a short interval is used
        /// so that the timer checks again soon</param>
        private void UpdateTimerInterval(bool isFrameOverdue)
        {
            // The delay is in seconds and the interval is in milliseconds. The control's range of
            // 1 to 1000000 s gives 1000 to 1000000000 ms, which fits in an int.
            timerSeries.Interval = isFrameOverdue ? 20 : Convert.ToInt32(1000 * nudTimeDelay.Value);
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new System.Windows.Forms.Panel();
            this.btnLaunchSaveConfigurator = new System.Windows.Forms.Button();
            this.lblNumberOfImages = new System.Windows.Forms.Label();
            this.tbPathPreview = new System.Windows.Forms.TextBox();
            this.lblTimeDelay = new System.Windows.Forms.Label();
            this.nudTimeDelay = new System.Windows.Forms.NumericUpDown();
            this.nudNumImages = new System.Windows.Forms.NumericUpDown();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumImages)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.btnLaunchSaveConfigurator);
            this.panelMain.Controls.Add(this.lblNumberOfImages);
            this.panelMain.Controls.Add(this.tbPathPreview);
            this.panelMain.Controls.Add(this.lblTimeDelay);
            this.panelMain.Controls.Add(this.nudTimeDelay);
            this.panelMain.Controls.Add(this.nudNumImages);
            this.panelMain.Controls.Add(this.btnStop);
            this.panelMain.Controls.Add(this.btnStart);
            this.panelMain.Location = new System.Drawing.Point(12, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(235, 213);
            this.panelMain.TabIndex = 1;
            // 
            // btnLaunchSaveConfigurator
            // 
            this.btnLaunchSaveConfigurator.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnLaunchSaveConfigurator.BackgroundImage = Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Save_Settings_32;
            this.btnLaunchSaveConfigurator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnLaunchSaveConfigurator.Location = new System.Drawing.Point(163, 133);
            this.btnLaunchSaveConfigurator.Name = "btnLaunchSaveConfigurator";
            this.btnLaunchSaveConfigurator.Size = new System.Drawing.Size(40, 40);
            this.btnLaunchSaveConfigurator.TabIndex = 6;
            this.btnLaunchSaveConfigurator.UseVisualStyleBackColor = false;
            this.btnLaunchSaveConfigurator.Click += new System.EventHandler(this.btnLaunchSaveConfigurator_Click);
            // 
            // lblNumberOfImages
            // 
            this.lblNumberOfImages.AutoSize = true;
            this.lblNumberOfImages.Location = new System.Drawing.Point(10, 12);
            this.lblNumberOfImages.Name = "lblNumberOfImages";
            this.lblNumberOfImages.Size = new System.Drawing.Size(93, 13);
            this.lblNumberOfImages.TabIndex = 5;
            this.lblNumberOfImages.Text = "Number of Images";
            // 
            // tbPathPreview
            // 
            this.tbPathPreview.BackColor = System.Drawing.SystemColors.Control;
            this.tbPathPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbPathPreview.Location = new System.Drawing.Point(12, 105);
            this.tbPathPreview.Multiline = true;
            this.tbPathPreview.Name = "tbPathPreview";
            this.tbPathPreview.ReadOnly = true;
            this.tbPathPreview.Size = new System.Drawing.Size(133, 95);
            this.tbPathPreview.TabIndex = 2;
            this.tbPathPreview.Text = "Save path preview goes here.";
            // 
            // lblTimeDelay
            // 
            this.lblTimeDelay.AutoSize = true;
            this.lblTimeDelay.Location = new System.Drawing.Point(10, 58);
            this.lblTimeDelay.Name = "lblTimeDelay";
            this.lblTimeDelay.Size = new System.Drawing.Size(109, 13);
            this.lblTimeDelay.TabIndex = 4;
            this.lblTimeDelay.Text = "Time Delay (seconds)";
            // 
            // nudTimeDelay
            // 
            this.nudTimeDelay.Location = new System.Drawing.Point(12, 74);
            this.nudTimeDelay.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudTimeDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTimeDelay.Name = "nudTimeDelay";
            this.nudTimeDelay.Size = new System.Drawing.Size(106, 20);
            this.nudTimeDelay.TabIndex = 3;
            this.nudTimeDelay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTimeDelay.ValueChanged += new System.EventHandler(this.nudTimeDelay_ValueChanged);
            // 
            // nudNumImages
            // 
            this.nudNumImages.Location = new System.Drawing.Point(12, 28);
            this.nudNumImages.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nudNumImages.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudNumImages.Name = "nudNumImages";
            this.nudNumImages.Size = new System.Drawing.Size(106, 20);
            this.nudNumImages.TabIndex = 2;
            this.nudNumImages.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudNumImages.ValueChanged += new System.EventHandler(this.nudNumImages_ValueChanged);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(146, 74);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.bnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(146, 25);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.bnStart_Click);
            // 
            // TELDEVIATimedSeries
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(259, 237);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TELDEVIATimedSeries";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Timed Series";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TELDEVIATimedSeries_FormClosing);
            this.Load += new System.EventHandler(this.TELDEVIATimedSeries_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumImages)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label lblNumberOfImages;
        private System.Windows.Forms.Label lblTimeDelay;
        private System.Windows.Forms.NumericUpDown nudTimeDelay;
        private System.Windows.Forms.NumericUpDown nudNumImages;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnLaunchSaveConfigurator;
        private System.Windows.Forms.TextBox tbPathPreview;
    }
}
