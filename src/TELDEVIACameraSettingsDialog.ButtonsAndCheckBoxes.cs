/*
 * Turns the settings dialog's button, checkbox and combo-box events into camera property writes,
 * raised events, or pending requests held in nullable fields. CheckPendingUpdates handles those
 * pending requests: exposure, gain, black level, frame-rate-control value and frames per trigger.
 * For each one it writes the camera, reads back the value the camera holds, and shows that value.
 * While it updates the controls, the matching isSetting...Programmatically flag is raised. Loading
 * reads a JSON file and applies it in a fixed order, and saving writes
 * CreateSettingsForCurrentCamera's dictionary as JSON. Most handlers catch exceptions and report
 * them as warnings through MessageReporter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.Settings;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCamera;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Thorlabs.TELDEVIA.TLCameraSettings;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public partial class TELDEVIACameraSettingsDialog : Form
    {
        // This function opens a dialog that allows the user to run a 
        // communication speed test on the hardware and outputs the result 
        // to the output log file
        private void btnLaunchCommunicationSpeedTestTool_Click(object sender, EventArgs e)
        {
            try
            {
                // The tool is created once and kept in dataRateTestTool, and later clicks reuse
                // it. Because the subscriptions below sit inside this branch, they are attached
                // only once and do not pile up on each click.
                if (dataRateTestTool == null)
                {
                    // Owner is cast to TELDEVIALiveWindow, so this dialog must be owned by such a
                    // window. Any other owner makes the cast throw, which is then reported as a
                    // warning.
                    dataRateTestTool = new DataRateTestTool((TELDEVIALiveWindow)Owner, TLCamera, MessageReporter);

                    // The tool is constructed with the live window, but its owner is this settings
                    // dialog, so it belongs to the settings window while shown.
                    dataRateTestTool.Owner = this;

                    // This lambda is subscribed before DataRateTestToolVisibleChanged, so on each
                    // visibility change the tool has already been placed when that second handler
                    // runs.
                    dataRateTestTool.VisibleChanged +=
                        new EventHandler((o, args) =>
                        {
                            if (dataRateTestTool.Visible)
                            {
                                // If tool is displayed, center it over this settings window
                                Point pLocation = new Point();
                                // Math.Abs keeps each offset non-negative. A 600-wide window and a
                                // 400-wide tool give X = Location.X + 100, and a 300-wide window
                                // with a 400-wide tool gives Location.X + 50, a rightward shift
                                // rather than a leftward one.
                                pLocation.X = Location.X + (Math.Abs(Width - dataRateTestTool.Width) / 2);
                                pLocation.Y = Location.Y + (Math.Abs(Height - dataRateTestTool.Height) / 2);
                                dataRateTestTool.Location = pLocation;
                            }
                        });

                    // register for tool requests
                    dataRateTestTool.RequestCameraParameterRefresh += new DataRateTestTool.RequestCameraParameterRefreshHandler(DataRateTestToolRequestsCameraParamRefresh);
                    dataRateTestTool.VisibleChanged += new EventHandler(DataRateTestToolVisibleChanged);
                    dataRateTestTool.FormClosing += new System.Windows.Forms.FormClosingEventHandler(DataRateTestToolFormClosing);
                }

                // Open the test tool for the currently selected camera and display it
                dataRateTestTool.ShowDialog();
            }
            catch (Exception exc)
            {
                // Any failure, including the owner cast or the tool's constructor, is reported as
                // a warning and this dialog stays open.
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Loads a user-chosen JSON settings file in a fixed order. Controls owned by this dialog
        /// are set first, then the generic camera parameters through
        /// SaveAndLoadCameraSettingsIntoDictionary, then the camera is read back into the GUI. Auto
        /// exposure is applied last, and the camera's resulting exposure is queued in
        /// requestedExposure_us_nullable for the next CheckPendingUpdates. Cancelling the file
        /// dialog, or answering No to a mismatch prompt, changes nothing.
        /// </summary>
        private void btnLoadCameraSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The personal documents folder is the starting folder. If it does not exist, an
                // empty InitialDirectory leaves the choice of start folder to the file dialog.
                string defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                if (!System.IO.Directory.Exists(defaultDirectory))
                {
                    defaultDirectory = string.Empty;
                }

                using (OpenFileDialog openFileDialog = new OpenFileDialog()
                {
                    InitialDirectory = defaultDirectory,
                    Filter = "json files (*.json)|*.json",
                    RestoreDirectory = true,
                })
                {
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string curSettingsFileLocation = openFileDialog.FileName;

                        // The file is read once into a dictionary. Any exception from reading it
                        // lands in the catch below before any control or camera property has been
                        // touched.
                        ISettingDictionary immediateReadOnlySettings = SettingDictionary.FromFile(curSettingsFileLocation);
                        // A dictionary for the connected camera is built the same way as for
                        // saving, and it serves as the reference the loaded file is compared
                        // against.
                        ISettingDictionary settingsForCurrentCamera = CreateSettingsForCurrentCamera();

                        // doLoadSettings gates the whole apply step. doLoadColorSettings is handed
                        // to the generic loader and is cleared when the file selects a processed
                        // color image type.
                        bool doLoadSettings = true;
                        bool doLoadColorSettings = true;

                        bool isCameraModelSame = IsCameraModelTheSame(settingsForCurrentCamera, immediateReadOnlySettings);
                        bool areCameraSettingOptionsSame = CompareSettingsOptions(settingsForCurrentCamera, immediateReadOnlySettings);

                        // At most one prompt appears. A model mismatch takes precedence, and the
                        // options comparison is asked about only when the models match; answering
                        // No leaves doLoadSettings false.
                        if (!isCameraModelSame)
                        {
                            string currentCameraModel = settingsForCurrentCamera.GetAsString("Model", string.Empty);
                            string newCameraModel = immediateReadOnlySettings.GetAsString("Model", string.Empty);

                            doLoadSettings =
                                (DialogResult.Yes ==
                                MessageBox.Show($"The camera model of the current connected camera ({currentCameraModel}) doesn't match the model of the camera settings you are trying to load ({newCameraModel}). Some settings may differ or may be measured in different units, would you still like to load these settings?\n\nIf you choose to load these settings, be sure to check each setting carefully to ensure they are the expected configuration for this camera.", string.Empty, MessageBoxButtons.YesNo));
                        }
                        else if (!areCameraSettingOptionsSame)
                        {
                            doLoadSettings =
                                (DialogResult.Yes ==
                                MessageBox.Show($"The settings you are trying to load do not match the settings available for the current camera, would you still like to load these settings?\n\nIf you choose to load these settings, be sure to check each setting carefully to ensure they are the expected configuration for this camera.", string.Empty, MessageBoxButtons.YesNo));
                        }

                        if (doLoadSettings)
                        {                            
                            // Process TELDEVIACameraSettingsDialog
                            if (immediateReadOnlySettings.ContainsKey("MaintainAspectRatioCheckBox"))
                            {
                                // Each block guarded by ContainsKey leaves its control as it is
                                // when the file lacks the key, so a file only applies what it
                                // actually contains.
                                cbROI_MaintainAspectRatio.Checked = immediateReadOnlySettings.GetAsBool("MaintainAspectRatioCheckBox", false);
                            }

                            // Process frame averaging information
                            if (immediateReadOnlySettings.ContainsKey("FramesToAverage"))
                            {
                                nudFramesToAverage.Value = immediateReadOnlySettings.GetAsDecimal("FramesToAverage", decimal.One);
                            }

                            // process EEP settings
                            if (cachedIsEEPSupported)
                            {
                                // The EEP values are read without a ContainsKey check. A file
                                // lacking them turns EEP off and asks for a width of 1 before
                                // clamping.
                                cbEEPEnable.Checked = immediateReadOnlySettings.GetAsBool("IsEEPChecked", false);

                                decimal eepWidth = immediateReadOnlySettings.GetAsDecimal("ExposurePulse", 1M);

                                // The width is clamped into the control's range because
                                // NumericUpDown.Value throws ArgumentOutOfRangeException outside
                                // Minimum..Maximum. With Maximum 1000, a stored 2500 becomes 1000.
                                if(eepWidth > nudEEPWidth.Maximum)
                                {
                                    nudEEPWidth.Value = nudEEPWidth.Maximum;
                                }
                                else if(eepWidth < nudEEPWidth.Minimum)
                                {
                                    nudEEPWidth.Value = nudEEPWidth.Minimum;
                                }
                                else
                                {
                                    nudEEPWidth.Value = eepWidth;
                                }
                            }

                            // Process the polarization settings
                            if (CameraSensorType.BayerPolarized == cachedCameraSensorType)
                            {
                                if (immediateReadOnlySettings.ContainsKey("comboBoxPolarizationImageType"))
                                {
                                    // The combo holds enum names as strings; the item whose name
                                    // parses to the loaded value is selected (names share values).
                                    PolarizationTransformType polarizationTransformation = immediateReadOnlySettings.GetAsEnum<PolarizationTransformType>("comboBoxPolarizationImageType", PolarizationTransformType.RawImage);

                                    // Store the setting, the UI will be updated later
                                    foreach (object item in comboBoxPolarizationImageType.Items)
                                    {
                                        // The loop does not stop at the first match, so if several
                                        // items parse to the loaded value, the last one stays
                                        // selected. Items whose text does not parse as the enum
                                        // are skipped.
                                        if (Enum.TryParse(item.ToString(), out PolarizationTransformType itemTransform) && itemTransform == polarizationTransformation)
                                        {
                                            comboBoxPolarizationImageType.SelectedItem = item;
                                        }
                                    }
                                }
                            }
                            // Process the colorprocessing settings
                            else if (CameraSensorType.Bayer == cachedCameraSensorType)
                            {
                                // Process the colorprocessing settings
                                if (immediateReadOnlySettings.ContainsKey("cbColorImageType"))
                                {
                                    // Only the two processed color spaces map to their own labels.
                                    // Any other parsed value is shown as the unprocessed label and
                                    // keeps doLoadColorSettings true.
                                    ColorSpace colorSpace = immediateReadOnlySettings.GetAsEnum<ColorSpace>("cbColorImageType", ColorSpace.StandardRGB);

                                    string strColorSpace; 

                                    if (colorSpace == ColorSpace.StandardRGB)
                                    {
                                        strColorSpace = imageTypeTextStandardRGB;
                                        // With a processed color space, the generic loader is
                                        // later told not to load the color settings, through the
                                        // third argument of LoadCameraSettingsFromDictionary.
                                        doLoadColorSettings = false;
                                    }
                                    else if (colorSpace == ColorSpace.LinearRGB)
                                    {
                                        strColorSpace = imageTypeTextLinearRGB;
                                        doLoadColorSettings = false;
                                    }
                                    else
                                    {
                                        strColorSpace = imageTypeTextUnprocessed;
                                    }

                                    // Store the setting, the UI will be updated later
                                    cbColorImageType.SelectedItem = strColorSpace;
                                }

                                if (immediateReadOnlySettings.ContainsKey("ColorBlackLevel"))
                                {
                                    // The stored black level is applied only when the combo now
                                    // shows a processed type. With the unprocessed label selected,
                                    // ColorBlackLevel from the file is ignored here.
                                    if
                                    (
                                        cbColorImageType.SelectedItem.ToString() == imageTypeTextStandardRGB ||
                                        cbColorImageType.SelectedItem.ToString() == imageTypeTextLinearRGB
                                    )
                                    {
                                        nudBlackLevel.Value = immediateReadOnlySettings.GetAsDecimal("ColorBlackLevel", decimal.Zero);
                                    }
                                }

                                if (immediateReadOnlySettings.ContainsKey("cbAutoWhiteBalance"))
                                {
                                    cbAutoWhiteBalance.Checked = immediateReadOnlySettings.GetAsBool("cbAutoWhiteBalance", false);
                                }

                                if (immediateReadOnlySettings.ContainsKey("cbUseROI"))
                                {
                                    cbUseROI.Checked = immediateReadOnlySettings.GetAsBool("cbUseROI", false);
                                }

                                if (immediateReadOnlySettings.ContainsKey("nudAutoWhiteBalancePerFrame"))
                                {
                                    nudAutoWhiteBalancePerFrame.Value = immediateReadOnlySettings.GetAsDecimal("nudAutoWhiteBalancePerFrame", 5M);
                                }

                                if (immediateReadOnlySettings.ContainsKey("nudRedGain"))
                                {
                                    // Red, blue and green gains each clamp the same way as the EEP
                                    // width. With a range of 0..4, a stored 7.5 becomes 4 and a
                                    // stored 2 stays 2. A present key with an unreadable value
                                    // falls back to 0 before clamping.
                                    decimal nudValue = immediateReadOnlySettings.GetAsDecimal("nudRedGain", decimal.Zero);

                                    if (nudValue > nudRedGain.Maximum)
                                    {
                                        nudRedGain.Value = nudRedGain.Maximum;
                                    }
                                    else if (nudValue < nudRedGain.Minimum)
                                    {
                                        nudRedGain.Value = nudRedGain.Minimum;
                                    }
                                    else
                                    {
                                        nudRedGain.Value = nudValue;
                                    }
                                }

                                if (immediateReadOnlySettings.ContainsKey("nudBlueGain"))
                                {
                                    decimal nudValue = immediateReadOnlySettings.GetAsDecimal("nudBlueGain", decimal.Zero);

                                    if (nudValue > nudBlueGain.Maximum)
                                    {
                                        nudBlueGain.Value = nudBlueGain.Maximum;
                                    }
                                    else if (nudValue < nudBlueGain.Minimum)
                                    {
                                        nudBlueGain.Value = nudBlueGain.Minimum;
                                    }
                                    else
                                    {
                                        nudBlueGain.Value = nudValue;
                                    }
                                }

                                if (immediateReadOnlySettings.ContainsKey("nudGreenGain"))
                                {
                                    decimal nudValue = immediateReadOnlySettings.GetAsDecimal("nudGreenGain", decimal.Zero);

                                    if (nudValue > nudGreenGain.Maximum)
                                    {
                                        nudGreenGain.Value = nudGreenGain.Maximum;
                                    }
                                    else if (nudValue < nudGreenGain.Minimum)
                                    {
                                        nudGreenGain.Value = nudGreenGain.Minimum;
                                    }
                                    else
                                    {
                                        nudGreenGain.Value = nudValue;
                                    }
                                }
                            }

                            // Process hardware trigger configurations
                            if (immediateReadOnlySettings.ContainsKey("SoftwareTrigger"))
                            {
                                // The trigger radio buttons are set one after another, in the
                                // order none, standard, bulb, polarity high, polarity low. Each is
                                // set only when its key exists; an absent key leaves that button's
                                // state alone.
                                rbHardwareTriggerNone.Checked = immediateReadOnlySettings.GetAsBool("SoftwareTrigger", true);
                            }

                            if (immediateReadOnlySettings.ContainsKey("StandardHardwareTrigger"))
                            {
                                rbHardwareTriggerStandard.Checked = immediateReadOnlySettings.GetAsBool("StandardHardwareTrigger", false);
                            }

                            if (immediateReadOnlySettings.ContainsKey("HardwareTriggerPDX"))
                            {
                                rbHardwareTriggerBulb.Checked = immediateReadOnlySettings.GetAsBool("HardwareTriggerPDX", false);
                            }

                            if (immediateReadOnlySettings.ContainsKey("HardwareTriggerPolarityOnHigh"))
                            {
                                rbHardwareTriggerPolarityOnHigh.Checked = immediateReadOnlySettings.GetAsBool("HardwareTriggerPolarityOnHigh", false);
                            }

                            if (immediateReadOnlySettings.ContainsKey("HardwareTriggerPolarityOnLow"))
                            {
                                rbHardwareTriggerPolarityOnLow.Checked = immediateReadOnlySettings.GetAsBool("HardwareTriggerPolarityOnLow", true);
                            }
                            if (immediateReadOnlySettings.ContainsKey("LowReadNoise"))
                            {
                                // HighFrameRate is read only when LowReadNoise is present, and it
                                // defaults to false if it alone is missing from the file.
                                rbLowReadNoise.Checked = immediateReadOnlySettings.GetAsBool("LowReadNoise", true);
                                rbHighFrameRate.Checked = immediateReadOnlySettings.GetAsBool("HighFrameRate", false);
                            }

                            // Now load generic camera parameters
                            SaveAndLoadCameraSettingsIntoDictionary.LoadCameraSettingsFromDictionary(this.TLCamera, immediateReadOnlySettings, doLoadColorSettings);

                            // GUI/camera parameter synchronization - first check if there are any "changes" to the camera properties and update the GUI (this affects how we choose to handle ROI)
                            if (!ReadAndUpdateAllUIParameters_callsUpdateGUI())
                            {
                                // There was an unexpected exception - do not allow method to execute
                                Debugging.Break();
                            }

                            // Process exposure last so that the cameras parameters are in the corrext state
                            if (immediateReadOnlySettings.ContainsKey("IsAutoExposureChecked") &&
                                cbAutoExposure.Enabled && IsCameraTypeSupportedForAutoExposure())
                            {
                                // Auto exposure is touched only when the file has the key, the
                                // checkbox is enabled and the camera type supports it. Changing
                                // Checked to a new value raises the checkbox's CheckedChanged
                                // event.
                                cbAutoExposure.Checked = immediateReadOnlySettings.GetAsBool("IsAutoExposureChecked", false);
                            }

                            // Update the exposure after other parameters are set
                            requestedExposure_us_nullable = TLCamera.ExposureTime_us;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception stops the load where it occurred. Controls already set keep their
                // new values, and later steps such as the camera read-back do not run.
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Asks subscribers for a one-shot grey-world software white balance; with no subscriber
        /// the click does nothing. IsCustomWhiteBalanceNeeded is set only after the request returns
        /// without throwing.
        /// </summary>
        private void btnPerformColorWhiteBalance_Click(object sender, EventArgs e)
        {
            try
            {
                if (SoftwareWhiteBalanceRequest != null)
                {
                    // Use 'grey world' for what kind of SWWB balance we are performing
                    SoftwareWhiteBalanceRequest("Grey World");

                    // Since they click the button they need the custom white balance
                    IsCustomWhiteBalanceNeeded = true;
                }
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void btnResetColorGainsToOne_Click(object sender, EventArgs e)
        {            
            // The chained assignment sets blue first, then green, then red, all to 1.
            nudRedGain.Value = (nudGreenGain.Value = nudBlueGain.Value = decimal.One);
        }

        /// <summary>
        /// Restores the three gains from the cached defaults, cast to decimal because
        /// NumericUpDown.Value is decimal.
        /// </summary>
        private void btnResetToDefaultWhiteBalance_Click(object sender, EventArgs e)
        {
            // Restore the default color gains
            nudRedGain.Value = (decimal)defaultGainRed;
            nudGreenGain.Value = (decimal)defaultGainGreen;
            nudBlueGain.Value = (decimal)defaultGainBlue;
        }

        // Simple utility function to populate the ROI GUI controls to match the full frame of the camera
        private void btnROI_FullFrame_Click(object sender, EventArgs e)
        {
            try
            {
                // The offsets are zeroed before width and height are raised to their maxima.
                nudROI_X.Value = decimal.Zero;
                nudROI_Y.Value = decimal.Zero;

                // The Tag flag is set only when aspect ratio is maintained and the width will
                // actually change. A width already at its maximum leaves no flag behind.
                if (nudROI_Width.Value != nudROI_Width.Maximum)
                {
                    // Override the maintain the ROI aspect ratio feature as the 
                    // value changed from a previous method, because of this we don't 
                    // want to try to maintain the aspect ratio that was set previously
                    if (cbROI_MaintainAspectRatio.Checked)
                    {
                        nudROI_Width.Tag = true;
                    }
                    nudROI_Width.Value = nudROI_Width.Maximum;
                }

                // Height is handled independently of width, so with aspect ratio maintained and
                // both values changing, both controls are flagged.
                if (nudROI_Height.Value != nudROI_Height.Maximum)
                {
                    // Override the maintain the ROI aspect ratio feature as the 
                    // value changed from a previous method, because of this we don't 
                    // want to try to maintain the aspect ratio that was set previously
                    if (cbROI_MaintainAspectRatio.Checked)
                    {
                        nudROI_Height.Tag = true;
                    }
                    nudROI_Height.Value = nudROI_Height.Maximum;
                }
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Writes the current camera's settings dictionary as JSON to a user-chosen file. The
        /// proposed file name comes from the camera model and does not collide with an existing
        /// file.
        /// </summary>
        private void btnSaveCameraSettings_Click(object sender, EventArgs e)
        {
            try
            {
                string defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                if (!System.IO.Directory.Exists(defaultDirectory))
                {
                    defaultDirectory = string.Empty;
                }

                using (SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    InitialDirectory = defaultDirectory,
                    DefaultExt = "json",
                    Filter = "json files (*.json)|*.json",
                    RestoreDirectory = true
                })
                {
                    // Generate a new file name with the ascending integer on the end if there is a model name conflict
                    String newFile = saveFileDialog.InitialDirectory + @"\" + cachedCameraModel + ".json";

                    // The extension is taken from the proposed name, ".json", and the numbered
                    // suffix is inserted in front of it.
                    string pathExtension = Path.GetExtension(newFile);
                    int curExtension = 0;
                    // Example: if Model.json exists, the first pass (curExtension 0) gives
                    // Model_1.json. If that also exists, "_1.json" is replaced by "_2.json", and
                    // so on until no file has that name.
                    while (File.Exists(newFile))
                    {
                        if (0 != curExtension)
                        {
                            newFile = newFile.Replace($"_{curExtension}{pathExtension}", $"_{++curExtension}{pathExtension}");
                        }
                        else
                        {
                            newFile = newFile.Replace($"{pathExtension}", $"_{++curExtension}{pathExtension}");
                        }
                    }

                    // The computed path only pre-fills the dialog; the user may still choose any
                    // name, including an existing file.
                    saveFileDialog.FileName = newFile;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string fileName = saveFileDialog.FileName;

                        // Create a dictionary and populate with parameters to save into a settings file
                        ISettingDictionary saveDictionary = this.CreateSettingsForCurrentCamera();

                        // Using a file stream and the save file dialog filename to write the dictionary to 
                        using (StreamWriter sw = new StreamWriter(fileName))
                        {
                            // StreamWriter(path) creates or overwrites the file, and the using
                            // block flushes and closes it even if writing throws.
                            sw.Write(saveDictionary.ToJSONString());
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Subscribers to IsAutoExposureEnabledChanged run before UpdateGUI_noThrow, so they act
        /// before the controls are refreshed.
        /// </summary>
        private void cbAutoExposure_CheckedChanged(object sender, EventArgs e)
        {
            if (null != IsAutoExposureEnabledChanged)
            {
                IsAutoExposureEnabledChanged(this);
            }

            UpdateGUI_noThrow();
        }

        private void cbAutoWhiteBalance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Focused separates a user click from a programmatic change. Only a user toggling
                // auto white balance clears click white balance, which keeps the two modes from
                // being on together.
                if (cbAutoWhiteBalance.Focused)
                {
                    cbClickWhiteBalance.Checked = false;
                }

                // setup UI for enabled or disabled state
                nudAutoWhiteBalancePerFrame.Enabled = cbAutoWhiteBalance.Checked;

                // While auto white balance runs, manual gains, the one-shot button and both reset
                // buttons are disabled; unchecking re-enables every one of them.
                if (cbAutoWhiteBalance.Checked)
                {
                    // If 'Auto WB' is checked we will need to peform the white balance calculations
                    // so keep 'Click WB' checked so that the calculations are maintained
                    this.IsCustomWhiteBalanceNeeded = true;

                    // when enabled have the gains disabled
                    trackBarRedGain.Enabled = false;
                    trackBarGreenGain.Enabled = false;
                    trackBarBlueGain.Enabled = false;
                    nudRedGain.Enabled = false;
                    nudGreenGain.Enabled = false;
                    nudBlueGain.Enabled = false;

                    // and disable the click white balance functionality as we are using multiple frames for continuous auto WB
                    cbClickWhiteBalance.Enabled = false;
                    btnPerformColorWhiteBalance.Enabled = false;
                    btnResetColorGainsToOne.Enabled = false;
                    btnResetToDefaultWhiteBalance.Enabled = false;
                }
                else // if not checked just re-enable the controls
                {
                    trackBarRedGain.Enabled = true;
                    trackBarGreenGain.Enabled = true;
                    trackBarBlueGain.Enabled = true;
                    nudRedGain.Enabled = true;
                    nudGreenGain.Enabled = true;
                    nudBlueGain.Enabled = true;
                    cbClickWhiteBalance.Enabled = true;
                    btnPerformColorWhiteBalance.Enabled = true;
                    btnResetColorGainsToOne.Enabled = true;
                    btnResetToDefaultWhiteBalance.Enabled = true;
                }

                // Both branches end by requesting a grey-world balance, so the request is sent
                // when auto white balance is turned on and when it is turned off. The
                // null-conditional skips it when nobody subscribes.
                SoftwareWhiteBalanceRequest?.Invoke("Grey World");
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbClickWhiteBalance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This mirrors the auto white balance handler: a user toggling click white balance
                // clears auto white balance, which then fires that checkbox's CheckedChanged.
                if (cbClickWhiteBalance.Focused)
                {
                    cbAutoWhiteBalance.Checked = false;
                }

                // Unlike the optional SoftwareWhiteBalanceRequest, ClickWhiteBalanceRequested is
                // checked for a subscriber before being called with the new checked state.
                Verify.IsNotNull(ClickWhiteBalanceRequested, nameof(ClickWhiteBalanceRequested));
                this.ClickWhiteBalanceRequested(cbClickWhiteBalance.Checked);
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbColorImageType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RequestColorImageTypeUpdate();
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbCooling_CheckedChanged(object sender, EventArgs e)
        {
            // When cooling is unsupported, the handler stops here without writing to the camera.
            if (false == this.TLCamera.IsCoolingSupported)
            {
                Debugging.Break();
                return;
            }

            this.TLCamera.IsCoolingEnabled = cbCooling.Checked;
        }

        private void cbEEP_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdateEEP();
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbEEP_Click(object sender, EventArgs e)
        {
            // Flipping cbEEPEnable makes its CheckedChanged event follow from this click.
            cbEEPEnable.Checked = !cbEEPEnable.Checked;
        }

        private void cbFrameRateControlEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Code that sets the checkbox raises isSettingFrameRateControlEnableProgrammatically,
            // so this handler ignores those changes and does not write back to the camera.
            if (isSettingFrameRateControlEnableProgrammatically)
            {
                // Ignore checkbox change if set program
                return;
            }

            try
            {
                Verify.IsTrue(isFrameRateControlSupported, "Expected frame-rate control to be supported.");

                if (cbFrameRateControlEnable.Checked)
                {
                    // A pending ROI/bin change is applied and isROIBinDirty cleared before frame
                    // rate control is enabled. While isInitializingSupport is true, the ROI stays
                    // pending.
                    if (isROIBinDirty && !isInitializingSupport)
                    {
                        // because of hardware limitations it's no allowed to turn on frame rate control and adjust the ROI/Bin
                        // without turning that frame rate control off and back on after the change has been made.
                        ApplyROI();
                        isROIBinDirty = false;
                    }

                    // The frame-rate range is refreshed after any ROI apply and before the
                    // camera's control is switched on.
                    UpdateFrameRateControlRange();

                    this.TLCamera.IsFrameRateControlEnabled = true; // this immediately triggers a nudge.
                }
                else
                {
                    // frame rate control off
                    this.TLCamera.IsFrameRateControlEnabled = false;

                    // force an update in next UI update
                    requestedFrameRateControlValue_fps_nullable = TLCamera.FrameRateControlValue_fps;
                    // Disabling seeds the request with the camera's current value and handles it
                    // at once, so the frame-rate box and trackbar show what the camera reports and
                    // the exposure range is re-read.
                    CheckPendingUpdates();
                }
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
            finally
            {
                // The finally block refreshes the GUI whether enabling or disabling succeeded or
                // threw.
                UpdateGUI_noThrow();
            }
        }

        private void cbHotPixelCorrection_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Enable or Disable Hot Pixel Correction from the camera
                this.TLCamera.IsHotPixelCorrectionEnabled = cbHotPixelCorrection.Checked;
                // The threshold control follows the checkbox only after the camera write
                // succeeded; if that write throws, the threshold state is left as it was.
                this.EnableHotPixelCorrectionThreshold(cbHotPixelCorrection.Checked);
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbLEDLights_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.TLCamera.IsLEDOn = cbLEDLights.Checked;
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbNIRBoost_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Enable or Disable NIR Boost from the camera
                this.TLCamera.IsNIRBoostEnabled = cbNIRBoost.Checked;
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbPolarImageType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RequestPolarizedImageTypeUpdate();
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }

            UpdateGUI_noThrow();
        }

        private void cbReadoutSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The combo index is cast straight to DataRate, so the combo's items must be
                // listed in the enum's value order.
                this.TLCamera.DataRate = (DataRate)comboBoxReadoutSpeed.SelectedIndex;
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbTapBalance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.TLCamera.IsTapBalanceEnabled = cbTapBalance.Checked;
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        private void cbTapsIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index doubles as the Taps value. Tap balance is enabled only for an index
            // above 0, and stays unchanged if the camera write throws.
            try
            {
                // Set the number of taps
                this.TLCamera.Taps = (Thorlabs.TELDEVIA.TLCameraInterfaces.Taps)comboBoxTapsIndex.SelectedIndex;

                // Update Tap Balance dependingon current selection
                cbTapBalance.Enabled = comboBoxTapsIndex.SelectedIndex != 0;
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Handles the pending request fields in a fixed order: exposure, gain, black level,
        /// frame-rate-control value, frames per trigger. For each request present, it clears the
        /// field, writes the camera, reads back what the camera holds and shows that value. When
        /// the blocks run in listed order, requests raised by later blocks wait for a later call.
        /// This applies to exposure requested by the frame-rate or frames-per-trigger blocks, and
        /// frame rate requested by frames per trigger.
        /// </summary>
        private void CheckPendingUpdates()
        {
            // This flag is set by any block that finds a request, so the finally block refreshes
            // the GUI once even if a later block throws.
            bool isUpdateGUINeeded = false;

            try
            {
                using (Cleaner cleaner = new Cleaner(null))
                {
                    cleaner.Clean(() =>
                    {
                        if (this.requestedExposure_us_nullable != null)
                        {
                            isUpdateGUINeeded = true;

                            uint requestedExposure_us = requestedExposure_us_nullable.Value;
                            // The field is cleared before the camera write, so a write that throws
                            // is not retried on the next call.
                            requestedExposure_us_nullable = null;

                            TLCamera.ExposureTime_us = requestedExposure_us;

                            {
                                var range = this.TLCamera.ExposureTimeRange_us;
                                // The value is read back because the camera may nudge it, and the
                                // minimum check and the display use what the camera actually
                                // holds.
                                requestedExposure_us = this.TLCamera.ExposureTime_us;
                                if (requestedExposure_us < range.Minimum)
                                {
                                    MessageReporter.ReportMessage(
                                        $"ERROR: The camera allowed or nudged an exposure below the minimum." +
                                        $" Exposure = {requestedExposure_us}, Exposure Minimum = {range.Minimum}." +
                                        " For camera models beginning with CS135, this has been known to occur on older firmware. Please try updating to the latest version."
                                    , "", MessageTypeHint.Error);
                                    // as a fail safe attempt to allow the camera to provide some exposure, let's employ an "adjustment method"
                                    // to the frame rate control value, exposure and then frame rate control again.
                                    double frameRateControlValue = TLCamera.FrameRateControlValue_fps;

                                    TLCamera.IsFrameRateControlEnabled = false;
                                    // Example: with a minimum of 40 µs, the exposure is set to 90
                                    // µs while frame rate control is off. Frame rate control is
                                    // then re-enabled with its previous value.
                                    TLCamera.ExposureTime_us = range.Minimum + 50u;

                                    TLCamera.IsFrameRateControlEnabled = true;
                                    TLCamera.FrameRateControlValue_fps = frameRateControlValue;

                                    requestedExposure_us = this.TLCamera.ExposureTime_us;
                                }
                            }

                            // now update GUI
                            isSettingExposureProgrammatically = true;

                            // update numeric value box (expressed in milliseconds)
                            this.nudExposure_ms.Value = (decimal)((double)requestedExposure_us / 1000.0);

                            // update trackbar - range in tenths of milliseconds
                            int tenthsOfMilliseconds = (int)(nudExposure_ms.Value * 10);
                            // Example: 12345 µs shows 12.345 ms in the box, which gives 123
                            // tenths. That number is clamped into the trackbar's range because
                            // TrackBar.Value throws outside Minimum..Maximum.
                            tenthsOfMilliseconds = Math.Max(tbExposureInTenthsOfMilliseconds.Minimum, Math.Min(tbExposureInTenthsOfMilliseconds.Maximum, tenthsOfMilliseconds));
                            tbExposureInTenthsOfMilliseconds.Value = tenthsOfMilliseconds;

                            // done
                            isSettingExposureProgrammatically = false;

                            // Rearm and issue an software trigger to recalculate the exposure in some cases
                            if (isRearmNeededForRequestedExposure)
                            {
                                // The flag is cleared before arming, so each exposure request
                                // causes at most one arm and software trigger.
                                isRearmNeededForRequestedExposure = false;

                                this.TLCamera.Arm();
                                this.TLCamera.IssueSoftwareTrigger();
                            }

                            // update the frame-time, which can change with exposure.
                            cachedFrameTime_us = this.TLCamera.FrameTime_us;

                            // Set the EEP warning label visibility
                            this.ShowHideEEPWarningMessage();
                        }
                    });

                    cleaner.Clean(() =>
                    {
                        if (requestedGainOrNull_displayUnits.HasValue)
                        {
                            isUpdateGUINeeded = true;

                            decimal requestedGain_displayUnits = requestedGainOrNull_displayUnits.Value;
                            requestedGainOrNull_displayUnits = null;

                            // Display units are decibels only for TLCamera2 without the
                            // discrete-decibel control. Otherwise the displayed value is cast
                            // directly to the camera's unsigned gain.
                            bool doesGUIControlUseCameraGainIndexInsteadOfDecibels = (this.TLCamera is TLCamera2) && null == nudGainDiscreteDecibelsOrNull;

                            uint requestedGain_cameraUnits = doesGUIControlUseCameraGainIndexInsteadOfDecibels
                                ? this.TLCamera.ConvertDecibelsToGain((double)requestedGain_displayUnits)
                                : (uint)requestedGain_displayUnits;

                            // The camera gain is capped at the cached range maximum. On the direct
                            // path the uint cast drops any fraction first, so 12.7 becomes 12.
                            requestedGain_cameraUnits = Math.Min(requestedGain_cameraUnits, cachedGainIndexRange.Maximum);

                            // workaround to match GUI for CS126p14um
                            if (1024 == cachedGainIndexRange.Maximum && 1024 == requestedGain_cameraUnits)
                            {
                                requestedGain_cameraUnits = 1023;
                            }

                            this.TLCamera.Gain = requestedGain_cameraUnits;
                            // The camera's gain is read back and converted to display units, so
                            // the controls show what the camera accepted rather than what was
                            // asked.
                            uint gainQueryInGainIndex = this.TLCamera.Gain;

                            decimal gainQueryInDisplayUnits = (doesGUIControlUseCameraGainIndexInsteadOfDecibels)
                            ? (decimal)this.TLCamera.ConvertGainToDecibels(gainQueryInGainIndex)
                            : (decimal)gainQueryInGainIndex;

                            // update GUI
                            isSettingGainProgrammatically = true;

                            // update numeric value box
                            if (null == nudGainDiscreteDecibelsOrNull)
                            {
                                // With no discrete control, both the numeric box and the trackbar
                                // are updated, and the trackbar always takes the raw gain index.
                                nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull.Value = gainQueryInDisplayUnits;

                                tbGainIndexOnAllButCS135.Value = (int)gainQueryInGainIndex;
                            }
                            else
                            {
                                nudGainDiscreteDecibelsOrNull.Value = gainQueryInDisplayUnits;
                            }

                            isSettingGainProgrammatically = false;
                        }
                    });

                    cleaner.Clean(() =>
                    {
                        if (requestedBlackLevel_nullable.HasValue)
                        {
                            isUpdateGUINeeded = true;

                            uint requestedBlackLevel = requestedBlackLevel_nullable.Value;
                            requestedBlackLevel_nullable = null;

                            // Disable black level set on color cameras to prevent unwanted behavior
                            // For color cameras, color processor of choice will set it accordingly upon 
                            // receiving ColorParametersChanged event below
                            if
                            (
                                (cachedCameraSensorType != CameraSensorType.Bayer) ||
                                (cbColorImageType.Items[cbColorImageType.SelectedIndex].ToString() == imageTypeTextUnprocessed)
                            )
                            {
                                // The camera is written only for non-Bayer sensors or unprocessed
                                // Bayer images. Otherwise the requested number is shown unchanged
                                // and the camera is not touched.
                                TLCamera.BlackLevel = requestedBlackLevel;
                                requestedBlackLevel = TLCamera.BlackLevel;
                            }

                            //update the GUI controls
                            isSettingBlackLevelProgrammatically = true;

                            nudBlackLevel.Value = (decimal)requestedBlackLevel;
                            tbBlackLevel.Value = (int)requestedBlackLevel;

                            isSettingBlackLevelProgrammatically = false;

                            // ColorParametersChanged is raised for every black-level request,
                            // whether or not the camera was written.
                            ColorParametersChanged?.Invoke();
                        }
                    });

                    cleaner.Clean(new Action(() =>
                    {
                        if (requestedFrameRateControlValue_fps_nullable.HasValue)
                        {
                            isUpdateGUINeeded = true;

                            double requestedFrameRateControlValue_fps = requestedFrameRateControlValue_fps_nullable.Value;
                            requestedFrameRateControlValue_fps_nullable = null;

                            // update camera
                            this.TLCamera.FrameRateControlValue_fps = requestedFrameRateControlValue_fps;
                            // The frame-rate value is read back so the controls show the camera's
                            // possibly adjusted value.
                            requestedFrameRateControlValue_fps = this.TLCamera.FrameRateControlValue_fps;

                            // update GUI
                            isSettingFrameRateControlValueProgrammatically = true;
                            {
                                // update numeric value box
                                nudFrameRateControl_fps.Value = (decimal)requestedFrameRateControlValue_fps;

                                // update trackbar
                                int trackBarValue = (int)(requestedFrameRateControlValue_fps * 1000.0);
                                // The trackbar counts thousandths of a frame per second, so 29.97
                                // fps becomes 29970. Only the upper end is capped, at Maximum.
                                tbFrameRateControl.Value = Math.Min(tbFrameRateControl.Maximum, trackBarValue);
                            }
                            isSettingFrameRateControlValueProgrammatically = false;

                            // update the exposure range
                            UpdateExposureRangeFromCamera_callsUpdateGUI();
                            {
                                // update to what the camera says is it's CURRENT exposure value
                                this.requestedExposure_us_nullable = TLCamera.ExposureTime_us;
                            }
                        }
                    }));

                    cleaner.Clean(() =>
                    {
                        if (this.requestedFramesPerTrigger_nullable != null)
                        {
                            isUpdateGUINeeded = true;

                            uint requestedFramesPerTrigger = this.requestedFramesPerTrigger_nullable.Value;

                            // assume this will succeed
                            this.requestedFramesPerTrigger_nullable = null;

                            // The request was already cleared, and the following check expects the
                            // camera to keep this value exactly rather than nudge it.
                            this.TLCamera.FramesPerTrigger_zeroForUnlimited = requestedFramesPerTrigger;
                            Verify.IsTrue(
                                (this.TLCamera.FramesPerTrigger_zeroForUnlimited == requestedFramesPerTrigger),
                                "Unexpected nudge of the frames-per-trigger parameter."
                            );

                            // update the GUI controls with the current frame-per-trigger param
                            isSettingFramesPerTriggerProgrammatically = true;
                            {
                                Verify.IsTrue(
                                    (false == cbAutoExposure.Checked) || (0 == requestedFramesPerTrigger),
                                    "Autoexposure must be disabled before setting the frames per trigger to a value other than 'Continuous.'"
                                );

                                nudFramesPerTriggerEx.Value = requestedFramesPerTrigger;
                            }
                            isSettingFramesPerTriggerProgrammatically = false;

                            // may need to update exposure
                            uint newExposure_us = (uint)Math.Round(nudExposure_ms.Value * 1000M);

                            // Only for TLCamera2, the box's exposure is re-requested, rounded to
                            // microseconds and clamped to the camera's current range. For example,
                            // 12.3456 ms becomes 12346 µs. With frame rate control supported, its
                            // range is refreshed and the box value re-requested.
                            if (this.TLCamera is Thorlabs.TELDEVIA.TLCamera.TLCamera2)
                            {
                                uint newExposureMax_us = this.TLCamera.ExposureTimeRange_us.Maximum;
                                uint newExposureMin_us = this.TLCamera.ExposureTimeRange_us.Minimum;

                                if (newExposure_us > newExposureMax_us)
                                {
                                    newExposure_us = newExposureMax_us;
                                }
                                else if (newExposure_us < newExposureMin_us)
                                {
                                    newExposure_us = newExposureMin_us;
                                }

                                this.requestedExposure_us_nullable = newExposure_us;

                                if (isFrameRateControlSupported)
                                {
                                    UpdateFrameRateControlRange();
                                    this.requestedFrameRateControlValue_fps_nullable = (double)nudFrameRateControl_fps.Value;
                                }
                            }

                            // The frame time is re-cached for every camera type after a
                            // frames-per-trigger change.
                            this.cachedFrameTime_us = this.TLCamera.FrameTime_us;
                        }
                    });
                }
            }
            catch (Exception exc)
            {
                // Failures here are reported at Error level and prefixed with the method name,
                // unlike the warning level used by the event handlers.
                MessageReporter.ReportMessage("CheckPendingUpdates: " + exc.Message, exc.ToString(), MessageTypeHint.Error);
            }
            finally
            {
                if (isUpdateGUINeeded)
                {
                    UpdateGUI_noThrow();
                }
            }
        }

        /// <summary>
        /// Stops the pending-update timer and detaches its Tick handler. Removing a freshly
        /// constructed delegate works because delegates compare equal by target and method.
        /// </summary>
        public void CleanupSettingsDialog_callBeforeDispose()
        {
            try
            {
                this.dispatcherTimerCheckPendingUpdates.Stop();
                this.dispatcherTimerCheckPendingUpdates.Tick -= new EventHandler(DispatcherTimerCheckPendingUpdates_Tick);
            }
            catch (Exception exc)
            {
                MessageReporter.ReportMessage(exc.Message, exc.ToString(), MessageTypeHint.Warning);
            }
        }


        /// <summary>
        /// Unchecks click white balance from any thread. Off the UI thread, BeginInvoke queues the
        /// change and returns without waiting, so the box may still be checked when this method
        /// returns.
        /// </summary>
        public void ClickBalanceComplete()
        {
            if (InvokeRequired)
            {
                // Use BeginInvoke to prevent potential deadlock scenarios
                BeginInvoke(new Action(() =>
                {
                    cbClickWhiteBalance.Checked = false;
                }));
            }

            // else on UI thread perform modification.
            else
            {
                cbClickWhiteBalance.Checked = false;
            }
        }

        /// <summary>
        /// Raised by cbAutoExposure_CheckedChanged, with this dialog as the argument, before the
        /// GUI refresh.
        /// </summary>
        public event Action<TELDEVIACameraSettingsDialog> IsAutoExposureEnabledChanged;

        /// <summary>
        /// Raised by cbClickWhiteBalance_CheckedChanged with the checkbox's new checked state, and
        /// expected to have a subscriber at that point.
        /// </summary>
        public event ClickBalanceRequestHandler ClickWhiteBalanceRequested;

        public event ColorImageTypeChangedHandler ColorImageTypeChanged;

        /// <summary>
        /// Raised when either a relevant camera parameter has changed and the color processor should reload those parameters.
        /// </summary>

        public event ColorParametersChangedHandler ColorParametersChanged;
    }
}
