/*
 * Turns edits in the camera settings dialog's spinners, radio buttons and check boxes into camera
 * changes. It also fills those controls from the camera's current state. Most exposure,
 * frame-rate, black-level and trigger-count edits are stored in nullable requested fields instead
 * of being written to the camera at once, while trigger polarity and data rate are written
 * directly. ROI, offset and binning edits only set isROIBinDirty; ApplyROI later pushes them,
 * either when the frame-rate value changes or when the acquisition state changes. Handlers that
 * set an isSetting...Programmatically flag exit early, so values filled in by code are not treated
 * as user requests. Most handlers catch and report exceptions through MessageReporter and finish
 * with UpdateGUI_noThrow. On every path, the one-shot post-construction timer tick configures the
 * EEP controls, raises the first image-dimension and image-type events when a listener exists, and
 * then disposes its timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.TLCamera;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using ColorSpace = Thorlabs.TELDEVIA.ThorCamInterfaces.ColorSpace;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public partial class TELDEVIACameraSettingsDialog : Form
    {
        /// <summary>
        /// Raised only through RaisePolarizedImageTypeChangedEvent, which uses a null-conditional
        /// invoke, so it is safe to have no subscribers.
        /// </summary>
        public event TELDEVIACameraSettingsDialog.PolarizedImageTypeChangedHandler PolarizedImageTypeChanged;

        /// <summary>
        /// Builds a diagonal 3x3 gain matrix from the three whiteBalanceGain fields and applies it
        /// with the given transform. The caller must set those fields first. Returns false, after
        /// reporting a critical message, when ApplyChromaticAdaptationMatrix reports failure.
        /// </summary>
        private bool InvokeCommonColorBalanceCode(Thorlabs.TELDEVIA.ThorCamInterfaces.ColorSpace transform)
        {
            // Indices 0, 4 and 8 form the diagonal, so each channel is only scaled and never
            // mixed. For example, gains of 1.2, 1.0 and 0.8 give {1.2,0,0, 0,1.0,0, 0,0,0.8}.
            float[] whiteBalanceGains =
                {
                    (float)whiteBalanceGainRed,
                    0f,
                    0f,
                    0f,
                    (float)whiteBalanceGainGreen,
                    0f,
                    0f,
                    0f,
                    (float)whiteBalanceGainBlue
                };

            // The result is only a success flag; no exception from the apply step reaches this
            // method, so failure is detected by the bool alone.
            bool ok = ApplyChromaticAdaptationMatrix(whiteBalanceGains, transform);

            if (!ok)
            {
                MessageReporter.ReportMessage("Unable to apply new color balance gains.", "We are eating an exception in the function call above - walk in and see what happened.", MessageTypeHint.CRITICAL);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the "Model" entries of both dictionaries by exact string match. If both lack
        /// the key, each side defaults to an empty string and the models count as the same.
        /// </summary>
        private bool IsCameraModelTheSame(ISettingDictionary cameraSettings, ISettingDictionary loadingSettings)
        {
            return cameraSettings.GetAsString("Model", string.Empty) == loadingSettings.GetAsString("Model", string.Empty);
        }

        /// <summary>
        /// Uses each NumericUpDown's Tag as a boxed bool guard, which keeps a width change and its
        /// height change from feeding back into each other. Both Tags must already hold a bool,
        /// because the unboxing cast throws on null or on any other type.
        /// </summary>
        private void ManageAspectRatio(NumericUpDown instigator, NumericUpDown toBeUpdated)
        {
            // With the aspect ratio unlocked, only the stored ratio is recomputed and the partner
            // control is left alone.
            if (cbROI_MaintainAspectRatio.Checked == false)
            {
                UpdateROIAspectRatio();
                return;
            }

            // A false Tag means this control started the change. It marks itself busy and then
            // pushes the ratio onto its partner.
            if ((bool)instigator.Tag == false)
            {   // I'm the initiator of a change so all other controls should update accordingly
                instigator.Tag = true;
                ApplyROIAspectRatioToControl(instigator, toBeUpdated);
            }
            else
            {   // I'm being updated by someone else and I don't want to update them back. Reset the instigator so we can now be a driver again.
                // Both flags are cleared here, so the next user edit on either control is treated
                // as a fresh change that drives the other one.
                instigator.Tag = false;
                toBeUpdated.Tag = false;
            }
        }

        /// <summary>
        /// The spinner's value is not read here. Any change simply re-triggers a "Grey World"
        /// software white balance request, and only while auto white balance is checked.
        /// </summary>
        private void nudAutoWhiteBalancePerFrame_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbAutoWhiteBalance.Checked)
                {
                    SoftwareWhiteBalanceRequest?.Invoke("Grey World");
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// A binning change only marks the ROI as dirty; ApplyROI sends it to the camera later.
        /// </summary>
        private void nudBinX_ValueChanged(object sender, EventArgs e)
        {
            isROIBinDirty = true;
        }


        /// <summary>
        /// Same as the X binning handler: the value is picked up later by ApplyROI.
        /// </summary>
        private void nudBinY_ValueChanged(object sender, EventArgs e)
        {
            isROIBinDirty = true;
        }

        /// <summary>
        /// Stores the black level as a pending request and does not write it to the camera here.
        /// </summary>
        private void nudBlackLevel_ValueChanged(object sender, EventArgs e)
        {
            // Skips values set by code while the controls are being filled, so they are not stored
            // back as user requests.
            if (isSettingBlackLevelProgrammatically)
            {
                return;
            }

            try
            {
                // The explicit decimal-to-uint cast truncates any fraction and throws
                // OverflowException for negative values; the catch below reports such failures.
                requestedBlackLevel_nullable = new uint?((uint)nudBlackLevel.Value);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// The blue channel's spinner and track bar are kept in step by CommonColorBalanceUpdate
        /// before listeners are told. If that update throws, ColorParametersChanged is not raised.
        /// </summary>
        private void nudBlueGain_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                CommonColorBalanceUpdate(ref nudBlueGain, ref trackBarBlueGain);
                ColorParametersChanged?.Invoke();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Converts the requested exposure to microseconds, ignores a request equal to the camera's
        /// current exposure, may disarm the camera, and clamps the value on TLCamera2. The result
        /// is stored in requestedExposure_us_nullable. The finally block refreshes the GUI on every
        /// path, including the early return.
        /// </summary>
        private void nudExposure_ValueChanged(object sender, EventArgs e)
        {
            // Values set by code are ignored, so filling the spinner does not create a new pending
            // exposure.
            if (isSettingExposureProgrammatically)
            {
                return;
            }

            try
            {
                // The spinner is in milliseconds, and multiplying by 1000 gives microseconds.
                // For example, 2.5 ms becomes 2500. Every comparison and clamp below works in
                // microseconds.
                uint requestedExposure_us = (uint)Math.Round(nudExposure_ms.Value * 1000);

                // The current value is compared with the rounded request. Math.Round on a decimal
                // rounds midpoints to even, so 1.0005 ms becomes 1000 µs, not 1001.
                uint currentExposure_us = TLCamera.ExposureTime_us;

                // An unchanged exposure leaves the pending request untouched; the finally block
                // still updates the GUI.
                if (requestedExposure_us == currentExposure_us)
                {
                    return;
                }

                // The test uses the camera's current exposure, not the requested one, above 500000
                // µs (500 ms). All four conditions must hold: the camera is armed, it is in
                // software-triggered mode, and frames per trigger is unlimited (0).
                if (currentExposure_us > 500000u && TLCamera.IsArmed &&
                    TLCamera.OperationMode == OperationMode.SoftwareTriggered && TLCamera.FramesPerTrigger_zeroForUnlimited == 0)
                {
                    // In 32 bit TELDEVIA CLI after 524 ms it will timeout if Disarm() hasn't been called so we 
                    // need to disarm if exposure time will be greater than 524 ms.  In 64 bit 
                    // TELDEVIA CLI the timeout is 10000 ms. This is needed in case someone reduces the exposure
                    // time prior to calling ShowDialog() again, and that would only ever happen in 
                    // software-triggered mode.
                    TLCamera.Disarm();

                    // Only records that the camera was disarmed for this request. Nothing in this
                    // handler arms it again.
                    isRearmNeededForRequestedExposure = true;
                }

                // Only TLCamera2 instances are clamped to the cached range. For example, with a
                // maximum of 1000000 µs, a 1500 ms entry (1500000 µs) is stored as 1000000. Other
                // camera types keep the unclamped value.
                if (TLCamera is TLCamera2)
                {
                    if (requestedExposure_us > maxExposureTime_us)
                    {
                        requestedExposure_us = maxExposureTime_us;
                    }
                    else if (requestedExposure_us < minExposureTime_us)
                    {
                        requestedExposure_us = minExposureTime_us;
                    }
                }

                // The value is queued, not written. The camera gets it when pending updates are
                // processed.
                requestedExposure_us_nullable = new uint?(requestedExposure_us);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }


        /// <summary>
        /// Lowering the exposure maximum pulls a pending or displayed exposure down to the new
        /// limit. For example, a 100 ms maximum with a pending 150000 µs request stores 100000 µs
        /// and calls CheckPendingUpdates. A raised maximum changes nothing.
        /// </summary>
        private void nudExposureMaximum_ms_ValueChanged(object sender, EventArgs e)
        {
            if (isSettingExposureMaximumProgrammatically)
            {
                return;
            }

            try
            {
                // Checks the pending request, scaled to µs, and also the spinner itself, so a
                // stale spinner value above the limit is caught even when nothing is pending.
                if ((requestedExposure_us_nullable != null && (requestedExposure_us_nullable.Value > nudExposureMaximum_ms.Value * 1000)) || (nudExposure_ms.Value > nudExposureMaximum_ms.Value))
                {
                    // The cast truncates fractional microseconds, so a 100.0004 ms maximum becomes
                    // 100000 µs.
                    requestedExposure_us_nullable = new uint?((uint)(nudExposureMaximum_ms.Value * 1000));
                    CheckPendingUpdates();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// With the Equal-Exposure Pulse enabled, the exposure is derived as pulse width plus
        /// sensor readout time. For example, a 5 ms width with a readout of 10000000 ns (10 ms)
        /// requests (5 + 10) × 1000 = 15000 µs and then processes pending updates. When EEP is
        /// unchecked the spinner has no effect here.
        /// </summary>
        private void nudExposurePulse_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbEEPEnable.Checked)
                {
                    // The readout time is in nanoseconds, so dividing by 1,000,000 gives
                    // milliseconds to match the spinner.
                    decimal sensorReadoutTime_ms = (decimal)(TLCamera.SensorReadoutTime_ns / 1000000.0);
                    requestedExposure_us_nullable = new uint?((uint)((nudEEPWidth.Value + sensorReadoutTime_ms) * 1000));
                    CheckPendingUpdates();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Only stores a frame-rate request while frame-rate control is enabled. Any unapplied ROI
        /// or binning edit is pushed to the camera first, so the camera holds the edited ROI before
        /// the new rate is requested.
        /// </summary>
        private void nudFrameRateControl_ValueChanged(object sender, EventArgs e)
        {
            if (isSettingFrameRateControlValueProgrammatically)
            {
                return;
            }

            try
            {
                if (cbFrameRateControlEnable.Checked)
                {
                    // ROI application is skipped during initialization. The dirty flag is cleared
                    // only if ApplyROI returns without throwing, so a failed apply is retried on
                    // the next change.
                    if (isROIBinDirty && !isInitializingSupport)
                    {
                        ApplyROI();
                        isROIBinDirty = false;
                    }

                    requestedFrameRateControlValue_fps_nullable = new double?((double)nudFrameRateControl_fps.Value);
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Stores the frames-per-trigger request, where 0 means unlimited, and then checks it
        /// against auto exposure.
        /// </summary>
        private void nudFramesPerTrigger_ValueChanged(object sender, EventArgs e)
        {
            if (isSettingFramesPerTriggerProgrammatically)
            {
                return;
            }

            try
            {
                // The request is stored before the check below runs, so it is kept even when the
                // check fails and a critical message is reported.
                requestedFramesPerTrigger_nullable = new uint?((uint)nudFramesPerTriggerEx.Value);

                // Don't let infinite frames per trigger when autoexposure is enabled.  
                // This is dealt with once auto exposure is enabled. This should also
                // be consistent with what happens if AutoExposure is enabled in the 
                // SDK directly.
                Verify.IsTrue(cbAutoExposure.Checked == false || requestedFramesPerTrigger_nullable == 0, "Expected autoexposure to be disabled before setting Frames per Trigger to 1 or more frames.");
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// The Tag holds the last accepted value, so the catch block can restore the spinner to it.
        /// UpdateGUI_noThrow runs afterwards whether or not the store failed.
        /// </summary>
        private void nudFramesToAverage_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                nudFramesToAverage.Tag = nudFramesToAverage.Value;
            }
            catch (Exception ex)
            {
                // Rolls back to the previous Tag value. This unboxing assumes the Tag already
                // holds a decimal from an earlier successful change.
                nudFramesToAverage.Value = (decimal)nudFramesToAverage.Tag;
                MessageReporter.ReportMessage($"Error setting number of frames to average.\n\n{ex.Message}", null, MessageTypeHint.CRITICAL);
            }

            UpdateGUI_noThrow();
        }

        /// <summary>
        /// Both gain spinners share HandleGainValueChanged, so their conversion logic lives in one
        /// place.
        /// </summary>
        private void nudGainCameraUnitsOrNull_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                HandleGainValueChanged();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Same route as the camera-units spinner; only one of the two gain controls is expected to
        /// be in use for a camera.
        /// </summary>
        private void nudGainDiscreteDecibelsOrNull_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                HandleGainValueChanged();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }


        /// <summary>
        /// Same pattern as the blue channel, applied to the green spinner and track bar pair.
        /// </summary>
        private void nudGreenGain_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                CommonColorBalanceUpdate(ref nudGreenGain, ref trackBarGreenGain);
                ColorParametersChanged?.Invoke();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Maps a 0–100 percent spinner value onto the track bar's threshold range, adding 0.5
        /// before the int cast to round to the nearest step. For example, with a range of 100..300
        /// and 33.3%, the result is 100 + 0.333 × 200 + 0.5 = 167.1, so the track bar is set to
        /// 167.
        /// </summary>
        private void nudHotPixelCorrectionThreshold_ValueChanged(object sender, EventArgs e)
        {

            try
            {
                tbHotPixelCorrectionThreshold.Value = (int)(hotPixelCorrectionThresholdRange.Minimum +
                                                            (double)(nudHotPixelCorrectionThreshold.Value / (decimal)100.0) *
                                                            (hotPixelCorrectionThresholdRange.Maximum - hotPixelCorrectionThresholdRange.Minimum) + 0.5d);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Same pattern as the blue channel, applied to the red spinner and track bar pair.
        /// </summary>
        private void nudRedGain_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                CommonColorBalanceUpdate(ref nudRedGain, ref trackBarRedGain);
                ColorParametersChanged?.Invoke();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// The width's Tag is cleared before ManageAspectRatio runs, so the height acts as
        /// instigator unless its own Tag is already true from a change it started. Either way the
        /// ROI is marked dirty.
        /// </summary>
        private void nudROI_Height_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                nudROI_Width.Tag = false;
                ManageAspectRatio(nudROI_Height, nudROI_Width);
                isROIBinDirty = true;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Mirror of the height handler, with width as the instigator and height as the control to
        /// update.
        /// </summary>
        private void nudROI_Width_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                nudROI_Height.Tag = false;
                ManageAspectRatio(nudROI_Width, nudROI_Height);
                isROIBinDirty = true;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// An origin change only marks the ROI as dirty for a later ApplyROI.
        /// </summary>
        private void nudROI_X_ValueChanged(object sender, EventArgs e)
        {
            isROIBinDirty = true;
        }

        /// <summary>
        /// Same as the X origin: the Y origin is applied later by ApplyROI.
        /// </summary>
        private void nudROI_Y_ValueChanged(object sender, EventArgs e)
        {
            isROIBinDirty = true;
        }

        /// <summary>
        /// Sizes the tab control so the larger of the general and color layouts fits, with margins
        /// on both sides. For example, tlpGeneral 400×300 at Left 6, tlpColor 380×250 plus a
        /// 80-high image-type table, and a tab page at Left 4, Top 25 give a width of 12 + 400 + 8
        /// = 420 and a height of 12 + 330 + 25 + 4 = 371.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The base call raises the Load event before the controls are measured.
            base.OnLoad(e);

            TabPage firstTabPage = this.tabControlSettings.TabPages[0];

            int maxWidth = Math.Max(tlpGeneral.Width, tlpColor.Width);
            // The color height adds the image-type table's height to the color table's before
            // comparing with the general table.
            int maxHeight = Math.Max(tlpGeneral.Height, tlpColor.Height + tlpColorImageType.Height);

            // The first tab page's Left is used as the border on each side of the tab control's
            // client area.
            int tabPageBuffer = firstTabPage.Left;
            int tableLayoutBuffer = tlpGeneral.Left;

            int dialogWidth =
                tableLayoutBuffer * 2 +
                maxWidth +
                tabPageBuffer * 2;

            int dialogHeight =
                tableLayoutBuffer * 2 +
                maxHeight +
                firstTabPage.Top + // Height of the tabs on the first tab.
                tabPageBuffer;

            this.tabControlSettings.Size = new Size(dialogWidth, dialogHeight);
        }



        /// <summary>
        /// Runs once after the form is built. It sets up the EEP controls from the camera's status
        /// and raises the first image-size and image-type events. It then unhooks, stops and
        /// disposes the timer on every path, including after an exception.
        /// </summary>
        private void postFormConstructionTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Cameras without EEP hide all four EEP controls, and no EEP state is read from
                // the camera.
                if (cachedIsEEPSupported == false)
                {
                    cbEEPEnable.Visible = false;
                    nudEEPWidth.Visible = false;
                    lblEEPPulseWidth.Visible = false;
                    lblEEPPulseWidthUnitsOfMeasure.Visible = false;
                }
                else
                {
                    // The pulse width plus readout time must fit within the maximum exposure,
                    // matching the exposure formula in nudExposurePulse_ValueChanged. For example,
                    // a 1000000 µs maximum and a 20000000 ns readout give 1000 − 20 = 980 ms.
                    nudEEPWidth.Maximum = (decimal)(TLCamera.ExposureTimeRange_us.Maximum / 1000d - TLCamera.SensorReadoutTime_ns / 1000000.0);
                    // EEPWarning is called without a null check below, so its absence is checked
                    // here first.
                    Verify.IsNotNull(EEPWarning, $"{nameof(EEPWarning)}");
                    EEPStatus eepStatus = TLCamera.EEPStatus;
                    // Disabled, Enabled and FeatureUnavailable each set the check box and a
                    // warning. ConditionallyEnabled leaves the check box as it is and only shows a
                    // warning.
                    switch (eepStatus)
                    {
                        case EEPStatus.Disabled:
                            cbEEPEnable.Checked = false;
                            EEPWarning(string.Empty);
                            break;
                        case EEPStatus.Enabled:
                            cbEEPEnable.Checked = true;
                            EEPWarning("Uncheck the Equal-Exposure Pulse to allow parameter changes.");
                            break;
                        case EEPStatus.FeatureUnavailable:
                            cbEEPEnable.Checked = false;
                            EEPWarning("Equal-Exposure Pulse is not generated for the current Exposure and ROI settings.");
                            break;
                        case EEPStatus.ConditionallyEnabled:
                            EEPWarning("Equal-Exposure Pulse is dependent on Exposure and ROI settings - please refer to ThorCam User Manual for details.");
                            break;
                        default:
                            // An unknown status throws. The catch block below then disposes the
                            // timer and reports the error.
                            throw new InvalidOperationException(string.Format("Unexpected EEP status of '{0}'.", eepStatus));
                    }
                    // The pulse width can be edited only while the EEP check box is checked,
                    // whatever branch set it.
                    nudEEPWidth.Enabled = cbEEPEnable.Checked;
                }

                // The first image events are raised only if someone has subscribed to
                // ImageDimensionsChanged by the time the timer fires. Either way the timer is torn
                // down, so without a subscriber these events are never raised by this handler.
                if (ImageDimensionsChanged is not null)
                {
                    // Can't unsubscribe from null Timer so only unsubscribe from Tick.
                    postFormConstructionTimerOrNull.Tick -= postFormConstructionTimer_Tick;
                    // The handler is detached before Stop and Dispose, so no further Tick can
                    // reach this method.
                    postFormConstructionTimerOrNull.Stop();
                    postFormConstructionTimerOrNull.Dispose();
                    postFormConstructionTimerOrNull = null;

                    // ROI Origin is at (0, 0) on startup for all cameras.
                    ImageDimensionsChanged((uint)nudROI_Width.Value, (uint)nudROI_Height.Value);

                    // Bayer sensors start in standard RGB, not forced. Polarized sensors go
                    // through the polarization request path. Every other sensor type is forced to
                    // unprocessed.
                    if (cachedCameraSensorType == CameraSensorType.Bayer)
                    {
                        ColorImageTypeChanged(ColorSpace.StandardRGB, false);
                    }
                    else if (cachedCameraSensorType == CameraSensorType.Polarized)
                    {
                        RequestPolarizedImageTypeUpdate();
                    }
                    else
                    {
                        ColorImageTypeChanged(ColorSpace.Unprocessed, true);
                    }
                }
                else
                {
                    // Can't unsubscribe from null Timer so only unsubscribe from Tick.
                    postFormConstructionTimerOrNull.Tick -= postFormConstructionTimer_Tick;
                    postFormConstructionTimerOrNull.Stop();
                    postFormConstructionTimerOrNull.Dispose();
                    postFormConstructionTimerOrNull = null;
                }
            }
            catch (Exception ex)
            {
                // The timer may already be null if the exception came after teardown, so it is
                // checked before being disposed again.
                if (postFormConstructionTimerOrNull is not null)
                {
                    postFormConstructionTimerOrNull.Tick -= postFormConstructionTimer_Tick;
                    postFormConstructionTimerOrNull.Stop();
                    postFormConstructionTimerOrNull.Dispose();
                    postFormConstructionTimerOrNull = null;
                }

                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
            finally
            {
                // Refreshes the controls after the EEP and visibility changes above, even on
                // failure.
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Adjusts control availability when acquisition starts or stops and pushes any pending ROI
        /// edit while images are being acquired. There is no catch, so exceptions reach the caller
        /// after the GUI refresh in finally.
        /// </summary>
        private void ProcessAcquisitionChangeState(bool isSettingsDialogDisabled)
        {
            try
            {
                // Touches WinForms controls, so it must run on the UI thread; a call from another
                // thread is rejected here.
                Verify.IsFalse(InvokeRequired, "Expected to be on the main thread.");

                // A pending ROI or binning edit is only applied while images are being acquired.
                // When idle, it stays dirty for ApplyROI to pick up later.
                if (isAcquiringImages)
                {
                    if (isROIBinDirty)
                    {
                        ApplyROI();
                        isROIBinDirty = false;
                    }
                }

                cbColorImageType.Enabled = true;

                comboBoxPolarizationImageType.Enabled = true;

                // The timing of this is too complex to safely allow changes between an acquisition sequence.
                // The hot pixel correction threshold is still changeable as it doesn't affect the timing and
                // can be used to correct hot pixels for a moving sample or test conditions.
                cbHotPixelCorrection.Enabled = !isAcquiringImages;

                // Dynamic updates are allowed exactly when the dialog is not disabled, independent
                // of isAcquiringImages.
                IsDynamicParameterUpdateAvailable = isSettingsDialogDisabled == false;
                // Saving and loading camera settings is blocked during acquisition.
                btnSaveCameraSettings.Enabled = !isAcquiringImages;
                btnLoadCameraSettings.Enabled = !isAcquiringImages;
                SetSoftwareTriggerParameters();

                // While images are being acquired this block is skipped, so the data-rate test
                // button keeps whatever enabled state it already had.
                if (isAcquiringImages == false)
                {
                    // Do not allow speed tests - it leaves the SDK-level data rate parameter in an unknown state.
                    btnDataRateTest.Enabled = isUSBCamera;
                }
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Null-conditional invoke, so raising with no subscribers does nothing.
        /// </summary>
        private void RaiseImageTypeChangedEvent(Thorlabs.TELDEVIA.ThorCamInterfaces.ColorSpace colorSpace, bool isForcedUnprocessed)
        {
            ColorImageTypeChanged?.Invoke(colorSpace, isForcedUnprocessed);
        }

        /// <summary>
        /// Mirror of RaiseImageTypeChangedEvent for the polarization transform event.
        /// </summary>
        private void RaisePolarizedImageTypeChangedEvent(PolarizationTransformType polarTransform, bool isForcedUnprocessed)
        {
            PolarizedImageTypeChanged?.Invoke(polarTransform, isForcedUnprocessed);
        }


        /// <summary>
        /// Selecting bulb triggering switches the operation mode, locks the frames-per-trigger
        /// spinner while still queueing its current value, and turns EEP off. The Tag stores the
        /// last successfully applied checked state so a failed switch can be rolled back.
        /// </summary>
        private void rbHWTrigPDX_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbHardwareTriggerBulb.Checked)
                {
                    try
                    {
                        // If the mode change throws, the inner catch restores the radio button
                        // from its Tag without reporting a message.
                        this.SetOperationMode(OperationMode.HardwareTriggered_Bulb);
                        nudFramesPerTriggerEx.Enabled = false;
                        requestedFramesPerTrigger_nullable = new uint?((uint)nudFramesPerTriggerEx.Value);
                        rbHardwareTriggerBulb.Tag = rbHardwareTriggerBulb.Checked;

                        // Bulb mode forces EEP unchecked and disables its check box on cameras
                        // that support EEP.
                        if (cachedIsEEPSupported)
                        {
                            cbEEPEnable.Checked = false;
                            cbEEPEnable.Enabled = false;
                            UpdateEEP();
                        }

                        ShowHideEEPWarningMessage();
                    }
                    catch
                    {
                        Debugging.Break();
                        rbHardwareTriggerBulb.Checked = (bool)rbHardwareTriggerBulb.Tag;
                    }
                }
                else
                {
                    // Any other trigger selection unlocks the frames-per-trigger spinner again.
                    nudFramesPerTriggerEx.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Selecting standard hardware triggering sets the mode and reloads frames per trigger from
        /// the camera. A changed spinner value raises its own ValueChanged handler, which queues
        /// that count. Unlike the bulb handler, there is no GUI refresh in finally.
        /// </summary>
        private void rbHWTrigStandard_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbHardwareTriggerStandard.Checked)
                {
                    try
                    {
                        this.SetOperationMode(OperationMode.HardwareTriggered);
                        // Reads the camera's value after the mode change, so the spinner shows
                        // what the camera now reports.
                        nudFramesPerTriggerEx.Value = TLCamera.FramesPerTrigger_zeroForUnlimited;
                        rbHardwareTriggerStandard.Tag = rbHardwareTriggerStandard.Checked;

                        if (cachedIsEEPSupported)
                        {
                            ShowHideEEPWarningMessage();
                            cbEEPEnable.Enabled = true;
                            UpdateEEP();
                        }
                    }
                    catch
                    {
                        // Rolls the radio button back to the state saved in its Tag after the last
                        // successful switch.
                        rbHardwareTriggerStandard.Checked = (bool)rbHardwareTriggerStandard.Tag;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// A checked low-read-noise button selects the standard stream; otherwise the high-speed
        /// stream is used. Each write reports its own failure. The exposure range is then re-read
        /// from the camera even if the write failed.
        /// </summary>
        private void rbLowReadNoise_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbLowReadNoise.Checked)
                {
                    try
                    {
                        this.TLCamera.DataRate = DataRate.StandardStream;
                    }
                    catch (Exception ex)
                    {
                        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
                    }
                }
                else
                {
                    try
                    {
                        this.TLCamera.DataRate = DataRate.HighSpeedStream;
                    }
                    catch (Exception ex)
                    {
                        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
                    }
                }

                UpdateExposureRangeFromCamera_callsUpdateGUI();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }


        /// <summary>
        /// Applies the software-trigger parameters and queues the spinner's frame count. EEP is
        /// re-enabled only when no hardware trigger is selected and the camera supports it.
        /// </summary>
        private void rbSWTrigger_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetSoftwareTriggerParameters();
                requestedFramesPerTrigger_nullable = new uint?((uint)nudFramesPerTriggerEx.Value);

                if (rbHardwareTriggerNone.Checked && cachedIsEEPSupported)
                {
                    ShowHideEEPWarningMessage();
                    cbEEPEnable.Enabled = true;
                    UpdateEEP();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }

        /// <summary>
        /// Polarity is written only when this button becomes checked; the uncheck event of the pair
        /// does nothing.
        /// </summary>
        private void rbTrigOnHigh_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbHardwareTriggerPolarityOnHigh.Checked)
                {
                    TLCamera.TriggerPolarity = TriggerPolarity.OnHigh;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }



        /// <summary>
        /// Mirror of the on-high handler for the on-low polarity.
        /// </summary>
        private void rbTrigOnLow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbHardwareTriggerPolarityOnLow.Checked)
                {
                    TLCamera.TriggerPolarity = TriggerPolarity.OnLow;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.CRITICAL);
            }
        }


        /// <summary>
        /// Reads the camera's ROI, binning, readout, cooling, gain, black level, trigger,
        /// frame-rate and exposure state into the controls. Each range is set before its value,
        /// because NumericUpDown throws when Value lies outside Minimum..Maximum. Returns true on
        /// success, or false after reporting a message, and always refreshes the GUI.
        /// </summary>
        private bool ReadAndUpdateAllUIParameters_callsUpdateGUI()
        {
            try
            {
                // We need to handle circumstances where hardware binning yields ROI and BIN parameters for the camera that doesn't correspond
                // to UI minimum / maximum.  e.g.: UI max is 800 but camera max is 798 because we're in hardware binning mode so don't force it
                // and trust the camera to present accurate Bin and Width parameters.  

                ROIAndBin currentROIAndBin = this.TLCamera.ROIAndBin;

                // Get camera settings
                this.TLCamera.GetROIRange(out uint upperLeftXMin, out uint upperLeftXMax, out uint upperLeftYMin, out uint upperLeftYMax, out uint lowerRightXMin, out uint lowerRightXMax, out uint lowerRightYMin, out uint lowerRightYMax);

                // All eight bounds are cast to int below, so any value above int.MaxValue stops
                // the load before a cast could wrap.
                if (upperLeftXMin > int.MaxValue || upperLeftXMax > int.MaxValue ||
                    upperLeftYMin > int.MaxValue || upperLeftYMax > int.MaxValue ||
                    lowerRightXMin > int.MaxValue || lowerRightXMax > int.MaxValue ||
                    lowerRightYMin > int.MaxValue || lowerRightYMax > int.MaxValue)
                {
                    throw new InvalidOperationException("Minimum / Maximum value > int.MaxValue.");
                }

                // The pending trigger count is reset from the camera, so an earlier request does
                // not survive a reload.
                requestedFramesPerTrigger_nullable = new uint?(this.TLCamera.FramesPerTrigger_zeroForUnlimited);

                // At the top level, the camera hardware imposes restrictions on minimum, maximum, and increment values:
                // Minimum ROI size, maximum ROI size, total ROI size (maximum), binning steps 2x 4x, etc.
                Range<int> cameraWidthRange = new Range<int>((int)(lowerRightXMax - upperLeftXMax) + 1, (int)(lowerRightXMax - upperLeftXMin) + 1);
                Range<int> cameraHeightRange = new Range<int>((int)(lowerRightYMax - upperLeftYMax) + 1, (int)(lowerRightYMax - upperLeftYMin) + 1);
                // Width runs from (lowerRightXMax − upperLeftXMax + 1) to (lowerRightXMax −
                // upperLeftXMin + 1). For example, 1439, 1400 and 0 give 40..1440 pixels.
                nudROI_Width.Minimum = cameraWidthRange.Minimum;
                nudROI_Width.Maximum = cameraWidthRange.Maximum;
                // The label shows the spinner's limits as set, after any adjustment NumericUpDown
                // made.
                lblROI_MaxWidth.Text = $"(Min: {nudROI_Width.Minimum} Max: {nudROI_Width.Maximum})";

                nudROI_Height.Minimum = cameraHeightRange.Minimum;
                nudROI_Height.Maximum = cameraHeightRange.Maximum;
                lblROI_MaxHeight.Text = $"(Min: {nudROI_Height.Minimum} Max: {nudROI_Height.Maximum})";

                // Set dialog width and height based on ROI
                nudROI_Width.Value = currentROIAndBin.ROIWidth_pixels;
                // The camera's ROI size is used as is, relying on the range above to contain it.
                nudROI_Height.Value = currentROIAndBin.ROIHeight_pixels;

                // X.Max = Width - 1 - X --- but can only equal 0 when the width is at it's maximum.  Use a dummy maximum unless we actually hit that.
                nudROI_X.Maximum = nudROI_Width.Maximum - decimal.One;
                // With a width maximum of 1440, the X origin may go up to 1439.
                nudROI_X.Value = currentROIAndBin.ROIOriginX_pixels;

                // Y.Max = Height - 1 - Y --- but can only equal 0 when the height is at it's maximum.  Use a dummy maximum unless we actually hit that.
                nudROI_Y.Maximum = nudROI_Height.Maximum - decimal.One;
                nudROI_Y.Value = currentROIAndBin.ROIOriginY_pixels;

                // Set dialog bin sizes from ROI parameters
                nudBinX.Value = currentROIAndBin.BinX;
                // Binning spinners are filled last among the ROI values. Their ValueChanged
                // handlers mark the ROI dirty again.
                nudBinY.Value = currentROIAndBin.BinY;

                // The taps controls are touched only when 2-tap readout is supported. The combo
                // index is the numeric value of the Taps enum.
                if (this.TLCamera.GetIsTapsSupported(Taps.Taps2))
                {
                    comboBoxTapsIndex.SelectedIndex = (int)this.TLCamera.Taps;
                    cbTapBalance.Checked = this.TLCamera.IsTapBalanceEnabled;
                }

                // The readout-speed combo index is taken directly from the DataRate enum value.
                if (this.TLCamera.GetIsDataRateSupported(DataRate.FPSOptimized_Preview))
                {
                    comboBoxReadoutSpeed.SelectedIndex = (int)this.TLCamera.DataRate;
                }

                // Exactly one of the two buttons ends up checked: low read noise for the standard
                // stream, high frame rate for anything else.
                if (this.TLCamera.GetIsDataRateSupported(DataRate.StandardStream))
                {
                    rbLowReadNoise.Checked = this.TLCamera.DataRate == DataRate.StandardStream;
                    rbHighFrameRate.Checked = this.TLCamera.DataRate != DataRate.StandardStream;
                }

                if (this.TLCamera.IsCoolingSupported && this.TLCamera.IsCoolingAdjustable)
                {
                    cbCooling.Checked = this.TLCamera.IsCoolingEnabled;
                }

                // The check box is true only when the feature is both supported and enabled;
                // otherwise it is cleared.
                cbNIRBoost.Checked = this.TLCamera.IsNIRBoostSupported && this.TLCamera.IsNIRBoostEnabled;

                cbLEDLights.Checked = this.TLCamera.IsLEDSupported && this.TLCamera.IsLEDOn;

                // Not all cameras support Hot Pixel Correction.
                if (this.TLCamera.HotPixelCorrectionThresholdRange.Maximum > 0)
                {
                    // A zero maximum threshold is taken as the sign that hot pixel correction is
                    // unsupported, so the correction controls are not updated.
                    UpdateHotPixelCorrection();
                }

                // The track bar below copies the spinner's limits after they are set.
                nudBlackLevel.Maximum = cachedBlackLevelRange.Maximum;
                nudBlackLevel.Minimum = cachedBlackLevelRange.Minimum;
                tbBlackLevel.Maximum = (int)nudBlackLevel.Maximum;
                tbBlackLevel.Minimum = (int)nudBlackLevel.Minimum;
                // With no selection the text is empty, which matches neither RGB type, so the
                // black level is then refreshed.
                string selectedImageTypeValues = cbColorImageType.SelectedItem == null ? "" : cbColorImageType.SelectedItem.ToString();

                // Don't change processed images.  Those are taken care of either with their own camera setting or a separate black level GUI.
                if (selectedImageTypeValues != imageTypeTextStandardRGB && selectedImageTypeValues != imageTypeTextLinearRGB)
                {
                    // Clamp the setting in case we're adding using a post-processing transform and the ranges would otherwise exceed the system-imposed bit depth.
                    nudBlackLevel.Value = cachedBlackLevelRange.Maximum == 0 ? 0 : this.TLCamera.BlackLevel;
                    // When the cached black-level maximum is 0, the spinner was set to 0 instead
                    // of the camera's value; the track bar mirrors whichever was set.
                    tbBlackLevel.Value = (int)nudBlackLevel.Value;
                }

                // A zero maximum gain index means gain is not adjustable, so no gain control is
                // touched.
                if (cachedGainIndexRange.Maximum != 0)
                {
                    if (nudGainDiscreteDecibelsOrNull is null)
                    {
                        // Check to see if we're a CCD camera or an sCMOS camera in subtraction mode.
                        nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Value =
                            TLCamera is TLCamera2 ? (decimal)this.TLCamera.ConvertGainToDecibels(this.TLCamera.Gain) : this.TLCamera.Gain;
                    }
                    else
                    {
                        // The discrete dB values are generic steps for the user.
                        nudGainDiscreteDecibelsOrNull.Value = this.TLCamera.Gain;
                    }
                }

                // Polarity is loaded only for cameras that support hardware triggering. Any value
                // other than OnLow selects the on-high button, whose handler writes that polarity
                // back to the camera.
                if (this.TLCamera.GetIsOperationModeSupported(OperationMode.HardwareTriggered))
                {
                    if (this.TLCamera.TriggerPolarity == TriggerPolarity.OnLow)
                    {
                        rbHardwareTriggerPolarityOnLow.Checked = true;
                    }
                    else
                    {
                        rbHardwareTriggerPolarityOnHigh.Checked = true;
                    }
                }

                // Frame Rate Control
                if (!Utilities.IsAlmostZero(this.TLCamera.FrameRateControlValueRange_fps.Maximum))
                {
                    // The frame-rate range and its enabled state are loaded only when the camera
                    // reports a nonzero maximum rate.
                    isFrameRateControlSupported = true;
                    this.UpdateFrameRateControlRange();
                    cbFrameRateControlEnable.Checked = this.TLCamera.IsFrameRateControlEnabled;
                    if (cbFrameRateControlEnable.Checked)
                    {
                        // The current rate is queued only while frame-rate control is enabled.
                        requestedFrameRateControlValue_fps_nullable = new double?(this.TLCamera.FrameRateControlValue_fps);
                    }
                }

                // The exposure range is refreshed before the exposure value is queued.
                UpdateExposureRangeFromCamera_callsUpdateGUI();

                // The pending exposure is reset to the camera's current value, so an earlier
                // request is dropped.
                requestedExposure_us_nullable = new uint?(this.TLCamera.ExposureTime_us);
                // A changed spinner value raises nudFramesPerTrigger_ValueChanged, which queues
                // the same count again.
                nudFramesPerTriggerEx.Value = TLCamera.FramesPerTrigger_zeroForUnlimited;

                return true;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage($"Unable to update all UI parameters: {ex.Message}", ex.ToString(), MessageTypeHint.CRITICAL);
                return false;
            }
            finally
            {
                UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Maps the selected combo text to a color space and raises the image-type event. Only
        /// unprocessed is flagged as forced. A selection must exist, since SelectedIndex −1 makes
        /// the Items indexer throw. Unknown text is reported and no event is raised.
        /// </summary>
        private void RequestColorImageTypeUpdate()
        {
            switch (cbColorImageType.Items[cbColorImageType.SelectedIndex].ToString())
            {
                case imageTypeTextUnprocessed:
                    RaiseImageTypeChangedEvent(ColorSpace.Unprocessed, true);
                    break;
                case imageTypeTextStandardRGB:
                    RaiseImageTypeChangedEvent(ColorSpace.StandardRGB, false);
                    break;
                case imageTypeTextLinearRGB:
                    RaiseImageTypeChangedEvent(ColorSpace.LinearRGB, false);

                    break;
                default:
                    MessageReporter.ReportMessage("Attempted to use unknown image type"
                        , "1. Ensure the image is valid. 2. Ensure the requested image type is being reported correctly."
                        , MessageTypeHint.CRITICAL);
                    break;
            }
        }

        /// <summary>
        /// Converts each track bar position to a gain by dividing by the track bar steps per unit
        /// of spinner range. For example, a track bar maximum of 400 and a spinner maximum of 4
        /// give 100 steps per unit, so position 150 becomes a gain of 1.5. It then applies the
        /// three gains.
        /// </summary>
        private bool RequestCustomColorBalance(Thorlabs.TELDEVIA.ThorCamInterfaces.ColorSpace transform)
        {
            whiteBalanceGainRed = trackBarRedGain.Value / (double)(trackBarRedGain.Maximum / nudRedGain.Maximum);
            whiteBalanceGainGreen = trackBarGreenGain.Value / (double)(trackBarGreenGain.Maximum / nudGreenGain.Maximum);
            whiteBalanceGainBlue = trackBarBlueGain.Value / (double)(trackBarBlueGain.Maximum / nudBlueGain.Maximum);

            return InvokeCommonColorBalanceCode(transform);
        }

        /// <summary>
        /// Applies the current white-balance gain fields to the given transform. When
        /// resetColorProcessor is true, it first replaces the processor's transform list with only
        /// the camera's color correction matrix at index 0. Returns false if that reset throws.
        /// </summary>
        private bool RequestCustomColorBalanceViaWhiteBalance(Thorlabs.TELDEVIA.ThorCamInterfaces.ColorSpace transform, bool resetColorProcessor = false)
        {
            // Currently automatic color balance is based on the color processor so get the correction
            // matrix from it.
            if (resetColorProcessor)
            {
                try
                {
                    // A missing processor is reported by Verify, and the null check below keeps
                    // the reset from running on it.
                    Verify.IsTrue(LinearRGBColorProcessor is not null, "ColorProcessor is null.");
                    if (LinearRGBColorProcessor is not null)
                    {
                        // Existing matrices are cleared so the camera correction matrix becomes
                        // the only entry.
                        if (LinearRGBColorProcessor.NumberOfColorTransformMatrices > 0)
                        {
                            LinearRGBColorProcessor.ClearColorTransformMatrices();
                        }
                        LinearRGBColorProcessor.InsertColorTransformMatrix(0, CameraColorCorrectionMatrix);
                    }
                }
                catch
                {
                    // Any exception from the reset lands here. The gains are then not applied and
                    // the method returns false.
                    MessageReporter.ReportMessage("Unable to set color transform."
                        , "Make sure this function is only callable when using a color camera."
                        , MessageTypeHint.CRITICAL);
                    return false;
                }
            }

            // Without a reset, the processor's matrices are left as they are and only the gains
            // are applied.
            return InvokeCommonColorBalanceCode(transform);
        }
    }
}
