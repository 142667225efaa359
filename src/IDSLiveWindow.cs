/*
 * Runs a live view for one uc480 camera inside a form that also hosts plugins, tool windows and
 * save dialogs. The constructor opens the camera, sizes the display for its colour mode, builds
 * the child windows and starts a 20 ms refresh timer. Each frame passes through
 * AccessImageMemory__shared_data_locked. That method reads the driver's active buffer, fills
 * rawData and a 24bpp display bitmap, and passes the frame to any running recording or AVI timed
 * series. The display bitmap, the LUTs and the camera all live in LockableSharedData, which also
 * serves as the lock object; methods named __shared_data_locked or caller_must_lock expect their
 * caller to hold that lock. Handlers that may run off the UI thread queue their work with
 * BeginInvoke, and FormClosing tears everything down under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.Demosaicker;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using uc480.Defines;
using Defines = uc480.Defines;
using Thorlabs.TELDEVIA.ThorCamCore;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class IDSLiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        /// <summary>
        /// The window subscribes to this event itself in the constructor, so raising it rebuilds
        /// the display LUTs for the new bit depth on the UI thread.
        /// </summary>
        public event ImageBitDepthChangedHandler ImageBitDepthChangedEvent;

        /// <summary>
        /// Raised by the two save-path preview handlers with LZW when the chosen extension text
        /// contains "LZW", and NONE otherwise; the window's own handler caches the value in
        /// tiffCompressionAlg.
        /// </summary>
        public event ImageCompressionMethodChangedHandler ImageCompressionMethodChangedEvent;

        public IDSLiveWindow(int cameraId, string cameraName, string cameraSerialNumber,
            List<PluginWithParameters> pluginsWithParameters, IMessageReporter messageReporter)
        {
            // The designer controls are created first because the rest of the constructor uses
            // them, such as tsbPlugins and pbDisplay.
            InitializeComponent();
            Verify.IsNotNull(pluginsWithParameters, nameof(pluginsWithParameters));
            Verify.IsNotNull(messageReporter, nameof(messageReporter));

            MessageReporter = messageReporter;
            // The same id serves as the IDS index and as camHandle; FormClosing later sets
            // camHandle back to -1.
            IDSIndexOrNegativeOne = camHandle = cameraId;
            CameraName = this.cameraName = cameraName;
            CameraSerialNumber = cameraSerialNumber;
            this.pluginsWithParameters = pluginsWithParameters;
            // The camera object is kept in the shared data, where the frame, live-start and close
            // paths look it up; FormClosing sets it back to null.
            LockableSharedData.camera = new uc480.Camera();
            tiffImageWriter = LibTiffUtilities.TiffWriterFactory.CreateTiffFileWriter();
            Text = "Live Window" + (string.IsNullOrWhiteSpace(cameraName) ? string.Empty : " - " + cameraName);

            // A random RGB colour is forced to luminosity 60, which gives each live window a
            // distinct mid-tone tint. The same colour is then applied to the histogram, line
            // profile, click counter and settings windows, so they match this window.
            wndColor = (Color) new HSLColor(Color.FromArgb(rand.Next(256), rand.Next(256), rand.Next(256))) { Luminosity = 60 };
            BackColor = wndColor;

            Load += IDSLiveWindow_Load;
            MouseWheel += idsLiveWindow_MouseWheel;
            pbDisplay.MouseWheel += pbDisplay_MouseWheel;
            // These subscriptions are removed again in the FormClosed handler below, so a closed
            // window no longer receives snapshot, video or repaint requests from plugins.
            PluginEvents.Host_HostEnabledEvent += PluginEvents_Host_HostEnabledEvent;
            PluginEvents.Host_OverlayFromPluginEvent += PluginEvents_Host_OverlayFromPluginEvent;
            PluginEvents.Host_PluginClosingEvent += PluginEvents_Host_PluginClosingEvent;
            PluginEvents.Host_RepaintDisplayEvent += PluginEvents_Host_RepaintDisplayEvent;
            PluginEvents.Host_ResetClickCounterPointsEvent += PluginEvents_Host_ResetClickCounterPointsEvent;
            PluginEvents.Host_PerformSnapshotEvent += PluginEvents_Host_PerformSnapshotEvent;
            PluginEvents.Host_StartVideoEvent += PluginEvents_Host_StartVideoEvent;
            PluginEvents.Host_StopVideoEvent += PluginEvents_Host_StopVideoEvent;
            FormClosed += (sender, args) =>
            {
                PluginEvents.Host_HostEnabledEvent -= PluginEvents_Host_HostEnabledEvent;
                PluginEvents.Host_OverlayFromPluginEvent -= PluginEvents_Host_OverlayFromPluginEvent;
                PluginEvents.Host_PluginClosingEvent -= PluginEvents_Host_PluginClosingEvent;
                PluginEvents.Host_RepaintDisplayEvent -= PluginEvents_Host_RepaintDisplayEvent;
                PluginEvents.Host_ResetClickCounterPointsEvent -= PluginEvents_Host_ResetClickCounterPointsEvent;
                PluginEvents.Host_PerformSnapshotEvent -= PluginEvents_Host_PerformSnapshotEvent;
                PluginEvents.Host_StartVideoEvent -= PluginEvents_Host_StartVideoEvent;
                PluginEvents.Host_StopVideoEvent -= PluginEvents_Host_StopVideoEvent;
            };
            // Each plugin gets one drop-down item, and its Tag holds the plugin object so the
            // click handler can find which plugin was picked.
            foreach (PluginWithParameters pluginWithParameters in pluginsWithParameters)
            {
                tsbPlugins.DropDownItems.Add(new ToolStripMenuItem(pluginWithParameters.plugin.PluginName()) { Tag = pluginWithParameters.plugin });
            }
            tsbPlugins.DropDownItemClicked += PluginDropDown_ItemClicked;

            // The window listens to its own events, so anything that raises them also updates this
            // window's LUTs, compression and TIFF bit depth.
            ImageBitDepthChangedEvent += HandleImageBitDepthChanged;
            ImageCompressionMethodChangedEvent += HandleImageCompressionMethodChangedEvent;
            SaveBitDepthChangedEvent += HandleSaveBitDepthChangedEvent;

            // The colour-mode checks below come after camera initialisation because they read
            // colorMode and colorCamera.
            InitCamera();
            // Only Mono12 keeps its relevantBits. Every other mode is treated as 8 bits wherever
            // the LUT bit depth is chosen, for example an 8-bit colour camera builds 256-entry
            // LUTs.
            if (colorMode != Defines.ColorMode.Mono12)
            {
                relevantBits = 8;
            }

            // The display dialog gets true for a monochrome camera or for a colour camera running
            // in Mono12.
            InitializeDisplayDialog(!colorCamera || colorMode == Defines.ColorMode.Mono12);
            InitializeQuickSaveConfigurationTool();
            // The recording and timed-series preview starts from the quick-save folder and file
            // name. When no name is set, "image" is used, and the extension is always .tif; a null
            // folder becomes an empty string, so the path is relative.
            movieAndTimedSeriesSavePathPreview = Path.Combine(saveConfigurationWindow.FOLDERPATH ?? string.Empty,
                (saveConfigurationWindow.FILENAME ?? "image") + ".tif");

            // Pixel peek format: Mono12 maps to GRAY_12bit, an 8-bit colour camera maps to
            // RGB_24Bit, and an 8-bit monochrome camera maps to RGB_GRAY_24Bit.
            LineProfileWindow.DataStructure pixelPeekDim = colorMode == Defines.ColorMode.Mono12
                ? LineProfileWindow.DataStructure.GRAY_12bit
                : colorCamera ? LineProfileWindow.DataStructure.RGB_24Bit : LineProfileWindow.DataStructure.RGB_GRAY_24Bit;
            pixelPeekDialog = new PixelPeekDialog(wndColor, pixelPeekDim, MessageReporter) { Owner = this, TopLevel = true, IsActive = false };
            pixelPeekDialog.VisibleChanged += PixelPeekDialog_OnVisibleChanged;

            // The histogram uses its colour mode only for a colour camera that is not running in
            // Mono12.
            thorCamHistogram = new ThorCamHistogram(colorCamera && colorMode != Defines.ColorMode.Mono12, MessageReporter)
                { Owner = this, TopLevel = true, BackColor = wndColor };
            thorCamHistogram.Load += ThorCamHistogram_OnLoad;

            lineProfileWindowHorizontal = new LineProfileWindow(colorCamera, MessageReporter)
                { Text = "Horizontal Line Profile", BackColor = wndColor, Owner = this, TopLevel = true };
            // The profile windows are placed by PositionForm when they first load, not here,
            // because their sizes are only final at that point.
            lineProfileWindowHorizontal.Load += (sender, args) => PositionForm(lineProfileWindowHorizontal);
            lineProfileWindowVertical = new LineProfileWindow(colorCamera, MessageReporter)
                { Text = "Vertical Line Profile", BackColor = wndColor, Owner = this, TopLevel = true };
            lineProfileWindowVertical.Load += (sender, args) => PositionForm(lineProfileWindowVertical);

            // The click counter dialog is set up with the same owner, top-level flag and tint as
            // the other tool windows.
            clickCounterDialog.Owner = this;
            clickCounterDialog.TopLevel = true;
            clickCounterDialog.BackColor = wndColor;
            clickCounterDialog.Load += (sender, args) => PositionForm(clickCounterDialog);

            // The settings dialog works directly on the shared data. Its closing handler hides it
            // instead of letting a user close dispose it.
            idsSettingsDialog = new IDSSettingsDialog(this, LockableSharedData, MessageReporter) { Owner = this, BackColor = wndColor };
            idsSettingsDialog.FormClosing += idsSettingsDialog_Closing;

            tsslAnnotationNotification.Text = string.Empty;
            tsslSaveConfigurationChanged.Text = string.Empty;
            // The mouse position label is sized for the sample text "X = 5000  Y = 5000 ", so it
            // keeps its width as the coordinates change.
            SetStatusbarLabelWidth("X = 5000  Y = 5000 ", tsslMousePosition);
            UpdateStatusBar();
            UpdateFrameGroup();

            // At 20 ms the refresh timer ticks up to 50 times a second. FormClosing stops it and
            // unhooks it before any shared data is torn down.
            refreshTimer.Interval = 20;
            refreshTimer.Tick += RefreshTimerOnTick;
            refreshTimer.Start();
            // The post-construction timer starts last, after every child window and dialog above
            // has been created.
            m_postFormConstructionTimer.Interval = 100;
            m_postFormConstructionTimer.Start();
        }

        /// <summary>
        /// Copies the active camera buffer into rawData and the display bitmap, and hands the frame
        /// to a running recording or AVI timed series. The caller holds the shared-data lock.
        /// </summary>
        private static unsafe void AccessImageMemory__shared_data_locked(IDSLiveWindow window, uc480.Camera camera)
        {
            // A failed driver call becomes a GeneralException that carries both the public and the
            // private text for the status code.
            Status status = camera.Memory.GetActive(out int memoryId);
            if (status != Status.Success)
            {
                throw new GeneralException("Error getting active memory: " + IDSReturnCodes.GetPublicMessage(status),
                    IDSReturnCodes.GetPrivateMessage(status));
            }

            // The buffer is locked so the driver cannot reuse it while it is read. The lock
            // happens before the try, so a failed lock never reaches the Unlock in the finally
            // block; every later exit, including the early demosaic return, does reach it.
            status = camera.Memory.Lock(memoryId);
            if (status != Status.Success)
            {
                throw new GeneralException("Error locking memory: " + IDSReturnCodes.GetPublicMessage(status),
                    IDSReturnCodes.GetPrivateMessage(status));
            }

            try
            {
                // The pointer, size and pitch come from the locked buffer itself. The colour mode
                // comes from the camera's current pixel format.
                camera.Memory.ToIntPtr(memoryId, out IntPtr intPtr);
                camera.Memory.GetWidth(memoryId, out int width);
                camera.Memory.GetHeight(memoryId, out int height);
                camera.Memory.GetPitch(memoryId, out int pitch);
                camera.PixelFormat.Get(out Defines.ColorMode frameColorMode);

                IDSLiveWindowLockableSharedData sharedData = window.LockableSharedData;
                // Only BGR8Packed, Mono12 and Mono8 are converted here. Every other mode goes to
                // ExtractRawDataAndImage__shared_data_locked, which handles SensorRaw8 and marks
                // any remaining mode as invalid.
                if (frameColorMode != Defines.ColorMode.BGR8Packed && frameColorMode != Defines.ColorMode.Mono12 &&
                    frameColorMode != Defines.ColorMode.Mono8)
                {
                    // Other formats (raw Bayer from a loaded profile, for one) take the demosaic path.
                    window.imageWidth_volatile = width;
                    window.imageHeight_volatile = height;
                    window.imageStride_volatile = pitch;
                    window.ExtractRawDataAndImage__shared_data_locked(sharedData, memoryId, height, width, pitch, frameColorMode);
                    return;
                }

                // BGR8Packed uses 3 channels, and Mono8 and Mono12 use 1. For example, a 1280×1024
                // BGR frame needs 1280·1024·3 = 3,932,160 ushorts.
                uint channels = (uint) (frameColorMode == Defines.ColorMode.BGR8Packed ? 3 : 1);
                // rawData is reallocated only when the element count changes, so a run of
                // same-size frames reuses one array.
                if (sharedData.rawData == null || sharedData.rawData.Length != width * height * channels)
                {
                    sharedData.rawData = new ushort[width * height * channels];
                }

                sharedData.NumberOfColorChannelsForCurrentImage = channels;
                sharedData.ImageDataFormatForCurrentImage = channels == 3 ? ImageDataFormat.Rgb24 : ImageDataFormat.Monochrome;
                window.imageWidth_volatile = width;
                window.imageHeight_volatile = height;
                window.imageStride_volatile = pitch;

                // The display bitmap is always 24bpp RGB, even for monochrome frames. The old
                // bitmap is disposed before a differently sized one replaces it.
                if (sharedData.displayBitmap == null || sharedData.displayBitmap.Width != width || sharedData.displayBitmap.Height != height)
                {
                    sharedData.displayBitmap?.Dispose();
                    sharedData.displayBitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                }

                // The LUT depth follows the window's configured mode, not the frame's mode, so
                // only a Mono12 setup uses relevantBits.
                window.UpdateBitmapLUTS((uint) (window.colorMode == Defines.ColorMode.Mono12 ? window.relevantBits : 8));

                // While a recording runs with the view disabled, the display bitmap is not locked,
                // and the bitmap struct keeps its default, null pointer. The conversion then gets
                // no display target.
                bool recording = window.idsSaveMovieDialog?.RecordingStatus == true;
                bool viewDisabled = recording && window.saveConfigurationWindow.ISVIEWDISABLED;
                // Mono12 pitch is halved because each 12-bit pixel takes two bytes, so the
                // converter steps through the buffer in 16-bit elements.
                var subdata = new IDS_UpdateDisplayBitmapSubdata
                {
                    colorModeForCurrentImage = frameColorMode,
                    intPtr = intPtr,
                    imageStride = frameColorMode == Defines.ColorMode.Mono12 ? pitch / 2 : pitch,
                    lockableSharedData = sharedData,
                    imageWidth = width,
                    imageHeight = height
                };
                var bitmap = new IDS_UpdateDisplayBitmapSub_Bitmap();
                if (!viewDisabled)
                {
                    bitmap.bmpData = sharedData.displayBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                    bitmap.bmpDataPtr = (byte*) bitmap.bmpData.Scan0;
                }

                // The finally block unlocks the bitmap even if the conversion throws, and only
                // when it was locked above.
                try
                {
                    window.IDS_UpdateDisplayBitmapSub(ref subdata, ref bitmap);
                }
                finally
                {
                    if (!viewDisabled)
                    {
                        sharedData.displayBitmap.UnlockBits(bitmap.bmpData);
                    }
                }

                // AVI recordings take BGRA bytes copied from the display bitmap. TIFF recordings
                // take rawData along with the channel count, the save bit depth and relevantBits.
                if (recording)
                {
                    if (window.idsSaveMovieDialog.VIDTYPE == VideoType.AVI)
                    {
                        window.idsSaveMovieDialog.AddAVISeriesImageForSave(GetBmpData(sharedData.displayBitmap));
                    }
                    else
                    {
                        window.idsSaveMovieDialog.AddTifSeriesImageForSave(sharedData.rawData, width, height, (short) channels,
                            window.tiffRecordingBitDepth, (short) window.relevantBits);
                    }
                }

                // The AVI timed series receives the display bitmap bytes through an event,
                // separately from the recording dialog.
                if (window.isSavingAVITimedSeries)
                {
                    window.RequestAddImageToAviTimedSeriesEvent?.Invoke(GetBmpData(sharedData.displayBitmap));
                }
            }
            finally
            {
                camera.Memory.Unlock(memoryId);
            }
        }

        /// <summary>
        /// Shows the last saved path in the status bar. It also warns in red when annotations exist
        /// but warnAboutAnnotations says the saved file lacks them.
        /// </summary>
        private void AnnounceSaveInformation(string saveNotificationHeader, string finalSavePath, bool warnAboutAnnotations)
        {
            Action announce = () =>
            {
                tsslLastSavedPath.Text = saveNotificationHeader + finalSavePath;
                tsslLastSavedPath.BackColor = Color.Lime;
                // A TIFF written from the raw data carries no annotations.
                tsslAnnotationNotification.Text = warnAboutAnnotations && annotationObjects.Count > 0 ? "Annotations not included" : string.Empty;
                tsslAnnotationNotification.ForeColor = Color.Red;
                // Stop and then Start restarts the flash timer's full interval, so each new save
                // begins a fresh notification period.
                m_timerSaveNotificationFlash.Stop();
                m_timerSaveNotificationFlash.Start();
            };

            // When called from a worker thread, the update is queued to the UI thread and this
            // method returns at once without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(announce);
                return;
            }

            announce();
        }

        /// <summary>
        /// Holds the shared-data lock because the LUTs and display bitmap are also written by the
        /// frame path. The last frame is redrawn with its stored dimensions, so the new range shows
        /// without waiting for another frame.
        /// </summary>
        private void SetManualContrastRange(double minimumIntensity, double maximumIntensity)
        {
            lock (LockableSharedData)
            {
                displayMinimumIntensity = minimumIntensity;
                displayMaximumIntensity = maximumIntensity;
                UpdateBitmapLUTS((uint) (colorMode == Defines.ColorMode.Mono12 ? relevantBits : 8));
                UpdateDisplayBitmap_caller_must_lock_shared_data(LockableSharedData, imageWidth_volatile, imageHeight_volatile,
                    imageStride_volatile, colorMode);
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The lock keeps the frame path from replacing or disposing the bitmap while the
                // clipboard copies it. Any failure is reported instead of thrown.
                lock (LockableSharedData)
                {
                    if (LockableSharedData.displayBitmap != null)
                    {
                        Clipboard.SetImage(LockableSharedData.displayBitmap);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Paints overlays onto the display in order: annotations, then click-counter points, then
        /// the ROI being dragged.
        /// </summary>
        private void DoDrawing(Graphics graphics)
        {
            // Annotations are skipped when the display image already contains them. The flag is
            // cleared on every call, so a skip applies to one paint only.
            if (!displayImageIsAnnotatedAlready)
                foreach (AnnotationObject o in annotationObjects)
                    o.DrawIt(graphics);

            displayImageIsAnnotatedAlready = false;

            if (clickCounterDialog.IsActive)
                foreach (Point i in clickPts)
                {
                    // Each click point is a 15×15 red disc centred on it. A point at (100, 40)
                    // fills the box (93, 33, 15, 15).
                    graphics.FillEllipse(Brushes.Red, new Rectangle(i.X - 7, i.Y - 7, 15, 15));
                }

            if (IsDraggingROI)
            {
                graphics.DrawRectangle(yellowPenWidth3, roiRectangleF.X, roiRectangleF.Y, roiRectangleF.Width,
                    roiRectangleF.Height);
            }
        }

        /// <summary>
        /// The ellipse's bounding square has side 2·Radius around Center. For Center (100, 50) and
        /// Radius 10, the box is (90, 40, 20, 20).
        /// </summary>
        private void DrawRetCircle(Graphics g, Pen RetPen, PointF Center, float Radius)
        {
            g.DrawEllipse(RetPen, Center.X - Radius, Center.Y - Radius, 2 * Radius, 2 * Radius);
        }

        /// <summary>
        /// Enables or disables the UI related to manually changing image type.
        /// </summary>
        internal void EnableImageTypeSettings(bool enabled)
        {
            idsSettingsDialog?.EnableImageTypeSettings(enabled);
        }

        /// <summary>
        /// Fallback frame path for modes other than BGR8Packed, Mono8 and Mono12, called under the
        /// shared-data lock. A conversion failure is reported to the user, not thrown, so the
        /// caller still unlocks the camera buffer.
        /// </summary>
        private unsafe void ExtractRawDataAndImage__shared_data_locked(
            IDSLiveWindowLockableSharedData lockableSharedData, int s32MemID, int imageHeight, int imageWidth,
            int imageStride, uc480.Defines.ColorMode colorModeForCurrentImage)
        {
            // Get the raw image data and store it in the shared lockableSharedData.
            IntPtr intPtr;
            Status status = lockableSharedData.camera.Memory.ToIntPtr(s32MemID, out intPtr); //Pointer to the image.

            if (status != Status.Success)
            {
                throw new GeneralException(
                    "Error related to camera memory pointer: " + IDSReturnCodes.GetPublicMessage(status),
                    IDSReturnCodes.GetPrivateMessage(status));
            }

            // This size is height × stride, with the stride in bytes. The channel count and data
            // format are set only when the array is reallocated: Mono12 gives 1 channel and
            // Monochrome, and anything else gives 3 channels and Rgb24.
            if (null == lockableSharedData.rawData || lockableSharedData.rawData.Length !=
                imageHeight * imageStride)
            {
                lockableSharedData.rawData = new ushort[imageHeight * imageStride];
                lockableSharedData.NumberOfColorChannelsForCurrentImage =
                    (uint) (colorModeForCurrentImage == Defines.ColorMode.Mono12 ? 1 : 3);
                // Default to RGB24, in case we somehow get a color mode that we don't support.
                lockableSharedData.ImageDataFormatForCurrentImage = colorModeForCurrentImage == Defines.ColorMode.Mono12
                        ? ImageDataFormat.Monochrome
                        : ImageDataFormat.Rgb24;
            }

            // Unlike the main path, the previous bitmap is not disposed here before the new one
            // replaces it.
            if ((null == lockableSharedData.displayBitmap)
                || (lockableSharedData.displayBitmap.Width != imageWidth)
                || (lockableSharedData.displayBitmap.Height != imageHeight))
            {
                lockableSharedData.displayBitmap = new Bitmap(imageWidth, imageHeight, PixelFormat.Format24bppRgb);
            }

            // Build the displayBitmap.
            BitmapData bmpData = null;
            try
            {
                byte* bmpDataPtr = null;
                // The display bitmap is locked unless a recording is running with the view
                // disabled. The same condition guards the unlock at the end of the try block, so
                // the lock and the unlock always pair.
                if ((idsSaveMovieDialog == null || idsSaveMovieDialog.RecordingStatus == false)
                    || (saveConfigurationWindow.ISVIEWDISABLED == false))
                {
                    bmpData = lockableSharedData.displayBitmap.LockBits(new Rectangle(0, 0, imageWidth, imageHeight),
                        ImageLockMode.WriteOnly, lockableSharedData.displayBitmap.PixelFormat);

                    Verify.IsNotNull(bmpData, nameof(bmpData));

                    bmpDataPtr = (byte*) bmpData.Scan0;
                }

                // Update the LUTs that are used to apply pseudocolor and stretch/shrink contrast during the image format conversion to RGB 24bpp.
                UpdateBitmapLUTS((uint) (colorMode == Defines.ColorMode.Mono12 ? relevantBits : 8));

                // We want to avoid this scenario: For a color camera: 0 - 0 - 0 - 0 - 255, instead we want the scenario: 0 - 51 - 102 - 153 - 255,
                // which is what we normally expect, and makes pseudocolor more viable (otherwise we will be limited to 1/5 of the LUT range).
                uint bitDepthForLutPurposes = colorMode == Defines.ColorMode.Mono12 ? (uint) relevantBits : 8;

                // SensorRaw8 is demosaicked, Mono12 is converted directly, and any other mode
                // fills the bitmap with the invalid-image pattern.
                switch (colorModeForCurrentImage)
                {
                    case Defines.ColorMode.SensorRaw8:

                        {
                            // The kernel stays null when BayerMode matches none of the three Bayer
                            // modes. In that case BayerMode != 0 is the only other signal the
                            // demosaic call gets.
                            IKernel8x8 currentKernel = null;
                            switch ((Filter.ExternalOperationMode) BMPDemosaick.BayerMode)
                            {
                                case Filter.ExternalOperationMode.Mode3x3BasedBayer:
                                    currentKernel = new Kernel3x3();
                                    break;
                                case Filter.ExternalOperationMode.Mode5x5BasedBayer:
                                    currentKernel = new Kernel5x5();
                                    break;
                                case Filter.ExternalOperationMode.Mode7x7BasedBayer:
                                    currentKernel = new Kernel7x7();
                                    break;
                            }

                            // use the demosaic approach.
                            lockableSharedData.displayBitmap.demosaicAndApplyGainsPseudocolorAndStretchShrinkContrast(
                                bmpDataPtr, intPtr.ToPointer(), (uint) imageWidth, (uint) imageHeight,
                                (uint) imageStride, rootDegreesForContrastMethod, bitDepthForLutPurposes,
                                pseudocolorMethod, (BMPDemosaick.BayerMode != 0), (float) BMPDemosaick.GainRed,
                                (float) BMPDemosaick.GainGreen, (float) BMPDemosaick.GainBlue,
                                (float) BMPDemosaick.GainCenterPixel, BMPDemosaick.isCustom, currentKernel);
                            // use demosaic approach (3 x 3 bayer, 5x5 bayer or 7x7 bayer)
                        }

                        break;
                    // Mono12 gets contrast stretching and pseudocolour through the LUT built for
                    // relevantBits.
                    case Defines.ColorMode.Mono12:
                        // Process the data manually.
                        lockableSharedData.displayBitmap.Convert12bppDataToApplyManuallySetGainsPseudocolorAndStretchShrinkContrast(
                            bmpDataPtr, intPtr.ToPointer(), (uint) imageWidth, (uint) imageHeight, (uint) imageStride,
                            rootDegreesForContrastMethod, bitDepthForLutPurposes, pseudocolorMethod);
                        break;
                    default:
                        // Unsupported format... we should not be getting any other mode from the camera, but just in case.
                        lockableSharedData.displayBitmap.SetToInvalid(bmpDataPtr, (uint) imageWidth, (uint) imageHeight,
                            (uint) imageStride);
                        break;
                }

                // bmpData is set to null after a normal unlock, so the catch block below cannot
                // unlock it a second time.
                if ((idsSaveMovieDialog == null || idsSaveMovieDialog.RecordingStatus == false)
                    || (saveConfigurationWindow.ISVIEWDISABLED == false))
                {
                    lockableSharedData.displayBitmap.UnlockBits(bmpData);
                    bmpData = null;
                }
            }
            catch (Exception generalException)
            {
                // If the conversion throws while the bitmap is still locked, it is unlocked here
                // before the error is reported.
                if (null != bmpData)
                    lockableSharedData.displayBitmap.UnlockBits(bmpData);

                MessageReporter.ReportMessage("Unable to convert image to a bitmap.", generalException.Message,
                    MessageTypeHint.whatHappenedToAndNextSteps);
            }
        }

        /// <summary>
        /// Returns pathWithoutExtension with "_N" and the extension appended, where N is one more
        /// than the largest numeric suffix already in that folder. For "dir/shot" and ".tif",
        /// existing files shot_0.tif and shot_3.tif give "dir/shot_4.tif", and an empty folder
        /// gives "dir/shot_0.tif".
        /// </summary>
        string GenerateFinalSavePath(string pathWithoutExtension, string fileExtension)
        {
            // generate unused save path
            string unusedSavePath = pathWithoutExtension + '_' + '0' + fileExtension;

            string GenerateUnusedSavePath()
            {
                // The "_0" added above means the file name always contains an underscore. The
                // prefix therefore ends at the last underscore, for example "shot_".
                string fileNamePrefix = Path.GetFileNameWithoutExtension(unusedSavePath);

                int underscoreOnUnusedPath = fileNamePrefix.LastIndexOf('_');

                if (underscoreOnUnusedPath >= 0)
                {
                    fileNamePrefix = fileNamePrefix.Substring(0, underscoreOnUnusedPath + 1);
                }

                long largestInt = -1;

                string directoryName = Path.GetDirectoryName(unusedSavePath);

                // Verify rejects a null directory, which is what GetDirectoryName returns for a
                // root path. Directory.GetFiles throws if the folder does not exist.
                Verify.IsNotNull(directoryName, nameof(directoryName));

                foreach (string testedPath in Directory.GetFiles(directoryName))
                {
                    string fileName = Path.GetFileNameWithoutExtension(testedPath);

                    // A name counts only if it starts with the prefix. The extension is not
                    // checked, so shot_7.png also raises the next number to 8.
                    if (fileName.IndexOf(fileNamePrefix) == 0)
                    {
                        int underscoreOnTestedPath = fileName.LastIndexOf('_');

                        if (underscoreOnTestedPath >= 0)
                        {
                            string testedPathNumber = fileName.Substring(underscoreOnTestedPath + 1);

                            // Only an all-numeric suffix counts, so "shot_final" is ignored. The
                            // largest value is kept as a long.
                            if (IsNumeric(testedPathNumber))
                            {
                                long.TryParse(testedPathNumber, out long testedPathNumberInt);
                                largestInt = largestInt < testedPathNumberInt ? testedPathNumberInt : largestInt;
                            }
                        }
                        else
                        {
                            largestInt = 0;
                            fileNamePrefix += "_";
                        }
                    }
                    else
                    {
                        if (largestInt < 0)
                            largestInt = -1;
                    }
                }

                // The -1 starting value means that with no matches, the pre-increment yields 0.
                return pathWithoutExtension + '_' + (++largestInt) + fileExtension;
            }


            return GenerateUnusedSavePath();
        }

        /// <summary>
        /// Copies a 24bpp bitmap into a tightly packed BGRA byte array with alpha set to 255,
        /// dropping any row padding. For example, a 3×2 bitmap gives 24 bytes. Each pixel is read
        /// as 3 bytes, which matches the Format24bppRgb display bitmap.
        /// </summary>
        private static unsafe byte[] GetBmpData(Bitmap BMP)
        {
            int height = BMP.Height;
            int width = BMP.Width;
            byte[] buffer = new byte[height * width * 4];
            BitmapData bmpData = BMP.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, BMP.PixelFormat);
            byte* BmpPtr = (byte*) bmpData.Scan0;

            int bufPtr = 0;
            for (int row = 0; row < height; row++)
            {
                // The source row start uses the bitmap's own stride, which can include padding.
                // The output array advances by exactly 4 bytes per pixel.
                int BmpOffset = row * bmpData.Stride;
                for (int column = 0; column < width; column++)
                {
                    int pixelOffset = BmpOffset + column * 3;

                    buffer[bufPtr++] = *(BmpPtr + pixelOffset); //blue
                    buffer[bufPtr++] = *(BmpPtr + pixelOffset + 1); //green
                    buffer[bufPtr++] = *(BmpPtr + pixelOffset + 2); //red
                    buffer[bufPtr++] = 255;
                }
            }

            BMP.UnlockBits(bmpData);
            return buffer;
        }


        /// <summary>
        /// Gets the host trigger parameters.
        /// </summary>
        /// <param name="TimeoutMS">The timeout in ms.</param>
        /// <param name="TrigMode">The trigger mode.</param>
        public void GetHostTriggerParameters(out int TimeoutMS, out TriggerMode TrigMode)
        {
            TimeoutMS = triggerTimeOutMS;
            TrigMode = trigMode;
        }

        /// <summary>
        /// Returns the size of the last frame the frame path stored, read without taking the
        /// shared-data lock.
        /// </summary>
        public void GetImageDimensions(out int imageWidth, out int imageHeight)
        {
            imageWidth = imageWidth_volatile;
            imageHeight = imageHeight_volatile;
        }

        /// <summary>
        /// Gets the popup's recommended starting position.
        /// </summary>
        /// <param name="formDialog">The form or window to be launched.  It does not need to be launched before this method is called.</param>
        /// <returns></returns>
        private Point GetPopupStartPosition(Form formDialog)
        {
            // Places a popup just under the toolbar, with its right edge 5 px inside this window's
            // client area. For a window whose Right is 1000, Width is 800 and client width is 784,
            // the border is 8, so a 300 px dialog gets X = 1000 − 8 − 300 − 5 = 687.
            Point startPos = new Point();
            Rectangle r = this.RectangleToScreen(this.ClientRectangle);
            int titleHeight = r.Top - this.Top;
            int borderWidth = ((this.Width) - (r.Width)) / 2;

            startPos.X = (this.Right) - borderWidth - formDialog.Width - 5;
            startPos.Y = (this.Top) + titleHeight + (tsMain.Location.Y) + tsMain.Height + 5;
            return startPos;
        }

        /// <summary>
        /// Each of these cache handlers stores one recording or timed-series setting so that later
        /// save operations can read it.
        /// </summary>
        private void HandleCacheRecordingImageQualityEvent(uint imageQualityPercentage)
        {
            recordingImageQualityPercentage = imageQualityPercentage;
        }

        private void HandleCacheRecordingMaxFrameCountEvent(uint recordingFrameCount)
        {
            recordingMaxFrameCount = recordingFrameCount;
        }

        private void HandleCacheRecordingMaxMegabytesEvent(decimal maxMegaBytes)
        {
            recordingMaxMegabytes = maxMegaBytes;
        }

        private void HandleCacheTimedSeriesFrameCountEvent(uint timedSeriesFrameCountParam)
        {
            timedSeriesFrameCount = timedSeriesFrameCountParam;
        }

        private void HandleCacheTimedSeriesTimeDelayEvent(uint timedSeriesTimeDelayParam)
        {
            timedSeriesTimeDelay = timedSeriesTimeDelayParam;
        }

        /// <summary>
        /// BeginInvoke lets whoever raised the event continue without waiting; it needs the window
        /// handle to exist. The LUTs are rebuilt on the UI thread under the shared-data lock.
        /// </summary>
        private void HandleImageBitDepthChanged(uint newBitDepth)
        {
            // We use BeginInvoke here instead of Invoke because we want the invocation of this event handler to return immediately and not wait.
            BeginInvoke((Action) (() =>
            {
                lock (LockableSharedData)
                {
                    // Update rootDegreesForContrastMethod and pseudoColoring LUTs asynchronously.
                    UpdateBitmapLUTS(newBitDepth);
                }
            }));
        }

        private void HandleImageCompressionMethodChangedEvent(IMAGE_COMPRESSION_ALG compressionAlg)
        {
            tiffCompressionAlg = compressionAlg;
        }

        /// <summary>
        /// Whether the call is direct or queued, the work is the same: apply the new range, then
        /// invalidate so the picture box repaints.
        /// </summary>
        private void DisplaySettings_IntensityRangeChanged(DisplaySettings sender, double minimumIntensity,
            double maximumIntensity)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action) (() =>
                {
                    SetManualContrastRange(minimumIntensity, maximumIntensity);
                    pbDisplay.Invalidate();
                }));
            }
            else
            {
                SetManualContrastRange(minimumIntensity, maximumIntensity);
                pbDisplay.Invalidate();
            }
        }


        /// <summary>
        /// StretchContrast is queued to the UI thread, so this handler returns before the range is
        /// recalculated.
        /// </summary>
        private void DisplaySettings_AutoscaleResetRangeRequested(DisplaySettings sender)
        {
            BeginInvoke((Action) StretchContrast);
        }

        /// <summary>
        /// The work is queued and checks IsDisposed first, because the window can close between the
        /// request and its execution.
        /// </summary>
        private void ChangePseudoColoring(PseudocolorMethod pseudocolorMethodParam)
        {
            BeginInvoke((Action) (() =>
            {
                if (IsDisposed)
                    return;

                try
                {
                    lock (LockableSharedData)
                    {
                        // With no frame captured yet, the current method is copied into
                        // oldPseudocolorMethod and the new one is stored. There is nothing to
                        // redraw, so the method returns.
                        if (null == LockableSharedData.rawData)
                        {
                            // User changed pseudocoloring without being live... but it could also be because the other option is "none" at starup, and the user wants to change it to a normal pseudocolor method such as inferno before going live.
                            oldPseudocolorMethod.isUsingPseudocolor = pseudocolorMethod.isUsingPseudocolor;
                            oldPseudocolorMethod.lutName = pseudocolorMethod.lutName;
                            oldPseudocolorMethod.lut = pseudocolorMethod.lut;
                            pseudocolorMethod = pseudocolorMethodParam;
                            return;
                        }

                        // With a frame available, the new method is stored, the LUTs are rebuilt,
                        // and the last frame is redrawn so the colour change shows at once.
                        pseudocolorMethod = pseudocolorMethodParam;

                        // Update the LUTs asynchronously.
                        UpdateBitmapLUTS((uint) (colorMode == Defines.ColorMode.Mono12 ? relevantBits : 8));

                        UpdateDisplayBitmap_caller_must_lock_shared_data(LockableSharedData, imageWidth_volatile,
                            imageHeight_volatile, imageStride_volatile, colorMode);
                        pbDisplay.Invalidate();
                    }
                }
                catch (Exception generalException)
                {
                    MessageReporter.ReportMessage("Unable to convert image to a bitmap.", generalException.Message,
                        MessageTypeHint.actualError);
                }
            }));
        }

        private void HandleRequestChangePseudoColoring(DisplaySettings sender, PseudocolorMethod pseudocolorMethodParam)
        {
            ChangePseudoColoring(pseudocolorMethodParam);
        }

        private void HandleRequestLaunchSaveConfigurationToolEvent()
        {
            // The quick-save setup window shows or hides on each request; it is not created or
            // closed here.
            saveConfigurationWindow.Visible = !saveConfigurationWindow.Visible;
        }

        /// <summary>
        /// Checks whether the camera is live before a recording starts. The toolbar's continuous
        /// button is checked first, and the camera is asked only when that button is off.
        /// </summary>
        private void HandleRequestStartLiveCaptureEvent()
        {
            bool isLive = tsbContinuousTrigger.Checked;

            if (false == isLive)
            {
                Status status = LockableSharedData.camera.Acquisition.HasStarted(out isLive);
                if (status != Status.Success)
                {
                    // A failed acquisition query throws, so the user is never asked about live
                    // mode on an unknown state.
                    throw new GeneralException("Error querying whether acquisition is started: " +
                                               IDSReturnCodes.GetPublicMessage(status),
                        IDSReturnCodes.GetPrivateMessage(status));
                }
            }

            if (false == isLive)
            {
                // If the user answers No, the camera stays stopped so snapshots or external
                // triggers can feed the recording.
                if (MessageBox.Show(this,
                        "Do you want to start the recording in live mode?\n\nIf you answer \"No,\" you can record snapshots or use external triggers.",
                        "Ready to Record", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    SetVideoModeEnabled(true);
                }
            }
        }

        private void HandleSaveBitDepthChangedEvent(short saveBitDepth, short relevantBitsParam)
        {
            // The stored depth is passed to every TIFF recording frame in
            // AccessImageMemory__shared_data_locked.
            tiffRecordingBitDepth = saveBitDepth;
        }

        private void HandleImageSavePathPreviewChangedEvent(string previewSavePath)
        {
            imageSavePathPreview = previewSavePath;
            // The snapshot extension decides the compression event here. Because the movie handler
            // raises the same event from the recording extension, tiffCompressionAlg follows
            // whichever path changed last.
            ImageCompressionMethodChangedEvent?.Invoke(saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains("LZW")
                ? IMAGE_COMPRESSION_ALG.LZW
                : IMAGE_COMPRESSION_ALG.NONE);
        }

        private void HandleMovieSeriesSavePathPreviewChangedEvent(string previewSavePath)
        {
            movieAndTimedSeriesSavePathPreview = previewSavePath;
            ImageCompressionMethodChangedEvent?.Invoke(saveConfigurationWindow.RECORDINGFILEEXTENSION
                .Contains("LZW")
                ? IMAGE_COMPRESSION_ALG.LZW
                : IMAGE_COMPRESSION_ALG.NONE);
        }

        /// <summary>
        /// Tears down the whole window under the shared-data lock, so no frame conversion can run
        /// on half-released state. Any error is reported, and the finally block always logs the
        /// closing message.
        /// </summary>
        private void IDSLiveWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                lock (LockableSharedData)
                {
                    // The refresh timer is stopped and unhooked first, so no repaint tick touches
                    // the objects released below.
                    if (null != refreshTimer)
                    {
                        refreshTimer.Stop();
                        invalidationRequested = false;

                        refreshTimer.Tick -= RefreshTimerOnTick;

                        refreshTimer = null;
                    }

                    // Camera parameters are saved here, while the camera object is still set; it
                    // is cleared further down.
                    LockableSharedData.camera.Parameter.Save();

                    if (null != displaySettings)
                    {
                        displaySettings.Close();
                        displaySettings.Dispose();
                        displaySettings = null;
                    }

                    if (null != idsSettingsDialog)
                    {
                        idsSettingsDialog.Close();
                        idsSettingsDialog.Dispose();
                        idsSettingsDialog = null;
                    }

                    if (null != thorCamHistogram)
                    {
                        thorCamHistogram.Close();
                        thorCamHistogram.Dispose();
                        thorCamHistogram = null;
                    }

                    if (null != lineProfileWindowHorizontal)
                    {
                        // The line profile and pixel peek fields are cleared before Close, so any
                        // handler that runs while they close already sees null.
                        LineProfileWindow tmpLineProfileWindowHorizontal = lineProfileWindowHorizontal;
                        lineProfileWindowHorizontal = null;

                        tmpLineProfileWindowHorizontal.Close();
                        tmpLineProfileWindowHorizontal.Dispose();
                    }

                    if (null != lineProfileWindowVertical)
                    {
                        LineProfileWindow tmpLineProfileWindowVertical = lineProfileWindowVertical;
                        lineProfileWindowVertical = null;

                        tmpLineProfileWindowVertical.Close();
                        tmpLineProfileWindowVertical.Dispose();
                    }

                    if (null != pixelPeekDialog)
                    {
                        PixelPeekDialog tmpPixelPeekDialog = pixelPeekDialog;
                        pixelPeekDialog = null;

                        tmpPixelPeekDialog.Close();
                        tmpPixelPeekDialog.Dispose();
                    }

                    // A running recording or timed series is stopped while this window can still
                    // take their calls.
                    idsSaveMovieDialog?.Close();
                    idsTimedSeries?.Close();
                    // Closing the quick-save setup writes it to its settings file.
                    saveConfigurationWindow?.Close();

                    // The camera is stopped before the bitmaps are disposed, so no later frame
                    // writes into a released bitmap.
                    StopCameraWithWait();

                    reusableBitmapsDisplay?.Dispose();
                    reusableBitmapsDisplay = null;
                    if (null != LockableSharedData.displayBitmap)
                    {
                        Bitmap tmp = LockableSharedData.displayBitmap;
                        LockableSharedData.displayBitmap = null;
                        tmp.Dispose();
                    }

                    if (null != LockableSharedData.bufferBMP)
                    {
                        Bitmap tmp = LockableSharedData.bufferBMP;
                        LockableSharedData.bufferBMP = null;
                        tmp.Dispose();
                    }

                    // The close is never cancelled here, even if a recording dialog was open.
                    e.Cancel = false;
                    // Frames queued before the camera stopped find the window exiting.
                    LockableSharedData.IsExiting = true;
                    LockableSharedData.camera = null;
                    LockableSharedData.HistogramData = null;
                    LockableSharedData.rawData = null;

                    // The cursor is reset to the default before the custom cursors it may be using
                    // are disposed.
                    if (null != pbDisplay)
                    {
                        pbDisplay.Cursor = Cursors.Default;
                    }

                    if (panCursor != null)
                    {
                        panCursor.Dispose();
                        panCursor = null;
                    }

                    if (annotateCursor != null)
                    {
                        annotateCursor.Dispose();
                        annotateCursor = null;
                    }

                    if (null != yellowPenWidth3)
                    {
                        yellowPenWidth3.Dispose();
                        yellowPenWidth3 = null;
                    }

                    if (null != timerFPS)
                    {
                        timerFPS.Stop();
                        invalidationRequested = false;

                        timerFPS.Tick -= timerFPS_Tick;

                        timerFPS = null;
                    }

                    // camHandle and cameraName are reset last, after the camera and all bitmaps
                    // have been released.
                    camHandle = -1;
                    cameraName = null;
                }
            }
            catch (Exception generalException)
            {
                MessageReporter.ReportMessage(generalException.Message, generalException.ToString(),
                    MessageTypeHint.actualError);
            }
            finally
            {
                MessageReporter.ReportMessage("IDSLiveWindow closing.", null,
                    MessageTypeHint.whatHappenedToAndNextSteps);
            }
        }

        private void IDSLiveWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Key presses go to the plugins. A plugin exception is reported instead of
                // escaping the form's event.
                PluginEvents.Host_KeyDown(this, e);
            }
            catch (Exception generalException)
            {
                MessageReporter.ReportMessage(generalException.Message, generalException.ToString(),
                    MessageTypeHint.actualError);
            }
        }

        private void IDSLiveWindow_Load(object sender, EventArgs e)
        {
            try
            {
                SelectPanCursor();
                // Cursor(Type, string) loads "pen-pro.cur" as an embedded resource scoped to this
                // type's namespace. If it is missing, the error is reported, and the window still
                // opens.
                annotateCursor = new Cursor(GetType(), "pen-pro.cur");
                UpdateCursor();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage("Error launching the DCx camera window: " + exception.Message,
                    exception.ToString(), MessageTypeHint.actualError);
            }
        }

        /// <summary>
        /// A user close only hides the settings dialog, so it keeps its state and can be shown
        /// again. Any other close reason, such as the application exiting, lets the close go ahead.
        /// The toolbar button is re-enabled either way.
        /// </summary>
        private void idsSettingsDialog_Closing(object sender, FormClosingEventArgs e)
        {
            tsbSettings.Enabled = true;
            idsSettingsDialog.Hide();
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
        }
    }
}
