/*
 * Handles part of the live window's setup and its color frame path. It creates the display
 * settings, histogram and camera settings dialogs, adds plugins to the toolbar, and caches values
 * that other handlers push in. Each color frame is handled on a worker thread in three steps: the
 * raw Bayer data is demosaicked into a reusable BGR buffer; a software white balance may be
 * measured from a copy made without white balance; the frame is then put through the sRGB or
 * linear RGB processor and passed to ProcessFrame_RunsOnWorkerThread. State shared with other
 * threads lives in liveWindowLockableSharedData, which the code locks around most of its reads and
 * writes. InitializeSettingsDialog creates the color processors that the frame handler needs.
 * Until the settings dialog exists, the frame handler returns without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Thorlabs.TELDEVIA.ColorInterfaces;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageData;
using Thorlabs.TELDEVIA.ImageDataInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        #region Methods

        #region Public methods

        /// <summary>
        /// Returns the shared camera reference directly, without taking the shared-data lock that
        /// the other members here hold around it.
        /// </summary>
        public ITLCamera GetTLCamera_internal_do_not_modify_until_close()
        {
            return liveWindowLockableSharedData.TLCamera;
        }

        /// <summary>
        /// Stores the acquisition state and clears the continue-processing request on every call.
        /// Only a transition to "not acquiring" changes the UI: it re-enables both rotate buttons.
        /// </summary>
        public void HandleAcquisitionStateChangedEvent(bool acquiringImages, bool isSettingsDialogDisabled)
        {
            m_IsAcquiringImages = acquiringImages;
            isContinueProcessingSDKImagesRequested = false;

            if (acquiringImages == false)
            {
                // BeginInvoke queues the delegate on the thread that owns the form's handle and
                // returns at once. The IsDisposed check covers a window that is disposed before
                // the queued delegate runs.
                this.BeginInvoke(
                    (Action)(() =>
                    {
                        if (!this.IsDisposed)
                        {
                            tsbRotate90Clockwise.Enabled = true;
                            tsbRotate90CounterClockwise.Enabled = true;
                        }
                    })
                );
            }
        }

        /// <summary>
        /// Stores the count unchanged for use by other members. Zero is kept as it is.
        /// </summary>
        private void HandleCacheTimedSeriesFrameCountEvent(uint timedSeriesFrameCount)
        {
            m_timedSeriesFrameCount = timedSeriesFrameCount;
        }

        private void HandleCacheTimedSeriesTimeDelayEvent(uint timedSeriesTimeDelay)
        {
            m_timedSeriesTimeDelay = timedSeriesTimeDelay;
        }

        /// <summary>
        /// Each request flips the save-configuration window's visibility, so a second request hides
        /// it again.
        /// </summary>
        private void HandleRequestLaunchSaveConfigurationToolEvent()
        {
            m_saveConfigurationWindow.Visible = !m_saveConfigurationWindow.Visible;
        }

        /// <summary>
        /// Each of these three handlers overwrites its cached preview string. The last value pushed
        /// wins, and a null value is stored as it is.
        /// </summary>
        private void HandleRecordingSeriesSavePathPreviewChangedEvent(string previewSavePath)
        {
            m_recordingSavePathPreview = previewSavePath;
        }

        private void HandleTimedSeriesSavePathPreviewChangedEvent(string previewSavePath)
        {
            m_timedSeriesSavePathPreview = previewSavePath;
        }

        private void HandleImageSavePathPreviewChangeEvent(string previewSavePath)
        {
            m_imageSavePathPreview = previewSavePath;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Places a dialog at the top-right of this window's client area, just under the main
        /// toolstrip, with a 5-pixel margin. The title bar height is the client area's screen top
        /// minus the window's Top. The border width assumes equal left and right borders. Example:
        /// Top 50, Right 916, Width 816, client width 800 and client screen top 81 give a border of
        /// 8 and a title bar of 31. With a 300-wide dialog and tsMain at Y 0 with height 25, the
        /// result is X = 916-8-300-5 = 603 and Y = 50+31+0+25+5 = 111.
        /// </summary>
        private Point GetPopupStartPosition(Form formDialog)
        {
            Point startPosition = new Point();
            Rectangle clientRectangleOnScreen = this.RectangleToScreen(this.ClientRectangle);
            int titleBarHeight = clientRectangleOnScreen.Top - this.Top;
            int borderWidth = (this.Width - clientRectangleOnScreen.Width) / 2;

            startPosition.X = this.Right - borderWidth - formDialog.Width - 5;
            startPosition.Y = this.Top + titleBarHeight + tsMain.Location.Y + tsMain.Height + 5;
            return startPosition;
        }

        /// <summary>
        /// Passes isColor == false as the monochrome flag. The window subscribes to six of the
        /// dialog's requests, and the dialog subscribes to two of the window's events.
        /// Auto-contrast tracking is reset so a new dialog starts with no pending request.
        /// </summary>
        private void InitializeDisplayDialog()
        {
            displaySettings = new DisplaySettings(this, isColor == false, true, true, MessageReporter, pseudocolorMethod, isPolarized, liveWindowLockableSharedData.BitDepth);

            displaySettings.AutoscaleResetRangeRequested += DisplaySettings_AutoscaleResetRangeRequested;
            displaySettings.IntensityRangeChanged += DisplaySettings_IntensityRangeChanged;
            displaySettings.RequestChangePseudocoloringEvent += DisplaySettings_RequestChangePseudocoloring;
            displaySettings.HandleIsFullScaleIndicators += DisplaySettings_HandleIsFullScaleIndicators;
            displaySettings.ContinuousAutoscaleRequested += DisplaySettings_ContinuousAutoscaleRequested;
            displaySettings.AutoscaleUseROIRequested += DisplaySettings_AutoscaleUseROIRequested;

            // Removes the dialog's handlers from the window's events when it closes, so a closed
            // dialog stops getting bit-depth and autoscale notifications.
            displaySettings.FormClosed += (sender, args) =>
            {
                ImageBitDepthChangedEvent -= displaySettings.HandleImageBitDepthChanged;
                AutoScaleIntensityCompleteEvent -= displaySettings.HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring;
            };

            // These subscriptions are made after the FormClosed handler is attached, so any close
            // after this point removes them.
            ImageBitDepthChangedEvent += displaySettings.HandleImageBitDepthChanged;
            AutoScaleIntensityCompleteEvent += displaySettings.HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring;

            m_autoContrastFrameNumber = 0;
            m_autoContrastRequested = false;
        }

        /// <summary>
        /// The histogram dialog is owned by this window but stays top-level, and it takes the
        /// window's background color.
        /// </summary>
        private void InitializeHistogramDialog()
        {
            formThorCamHistogram = new ThorCamHistogram
            (
                isColor,
                MessageReporter
            );

            formThorCamHistogram.Owner = this;
            formThorCamHistogram.TopLevel = true;
            formThorCamHistogram.BackColor = this.BackColor;

            formThorCamHistogram.VisibleChanged += (sender, args) =>
            {
                if (formThorCamHistogram.Visible == false)
                {
                    lock (liveWindowLockableSharedData)
                    {
                    }
                }
            };

            // When the dialog loads, it is shown and filled under the shared-data lock, but only
            // if image info already exists. It is positioned in either case.
            formThorCamHistogram.Load += (o, args) =>
            {
                if (liveWindowLockableSharedData.ImageInfo_orNull != null)
                {
                    lock (liveWindowLockableSharedData)
                    {
                        formThorCamHistogram.Visible = true;
                        SetFormHistogramData_generateIfNeeded();
                    }
                }

                PositionForm(formThorCamHistogram);
            };

            formThorCamHistogram.FormClosed += (sender, args) => { };
        }

        /// <summary>
        /// Splits plugins into two kinds. Plugins that implement IToolbarPlugin_v1 get their own
        /// toolbar button: the button's icon comes from the plugin, its tooltip is the plugin name,
        /// and the plugin object is stored in Tag. Every other plugin becomes an item in the
        /// tsbPlugins drop-down. Only drop-down plugins that have non-null parameters are
        /// initialized here. The static host events are subscribed even when there are no plugins.
        /// </summary>
        private void InitializePlugins()
        {
            // The drop-down stays hidden unless at least one non-toolbar plugin is found.
            tsbPlugins.Visible = false;
            if (pluginsWithParameters.Count > 0)
            {
                foreach (PluginWithParameters pluginAndParameters in pluginsWithParameters)
                {
                    IToolbarPlugin_v1 iPlugin_CustomButton = pluginAndParameters.plugin as IToolbarPlugin_v1;
                    if (iPlugin_CustomButton != null)
                    {
                        // Toolbar plugin buttons send their clicks to tsbCameraInfo_Click, which
                        // can read the plugin from the sender's Tag.
                        tsMain.Items.Add
                        (
                            new ToolStripButton
                            (
                                string.Empty,
                                iPlugin_CustomButton.GetToolBarIcon(),
                                new EventHandler(tsbCameraInfo_Click)
                            )
                            {
                                ToolTipText = pluginAndParameters.plugin.PluginName(),
                                Tag = pluginAndParameters.plugin
                            }
                        );
                    }
                    else
                    {
                        tsbPlugins.Visible = true;
                        tsbPlugins.DropDownItems.Add(pluginAndParameters.plugin.PluginName());
                        // The item just added is the last one in the list, so index Count - 1 is
                        // the item that receives the plugin in its Tag.
                        tsbPlugins.DropDownItems[tsbPlugins.DropDownItems.Count - 1].Tag = pluginAndParameters.plugin;

                        if (pluginAndParameters.pluginParameters != null)
                        {
                            IThorCamPlugin_v1 pi = pluginAndParameters.plugin;
                            // A failure in one plugin is reported and the loop moves on, so later
                            // plugins still load.
                            try
                            {
                                lock (liveWindowLockableSharedData)
                                {
                                    pluginAndParameters.plugin.Initialize(this, wndColor, pluginAndParameters.pluginParameters);
                                    ICamera_TELDEVIA_v1 iPlugin_CameraController = pluginAndParameters.plugin as ICamera_TELDEVIA_v1;
                                    if (iPlugin_CameraController != null)
                                    {
                                        // Plugins that also implement ICamera_TELDEVIA_v1 are
                                        // given the camera. A false return becomes an exception so
                                        // that it is reported by the same catch.
                                        if (!iPlugin_CameraController.Initialize(liveWindowLockableSharedData.TLCamera))
                                        {
                                            throw new GeneralException("Unable to initialize plugin.");
                                        }
                                    }

                                    if (pluginAndParameters.plugin.HasGUI)
                                    {
                                        TogglePluginGUI(ref pi);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.DetailsInLogFile);
                            }
                        }
                    }
                }

                // The click handler is attached once, after the loop, and only when the plugin
                // list is not empty.
                tsbPlugins.DropDown.ItemClicked += PluginDropDown_ItemClicked;
            }

            // required because some plugins may need to close the dialog and there are static, rather than
            // non-static, events
            PluginEvents.Host_PluginClosingEvent += PluginEvents_PluginClosingEvent;
            // A static event keeps a reference to each subscriber, so this window stays reachable
            // through PluginEvents until these handlers are removed.
            PluginEvents.Host_HostEnabledEvent += PluginEvents_HostEnabledEvent;
            PluginEvents.Host_OverlayFromPluginEvent += PluginEvents_Host_OverlayFromPluginEvent;
            PluginEvents.Host_ResetClickCounterPointsEvent += ResetClickCounterPoints;
            PluginEvents.Host_RepaintDisplayEvent += RepaintDisplay;
            PluginEvents.Host_EnableTDIAutoFocus += PluginEvents_Host_EnableTDIAutoFocus;
            PluginEvents.Host_PerformSnapshotEvent += PluginEvents_Host_PerformSnapshotEvent;
            PluginEvents.Host_SaveSnapshotEvent += PluginEvents_Host_SaveSnapshotEvent;
            PluginEvents.Host_StartRecordingEvent += PluginEvents_Host_StartRecordingEvent;
            PluginEvents.Host_StopRecordingEvent += PluginEvents_Host_StopRecordingEvent;
            PluginEvents.Host_StartVideoEvent += PluginEvents_Host_StartVideoEvent;
            PluginEvents.Host_StopVideoEvent += PluginEvents_Host_StopVideoEvent;
            PluginEvents.Host_HostAnnouncePresence += PluginEvents_Host_AnnouncePresence;
        }

        /// <summary>
        /// Under the lock, builds four processors. One linear RGB processor holds the camera's
        /// color correction matrix, added with zero input headroom; this is the no-white-balance
        /// processor that the frame handler uses to measure white balance. A second linear RGB
        /// processor gets linear output tables. An sRGB processor gets the standard RGB table on
        /// each channel. A polarization processor is also created. The table sizes follow the
        /// shared BitDepth.
        /// </summary>
        private void InitializeSettingsDialog()
        {
            lock (liveWindowLockableSharedData)
            {
                ColorProcessor.ColorProcessor linearRGB_processor_noWhiteBalance = (ColorProcessor.ColorProcessor)(liveWindowLockableSharedData.colorProcessorSDK.CreateColorProcessor());
                float[] cameraColorCorrectionMatrix = liveWindowLockableSharedData.TLCamera.GetCameraColorCorrectionMatrix();
                linearRGB_processor_noWhiteBalance.InsertColorTransformMatrix(inputHeadroom_percent: 0, cameraColorCorrectionMatrix);
                liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance = linearRGB_processor_noWhiteBalance;

                liveWindowLockableSharedData.linearRGBColorProcessor = (ColorProcessor.ColorProcessor)(liveWindowLockableSharedData.colorProcessorSDK.CreateColorProcessor());

                ColorProcessor.ColorProcessor default_processor = (ColorProcessor.ColorProcessor)(liveWindowLockableSharedData.colorProcessorSDK.CreateColorProcessor());
                liveWindowLockableSharedData.polarizationProcessor = (PolarizationProcessor.PolarizationProcessor)(liveWindowLockableSharedData.polarizationProcessorSDK.CreatePolarizationProcessor());

                int bitDepth = liveWindowLockableSharedData.BitDepth;
                // The same table instance is passed to the red, green and blue outputs.
                List<ushort> standardRGB_LUT = RGB_LUTs.GetStandardRGB_LUT(bitDepth, 2.4, 0);
                default_processor.SetRedOutputTransformLookupTable(standardRGB_LUT);
                default_processor.SetGreenOutputTransformLookupTable(standardRGB_LUT);
                default_processor.SetBlueOutputTransformLookupTable(standardRGB_LUT);

                // If a later frame arrives with a different bit depth, the frame handler calls
                // UpdateColorLUTs to rebuild these tables.
                List<ushort> linearRGB_LUT = RGB_LUTs.GetLinearRGB_LUT(bitDepth, 0);
                liveWindowLockableSharedData.linearRGBColorProcessor.SetRedOutputTransformLookupTable(linearRGB_LUT);
                liveWindowLockableSharedData.linearRGBColorProcessor.SetGreenOutputTransformLookupTable(linearRGB_LUT);
                liveWindowLockableSharedData.linearRGBColorProcessor.SetBlueOutputTransformLookupTable(linearRGB_LUT);

                liveWindowLockableSharedData.sRGBColorProcessor = default_processor;
            }

            // The dialog is built after the lock is released, and it receives the processor
            // instances that were just stored in shared data.
            TELDEVIACameraSettingsDialog = new TELDEVIACameraSettingsDialog
            (
                liveWindowLockableSharedData.TLCamera,
                liveWindowLockableSharedData.linearRGBColorProcessor,
                liveWindowLockableSharedData.sRGBColorProcessor,
                MessageReporter
            );

            TELDEVIACameraSettingsDialog.ImageDimensionsChanged += TELDEVIACameraSettingsDialog_ImageDimensionChanged;
            TELDEVIACameraSettingsDialog.Owner = this;
            TELDEVIACameraSettingsDialog.TopLevel = true;
            TELDEVIACameraSettingsDialog.BackColor = this.BackColor;
            TELDEVIACameraSettingsDialog.SoftwareWhiteBalanceRequest += TELDEVIACameraSettingsDialog_SoftwareWhiteBalanceRequested;
            TELDEVIACameraSettingsDialog.ClickWhiteBalanceRequested += TELDEVIACameraSettingsDialog_ClickWhiteBalanceRequested;
            TELDEVIACameraSettingsDialog.ColorImageTypeChanged += TELDEVIACameraSettingsDialog_ColorImageTypeChanged;
            TELDEVIACameraSettingsDialog.PolarizedImageTypeChanged += TELDEVIACameraSettingsDialog_PolarizedImageTypeChanged;
            TELDEVIACameraSettingsDialog.IsAutoExposureEnabledChanged += TELDEVIACameraSettingsDialog_IsAutoExposureEnabledChanged;
            TELDEVIACameraSettingsDialog.EEPWarning += TELDEVIACameraSettingsDialog_EEPWarning;
            TELDEVIACameraSettingsDialog.ColorParametersChanged += TELDEVIACameraSettingsDialog_ColorParametersChanged;

            // Removes the dialog from the window's acquisition and white balance events when it
            // closes, matching the subscriptions that follow.
            TELDEVIACameraSettingsDialog.FormClosed += (sender, args) => {
                AcquisitionStateChangedEvent -= TELDEVIACameraSettingsDialog.HandleAcquisitionStateChangedEvent;
                SoftwareWhiteBalanceChangedEvent -= TELDEVIACameraSettingsDialog.HandleSoftwareWhiteBalanceChangedEvent;
            };

            AcquisitionStateChangedEvent += TELDEVIACameraSettingsDialog.HandleAcquisitionStateChangedEvent;
            SoftwareWhiteBalanceChangedEvent += TELDEVIACameraSettingsDialog.HandleSoftwareWhiteBalanceChangedEvent;
        }

        /// <summary>
        /// Tests write access by creating and then deleting a file named testing__path. Any
        /// exception (permission denied, full disk, missing folder or a bad path) is reported and
        /// gives false. savePath is treated as a file path, so only its directory part is tested:
        /// for C:\data\run1 the probe file is placed in C:\data.
        /// </summary>
        private bool IsFileWriteAccessAvailable(string savePath)
        {
            try
            {
                string fileName = Path.GetDirectoryName(savePath) + "\\testing__path";
                File.Create(fileName).Close();
                File.Delete(fileName);
                return true;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage("Disk full or write-access denied.\nPlease select a save directory with free space and write access.", ex.ToString(), MessageTypeHint.DetailsInLogFile);
                return false;
            }
        }

        /// <summary>
        /// Runs once after the form is built. The USB check comes first. After that, both branches
        /// detach, stop and dispose the timer. If the USB check throws, the timer is not stopped
        /// and it ticks again.
        /// </summary>
        private void m_postFormConstructionTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                NotifyUserIfNotConnectedToUSB3Port();

                if (!(ImageBitDepthChangedEvent is null))
                {
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;

                    lock (liveWindowLockableSharedData)
                    {
                        // Sends the current bit depth to subscribers such as the display settings
                        // dialog. This is done under the lock so the value read is consistent.
                        ImageBitDepthChangedEvent((uint)liveWindowLockableSharedData.BitDepth);
                    }
                }
                else
                {
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.DetailsInLogFile);
            }
        }

        /// <summary>
        /// Acts only when the interface class contains "USB" and the bus string does not contain
        /// "3.0". Both checks are case-sensitive substring tests. The advice is appended to the
        /// status label's existing text and the label is highlighted in yellow.
        /// </summary>
        private void NotifyUserIfNotConnectedToUSB3Port()
        {
            lock (liveWindowLockableSharedData)
            {
                if (this.InterfaceClassString.Contains("USB"))
                {
                    if (!this.InterfaceSpecificBus.Contains("3.0"))
                    {
                        tsslConnectionNotification.Text += " | For better performance plug " + this.CameraName + " into a USB 3.0 port.";
                        tsslConnectionNotification.BackColor = Color.Yellow;

                        // Reset the tick event to connectionNotificationFlash
                        m_timerSaveNotificationFlash.Tick -= timerSaveNotificationFlash_Tick;
                        // The one-shot handler restores the label color, stops the timer and
                        // reattaches the normal save-flash handler.
                        m_timerSaveNotificationFlash.Tick += (o, args) =>
                        {
                            tsslConnectionNotification.BackColor = System.Drawing.SystemColors.Control;
                            m_timerSaveNotificationFlash.Stop();
                            m_timerSaveNotificationFlash.Tick += timerSaveNotificationFlash_Tick;
                        };

                        m_timerSaveNotificationFlash.Start();
                    }
                }
            }
        }

        #region Core Frame Processing

        /// <summary>
        /// Runs under the shared-data lock. A pending color-balance change takes priority over a
        /// click white balance. Continuous mode then counts frames so that the next recalculation
        /// can be scheduled. Exceptions are reported and not rethrown.
        /// </summary>
        private void OnImageFrameAvailable_ApplyChromaticAdaptationMatrix(IImageDataUShort1D image)
        {
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    if (liveWindowLockableSharedData.colorBalanceChangeInitiated)
                    {
                        // The null-forgiving operator assumes that an algorithm name is always set
                        // whenever a change is initiated.
                        string colorBalanceAlgorithm = liveWindowLockableSharedData.colorBalanceAlgorithm!;

                        // The names are compared ordinally, so case must match exactly. Any other
                        // name measures nothing, but the request is still cleared further down.
                        if (string.CompareOrdinal(colorBalanceAlgorithm, "Grey World") == 0)
                        {
                            double scaleR = 0.0;
                            double scaleG = 0.0;
                            double scaleB = 0.0;
                            ApplyGreyWorldColorBalance(image, ref scaleR, ref scaleG, ref scaleB);

                            // This is true only when all three scales are still effectively zero;
                            // they start at 0.0. In that case no white balance event is raised.
                            bool isWhiteBalanceTriviallyOne = (scaleR < double.Epsilon) && (scaleG < double.Epsilon) && (scaleB < double.Epsilon);

                            if (!(SoftwareWhiteBalanceChangedEvent is null) && !isWhiteBalanceTriviallyOne)
                            {
                                SoftwareWhiteBalanceChangedEvent(
                                        scaleR,
                                        scaleG,
                                        scaleB);
                            }

                            if (TELDEVIACameraSettingsDialog != null)
                            {
                                // Fills a row-major 3x3 diagonal matrix, with red, green and blue
                                // at indices 0, 4 and 8. Each scale is capped at the dialog's
                                // maximum. For example, 1.8 with a red maximum of 1.5 is stored as
                                // 1.5, and 0.9 is stored as 0.9.
                                m_chromaticAdaptationMatrix[0] = (scaleR > TELDEVIACameraSettingsDialog.RedScalerMax) ? TELDEVIACameraSettingsDialog.RedScalerMax : scaleR;
                                m_chromaticAdaptationMatrix[1] = 0.0;
                                m_chromaticAdaptationMatrix[2] = 0.0;

                                m_chromaticAdaptationMatrix[3] = 0.0;
                                m_chromaticAdaptationMatrix[4] = (scaleG > TELDEVIACameraSettingsDialog.GreenScalerMax) ? TELDEVIACameraSettingsDialog.GreenScalerMax : scaleG;
                                m_chromaticAdaptationMatrix[5] = 0.0;

                                m_chromaticAdaptationMatrix[6] = 0.0;
                                m_chromaticAdaptationMatrix[7] = 0.0;
                                m_chromaticAdaptationMatrix[8] = (scaleB > TELDEVIACameraSettingsDialog.BlueScalerMax) ? TELDEVIACameraSettingsDialog.BlueScalerMax : scaleB;
                            }
                        }
                        else if (string.CompareOrdinal(colorBalanceAlgorithm, "Histology") == 0)
                        {
                            double scaleR = 0.0;
                            double scaleG = 0.0;
                            double scaleB = 0.0;

                            ApplyHistologyColorBalance(image, ref scaleR, ref scaleG, ref scaleB);
                        }

                        // Clearing the request and resetting the counter here starts the next
                        // continuous interval from zero.
                        liveWindowLockableSharedData.colorBalanceChangeInitiated = false;
                        autoWhiteBalanceFrameCounter = 0;
                    }
                    else if (isClickWhiteBalanceInitiated && isClickBalancePointSet)
                    {
                        double scaleR;
                        double scaleG;
                        double scaleB;
                        // The scales come from the image around the clicked point. The event is
                        // raised even if nothing is subscribed to it, since the null-conditional
                        // call skips the event in that case.
                        CalculateClickWhiteBalanceScaleFactors(image, clickBalancePoint, out scaleR, out scaleG, out scaleB);

                        SoftwareWhiteBalanceChangedEvent?.Invoke(
                            scaleR,
                            scaleG,
                            scaleB);

                        // Both flags are cleared so the click balance runs once per click. The
                        // dialog is then told that it has finished.
                        isClickWhiteBalanceInitiated = false;
                        isClickBalancePointSet = false;
                        TELDEVIACameraSettingsDialog?.ClickBalanceComplete();
                    }

                    Verify.IsNotNull(this.TELDEVIACameraSettingsDialog, nameof(this.TELDEVIACameraSettingsDialog));

                    if (this.TELDEVIACameraSettingsDialog.IsColorBalanceContinuous)
                    {
                        // Pre-increment with an at-least test, so with an interval of 10 the tenth
                        // frame after a reset triggers the recalculation.
                        if (++autoWhiteBalanceFrameCounter >= this.TELDEVIACameraSettingsDialog.AutoWhiteBalanceFrameInterval)
                        {
                            // This request is picked up on a later call to this method and reset
                            // there. Setting IsCustomWhiteBalanceNeeded makes the frame handler
                            // call this method again.
                            liveWindowLockableSharedData.colorBalanceChangeInitiated = true;
                            if (TELDEVIACameraSettingsDialog != null)
                            {
                                TELDEVIACameraSettingsDialog.IsCustomWhiteBalanceNeeded = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.DetailsInLogFile);
            }
        }

        /// <summary>
        /// Returns at once until the settings dialog exists, since its flags and white balance
        /// limits are read below.
        /// </summary>
        private void OnImageFrameAvailableHandleColor_RunsOnWorkerThread(Frame frame, ushort[] rawData)
        {
            if (this.TELDEVIACameraSettingsDialog == null) { return; }

            // The buffer is allocated the first time a frame arrives, with one ushort per BGR
            // channel per pixel. A 1920x1080 frame gives 6,220,800 elements.
            if (demosaickedData_reusableBuffer_orNull == null)
            {
                demosaickedData_reusableBuffer_orNull = new ushort[frame.ImageData.Width_pixels * frame.ImageData.Height_pixels * 3];
            }

            // This is the largest value at the frame's bit depth. For example, 12 bits gives 4095
            // and 16 bits gives 65535.
            ushort DataMaxValue = (ushort)((1 << frame.ImageData.BitDepth) - 1);
            ColorProcessor.ColorProcessor? local_colorProcessorNoWhiteBalance, local_colorProcessor, local_defaultColorProcessor;

            // The ROI origin and the color filter phase are passed so that the Bayer pattern lines
            // up with the cropped sensor area. Processor references are copied under the lock so
            // the transforms below can use them after it is released.
            lock (liveWindowLockableSharedData)
            {
                liveWindowLockableSharedData.demosaicker.Demosaic(
                                                                    frame.ImageData.Width_pixels,
                                                                    frame.ImageData.Height_pixels,
                                                                    (int)currentROIAndBin.ROIOriginX_pixels,
                                                                    (int)currentROIAndBin.ROIOriginY_pixels,
                                                                    currentColorFilterArrayPhase,
                                                                    ColorFormat.BGR,
                                                                    ColorSensorType.Bayer,
                                                                    frame.ImageData.BitDepth,
                                                                    rawData,
                                                                    demosaickedData_reusableBuffer_orNull
                                                                 );
                dataUnitLabel = "Intensity";
                dataUnitSymbol = string.Empty;
                polarMaxScaleValue = DataMaxValue;
                polarMinScaleValue = 0;

                local_colorProcessorNoWhiteBalance = liveWindowLockableSharedData.linearRGBColorProcessorNoWhiteBalance;
                local_colorProcessor = liveWindowLockableSharedData.linearRGBColorProcessor;
                local_defaultColorProcessor = liveWindowLockableSharedData.sRGBColorProcessor;

                if (liveWindowLockableSharedData.BitDepth != frame.ImageData.BitDepth)
                {
                    UpdateColorLUTs(frame.ImageData.BitDepth);
                }
            }

            // If any processor is missing, the frame is dropped.
            if ((local_colorProcessorNoWhiteBalance == null) || (local_colorProcessor == null) || (local_defaultColorProcessor == null))
            {
                Debugging.Break();
                return;
            }

            // The white balance is measured on data that has been color-corrected but not
            // white-balanced. In continuous mode the flag is left set, so this step runs on every
            // frame and the measurement method counts toward its interval.
            bool white_balance_recalculation_needed = TELDEVIACameraSettingsDialog.IsCustomWhiteBalanceNeeded;
            if (white_balance_recalculation_needed)
            {
                lock (liveWindowLockableSharedData)
                {
                    if (!local_colorProcessorNoWhiteBalance.IsDisposed)
                    {
                        if (liveWindowLockableSharedData.processedImage == null)
                        {
                            liveWindowLockableSharedData.processedImage = new ushort[frame.ImageData.Width_pixels * frame.ImageData.Height_pixels * 3];
                        }

                        // Each BGR channel's input range is 0 to DataMaxValue. The output goes
                        // into the shared processedImage, which the display transform below then
                        // overwrites.
                        local_colorProcessorNoWhiteBalance.Transform48To48(
                                                        demosaickedData_reusableBuffer_orNull,
                                                        ColorFormat.BGR,
                                                        0,
                                                        DataMaxValue,
                                                        0,
                                                        DataMaxValue,
                                                        0,
                                                        DataMaxValue,
                                                        0, 0, 0,
                                                        liveWindowLockableSharedData.processedImage,
                                                        ColorFormat.BGR
                                                     );

                        ImageDataUShort1D imageDataUShort1D = new ImageDataUShort1D(liveWindowLockableSharedData.processedImage, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, ImageDataFormat.Color);

                        OnImageFrameAvailable_ApplyChromaticAdaptationMatrix(imageDataUShort1D);
                    }

                    if (!TELDEVIACameraSettingsDialog.IsColorBalanceContinuous)
                    {
                        TELDEVIACameraSettingsDialog.IsCustomWhiteBalanceNeeded = false;
                    }
                }
            }

            // Run the demosaicked image through the correct color processor
            Verify.IsNotNull(local_defaultColorProcessor, "memorizedStandardRGBColorProcessor");
            Verify.IsFalse(local_defaultColorProcessor.IsDisposed, "memorizedStandardRGBColorProcessor is disposed.");

            bool transformComplete;
            // The buffer may already exist from the white balance step. If not, it is allocated
            // here at three ushorts per pixel.
            if (liveWindowLockableSharedData.processedImage == null)
            {
                liveWindowLockableSharedData.processedImage = new ushort[frame.ImageData.Width_pixels * frame.ImageData.Height_pixels * 3];
            }

            // The color space setting chooses the processor. sRGB uses the standard-table
            // processor and LinearRGB uses the linear one. Any other value skips the transform.
            if (color_transform == ColorSpace.sRGB)
            {
                local_defaultColorProcessor.Transform48To48(
                                              demosaickedData_reusableBuffer_orNull,
                                              ColorFormat.BGR,
                                              0,
                                              DataMaxValue,
                                              0,
                                              DataMaxValue,
                                              0,
                                              DataMaxValue,
                                              0, 0, 0,
                                              liveWindowLockableSharedData.processedImage,
                                              ColorFormat.BGR
                                           );
                transformComplete = true;
            }
            else if (color_transform == ColorSpace.LinearRGB)
            {
                local_colorProcessor.Transform48To48(
                                                demosaickedData_reusableBuffer_orNull,
                                                ColorFormat.BGR,
                                                0,
                                                DataMaxValue,
                                                0,
                                                DataMaxValue,
                                                0,
                                                DataMaxValue,
                                                0, 0, 0,
                                                liveWindowLockableSharedData.processedImage,
                                                ColorFormat.BGR
                                             );
                transformComplete = true;
            }
            else
            {
                transformComplete = false;
            }

            // Only a transformed frame is passed on. Otherwise the debugger break is hit and the
            // frame goes no further.
            if (transformComplete == true)
            {
                // Wraps the processed buffer with the frame's size and bit depth, and forwards it
                // with the camera's frame number.
                ImageDataUShort1D imageData = new ImageDataUShort1D(liveWindowLockableSharedData.processedImage, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, ImageDataFormat.Color);
                ProcessFrame_RunsOnWorkerThread(imageData, frame.FrameNumber);
            }
            else
            {
                Debugging.Break();
            }
        }

        #endregion Core Frame Processing

        #endregion Private methods

        #endregion Methods
    }
}
