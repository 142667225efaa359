/*
 * Sets up the uc480 camera for the live window and handles its runtime events. InitCamera stops
 * any earlier session and opens the device under the LockableSharedData lock. It forces a
 * supported pixel format and turns on white balance while binning, subsampling and sensor scaling
 * are switched off, then puts those modes back. After that it allocates image memory and hooks the
 * frame and device-removal events. Each frame event is queued to the UI thread, counted, passed to
 * AccessImageMemory__shared_data_locked and followed by a repaint request. pbDisplay_Paint builds
 * that repaint from the display bitmap, an optional plugin overlay, line-profile markers and a
 * reticle. Camera profiles, the save-configuration and display settings dialogs, and a one-shot
 * timer that announces the image bit depth are also wired here.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Thorlabs.TELDEVIA.Core;

using uc480.Defines;
using uc480.Types;

using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamCore;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// This form is the main window which contains the display
    /// as well as most of the buttons to perform the major actions.
    /// </summary>
    public sealed partial class IDSLiveWindow : Form,
        IPluginHost_v1,
        ILiveWindow
    {

        #region Camera Init and Cleanup
        /// <summary>
        /// When a single SDK call fails, MessageReporter reports it and the sequence goes on, so
        /// the camera can end up only partly configured. Only an exception that escapes the locked
        /// block aborts the method. In that case the camera is stopped again and a GeneralException
        /// carrying the error texts is thrown.
        /// </summary>
        private void InitCamera()
        {
            // If releasing an earlier session fails, the error is only reported and initialization
            // still goes ahead.
            try
            {
                // Release possibly previously allocated resources.
                StopCameraWithWait();
            }
            catch (Exception e)
            {
                MessageReporter.ReportMessage(e.Message, e.ToString(), MessageTypeHint.Error);
            }

            try
            {
                // Every step from opening the device to setting the color mode holds the
                // shared-data lock. The frame and paint handlers below take the same lock, so they
                // cannot run in the middle of this setup.
                lock (LockableSharedData)
                {
                    // Initialize new camera
                    uc480.Defines.Status initStatus = LockableSharedData.camera.Init(camHandle | (int)uc480.Defines.DeviceEnumeration.UseDeviceId);
                    // The handle is OR-ed with the UseDeviceId flag, so camHandle is used as a
                    // device id. A failed Init is reported, but the configuration calls below
                    // still run against the camera object.
                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Initializing the camera failed: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                    }

                    // ----------- Differing from other demo programs as we want to (a) make sure trigger is set to software mode and (b) report the key camera features to the caller to display

                    // Load default parameters
                    initStatus = LockableSharedData.camera.Parameter.Load();
                    // A failed parameter load is reported only as a warning, and the explicit
                    // format and size settings that follow are still applied.
                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error loading camera parameters: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Warning);
                    }

                    LockableSharedData.camera.PixelFormat.Get(out colorMode);

                    // Only BGR8Packed and Mono12 are kept. Any other current format is replaced by
                    // BGR8Packed, and the replacement is written back to the camera.
                    if (colorMode != uc480.Defines.ColorMode.BGR8Packed && colorMode != uc480.Defines.ColorMode.Mono12)
                    {
                        colorMode = uc480.Defines.ColorMode.BGR8Packed;
                        initStatus = LockableSharedData.camera.PixelFormat.Set(colorMode);

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error setting pixel format: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    LockableSharedData.camera.AutoFeatures.Software.WhiteBalance.GetSupportedType(out uc480.Defines.Whitebalance.Type supportedWhitebalanceTypes);

                    // The supported types come back as a bit mask. GreyWorld is selected only when
                    // its bit is set; a mask that holds GreyWorld together with other types also
                    // passes.
                    if (((int)supportedWhitebalanceTypes & (int)uc480.Defines.Whitebalance.Type.GreyWorld) == (int)uc480.Defines.Whitebalance.Type.GreyWorld)
                    {
                        initStatus = LockableSharedData.camera.AutoFeatures.Software.WhiteBalance.SetType(uc480.Defines.Whitebalance.Type.GreyWorld);

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Unable to set camera to GreyWorld color mode: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Warning);
                        }
                    }

                    // Disable binning and resolution scaling if they're enabled so we can disable white balancing Would be simpler to do with TLCamera SDK,
                    // since what's going on is that IDS has algorithms that don't support binning or resolution scaling. Consequently, we don't enable white
                    // balancing if binning or scaling is enabled, which means that if the camera manager started with binning or scaling enabled, we need to
                    // temporarily disable them.
                    bool gotCurrentCameraBinning = true;
                    // Each flag records whether the matching original mode was read. Only modes
                    // whose original was read are restored later.
                    bool gotCurrentCameraSubsampling = true;
                    bool gotCurrentCameraScaling = true;
                    // The original modes are captured here so they can be put back after white
                    // balance has been enabled.
                    uc480.Defines.BinningMode originalBinningMode;
                    uc480.Defines.SubsamplingMode originalSubsamplingMode;
                    uc480.Defines.SensorScalerMode originalSensorScalerMode;
                    double originalScalingFactor;

                    // Only the status of this query is used; the returned set of trigger modes is
                    // discarded.
                    initStatus = LockableSharedData.camera.Trigger.GetSupported(out uc480.Defines.TriggerMode unusedSupportedModes);

                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error getting supported trigger modes: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                    }

                    // Should we disable binning for initialization, we need the original mode to restore it.
                    initStatus = LockableSharedData.camera.Size.Binning.Get(out originalBinningMode);

                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error getting current binning mode: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        gotCurrentCameraBinning = false;
                    }

                    // Try the other mode, Subsampling
                    initStatus = LockableSharedData.camera.Size.Subsampling.Get(out originalSubsamplingMode);

                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error getting current subsampling mode: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        gotCurrentCameraSubsampling = false;
                    }

                    // Should we disable sensor scaling mode for initalization, we need the original mode to restore it.
                    initStatus = LockableSharedData.camera.Size.SensorScaler.Get(out originalSensorScalerMode, out originalScalingFactor);

                    // A failed scaler query is not reported. It skips both disabling and restoring
                    // scaling, which differs from how binning and subsampling are handled.
                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        gotCurrentCameraScaling = false;
                    }

                    // Disable a mode if needed
                    if (!gotCurrentCameraBinning || originalBinningMode != uc480.Defines.BinningMode.Disable)
                    {
                        // Binning is switched off when it is on, and also when its current state
                        // could not be read. In the second case it is not restored later, so it
                        // stays disabled.
                        initStatus = LockableSharedData.camera.Size.Binning.Set(uc480.Defines.BinningMode.Disable);

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error temporarily disabling binning: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    if (!gotCurrentCameraSubsampling || originalSubsamplingMode != uc480.Defines.SubsamplingMode.Disable)
                    {
                        // Same rule as binning: if the subsampling mode cannot be read, it is
                        // disabled and never restored.
                        initStatus = LockableSharedData.camera.Size.Subsampling.Set(uc480.Defines.SubsamplingMode.Disable);

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error temporarily disabling subsampling: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }
                    
                    // Scaling is disabled only when its mode was read and is not already Disable.
                    // The factor 1.0 is passed along with the disabled mode.
                    if (gotCurrentCameraScaling)
                    {
                        if (originalSensorScalerMode != uc480.Defines.SensorScalerMode.Disable)
                        {
                            initStatus = LockableSharedData.camera.Size.SensorScaler.Set(uc480.Defines.SensorScalerMode.Disable, 1.0);

                            if (initStatus != uc480.Defines.Status.Success)
                            {
                                MessageReporter.ReportMessage("Error temporarily disabling resolution scaling: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                            }
                        }
                    }
                    
                    bool gotSensorInfo = true;
                    initStatus = LockableSharedData.camera.Information.GetSensorInfo(out SensorInfo sensorInfo);

                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error getting sensor information: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        gotSensorInfo = false;
                    }

                    // When sensor info is available, the area of interest is set to the whole
                    // sensor; a 1280 x 1024 sensor gives the rectangle (0, 0, 1280, 1024). Without
                    // sensor info, the AOI is left unchanged.
                    if (gotSensorInfo)
                    {
                        initStatus = LockableSharedData.camera.Size.AOI.Set(new System.Drawing.Rectangle(0, 0, sensorInfo.MaxSize.Width, sensorInfo.MaxSize.Height));

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error setting the region of interest: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    // The support query and the enabling below both run while binning, subsampling
                    // and scaling are off and the AOI covers the full sensor.
                    bool gotWhiteBalanceSupport = true;
                    initStatus = LockableSharedData.camera.AutoFeatures.Software.WhiteBalance.GetSupported(out bool isWhiteBalanceSupported);

                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error querying white balance support: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        gotWhiteBalanceSupport = false;
                    }

                    // Do not enable white balancing with mono12
                    if (gotWhiteBalanceSupport && isWhiteBalanceSupported && colorMode != uc480.Defines.ColorMode.Mono12)
                    {
                        // Enabling also requires that the support query succeeded and reported
                        // support. A failed query counts the same as no support.
                        initStatus = LockableSharedData.camera.AutoFeatures.Software.WhiteBalance.SetEnable(ActivateMode.Enable);

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error enabling white balance: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    // Now restore the original binning modes now that AWB is set up
                    if (gotCurrentCameraBinning)
                    {
                        // Each mode is restored only if its original was read, using exactly the
                        // value captured above. A failure to restore is reported and does not undo
                        // white balance.
                        initStatus = LockableSharedData.camera.Size.Binning.Set(originalBinningMode);
                        
                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error restoring binning mode: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    if (gotCurrentCameraSubsampling)
                    {
                        initStatus = LockableSharedData.camera.Size.Subsampling.Set(originalSubsamplingMode);

                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error restoring subsampling mode: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    if (gotCurrentCameraScaling)
                    {
                        // The original scaler mode and factor are written back together in a
                        // single call.
                        initStatus = LockableSharedData.camera.Size.SensorScaler.Set(originalSensorScalerMode, originalScalingFactor);
                        if (initStatus != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Error restoring scaler mode: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        }
                    }

                    // Memory is allocated only after the original binning, subsampling and scaling
                    // are back in place. The allocation therefore runs with the final size
                    // settings.
                    initStatus = LockableSharedData.camera.Memory.Allocate();
                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error allocating camera memory: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                    }

                    // Both handlers are attached after memory allocation. Each of them forwards
                    // its work to the UI thread with BeginInvoke.
                    LockableSharedData.camera.EventFrame += OnFrameEvent__invoked_on_sdk_thread;
                    LockableSharedData.camera.EventDeviceRemove += OnCameraClose__runs_on_worker_thread;
                    // Refresh redraws the form right away. The paint handler takes
                    // LockableSharedData, which this thread already holds; C# lock is reentrant on
                    // the same thread, so it does not block.
                    Refresh();

                    // setting up the software features
                    initStatus = LockableSharedData.camera.AutoFeatures.Software.Reference.Set(128);
                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error setting camera software features: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                    }

                    // set hot pixel correction modes (if available in camera and driver)
                    initStatus = LockableSharedData.camera.Hotpixel.GetSupportedCorrectionMode(out HotpixelCorrectionMode hotPixelCorrectionMode);
                    // Hot-pixel correction is optional. A failed support query is reported as an
                    // error, while failing to enable either correction mode is only a warning.
                    if (initStatus == uc480.Defines.Status.Success)
                    {
                        // The supported modes are a bit mask, and sensor and software correction
                        // are tested separately. A camera that reports both gets both enabled.
                        if ((((int)hotPixelCorrectionMode) & ((int)HotpixelCorrectionMode.SensorSupported)) > 0)
                        {
                            initStatus = LockableSharedData.camera.Hotpixel.EnableSensorCorrection();
                            if (initStatus != uc480.Defines.Status.Success)
                            {
                                MessageReporter.ReportMessage("Error enabling sensor hot-pixel correction: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Warning);
                            }
                        }
                        if ((((int)hotPixelCorrectionMode) & ((int)HotpixelCorrectionMode.SoftwareSupported)) > 0)
                        {
                            initStatus = LockableSharedData.camera.Hotpixel.Software.SetEnable(true);
                            if (initStatus != uc480.Defines.Status.Success)
                            {
                                MessageReporter.ReportMessage("Error enabling software hot-pixel correction: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Warning);
                            }
                        }
                    }
                    else
                    {
                        MessageReporter.ReportMessage("Error querying supported hot-pixel correction modes: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                    }

                    // set the camera type (color/mono)
                    gotSensorInfo = true;
                    initStatus = LockableSharedData.camera.Information.GetSensorInfo(out sensorInfo);
                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error getting sensor information: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                        gotSensorInfo = false;
                    }
                    // colorCamera is true only when this second sensor query succeeds and the
                    // sensor is not monochrome. A failed query therefore makes the camera count as
                    // mono.
                    colorCamera = gotSensorInfo && sensorInfo.SensorColorMode != uc480.Defines.SensorColorMode.Monochrome;

                    // The pixel format is read back from the camera rather than taken from
                    // colorMode. It is passed with relevantBits to SetCameraColorMode as the last
                    // step under the lock.
                    initStatus = LockableSharedData.camera.PixelFormat.Get(out uc480.Defines.ColorMode currentPixelFormat);

                    if (initStatus != uc480.Defines.Status.Success)
                    {
                        MessageReporter.ReportMessage("Error setting pixel format: " + IDSReturnCodes.GetPublicMessage(initStatus), IDSReturnCodes.GetPrivateMessage(initStatus), MessageTypeHint.Error);
                    }

                    SetCameraColorMode(currentPixelFormat, relevantBits);
                }
            }
            catch (Exception e)
            {
                // The camera is stopped again here. Any cleanup error is appended, so the thrown
                // GeneralException carries the user text and the debug text of both failures.
                string errorText = e.Message;
                string errorTextDebug = e.ToString();

                try
                {
                    StopCameraWithWait();
                }
                catch (Exception e2)
                {
                    errorText += "\n\nDuring cleanup, an additional error occurred:\n" + e2.Message;
                    errorTextDebug += "\n\n" + e2.ToString();
                }

                throw new GeneralException(errorText, errorTextDebug);
            }
        }
        #endregion

        /// <summary>
        /// Creates the display settings dialog and links it to this window. The dialog's reset,
        /// range and pseudocolor requests are handled here, and it follows this window's bit-depth
        /// and autoscale events. colorCamera and relevantBits are read once at call time.
        /// </summary>
        void InitializeDisplayDialog(bool isSupportPseudoColoring)
        {
            displaySettings = new DisplaySettings(this, isSupportPseudoColoring, false, false, MessageReporter, pseudocolorMethod, false, relevantBits);

            displaySettings.Load += (sender, args) => { PositionForm(displaySettings); };
            displaySettings.AutoscaleResetRangeRequested += new DisplaySettings.AutoscaleResetRangeRequestedDelegate(this.DisplaySettings_AutoscaleResetRangeRequested);
            displaySettings.IntensityRangeChanged += new DisplaySettings.IntensityRangeChangedDelegate(this.DisplaySettings_IntensityRangeChanged);
            displaySettings.RequestChangePseudocoloringEvent += new DisplaySettings.RequestChangePseudocoloringHandler(this.HandleRequestChangePseudoColoring);

            // The initial range is 0 to 2^relevantBits - 1, for example 4095 for 12 bits or 255
            // for 8 bits. The third argument is true for monochrome cameras.
            displaySettings.SetData(0, (int)Math.Pow(2, relevantBits) - 1, !colorCamera, null);

            // subscribe followers
            this.ImageBitDepthChangedEvent += new ImageBitDepthChangedHandler(displaySettings.HandleImageBitDepthChanged);
            this.AutoScaleIntensityCompleteEvent += new AutoScaleIntensityCompleteHandler(displaySettings.HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring);
        }

        // prepares quickSave Configuration
        void InitializeQuickSaveConfigurationTool()
        {
            // preparaing mode
            if (colorCamera && colorMode != uc480.Defines.ColorMode.Mono12)
            {
                // Mono12 selects the mono12 save filters whether or not the sensor is color. Every
                // other case, color or mono, gets the standard filters.
                saveConfigurationWindow = new SaveConfigurationDialog(standardSnapshotSaveFilter, standardRecordingSaveFilter, MessageReporter);
            }
            else
                if (colorMode == uc480.Defines.ColorMode.Mono12)
            {
                saveConfigurationWindow = new SaveConfigurationDialog(mono12SnapshotSaveFilter, mono12RecordingSaveFilter, MessageReporter);
            }
            else
            {
                saveConfigurationWindow = new SaveConfigurationDialog(standardSnapshotSaveFilter, standardRecordingSaveFilter, MessageReporter);
            }

            // The dialog is owned by this window and takes its background color.
            saveConfigurationWindow.Owner = this;
            saveConfigurationWindow.BackColor = this.BackColor;

            // Opening the dialog positions it and clears the status-strip note about changed save
            // settings.
            saveConfigurationWindow.Load += (sender, args) => { PositionForm(saveConfigurationWindow); tsslSaveConfigurationChanged.Text = string.Empty; }; // Reset save config changed notification
            saveConfigurationWindow.ImageSavePathPreviewChangedEvent += HandleImageSavePathPreviewChangedEvent;
            saveConfigurationWindow.RecordingSavePathPreviewChangedEvent += HandleMovieSeriesSavePathPreviewChangedEvent;

            // subscribe SB and SM
            if (idsTimedSeries != null)
            {
                // Only the timed-series and movie dialogs that already exist when this runs are
                // subscribed to recording path changes. They sit alongside this window's own
                // handler on the same event.
                saveConfigurationWindow.RecordingSavePathPreviewChangedEvent += idsTimedSeries.HandleSavePathPreviewChangedEvent;
            }

            if (idsSaveMovieDialog != null)
            {
                saveConfigurationWindow.RecordingSavePathPreviewChangedEvent += idsSaveMovieDialog.HandleSavePathPreviewChangedEvent;
            }
        }

        // Check for write access in save path.
        bool IsFileWriteAccessAvailable(string savePath)
        {

            try
            {
                // savePath is treated as a file path. A probe file with a fixed name is created in
                // its directory, closed and deleted. Any exception, such as denied access or a
                // full disk, is reported and yields false.
                string pathToTest = Path.GetDirectoryName(savePath)+ Path.DirectorySeparatorChar + "zaq12wsxzaq12wsxzaq12wsx.pathTester";
                FileStream fsTester = File.Create(pathToTest);
                fsTester.Close();

                File.Delete(pathToTest);
                return true;
            }
            catch (Exception errorDetails)
            {
                MessageReporter.ReportMessage("Disk full or write-access denied.\nPlease select a save directory with free space and write access.", errorDetails.ToString(), MessageTypeHint.Error);
                return false;
            }
        }

        // Check if it is a number or not.
        bool IsNumeric(string s)
        {
            // Returns true when every character is a digit. An empty string also returns true, and
            // char.IsDigit accepts Unicode decimal digits beyond 0 to 9. Signs, spaces and decimal
            // points give false.
            return s.All(char.IsDigit);
        }

        #region camera profiles

        /// <summary>
        /// Lets the user pick a .tcp profile, then loads it into the camera and reallocates image
        /// memory under the shared-data lock. An SDK failure in either step is thrown as
        /// GeneralException and reported by the catch below. Cancelling the dialog leaves the
        /// camera untouched.
        /// </summary>
        private void loadProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Load Camera Profile";
                openFileDialog.Filter = "Thorlabs Camera Profile (.tcp)|*.tcp";

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                lock (LockableSharedData)
                {
                    uc480.Defines.Status status;

                    status = LockableSharedData.camera.Parameter.Load(openFileDialog.FileName);
                    if (status != uc480.Defines.Status.Success)
                    {
                        throw new GeneralException(
                            "Error loading parameters from camera: " + IDSReturnCodes.GetPublicMessage(status),
                            IDSReturnCodes.GetPrivateMessage(status));
                    }

                    status = LockableSharedData.camera.Memory.Allocate();
                    if (status != uc480.Defines.Status.Success)
                    {
                        throw new GeneralException(
                            "Error allocating camera memory: " + IDSReturnCodes.GetPublicMessage(status),
                            IDSReturnCodes.GetPrivateMessage(status));
                    }
                }

                // The window follows a pixel format that the profile changed.
                LockableSharedData.camera.PixelFormat.Get(out uc480.Defines.ColorMode loadedColorMode);
                // The bit depth passed on is 12 for Mono12 and 8 for any other format; a profile
                // that selects BGR8Packed gives 8.
                SetCameraColorMode(loadedColorMode, loadedColorMode == uc480.Defines.ColorMode.Mono12 ? 12 : 8);
            }
            catch (Exception errorDetails)
            {
                MessageReporter.ReportMessage(errorDetails.Message, errorDetails.ToString(), MessageTypeHint.Error);
            }
        }
        #endregion
        //*******************************************
        //  Timer events
        //*******************************************

        private void m_postFormConstructionTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer acts once. On its first tick it is unhooked, stopped, disposed and set
                // to null, whether or not anyone listens. Only when ImageBitDepthChangedEvent has
                // subscribers is the depth raised: relevantBits for Mono12, 8 otherwise.
                if (ImageBitDepthChangedEvent != null)
                {
                    // do clean up before calling ImageBitDepthChangedEvent as ImageBitDepthChangedEvent indirectly invokes AutoScaleImageIntensity__invoked_on_worker_thread() again
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;

                    // The event is raised while the shared-data lock is held, so every listener
                    // runs with the lock held.
                    lock (LockableSharedData)
                    {
                        ImageBitDepthChangedEvent((uint)((colorMode == uc480.Defines.ColorMode.Mono12) ? relevantBits : 8));
                    }
                }
                else
                {
                    // do clean up before calling ImageBitDepthChangedEvent as ImageBitDepthChangedEvent indirectly invokes AutoScaleImageIntensity__invoked_on_worker_thread() again
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;
                }
            }
            catch (Exception errorDetails)
            {
                MessageReporter.ReportMessage(errorDetails.Message, errorDetails.ToString(), MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Device removal becomes a queued Close on the UI thread. BeginInvoke returns at once, so
        /// this handler does not wait for the window to close.
        /// </summary>
        private void OnCameraClose__runs_on_worker_thread(object sender, EventArgs e)
        {
            // If the camera is removed (via eg. drivers or unplugging it), then the
            // window will be closed.  This is to prevent dereferencing null
            // pointers when the camera is no longer found in the cameras list.
            this.BeginInvoke((Action)(() => { Close(); }));
        }

        /// <summary>
        /// The handler itself does no work on the calling thread. Everything is queued to the UI
        /// thread and runs under the shared-data lock, in the order frame count, camera checks,
        /// memory access, refresh, then snap completion.
        /// </summary>
        private void OnFrameEvent__invoked_on_sdk_thread(object sender, EventArgs e)
        {
            // the Live window is going to update itself because of the new image.
            // Therefore, update the dependence first, e.g. DisplaySlider, Profiling etc, before anything else.
            
            this.BeginInvoke((Action)(() =>
                {
                    lock (LockableSharedData)
                    {
                        // This function is often being called while application is closing
                        // This gate prevents some nasty crashes
                        // This is assumed to have negligible performance impact
                        if (LockableSharedData.IsExiting)
                        {
                            return;
                        }

                        // The counter stops at UInt32.MaxValue; from then on, neither the count
                        // nor the frame group's frame number changes. Counting happens before the
                        // camera checks, so a frame that is then dropped is still counted.
                        if (LockableSharedData.NumberOfFramesReceived < UInt32.MaxValue)
                        {
                            LockableSharedData.NumberOfFramesReceived++;
                            frameGroupData.frameNumber = (uint)LockableSharedData.NumberOfFramesReceived;
                            UpdateFrameGroup();
                        }

                        if (LockableSharedData.camera == null)
                        {
                            MessageReporter.ReportMessage("Camera is not available.", "m_Camera is null.", MessageTypeHint.Function);
                            return;
                        }

                        if (LockableSharedData.camera.IsOpened == false)
                        {
                            MessageReporter.ReportMessage("Camera is not open.", null, MessageTypeHint.Function);
                            return;
                        }

                        uc480.Defines.Status status;
                        uc480.Defines.DisplayMode displayMode;

                        // If this query fails, displayMode still goes through the DiB check below.
                        // Only DiB mode lets the frame reach image memory access.
                        status = LockableSharedData.camera.Display.Mode.Get(out displayMode);
                        if (status != uc480.Defines.Status.Success)
                        {
                            MessageReporter.ReportMessage("Unable to query display mode: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Function);
                        }

                        if (displayMode != uc480.Defines.DisplayMode.DiB)
                        {
                            MessageReporter.ReportMessage("Unexpected display mode of '" + displayMode.ToString() + "'.", null, MessageTypeHint.Function);
                            return;
                        }

                        try
                        {
                            // An error while reading image memory drops this frame. The view is
                            // not refreshed and a pending snap is not completed.
                            AccessImageMemory__shared_data_locked(this, LockableSharedData.camera);
                        }
                        catch (Exception errorDetails)
                        {
                            MessageReporter.ReportMessage(errorDetails.Message, errorDetails.ToString(), MessageTypeHint.Function);
                            return;
                        }

                        // While a recording runs and the save configuration has the view disabled,
                        // UIRefreshRequested is cleared and no repaint is requested. Otherwise the
                        // flag is set, a pending display-size update runs once, and invalidation
                        // is requested.
                        if (idsSaveMovieDialog?.RecordingStatus == true && saveConfigurationWindow.ISVIEWDISABLED)
                        { LockableSharedData.UIRefreshRequested = false; }
                        else
                        {
                            LockableSharedData.UIRefreshRequested = true;

                            // Refresh display size when necessary
                            if (updateDisplaySizeOnNextNewImage)
                            {
                                updateDisplaySizeOnNextNewImage = false;
                                UpdateDisplaySize__can_be_invoked_on_worker_thread();
                            }

                            RequestInvalidation__thread_safe();
                        }
                        // Have we completed our snap sequence?
                        if (doingSnap)
                        {
                            //allows the image type settings to show for single snaps.
                            doingSnap = false;
                            // Snap completion runs even when the view refresh was skipped. The
                            // frame button is re-enabled through another BeginInvoke, which queues
                            // it behind the current UI work instead of running it inside the lock.
                            EnableImageTypeSettings(true);

                            // Re-enable frame button
                            this.BeginInvoke((Action)(() =>
                                {
                                    tsbFrame.Enabled = true;
                                }));
                        }
                    }
                }));
        }

        // Perform settings button operations
        // Make the window visible if all is good to go
        private void Open_Settings()
        {
            // Toggle settings checkbox
            tsbSettings.Enabled = !tsbSettings.Enabled;

            // Send the window to an easily-viewable
            // place if it has never been moved before
            if (!idsSettingsDialog.Visible)
            {
                // The button's Enabled state and the dialog's visibility are each flipped, so they
                // stay opposite only if they start opposite. Positioning happens only when the
                // dialog is about to be shown.
                PositionForm(idsSettingsDialog);
            }

            // Toggle window visibility
            idsSettingsDialog.Visible = !idsSettingsDialog.Visible;
        }

        // paint
        // This is where the real drawing and profiling occurs.
        // The overlay image and the profile data is always correct whenever
        // this function is invoked. The first call to OverlayPaint should be made
        // when the corresponding window is already open.
        // Otherwise, there will likely be a race and undefined behavior.
        // As for the plugin image, it is possible that the bitmap has not been populated  when this function is invoked.          
        // When an image is no castable, it is safer to 
        // use a defensive strategy to return and do nothing.       
        private void pbDisplay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The whole paint runs under the shared-data lock. Any exception is reported with the
            // Function hint, and the rest of the frame is not drawn.
            try
            {
                lock (LockableSharedData)
                {
                    // display bitmap is probably not available yet. No point continuing on with these code path, since it assume the existence of the display bitmap

                    if (LockableSharedData.displayBitmap == null)
                        return;

                    Update_Rects();

                    // A fullRect of 1 x 1 is treated as an unset view. The view rect becomes a
                    // square whose side is the larger bitmap-to-control ratio, and the rects are
                    // recomputed. For a 1280 x 1024 bitmap in a 640 x 480 box the ratios are 2.0
                    // and 2.133, so 2.133 is used.
                    if (Math.Abs(fullRect.Width - 1.0f) < Double.Epsilon && Math.Abs(fullRect.Height - 1.0f) < Double.Epsilon)
                    {
                        float horzRatio = (float)LockableSharedData.displayBitmap.Width / (float)pbDisplay.Width;
                        float vertRatio = (float)LockableSharedData.displayBitmap.Height / (float)pbDisplay.Height;

                        float newMax = Math.Max(horzRatio, vertRatio);
                        viewRect = new RectangleF(0f, 0f, newMax, newMax);

                        Update_Rects();
                    }

                    Graphics gx = e.Graphics;

                    // No interpolation at any zoom level, so that pixels are shown as they are
                    gx.InterpolationMode = InterpolationMode.NearestNeighbor;

                    // Internal images that are currently being displayed
                    
                    if (LockableSharedData.displayBitmap != null)
                    {
                        // The back buffer is recreated only when it is missing or the bitmap size
                        // has changed. The old buffer is disposed first, and the new one comes
                        // from reusableBitmapsDisplay in 32bpp ARGB.
                        if (LockableSharedData.bufferBMP == null || LockableSharedData.bufferBMP.Size != LockableSharedData.displayBitmap.Size)
                        {
                            if (LockableSharedData.bufferBMP is object) LockableSharedData.bufferBMP.Dispose();

                            LockableSharedData.bufferBMP = reusableBitmapsDisplay.GetBitmap(LockableSharedData.displayBitmap.Width, LockableSharedData.displayBitmap.Height, PixelFormat.Format32bppArgb);
                        }
                    }

                    // Compositing order: camera image, then the plugin overlay stretched to the
                    // buffer size, then DoDrawing. All of this happens at buffer resolution before
                    // scaling to the screen.
                    using (Graphics g = Graphics.FromImage(LockableSharedData.bufferBMP))
                    {
                        // fill the bufferBMP Bitmap with data from displayBitmap
                        g.DrawImage(LockableSharedData.displayBitmap, 0, 0, LockableSharedData.displayBitmap.Width, LockableSharedData.displayBitmap.Height);

                        // draw the overlay plugin image
                        if (LockableSharedData.pluginOverlayBitmap != null)
                        {
                            g.DrawImage(LockableSharedData.pluginOverlayBitmap, 0, 0, LockableSharedData.bufferBMP.Width, LockableSharedData.bufferBMP.Height);
                        }

                        // draw
                        DoDrawing(g);
                    }

                    // now resample the bufferBMP against the screen
                    gx.DrawImage(LockableSharedData.bufferBMP, fullRect);
                    // Line profiles
                    if (showHorizontalLine)
                    {
                        // Profile lines are drawn in screen coordinates across fullRect. Each is
                        // drawn only when its flag is set and its profile window is visible.
                        if (lineProfileWindowHorizontal?.Visible == true)
                        {
                            gx.DrawLine(System.Drawing.Pens.Red, fullRect.Left, (float)lineProfilePt.Y, fullRect.Right,
                                (float)lineProfilePt.Y);
                        }
                    }

                    if (showVerticalLine)
                    {
                        if (lineProfileWindowVertical?.Visible == true)
                        {
                            gx.DrawLine(System.Drawing.Pens.Red, (float)lineProfilePt.X, fullRect.Top, (float)lineProfilePt.X,
                                fullRect.Bottom);
                        }
                    }

                    if (tsbReticle.Checked)
                    {
                        // The reticle is a cyan cross through the center of fullRect plus four
                        // circles. Their radii are 1/8 to 4/8 of the rect's smaller side, for
                        // example 75, 150, 225 and 300 for an 800 x 600 rect.
                        PointF drawPt = new PointF(fullRect.X + fullRect.Width / 2, fullRect.Y + fullRect.Height / 2);
                        gx.DrawLine(Pens.Cyan, fullRect.Left, drawPt.Y, fullRect.Right, drawPt.Y);
                        gx.DrawLine(Pens.Cyan, drawPt.X, fullRect.Top, drawPt.X, fullRect.Bottom);
                        DrawRetCircle(gx, Pens.Cyan, drawPt, Math.Min(fullRect.Width, fullRect.Height) * 1f / 8f);
                        DrawRetCircle(gx, Pens.Cyan, drawPt, Math.Min(fullRect.Width, fullRect.Height) * 2f / 8f);
                        DrawRetCircle(gx, Pens.Cyan, drawPt, Math.Min(fullRect.Width, fullRect.Height) * 3f / 8f);
                        DrawRetCircle(gx, Pens.Cyan, drawPt, Math.Min(fullRect.Width, fullRect.Height) * 4f / 8f);
                    }
                }
            }
            catch (Exception errorDetails)
            {
                MessageReporter.ReportMessage(errorDetails.Message, errorDetails.ToString(), MessageTypeHint.Function);
            }
        }

        private void pbDisplay_Resize(object sender, EventArgs e)
        {
            try
            {
                // Update lock size and default view rect when there is a size change in display.
                UpdateDisplaySize__can_be_invoked_on_worker_thread();
            }
            catch (Exception errorDetails)
            {
                // Errors from the size update are reported here instead of escaping the Resize
                // event.
                MessageReporter.ReportMessage(errorDetails.Message, errorDetails.ToString(), MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Starts line profiling for each visible profile window that has not yet profiled an
        /// image. The view is reset to fit the bitmap, and the profile point is moved to the center
        /// before UpdateLineProfiles runs for both directions.
        /// </summary>
        private void PerformProfile()
        {
            // Returns false when there is no display bitmap yet. The ratios are read under the
            // lock, but the view rect and the profile point are updated after the lock is
            // released.
            bool SetProfileToImageMidpoint()
            {
                float horzRatio;
                float vertRatio;
                lock (LockableSharedData)
                {
                    if (LockableSharedData.displayBitmap == null)
                        return false;

                    horzRatio = (float)LockableSharedData.displayBitmap.Width / (float)pbDisplay.Width;
                    vertRatio = (float)LockableSharedData.displayBitmap.Height / (float)pbDisplay.Height;
                }

                float newMax = Math.Max(horzRatio, vertRatio);
                viewRect = new RectangleF(0f, 0f, newMax, newMax);

                Update_Rects();

                // The point uses half of fullRect's width and height; a 640 x 480 fullRect gives
                // (320, 240). The int cast drops any half pixel.
                lineProfilePt.X = (int)(fullRect.Width / 2);
                lineProfilePt.Y = (int)(fullRect.Height / 2);

                return true;
            }

            // Do line profiling
            // First time initialization for profile vertical
            if (lineProfileWindowVertical?.Visible == true && !lineProfileWindowVertical.FirstImageProfiled)
            {
                // Without a bitmap the method returns before UpdateLineProfiles. Nothing here
                // marks the window as profiled, so the same check applies on the next call.
                if (!SetProfileToImageMidpoint())
                    // we failed to set the midpoint. Abandon the job, because we won't have enough data to do anything
                    return;

                showVerticalLine = true;
            }

            // Horizontal
            if (lineProfileWindowHorizontal?.Visible == true && !lineProfileWindowHorizontal.FirstImageProfiled)
            {
                if (!SetProfileToImageMidpoint())
                    // we failed to set the midpoint. Abandon the job, because we won't have enough data to do anything
                    return;

                showHorizontalLine = true;
            }

            // Both arguments are true, whether or not this call also did first-time setup.
            UpdateLineProfiles(true, true);
        }
    }
}
