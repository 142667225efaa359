/*
 * Adapts the camera settings form to the connected camera, snapshots UI and camera state into a
 * settings dictionary, and reacts to white-balance, image-type, gain and acquisition-state
 * changes. FinalizeUILayout, with FinalizeUILayoutForGain, swaps placeholder numeric controls for
 * their replacements, fills the image-type combo boxes by sensor type, and hides controls for
 * features the camera lacks. It also caches flags such as isNIRBoostSupported and
 * isFrameRateControlSupported that later handlers read. The image-type handlers share
 * nirBoostCachedValue so the NIR boost checkbox can be hidden and later restored. Calls that may
 * arrive off the UI thread are marshalled with BeginInvoke, and most failures are only reported at
 * debug level through MessageReporter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.TLCamera;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Thorlabs.TELDEVIA.TLCameraSettings;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
	public partial class TELDEVIACameraSettingsDialog : Form
	{
		/// <summary>
		/// Syncs the trackbar paired with nud, then requests a custom color balance in the color
		/// space matching the selected image type; any entry other than the standard RGB text,
		/// unprocessed included, maps to LinearRGB. Nothing happens while
		/// isIgnoreForAutoWhiteBalance is set. HandleSoftwareWhiteBalanceChangedEvent sets that
		/// flag while it writes all three gains, then makes one request itself.
		/// </summary>
		private void CommonColorBalanceUpdate(ref NumericUpDown nud, ref TrackBar tb)
		{
			try
			{
				if (!this.isIgnoreForAutoWhiteBalance)
				{
					this.UpdateAssociatedGainTrackBar(ref nud, ref tb);
					if (!this.RequestCustomColorBalance((this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() == imageTypeTextStandardRGB) ? ColorSpace.sRGB : ColorSpace.LinearRGB))
					{
						// The throw is caught just below, so a failed request surfaces only as a
						// debug message and never reaches the caller.
						throw new InvalidOperationException("RequestCustomColorBalance error.");
					}
				}
			}
			catch (Exception ex)
			{
				MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Debug);
			}
		}

		/// <summary>
		/// Returns true only when both dictionaries hold the same set of keys; setting values are
		/// never compared. Two passes are needed because each pass only finds keys missing on one
		/// side. For example, camera {A,B} against loading {A} passes the first loop but fails the
		/// second. Two empty dictionaries compare equal.
		/// </summary>
		private bool CompareSettingsOptions(ISettingDictionary cameraSettings, ISettingDictionary loadingSettings)
		{
			foreach (KeyValuePair<string, ISetting> loadingSetting in loadingSettings)
			{
				if (!cameraSettings.ContainsKey(loadingSetting.Key))
				{
					return false;
				}
			}
			foreach (KeyValuePair<string, ISetting> cameraSetting in cameraSettings)
			{
				if (!loadingSettings.ContainsKey(cameraSetting.Key))
				{
					return false;
				}
			}
			return true;
		}

		private ISettingDictionary CreateSettingsForCurrentCamera()
		{
			// Runs before the camera snapshot is taken, so whatever it changes on the camera is
			// included in the saved dictionary.
			this.UpdateCameraROIBinFromSettings();
			ISettingDictionary settingDictionary = SaveAndLoadCameraSettingsIntoDictionary.SaveCameraSettingsIntoDictionary(this.TLCamera);
			// The keys added from here on depend on sensor type and feature support, so
			// dictionaries built for different cameras can have different key sets, which
			// CompareSettingsOptions detects.
			settingDictionary.SetAsBool("MaintainAspectRatioCheckBox", this.cbROI_MaintainAspectRatio.Checked);
			settingDictionary.SetAsDecimal("FramesToAverage", this.nudFramesToAverage.Value);
			if (this.cachedCameraSensorType == CameraSensorType.Polarization)
			{
				if (this.comboBoxPolarizationImageType.Enabled)
				{
					// The enum value is parsed from the selected item's text, so Enum.Parse throws
					// if that text is not a PolarizationTransformType member name.
					settingDictionary.SetAsEnum("comboBoxPolarizationImageType", (PolarizationTransformType)Enum.Parse(typeof(PolarizationTransformType), this.comboBoxPolarizationImageType.SelectedItem.ToString()));
				}
			}
			else if (this.cachedCameraSensorType == CameraSensorType.BayerRedGreenGreenBlue)
			{
				// Maps the combo text to a color space. The unprocessed entry, and any other text,
				// becomes ColorSpace.None.
				ColorSpace colorSpace;
				if (this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() == imageTypeTextStandardRGB)
				{
					colorSpace = ColorSpace.sRGB;
				}
				else if (this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() == imageTypeTextLinearRGB)
				{
					colorSpace = ColorSpace.LinearRGB;
				}
				else
				{
					colorSpace = ColorSpace.None;
				}
				settingDictionary.SetAsEnum("cbColorImageType", colorSpace);
				settingDictionary.SetAsBool("cbAutoWhiteBalance", this.cbAutoWhiteBalance.Checked);
				settingDictionary.SetAsBool("cbUseROI", this.cbUseROI.Checked);
				// Gains are stored as the decimal values shown in the numeric controls, not as
				// trackbar positions.
				settingDictionary.SetAsDecimal("nudAutoWhiteBalancePerFrame", this.nudAutoWhiteBalancePerFrame.Value);
				settingDictionary.SetAsDecimal("nudRedGain", this.nudRedGain.Value);
				settingDictionary.SetAsDecimal("nudBlueGain", this.nudBlueGain.Value);
				settingDictionary.SetAsDecimal("nudGreenGain", this.nudGreenGain.Value);
			}
			// Trigger keys are written only on cameras that support hardware triggering. Key names
			// differ from control names: SoftwareTrigger holds the "none" radio and
			// HardwareTriggerPDX holds the bulb radio, so loading code must use these exact
			// strings.
			if (this.TLCamera.GetIsOperationModeSupported(OperationMode.HardwareTriggered))
			{
				settingDictionary.SetAsBool("SoftwareTrigger", this.rbHardwareTriggerNone.Checked);
				settingDictionary.SetAsBool("StandardHardwareTrigger", this.rbHardwareTriggerStandard.Checked);
				settingDictionary.SetAsBool("HardwareTriggerPDX", this.rbHardwareTriggerBulb.Checked);
				settingDictionary.SetAsBool("HardwareTriggerPolarityOnHigh", this.rbHardwareTriggerPolarityOnHigh.Checked);
				settingDictionary.SetAsBool("HardwareTriggerPolarityOnLow", this.rbHardwareTriggerPolarityOnLow.Checked);
			}
			if (this.cachedIsEEPSupported)
			{
				settingDictionary.SetAsBool("IsEEPChecked", this.cbEEPEnable.Checked);
				settingDictionary.SetAsDecimal("ExposurePulse", this.nudEEPWidth.Value);
			}
			// Visibility of these radios is set in FinalizeUILayout from DataRate.Ultra support,
			// so the keys exist only for such cameras.
			if (this.rbLowReadNoise.Visible)
			{
				settingDictionary.SetAsBool("LowReadNoise", this.rbLowReadNoise.Checked);
				settingDictionary.SetAsBool("HighFrameRate", this.rbHighFrameRate.Checked);
			}
			// A black-level range maximum of zero means black level is unsupported, the same test
			// FinalizeUILayout uses to hide its controls.
			if (this.cachedBlackLevelRange.Maximum > 0U)
			{
				settingDictionary.SetAsDecimal("ColorBlackLevel", this.BlackLevel_fromUi);
			}
			// Auto exposure is written for every camera, unlike the conditional keys above.
			settingDictionary.SetAsBool("IsAutoExposureChecked", this.cbAutoExposure.Checked);
			return settingDictionary;
		}
		/// <summary>
		/// The tool is shown as a dialog, so closing only hides it and the same instance can be
		/// shown again. The close is not cancelled: Mono enables the owners again only when the
		/// tool has closed. The main panel is enabled again because it was disabled while the tool
		/// was visible.
		/// </summary>
		private void DataRateTestToolFormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// Exceptions from this are reported at debug level and do not stop the form from
				// closing.
				this.panelMain.Enabled = true;
			}
			catch (Exception ex)
			{
				MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Debug);
			}
		}

		/// <summary>
		/// Pushes the taps and data rate cached by the test tool into the camera, then reads them
		/// back from the camera to select the combo entries. The selected index equals the enum
		/// value, so each combo must list its options in enum order.
		/// </summary>
		private void DataRateTestToolRequestsCameraParamRefresh(object sender)
		{
			this.TLCamera.Taps = this.dataRateTestTool.CACHEDTAPS;
			this.TLCamera.DataRate = (DataRate)this.dataRateTestTool.CACHEDREADSPEEDINDEX;
			this.comboBoxTapsIndex.SelectedIndex = (int)this.TLCamera.Taps;
			this.comboBoxReadoutSpeed.SelectedIndex = (int)this.TLCamera.DataRate;
		}

		private void DataRateTestToolVisibleChanged(object sender, EventArgs e)
		{
			// Together with DataRateTestToolFormClosing, this keeps the main panel disabled
			// exactly while the tool is visible.
			this.panelMain.Enabled = !this.dataRateTestTool.Visible;
		}

		private void DispatcherTimerCheckPendingUpdates_Tick(object sender, EventArgs e)
		{
			try
			{
				// Exceptions are swallowed after Debugging.Break, so the handler returns normally
				// and later ticks still run.
				this.CheckPendingUpdates();
			}
			catch (Exception)
			{
				Debugging.Break();
			}
		}

        public event TELDEVIACameraSettingsDialog.EEPWarningHandler EEPWarning;

        /// <summary>
        /// Keeps the threshold trackbar, numeric control and end labels in the same enabled state.
        /// </summary>
        private void EnableHotPixelCorrectionThreshold(bool enable)
		{
			this.lblHotPixelCorrectionNone.Enabled = enable;
			this.tbHotPixelCorrectionThreshold.Enabled = enable;
			this.lblHotPixelCorrectionNone.Enabled = enable;
			this.lblHotPixelCorrectionAggressive.Enabled = enable;
			this.nudHotPixelCorrectionThreshold.Enabled = enable;
		}

		private void FinalizeUILayout()
		{
			// The title uses the camera name when it is not blank, otherwise the model.
			this.Text = "Camera Settings - " + (string.IsNullOrWhiteSpace(this.cachedCameraName) ? this.cachedCameraModel : this.cachedCameraName);
			this.FinalizeUILayoutForGain();
			this.nudROI_Width.Tag = false;
			this.nudROI_Height.Tag = false;
			// Expects to run once per dialog: the placeholder is disposed and its field set to
			// null below, so a second call would fail here.
			this.nudFramesPerTriggerOrNull.Hide();
			this.tlpGeneral.SetRow(this.nudFramesPerTriggerEx, this.tlpGeneral.GetRow(this.nudFramesPerTriggerOrNull));
			this.tlpGeneral.SetRowSpan(this.nudFramesPerTriggerEx, this.tlpGeneral.GetRowSpan(this.nudFramesPerTriggerOrNull));
			this.tlpGeneral.SetColumn(this.nudFramesPerTriggerEx, this.tlpGeneral.GetColumn(this.nudFramesPerTriggerOrNull));
			this.tlpGeneral.SetColumnSpan(this.nudFramesPerTriggerEx, this.tlpGeneral.GetColumnSpan(this.nudFramesPerTriggerOrNull));
			this.nudFramesPerTriggerEx.Location = this.nudFramesPerTriggerOrNull.Location;
			this.nudFramesPerTriggerEx.Margin = this.nudFramesPerTriggerOrNull.Margin;
			// The maximum comes from the camera's frames-per-trigger range. The value starts at
			// zero and is sent to FramesPerTrigger_zeroForUnlimited near the end of this method.
			this.nudFramesPerTriggerEx.Maximum = this.TLCamera.FramesPerTriggerRange.Maximum;
			this.nudFramesPerTriggerEx.Name = this.nudFramesPerTriggerOrNull.Name;
			this.nudFramesPerTriggerEx.Size = this.nudFramesPerTriggerOrNull.Size;
			this.nudFramesPerTriggerEx.TabIndex = this.nudFramesPerTriggerOrNull.TabIndex;
			this.nudFramesPerTriggerEx.Value = decimal.Zero;
			this.nudFramesPerTriggerEx.Parent = this.nudFramesPerTriggerOrNull.Parent;
			this.nudFramesPerTriggerEx.Visible = true;
			// The handler is attached only after Value is set to zero, so that initialization does
			// not fire nudFramesPerTrigger_ValueChanged.
			this.nudFramesPerTriggerEx.ValueChanged += new EventHandler(this.nudFramesPerTrigger_ValueChanged);
			// From here on only nudFramesPerTriggerEx exists. It took over the placeholder's grid
			// cell, location, size, name and tab index above.
			this.Controls.Remove(this.nudFramesPerTriggerOrNull);
			this.nudFramesPerTriggerOrNull.Dispose();
			this.nudFramesPerTriggerOrNull = null;
			this.isNIRBoostSupported = this.TLCamera.IsNIRBoostSupported;
			// Sensor-specific setup. Any sensor type other than these three throws, which aborts
			// the rest of the layout.
			switch (this.cachedCameraSensorType)
			{
			case CameraSensorType.BayerRedGreenGreenBlue:
			{
				this.cbColorImageType.Visible = true;
				this.lblColorImageType.Visible = true;
				this.lblColorImageType.Visible = true;
				this.comboBoxPolarizationImageType.Enabled = false;
				this.comboBoxPolarizationImageType.Visible = false;
				this.lblPolarizationImageType.Visible = false;
				// Item order matters: index 0 (standard RGB) becomes the default selection, and
				// later code compares the selected text against these constants.
				this.cbColorImageType.Items.Add(imageTypeTextStandardRGB);
				this.cbColorImageType.Items.Add(imageTypeTextLinearRGB);
				this.cbColorImageType.Items.Add(imageTypeTextUnprocessed);
				this.cbColorImageType.SelectedIndex = 0;
				// Indexes 0, 4 and 8 are the diagonal of the nine-element 3x3 matrix and are read
				// as the red, green and blue default gains.
				float[] defaultWhiteBalanceMatrix = this.TLCamera.GetDefaultWhiteBalanceMatrix();
				this.defaultGainRed = defaultWhiteBalanceMatrix[0];
				this.defaultGainGreen = defaultWhiteBalanceMatrix[4];
				this.defaultGainBlue = defaultWhiteBalanceMatrix[8];
				// The color correction matrix is fetched from the camera only if it has not
				// already been set.
				bool isColorCorrectionMatrixMissing = this.CameraColorCorrectionMatrix == null;
				if (isColorCorrectionMatrixMissing)
				{
					this.CameraColorCorrectionMatrix = this.TLCamera.GetCameraColorCorrectionMatrix();
				}
				this.nudRedGain.Value = (decimal)this.defaultGainRed;
				this.nudGreenGain.Value = (decimal)this.defaultGainGreen;
				this.nudBlueGain.Value = (decimal)this.defaultGainBlue;
				// Binning starts disabled for color sensors;
				// TELDEVIACameraSettingsDialog_ColorImageTypeChanged enables it only for the
				// unprocessed image type.
				this.nudBinX.Enabled = false;
				this.nudBinY.Enabled = false;
				break;
			}
			case CameraSensorType.Polarization:
			{
				// Polarization and monochrome sensors have no color tab, so it is removed as well
				// as disabled.
				this.tabControlSettings.TabPages.Remove(this.tabPageColor);
				this.cbColorImageType.Enabled = false;
				this.lblColorImageType.Visible = false;
				this.cbColorImageType.Visible = false;
				this.lblColorImageType.Visible = false;
				this.comboBoxPolarizationImageType.Enabled = true;
				this.comboBoxPolarizationImageType.Visible = true;
				this.lblPolarizationImageType.Visible = true;
				this.comboBoxPolarizationImageType.Enabled = true;
				// Intensity is at index 0 and becomes the default polarization image type.
				this.comboBoxPolarizationImageType.Items.Add("Intensity");
				this.comboBoxPolarizationImageType.Items.Add("DoLP");
				this.comboBoxPolarizationImageType.Items.Add("Azimuth");
				this.comboBoxPolarizationImageType.Items.Add(imageTypeTextUnprocessed);
				this.comboBoxPolarizationImageType.Items.Add("QuadView");
				this.comboBoxPolarizationImageType.SelectedIndex = 0;
				this.tabPageColor.Enabled = false;
				this.nudBinX.Enabled = false;
				this.nudBinY.Enabled = false;
				break;
			}
			case CameraSensorType.Monochrome:
			{
				this.tabControlSettings.TabPages.Remove(this.tabPageColor);
				this.cbColorImageType.Enabled = false;
				this.cbColorImageType.Enabled = false;
				this.comboBoxPolarizationImageType.Enabled = false;
				this.comboBoxPolarizationImageType.Visible = false;
				this.lblPolarizationImageType.Visible = false;
				// Monochrome gets a single unprocessed entry, so the combo's selected text is
				// still valid for code that reads it.
				this.cbColorImageType.Items.Add(imageTypeTextUnprocessed);
				this.cbColorImageType.SelectedIndex = 0;
				this.tabPageColor.Enabled = false;
				break;
			}
			default:
				throw new InvalidOperationException(string.Format("Unexpected sensor type: {0}", this.cachedCameraSensorType));
			}
			this.nudExposure_ms.Tag = this.nudExposure_ms.Value;
			this.nudROI_X.Minimum = decimal.Zero;
			this.nudROI_Y.Minimum = decimal.Zero;
			this.nudROI_Width.Minimum = decimal.Zero;
			this.nudROI_Height.Minimum = decimal.Zero;
			ROIAndBin roiandBin = this.TLCamera.ROIAndBin;
			this.nudBinX.Value = roiandBin.BinX;
			this.nudBinY.Value = roiandBin.BinY;
			Range<uint> binXRange = this.TLCamera.BinXRange;
			this.nudBinX.Minimum = binXRange.Minimum;
			this.nudBinX.Maximum = binXRange.Maximum;
			Range<uint> binYRange = this.TLCamera.BinYRange;
			this.nudBinY.Minimum = binYRange.Minimum;
			this.nudBinY.Maximum = binYRange.Maximum;
			this.cbCooling.Visible = (this.TLCamera.IsCoolingSupported && this.TLCamera.IsCoolingAdjustable);
			// With Low data rate support, the readout combo is rebuilt with two entries whose
			// indexes match the DataRate casts used in DataRateTestToolRequestsCameraParamRefresh.
			if (this.TLCamera.GetIsDataRateSupported(DataRate.Low))
			{
				this.comboBoxReadoutSpeed.Items.Clear();
				this.comboBoxReadoutSpeed.Items.Add("20 MHz");
				this.comboBoxReadoutSpeed.Items.Add("40 MHz");
			}
			else
			{
				this.comboBoxReadoutSpeed.Visible = false;
				this.lblReadoutSpeed.Visible = false;
			}
			// Ultra data rate support shows the readout-mode radios. Otherwise TLCamera2 hides the
			// whole readout, taps and test-button group, other cameras hide the decibel unit
			// label, and both hide the radios.
			if (this.TLCamera.GetIsDataRateSupported(DataRate.Ultra))
			{
				this.rbLowReadNoise.Visible = true;
				this.rbHighFrameRate.Visible = true;
			}
			else
			{
				if (this.TLCamera is TLCamera2)
				{
					this.comboBoxReadoutSpeed.Visible = false;
					this.comboBoxTapsIndex.Visible = false;
					this.rbLowReadNoise.Visible = false;
					this.rbHighFrameRate.Visible = false;
					this.btnDataRateTest.Visible = false;
				}
				else
				{
					this.lblDecibelUnit.Visible = false;
				}
				this.rbLowReadNoise.Visible = false;
				this.rbHighFrameRate.Visible = false;
			}
			// Only TLCamera1 is asked for its maximum taps index, so any camera reporting two-tap
			// support must be a TLCamera1 or the cast throws. An index of 2 gives items
			// "1","2","4"; 1 gives "1","2"; 0 leaves only "1" and hides the taps controls.
			uint maximumTapsIndex = this.TLCamera.GetIsTapsSupported(Taps.TwoTaps) ? ((TLCamera1)this.TLCamera).GetMaximumSupportedTapsIndex() : 0U;
			this.comboBoxTapsIndex.Items.Clear();
			this.comboBoxTapsIndex.Items.Add("1");
			if (maximumTapsIndex > 1U)
			{
				this.comboBoxTapsIndex.Items.Add("2");
				this.comboBoxTapsIndex.Items.Add("4");
				this.cbTapBalance.Visible = true;
			}
			else if (maximumTapsIndex > 0U)
			{
				this.comboBoxTapsIndex.Items.Add("2");
				this.cbTapBalance.Visible = true;
			}
			else
			{
				this.lblTaps.Visible = false;
				this.comboBoxTapsIndex.Visible = false;
				this.cbTapBalance.Visible = false;
			}
			// Tap balance is read from the camera only when taps are supported, matching the
			// checkbox visibility set above.
			bool isTapsSupported = maximumTapsIndex > 0U;
			if (isTapsSupported)
			{
				this.cbTapBalance.Checked = this.TLCamera.IsTapBalanceEnabled;
			}
			if (!(this.TLCamera is TLCamera1))
			{
				this.btnDataRateTest.Visible = false;
			}
			// The data-rate test button is enabled only on USB2 cameras and is hidden for anything
			// that is not a TLCamera1.
			this.isUSBCamera = (this.TLCamera.CommunicationInterface == CommunicationInterface.USB2);
			this.btnDataRateTest.Enabled = this.isUSBCamera;
			// Sanity check on the four feature flags computed above. The exception is not caught
			// here, so it propagates out of FinalizeUILayout.
			bool isUnexpectedCombination = this.isUSBCamera && this.isNIRBoostSupported && this.cbTapBalance.Visible && this.cbCooling.Visible;
			if (isUnexpectedCombination)
			{
				throw new InvalidOperationException("This form does not expect the following to ever be true:\n\n1. USB-interface\n2. TAP Balance is supported\n3. NIR Boost is supported\n4. Cooling On/Off is Supported");
			}
			if (this.TLCamera.IsLEDSupported)
			{
				this.cbLEDLights.Text = "LED Indicators";
				this.cbLEDLights.Visible = true;
			}
			else
			{
				this.cbLEDLights.Visible = false;
			}
			bool isBlackLevelUnsupported = this.cachedBlackLevelRange.Maximum == 0U;
			if (isBlackLevelUnsupported)
			{
				this.tbBlackLevel.Visible = false;
				this.nudBlackLevel.Visible = false;
				this.lblBlackLevel.Visible = false;
				this.lblBlackLevelMinimum.Visible = false;
				this.lblBlackLevelMaximum.Visible = false;
				this.lblBlackLevelTo.Visible = false;
			}
			// A hot-pixel threshold range maximum of zero is treated as no hot-pixel correction.
			bool isHotPixelCorrectionUnsupported = this.TLCamera.HotPixelCorrectionThresholdRange.Maximum == 0U;
			if (isHotPixelCorrectionUnsupported)
			{
				this.HideHotPixelCorrection();
			}
			// Sends the initial value of zero from the replacement control to the camera.
			this.TLCamera.FramesPerTrigger_zeroForUnlimited = (uint)this.nudFramesPerTriggerEx.Value;
			Range<double> frameRateControlValueRange_fps = this.TLCamera.FrameRateControlValueRange_fps;
			this.cbFrameRateControlEnable.Visible = true;
			this.lblFrameRateControlUnitsOfMeasure.Visible = true;
			// A frame-rate range maximum that is almost zero is treated as unsupported, and every
			// frame-rate control is hidden.
			bool isFrameRateControlUnsupported = Utilities.IsAlmostZero(frameRateControlValueRange_fps.Maximum);
			if (isFrameRateControlUnsupported)
			{
				this.isFrameRateControlSupported = false;
				this.tbFrameRateControl.Visible = false;
				this.cbFrameRateControlEnable.Visible = false;
				this.lblFrameRateControlUnitsOfMeasure.Visible = false;
				this.nudFrameRateControl_fps.Visible = false;
				this.lblFrameRateControlMinimum_fps.Visible = false;
				this.lblFrameRateControlMaximum_fps.Visible = false;
				this.lblFrameRateControlTo.Visible = false;
				this.lblDroppedFramesPercentage.Visible = false;
				this.lblDroppedFramesPercentage.Enabled = false;
			}
			else
			{
				this.isFrameRateControlSupported = true;
				this.lblDroppedFramesPercentage.Enabled = true;
				this.lblDroppedFramesPercentage.Visible = true;
				this.UpdateFrameRateControlRange();
				// Seeds the requested rate from the camera, then CheckPendingUpdates applies it
				// immediately instead of waiting for the timer tick.
				this.requestedFrameRateControlValue_fps_nullable = new double?(this.TLCamera.FrameRateControlValue_fps);
				this.CheckPendingUpdates();
				// The flag brackets the Checked write so the checkbox's change handler can tell
				// this programmatic update apart from a user click.
				this.isSettingFrameRateControlEnableProgrammatically = true;
				this.cbFrameRateControlEnable.Checked = this.TLCamera.IsFrameRateControlEnabled;
				this.isSettingFrameRateControlEnableProgrammatically = false;
			}
		}

		/// <summary>
		/// Captures the grid cell, location, size, name, tab index and parent of the index/decibel
		/// control before it may be disposed, so the discrete-decibel control can take its place.
		/// Three outcomes: gain unsupported (range maximum zero) hides the gain widgets; a discrete
		/// control becomes a read-only integer field in the same cell; otherwise the index/decibel
		/// control gets its range.
		/// </summary>
		private void FinalizeUILayoutForGain()
		{
			int row = this.tlpGeneral.GetRow(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull);
			int rowSpan = this.tlpGeneral.GetRowSpan(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull);
			int column = this.tlpGeneral.GetColumn(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull);
			int columnSpan = this.tlpGeneral.GetColumnSpan(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull);
			Point location = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Location;
			Padding margin = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Margin;
			string name = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Name;
			Size size = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Size;
			int tabIndex = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.TabIndex;
			Control parent = this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Parent;
			bool isGainIndexControlUnused = this.nudGainDiscreteDecibelsOrNull != null || this.cachedGainIndexRange.Maximum == 0U;
			if (isGainIndexControlUnused)
			{
				// After removal the field is null, which HandleGainValueChanged handles by falling
				// back to the discrete control.
				this.Controls.Remove(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull);
				this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Dispose();
				this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull = null;
			}
			bool isGainUnsupported = this.cachedGainIndexRange.Maximum == 0U;
			if (isGainUnsupported)
			{
				this.lblDecibelUnit.Visible = false;
				this.lblGain.Visible = false;
				this.lblGainIndexMinimum.Visible = false;
				this.lblGainIndexMaximum.Visible = false;
				this.lblGainIndexTo.Visible = false;
				this.tbGainIndexOnAllButCS135.Visible = false;
			}
			else
			{
				bool isGainDiscrete = this.nudGainDiscreteDecibelsOrNull != null;
				if (isGainDiscrete)
				{
					this.lblGainIndexMinimum.Visible = false;
					this.lblGainIndexMaximum.Visible = false;
					this.lblGainIndexTo.Visible = false;
					this.tbGainIndexOnAllButCS135.Visible = false;
					// ReadOnly blocks typing but the up/down buttons still step by Increment 1.
					// The white background replaces the grey read-only look.
					this.nudGainDiscreteDecibelsOrNull.ReadOnly = true;
					this.nudGainDiscreteDecibelsOrNull.DecimalPlaces = 0;
					this.nudGainDiscreteDecibelsOrNull.Increment = decimal.One;
					this.nudGainDiscreteDecibelsOrNull.BackColor = Color.White;
					this.tlpGeneral.SetRow(this.nudGainDiscreteDecibelsOrNull, row);
					this.tlpGeneral.SetRowSpan(this.nudGainDiscreteDecibelsOrNull, rowSpan);
					this.tlpGeneral.SetColumn(this.nudGainDiscreteDecibelsOrNull, column);
					this.tlpGeneral.SetColumnSpan(this.nudGainDiscreteDecibelsOrNull, columnSpan);
					this.nudGainDiscreteDecibelsOrNull.Location = location;
					this.nudGainDiscreteDecibelsOrNull.Margin = margin;
					this.nudGainDiscreteDecibelsOrNull.Maximum = this.cachedGainIndexRange.Maximum;
					this.nudGainDiscreteDecibelsOrNull.Name = name;
					this.nudGainDiscreteDecibelsOrNull.Size = size;
					this.nudGainDiscreteDecibelsOrNull.TabIndex = tabIndex;
					this.nudGainDiscreteDecibelsOrNull.Parent = parent;
					this.nudGainDiscreteDecibelsOrNull.Visible = true;
					this.nudGainDiscreteDecibelsOrNull.ValueChanged += new EventHandler(this.nudGainDiscreteDecibelsOrNull_ValueChanged);
				}
				else
				{
					if (this.TLCamera is TLCamera1)
					{
						// TLCamera1 shows raw gain indexes in whole steps, so the numeric control
						// and the trackbar share one range.
						this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Increment = decimal.One;
						this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.DecimalPlaces = 0;
						this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Minimum = this.cachedGainIndexRange.Minimum;
						this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Maximum = this.cachedGainIndexRange.Maximum;
						this.tbGainIndexOnAllButCS135.Minimum = (int)this.cachedGainIndexRange.Minimum;
						this.tbGainIndexOnAllButCS135.Maximum = (int)this.cachedGainIndexRange.Maximum;
					}
					else
					{
						// Other cameras show decibels converted from the index range, while the
						// trackbar keeps the raw index range, so the two controls use different
						// units.
						this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Minimum = (decimal)this.TLCamera.ConvertGainToDecibels(this.cachedGainIndexRange.Minimum);
						this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Maximum = (decimal)this.TLCamera.ConvertGainToDecibels(this.cachedGainIndexRange.Maximum);
						this.tbGainIndexOnAllButCS135.Minimum = (int)this.cachedGainIndexRange.Minimum;
						this.tbGainIndexOnAllButCS135.Maximum = (int)this.cachedGainIndexRange.Maximum;
					}
				}
			}
		}

		/// <summary>
		/// Finds the highest black level the camera actually keeps by writing the range maximum,
		/// reading it back and restoring the original. If the camera stores a lower value than the
		/// maximum written, that lower value is returned. Returns 0 when the range maximum is 0.
		/// The camera must be disarmed, which Verify checks first.
		/// </summary>
		private uint GetDiscoveredMaximumBlackLevel_mustBeDisarmed_zeroIfNotSupported()
		{
			Verify.IsFalse(this.TLCamera.IsArmed, "Expected the camera to be disarmed.");
			uint maximum = this.TLCamera.BlackLevelRange.Maximum;
			bool isBlackLevelUnsupported = maximum == 0U;
			uint result;
			if (isBlackLevelUnsupported)
			{
				result = 0U;
			}
			else
			{
				uint originalBlackLevel = this.TLCamera.BlackLevel;
				this.TLCamera.BlackLevel = maximum;
				uint discoveredBlackLevel = this.TLCamera.BlackLevel;
				this.TLCamera.BlackLevel = originalBlackLevel;
				result = discoveredBlackLevel;
			}
			return result;
		}

		/// <summary>
		/// Same write, read-back and restore probe as the black-level method, applied to exposure
		/// time in microseconds. There is no unsupported case, and the camera must be disarmed.
		/// </summary>
		private uint GetDiscoveredMaximumExposure_us_mustBeDisarmed()
		{
			Verify.IsFalse(this.TLCamera.IsArmed, "Expected the camera to be disarmed.");
			uint maximum = this.TLCamera.ExposureTimeRange_us.Maximum;
			uint originalExposureTime_us = this.TLCamera.ExposureTime_us;
			this.TLCamera.ExposureTime_us = maximum;
			uint discoveredExposureTime_us = this.TLCamera.ExposureTime_us;
			this.TLCamera.ExposureTime_us = originalExposureTime_us;
			return discoveredExposureTime_us;
		}

		public void HandleAcquisitionStateChangedEvent(bool isAcquiringImagesParam, bool isSettingsDialogDisabled)
		{
			try
			{
				// The flag is stored on the calling thread before marshalling. The polarization
				// image-type handler reads it when deciding whether binning can change.
				this.isAcquiringImages = isAcquiringImagesParam;
				if (this.InvokeRequired)
				{
					// BeginInvoke is asynchronous, so this method returns before
					// ProcessAcquisitionChangeState runs on the UI thread.
					this.BeginInvoke(new Action(delegate()
					{
						this.ProcessAcquisitionChangeState(isSettingsDialogDisabled);
					}));
				}
				else
				{
					this.ProcessAcquisitionChangeState(isSettingsDialogDisabled);
				}
			}
			catch (Exception ex)
			{
				MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Debug);
			}
		}

		/// <summary>
		/// Decides from the combo's selected text, not from its parameters. Exceptions propagate to
		/// the caller, but UpdateGUI_noThrow always runs. Binning is enabled only for unprocessed
		/// images, and only while EEP is off and the camera is disarmed.
		/// </summary>
		private void TELDEVIACameraSettingsDialog_ColorImageTypeChanged(ColorSpace colorMatrixType, bool isForcedUnprocessed)
		{
			try
			{
				bool isUnprocessed = this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() == imageTypeTextUnprocessed;
				bool canChangeBinning = !this.cbEEPEnable.Checked && !this.TLCamera.IsArmed;
				if (canChangeBinning)
				{
					this.nudBinX.Enabled = isUnprocessed;
					this.nudBinY.Enabled = isUnprocessed;
				}
				this.tlpColor.Enabled = !isUnprocessed;
				bool isBlackLevelSupported = this.cachedBlackLevelRange.Maximum > 0U;
				if (isBlackLevelSupported)
				{
					if (isUnprocessed)
					{
						// Unprocessed keeps the camera's current black level as the request.
						// Processed images force the camera to the range minimum and request 0.
						this.requestedBlackLevel_nullable = new uint?(this.TLCamera.BlackLevel);
					}
					else
					{
						this.TLCamera.BlackLevel = this.cachedBlackLevelRange.Minimum;
						this.requestedBlackLevel_nullable = new uint?(0U);
					}
				}
				if (!isUnprocessed)
				{
					// Processed images hide NIR boost after caching its state, and reset binning
					// to 1x1.
					this.nirBoostCachedValue = this.cbNIRBoost.Checked;
					this.cbNIRBoost.Checked = false;
					this.cbNIRBoost.Visible = false;
					this.nudBinX.Value = decimal.One;
					this.nudBinY.Value = decimal.One;
					if (this.TLCamera.IsArmed)
					{
						// When armed, the camera is disarmed so ApplyROI can run, then re-armed.
						// In software-trigger mode a trigger is issued so a new frame is produced.
						this.TLCamera.Disarm();
						this.ApplyROI();
						this.isROIBinDirty = false;
						this.TLCamera.Arm();
						bool isSoftwareTriggered = this.TLCamera.OperationMode == OperationMode.SoftwareTriggered;
						if (isSoftwareTriggered)
						{
							this.TLCamera.IssueSoftwareTrigger();
						}
					}
				}
				else
				{
					// Restores NIR boost only if the camera supports it and it was hidden by an
					// earlier switch to a processed type.
					bool restoreNIRBoost = this.isNIRBoostSupported && !this.cbNIRBoost.Visible;
					if (restoreNIRBoost)
					{
						this.cbNIRBoost.Checked = this.nirBoostCachedValue;
						this.cbNIRBoost.Visible = true;
					}
				}
			}
			finally
			{
				this.UpdateGUI_noThrow();
			}
		}

		private void HandleGainValueChanged()
		{
			if (!this.isSettingGainProgrammatically)
			{
				// Prefers the index/decibel control and falls back to the discrete control when
				// that field is null. Changes made while isSettingGainProgrammatically is set are
				// not recorded as requests.
				this.requestedGainOrNull_displayUnits = new decimal?(this.nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull?.Value ?? this.nudGainDiscreteDecibelsOrNull.Value);
			}
		}

		private void TELDEVIACameraSettingsDialog_HandlePolarizedImageTypeChanged(PolarizationTransformType polarTransform, bool isForcedUnprocessed)
		{
			try
			{
				// Unlike the color handler, this uses the isForcedUnprocessed parameter and the
				// isAcquiringImages flag instead of the camera's armed state.
				bool canChangeBinning = !this.cbEEPEnable.Checked && !this.isAcquiringImages;
				if (canChangeBinning)
				{
					this.nudBinX.Enabled = isForcedUnprocessed;
					this.nudBinY.Enabled = isForcedUnprocessed;
				}
				// Polarization images never use the color tab, whatever the transform.
				this.tabPageColor.Enabled = false;
				if (isForcedUnprocessed)
				{
					bool restoreNIRBoost = this.isNIRBoostSupported && !this.cbNIRBoost.Visible;
					if (restoreNIRBoost)
					{
						this.cbNIRBoost.Checked = this.nirBoostCachedValue;
						this.cbNIRBoost.Visible = true;
					}
				}
				else
				{
					this.nirBoostCachedValue = this.cbNIRBoost.Checked;
					this.cbNIRBoost.Checked = false;
					this.cbNIRBoost.Visible = false;
					this.nudBinX.Value = decimal.One;
					this.nudBinY.Value = decimal.One;
				}
			}
			finally
			{
				this.UpdateGUI_noThrow();
			}
		}

		/// <summary>
		/// Each gain is clamped only at its numeric control's maximum; values below the minimum are
		/// passed through. The update is skipped when a programmatic white-balance change is in
		/// progress and either auto white balance or Use ROI is unchecked. Both branches run the
		/// same body, either marshalled with BeginInvoke or directly on the UI thread.
		/// </summary>
		public void HandleSoftwareWhiteBalanceChangedEvent(double redGain, double greenGain, double blueGain)
		{
			try
			{
				bool isRedGainTooHigh = redGain > (double)this.nudRedGain.Maximum;
				if (isRedGainTooHigh)
				{
					redGain = (double)this.nudRedGain.Maximum;
				}
				bool isGreenGainTooHigh = greenGain > (double)this.nudGreenGain.Maximum;
				if (isGreenGainTooHigh)
				{
					greenGain = (double)this.nudGreenGain.Maximum;
				}
				bool isBlueGainTooHigh = blueGain > (double)this.nudBlueGain.Maximum;
				if (isBlueGainTooHigh)
				{
					blueGain = (double)this.nudBlueGain.Maximum;
				}
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new Action(delegate()
					{
						try
						{
							bool skipUpdate = (!this.cbAutoWhiteBalance.Checked || !this.cbUseROI.Checked) && this.isSettingWBGainProgrammatically;
							if (!skipUpdate)
							{
								// isIgnoreForAutoWhiteBalance stops CommonColorBalanceUpdate from
								// requesting once per channel while the three gains change; one
								// request follows below.
								this.isIgnoreForAutoWhiteBalance = true;
								this.nudRedGain.Value = (decimal)redGain;
								this.nudGreenGain.Value = (decimal)greenGain;
								this.nudBlueGain.Value = (decimal)blueGain;
								// Trackbars hold gain times 100, truncated: 1.5 becomes 150 and
								// 1.239 becomes 123.
								this.trackBarRedGain.Value = (int)(redGain * 100.0);
								this.trackBarGreenGain.Value = (int)(greenGain * 100.0);
								this.trackBarBlueGain.Value = (int)(blueGain * 100.0);
								this.isIgnoreForAutoWhiteBalance = false;
								this.RequestCustomColorBalance((this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() == imageTypeTextStandardRGB) ? ColorSpace.sRGB : ColorSpace.LinearRGB);
							}
						}
						catch (Exception ex)
						{
							// Clearing the flag on failure stops later gain edits from being
							// ignored forever.
							this.isIgnoreForAutoWhiteBalance = false;
							MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Debug);
						}
					}));
				}
				else
				{
					try
					{
						bool skipUpdate = (!this.cbAutoWhiteBalance.Checked || !this.cbUseROI.Checked) && this.isSettingWBGainProgrammatically;
						if (!skipUpdate)
						{
							this.isIgnoreForAutoWhiteBalance = true;
							this.nudRedGain.Value = (decimal)redGain;
							this.nudGreenGain.Value = (decimal)greenGain;
							this.nudBlueGain.Value = (decimal)blueGain;
							this.trackBarRedGain.Value = (int)(redGain * 100.0);
							this.trackBarGreenGain.Value = (int)(greenGain * 100.0);
							this.trackBarBlueGain.Value = (int)(blueGain * 100.0);
							this.isIgnoreForAutoWhiteBalance = false;
							this.RequestCustomColorBalance((this.cbColorImageType.Items[this.cbColorImageType.SelectedIndex].ToString() == imageTypeTextStandardRGB) ? ColorSpace.sRGB : ColorSpace.LinearRGB);
						}
					}
					catch (Exception ex)
					{
						this.isIgnoreForAutoWhiteBalance = false;
						MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Debug);
					}
				}
			}
			catch (Exception ex)
			{
				MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Debug);
			}
		}

		/// <summary>
		/// Hides the threshold controls and the enabling checkbox, unlike
		/// EnableHotPixelCorrectionThreshold, which only changes their enabled state.
		/// </summary>
		private void HideHotPixelCorrection()
		{
			this.lblHotPixelCorrectionNone.Visible = false;
			this.tbHotPixelCorrectionThreshold.Visible = false;
			this.lblHotPixelCorrectionNone.Visible = false;
			this.lblHotPixelCorrectionAggressive.Visible = false;
			this.nudHotPixelCorrectionThreshold.Visible = false;
			this.cbHotPixelCorrection.Visible = false;
		}

        public event TELDEVIACameraSettingsDialog.ImageDimensionsChangedHandler ImageDimensionsChanged;
    }
}
