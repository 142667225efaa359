/*
 * Drives part of a camera live window: it keeps the status strip readable as it narrows, ends
 * recordings and snapshots, stretches display contrast from a histogram, takes frames from the
 * camera on a worker thread, and handles the toolbar buttons for annotations, plugins, recording
 * and flipping. Frames arrive in TLCamera_OnImageFrameAvailable_runsOnWorkerThread, are optionally
 * averaged, and are routed to a colour, polarization or mono processing path before their buffer
 * is handed back to the camera. State that the UI thread and the worker thread both touch lives in
 * liveWindowLockableSharedData and is read or changed under a lock on that object, while the TIFF
 * writer has its own lock. The main-thread methods check InvokeRequired through Verify first, and
 * the method whose name ends in caller_must_lock expects that lock to be held already.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


using SharpAvi.Output;

using thorlabs_teldevia_core_cli;


using Thorlabs.TELDEVIA.Core;

using Thorlabs.TELDEVIA.CoreInterfaces;


using Thorlabs.TELDEVIA.ImageData;
using Thorlabs.TELDEVIA.ImageDataInterfaces;




using Thorlabs.TELDEVIA.TLCameraInterfaces;



using Thorlabs.TELDEVIA.ThorCamInterfaces;

#pragma warning disable 0612

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        #region Private Methods

        /// <summary>
        /// Runs on every repaint of the strip, so label visibility is worked out afresh each time:
        /// a label is hidden as soon as an earlier label overlaps its corner, and shown again only
        /// when the strip width passes an arithmetic threshold. The colour branch checks all three
        /// intensity labels.
        /// </summary>
        private void statusStrip_Paint(object sender, PaintEventArgs e)
        {
            if (this.isColor)
            {
                // Labels drop out in a fixed order as the strip narrows: help text first, then the
                // frame group, then the rotation label. Each one is hidden, together with its
                // spacer, when its top-left corner lies inside one of the labels listed before it.
                if (this.tsslImageRotation.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslSpacer2.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslFrameGroup.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslSpacer1.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslIntensityValue1.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslIntensityValue2.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslIntensityValue3.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslMousePosition.Bounds.Contains(this.tsslHelpText.Bounds.Location))
                {
                    this.tsslHelpText.Visible = false;
                    this.tsslSpacer3.Visible = false;
                }
                else if (!this.tsslHelpText.Visible)
                {
                    // Brings the help text back when the strip width left after it exceeds two
                    // spacers plus the other labels. Example: strip 900, help text 200, spacer 10
                    // and other labels summing 600 gives 700 > 620, so it shows; at a strip of
                    // 800, 600 > 620 fails and it stays hidden. The widths are summed whether or
                    // not those labels are currently visible.
                    if (this.statusStrip.Width - this.tsslHelpText.Width > this.tsslSpacer.Width * 2 + this.tsslMousePosition.Width + this.tsslIntensityValue1.Width + this.tsslIntensityValue2.Width + this.tsslIntensityValue3.Width + this.tsslImageRotation.Width + this.tsslFrameGroup.Width)
                    {
                        this.tsslHelpText.Visible = true;
                        this.tsslSpacer3.Visible = true;
                    }
                }

                // The frame group is tested only against the rotation label, spacer1 and the
                // readouts, never against the help text.
                if (this.tsslImageRotation.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslSpacer1.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslIntensityValue1.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslIntensityValue2.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslIntensityValue3.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslMousePosition.Bounds.Contains(this.tsslFrameGroup.Bounds.Location))
                {
                    this.tsslFrameGroup.Visible = false;
                    this.tsslSpacer2.Visible = false;
                }
                else if (!this.tsslFrameGroup.Visible)
                {
                    if (this.statusStrip.Width - this.tsslFrameGroup.Width > this.tsslSpacer.Width * 2 + this.tsslMousePosition.Width + this.tsslIntensityValue1.Width + this.tsslIntensityValue2.Width + this.tsslIntensityValue3.Width + this.tsslFrameGroup.Width)
                    {
                        this.tsslFrameGroup.Visible = true;
                        this.tsslSpacer2.Visible = true;
                    }
                }

                // The rotation label is hidden last: only the mouse position and intensity
                // readouts can push it out.
                if (this.tsslIntensityValue1.Bounds.Contains(this.tsslImageRotation.Bounds.Location) || this.tsslIntensityValue2.Bounds.Contains(this.tsslImageRotation.Bounds.Location) || this.tsslIntensityValue3.Bounds.Contains(this.tsslImageRotation.Bounds.Location) || this.tsslMousePosition.Bounds.Contains(this.tsslImageRotation.Bounds.Location))
                {
                    this.tsslImageRotation.Visible = false;
                    this.tsslSpacer1.Visible = false;
                }
                else if (!this.tsslImageRotation.Visible)
                {
                    // This threshold leaves out the frame group and help text, so rotation comes
                    // back at a narrower strip than either of the labels hidden ahead of it.
                    if (this.statusStrip.Width - this.tsslImageRotation.Width > this.tsslSpacer.Width * 2 + this.tsslMousePosition.Width + this.tsslIntensityValue1.Width + this.tsslIntensityValue2.Width + this.tsslIntensityValue3.Width)
                    {
                        this.tsslImageRotation.Visible = true;
                        this.tsslSpacer1.Visible = true;
                    }
                }
            }
            else
            {
                // Mono path: same drop order as above, but only the first intensity readout takes
                // part in the overlap tests and width sums.
                if (this.tsslImageRotation.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslSpacer2.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslFrameGroup.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslSpacer1.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslIntensityValue1.Bounds.Contains(this.tsslHelpText.Bounds.Location) || this.tsslMousePosition.Bounds.Contains(this.tsslHelpText.Bounds.Location))
                {
                    this.tsslHelpText.Visible = false;
                    this.tsslSpacer3.Visible = false;
                }
                else if (!this.tsslHelpText.Visible)
                {
                    if (this.statusStrip.Width - this.tsslHelpText.Width > this.tsslSpacer.Width * 2 + this.tsslMousePosition.Width + this.tsslIntensityValue1.Width + this.tsslImageRotation.Width + this.tsslFrameGroup.Width)
                    {
                        this.tsslHelpText.Visible = true;
                        this.tsslSpacer3.Visible = true;
                    }
                }

                if (this.tsslImageRotation.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslSpacer1.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslIntensityValue1.Bounds.Contains(this.tsslFrameGroup.Bounds.Location) || this.tsslMousePosition.Bounds.Contains(this.tsslFrameGroup.Bounds.Location))
                {
                    this.tsslFrameGroup.Visible = false;
                    this.tsslSpacer2.Visible = false;
                }
                else if (!this.tsslFrameGroup.Visible)
                {
                    if (this.statusStrip.Width - this.tsslFrameGroup.Width > this.tsslSpacer.Width * 2 + this.tsslMousePosition.Width + this.tsslIntensityValue1.Width + this.tsslFrameGroup.Width)
                    {
                        this.tsslFrameGroup.Visible = true;
                        this.tsslSpacer2.Visible = true;
                    }
                }

                if (this.tsslIntensityValue1.Bounds.Contains(this.tsslImageRotation.Bounds.Location) || this.tsslMousePosition.Bounds.Contains(this.tsslImageRotation.Bounds.Location))
                {
                    this.tsslImageRotation.Visible = false;
                    this.tsslSpacer1.Visible = false;
                }
                else if (!this.tsslImageRotation.Visible)
                {
                    if (this.statusStrip.Width - this.tsslImageRotation.Width > this.tsslSpacer.Width * 2 + this.tsslMousePosition.Width + this.tsslIntensityValue1.Width)
                    {
                        this.tsslImageRotation.Visible = true;
                        this.tsslSpacer1.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stops a recording in three phases: disarm the camera, wait for frames still queued for
        /// writing to drain, then detach and close the AVI writer, stop the TIFF writer and restore
        /// the toolbar and status text. The disarm and the writer changes happen under the
        /// shared-data lock, and the steps that can fail are passed to cleaner.Clean.
        /// </summary>
        private void StopRecording_runsOnMainThread()
        {
            Verify.IsFalse(this.InvokeRequired, "Expected to only run on the main thread.");

            using (Cleaner cleaner = new Cleaner())
            {
                // stop images from being acquired (but don't disconnect the camera)
                lock (this.liveWindowLockableSharedData)
                {
                    cleaner.Clean(() => liveWindowLockableSharedData.TLCamera.Disarm());
                }

                // Disables the form for the duration of the drain loop below; it is re-enabled
                // only after the title has been restored.
                this.Enabled = false;

                var initialText = this.Text;

                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // Baseline queue length; the loop compares against it to tell whether writing is
                // still making progress.
                var initialNumberOfQueuedFrames = this.liveWindowLockableSharedData.TLCamera.NumberOfQueuedFrames;

                var keepWaitingForChange = true;

                // Timeout for a stalled queue: ten frame times converted from microseconds to
                // milliseconds, plus 5000 ms. Example: a 100000 us frame time gives 100000 × 10 /
                // 1000 + 5000 = 6000 ms.
                var maxStopRecordingWaitTime_ms = (long)(this.liveWindowLockableSharedData.TLCamera.FrameTime_us * 10 / 1000.0 + 5e3);

                do
                {
                    var numberOfQueuedFrames = this.liveWindowLockableSharedData.TLCamera.NumberOfQueuedFrames;

                    // An empty queue means every queued frame has been consumed, so the wait ends
                    // normally.
                    if (numberOfQueuedFrames == 0)
                    {
                        keepWaitingForChange = false;
                    }
                    else
                    {
                        if (initialNumberOfQueuedFrames != numberOfQueuedFrames)
                        {
                            // change detected, go back to waiting because we are still saving data
                            initialNumberOfQueuedFrames = numberOfQueuedFrames;
                            // Restarting on each change makes the timeout measure time without
                            // progress rather than total wait time, so a long queue that keeps
                            // shrinking is not cut off.
                            stopwatch.Restart();
                        }
                        else
                        {
                            if (stopwatch.ElapsedMilliseconds > maxStopRecordingWaitTime_ms)
                            {
                                // No change for longer than the timeout:
                                // FreeAllButGivenNumberOfFrames(0) is called on the remaining
                                // queue, the loop ends, and the count still unwritten is reported.
                                this.liveWindowLockableSharedData.TLCamera.FreeAllButGivenNumberOfFrames(0);
                                keepWaitingForChange = false;

                                MessageReporter.ReportMessage(string.Format("{0} timed out after {1}ms with maximum allowable frame-write time of {2}ms with {3} frames left to write.", "StopRecording_runsOnMainThread", stopwatch.ElapsedMilliseconds, maxStopRecordingWaitTime_ms, numberOfQueuedFrames));
                            }
                            else
                            {
                                // While waiting, the title shows the queue length, for example
                                // "<title> - Finishing recording: 12", and the loop polls every
                                // 250 ms on the UI thread.
                                this.Text = string.Format("{0} - Finishing recording: {1}", initialText, this.liveWindowLockableSharedData.TLCamera.NumberOfQueuedFrames);

                                Thread.Sleep(250);
                            }
                        }
                    }
                } while (keepWaitingForChange);

                // Restores the title captured before the loop so the progress suffix does not
                // remain.
                this.Text = initialText;

                this.Enabled = true;

                // stop recording
                lock (this.liveWindowLockableSharedData)
                {
                    this.tsslLastSavedPath.Text = "Saving.....";

                    // if the AVI video stream is not null, stop recording. Only applicable to non-OMETIFF
                    if (this.liveWindowLockableSharedData.aviVideoStreamOrNull != null)
                    {
                        // Clearing the stream reference first, inside the lock, leaves the shared
                        // data with no stream before the writer itself is detached and closed.
                        this.liveWindowLockableSharedData.aviVideoStreamOrNull = null;

                        if (this.liveWindowLockableSharedData.aviWriterOrNull != null)
                        {
                            // disconnect the reference first on the protected shared data, then close -- closing an aviWriter can take a while and we don't want to lock up acquisition of frames.
                            AviWriter aviWriterToClose = this.liveWindowLockableSharedData.aviWriterOrNull;
                            this.liveWindowLockableSharedData.aviWriterOrNull = null;

                            cleaner.Clean(() => aviWriterToClose.Close());
                        }

                        // The rotation buttons are re-enabled only on this AVI path.
                        this.tsbRotate90Clockwise.Enabled = true;
                        this.tsbRotate90CounterClockwise.Enabled = true;
                    }

                    cleaner.Clean(() => { this.tsslLastSavedPath.Text = "Last Image Saved: " + this.m_recordingFilePath; });

                    // Cleared in the same locked block that resets the button to Start Recording,
                    // so the multipage TIFF flag and the toolbar change together.
                    this.isSavingMultipageTiff_volatile = false;

                    this.tsbCreateMovie.Text = "Start Recording";
                    this.tsbCreateMovie.Image = Properties.Resources.Save_rec_32;

                    this.m_frameGroupData.m_FPS = 0;
                }

                // handle multipage images
                lock (this.tiffImageWriter_lockable)
                {
                    // Multipage TIFF output is stopped under the TIFF writer's own lock, after the
                    // shared-data lock has been released, so the two locks are not held together
                    // here.
                    cleaner.Clean(() => this.tiffImageWriter_lockable.StopWrite(this.MessageReporter));
                }

                // Restarts the write-speed stopwatch so its next reading counts from the end of
                // this recording.
                this.diagnosticsWriteSpeedStopwatch.Restart();

                // Listeners are told acquisition has stopped (both flags false) only after every
                // writer has been closed.
                cleaner.Clean(() => AcquisitionStateChangedEvent?.Invoke(false, false));
                cleaner.Clean(UpdateFrameGroup);
                this.pbDisplay.Invalidate();

                cleaner.Clean(UpdateDroppedFrames);
            }
        }

        /// <summary>
        /// Sets the display range so the darkest 1% and brightest 1% of pixels fall outside it. A
        /// cumulative histogram is built with GetChannelSum for each intensity bin, normalised to
        /// fractions of the total, then scanned from each end. The length of histogram[0] fixes the
        /// number of bins; a length of 0 makes the first assignment below throw.
        /// </summary>
        public void StretchContrast(int[][] histogram)
        {
            Verify.IsNotNull(histogram, "histogram");

            float[] cumulativeNumberOfPixelsPerIntensity = new float[histogram[0].Length];

            cumulativeNumberOfPixelsPerIntensity[0] = GetChannelSum(0, histogram);

            for (var histogramIndex = 1; histogramIndex < cumulativeNumberOfPixelsPerIntensity.Length; histogramIndex++)
            {
                // Running total: entry i holds the sum for bins 0 through i.
                cumulativeNumberOfPixelsPerIntensity[histogramIndex] = cumulativeNumberOfPixelsPerIntensity[histogramIndex - 1] + GetChannelSum(histogramIndex, histogram);
            }

            // normalize
            for (var histogramIndex = 0; histogramIndex < cumulativeNumberOfPixelsPerIntensity.Length; histogramIndex++)
            {
                // Divides by the last entry, which is the total; that entry is itself divided
                // last, so every earlier bin uses the original total and the last ends at exactly
                // 1. If every entry is 0 they all become NaN, neither search below matches, and
                // the previous display range is kept.
                cumulativeNumberOfPixelsPerIntensity[histogramIndex] /= cumulativeNumberOfPixelsPerIntensity[cumulativeNumberOfPixelsPerIntensity.Length - 1];
            }

            // search from beginning for one percent
            for (var histogramIndex = 0; histogramIndex < cumulativeNumberOfPixelsPerIntensity.Length; histogramIndex++)
            {
                if (cumulativeNumberOfPixelsPerIntensity[histogramIndex] >= 0.01f)
                {
                    // The minimum is one bin below the first bin reaching 1%, clamped at 0.
                    // Example: if the cumulative fraction first reaches 0.01 at bin 120, the
                    // minimum is 119.
                    displayMinimumIntensity = Math.Max(histogramIndex - 1, 0);
                    break;
                }
            }

            // search from end for 99 percent
            for (var histogramIndex = cumulativeNumberOfPixelsPerIntensity.Length - 1; histogramIndex >= 0; histogramIndex--)
            {
                if (cumulativeNumberOfPixelsPerIntensity[histogramIndex] <= 0.99f)
                {
                    // The maximum is one bin above the highest bin still at or below 99%, clamped
                    // to the last bin. Example: with 4096 bins, if bin 3000 is the highest at or
                    // below 0.99, the maximum is 3001.
                    displayMaximumIntensity = Math.Min(histogramIndex + 1, cumulativeNumberOfPixelsPerIntensity.Length - 1);
                    break;
                }
            }

            AutoScaleIntensityCompleteEvent?.Invoke(displayMinimumIntensity, displayMaximumIntensity);

            UpdateDisplayParameters(displayMinimumIntensity, displayMaximumIntensity, !this.m_IsAcquiringImages);
        }

        /// <summary>
        /// Ends a single-frame snapshot on the UI thread: clears the snap request and disarms the
        /// camera, restores the frames-per-trigger value saved before the snap, re-enables the
        /// acquisition buttons and restores the frame-rate settings. UpdateGUI_noThrow runs in the
        /// finally block, so the GUI is refreshed even when the thread check or a camera call
        /// throws.
        /// </summary>
        private void TerminateSnapshot_runsOnMainThread()
        {
            try
            {
                Verify.IsFalse(this.InvokeRequired, "Expected to run only on the UI thread.");

                // stop capturing once a snapshot has been taken
                lock (this.liveWindowLockableSharedData)
                {
                    this.liveWindowLockableSharedData.DoSnap = false;
                    this.liveWindowLockableSharedData.TLCamera.Disarm(); //disarm camera as snapshot is completed

                    if (this.liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull != null)
                    {
                        // A saved value is restored only when one exists, and the saved value is
                        // then cleared so a later call does not apply it again.
                        this.liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = (UInt32)this.liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull;
                    }

                    this.liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull = null;
                }

                AcquisitionStateChangedEvent?.Invoke(false, false);

                this.tsbSnapshot.Checked = false;
                this.tsbSnapshot.Enabled = true;
                this.tsbLiveCapture.Enabled = true;
                this.tsbCreateMovie.Enabled = true;
                this.tsbTimedSeries.Enabled = true;

                // Frame-rate control is restored only for cameras reporting a positive maximum
                // frame rate, using the values kept in isFrameRateControlEnabled_preSnapshot and
                // frameRateControlValue_preSnapshot.
                if (this.TELDEVIACameraSettingsDialog.TLCamera.FrameRateControlValueRange_fps.Maximum > 0)
                {
                    lock (this.liveWindowLockableSharedData)
                    {
                        this.liveWindowLockableSharedData.TLCamera.IsFrameRateControlEnabled = this.isFrameRateControlEnabled_preSnapshot;

                        this.liveWindowLockableSharedData.TLCamera.FrameRateControlValue_fps = this.frameRateControlValue_preSnapshot;
                    }
                }
            }
            finally
            {
                this.UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Timer tick that copies the camera's measured frame rate into the frame group display, or
        /// 0 when no camera is set. Any exception is swallowed, so a failed tick leaves the stored
        /// rate unchanged.
        /// </summary>
        private void timerFPS_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.liveWindowLockableSharedData.TLCamera == null) //The camera is null, just hide all the frame information and stop.
                {
                    m_frameGroupData.m_FPS = 0;
                    UpdateFrameGroup();
                    return;
                }

                m_frameGroupData.m_FPS = this.liveWindowLockableSharedData.TLCamera.GetMeasuredFrameRate();
                UpdateFrameGroup();
            }
            catch
            {
                //If the user disconnects the camera when this timer event fires, suppress any additional errors.
            }
        }

        /// <summary>
        /// Ends the highlight on the save, annotation and connection labels by restoring default
        /// colours and clearing the connection text, then stops its own timer so the reset happens
        /// once per start.
        /// </summary>
        private void timerSaveNotificationFlash_Tick(object sender, EventArgs e)
        {
            this.tsslLastSavedPath.BackColor = SystemColors.Control;
            this.tsslAnnotationNotification.BackColor = SystemColors.Control;
            this.tsslAnnotationNotification.ForeColor = Color.Black;
            this.tsslConnectionNotification.BackColor = SystemColors.Control;
            this.tsslConnectionNotification.Text = string.Empty;

            this.m_timerSaveNotificationFlash.Stop();
        }

        /// <summary>
        /// Empty handler: diagnostics messages from the camera are ignored.
        /// </summary>
        public static void TLCamera_OnDiagnosticsMessage(ITLCamera sender, DiagnosticsMessageEventArgs eventArgs) { }

        /// <summary>
        /// Worker-thread handler for each frame the camera signals. It takes the pending frame,
        /// records its relative timestamp under the lock, optionally averages it, and routes it to
        /// the colour, polarization or mono path; whichever path runs, the frame's image data is
        /// released back to the camera afterwards.
        /// </summary>
        public void TLCamera_OnImageFrameAvailable_runsOnWorkerThread(ITLCamera sender, EventArgs eventArgs)
        {
            // mark that we want the worker thread to stay alive to process the image frames...
            this.isContinueProcessingSDKImagesRequested = true;

            // With no pending frame the call does nothing beyond setting the flag above.
            Frame newFrame = sender.GetPendingFrameOrNull();

            if (newFrame != null)
            {
                var imageDataRawPointer = ((IImageDataUShort1D)newFrame.ImageData).ImageData_monoOrBGR;

                lock (this.liveWindowLockableSharedData)
                {
                    this.liveWindowLockableSharedData.timeStampRelative_ns_OrNull = newFrame.TimeStampRelative_ns_OrNull;
                }

                // With averaging on, frames are accumulated until imageAverager reports ready;
                // each frame taken before that is released and produces no display update.
                if (this.TELDEVIACameraSettingsDialog.FramesToAverage > 1)
                {
                    this.imageAverager.AddNewData(imageDataRawPointer);

                    if (this.imageAverager.IsReady())
                    {
                        // From here on imageDataRawPointer holds the averaged data instead of the
                        // frame's own buffer, while newFrame still supplies size, bit depth and
                        // frame number.
                        imageDataRawPointer = this.imageAverager.GetAverage();
                    }
                    else
                    {
                        ((ITLCameraInternal)sender).ReleaseImageData(newFrame.ImageData);
                        return;
                    }
                }

                // Colour takes priority: a colour camera reaches the polarization or mono path
                // only when isForcedUnprocessed is set. The polarization path is also taken for
                // any camera whose polarTransform is TotalIntensity.
                if (this.isColor && !this.isForcedUnprocessed)
                {
                    OnImageFrameAvailableHandleColor_RunsOnWorkerThread(newFrame, imageDataRawPointer);
                }
                else if (this.isPolarized || this.polarTransform == PolarizationTransformType.TotalIntensity)
                {
                    OnImageFrameAvailableHandlePolarization_RunsOnWorkerThread(newFrame, imageDataRawPointer);
                }
                else
                {
                    // Full-scale value for the frame's bit depth, (1 << BitDepth) - 1: 12 bits
                    // gives 4095 and 16 bits gives 65535, used as the mono scale maximum.
                    ushort max = (ushort)((1 << newFrame.ImageData.BitDepth) - 1);
                    this.dataUnitLabel = "Intensity";
                    this.dataUnitSymbol = string.Empty;
                    this.polarMaxScaleValue = max;
                    this.polarMinScaleValue = 0;

                    // Critical that this is set BEFORE calling ProcessFrame_RunsOnWorkerThread since it will be referred to in there.
                    this.currentImagePolarizationTransformType = PolarizationTransformType.TotalIntensity;

                    // Averaged data is rewrapped as a monochrome image with the frame's width,
                    // height and bit depth; without averaging the frame's own image data is passed
                    // straight through.
                    if (this.TELDEVIACameraSettingsDialog.FramesToAverage > 1)
                    {
                        ImageDataUShort1D averagedImageData = new ImageDataUShort1D(
                        imageDataRawPointer,
                        newFrame.ImageData.Width_pixels,
                        newFrame.ImageData.Height_pixels,
                        newFrame.ImageData.BitDepth,
                        ImageDataFormat.MonoChrome);

                        ProcessFrame_RunsOnWorkerThread(averagedImageData, newFrame.FrameNumber);
                    }
                    else
                    {
                        // Processing happens before the release that follows this block, so
                        // ProcessFrame_RunsOnWorkerThread has to be done with newFrame.ImageData
                        // by the time it returns.
                        ProcessFrame_RunsOnWorkerThread((IImageDataUShort1D)newFrame.ImageData, newFrame.FrameNumber);
                    }
                }

                ((ITLCameraInternal)sender).ReleaseImageData(newFrame.ImageData);
            }
        }

        /// <summary>
        /// Toggles a plugin's window: CreateGUI is called every time, and the new form is kept only
        /// when no open form of the same type and name is in activePluginForms. When a match
        /// exists, the new form and the open one are both disposed and the open one is removed from
        /// the list, which is the closing half of the toggle. The ref parameter is not reassigned.
        /// </summary>
        private void TogglePluginGUI(ref IThorCamPlugin_v1 tPlugin)
        {
            Form plugGUI = tPlugin.CreateGUI();

            foreach (Form pf in activePluginForms)
            {
                // Disposed forms are skipped, so a plugin window the user closed directly is
                // opened anew on the next click.
                if (pf.GetType() == plugGUI.GetType() && pf.Name == plugGUI.Name && !pf.IsDisposed)
                {
                    plugGUI.Dispose();
                    pf.Close();
                    pf.Dispose();
                    this.activePluginForms.Remove(pf);
                    // Returning right after Remove means the foreach does not continue over the
                    // modified list.
                    return;
                }
            }

            // Owned by the live window, the plugin form stays above it and is minimized and closed
            // along with it.
            plugGUI.Owner = this;
            plugGUI.TopLevel = true;
            this.activePluginForms.Add(plugGUI);

            plugGUI.Load += (object sender, EventArgs args) =>
            {
                PositionForm(plugGUI);
            }; //reposition when we load

            plugGUI.Show();
        }

        private void toolStrip1_MouseEnter(object sender, EventArgs e)
        {
            this.tsMain.Focus();
        }

        #endregion Private Methods

        #region Public Methods

        public override string ToString()
        {
            return CameraName;
        }

        #endregion Public Methods

        #region Private Event Handlers

        /// <summary>
        /// Clears any annotation drawing first, then flips the ROI button from its state after that
        /// clear and updates the cursor to match.
        /// </summary>
        private void tsbAnalysisROI_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_Annotate_Display();
                tsbAnalysisROI.Checked = !tsbAnalysisROI.Checked;
                UpdateCursor();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        /// <summary>
        /// Process.Start with a folder path opens it in the shell's file browser; a missing folder
        /// is reported instead of attempting the launch.
        /// </summary>
        private void tsbBrowseQuickSaveImages_Click(object sender, EventArgs e)
        {
            try
            {
                if (System.IO.Directory.Exists(this.m_saveConfigurationWindow.LASTSAVEFOLDERPATH))
                {
                    System.Diagnostics.Process.Start(this.m_saveConfigurationWindow.LASTSAVEFOLDERPATH);
                }
                else
                {
                    MessageReporter.ReportMessage("The path to your quick saved images does not exist.\nTry quick saving an image or manually creating your save folder first.", null, MessageTypeHint.MTH_EXCEPTION);
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage("Unable to launch explorer at save folder location.", ex.Message, MessageTypeHint.MTH_EXCEPTION);
            }
        }

        /// <summary>
        /// Launches the plugin stored in the clicked button's Tag. Camera-specific plugins are
        /// first given the camera, and a failed initialize is raised as an exception; every plugin
        /// is then initialized with this window and wndColor, and only plugins with a GUI have
        /// their window toggled. The whole sequence, including showing the window, runs under the
        /// shared-data lock.
        /// </summary>
        private void tsbCameraInfo_Click(object s, EventArgs e)
        {
            try
            {
                lock (this.liveWindowLockableSharedData)
                {
                    // If the sender is not a ToolStripButton, sourceMenuItem is null and the Tag
                    // access throws, which the catch reports.
                    var sourceMenuItem = s as ToolStripButton;

                    var plugin = sourceMenuItem.Tag as IThorCamPlugin_v1;

                    var cameraPlugin = plugin as ICamera_TELDEVIA_v1;

                    if (cameraPlugin != null)
                    {
                        if (cameraPlugin.Initialize(this.liveWindowLockableSharedData.TLCamera) == false)
                        {
                            throw new GeneralException("Cannot initialize plugin.");
                        }
                    }

                    // A Tag that is not a plugin ends the click here without error.
                    if (plugin == null)
                        return;

                    plugin.Initialize(this, this.wndColor);

                    if (plugin.HasGUI == false)
                        return;

                    this.TogglePluginGUI(ref plugin);
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        private void tsbChooseColor_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts at the current annotation colour; anything but OK leaves the
                // colour unchanged.
                var cd = new ColorDialog();
                cd.Color = this.annotationColor;

                if (cd.ShowDialog(this) == DialogResult.OK)
                {
                    this.annotationColor = cd.Color;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        /// <summary>
        /// Acts as a one-step undo: removes the most recent annotation and keeps the current
        /// drawing tool selected. When the list is already empty, the click instead turns
        /// annotation mode off.
        /// </summary>
        private void tsbClearAnnotations_Click(object sender, EventArgs e)
        {
            try
            {
                this.drawAnnotation = false;
                if (this.annotationObjects.Count > 0)
                {
                    // The mode is saved before Clear_Annotate_Display and restored after, and the
                    // matching tool button is re-checked, so the active tool stays in effect after
                    // the clear.
                    AnnotationMode savedAnnotateMode = AnnotateMode;
                    this.annotationObjects.RemoveAt(this.annotationObjects.Count - 1);
                    Clear_Annotate_Display();
                    AnnotateMode = savedAnnotateMode;

                    if (AnnotateMode == AnnotationMode.ROI_CIRCLE)
                    {
                        this.tsbDrawCircle.Checked = true;
                    }
                    else if (AnnotateMode == AnnotationMode.FREE_LINE)
                    {
                        this.tsbDrawFreehandLine.Checked = true;
                    }
                    else if (AnnotateMode == AnnotationMode.LINE)
                    {
                        this.tsbDrawLine.Checked = true;
                    }
                    else if (AnnotateMode == AnnotationMode.ROI_RECT)
                    {
                        this.tsbDrawRectangle.Checked = true;
                    }
                    else if (AnnotateMode == AnnotationMode.TEXT)
                    {
                        this.tsbDrawText.Checked = true;
                    }
                    else if (AnnotateMode == AnnotationMode.MEASURE_LINE)
                    {
                        this.tsbDrawMeasureLine.Checked = true;
                    }
                    else if (AnnotateMode == AnnotationMode.TIME_STAMP)
                    {
                        this.tsbDrawTimeStamp.Checked = true;
                    }
                }
                else
                {
                    Clear_Annotate_Display();
                    AnnotateMode = AnnotationMode.NONE;
                }

                this.pbDisplay.Invalidate();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        /// <summary>
        /// The click-counter dialog is repositioned only when it is about to become active, then
        /// its active state is flipped.
        /// </summary>
        private void tsbClickerCounter_Click(object sender, EventArgs e)
        {
            Clear_Annotate_Display();

            if (!this.clickCounterDialog.IsActive)
            {
                PositionForm(this.clickCounterDialog);
            }

            this.clickCounterDialog.IsActive = !this.clickCounterDialog.IsActive;
        }

        /// <summary>
        /// Drops any plugin-generated bitmap, then toggles recording. When starting (button not yet
        /// checked) a yellow "Preparing..." label is painted at once with Update, since
        /// ToggleRecording runs synchronously on the UI thread before the next normal repaint; the
        /// label is cleared once ToggleRecording returns.
        /// </summary>
        private void tsbCreateMovie_Click(object sender, EventArgs e)
        {
            if (this.pluginGeneratedBitmap != null)
            {
                var oldReferenceToDispose = this.pluginGeneratedBitmap;
                // The field is nulled before Dispose so nothing reading it afterwards gets a
                // disposed bitmap.
                this.pluginGeneratedBitmap = null;
                oldReferenceToDispose.Dispose();
            }

            if (!this.tsbCreateMovie.Checked)
            {
                this.tsslLastSavedPath.Text = "Preparing...";
                this.tsslLastSavedPath.BackColor = Color.Yellow;
                this.Update();
            }

            ToggleRecording(null);
            this.tsslLastSavedPath.Text = string.Empty;
            this.tsslLastSavedPath.BackColor = Color.Empty;
        }

        /// <summary>
        /// The display settings window is repositioned only when opening, then its visibility is
        /// flipped.
        /// </summary>
        private void tsbDisplaySettings_Click(object sender, EventArgs e)
        {
            if (!this.displaySettings.Visible)
            {
                PositionForm(displaySettings);
            }

            this.displaySettings.Visible = !this.displaySettings.Visible;
        }

        private void tsbDrawCircle_Click(object sender, EventArgs e)
        {
            try
            {
                // The new checked state is taken before Clear_Annotate_Display, so the toggle
                // follows the state the user clicked whatever the clear does to the buttons;
                // checked sets ROI_CIRCLE and unchecked sets NONE. The other draw-tool handlers
                // below follow the same pattern.
                var checkedState = !this.tsbDrawCircle.Checked;
                Clear_Annotate_Display();
                this.tsbDrawCircle.Checked = checkedState;
                this.AnnotateMode = checkedState == true ? AnnotationMode.ROI_CIRCLE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        private void tsbDrawFreehandLine_Click(object sender, EventArgs e)
        {
            try
            {
                var checkedState = !this.tsbDrawFreehandLine.Checked;
                Clear_Annotate_Display();
                this.tsbDrawFreehandLine.Checked = checkedState;
                this.AnnotateMode = checkedState == true ? AnnotationMode.FREE_LINE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        private void tsbDrawLine_Click(object sender, System.EventArgs e)
        {
            try
            {
                var checkedState = !this.tsbDrawLine.Checked;
                Clear_Annotate_Display();
                this.tsbDrawLine.Checked = checkedState;
                this.AnnotateMode = checkedState == true ? AnnotationMode.LINE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        private void tsbDrawRectangle_Click(object sender, EventArgs e)
        {
            try
            {
                var checkedState = !this.tsbDrawRectangle.Checked;
                Clear_Annotate_Display();
                this.tsbDrawRectangle.Checked = checkedState;
                this.AnnotateMode = checkedState == true ? AnnotationMode.ROI_RECT : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        private void tsbDrawText_Click(object sender, System.EventArgs e)
        {
            try
            {
                var checkedState = !this.tsbDrawText.Checked;
                Clear_Annotate_Display();
                this.tsbDrawText.Checked = checkedState;
                this.AnnotateMode = checkedState == true ? AnnotationMode.TEXT : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.MTH_EXCEPTION);
            }
        }

        /// <summary>
        /// Same toggle pattern as the other draw tools but without a try/catch, so an exception
        /// here is not passed to MessageReporter.
        /// </summary>
        private void tsbDrawTimeStamp_Click(object sender, EventArgs e)
        {
            var checkedState = !this.tsbDrawTimeStamp.Checked;
            Clear_Annotate_Display();
            this.tsbDrawTimeStamp.Checked = checkedState;
            this.AnnotateMode = checkedState == true ? AnnotationMode.TIME_STAMP : AnnotationMode.NONE;
        }

        /// <summary>
        /// Flips the displayed image in place: the button and m_flipImageHorizontal are toggled
        /// first, even with no image, then the current raw data (and the saturation data when
        /// full-scale indicators are on) has its columns reversed before the display is rebuilt.
        /// </summary>
        private void tsbFlipHorizontal_Click(object sender, EventArgs e)
        {
            this.tsbFlipHorizontal.Checked = !this.tsbFlipHorizontal.Checked;
            this.m_flipImageHorizontal = !this.m_flipImageHorizontal;

            lock (this.liveWindowLockableSharedData)
            {
                if (this.liveWindowLockableSharedData.ImageInfo_orNull == null ||
                    this.liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                {
                    // Nothing to redraw yet; the flag toggle above still stands.
                    return;
                }

                UInt16[] imageData = this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D;

                // Reverses the columns of the current raw data in place, given the last received
                // height and width and the image's channel count.
                BitmapUtilities.ReverseColumns(imageData, (uint)this.lastReceivedImageHeight_pixels, (uint)this.lastReceivedImageWidth_pixels, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels);

                if (this.isRequestingFullScaleIndicators)
                {
                    BitmapUtilities.ReverseColumns(this.liveWindowLockableSharedData.intensitySaturatedPolarizationData, (uint)this.lastReceivedImageHeight_pixels, (uint)this.lastReceivedImageWidth_pixels, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels);
                }

                this.tsbFlipImageSupport_caller_must_lock_lockableSharedData(ref imageData);
            }
        }

        /// <summary>
        /// Rebuilds everything that shows the current image after it changed: stores the data,
        /// refreshes the lookup tables for the bit depth, redraws the display bitmap, and updates
        /// any visible profile and peek windows and the XY status. The caller must hold the lock on
        /// liveWindowLockableSharedData, and ImageInfo_orNull must be set.
        /// </summary>
        private void tsbFlipImageSupport_caller_must_lock_lockableSharedData(ref UInt16[] rawImageData)
        {
            Verify.IsNotNull(this.liveWindowLockableSharedData.ImageInfo_orNull, "ImageInfo_orNull");

            SetImageData_must_lock_lockableSharedData(rawImageData, this.lastReceivedImageWidth_pixels, this.lastReceivedImageHeight_pixels, this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels, this.liveWindowLockableSharedData.BitDepth);

            UpdateBitmapLUTs((uint)this.liveWindowLockableSharedData.BitDepth);

            UpdateDisplayBitmap();

            this.pbDisplay.Invalidate();

            // PerformProfile is called once per visible profile window, so with both open it runs
            // twice.
            if (lineProfileWindowHorizontal?.Visible == true)
            {
                PerformProfile();
            }

            if (lineProfileWindowVertical?.Visible == true)
            {
                PerformProfile();
            }

            if (m_peekWindow.Visible)
            {
                // Three-channel data goes to the peek window as colour (BGR), and anything else as
                // mono.
                var structure = this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3
                    ? LineProfileWindow.DataStructure.BGR_48Bit
                    : LineProfileWindow.DataStructure.GRAY_12bit;

                // The peek window gets the full raw data together with the current scale limits
                // and unit symbol last set by the frame path.
                m_peekWindow.SetData(this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D,
                    lastReceivedImageWidth_pixels,
                    lastReceivedImageHeight_pixels,
                    structure,
                    this.polarMinScaleValue,
                    this.polarMaxScaleValue,
                    this.liveWindowLockableSharedData.BitDepth,
                    this.dataUnitSymbol);
            }

            UpdateXYIStatus();
        }

        #endregion Private Event Handlers
    }
}
#pragma warning restore 0612
