#pragma warning disable 1591

#region

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageDataInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

#endregion

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The view component of the Host. This implements a Form that will be displayed to the user.
    /// </summary>
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        private void PluginDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Both plugin initialisations run under the shared-data lock, so no frame is
                // processed while a plugin attaches to the camera.
                lock (liveWindowLockableSharedData)
                {
                    var plugin = e.ClickedItem.Tag as IThorCamPlugin_v1;

                    if (plugin == null)
                    {
                        return;
                    }

                    //ping IThorCamPlugin_v1 parent to initialize the plugin.
                    plugin.Initialize(this, wndColor, null);

                    //ping ICamera_TELDEVIA_v1 child to initialize the plugin.
                    if (plugin is ICamera_TELDEVIA_v1 plugin_cast_ICamera_TELDEVIA &&
                        plugin_cast_ICamera_TELDEVIA.Initialize(liveWindowLockableSharedData.TLCamera) == false)
                    {
                        // This is caught below and reported as a warning, so a plugin that fails
                        // camera initialisation never has its GUI toggled.
                        throw new GeneralException("Unable to initialize a plugin.", null);
                    }

                    // Plugins without a GUI are only initialised.
                    if (plugin.HasGUI == false)
                    {
                        return;
                    }

                    TogglePluginGUI(ref plugin);
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.WarningMessage);
            }
        }

        /// <summary>
        /// Handles the PluginEvents_Host_AnnouncePresence event of the host.
        /// </summary>
        private void PluginEvents_Host_AnnouncePresence()
        {
            PluginEvents.Host_NotifyPresence(this, true);
        }
        /// <summary>
        /// Handles the Host_EnableTDIAutoFocus event of the host.
        /// </summary>
        /// <param name="pluginHostHandle">The handle to the host that fired the event.</param>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        private void PluginEvents_Host_EnableTDIAutoFocus(IPluginHost_v1 pluginHostHandle, bool isEnabled)
        {
            try
            {
                //Only respond to events fired by self.
                if (pluginHostHandle != this)
                {
                    return;
                }

                // This locks the camera object, not the shared-data object that the frame handler
                // locks.
                lock (liveWindowLockableSharedData.TLCamera)
                {
                    // The camera is disarmed only while the timed-series button is disabled. The
                    // trigger settings below are then applied to a disarmed camera.
                    if (!tsbTimedSeries.Enabled)
                    {
                        liveWindowLockableSharedData.TLCamera.Disarm();
                    }

                    // Enabling asks for one frame per active-high hardware trigger. Disabling sets
                    // 0, meaning unlimited frames per trigger, under software triggering.
                    if (isEnabled)
                    {
                        ((ITLCameraInternal)liveWindowLockableSharedData.TLCamera).InternalCommand("tdiaf on");
                        liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 1;
                        liveWindowLockableSharedData.TLCamera.TriggerPolarity = TriggerPolarity.ActiveHigh;
                        liveWindowLockableSharedData.TLCamera.OperationMode = OperationMode.HardwareTriggered;
                    }
                    else
                    {
                        ((ITLCameraInternal)liveWindowLockableSharedData.TLCamera).InternalCommand("tdiaf off");
                        liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 0;
                        liveWindowLockableSharedData.TLCamera.TriggerPolarity = TriggerPolarity.ActiveHigh;
                        liveWindowLockableSharedData.TLCamera.OperationMode = OperationMode.SoftwareTriggered;
                    }

                    // Host controls are switched through a posted UI call, so they change after
                    // this method returns. When enabling, the software trigger is issued while the
                    // camera lock is still held.
                    if (isEnabled)
                    {
                        PluginEvents_HostEnabledEvent(this, false);
                        liveWindowLockableSharedData.TLCamera.IssueSoftwareTrigger();
                    }
                    else
                    {
                        PluginEvents_HostEnabledEvent(this, true);
                    }
                }
            }
            catch (Exception e)
            {
                MessageReporter.ReportMessage(e.Message, e.ToString(), MessageTypeHint.WarningMessage);
            }
        }

        /// <summary>
        /// Handles the Host_OverlayFromPluginEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="BMP">The BMP.</param>
        private void PluginEvents_Host_OverlayFromPluginEvent(IPluginHost_v1 handle, Bitmap BMP)
        {
            try
            {
                if (handle != this)//Only respond to events fired by self.
                {
                    return;
                }

                // The new overlay replaces the reference, and the invalidation request lets the
                // next paint show it.
                pluginGeneratedBitmap = BMP;
                RequestInvalidation__thread_safe();
            }
            catch (Exception e)
            {
                MessageReporter.ReportMessage(e.Message, e.ToString(), MessageTypeHint.WarningMessage);
            }
        }
        /// <summary>
        /// Handles the Host_PerformSnapshotEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        private void PluginEvents_Host_PerformSnapshotEvent(IPluginHost_v1 handle)
        {
            try
            {
                if (handle != this)
                {
                    return;
                }

                // Snapshot work is posted to the UI thread because plugin events can arrive on
                // other threads. Errors are reported through the UI-thread path.
                BeginInvoke(new Action(RequestSnapshotStartOrStop_runsOnMainThread));
            }
            catch (Exception errorToReport)
            {
                ReportPluginEventErrorOnUIThread(errorToReport);
            }
        }
        /// <summary>
        /// Handles the Host_SaveSnapshotEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="savePath">The save path.</param>
        private void PluginEvents_Host_SaveSnapshotEvent(IPluginHost_v1 handle, string savePath)
        {
            try
            {
                //Only respond to events fired by self.
                if (handle != this)
                {
                    return;
                }

                BeginInvoke(new Action(() => RequestSingleImageSave(savePath)));
            }
            catch (Exception errorToReport)
            {
                ReportPluginEventErrorOnUIThread(errorToReport);
            }

        }

        /// <summary>
        /// Handles the Host_StartRecordingEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="savePath">The directory to which the save the video file(s).</param>
        private void PluginEvents_Host_StartRecordingEvent(IPluginHost_v1 handle, string savePath)
        {
            try
            {
                //Only respond to events fired by self.
                if (handle != this)
                {
                    return;
                }

                // The request is ignored while a recording is already running.
                if (tsbCreateMovie.Checked == false)
                {
                    BeginInvoke(new Action(() => ToggleRecording(savePath)));
                }
            }
            catch (Exception errorToReport)
            {
                ReportPluginEventErrorOnUIThread(errorToReport);
            }

        }

        /// <summary>
        /// Handles the Host_StartVideoEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        private void PluginEvents_Host_StartVideoEvent(IPluginHost_v1 handle)
        {
            try
            {
                if (handle != this)//Only respond to events fired by self.
                {
                    return;
                }

                // Live capture starts only if neither live capture nor recording is active.
                if (tsbLiveCapture.Checked == false && tsbCreateMovie.Checked == false)
                {
                    BeginInvoke(new Action(RequestLiveCaptureStartOrStop));
                }
            }
            catch (Exception errorToReport)
            {
                ReportPluginEventErrorOnUIThread(errorToReport);
            }

        }
        /// <summary>
        /// Handles the Host_StopRecordingEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        private void PluginEvents_Host_StopRecordingEvent(IPluginHost_v1 handle)
        {
            try
            {
                if (handle != this)//Only respond to events fired by self.
                {
                    return;
                }

                // Both stops can be posted. The recording toggle is queued first, then the live
                // capture toggle.
                if (tsbCreateMovie.Checked)
                {
                    BeginInvoke(new Action(() => ToggleRecording(null)));
                }
                if (tsbLiveCapture.Checked)
                {
                    BeginInvoke(new Action(() =>
                    {
                        RequestLiveCaptureStartOrStop();
                    }));
                }
            }
            catch (Exception errorToReport)
            {
                ReportPluginEventErrorOnUIThread(errorToReport);
            }

        }
        /// <summary>
        /// Handles the Host_StopVideoEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        private void PluginEvents_Host_StopVideoEvent(IPluginHost_v1 handle)
        {
            try
            {
                if (handle != this)//Only respond to events fired by self.
                {
                    return;
                }

                // The plugin overlay is disposed and cleared so it is not drawn after video stops.
                if (pluginGeneratedBitmap != null)
                {
                    pluginGeneratedBitmap.Dispose();
                    pluginGeneratedBitmap = null;
                }

                if (tsbLiveCapture.Checked)
                {
                    BeginInvoke(new Action(RequestLiveCaptureStartOrStop));
                }
                if (tsbCreateMovie.Checked == true)
                {
                    BeginInvoke(new Action(() =>
                    {
                        ToggleRecording(null);
                    }));
                }
            }
            catch (Exception errorToReport)
            {
                ReportPluginEventErrorOnUIThread(errorToReport);
            }

        }

        /// <summary>
        /// Handles the Host_HostEnabledEvent event
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        private void PluginEvents_HostEnabledEvent(IPluginHost_v1 handle, bool enable)
        {
            try
            {
                //Only respond to events fired by self.
                if (handle != this)
                {
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    tsbLiveCapture.Enabled = enable;
                    tsbCreateMovie.Enabled = enable;
                    tsbTimedSeries.Enabled = enable;
                    // Tag stores the inverse of enable, so it is true while the host controls are
                    // disabled.
                    tsbTimedSeries.Tag = !enable;
                    tsbSnapshot.Enabled = enable;
                    UpdateGUI_noThrow();
                }));
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.WarningMessage);
            }
        }

        /// <summary>
        /// Handles the Host_PluginClosingEvent event of the host.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="sndr">The sender form (the plugin).</param>
        private void PluginEvents_PluginClosingEvent(IPluginHost_v1 handle, Form sndr)
        {
        }
        /// <summary>
        /// Moves the popUp to the desired location.
        /// </summary>
        /// <param name="formDialog">        The occurring PopupWindow.</param>
        private void PositionForm(System.Windows.Forms.Form formDialog)
        {
            formDialog.StartPosition = FormStartPosition.Manual;

            // Tag holds the host location from the last placement. The popup is placed again only
            // when the host has moved since then, so a popup the user moved keeps its place while
            // the host stays put. Any non-null Tag must be a Point or the cast throws.
            if (formDialog.Tag != null)
            {
                var previousLocation = (Point)formDialog.Tag;

                //refresh location position if moved.
                if (previousLocation != new Point(this.Location.X, this.Location.Y))
                {
                    formDialog.Location = GetPopupStartPosition(formDialog);
                    formDialog.Tag = new Point(this.Location.X, this.Location.Y);
                }
            }
            else
            {
                formDialog.Location = GetPopupStartPosition(formDialog);
                formDialog.Tag = new Point(this.Location.X, this.Location.Y);
            }
        }

        /// <summary>
        /// Prepares the tiff image write configuration.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="seriesImageInfo">The series image information.</param>
        /// <param name="tiffCompressionMethod">The tiff compression method.</param>
        /// <param name="bitDepth">The bit depth.</param>
        /// <param name="imageWritingCameraSettingsCache">the camera settings cache to use</param>
        /// <returns>
        /// ImageWriteConfiguration.
        /// </returns>
        /// <remarks>
        /// This function does not use the properties in this class so it can be called beyond the lifetime of the camera.
        /// </remarks>
        private ImageWriteConfiguration PrepareTiffImageWriteConfiguration(string filePath, ImageInformation seriesImageInfo, IMAGE_COMPRESSION_ALG tiffCompressionMethod, short bitDepth, ImageWritingCameraParameters imageWritingCameraSettingsCache)
        {
            ImageWriteConfiguration result;
            lock (liveWindowLockableSharedData)
            {
                // The configuration is built under the shared-data lock, and the result is
                // returned after the lock is released.
                result = ThorCamUtilities.GenerateImageWriteConfiguration(filePath, seriesImageInfo, imageWritingCameraSettingsCache, tiffCompressionMethod, bitDepth);
            }
            return result;
        }

        /// <summary>
        /// Processes the command key. Ctrl+Alt+D toggles the diagnostics mode.
        /// </summary>
        /// <param name="msg">
        /// A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the Win32 message to process.
        /// </param>
        /// <param name="keyData">
        /// One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.
        /// </param>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Alt | Keys.D))
            {
                isDiagnosticsModeEnabled = !isDiagnosticsModeEnabled;
                // Returning true consumes Ctrl+Alt+D so no other control receives it.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 1. Counts received, 2. processing and possibly saving it, 3. releases reference to buffer
        /// 
        /// Attach to the TL_CameraSDK to receive image events.
        /// When an image has been received and processed, this method will call each plugin's FrameProcessedEventHandler_threadSafe.
        /// This method updates the img_display bitmap. 
        /// This method is called on a thread that we don't control. This is part of the SDK.
        /// Calling Invoke from this method can cause deadlock.
        /// </summary>
        /// <param name="imageDataUShort1D"></param>
        /// <param name="frameNumber">the newest frame number</param>
        /// <remarks>
        /// Do not Trace.Write (and other slow commands) in functions that are called on a thread we don't control,
        /// such as this. This list is non-exhaustive, instead follow this rule and it will be ok. 
        /// 1. This method takes too long to return and so a second buffer gets allocated in camera.
        /// 2. Over time the memory leaks (probably in the SDK) until no buffers are left to preserve real-time acquisition (Error code -24032 occurs).
        /// 3. After the error shows up, the SDK allows for no new frames to be lent out.
        /// 4. Although it is noted that it takes time to Trace.Write.
        /// </remarks>            
        private void ProcessFrame_RunsOnWorkerThread(IImageDataUShort1D imageDataUShort1D, uint frameNumber)
        {
            Verify.IsNotNull(imageDataUShort1D, nameof(imageDataUShort1D));

            bool isAcquisitionStoppedByThisFrame = false;
            try
            {
                // The finally block resets this flag on every exit path, including the early
                // returns below.
                liveWindowLockableSharedData.isProcessingImage_volatile = true;

                // If processing is not wanted or the form is closing, the frame is skipped without
                // any counting.
                if ((isContinueProcessingSDKImagesRequested == false) || liveWindowLockableSharedData.isFormClosing_volatile)
                {
                    return;
                }

                if (liveWindowLockableSharedData.DoSnap)
                {
                    // Snapshot termination is posted with BeginInvoke rather than Invoke, because
                    // Invoke from this SDK thread can deadlock. The posted delegate may run after
                    // the form is gone, so it checks IsDisposed first.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed)
                        {
                            return;
                        }
                        TerminateSnapshot_runsOnMainThread();
                    }));
                }

                lock (liveWindowLockableSharedData)
                {
                    // Frames skipped by the camera counter count as dropped. With LastFrameNumber
                    // 10 and frameNumber 14, 3 frames are added. A frame number at or below the
                    // last one adds nothing, and this guard also keeps the unsigned subtraction
                    // from wrapping.
                    var numNewlyDroppedFrames = frameNumber > liveWindowLockableSharedData.LastFrameNumber
                        ? (frameNumber - liveWindowLockableSharedData.LastFrameNumber - 1)
                        : 0;
                    liveWindowLockableSharedData.DroppedFrames += numNewlyDroppedFrames;
                    liveWindowLockableSharedData.LastFrameNumber = frameNumber;
                }
                UpdateDroppedFramesPercentage_RunsOnWorkerThread(frameNumber);

                ImageInformation seriesImageInfo = null;
                ImageWritingCameraParameters cameraSettingsCache = null;
                byte[] bitmapByteData = null;

                try
                {
                    lock (liveWindowLockableSharedData)
                    {
                        if (liveWindowLockableSharedData.DisplayBitmapOrNull == null) { RequestDisplaySizeUpdated__thread_safe(); }
                        lastReceivedImageWidth_pixels = imageDataUShort1D.Width_pixels;
                        lastReceivedImageHeight_pixels = imageDataUShort1D.Height_pixels;

                        int receivedImageBitDepth = imageDataUShort1D.BitDepth;
                        // A new bit depth resets the display range to the full scale before the
                        // flag and event go out. For example, 12 bits gives 0 to 4095.
                        if (liveWindowLockableSharedData.BitDepth != receivedImageBitDepth)
                        {
                            liveWindowLockableSharedData.BitDepth = receivedImageBitDepth;

                            //this feeds back that new bitdepth is actually accepted
                            //store as minimum and maximum for now (which are valid corners)
                            //next image will have a histogram of the data inside this window
                            UpdateDisplayParameters(0, Math.Pow(2, receivedImageBitDepth) - 1, false);
                            liveWindowLockableSharedData.PixelDepthChanged = true;
                            ImageBitDepthChangedEvent?.Invoke((uint)liveWindowLockableSharedData.BitDepth);

                        }

                        //let's build a display bitmap here while we have the rawImageData in range
                        //2a) produce full size 24bpp bitmap or 8bpp mono bitmap for display or annotation overlay
                        try
                        {
                            ProcessRotationAndBuildDisplayBitmap_mustBeLocked(imageDataUShort1D, m_saveConfigurationWindow.ISVIEWDISABLED && tsbCreateMovie.Checked);
                        }
                        catch (Exception e) //bitmap creation or save error
                        {
                            MessageReporter.ReportMessage("Unable to convert image to a bitmap.", e.Message, MessageTypeHint.ErrorMessage);
                            // A frame that cannot be converted is dropped here. Plugins are not
                            // notified, nothing is recorded, and the finally block still clears
                            // the processing flag.
                            return;
                        }

                        if (liveWindowLockableSharedData.ImageInfo_orNull != null )
                        {
                            if (TELDEVIACameraSettingsDialog.IsAutoExposureEnabled)
                            {
                                GenerateAHistogramFromFrameData(true, out var histogram);
                                liveWindowLockableSharedData.ImageInfo_orNull.RoiHistogram_orNull = histogram;
                            }
                            if (formThorCamHistogram.Visible)
                            {
                                SetFormHistogramData_generateIfNeeded();
                            }
                        }

                        if (this.m_autoContrastRequested)
                        {
                            // Auto contrast runs once every m_autoContrastFrameInterval frames.
                            // With an interval of 5 it runs on frames 5, 10 and so on. An interval
                            // of 0 or 1 makes it run on every frame.
                            if (++this.m_autoContrastFrameNumber >= this.m_autoContrastFrameInterval)
                            {
                                this.m_autoContrastFrameNumber = 0;
                                ImageInformation imageInformation = this.liveWindowLockableSharedData.ImageInfo_orNull;
                                if (imageInformation != null)
                                {
                                    if (this.m_isUseROIRequested)
                                    {
                                        // The ROI histogram exists only when auto exposure built
                                        // it for this frame, so it is built here on demand.
                                        if (imageInformation.RoiHistogram_orNull == null)
                                        {
                                            //we may not have a roi histogram if the Auto Exposure is off
                                            GenerateAHistogramFromFrameData(true, out var histogram);
                                            imageInformation.RoiHistogram_orNull = histogram;
                                        }

                                        StretchContrast(imageInformation.RoiHistogram_orNull);
                                    }
                                    else
                                    {
                                        if (imageInformation.Histogram_orNull == null)
                                        {
                                            GenerateAHistogramFromFrameData(false, out var histogram);
                                            imageInformation.Histogram_orNull = histogram;
                                        }

                                        StretchContrast(imageInformation.Histogram_orNull); //use the Histogram for the whole frame
                                    }
                                }

                                // The LUTs are rebuilt for the current bit depth after stretching
                                // so the display bitmap picks up the new range.
                                UpdateBitmapLUTs((uint)this.liveWindowLockableSharedData.BitDepth);
                                UpdateDisplayBitmap();
                            }
                        }

                        PluginEvents.Host_UpdateFrame(this, liveWindowLockableSharedData.LastFrameNumber);

                        if (liveWindowLockableSharedData.aviVideoStreamOrNull != null)
                        {
                            //the GetPathRoot function dies often in debugger                    
                            string pathRoot = Path.GetPathRoot(m_recordingFilePath);
                            Verify.IsNotNull(pathRoot, nameof(pathRoot));
                            var drive = new DriveInfo(pathRoot);
                            // Running short on disk ends the recording. The stream and writer are
                            // cleared and the camera is disarmed. Setting isAcquisitionStoppedByThisFrame
                            // makes the finally block raise AcquisitionStateChangedEvent(false,
                            // false) after the return.
                            if (IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary(drive))
                            {
                                liveWindowLockableSharedData.aviVideoStreamOrNull = null;
                                if (liveWindowLockableSharedData.aviWriterOrNull is null)
                                {
                                    MessageReporter.ReportMessage("ProcessFrame_RunsOnWorkerThread.aviWriterOrNull unexpected null.", null, MessageTypeHint.ErrorMessage);
                                }
                                else
                                {
                                    var aviWriter = liveWindowLockableSharedData.aviWriterOrNull;
                                    liveWindowLockableSharedData.aviWriterOrNull = null;
                                    aviWriter.Close();
                                }
                                isAcquisitionStoppedByThisFrame = true;
                                liveWindowLockableSharedData.TLCamera.Disarm();
                                return;
                            }
                            // file size greater than 4095 MB
                            if ((new FileInfo(m_recordingFilePath).Length) / 1024f / 1024f > 4095f)
                            {
                                liveWindowLockableSharedData.aviVideoStreamOrNull = null;
                                if (liveWindowLockableSharedData.aviWriterOrNull is null)
                                {
                                    MessageReporter.ReportMessage("ProcessFrame_RunsOnWorkerThread.aviWriterOrNull unexpected null.", null, MessageTypeHint.ErrorMessage);
                                }
                                else
                                {
                                    var aviWriter = liveWindowLockableSharedData.aviWriterOrNull;
                                    liveWindowLockableSharedData.aviWriterOrNull = null;
                                    aviWriter.Close();
                                }
                                isAcquisitionStoppedByThisFrame = true;
                                liveWindowLockableSharedData.TLCamera.Disarm();

                                MessageBox.Show("Video saving has been stopped because your AVI recording cannot exceed 4096MB in size.  After closing this window, please stop the recording.", "AVI File Size Limit", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }
                            // The annotated bitmap is converted to bytes under the MJPEG lock and
                            // then handed back to the reusable pool. The bytes are written to the
                            // stream only after the shared-data lock is released.
                            lock (lockableMJPEGer)
                            {
                                var annotatedBitmap = GetAnnotatedBitmap();
                                bitmapByteData = GetBitmapByteData(annotatedBitmap);
                                reusableBitmapsAnnotated.ReleaseBitmap(annotatedBitmap);
                            }
                        }

                        if (isSavingMultipageTiff_volatile)
                        {
                            if (m_timedSeriesDialog?.Visible == true)
                            {
                                DriveInfo drive = new DriveInfo(m_saveFileName);
                                if (IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary(drive))
                                {
                                    isSavingMultipageTiff_volatile = false;

                                    isAcquisitionStoppedByThisFrame = true;
                                    liveWindowLockableSharedData.TLCamera.Disarm();
                                    return;
                                }
                                if (TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread != null && m_timedSeriesDialog.Visible)
                                {
                                    Bitmap annotatedBitmap = GetAnnotatedBitmap();
                                    Verify.IsNotNull(TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread, nameof(TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread));
                                    var currentImageInfo = liveWindowLockableSharedData.ImageInfo_orNull;
                                    if (currentImageInfo != null)
                                    {
                                        // The output path's extension picks what is sent. A ".tif"
                                        // path passes the image information and a ".avi" path
                                        // passes the bitmap bytes; the other argument is null.
                                        TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread(
                                            m_recordingFilePath.Contains(".tif") ? currentImageInfo : null,
                                            m_recordingFilePath.Contains(".avi") ? GetBitmapByteData(annotatedBitmap) : null,
                                            liveWindowLockableSharedData.CachedImageWritingCameraParameters
                                            );
                                    }
                                    reusableBitmapsAnnotated.ReleaseBitmap(annotatedBitmap);

                                }
                                // The timed series runs one frame past m_timedSeriesFrameCount.
                                // With a count of 10, the 11th frame disarms the camera and the
                                // counter is set back to 10, because that frame is not saved.
                                if (++m_softwareTriggeredFramesReceived > m_timedSeriesFrameCount)
                                {
                                    //prior to exiting, release the last frame and wait for it to be released
                                    liveWindowLockableSharedData.TLCamera.Disarm();
                                    m_softwareTriggeredFramesReceived--; //decrement this back, since the last frame (the arm/disarm frame) is actually not being saved 
                                }
                            }
                            else
                            {
                                DriveInfo drive = new DriveInfo(m_saveFileName);
                                if (IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary(drive))
                                {
                                    isSavingMultipageTiff_volatile = false;

                                    isAcquisitionStoppedByThisFrame = true;
                                    liveWindowLockableSharedData.TLCamera.Disarm();
                                    return;
                                }

                                //we want the exposure time at the time that the image was grabbed...
                                Verify.IsNotNull(cachedExposureTimeForTiffTag_us_orNull, nameof(cachedExposureTimeForTiffTag_us_orNull));
                                // The exposure cached for this frame is written into the settings
                                // that go with the TIFF tags, so a later exposure change does not
                                // mislabel it. A null cache fails the Verify above.
                                liveWindowLockableSharedData.CachedImageWritingCameraParameters.ExposureTime_us = (int)cachedExposureTimeForTiffTag_us_orNull.Value;

                                // These are captured inside the lock, and the save runs after the
                                // lock is released so disk writing does not hold the shared data.
                                seriesImageInfo = liveWindowLockableSharedData.ImageInfo_orNull;
                                cameraSettingsCache = liveWindowLockableSharedData.CachedImageWritingCameraParameters;
                            }

                            BeginInvoke(new Action(() =>
                           {
                               if (IsDisposed)
                               {
                                   return;
                               }
                               // With annotations, the save announcement is made only while no
                               // annotation notice is showing. Without annotations, only the path
                               // label is set.
                               if (this.annotationObjects.Count > 0 && String.IsNullOrEmpty(this.tsslAnnotationNotification.Text))
                               {
                                   AnnounceSaveInformation("Last Image Saved: ", m_recordingFilePath, m_recordingFilePath.Contains(".tif"));
                               }
                               else if (this.annotationObjects.Count == 0)
                               {
                                   tsslLastSavedPath.Text = "Last Image Saved: " + m_recordingFilePath;
                               }
                           }));
                        }

                        Verify.IsTrue(liveWindowLockableSharedData.DisplayBitmapOrNull != null || liveWindowLockableSharedData.ImageInfo_orNull is null || liveWindowLockableSharedData.ImageInfo_orNull.RawImageData != null, "Expected RawImageData to be non-null.");
                        // if the display image is null or if the image data is null don't notify the main thread to update the display.
                        if (liveWindowLockableSharedData.DisplayBitmapOrNull is null || liveWindowLockableSharedData.ImageInfo_orNull?.RawImageData.UShort1D is null)
                        {
                            MessageReporter.ReportMessage("Invalid image received. Check that region-of-interest and binning options are valid.", null, MessageTypeHint.ErrorMessage);
                            liveWindowLockableSharedData.ImageInfo_orNull = null;
                            return;
                        }

                        // The flag is set before the invalidation request so the repaint finds it
                        // already raised.
                        liveWindowLockableSharedData.UIRefreshRequested = true;
                        RequestInvalidation__thread_safe();
                    }

                    //processes the image at the backend
                    if (seriesImageInfo != null && cameraSettingsCache != null && !AddSeriesImageForSave_runsOnWorkerThread(seriesImageInfo, cameraSettingsCache))
                    {
                        MessageReporter.ReportMessage("ProcessFrame_RunsOnWorkerThread error occurred in AddSeriesImageForSave_runsOnWorkerThread.", null, MessageTypeHint.ErrorMessage);
                    }

                    //save to mjpeg output
                    if (bitmapByteData != null)
                    {
                        // Every MJPEG frame is written as a key frame, under the shared-data lock
                        // under which a stop clears and closes the stream.
                        lock (liveWindowLockableSharedData)
                        {
                            liveWindowLockableSharedData.aviVideoStreamOrNull?.WriteFrame(true, bitmapByteData, 0, bitmapByteData.Length);
                        }
                    }
                }
                catch (Exception ex)//image creation or save error
                {
                    // Errors in one frame are reported and the method returns normally, so the SDK
                    // thread keeps delivering frames.
                    MessageReporter.ReportMessage("ProcessFrame_RunsOnWorkerThread error: " + ex.Message, ex.ToString(), MessageTypeHint.ErrorMessage);
                }
            }
            catch (Exception ex)//invoke error from BeginInvoke or image creation or save error
            {
                MessageReporter.ReportMessage("ProcessFrame_RunsOnWorkerThread pipeline shutdown error: " + ex.Message, ex.ToString(), MessageTypeHint.ErrorMessage);
            }
            finally
            {
                liveWindowLockableSharedData.isProcessingImage_volatile = false;
                // Only the disarm paths (disk short or AVI too large) raise the
                // acquisition-stopped notification.
                if (isAcquisitionStoppedByThisFrame)
                {
                    AcquisitionStateChangedEvent?.Invoke(false, false);
                }
            }
        }
    }
}
