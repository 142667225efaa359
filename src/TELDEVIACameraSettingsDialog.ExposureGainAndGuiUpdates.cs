namespace Thorlabs.TELDEVIA.SolneNo
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Thorlabs.TELDEVIA.Core;
    using Thorlabs.TELDEVIA.CoreInterfaces;
    using Thorlabs.TELDEVIA.TLCamera;
    using Thorlabs.TELDEVIA.TLCameraInterfaces;
    using Thorlabs.TELDEVIA.ThorCamInterfaces;

    /// <summary>
    /// This control is for demonstration purposes.
    /// It allows the user to control key camera settings.
    /// </summary>
    public partial class TELDEVIACameraSettingsDialog : Form
    {
        #region Private Methods

        /// <summary>
        /// Requests an image type update.
        /// </summary>
        private void RequestPolarizedImageTypeUpdate()
        {
            // The cases follow the order of the combo box items. Only Unprocessed passes true to
            // the event; unknown indices are reported, not raised.
            switch (this.comboBoxPolarizationImageType.SelectedIndex)
            {
                case 0:
                    this.RaisePolarizedImageTypeChangedEvent(PolarizationTransformType.IntensityView, false);
                    break;
                case 1:
                    this.RaisePolarizedImageTypeChangedEvent(PolarizationTransformType.DoLP, false);
                    break;
                case 2:
                    this.RaisePolarizedImageTypeChangedEvent(PolarizationTransformType.Azimuth, false);
                    break;
                case 3:
                    this.RaisePolarizedImageTypeChangedEvent(PolarizationTransformType.UnprocessedImage, true);
                    break;
                case 4:
                    this.RaisePolarizedImageTypeChangedEvent(PolarizationTransformType.QuadView, false);
                    break;
                default:
                    MessageReporter.ReportMessage("Attempted to use unknown image type", "1. Ensure the image is valid. 2. Ensure the requested image type is being reported correctly.", MessageTypeHint.Error);
                    break;
            }
        }

        /// <summary>
        /// Set the camera exposure time.
        /// The input value is not validated.
        /// </summary>
        /// <param name="exposureTime_us">Exposure time in microseconds.</param>
        public void SetExposureTime(UInt32 exposureTime_us)
        {
            this.requestedExposure_us_nullable = exposureTime_us;
            this.CheckPendingUpdates();
        }

        /// <summary>
        /// Set the gain.
        /// </summary>
        /// <param name="gain_dB">Gain in DB.</param>
        public void SetGain_notForDiscreteGain(double gain_dB)
        {
            // Discrete-gain cameras must not use this method, and the camera must report a gain
            // range that is not empty.
            Verify.IsNull(this.nudGainDiscreteDecibelsOrNull, "nudGainDiscreteDecibelsOrNull");
            Verify.IsTrue(this.cachedGainIndexRange.Maximum > this.cachedGainIndexRange.Minimum, "Expected gain to be supported.");

            // TLCamera1 takes gain in its own units, converted from decibels. Other cameras
            // display decibels directly.
            if (this.TLCamera is TLCamera1) // If the camera supports NiR.
            {
                this.requestedGainOrNull_displayUnits = (decimal)this.TLCamera.ConvertDecibelsToGain(gain_dB);
            }
            else
            {
                this.requestedGainOrNull_displayUnits = (decimal)gain_dB;
            }

            this.CheckPendingUpdates();
        }

        /// <summary>
        /// Set the software trigger mode and ensures the user can't change back to single frame with hardware triggering disabled
        /// </summary>
        private void SetSoftwareTriggerParameters()
        {
            if (this.rbHardwareTriggerNone.Checked)
            {
                try
                {
                    // The mode is only set when it differs, which avoids a redundant camera call
                    // and GUI refresh.
                    if (this.TLCamera.OperationMode != OperationMode.SoftwareTriggered)
                    {
                        this.SetOperationMode(OperationMode.SoftwareTriggered);
                    }
                    // The last state that was applied successfully is remembered so that a failure
                    // can restore it.
                    this.rbHardwareTriggerNone.Tag = this.rbHardwareTriggerNone.Checked;
                }
                catch
                {
                    // On failure the radio button is restored from Tag, which must already hold a
                    // bool from an earlier success.
                    this.rbHardwareTriggerNone.Checked = (bool)this.rbHardwareTriggerNone.Tag;
                }
            }
        }

        /// <summary>
        /// Shows and hides the EEP warning label.
        /// </summary>
        private void ShowHideEEPWarningMessage()
        {
            // Without EEP support or a listener for the warning, there is nothing to show.
            if (!this.cachedIsEEPSupported)
            {
                return;
            }

            if (this.EEPWarning == null)
            {
                return;
            }

            EEPStatus eepStatus = this.TLCamera.EEPStatus;

            switch (eepStatus)
            {
                case EEPStatus.OutOfRangeForExposure:
                    // This status clears the warning rather than showing text.
                    this.EEPWarning(String.Empty);
                    break;
                case EEPStatus.On:
                    this.EEPWarning("Uncheck the Equal-Exposure Pulse to allow parameter changes.");
                    break;
                case EEPStatus.OutOfRangeForExposureSetting:
                    this.EEPWarning("Equal-Exposure Pulse is not generated for the current Exposure and ROI settings.");
                    break;
                case EEPStatus.Variable:
                    this.EEPWarning("Equal-Exposure Pulse is dependent on Exposure and ROI settings - please refer to ThorCam User Manual for details.");
                    break;
                default:
                    // Any status not listed here is treated as an error, so a new status value
                    // must be given a case.
                    throw new InvalidOperationException($"Unexpected EEP status of '{eepStatus}'.");
            }
        }

        #endregion Private Methods

        #region Events

        /// <summary>
        /// A custom event that is raised when the color processor algorithm is requested to perform a white balance.
        /// </summary>
        public event SoftwareWhiteBalanceRequestHandler SoftwareWhiteBalanceRequest;

        #endregion Events

        #region Exposure

        /// <summary>
        /// Extra GUI event handling.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tabControlSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The dirty flag is cleared only after the ROI applies successfully, so a failed
                // apply is retried on the next tab change.
                if (this.isROIBinDirty)
                {
                    this.ApplyROI();
                    this.isROIBinDirty = false;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the black level to the user-requested value.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tbBlackLevel_ValueChanged(object sender, EventArgs e)
        {
            // These guard flags skip updates that the code itself makes, which prevents feedback
            // loops between a slider and its spinner.
            if (this.isSettingBlackLevelProgrammatically)
            {
                return;
            }

            try
            {
                this.nudBlackLevel.Value = this.tbBlackLevel.Value;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the exposure to the user-requested value.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tbExposureInTenthsOfMilliseconds_ValueChanged(object sender, EventArgs e)
        {
            if (this.isSettingExposureProgrammatically)
            {
                return;
            }

            try
            {
                // The slider works in tenths of a millisecond, so a slider value of 25 becomes 2.5
                // ms. The slider minimum is truncated to a whole tenth (see
                // UpdateGUIExposureValue), so the result is clamped up to the spinner's minimum;
                // without the clamp the NumericUpDown would throw.
                this.nudExposure_ms.Value = Math.Max(this.nudExposure_ms.Minimum, (decimal)this.tbExposureInTenthsOfMilliseconds.Value / 10m);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the frame-rate to the user-requested value.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tbFrameRateControl_Scroll(object sender, MouseEventArgs e)
        {
            try
            {
                // See documentation for `TrackBar.LargeChange` to see why the large change can't be used here.
                int change = e.Delta > 0 ? this.tbFrameRateControl.SmallChange : -this.tbFrameRateControl.SmallChange;
                // TrackBar.Value throws if given a value outside Minimum..Maximum, so the stepped
                // value is clamped into the range first. Each wheel notch moves by exactly one
                // SmallChange in the direction of e.Delta.
                this.tbFrameRateControl.Value = Math.Min(Math.Max(this.tbFrameRateControl.Value + change, this.tbFrameRateControl.Minimum), this.tbFrameRateControl.Maximum);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }
        
        /// <summary>
        /// Sets the display to the configured exposure time.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tbFrameRateControl_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Update the NUD.
                this.nudFrameRateControl_fps.Value = this.tbFrameRateControl.Value / 1000m;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        #endregion Exposure

        #region Gain

        /// <summary>
        /// Sets the gain to the user-requested value.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tbGain_ValueChanged(object sender, EventArgs e)
        {
            if (this.isSettingGainProgrammatically)
            {
                return;
            }

            try
            {
                // TLCamera1 shows the raw slider index. Other cameras convert the index to
                // decibels for display.
                if (this.TLCamera is TLCamera1) // If the camera supports NiR.
                {
                    this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Value = this.tbGainIndexOnAllButCS135.Value;
                }
                else
                {
                    this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Value = (decimal)this.TLCamera.ConvertGainToDecibels((uint)this.tbGainIndexOnAllButCS135.Value);
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the DSNU lower threshold.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void tbHotPixelCorrectionThreshold_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Convert from user-meaningful values to camera-setting values (inverted scaling).
                this.TLCamera.HotPixelCorrectionThreshold = (UInt32)(this.hotPixelCorrectionThresholdRange.Maximum - (this.tbHotPixelCorrectionThreshold.Value - (long)this.hotPixelCorrectionThresholdRange.Minimum));

                // The threshold is read back from the camera so that the percentage shown reflects
                // the value the camera actually holds.
                int cameraThreshold = (int)this.TLCamera.HotPixelCorrectionThreshold;

                // Update NUD if actively.
                if (this.tbHotPixelCorrectionThreshold.Focused)
                {
                    // The camera threshold is converted to a percentage of the range, inverted. A
                    // threshold of 70 in 0..100 shows as 100 * (100 - 70) / 100 = 30. The spinner
                    // is only written while the slider has focus, so updates that originate from
                    // the spinner do not loop back into it.
                    this.nudHotPixelCorrectionThreshold.Value = (decimal)(100.0 * (this.hotPixelCorrectionThresholdRange.Maximum - cameraThreshold) / (this.hotPixelCorrectionThresholdRange.Maximum - this.hotPixelCorrectionThresholdRange.Minimum));
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        #endregion Gain

        #region General

        /// <summary>
        /// Prevents the form from being closed.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void TLCameraSettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Closing is cancelled and the form is hidden instead, so the same dialog instance
                // and its state are reused.
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
                this.Hide();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        #endregion General

        #region Polarization

        /// <summary>
        /// Sets the relevant NUD.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void trackBarBlueGain_Scroll(object sender, EventArgs e)
        {
            try
            {
                this.UpdateAssociatedGainNUD(ref this.trackBarBlueGain, ref this.nudBlueGain);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the relevant NUD.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void trackBarGreenGain_Scroll(object sender, EventArgs e)
        {
            try
            {
                this.UpdateAssociatedGainNUD(ref this.trackBarGreenGain, ref this.nudGreenGain);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Sets the relevant NUD.
        /// </summary>
        /// <param name="sender">The event trigger.</param>
        /// <param name="e">The event arguments.</param>
        private void trackBarRedGain_Scroll(object sender, EventArgs e)
        {
            try
            {
                this.UpdateAssociatedGainNUD(ref this.trackBarRedGain, ref this.nudRedGain);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
        }

        /// <summary>
        /// Updates the gain NUD to match the trackbar.
        /// </summary>
        /// <param name="gainTrackBar">The trackbar to update from.</param>
        /// <param name="associatedGainNud">The NUD to be updated.</param>
        private void UpdateAssociatedGainNUD(ref TrackBar gainTrackBar, ref NumericUpDown associatedGainNud)
        {
            // This is the spinner units per slider step. A spinner maximum of 4 and a slider
            // maximum of 400 give a factor of 0.01.
            decimal scaleFactor = associatedGainNud.Maximum / gainTrackBar.Maximum;

            // The spinner is only written when it differs by more than 0.001. This avoids a
            // redundant ValueChanged when the two controls are already in step.
            if (Math.Abs(gainTrackBar.Value * scaleFactor - associatedGainNud.Value) > 0.001m)
            {
                associatedGainNud.Value = gainTrackBar.Value * scaleFactor;
            }
        }

        /// <summary>
        /// Updates the gain trackbar to match the NUD.
        /// </summary>
        /// <param name="gainNud">The NUD to update from.</param>
        /// <param name="associatedGainTrackBar">The trackbar to be updated.</param>
        private void UpdateAssociatedGainTrackBar(ref NumericUpDown gainNud, ref TrackBar associatedGainTrackBar)
        {
            // This is the slider steps per spinner unit, the inverse of the factor used in
            // UpdateAssociatedGainNUD.
            decimal scaleFactor = associatedGainTrackBar.Maximum / gainNud.Maximum;

            if (Math.Abs(associatedGainTrackBar.Value / scaleFactor - gainNud.Value) > 0.001m)
            {
                // The cast truncates toward zero, so the slider can sit up to one step below the
                // spinner value.
                associatedGainTrackBar.Value = (int)(gainNud.Value * scaleFactor);
            }
        }

        #endregion Polarization

        #region ROI Bin

        /// <summary>
        /// Applies the ROI and bin settings from the controls to the camera.
        /// </summary>
        private void UpdateCameraROIBinFromSettings()
        {
            // The struct starts at its default, and every field is then filled from the controls
            // before it is sent to the camera.
            ROIAndBin roiAndBin = default;

            // Limit width and height to remain within the image dimensions
            Verify.IsTrue(this.nudROI_X.Value >= 0M, "Data out of range.");
            Verify.IsTrue(this.nudROI_Y.Value >= 0M, "Data out of range.");
            roiAndBin.ROIOriginX_pixels = (UInt32)this.nudROI_X.Value;
            roiAndBin.ROIOriginY_pixels = (UInt32)this.nudROI_Y.Value;

            // Right now, the limit of the allowed input is the maximum of the control. On first frame we don't know this...
            decimal remainingXSpaceForROI_Pixels = this.nudROI_Width.Maximum - this.nudROI_X.Value;
            // Width is clamped so that the ROI stays inside the sensor. With a width maximum of
            // 1920 and X = 100, the width can be at most 1820. The spinner itself is changed, so
            // the user sees the corrected value.
            if (this.nudROI_Width.Value > remainingXSpaceForROI_Pixels)
            {
                this.nudROI_Width.Value = remainingXSpaceForROI_Pixels;
            }

            Verify.IsTrue(this.nudROI_Width.Value >= 0M, "Data out of range.");
            roiAndBin.ROIWidth_pixels = (UInt32)this.nudROI_Width.Value;

            // Height is clamped against Y in the same way as width against X.
            decimal remainingYSpaceForROI_Pixels = this.nudROI_Height.Maximum - this.nudROI_Y.Value;
            if (this.nudROI_Height.Value > remainingYSpaceForROI_Pixels)
            {
                this.nudROI_Height.Value = remainingYSpaceForROI_Pixels;
            }

            Verify.IsTrue(this.nudROI_Height.Value >= 0M, "Data out of range.");
            roiAndBin.ROIHeight_pixels = (UInt32)this.nudROI_Height.Value;

            // Limit bin-factor based on the current ROI size.
            // This doesn't happen gracefully if we try to do it with the MAX,
            // since MAX could cause conflicts.
            if (this.nudBinX.Value > this.nudROI_Width.Value)
            {
                this.nudBinX.Value = 1;
            }

            Verify.IsTrue(this.nudBinX.Value >= 0M, "Data out of range.");
            roiAndBin.BinX = (UInt32)this.nudBinX.Value;

            if (this.nudBinY.Value > this.nudROI_Height.Value)
            {
                this.nudBinY.Value = 1;
            }

            Verify.IsTrue(this.nudBinY.Value >= 0M, "Data out of range.");
            roiAndBin.BinY = (UInt32)this.nudBinY.Value;

            // set roi and bin on camera object - this sets it on the camera
            this.TLCamera.ROIAndBin = roiAndBin;
        }

        #endregion ROI Bin

        #region Other Helpers

        /// <summary>
        /// Updates the dropped frame percentage text.
        /// </summary>
        /// <param name="droppedFramesPercentageString">String containing the percentage dropped frames.</param>
        public void UpdateDroppedFramesPercentageText(string droppedFramesPercentageString)
        {
            this.lblDroppedFramesPercentage.Text = droppedFramesPercentageString;
        }

        /// <summary>
        /// Updates the GUI for equal exposure pulse.
        /// </summary>
        private void UpdateEEP()
        {
            try
            {
                this.nudEEPWidth.Enabled = this.cbEEPEnable.Checked;

                if (this.cbEEPEnable.Checked == true)
                {
                    this.EEPWarning("Uncheck the Equal-Exposure Pulse to allow parameter changes.");
                    // EEP is enabled on the camera before the exposure is recalculated and the EEP
                    // status is queried for the warning.
                    this.TLCamera.SetIsEEPEnabled(true);
                    this.rbLowReadNoise.Enabled = false;
                    this.rbHighFrameRate.Enabled = false;

                    // Any pending ROI or binning change is pushed to the camera before the readout
                    // time is read, so the exposure below is computed against the ROI that will
                    // actually be used.
                    if (this.isROIBinDirty)
                    {
                        this.ApplyROI();
                        this.isROIBinDirty = false;
                    }

                    decimal sensorReadoutTime_ms = (decimal)(this.TLCamera.SensorReadoutTime_ns / 1e6);

                    // The exposure requested for the equal-exposure pulse is the pulse width plus
                    // the sensor readout time, in microseconds. For example, a 10 ms width and a
                    // readout of 5,000,000 ns (5 ms) gives 15 ms, which is 15000 us.
                    this.requestedExposure_us_nullable = (uint)((this.nudEEPWidth.Value + sensorReadoutTime_ms) * 1000m);

                    this.CheckPendingUpdates();
                    this.ShowHideEEPWarningMessage();
                }
                else // EEP - disabled
                {
                    this.EEPWarning(String.Empty);
                    this.TLCamera.SetIsEEPEnabled(false);
                    if (this.TLCamera.EEPStatus == EEPStatus.OutOfRangeForExposure)
                    {
                        this.EEPWarning(String.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
                return;
            }
            finally
            {
                // The GUI is refreshed whether EEP was switched on or off and even if the camera
                // call failed, so control enablement always follows the checkbox.
                this.UpdateGUI_noThrow();
            }
        }

        /// <summary>
        /// Updates the exposure time range from camera.
        /// Takes the range of the camera and adjusts the associated UI components.
        /// </summary>
        private void UpdateExposureRangeFromCamera_callsUpdateGUI()
        {
            try
            {
                // Fetch max and min exposures from camera as doubles (convert ns to us)
                // Because the max range can move around, we allow the existing value to override if necessary.
                this.maxExposureTime_us = this.TLCamera.IsArmed ? this.TLCamera.ExposureTimeRange_us.Maximum : this.GetDiscoveredMaximumExposure_us_mustBeDisarmed();
                this.minExposureTime_us = this.TLCamera.ExposureTimeRange_us.Minimum;

                // set the range and initial value of slider and spinner
                // slider control uses ints, convert from microseconds to 100microseconds

                this.isSettingExposureProgrammatically = true;
                // The range arrives in microseconds and is converted to milliseconds for the
                // spinner. For example, 30,000,000 us becomes 30000 ms.
                this.nudExposure_ms.Maximum = (decimal)(this.maxExposureTime_us / 1000.0);
                this.nudExposure_ms.Minimum = (decimal)(this.minExposureTime_us / 1000.0);
                this.isSettingExposureProgrammatically = false;
            }
            finally
            {
                this.UpdateGUI_noThrow();
            }
        }
        
        /// <summary>
        /// Update the frame-rate control range.
        /// </summary>
        private void UpdateFrameRateControlRange()
        {
            if (!this.isFrameRateControlSupported)
            {
                return;
            }
            Range<double> frameRateControlRange = this.TLCamera.FrameRateControlValueRange_fps;
            // The slider holds frame rate in thousandths of a frame per second, because TrackBar
            // only takes integers. A range of 0.5 to 60 fps becomes 500 to 60000, and the
            // value-changed handler divides by 1000 to get back to fps.
            this.tbFrameRateControl.Minimum = (int)Math.Round(frameRateControlRange.Minimum * 1000, 0, MidpointRounding.AwayFromZero);
            this.tbFrameRateControl.Maximum = (int)Math.Round(frameRateControlRange.Maximum * 1000, 0, MidpointRounding.AwayFromZero);

            // This flag stays raised while the spinner range is changed, because changing Minimum
            // or Maximum can clamp Value and raise ValueChanged.
            this.isSettingFrameRateControlValueProgrammatically = true;
            this.nudFrameRateControl_fps.Maximum = (decimal)frameRateControlRange.Maximum;
            this.nudFrameRateControl_fps.Minimum = (decimal)frameRateControlRange.Minimum;
            this.isSettingFrameRateControlValueProgrammatically = false;
        }

        /// <summary>
        /// Perform the main GUI updates, but try to suppress problems.
        /// </summary>
        private void UpdateGUI_noThrow()
        {
            try
            {
                this.UpdateGUIExposureValue();
                this.UpdateGUIAutoexposure();
                this.UpdateGUIFrameRateControl();
                this.UpdateGUIFramesPerTrigger();
                this.UpdateGUIFramesToAverage();
                this.UpdateGUIPolarizationImageType();
                this.UpdateGUIRoiAndBinEnable();
                this.UpdateGUIDataRateEnable();
                this.UpdateGUIHardwareTriggering();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Update the GUI for autoexposure.
        /// </summary>
        private void UpdateGUIAutoexposure()
        {
            // The autoexposure checkbox is only shown for camera types that support it.
            cbAutoExposure.Visible = this.IsCameraTypeSupportedForAutoExposure();

            // A non-null discrete-gain spinner is what marks gain as adjustable here.
            bool supportsGainBoost = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull != null;

            // Autoexposure takes control of this setting.
            if (this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull != null)
            {
                this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Enabled = !supportsGainBoost || !this.cbAutoExposure.Checked;
            }
            Verify.IsTrue(!this.tbGainIndexOnAllButCS135.Visible || supportsGainBoost, "Expected the gain slider to be hidden.");
            this.tbGainIndexOnAllButCS135.Enabled = !this.cbAutoExposure.Checked;

            // Autoexposure takes control of these settings.
            bool eepIsChecked = this.cbEEPEnable.Checked;
            bool isBulbMode = this.rbHardwareTriggerBulb.Checked;
            // Exposure is locked while EEP, bulb triggering or autoexposure controls it.
            bool exposureControlsShouldBeEnabled = !eepIsChecked && !isBulbMode && !this.cbAutoExposure.Checked;
            this.tbExposureInTenthsOfMilliseconds.Enabled = exposureControlsShouldBeEnabled;
            this.nudExposure_ms.Enabled = exposureControlsShouldBeEnabled;
            this.nudExposureMaximum_ms.Enabled = exposureControlsShouldBeEnabled;

            this.cbEEPEnable.Enabled = !this.cbAutoExposure.Checked;

            // Check for autoexposure conflicts.
            bool hasConflict = false;
            string autoExposureConflicts = String.Empty;
            // Zero frames per trigger means continuous, which autoexposure requires.
            if (this.nudFramesPerTriggerEx.Value > 0)
            {
                autoExposureConflicts += "• Frames per Trigger must be set to Continuous\n";
                hasConflict = true;
            }
            if (this.cbFrameRateControlEnable.Checked)
            {
                autoExposureConflicts += "• Frame-Rate Control must be Unchecked\n";
                hasConflict = true;
            }
            if (this.nudFramesToAverage.Value > 1)
            {
                autoExposureConflicts += "• Frames to Average must be set to 1\n";
                hasConflict = true;
            }
            if (this.cachedCameraSensorType == CameraSensorType.Polarization && !this.IsPolarImageTypeValidForAutoExposure())
            {
                autoExposureConflicts +=
                    "• Polarization Image Type must be Unprocessed, Intensity, or QuadView\n";
                hasConflict = true;
            }
            if (this.cbEEPEnable.Checked)
            {
                autoExposureConflicts += "• EEP must be disabled\n";
                hasConflict = true;
            }
            if (this.cachedIsHardwareTriggerSupported && this.rbHardwareTriggerBulb.Checked)
            {
                autoExposureConflicts += "• Hardware Triggering Mode must not be Bulb (PDX)\n";
                hasConflict = true;
            }
            this.ttAutoexposureConflict.SetToolTip(this.pbAutoexposureConflictImage, autoExposureConflicts);
            this.pbAutoexposureConflictImage.Visible = hasConflict;

            // Each conflict line feeds the tooltip, and any conflict disables the checkbox.
            this.cbAutoExposure.Enabled = !hasConflict && this.IsCameraTypeSupportedForAutoExposure();
            // An active autoexposure is switched off as soon as a conflict exists, so it never
            // stays checked with incompatible settings.
            this.cbAutoExposure.Checked = this.cbAutoExposure.Checked && !hasConflict;
        }

        /// <summary>
        /// Update the GUI for exposure value.
        /// </summary>
        private void UpdateGUIExposureValue()
        {
            // The slider minimum is the camera minimum expressed in tenths of a millisecond,
            // truncated. For example, 64 us gives 0.
            this.tbExposureInTenthsOfMilliseconds.Minimum = (int)(this.minExposureTime_us / 100.0);

            // If the maximum is currently set to zero, don't let it take the zero value.
            this.isSettingExposureMaximumProgrammatically = true;
            // A spinner maximum of zero means the range has never been set. In that case a default
            // upper limit of 2000 ms is applied once, with a floor of 1 ms.
            bool exposureMaximumIsAlreadySet = this.nudExposureMaximum_ms.Maximum > 0;
            this.nudExposureMaximum_ms.Maximum = (decimal)this.maxExposureTime_us / 1000m;
            if (!exposureMaximumIsAlreadySet)
            {
                this.nudExposureMaximum_ms.Value = 2000;
                this.nudExposureMaximum_ms.Minimum = 1;
            }
            // Protect against the situation where value is greater than max.
            if (this.nudExposure_ms.Value > this.nudExposureMaximum_ms.Value)
            {
                this.nudExposureMaximum_ms.Value = this.nudExposure_ms.Value;
            }
            this.isSettingExposureMaximumProgrammatically = false;

            // The slider maximum follows the user's upper limit, in tenths of a millisecond. For
            // example, 2000 ms gives 20000.
            this.tbExposureInTenthsOfMilliseconds.Maximum = (int)(this.nudExposureMaximum_ms.Value * 10m);

            // Check if the slider is out of sync (because the min/max changed)
            decimal currentExposure_ms = this.nudExposure_ms.Value;
            // The slider is resynced only when it disagrees with the spinner and the spinner value
            // fits under the slider maximum, so setting Value cannot throw.
            if (!((double)currentExposure_ms).IsAlmostEqualTo((double)this.tbExposureInTenthsOfMilliseconds.Value / 10) &&
                currentExposure_ms <= (decimal)this.tbExposureInTenthsOfMilliseconds.Maximum / 10)
            {
                this.tbExposureInTenthsOfMilliseconds.Value = (int)(currentExposure_ms * 10m);
            }

            // This is the slider span in milliseconds. It selects the step sizes below, which are
            // in tenths of a millisecond. A span of 500 ms gives steps of 0.1 ms and 1 ms;
            // anything wider gives 1 ms and 10 ms.
            double exposureRange_ms = (this.tbExposureInTenthsOfMilliseconds.Maximum - this.tbExposureInTenthsOfMilliseconds.Minimum) / 10.0;

            int smallChange;
            int largeChange;

            ////                                                          | exposure time range (ms)
            ////                                     small/large change |
            if (exposureRange_ms <= 10)              { smallChange =  1; largeChange =   1; }
            else if (exposureRange_ms <= 500)        { smallChange =  1; largeChange =  10; }
            else /* (exposureRange_ms > 500) */      { smallChange = 10; largeChange = 100; }

            this.tbExposureInTenthsOfMilliseconds.SmallChange = smallChange;
            this.tbExposureInTenthsOfMilliseconds.LargeChange = largeChange;

            // If the slider is too low, expand it to match the value.
            if ((int)(nudExposure_ms.Value * 10) > this.tbExposureInTenthsOfMilliseconds.Value)
            {
                this.tbExposureInTenthsOfMilliseconds.Maximum = (int)(nudExposure_ms.Value * 10);
            }

            lblExposureMinimumMaximum_ms.Text = String.Format("{0:0.000}", (this.minExposureTime_us / 1000.0));

            // The exposure limits are shown in milliseconds, and the maximum also in seconds. For
            // example, 30,000,000 us reads as 30,000 ms (30 seconds).
            String tooltip = String.Format(
                "The amount of time each frame is exposed to light.\nThe camera supports exposures between {0} and {1:#,#} ms ({2:#.#} seconds)\nAdjust the slider range as needed.",
                this.minExposureTime_us / 1000.0,
                this.maxExposureTime_us / 1000.0,
                this.maxExposureTime_us / 1000000.0);

            this.ttExposure.SetToolTip(this.lblExposure, tooltip);
            this.ttExposure.SetToolTip(this.nudExposure_ms, tooltip);
            this.ttExposure.SetToolTip(this.tbExposureInTenthsOfMilliseconds, tooltip);
            this.ttExposure.SetToolTip(this.nudExposureMaximum_ms, tooltip);
            this.ttExposure.SetToolTip(this.lblExposureMinimumMaximum_ms, tooltip);
            this.ttExposure.SetToolTip(this.lblExposureMaximumTo, tooltip);
            this.ttExposure.SetToolTip(this.lblExposureMaximumHint, tooltip);
            this.ttExposure.SetToolTip(this.lblExposureTimeUnit, tooltip);
        }

        /// <summary>
        /// Update the GUI for frame-rate control.
        /// </summary>
        private void UpdateGUIFrameRateControl()
        {
            if (!this.isFrameRateControlSupported)
            {
                return;
            }
            string defaultToolTip = "Lock the frame-rate to the specified number of frames per second (FPS).";

            // This is the frame period in microseconds derived from the requested rate, not a
            // rate. For example, 50 fps gives 1 / 50 * 1e6 = 20000 us.
            decimal requestedFramePeriod_us = 1 / this.nudFrameRateControl_fps.Value * 1000000;
            decimal requestedExposure_us = this.nudExposure_ms.Value * 1000;

            // Exposure and frame period are treated as equal when they differ by less than 30 us.
            // This keeps an exposure such as 20.03 ms from being flagged against 49.9 fps.
            bool isFrameTimeAlmostExposure = Math.Abs(requestedFramePeriod_us - requestedExposure_us) < 30m; // setting adjusted exposure time within closeness of 30us =  1/2 16.6kHz (60fps) - good for 60FPS
            // The exposure limits the frame rate only while frame-rate control is checked and the
            // exposure is meaningfully longer than the frame period.
            bool isExposureSettingOutOfRangeForFrameRateControl = this.cbFrameRateControlEnable.Checked && !isFrameTimeAlmostExposure && requestedExposure_us > requestedFramePeriod_us; // exposure:us can be 20.03492 for 49.9Hz - really want to check if they're 'close enough not to matter'
            bool isHardwareTriggerBulb = this.cachedIsHardwareTriggerSupported && this.rbHardwareTriggerBulb.Checked;
            bool isHardwareTriggerStandard = this.cachedIsHardwareTriggerSupported && this.rbHardwareTriggerStandard.Checked;
            decimal framesPerTrigger = this.nudFramesPerTriggerEx.Value;
            bool hasConflict = false;

            string frameRateConflictsInfo = String.Empty;
            if (isHardwareTriggerBulb)
            {
                frameRateConflictsInfo += "• Hardware Triggering Mode must not be Bulb (PDX)\n";
                hasConflict = true;
            }

            if (isHardwareTriggerStandard && framesPerTrigger != 0)
            {
                frameRateConflictsInfo += "• Set Frames per Trigger to 0 or switch Hardware Trigger Mode to None\n";
                hasConflict = true;
            }

            if (this.cbAutoExposure.Checked)
            {
                frameRateConflictsInfo += "• Disable Autoexposure\n";
                hasConflict = true;
            }

            if (isExposureSettingOutOfRangeForFrameRateControl)
            {
                this.lblFrameRateControlInactive.Text = $"Set exposure ≤{requestedFramePeriod_us / 1000:0.000}ms to unlock FPS";

                this.lblFrameRateControlInactive.Visible = true;
                defaultToolTip += String.Format("\n\nThe exposure time {0}ms is limiting the requested frame-rate.\nReduce the exposure time below {1:0.000}ms to reach the desired frame-rate.", requestedExposure_us / 1000, requestedFramePeriod_us / 1000);
            }
            else
            {
                this.lblFrameRateControlInactive.Visible = false;
            }

            this.ttFrameRateControlConflict.SetToolTip(this.pbFrameRateControlConflictImage, frameRateConflictsInfo);
            this.pbFrameRateControlConflictImage.Visible = hasConflict;

            // While images are being acquired, frame-rate control can only be toggled on cameras
            // that support changing it dynamically. Any listed conflict also blocks it.
            bool frameRateControlIsEnableable = (this.cachedIsDynamicFrameRateControlSupported || !this.isAcquiringImages) && !hasConflict;

            this.cbFrameRateControlEnable.Enabled = frameRateControlIsEnableable;
            this.nudFrameRateControl_fps.Enabled = this.cbFrameRateControlEnable.Checked && frameRateControlIsEnableable && !isExposureSettingOutOfRangeForFrameRateControl;
            this.tbFrameRateControl.Enabled = this.cbFrameRateControlEnable.Checked && frameRateControlIsEnableable && !isExposureSettingOutOfRangeForFrameRateControl;
            // If a conflict appears while frame-rate control is on, the control is switched off
            // rather than left on with its controls disabled.
            if (hasConflict && this.cbFrameRateControlEnable.Checked)
            {
                this.cbFrameRateControlEnable.Checked = false;
            }

            this.lblFrameRateControlMinimum_fps.Text = this.nudFrameRateControl_fps.Minimum.ToString(CultureInfo.InvariantCulture);
            this.lblFrameRateControlMaximum_fps.Text = this.nudFrameRateControl_fps.Maximum.ToString(CultureInfo.InvariantCulture);

            this.ttExposureLimitingFps.SetToolTip(this.lblFrameRateControlInactive, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.cbFrameRateControlEnable, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.nudFrameRateControl_fps, defaultToolTip);

            // Apply the tooltip to the up and down buttons too.
            foreach (Control control in this.nudFrameRateControl_fps.Controls)
            {
                this.ttExposureLimitingFps.SetToolTip(control, defaultToolTip);
            }
            this.ttExposureLimitingFps.SetToolTip(this.lblFrameRateControlUnitsOfMeasure, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.tbFrameRateControl, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.lblDroppedFramesPercentage, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.lblFrameRateControlMinimum_fps, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.lblFrameRateControlMaximum_fps, defaultToolTip);
            this.ttExposureLimitingFps.SetToolTip(this.lblFrameRateControlTo, defaultToolTip);
        }

        /// <summary>
        /// Update the GUI for frames per trigger.
        /// </summary>
        private void UpdateGUIFramesPerTrigger()
        {
            this.nudFramesPerTriggerEx.Enabled = !this.isAcquiringImages && !this.rbHardwareTriggerBulb.Checked && !this.cbAutoExposure.Checked;
        }

        /// <summary>
        /// Update the GUI for frames to average.
        /// </summary>
        private void UpdateGUIFramesToAverage()
        {
            this.nudFramesToAverage.Enabled = !this.isAcquiringImages && !this.cbAutoExposure.Checked;
        }

        /// <summary>
        /// Update the GUI for polarization image type.
        /// </summary>
        private void UpdateGUIPolarizationImageType()
        {
            this.comboBoxPolarizationImageType.Enabled = !this.cbAutoExposure.Checked;
        }

        /// <summary>
        /// Update the GUI for ROI and Bin enable.
        /// </summary>
        private void UpdateGUIRoiAndBinEnable()
        {
            bool binningForbidden_dueToEep = false;
            if (this.cachedIsEEPSupported)
            {
                if (this.cbEEPEnable.Checked)
                {
                    this.lblBinningUnavailable.Text = "(Uncheck Equal-Exposure Pulse to enable binning.)";
                    binningForbidden_dueToEep = true;
                }
            }

            bool binningAllowed_byImageType = true;
            if (this.cachedCameraSensorType == CameraSensorType.BayerRawColor)
            {
                // Raw Color Mode required when binning
                if (this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() != imageTypeTextUnprocessed)
                {
                    this.lblBinningUnavailable.Text = "(Set Color Image Type to 'Unprocessed' to enable binning.)";
                    binningAllowed_byImageType = false;
                }
            }
            else if (this.cachedCameraSensorType == CameraSensorType.Polarization)
            {
                // Raw Color Mode required when binning
                if (this.comboBoxPolarizationImageType.Items[this.comboBoxPolarizationImageType.SelectedIndex].ToString() != imageTypeTextUnprocessed)
                {
                    this.lblBinningUnavailable.Text = "(Set Polarization Image Type to 'Unprocessed' to enable binning.)";
                    binningAllowed_byImageType = false;
                }
            }

            bool controlsAreEditableExceptBinning = !this.isAcquiringImages && !binningForbidden_dueToEep;
            // Binning needs acquisition to be stopped, no EEP, and no colour or polarization
            // processing.
            bool binningIsEditable =
                !this.isAcquiringImages &
                binningAllowed_byImageType &
                !binningForbidden_dueToEep;

            this.nudROI_Y.Enabled = controlsAreEditableExceptBinning;
            this.nudROI_X.Enabled = controlsAreEditableExceptBinning;
            this.nudROI_Width.Enabled = controlsAreEditableExceptBinning;
            this.nudROI_Height.Enabled = controlsAreEditableExceptBinning;
            this.cbROI_MaintainAspectRatio.Enabled = controlsAreEditableExceptBinning;
            this.btnROI_FullFrame.Enabled = controlsAreEditableExceptBinning;

            this.nudBinX.Enabled = binningIsEditable;
            this.nudBinY.Enabled = binningIsEditable;
            // The explanatory text only appears when binning is blocked for a reason other than
            // live acquisition.
            this.lblBinningUnavailable.Visible = !this.isAcquiringImages && !this.nudBinX.Enabled; // Show informative text if not greyed out and not due to live.
        }

        /// <summary>
        /// Update the GUI for data rate enable.
        /// </summary>
        private void UpdateGUIDataRateEnable()
        {
            // Readout-speed and tap settings are locked during acquisition and while EEP is
            // enabled on cameras that support it.
            bool shouldAllowChangingDataReadoutSettings = !this.isAcquiringImages && (!this.cachedIsEEPSupported || !this.cbEEPEnable.Checked);

            this.comboBoxReadoutSpeed.Enabled = shouldAllowChangingDataReadoutSettings;
            this.comboBoxTapsIndex.Enabled = shouldAllowChangingDataReadoutSettings;
            this.rbLowReadNoise.Enabled = shouldAllowChangingDataReadoutSettings;
            this.rbHighFrameRate.Enabled = shouldAllowChangingDataReadoutSettings;

            this.btnDataRateTest.Enabled = this.isUSBCamera && !this.isAcquiringImages;
        }

        /// <summary>
        /// Update the GUI for hardware triggering.
        /// </summary>
        private void UpdateGUIHardwareTriggering()
        {
            bool softwareIsEditable = !this.isAcquiringImages;
            bool standardIsEditable = !this.isAcquiringImages;
            bool bulbIsEditable = !this.isAcquiringImages;
            bool polarityIsEditable = !this.isAcquiringImages;

            bool hasConflict = false;

            string hardwareTriggerConflictsInfo = String.Empty;
            // Frame-rate control blocks bulb mode, and it blocks standard mode only when frames
            // per trigger is above zero.
            if (this.cbFrameRateControlEnable.Checked)
            {
                hardwareTriggerConflictsInfo += "• Disable Frame-Rate Control to use Bulb (PDX) mode\n";
                bulbIsEditable = false;
                if (this.nudFramesPerTriggerEx.Value > 0)
                {
                    standardIsEditable = false;
                    hardwareTriggerConflictsInfo += "• Disable Frame-Rate Control or set Frames per Trigger to 0 to use Standard mode\n";
                }
                hasConflict = true;
            }

            if (this.cbAutoExposure.Checked)
            {
                bulbIsEditable = false;
                hardwareTriggerConflictsInfo += "• Disable Autoexposure to use Bulb (PDX) mode\n";
                hasConflict = true;
            }

            this.ttTriggerConflict.SetToolTip(this.pbHardwareTriggerConflictImage, hardwareTriggerConflictsInfo);
            this.pbHardwareTriggerConflictImage.Visible = hasConflict;

            // Enable or disable the controls
            this.rbHardwareTriggerNone.Enabled = softwareIsEditable;            
            this.rbHardwareTriggerStandard.Enabled = standardIsEditable;
            this.rbHardwareTriggerBulb.Enabled = bulbIsEditable;
            this.rbHardwareTriggerPolarityOnHigh.Enabled = polarityIsEditable;
            this.rbHardwareTriggerPolarityOnLow.Enabled = polarityIsEditable;
        }

        #endregion Other Helpers

        #region Operation Mode

        /// <summary>
        /// Helper method to set operation mode with exception printing
        /// </summary>
        /// <param name="mode">The operation mode.</param>
        private void SetOperationMode(OperationMode mode)
        {
            try
            {
                // when changing operation mode, frames per trigger changes (on the camera) to a mode-dependent value
                // therefor, we need to reconcile the setting value with the camera

                OperationMode prevMode = this.TLCamera.OperationMode;

                // When the operation mode changes, the camera also resets frames per trigger to a
                // mode-dependent value.
                this.TLCamera.OperationMode = mode;

                // The mode is read back to confirm the camera accepted it. The exception raised
                // here is caught below and reported as a warning.
                if (this.TLCamera.OperationMode != mode)
                {
                    throw new InvalidOperationException("Camera's operation mode was not changed to " + mode.ToString());
                }

                // reconcile frames per trigger when going from or to hardware triggered mode.
                if (prevMode == OperationMode.HardwareTriggered || mode == OperationMode.HardwareTriggered)
                {
                    this.isSettingFramesPerTriggerProgrammatically = true;
                    this.nudFramesPerTriggerEx.Value = this.TLCamera.FramesPerTrigger_zeroForUnlimited;
                    this.isSettingFramesPerTriggerProgrammatically = false;
                }
            }
            catch (InvalidOperationException ex)
            {
                MessageReporter.ReportMessage("Unable to set operation mode to " + mode.ToString(), ex.ToString(), MessageTypeHint.Warning);
            }

            // The GUI is refreshed even after a failed mode change, so the controls reflect the
            // camera's actual mode.
            this.UpdateGUI_noThrow();
        }

        #endregion Operation Mode
    }
}
