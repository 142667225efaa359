/*
 * Handles the live window's shutdown, its keyboard, load, mouse-wheel and zoom-button events, the
 * zoom geometry, and one step of the software-triggered auto-exposure loop. Closing stops the
 * timers, unhooks camera and plugin events, disarms the camera, waits for the worker thread to
 * finish its frame, and then disposes dialogs, processors, bitmaps and cursors. Zoom buttons set
 * viewRect and call Update_Rects, which rebuilds fullRect and rescales the analysis ROI and
 * line-profile point to match. Auto-exposure reads the last frame's ROI histogram, pushes a new
 * exposure and gain through the settings dialog, and schedules the next software trigger.
 * UpdateBitmapLUTs rebuilds the display lookup tables only when their inputs have changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageData;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using thorlabs_teldevia_core_cli;


namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Provides the user interface for this software
    /// </summary>
    public sealed partial class TELDEVIALiveWindow : Form, ILiveWindow, IPluginHost_v1
    {
        //Below are the UI Components and UI component handlers:
        private void TELDEVIALiveWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any exception in teardown is reported in the catch below, and the finally block
            // still resets the cursor and forces a collection.
            try
            {
                // Each teardown step that can throw is passed to cleaner.Clean, so later steps
                // still get their turn. The cleaner is disposed when this block ends, after every
                // step below has run.
                using (var cleaner = new Cleaner())
                {
                    // The wait cursor and the title suffix stay in place while the window blocks
                    // for up to 20 seconds below.
                    this.Cursor = Cursors.WaitCursor;

                    this.Text = this.Text + " --- Shutting Down Live Window. Please Wait.";

                    // The auto-exposure stopwatch and timers are stopped first, so no trigger or
                    // cooler check fires while the camera and dialogs are being torn down.
                    if ((stopwatchAutoExposureTimeBetweenTriggersOrNull != null))
                    {
                        stopwatchAutoExposureTimeBetweenTriggersOrNull.Stop();
                        stopwatchAutoExposureTimeBetweenTriggersOrNull = null;
                    }

                    if ((dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull != null))
                    {
                        dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Stop();
                        // The handler is removed as well as the timer stopped, so the timer holds
                        // no reference back to this form once its field is nulled.
                        dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Tick -= new System.EventHandler(DispatcherTimerAutoExposureIssueSoftwareTriggerOrNull_Tick);
                        dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull = null;
                    }
                    if ((dispatcherTimerCheckIfCoolerUnpluggedOrNull != null))
                    {
                        dispatcherTimerCheckIfCoolerUnpluggedOrNull.Stop();
                        dispatcherTimerCheckIfCoolerUnpluggedOrNull.Tick -= new System.EventHandler(DispatcherTimerCheckIfCoolerUnplugged_Tick);
                        dispatcherTimerCheckIfCoolerUnpluggedOrNull = null;
                    }

                    //Stop the image acquisition 
                    isContinueProcessingSDKImagesRequested = false;

                    // Both flags are set before the camera events are removed, so a frame callback
                    // already running can see that the window is closing.
                    liveWindowLockableSharedData.isFormClosing_volatile = true;

                    if ((liveWindowLockableSharedData.TLCamera != null))
                    {
                        // The frame and diagnostics handlers are unhooked before Disarm, so frames
                        // still in flight no longer reach this form.
                        liveWindowLockableSharedData.TLCamera.OnImageFrameAvailable -= TLCamera_OnImageFrameAvailable_runsOnWorkerThread;
                        liveWindowLockableSharedData.TLCamera.OnDiagnosticsMessage -= TLCamera_OnDiagnosticsMessage;
                        cleaner.Clean(() => liveWindowLockableSharedData.TLCamera.Disarm());
                    }

                    // Wait up to 20 seconds for the worker thread to clear
                    // isProcessingImage_volatile. Thread.Yield gives up the time slice instead of
                    // spinning hard, and the timeout keeps a stuck worker from hanging the close.
                    DateTime time_Start = DateTime.Now;
                    TimeSpan span_Timeout = TimeSpan.FromSeconds(20);
                    while (liveWindowLockableSharedData.isProcessingImage_volatile && (DateTime.Now - time_Start < span_Timeout))
                    {
                        System.Threading.Thread.Yield();
                    }

                    // Acquisition is reported as stopped only after the worker has finished, so
                    // listeners do not react while a frame is still being processed.
                    cleaner.Clean(() => HandleAcquisitionStateChangedEvent(false, false));

                    // Closing is allowed to proceed once teardown has started.
                    e.Cancel = false;

                    //We can't use a using statement because we want to cache this when the camera is open in case the camera runs disconnected
                    if (this.m_timedSeriesDialog != null)
                    {
                        // The dialog is told the camera is gone before it closes, so it does not
                        // try to reach the camera while shutting down.
                        cleaner.Clean(() =>
                        {
                            m_timedSeriesDialog.IsCameraConnected = false;
                            m_timedSeriesDialog.Close();
                            m_timedSeriesDialog.Dispose();
                        });
                        this.m_timedSeriesDialog = null;
                    }

                    //Neither using statements nor calling CLose work well here because this is used in the callbacks
                    if ((displaySettings != null))
                    {
                        // The display settings handlers are removed here, but the dialog itself is
                        // closed and disposed further down.
                        displaySettings.AutoscaleResetRangeRequested -=
                            DisplaySettings_AutoscaleResetRangeRequested;
                        displaySettings.IntensityRangeChanged -= DisplaySettings_IntensityRangeChanged;
                        displaySettings.RequestChangePseudocoloringEvent -=
                            DisplaySettings_RequestChangePseudocoloring;
                        displaySettings.ContinuousAutoscaleRequested -=
                            DisplaySettings_ContinuousAutoscaleRequested;
                        displaySettings.AutoscaleUseROIRequested -=
                            DisplaySettings_AutoscaleUseROIRequested;
                        displaySettings.HandleIsFullScaleIndicators -=
                            DisplaySettings_HandleIsFullScaleIndicators;
                    }

                    // Plugins are told this host is leaving before the host events are
                    // unsubscribed, so the notice still goes out over the plugin channel.
                    cleaner.Clean(() => PluginEvents.Host_NotifyPresence(this, false));
                    PluginEvents.Host_HostAnnouncePresence -= PluginEvents_Host_AnnouncePresence;
                    PluginEvents.Host_PerformSnapshotEvent -= PluginEvents_Host_PerformSnapshotEvent;
                    PluginEvents.Host_SaveSnapshotEvent -= PluginEvents_Host_SaveSnapshotEvent;
                    PluginEvents.Host_StartRecordingEvent -= PluginEvents_Host_StartRecordingEvent;
                    PluginEvents.Host_StopRecordingEvent -= PluginEvents_Host_StopRecordingEvent;
                    PluginEvents.Host_StartVideoEvent -= PluginEvents_Host_StartVideoEvent;
                    PluginEvents.Host_StopVideoEvent -= PluginEvents_Host_StopVideoEvent;
                    PluginEvents.Host_PluginClosingEvent -= PluginEvents_PluginClosingEvent;
                    PluginEvents.Host_HostEnabledEvent -= PluginEvents_HostEnabledEvent;
                    PluginEvents.Host_OverlayFromPluginEvent -= PluginEvents_Host_OverlayFromPluginEvent;
                    PluginEvents.Host_ResetClickCounterPointsEvent -= ResetClickCounterPoints;
                    PluginEvents.Host_RepaintDisplayEvent -= RepaintDisplay;
                    PluginEvents.Host_EnableTDIAutoFocus -= PluginEvents_Host_EnableTDIAutoFocus;

                    //close all the open forms belonging to plugins before the plugins causes them to hang while trying to find the instance of the TELDEVIALiveWindow
                    foreach (Form form in activePluginForms)
                    {
                        // Each plugin form is closed before activePluginForms is cleared, so no
                        // open form is left without a reference.
                        form.Close();
                    }

                    activePluginForms.Clear();
                    //save the video recording is a file
                    if (tsbCreateMovie.Checked)
                    {
                        // A recording still running is stopped and saved through the normal stop
                        // path before the AVI writer is closed further down.
                        cleaner.Clean(StopRecording_runsOnMainThread);
                    }


                    if ((m_timedSeriesDialog != null))
                    {
                        cleaner.Clean(() =>
                        {
                            m_timedSeriesDialog.Close();
                            m_timedSeriesDialog.Dispose();
                        });
                        m_timedSeriesDialog = null;
                    }

                    // Form, mouse-wheel, settings-dialog and peek-window handlers are removed
                    // before those objects are disposed below.
                    this.Load -= this.TELDEVIALiveWindow_Load;
                    this.MouseWheel -= this.teldeviaLiveWindow_MouseWheel;
                    pbDisplay.MouseWheel -= pbDisplay_MouseWheel;

                    this.AcquisitionStateChangedEvent -= TELDEVIACameraSettingsDialog.HandleAcquisitionStateChangedEvent;
                    this.SoftwareWhiteBalanceChangedEvent -= TELDEVIACameraSettingsDialog.HandleSoftwareWhiteBalanceChangedEvent;
                    m_peekWindow.Load -= this.OnPeekWindowLoad;
                    m_peekWindow.VisibleChanged -= this.OnPeekWindowVisibleChanged;

                    // The AVI writer is closed under the shared-data lock, so the worker thread,
                    // which takes the same lock, cannot write to it while it closes.
                    lock (liveWindowLockableSharedData)
                    {
                        if ((liveWindowLockableSharedData.aviWriterOrNull != null))
                        {
                            cleaner.Clean(() => liveWindowLockableSharedData.aviWriterOrNull?.Close());
                            liveWindowLockableSharedData.aviWriterOrNull = null;
                        }
                    }

                    if ((displaySettings != null))
                    {
                        cleaner.Clean(() =>
                        {
                            displaySettings.Close();
                            displaySettings.Dispose();
                        });
                        displaySettings = null;
                    }

                    if ((m_saveConfigurationWindow != null))
                    {
                        cleaner.Clean(() =>
                        {
                            this.m_saveConfigurationWindow.Close();
                            this.m_saveConfigurationWindow.Dispose();
                        });
                        m_saveConfigurationWindow = null;
                    }

                    // invalidationRequested_volatile is cleared with the refresh timer stopped, so
                    // nothing asks for another repaint after the timer is gone.
                    if ((refreshTimer != null))
                    {
                        cleaner.Clean(() =>
                        {
                            refreshTimer.Stop();
                            invalidationRequested_volatile = false;
                            refreshTimer.Tick -= new System.EventHandler(RefreshTimer_Tick);
                        });
                        refreshTimer = null;
                    }

                    if ((timerFPS != null))
                    {
                        timerFPS.Stop();
                        timerFPS.Tick -= new System.EventHandler(timerFPS_Tick);
                        timerFPS = null;
                    }

                    // The settings dialog's own cleanup runs before Close and Dispose, as its
                    // method name asks.
                    if ((TELDEVIACameraSettingsDialog != null))
                    {
                        cleaner.Clean(() =>
                        {
                            TELDEVIACameraSettingsDialog.CleanupSettingsDialog_callBeforeDispose();
                            TELDEVIACameraSettingsDialog.Close();
                            TELDEVIACameraSettingsDialog.Dispose();
                        });
                        TELDEVIACameraSettingsDialog = null;
                    }

                    // Each color and polarization processor is disposed and its field set to null.
                    // The locked block below checks the same fields again.
                    if ((liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance != null))
                    {
                        cleaner.Clean(() => liveWindowLockableSharedData
                            .linearRGBColorProcessorNoWhiteBalance.Dispose());
                        liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance = null;
                    }

                    if ((liveWindowLockableSharedData.linearRGBColorProcessor != null))
                    {
                        cleaner.Clean(() => liveWindowLockableSharedData.linearRGBColorProcessor.Dispose());
                        liveWindowLockableSharedData.linearRGBColorProcessor = null;
                    }

                    if ((liveWindowLockableSharedData.sRGBColorProcessor != null))
                    {
                        cleaner.Clean(() => liveWindowLockableSharedData.sRGBColorProcessor.Dispose());
                        liveWindowLockableSharedData.sRGBColorProcessor = null;
                    }

                    if ((liveWindowLockableSharedData.polarizationProcessor != null))
                    {
                        cleaner.Clean(() =>
                            liveWindowLockableSharedData.polarizationProcessor.Dispose());
                        liveWindowLockableSharedData.polarizationProcessor = null;
                    }

                    if ((lineProfileWindowHorizontal != null))
                    {
                        cleaner.Clean(() =>
                        {
                            lineProfileWindowHorizontal.Close();
                            lineProfileWindowHorizontal.Dispose();
                        });
                        lineProfileWindowHorizontal = null;
                    }

                    if ((lineProfileWindowVertical != null))
                    {
                        cleaner.Clean(() =>
                        {
                            lineProfileWindowVertical.Close();
                            lineProfileWindowVertical.Dispose();
                        });
                        lineProfileWindowVertical = null;
                    }

                    if (formThorCamHistogram != null)
                    {
                        cleaner.Clean(() =>
                        {
                            formThorCamHistogram.Close();
                            formThorCamHistogram.Dispose();
                        });
                        formThorCamHistogram = null;
                    }

                    // IsActive is cleared before Close, so the peek window stops its own work
                    // before it is disposed. The click counter dialog below does the same.
                    if (m_peekWindow != null)
                    {
                        cleaner.Clean(() =>
                        {
                            m_peekWindow.IsActive = false;
                            m_peekWindow.Close();
                            m_peekWindow.Dispose();
                        });
                        m_peekWindow = null;
                    }

                    if ((clickCounterDialog != null))
                    {
                        cleaner.Clean(() =>
                        {
                            clickCounterDialog.IsActive = false;
                            clickCounterDialog.Close();
                            clickCounterDialog.Dispose();
                        });
                        clickCounterDialog = null;
                    }

                    // The bitmap and processors are taken into locals and their fields nulled
                    // under the lock before disposal, so code reading them under the same lock
                    // finds null rather than a disposed object.
                    lock (liveWindowLockableSharedData)
                    {
                        if ((liveWindowLockableSharedData.DisplayBitmapOrNull != null))
                        {
                            Bitmap displayBitmap = liveWindowLockableSharedData.DisplayBitmapOrNull;
                            liveWindowLockableSharedData.DisplayBitmapOrNull = null;
                            cleaner.Clean(() => displayBitmap.Dispose());
                        }
                        // Clearing the image info and camera name leaves no data from the last
                        // frame in the shared state.
                        liveWindowLockableSharedData.ImageInfo_orNull = null;
                        CameraName = null;

                        if ((liveWindowLockableSharedData.linearRGBColorProcessor != null))
                        {
                            var colorProcessor = liveWindowLockableSharedData.linearRGBColorProcessor;
                            liveWindowLockableSharedData.linearRGBColorProcessor = null;
                            cleaner.Clean(() => colorProcessor.Dispose());
                        }

                        if ((liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance != null))
                        {
                            var colorProcessor = liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance;
                            liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance = null;
                            cleaner.Clean(() => colorProcessor.Dispose());
                        }

                        if ((liveWindowLockableSharedData.sRGBColorProcessor != null))
                        {
                            var colorProcessor = liveWindowLockableSharedData.sRGBColorProcessor;
                            liveWindowLockableSharedData.sRGBColorProcessor = null;
                            cleaner.Clean(() => colorProcessor.Dispose());
                        }

                        if ((liveWindowLockableSharedData.polarizationProcessor != null))
                        {
                            var polarizationProcessor = liveWindowLockableSharedData.polarizationProcessor;
                            liveWindowLockableSharedData.polarizationProcessor = null;
                            cleaner.Clean(() => polarizationProcessor.Dispose());
                        }
                    }

                    // pbDisplay may still show the pan or annotate cursor, so it is reset before
                    // those cursors are disposed below.
                    if ((pbDisplay != null))
                    {
                        pbDisplay.Cursor = Cursors.Default;
                    }

                    if ((panCursor != null))
                    {
                        cleaner.Clean(() => panCursor.Dispose());
                        panCursor = null;
                    }

                    if ((annotateCursor != null))
                    {
                        cleaner.Clean(() => annotateCursor.Dispose());
                        annotateCursor = null;
                    }

                    // The null-conditional calls let these lines run even when the bitmap sets
                    // were never created.
                    cleaner.Clean(() => reusableBitmapsAnnotated?.Dispose());
                    reusableBitmapsAnnotated = null;
                    cleaner.Clean(() => reusableBitmapsDisplay?.Dispose());
                    reusableBitmapsDisplay = null;
                    cleaner.Clean(() => this.Cursor = Cursors.Default);

                    cleaner.Clean(() => autoExposureLogger_orNull?.Dispose());
                    autoExposureLogger_orNull = null;
                }
            }
            catch (Exception ex)
            {
                // The message hint depends on whether a camera was connected when the error
                // happened.
                MessageReporter.ReportMessage(
                    "Error closing window: " + ex.Message,
                    $"{nameof(TELDEVIALiveWindow_FormClosing)} error: {ex}",
                    IsCameraConnected
                        ? MessageTypeHint.ImproperUseOfSDKOrHardwareProblem
                        : MessageTypeHint.CombinationBugSDKMisusePrerequisiteProblem);
            }
            finally
            {
                // This runs whether or not teardown threw, so the closing message, the forced
                // collection of disposed resources and the cursor reset always happen.
                MessageReporter.ReportMessage("TELDEVIALiveWindow closing.", null);
                Thorlabs.TELDEVIA.Core.Utilities.ForceGarbageCollectionAndWaitForFinalizers();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Key presses on the window are forwarded to the plugins through PluginEvents. A plugin
        /// exception is reported, not rethrown.
        /// </summary>
        private void TELDEVIALiveWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                PluginEvents.Host_KeyDown(this, e);
            }
            catch (System.Exception ex)
            {
                MessageReporter.ReportMessage(
                    ex.Message,
                    ex.ToString(),
                    MessageTypeHint.ImproperUseOfSDKOrHardwareProblem);
            }
        }

        /// <summary>
        /// On load the window announces itself to plugins, selects the pan cursor and builds the
        /// annotate cursor. UpdateCursor then applies the right one.
        /// </summary>
        private void TELDEVIALiveWindow_Load(object sender, System.EventArgs e)
        {
            try
            {
                PluginEvents.Host_NotifyPresence(this, true);

                SelectPanCursor(false);

                // The Cursor(Type, string) constructor loads "pen-pro.cur" as an embedded resource
                // found through this type's assembly and namespace.
                annotateCursor = new Cursor(this.GetType(), "pen-pro.cur");
                UpdateCursor();
            }
            catch (System.Exception ex)
            {
                MessageReporter.ReportMessage(
                    ex.Message,
                    ex.ToString(),
                    MessageTypeHint.ImproperUseOfSDKOrHardwareProblem);
            }
        }

        /// <summary>
        /// Wheel events on the form are passed to the picture box handler only while a display
        /// bitmap exists. The check and the call both run under the shared-data lock, so the bitmap
        /// cannot be cleared between them.
        /// </summary>
        private void teldeviaLiveWindow_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    if ((liveWindowLockableSharedData.DisplayBitmapOrNull != null))
                    {
                        this.pbDisplay_MouseWheel(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(
                    ex.Message,
                    ex.ToString(),
                    MessageTypeHint.ImproperUseOfSDKOrHardwareProblem);
            }
        }

        /// <summary>
        /// Sets the view to one image pixel per screen pixel. With viewRect (0,0,1,1) and a
        /// 1920x1080 image, Update_Rects makes fullRect (0,0,1920,1080).
        /// </summary>
        private void tspFit1to1_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    // With no image there is nothing to zoom, so viewRect is left as it was.
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull == null) { return; }

                    viewRect = new RectangleF(0.0F, 0.0F, 1.0F, 1.0F);

                    Update_Rects();

                    pbDisplay.Invalidate();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(
                    ex.Message,
                    ex.ToString(),
                    MessageTypeHint.ImproperUseOfSDKOrHardwareProblem);
            }
        }

        /// <summary>
        /// A viewRect size of 2 halves the drawn image. A 1920x1080 image gives a 960x540 fullRect
        /// in Update_Rects.
        /// </summary>
        private void tspFit1to2_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull == null) { return; }

                    viewRect = new RectangleF(0.0F, 0.0F, 2.0F, 2.0F);

                    Update_Rects();

                    pbDisplay.Invalidate();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(
                    ex.Message,
                    ex.ToString(),
                    MessageTypeHint.ImproperUseOfSDKOrHardwareProblem);
            }
        }

        /// <summary>
        /// Fitting to the window is left to FitDisplayImageToDisplayArea, which does its own
        /// locking and error handling.
        /// </summary>
        private void tspFitWindow_Click(System.Object sender, System.EventArgs e)
        {
            FitDisplayImageToDisplayArea();
        }

        /// <summary>
        /// Rebuilds fullRect, the screen rectangle of the whole image, from viewRect and the last
        /// image size. It then moves the analysis ROI and the line-profile point so they keep their
        /// place on the image under the new zoom and pan.
        /// </summary>
        private void Update_Rects()
        {
            // A minimized window is skipped and keeps its old rectangles.
            if (this.WindowState == FormWindowState.Minimized)
            {
                return;
            }

            lock (liveWindowLockableSharedData)
            {
                if (liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                {
                    return;
                }

                var oldFullRect = fullRect;

                //Eliminate floating point artifacts from calculations.
                var newFullLeft = (int)Math.Round(viewRect.X * pbDisplay.Width / viewRect.Width);
                // The left offset scales with the display width. For viewRect.X 0.5, width 1 and
                // an 800-pixel-wide pbDisplay, newFullLeft is 400 and fullRect.X becomes -400,
                // shifting the image left.
                var newFullTop = (int)Math.Round(viewRect.Y * pbDisplay.Height / viewRect.Height);
                // The width is the image width divided by the zoom divisor: 1920 / 2 gives 960.
                // Rounding to int keeps the rectangle on whole pixels.
                var newFullWidth = (int)Math.Round(this.lastReceivedImageWidth_pixels / viewRect.Width);
                var newFullHeight = (int)Math.Round(lastReceivedImageHeight_pixels / viewRect.Height);
                fullRect = new RectangleF(-newFullLeft, -newFullTop, newFullWidth, newFullHeight);

                // The ratio of new to old size carries screen positions over. Going from a
                // 1920-wide to a 960-wide fullRect gives scaleX 0.5.
                float scaleX = fullRect.Width / oldFullRect.Width;
                float scaleY = fullRect.Height / oldFullRect.Height;
                // Before the first image, oldFullRect is empty, so the scales would divide by
                // zero. They fall back to 1.
                if (Thorlabs.TELDEVIA.Core.Utilities.IsAlmostZero(oldFullRect.Width) || Thorlabs.TELDEVIA.Core.Utilities.IsAlmostZero(oldFullRect.Height))
                {
                    scaleY = 1;
                    scaleX = 1;
                }

                // After the first update the ROI keeps its offset from the image corner, scaled. A
                // ROI 200 pixels right of the old corner lands 100 pixels right of the new corner
                // at scale 0.5. On the first update it simply covers the whole image.
                if (isAnalysisROIUpdatedFirstTime)
                {
                    var deltaLeft = analysisRoiScreenRect.X - oldFullRect.X;
                    var deltaTop = analysisRoiScreenRect.Y - oldFullRect.Y;
                    analysisRoiScreenRect = new RectangleF(
                        fullRect.X + (deltaLeft * scaleX),
                        fullRect.Y + (deltaTop * scaleY),
                        analysisRoiScreenRect.Width * scaleX,
                        analysisRoiScreenRect.Height * scaleY);
                }
                else
                {
                    analysisRoiScreenRect = fullRect;
                    isAnalysisROIUpdatedFirstTime = true;
                }

                // The line-profile point moves by the same offset-and-scale rule as the ROI, then
                // is rounded to whole pixels.
                lineProfilePt = new Point(
                    (int)Math.Round(fullRect.X + ((lineProfilePt.X - oldFullRect.X) * scaleX)),
                    (int)Math.Round(fullRect.Y + ((lineProfilePt.Y - oldFullRect.Y) * scaleY)));
            }
        }

        // called from UI callback
        private void UpdateAutoExposureAfterNotificationCallback_runsOnMainThread()
        {


            // Runs one auto-exposure step after a frame has arrived. It suggests exposure and gain
            // from the frame's ROI histogram, applies any change through the settings dialog, and
            // then arms the timer or triggers the next frame at once.
            lock (liveWindowLockableSharedData)
            {

                // The Verify checks state the preconditions: frames per trigger is not cached, the
                // code is on the UI thread, the stopwatch and trigger timer exist, the frame time
                // has been read, and the last frame carries an ROI histogram.
                Thorlabs.TELDEVIA.Core.Verify.IsNull(liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull, "previousFramesPerTrigger_zeroForUnlimited_orNull");
                Thorlabs.TELDEVIA.Core.Verify.IsFalse(this.InvokeRequired, "Expected to run only on the main thread.");

                Thorlabs.TELDEVIA.Core.Verify.IsNotNull(stopwatchAutoExposureTimeBetweenTriggersOrNull, "stopwatchAutoExposureTimeBetweenTriggersOrNull");
                Thorlabs.TELDEVIA.Core.Verify.IsNotNull(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull, "dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull");
                Thorlabs.TELDEVIA.Core.Verify.IsFalse(float.IsNaN(autoExposureMinimumTimeBetweenTriggers_us_orNaN), "Expected the frame time to already be read from the camera when auto exposure started.");
                Thorlabs.TELDEVIA.Core.Verify.IsNotNull(liveWindowLockableSharedData.ImageInfo_orNull, "Expected Image Information, but got null");
                Thorlabs.TELDEVIA.Core.Verify.IsNotNull(liveWindowLockableSharedData.ImageInfo_orNull.RoiHistogram_orNull, "Expected ROI Histogram, but got null");

                // Gain counts as settable only when the index range spans more than 4 steps. A 0
                // to 480 range qualifies, while a 0 to 0 range does not, and then the gain values
                // stay NaN and only exposure is adjusted.
                bool isGainSettable = cachedGainIndicesRange.Maximum - cachedGainIndicesRange.Minimum > 4;
                double cachedMaximumGain_db = isGainSettable ? liveWindowLockableSharedData.TLCamera.ConvertGainToDecibels(cachedGainIndicesRange.Maximum) : double.NaN;
                double cachedMinimumGain_db = isGainSettable ? liveWindowLockableSharedData.TLCamera.ConvertGainToDecibels(cachedGainIndicesRange.Minimum) : double.NaN;
                double cachedCurrentGain_dB = isGainSettable ? liveWindowLockableSharedData.TLCamera.ConvertGainToDecibels(liveWindowLockableSharedData.TLCamera.Gain) : double.NaN;
                Range<uint> shutterRange = liveWindowLockableSharedData.TLCamera.ExposureTimeRange_us;
                // With settable gain the exposure ceiling is held to 1,000,000 µs, so the
                // algorithm has to reach for gain rather than ever longer exposures.
                if (isGainSettable)
                {
                    shutterRange = new Range<uint>(shutterRange.Minimum, Math.Min(shutterRange.Maximum, 1000000u));
                }
                uint currentShutter_us = liveWindowLockableSharedData.TLCamera.ExposureTime_us;

                // The raw frame is wrapped with its width, height and bit depth. Three channels
                // mark it as RGB and anything else as monochrome.
                var temp_imageData = new ImageDataUShort1D(
                    liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D,
                    liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width,
                    liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height,
                    liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.BitsDepth,
                    liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3 ? ImageDataFormat.ColorRGB : ImageDataFormat.MonoChrome);

                var analysisRoi = liveWindowLockableSharedData.ImageInfo_orNull.AnalysisRoi;
                // Times go to the algorithm in milliseconds, so every µs value is divided by 1000.
                // The gain bounds are passed maximum first, then minimum.
                var autoExposureResultParameters = Thorlabs.TELDEVIA.Core.AutoExposure.GetAutoExposure_MP(
                    liveWindowLockableSharedData.ImageInfo_orNull.RoiHistogram_orNull,
                    temp_imageData.BitDepth,
                    analysisRoi.Width,
                    analysisRoi.Height,
                    currentShutter_us / 1000d,
                    cachedCurrentGain_dB,
                    new double[] { shutterRange.Minimum / 1000d, shutterRange.Maximum / 1000d },
                    new double[] { cachedMaximumGain_db, cachedMinimumGain_db },
                    isGainSettable,
                    out var suggestedExposure_ms,
                    out var suggestedGain_db,
                    out int desiredSeries);
                // The suggestion is capped at 3000 ms however dark the frame is.
                suggestedExposure_ms = Math.Min(3000, suggestedExposure_ms);
                // Both are compared within 0.01 µs or 0.01 dB, so only a real change is sent to
                // the camera. Without settable gain, gain always counts as correct.
                bool isExposureAlreadyCorrect = Math.Abs((suggestedExposure_ms * 1000) - currentShutter_us) <= 1E-2;
                bool isGainAlreadyCorrect = !isGainSettable || Math.Abs(suggestedGain_db - cachedCurrentGain_dB) <= 1E-2;

                if (!isExposureAlreadyCorrect)
                {
                    // The ms suggestion is turned into whole µs. 12.3456 ms becomes 12345 µs.
                    this.TELDEVIACameraSettingsDialog.SetExposureTime((uint)(suggestedExposure_ms * 1000));
                }

                if (!isGainAlreadyCorrect)
                {
                    this.TELDEVIACameraSettingsDialog.SetGain_notForDiscreteGain(suggestedGain_db);
                }

                // The time since the last trigger is read before the stopwatch stops and is logged
                // in the result parameters.
                long timeSinceStopWatchStarted_ms = stopwatchAutoExposureTimeBetweenTriggersOrNull.ElapsedMilliseconds;
                autoExposureResultParameters.timeSinceLastTrigger = timeSinceStopWatchStarted_ms;
                stopwatchAutoExposureTimeBetweenTriggersOrNull.Stop();//stopping the stopwatch because we finished processing a frame.

                autoExposureResultParameters.previousFrameTime = autoExposureMinimumTimeBetweenTriggers_us_orNaN / 1000d;
                // The next trigger waits one frame time plus 20 ms, less the time already spent.
                // With a 50000 µs frame time and 30 ms elapsed this is 50 + 20 - 30 = 40 ms. The
                // frame time used here is the one from before any exposure change.
                double timeToWait_ms = (autoExposureMinimumTimeBetweenTriggers_us_orNaN / 1000d) + 20 - timeSinceStopWatchStarted_ms;
                autoExposureResultParameters.remainingTimeToSleep = timeToWait_ms;
                // A new exposure can change the frame time, so it is read back from the camera for
                // the next step's wait.
                if (!isExposureAlreadyCorrect)
                {
                    autoExposureMinimumTimeBetweenTriggers_us_orNaN = liveWindowLockableSharedData.TLCamera.FrameTime_us;
                }

                autoExposureResultParameters.currentFrameTime = autoExposureMinimumTimeBetweenTriggers_us_orNaN / 1000d;
                // A positive wait arms the one-shot trigger timer. A wait already used up, such as
                // 80 ms elapsed against 70 ms needed, triggers the camera straight away.
                if (timeToWait_ms > 1e-8)
                {
                    dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Interval = TimeSpan.FromMilliseconds(timeToWait_ms);
                    dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Start();
                }
                else
                {
                    this.AutoExposureIssueSoftwareTrigger(); // run now
                }
                // Lime shows that exposure and gain already matched the suggestion, and yellow
                // that they were just changed.
                this.tsslAutoexposure.BackColor = isExposureAlreadyCorrect && isGainAlreadyCorrect ? Color.Lime : Color.Yellow;
            }
        }

        /// <summary>
        /// Sets the auto-exposure status label. Images being acquired while neither live capture
        /// nor snapshot is checked means recording, where auto-exposure is marked inactive in red.
        /// </summary>
        private void UpdateAutoexposureNotification()
        {
            if (m_IsAcquiringImages && !this.tsbLiveCapture.Checked && !this.tsbSnapshot.Checked)
            {
                isAutoExposureCurrentlyInactive_forUiNotification = true;
                this.tsslAutoexposure.BackColor = Color.IndianRed;
                this.tsslAutoexposure.Text = "Autoexposure inactive during recording";
            }
            else
            {
                // The background is cleared only when leaving the inactive state, so the lime or
                // yellow set by the auto-exposure step is not wiped on every call.
                if (isAutoExposureCurrentlyInactive_forUiNotification)
                {
                    this.tsslAutoexposure.BackColor = Color.Transparent;
                }

                this.tsslAutoexposure.Text = "Autoexposure";
                isAutoExposureCurrentlyInactive_forUiNotification = false;
            }

            // The label shows only while auto-exposure is ticked in the settings dialog, and
            // Visible is written only when it differs, so an unchanged state causes no extra
            // layout work.
            var shouldBeVisible = this.TELDEVIACameraSettingsDialog.IsAutoExposureChecked;
            if (this.tsslAutoexposure.Visible != shouldBeVisible)
            {
                this.tsslAutoexposure.Visible = shouldBeVisible;
            }
        }

        /// <summary>
        /// Generates the intensity LUT and saves the result in m_intensityLUT.
        /// It updates these objects to reflect the passed in parameters and are not updated
        /// unless the parameters reflect a difference. In brief, this method is lazy-loaded.
        /// </summary>
        /// <param name="currentBitDepth">The ADC range of the active camera.</param>
        private void UpdateBitmapLUTs(uint currentBitDepth)
        {
            // Any exception is reported. The old values are then not saved, so the next call tries
            // to build the LUT again.
            try
            {
                // The current bit depth is stored before the comparison, so a new depth triggers a
                // rebuild.
                m_imageBitsPerChannel = currentBitDepth;
                //Calculate A new LUT only if the display range is different or the image bit depth has changed
                if ((!Thorlabs.TELDEVIA.Core.Utilities.IsAlmostEqualTo(m_oldDisplayMin, displayMinimumIntensity)) ||
                    (!Thorlabs.TELDEVIA.Core.Utilities.IsAlmostEqualTo(m_oldDisplayMax, displayMaximumIntensity)) ||
                    (m_oldImageBitsPerChannel != m_imageBitsPerChannel) ||
                    (oldPseudoColorMethod != pseudocolorMethod))
                {
                    // Only the LUT for the current mode is rebuilt and the other keeps its old
                    // contents. Switching modes changes pseudocolorMethod, which by itself forces
                    // a rebuild.
                    if (pseudocolorMethod.isUsingPseudocolor)
                    {
                        // The display limits are cast to uint, so fractions are dropped: a minimum
                        // of 100.7 becomes 100.
                        m_pseudoColorLUT = BitmapUtilities.GeneratePseudoColor8BitLUT(
                        pseudocolorMethod.lut,
                        (uint)displayMinimumIntensity,
                        (uint)displayMaximumIntensity,
                        m_imageBitsPerChannel);
                    }
                    else
                    {
                        m_intensityLUT = BitmapUtilities.GenerateIntensityLUT(
                        (uint)displayMinimumIntensity,
                        (uint)displayMaximumIntensity,
                        m_imageBitsPerChannel);

                    }
                    // Fields are copied one at a time into oldPseudoColorMethod, and the next
                    // comparison is made against these copies.
                    oldPseudoColorMethod.isUsingPseudocolor = pseudocolorMethod.isUsingPseudocolor;
                    oldPseudoColorMethod.lutName = pseudocolorMethod.lutName;
                    oldPseudoColorMethod.lut = pseudocolorMethod.lut;
                    //Save off the old values so we don't calculate it again unless we have to.
                    m_oldImageBitsPerChannel = m_imageBitsPerChannel;
                    m_oldDisplayMin = displayMinimumIntensity;
                    m_oldDisplayMax = displayMaximumIntensity;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage("Unable to convert image to a bitmap.", ex.Message, MessageTypeHint.CombinationBugSDKMisusePrerequisiteProblem);
            }
        }


    }
}
