/*
 * Saves single snapshots, switches single-frame snapshot mode on and off, and prepares TIFF or AVI
 * recordings for the live window, along with small helpers for cursors, status-bar widths,
 * dropped-frame counters and image metadata. A snapshot save starts in RequestSingleImageSave,
 * which picks a path from a dialog, the quick-save settings or a plugin, then writes either raw
 * frame data through the TIFF writer or an annotated bitmap through System.Drawing. Recording
 * starts in StartRecording or SetTimedSeriesRecordingInformation, which check write access and
 * disk space before StartRecordingViaMultipageTiff or StartRecordingAvi arm the camera. Most
 * camera and frame state lives in liveWindowLockableSharedData and is read or changed under its
 * lock.
 */
namespace Thorlabs.TELDEVIA.SolneNo
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using Thorlabs.TELDEVIA.Core;
    using Thorlabs.TELDEVIA.CoreInterfaces;
    using Thorlabs.TELDEVIA.ThorCamInterfaces;
    using Thorlabs.TELDEVIA.TLCameraInterfaces;

    /// <summary>
    ///     Displays the video from the camera along with camera controls.
    /// </summary>
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {

        #region Private Methods

        /// <summary>
        ///     Helper method that wraps saving of a single image.  Usually, this will be called from the main "Save Image" button
        ///     but you could also call it when you want to save an image.
        /// </summary>
        private void RequestSingleImageSave(string savePathFromPlugin)
        {
            // Returns the image codec with the given mime type
            ImageCodecInfo GetEncoderInfo(string mimeType)
            {
                // Get image codecs for all image formats
                ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

                // Linear search over the installed encoders; the first one whose MIME type matches
                // exactly wins.
                foreach (ImageCodecInfo codec in codecs)
                {
                    if (codec.MimeType == mimeType)
                    {
                        return codec;
                    }
                }
                // Null means no installed encoder has this MIME type; the TIFF branch below passes
                // the result straight to Bitmap.Save.
                return null;
            }
            // Generic save location for bitmap data (e.g. PNG, Tiff, Jpeg)
            // filePath: full path to save file to
            // imgFormat: image format to use
            void SaveAnnotatedImage(string filePath, ImageFormat imgFormat, IMAGE_COMPRESSION_ALG compressionAlg)
            {
                // Any exception while building or writing the bitmap is reported, and the target
                // file is removed so no partial image is left on disk.
                try
                {
                    // The bitmap is taken from the reusableBitmapsAnnotated pool and handed back
                    // to it once it has been written.
                    Bitmap annotatedBitmap = GetAnnotatedBitmap();
                    // Only TIFF needs explicit encoder parameters, because the caller can choose
                    // LZW or no compression; every other format uses the encoder's defaults.
                    if (Equals(imgFormat, ImageFormat.Tiff))
                    {
                        // Any algorithm other than LZW is written uncompressed.
                        EncoderValue compVal = compressionAlg == IMAGE_COMPRESSION_ALG.LZW ? EncoderValue.CompressionLZW : EncoderValue.CompressionNone;

                        ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/tiff");

                        // Create an EncoderParameters object.
                        // An EncoderParameters object has an array of EncoderParameter objects. In this case, there is only one EncoderParameter object in the array.
                        EncoderParameter myEncoderParameter = new EncoderParameter(Encoder.Compression, (long)compVal);
                        // The count passed here must match the one parameter placed in slot 0
                        // below.
                        EncoderParameters myEncoderParameters = new EncoderParameters(1);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        annotatedBitmap.Save(filePath, myImageCodecInfo, myEncoderParameters);
                    }
                    else
                    {
                        annotatedBitmap.Save(filePath, imgFormat);
                    }
                    reusableBitmapsAnnotated.ReleaseBitmap(annotatedBitmap);
                }
                catch (Exception exception)
                {
                    MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.ERROR);
                    // The Cleaner deletes whatever file the failed save may have created, and only
                    // if one exists.
                    using (Cleaner cleaner = new Cleaner())
                    {
                        cleaner.AddMessage("Error writing to disk.");
                        cleaner.Clean(() =>
                        {
                            if (File.Exists(filePath))
                            {
                                File.Delete(filePath);
                            }
                        });
                    }

                }
            }
            // Save the current frame information to a file.  In cases where we're using
            // TIFF images this will change how the image is saved.
            // savePath: the absolute filepath to save to
            // compressionMethod: compression algorithm to use
            // bitDepth: bit depth to save the image with
            // saveAnnotations: the flag evaluating if the annotations should be saved
            // allowOverwrite: the flag indicating if overwrites are allowed
            void SaveSingleImage(string savePath,
                                        IMAGE_COMPRESSION_ALG compressionMethod, short bitDepth, bool saveAnnotations, bool allowOverwrite)
            {
                // Set only on the raw TIFF-writer path; AnnounceSaveInformation uses it to tell
                // raw TIFF saves apart from bitmap saves.
                bool isTiff = false;
                // The extension keeps its leading dot, so the later checks look for ".tif", ".png"
                // and so on. Because they use Contains, ".tiff" also counts as TIFF and ".jpeg" as
                // JPEG.
                string fileExtension = Path.GetExtension(savePath);
                Verify.IsNotNull(fileExtension, "fileExtension");
                string pathWithoutExtension = Path.GetDirectoryName(savePath);
                Verify.IsNotNull(pathWithoutExtension, "pathWithoutExtension");
                // With overwrite allowed the chosen path is used as is. Otherwise
                // GenerateFinalSavePath gets the folder plus the bare file name, for example
                // "D:\img\shot" and ".png", and returns the path that will actually be written.
                string finalSavePath = allowOverwrite ? savePath : GenerateFinalSavePath(Path.Combine(pathWithoutExtension, Path.GetFileNameWithoutExtension(savePath)), fileExtension);

                // Set by a failed raw TIFF write or an unsupported extension; either one
                // suppresses the "Last Image Saved" announcement.
                bool isSaveFailed = false;

                // Raw pixel data goes through the TIFF writer only when all four hold: a TIFF
                // extension, more than 8 bits, no annotations, and no compression. A dialog save
                // with filter 1 and a ".tif" name meets them (16 bits, no annotations, NONE).
                // Filter 3 does not, because it asks for LZW and 8 bits, so it takes the bitmap
                // path.
                if (fileExtension.Contains(".tif") && bitDepth > 8 && (!saveAnnotations) && (compressionMethod == IMAGE_COMPRESSION_ALG.NONE))
                {
                    ImageWritingCameraParameters imageWritingCameraParameters;
                    // The camera parameters are read under the shared lock and also cached in the
                    // shared data, so the write below uses one consistent snapshot of them.
                    lock (liveWindowLockableSharedData)
                    {
                        // Captures the current camera settings together with the configured bit
                        // depth.
                        imageWritingCameraParameters = ThorCamUtilities.GetCurrentImageWritingCameraParameters(liveWindowLockableSharedData.TLCamera, liveWindowLockableSharedData.BitDepth);
                        liveWindowLockableSharedData.CachedImageWritingCameraParameters = imageWritingCameraParameters;
                    }

                    string writeSingleImageErrorMsg = null, writeSingleImageExceptionToString = null;

                    // Lock order here is the TIFF writer first and the shared data second. The
                    // parameters were already fetched in a separate, earlier lock, so the nested
                    // shared-data lock is held only while the configuration is built.
                    lock (tiffImageWriter_lockable)
                    {
                        ImageWriteConfiguration imageWriteConfiguration;
                        lock (liveWindowLockableSharedData)
                        {
                            // ImageInfo_orNull was checked for null at the start of
                            // RequestSingleImageSave; this re-reads it under the lock.
                            imageWriteConfiguration = PrepareTiffImageWriteConfiguration(finalSavePath, liveWindowLockableSharedData.ImageInfo_orNull, compressionMethod, bitDepth,
                                imageWritingCameraParameters);
                        }
                        try
                        {
                            // The writer reports its own progress and problems through
                            // MessageReporter; any exception it throws is caught below.
                            tiffImageWriter_lockable.WriteSingleImage(imageWriteConfiguration, MessageReporter);
                        }
                        catch (Exception x)
                        {
                            // Only the messages are built here; reporting waits until the locks
                            // are released.
                            writeSingleImageErrorMsg = "WriteSingleImage error: Could not save snapshot as single-page tiff file '" + finalSavePath + "': " + x.Message;
                            writeSingleImageExceptionToString = string.Format("TELDEVIALiveWindow.tsbSaveImage_Click - Check the log notifications from our tiff writing library.\n{0}", x);
                            // A failed write suppresses the "Last Image Saved" announcement at the
                            // end, and the failure is reported below, outside the locks.
                            isSaveFailed = true;
                        }
                    }

                    //Report error messages outside of all locks to minimize chance of nested locks leading to deadlocks
                    if (!string.IsNullOrEmpty(writeSingleImageErrorMsg))
                    {
                        // A failure is reported as a warning, and plugins are told that the save
                        // was cancelled.
                        MessageReporter.ReportMessage(writeSingleImageErrorMsg, writeSingleImageExceptionToString, MessageTypeHint.WARNING);
                        PluginEvents.Host_SingleImageSaveCancelled(this);
                    }
                    // Set even when the write failed, but the announcement at the end is skipped
                    // in that case.
                    isTiff = true;
                }
                else
                {
                    // The whole bitmap save, including encoding and the disk write, runs while the
                    // shared lock is held, so frame updates that need this lock wait for the save
                    // to finish.
                    lock (liveWindowLockableSharedData)
                    {
                        if (fileExtension.Contains(".tif"))
                        {
                            // The TIFF branch here covers the cases the raw writer rejects, such
                            // as 8-bit, annotated or LZW snapshots.
                            SaveAnnotatedImage(finalSavePath, ImageFormat.Tiff, compressionMethod);
                        }
                        else if (fileExtension.Contains(".png"))
                        {
                            SaveAnnotatedImage(finalSavePath, ImageFormat.Png, IMAGE_COMPRESSION_ALG.NONE);//Only support lzw for tiffs
                        }
                        else if (fileExtension.Contains(".jpg") || fileExtension.Contains(".jpeg"))
                        {
                            SaveAnnotatedImage(finalSavePath, ImageFormat.Jpeg, IMAGE_COMPRESSION_ALG.NONE);//Only support lzw for tiffs
                        }
                        else if (fileExtension.Contains(".bmp"))
                        {
                            SaveAnnotatedImage(finalSavePath, ImageFormat.Bmp, IMAGE_COMPRESSION_ALG.NONE);//Only support lzw for tiffs
                        }
                        else
                        {
                            // Any extension other than tif, png, jpg/jpeg or bmp writes nothing.
                            isSaveFailed = true;
                        }
                    }
                    // Reported outside the shared lock, in the same way as the TIFF-writer error.
                    if (isSaveFailed)
                    {
                        MessageReporter.ReportMessage("Attempted to save image in unsupported format.", "Ensure the plugin or quick save configurator is aware of the image save formats that are supported.", MessageTypeHint.WARNING);
                    }
                }
                // The last save folder is updated even when the save failed, so the next dialog
                // opens in that folder.
                m_saveConfigurationWindow.LASTSAVEFOLDERPATH = Path.GetDirectoryName(finalSavePath);
                // A bitmap save that failed inside SaveAnnotatedImage has already been reported
                // there and still reaches this announcement, because it does not set isSaveFailed.
                if (!isSaveFailed) AnnounceSaveInformation("Last Image Saved: ", finalSavePath, isTiff);
            }
            // The local functions above only run from here. Their exceptions, apart from those
            // already handled inside SaveAnnotatedImage, end in the two catch blocks at the
            // bottom.
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    // Both the image metadata and the display bitmap must exist; otherwise nothing
                    // is saved and only a warning is shown.
                    if (liveWindowLockableSharedData.ImageInfo_orNull == null || liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                    {
                        MessageReporter.ReportMessage("There is no image data to save.", null, MessageTypeHint.WARNING);
                        return;
                    }
                }
                // A null path means the user started the save, either through the file dialog or
                // the quick-save settings; a non-null path comes from a plugin.
                if (savePathFromPlugin == null)
                {

                    if (!m_saveConfigurationWindow.QUICKSAVEISENABLED)
                    {
                        using (var saveFileDialog = new SaveFileDialog())
                        {
                            // The filter order in m_snapshotSaveFilter decides the FilterIndex
                            // values handled below.
                            saveFileDialog.Filter = m_snapshotSaveFilter;
                            saveFileDialog.InitialDirectory = m_saveConfigurationWindow.LASTSAVEFOLDERPATH;

                            // Cancelling the dialog or lacking write access to the chosen file
                            // ends the save silently.
                            if (saveFileDialog.ShowDialog(this) == DialogResult.OK && IsFileWriteAccessAvailable(saveFileDialog.FileName))
                            {
                                bool saveAnnotations;
                                // FilterIndex is 1-based. Indexes 1 and 3 save without
                                // annotations, 2 and 4 through 7 save with them, and any other
                                // value throws.
                                switch (saveFileDialog.FilterIndex)
                                {
                                    case 1: saveAnnotations = false; break;
                                    case 2: saveAnnotations = true; break;
                                    case 3: saveAnnotations = false; break;
                                    case 4: saveAnnotations = true; break;
                                    case 5: saveAnnotations = true; break;
                                    case 6: saveAnnotations = true; break;
                                    case 7: saveAnnotations = true; break;
                                    default:
                                        throw new InvalidOperationException("Single image save doesn't know whether to save annotations or not with the given save format.");
                                }
                                // Index 3 selects LZW and all others NONE; only index 1 gets 16
                                // bits, and every other index gets 8. The last argument allows
                                // overwriting because the user picked the exact file in the
                                // dialog.
                                SaveSingleImage(saveFileDialog.FileName, saveFileDialog.FilterIndex == 3 ? IMAGE_COMPRESSION_ALG.LZW : IMAGE_COMPRESSION_ALG.NONE,
                                    saveFileDialog.FilterIndex < 2 ? (short)16 : (short)8, saveAnnotations, true);
                            }
                        }
                    }
                    else
                    {
                        // LZW is used only when the configured snapshot extension text contains
                        // both ".tif" and "LZW".
                        IMAGE_COMPRESSION_ALG compressionMethod = IMAGE_COMPRESSION_ALG.NONE;
                        if (m_saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains(".tif"))
                            if (m_saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains("LZW"))
                            {
                                compressionMethod = IMAGE_COMPRESSION_ALG.LZW;
                            }

                        // Splits the configured extension text on dots and keeps the last piece.
                        string[] stringArray = m_saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Split(".".ToCharArray());
                        // The last piece loses its final character. For example, text ending in
                        // "png)" becomes ".png". A piece of length zero would make Substring
                        // throw, and that exception is reported by the general catch below.
                        string fileExtension = "." + stringArray[stringArray.Length - 1].Substring(0, stringArray[stringArray.Length - 1].Length - 1);//need to trim trailing character
                        // The file name is the configured prefix, an underscore, the current time
                        // in quickSaveDateTimeFormat and the extension, with invalid filename
                        // characters replaced by '-'.
                        string finalFilename = Utilities.ToValidFilename(m_saveConfigurationWindow.FILENAME + "_" + DateTime.Now.ToString(quickSaveDateTimeFormat) + fileExtension, '-');
                        string filePath = Path.Combine(m_saveConfigurationWindow.FOLDERPATH, finalFilename);

                        // Quick saves pass allowOverwrite false, so a name that already exists
                        // goes through GenerateFinalSavePath instead of being overwritten.
                        if (IsFileWriteAccessAvailable(filePath))
                            SaveSingleImage(filePath, compressionMethod, m_saveConfigurationWindow.RequestedBitDepth_forSnapshot,
                                m_saveConfigurationWindow.SAVEANNOTATIONS, false);
                    }
                }
                //This section handles the saving of a snapshot requested by a plugin
                else if (IsFileWriteAccessAvailable(savePathFromPlugin))
                {
                    // Plugin saves ask for 16 bits with annotations and may overwrite. Because
                    // annotations are on, they always take the annotated-bitmap path, even for a
                    // ".tif" path.
                    SaveSingleImage(savePathFromPlugin, IMAGE_COMPRESSION_ALG.NONE, 16, true, true);
                }
            }
            catch (GeneralException ex)
            {
                // GeneralException carries its own public and private messages, which are reported
                // as they are.
                MessageReporter.ReportMessage(ex.Message, ex.PrivateMessageOrNull, MessageTypeHint.WARNING);
            }
            catch (Exception exception)
            {
                // All other failures get a hint about disk space and permissions in front of the
                // exception text.
                MessageReporter.ReportMessage("Check for available disk space and write permissions. " + exception.Message, exception.ToString(), MessageTypeHint.WARNING);
            }
        }

        /// <summary>
        ///     Starts or stops a snapshot.
        /// </summary>
        private void RequestSnapshotStartOrStop_runsOnMainThread()
        {
            try
            {
                // Toolbar buttons and the camera are touched below, so this must run on the UI
                // thread.
                Verify.IsFalse(this.InvokeRequired, "Expected to only run on the UI thread.");

                // Everything below, including StartCamera_mustHaveLock, runs under the shared
                // lock. StartCamera_mustHaveLock takes the same lock again, which a Monitor allows
                // on the same thread.
                lock (liveWindowLockableSharedData)
                {
                    // While live capture is on, a snapshot request only triggers Debugging.Break
                    // and returns without changing anything.
                    if (tsbLiveCapture.Checked)
                    {
                        Debugging.Break();
                        return;
                    }

                    //reset dropped frames info whenever we change modes so it isn't confusing to the user
                    isDroppedFramesVisible = false;
                    // Setting the count to zero first means the rolling arrays below are filled
                    // with a baseline of zero.
                    liveWindowLockableSharedData.DroppedFrames = 0;
                    ResetArraysForDroppedFramesPercentageCalculation();
                    UpdateDroppedFrames();

                    // A checked snapshot button means snapshot mode is active, so this press stops
                    // it and re-enables the other acquisition modes.
                    if (tsbSnapshot.Checked)
                    {
                        TerminateSnapshot_runsOnMainThread();
                        tsbLiveCapture.Enabled = true;
                        tsbCreateMovie.Enabled = true;
                        tsbTimedSeries.Enabled = true;
                    }
                    else
                    {
                        // A queue of one frame means at most one frame is waiting for the snapshot
                        // at a time.
                        liveWindowLockableSharedData.TLCamera.MaximumNumberOfFramesToQueue = 1;

                        tsbSnapshot.Checked = true;
                        // The frame-rate settings are saved and the control is turned off only
                        // when the camera reports a usable range, meaning a maximum above zero.
                        if (this.TELDEVIACameraSettingsDialog.TLCamera.FrameRateControlValueRange_fps.Maximum > 0d)
                        {
                            isFrameRateControlEnabled_preSnapshot = this.TELDEVIACameraSettingsDialog.TLCamera.IsFrameRateControlEnabled;
                            frameRateControlValue_preSnapshot = this.TELDEVIACameraSettingsDialog.TLCamera.FrameRateControlValue_fps;
                            this.TELDEVIACameraSettingsDialog.TLCamera.IsFrameRateControlEnabled = false;
                        }
                        isDroppedFramesVisible = false;
                        liveWindowLockableSharedData.DroppedFrames = 0;
                        UpdateDroppedFrames();
                        // DoSnap marks the shared state as waiting for a snapshot frame.
                        liveWindowLockableSharedData.DoSnap = true;
                        AcquisitionStateChangedEvent?.Invoke(true, true);
                        // The previous frames-per-trigger value is kept in the shared data before
                        // the camera is limited to one frame per trigger.
                        liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull = liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited;
                        liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 1;
                        // This must come after the frames-per-trigger change, because
                        // StartCamera_mustHaveLock arms the camera and issues the software trigger
                        // at once.
                        StartCamera_mustHaveLock();
                        tsbLiveCapture.Enabled = false;
                        tsbCreateMovie.Enabled = false;
                        tsbTimedSeries.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.WARNING);
            }
        }

        /// <summary>
        /// Gets the rolling dropped-frame window ready for a new acquisition mode: the success
        /// counts go to zero and every dropped-frame slot holds the current total as its starting
        /// value.
        /// </summary>
        public void ResetArraysForDroppedFramesPercentageCalculation()
        {
            try
            {
                // Both arrays are assumed to hold at least rollingFrameWindowLength entries; a
                // shorter array throws and the error is reported below.
                Array.Clear(newSuccessfulFrames, 0, rollingFrameWindowLength);
                for (int index = 0; index < rollingFrameWindowLength; index++)
                {
                    // The shared DroppedFrames value is read here without taking the shared lock;
                    // the caller in this file already holds it.
                    newDroppedFrames[index] = liveWindowLockableSharedData.DroppedFrames;
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.WARNING);
            }
        }

        /// <summary>
        /// Clears the click points only when the request is for this window; requests for any other
        /// host are ignored.
        /// </summary>
        private void ResetClickCounterPoints(IPluginHost_v1 handle)
        {
            if (!ReferenceEquals(handle, this))
                return;

            clickPoints.Clear();
            // Repainting removes the cleared points from the image.
            RequestInvalidation__thread_safe();
        }

        //This method maps the appropriate cursor to the current state of the image
        private void SelectPanCursor(bool isForcedUnprocessedParam = false)
        {
            // This is the same as (isColor || isPolarized) && !isForcedUnprocessedParam. Processed
            // color or polarized images get the cursor resource embedded next to this type; all
            // other images get the cursor_pan2 resource.
            if ((isColor && !isForcedUnprocessedParam) || (isPolarized && !isForcedUnprocessedParam))
            {
                panCursor = new Cursor(GetType(), "cursor_pan.cur");
            }
            else
            {
                // The stream is disposed once the Cursor has been built from it.
                using (MemoryStream ms = new MemoryStream(Properties.Resources.cursor_pan2))
                {
                    panCursor = new Cursor(ms);
                }
            }
        }

        /// <summary>
        /// Stores the algorithm name under the shared lock so that frame processing reads a
        /// complete value.
        /// </summary>
        public void SetColorBalanceAlgorithm(string algorithm)
        {
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    liveWindowLockableSharedData.colorBalanceAlgorithm = algorithm;
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.WARNING);
            }
        }

        /// <summary>
        /// Builds the ImageInformation for a new frame. The caller must already hold the shared
        /// lock, because this method writes ImageInfo_orNull without taking it.
        /// </summary>
        private void SetImageData_must_lock_lockableSharedData(ushort[] rawImageData, int widthPixels, int heightPixels, int numChannels, int bitDepth)
        {
            // An analysis ROI with zero width or height is replaced by the whole last received
            // image. For example, a 0x50 screen rectangle on a 1920x1080 frame becomes
            // (0,0,1920,1080).
            Rectangle imageRoi =
                Utilities.IsAlmostZero(analysisRoiScreenRect.Width) || Utilities.IsAlmostZero(analysisRoiScreenRect.Height)//zero height or width rois also crash the analysis code even to this day
                ? new Rectangle(0, 0, lastReceivedImageWidth_pixels, lastReceivedImageHeight_pixels)
                : Convert_Screen_To_Image_Rectangle();

            Thorlabs.TELDEVIA.ThorCamInterfaces.ImageData imageData = new Thorlabs.TELDEVIA.ThorCamInterfaces.ImageData(rawImageData, widthPixels, heightPixels, numChannels, bitDepth);

            // Three channels mark the image as color. The polar flag follows the sensor type, and
            // the frame number and relative timestamp come from the shared data.
            liveWindowLockableSharedData.ImageInfo_orNull = new ImageInformation(imageData, imageRoi, imageData.Channels == 3, sensorType == CameraSensorType.PolarSensor,
                liveWindowLockableSharedData.LastFrameNumber, polarTransform, liveWindowLockableSharedData.timeStampRelative_ns_OrNull);
        }

        /// <summary>
        ///     This method sets the label width to be the exact length of the string based on the current font and size
        /// </summary>
        private void SetStatusBarLabelWidth(string seedString, ToolStripItem statusBarLabel)
        {
            // The width is measured with the label's current font, so a font change gives a new
            // width on the next call.
            int measuredWidth = TextRenderer.MeasureText(seedString, statusBarLabel.Font).Width;
            if (statusBarLabel.Width != measuredWidth)
                statusBarLabel.Width = measuredWidth;
        }

        /// <summary>
        /// Sets up the save target for a timed series. It returns false when saving is off or the
        /// setup fails. On success it returns the path, compression, TIFF bit depth and rotation
        /// through the out values.
        /// </summary>
        internal bool SetTimedSeriesRecordingInformation(bool saving,
            out string finalSavePath, out IMAGE_COMPRESSION_ALG compressionAlg, out short bitDepthForTif, out int rotationDegrees)
        {
            // The saving flag is stored before any checks and is not reset when a check below
            // returns false.
            isSavingMultipageTiff_volatile = saving;
            // Every out value gets a default first, so each early return leaves them defined, with
            // an empty path, NONE and 16 bits.
            finalSavePath = string.Empty;
            compressionAlg = IMAGE_COMPRESSION_ALG.NONE;
            bitDepthForTif = 16;
            rotationDegrees = m_rotationDegrees;

            // When saving is off this returns false at once, because saving is false here.
            if (!isSavingMultipageTiff_volatile)
                return saving;

            // The count of software-triggered frames restarts for each new recording setup.
            m_softwareTriggeredFramesReceived = 0;

            if (!m_saveConfigurationWindow.QUICKSAVEISENABLED)
            {
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.Filter = m_recordingSaveFilter;
                    saveFileDialog.InitialDirectory = m_saveConfigurationWindow.LASTSAVEFOLDERPATH;

                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // The chosen file must be writable before any other setting is changed.
                        if (IsFileWriteAccessAvailable(saveFileDialog.FileName) == false)
                        {
                            return false;
                        }

                        // Filter index 1 is checked with WarnUserAboutBadMJPEGDimensions; if that
                        // returns false, nothing is saved.
                        if (saveFileDialog.FilterIndex == 1 && WarnUserAboutBadMJPEGDimensions(requestFromPlugin: false) == false)
                            return false;

                        // Filter index 3 is TIFF 16 bit LZW, as in recording.
                        m_tifCompressionAlg = saveFileDialog.FilterIndex == 3 ? IMAGE_COMPRESSION_ALG.LZW : IMAGE_COMPRESSION_ALG.NONE;
                        // Indexes 1 and 2 give 8 bits and all others 16. This differs from the
                        // snapshot dialog, which gives 16 bits to index 1 only.
                        bitDepthForTif = (short)(saveFileDialog.FilterIndex < 3 ? 8 : 16);

                        m_saveFileName = saveFileDialog.FileName;
                        m_recordingFilePath = m_saveFileName;
                        finalSavePath = m_saveFileName;

                        Verify.IsNotNull(m_saveFileName, "m_saveFileName");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // LZW is used only when the recording extension text contains both ".tif" and
                // "LZW".
                m_tifCompressionAlg = m_saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains(".tif") && m_saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains("LZW") ? IMAGE_COMPRESSION_ALG.LZW : IMAGE_COMPRESSION_ALG.NONE;
                bitDepthForTif = m_saveConfigurationWindow.RequestedBitDepth_forRecordingAndTimedSeries;

                string pathWithoutExtension = Path.Combine(m_saveConfigurationWindow.FOLDERPATH, m_saveConfigurationWindow.FILENAME);
                // Write access is checked on the folder plus the bare file name, before any
                // extension is added.
                if (!IsFileWriteAccessAvailable(pathWithoutExtension))
                {
                    return false;
                }
                // TIFF is the default; the extension text switches this to AVI only when it
                // contains ".avi".
                string fileExtension = ".tif";
                if (m_saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains(".avi"))
                {
                    if (WarnUserAboutBadMJPEGDimensions(requestFromPlugin: false) == false)
                        return false;

                    fileExtension = ".avi";
                }

                // GenerateFinalSavePath works out the real file name, so an existing recording is
                // not reused.
                finalSavePath = GenerateFinalSavePath(pathWithoutExtension, fileExtension);
                m_saveFileName = finalSavePath;
                m_recordingFilePath = finalSavePath;

                Verify.IsNotNull(m_recordingFilePath, "m_recordingFilePath");
            }

            //Low HD space check
            DriveInfo driveInfo = new DriveInfo(finalSavePath);
            if (IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary(driveInfo))
                return false;
            if (IsLowDiskSpaceOrMissingOrError_popupWarningIfNecessary(driveInfo))
                return false;

            // The compression out value is set only here, so each earlier return reports NONE.
            compressionAlg = m_tifCompressionAlg;
            m_saveConfigurationWindow.LASTSAVEFOLDERPATH = Path.GetDirectoryName(finalSavePath);
            bool isTiff = (Path.GetExtension(m_recordingFilePath)).Contains(".tif");

            if (!isTiff)
            {
                // For non-TIFF targets both rotate buttons flip their enabled state instead of
                // being set to a fixed value.
                tsbRotate90Clockwise.Enabled = !tsbRotate90Clockwise.Enabled;
                tsbRotate90CounterClockwise.Enabled = !tsbRotate90CounterClockwise.Enabled;
            }

            AnnounceSaveInformation("Last Recording Saved: ", m_saveFileName, isTiff);

            return true;
        }

        /// <summary>
        /// Arms the camera and sends a software trigger after clearing state left by the previous
        /// acquisition. The name says the caller holds the lock, but it also locks itself; a
        /// Monitor allows this on the same thread.
        /// </summary>
        private void StartCamera_mustHaveLock()
        {
            // Calls from worker threads are reported and ignored, because the Refresh below
            // touches the form.
            if (this.InvokeRequired)
            {
                MessageReporter.ReportMessage("StartCamera called on a worker thread.", null, MessageTypeHint.ERROR);
                return;
            }
            lock (liveWindowLockableSharedData)
            {
                // Arm is only valid on a disarmed camera.
                Verify.IsFalse(liveWindowLockableSharedData.TLCamera.IsArmed, "Expected the camera to be disarmed.");



                // Color sensors keep the ROI, binning and color-filter phase that were in effect
                // when acquisition started.
                if (sensorType == CameraSensorType.ColorSensor)
                {
                    currentROIAndBin = liveWindowLockableSharedData.TLCamera.ROIAndBin;
                    currentColorFilterArrayPhase = liveWindowLockableSharedData.TLCamera.ColorFilterArrayPhase;
                }

                // The buffers of the previous acquisition are dropped so the first new frame
                // builds them again.
                demosaickedData_reusableBuffer_orNull = null;
                liveWindowLockableSharedData.processedImage = null;
                liveWindowLockableSharedData.intensitySaturatedPolarizationData = null;

                // The display bitmap is disposed and the form repainted for every mode other than
                // software-triggered, so the old image is gone before new frames arrive.
                if (liveWindowLockableSharedData.DisplayBitmapOrNull != null
                    && liveWindowLockableSharedData.TLCamera.OperationMode != OperationMode.SoftwareTriggered)
                {
                    //if we're calling this extra-ordinarily we want to clean up resources to avoid memory leaks
                    Bitmap oldBitmap = liveWindowLockableSharedData.DisplayBitmapOrNull;
                    liveWindowLockableSharedData.DisplayBitmapOrNull = null;
                    oldBitmap.Dispose();
                    this.Refresh();
                }

                // A moving averager is given the frame count from the settings dialog, and its
                // data is cleared as part of that call; any other averager only has its data
                // cleared.
                if (imageAverager is SimpleMovingAverager)
                {
                    ((SimpleMovingAverager)imageAverager).SetNumFramesToAverageAndResetData(TELDEVIACameraSettingsDialog.FramesToAverage);
                }
                else
                    imageAverager.ResetData();

                liveWindowLockableSharedData.DroppedFrames = 0;
                // The exposure time is cached here, so TIFF tags written during this acquisition
                // keep the value that was set when the camera started.
                cachedExposureTimeForTiffTag_us_orNull = liveWindowLockableSharedData.TLCamera.ExposureTime_us;
                UpdateDroppedFrames();

                // Arm has to come before the trigger; the trigger starts acquisition.
                liveWindowLockableSharedData.TLCamera.Arm();
                liveWindowLockableSharedData.TLCamera.IssueSoftwareTrigger();
            }
        }

        /// <summary>
        ///     Helper method for code reuse that prepares everything for either a tiff or avi recording.
        /// </summary>
        /// <param name="savePath">full path if we're an AVI and full path without extension if we're a tiff</param>
        /// <param name="bitDepth">for bit depths that are unsupported in MJPEG AVI</param>
        /// <param name="compressionMethod">for future use - e.g. JPEG 2000 images or MPEG movies</param>
        /// <param name="isAllowOverwrite">indicates whether repeated requests to save to the same file name will overwrite or rename</param>
        /// <returns>True or false depending on if the recording started or not</returns>
        private bool StartRecording(string savePath, short bitDepth, IMAGE_COMPRESSION_ALG compressionMethod, bool isAllowOverwrite)
        {
            // The write-speed stopwatch starts before the path and disk checks, so the time it
            // measures includes them.
            diagnosticsWriteSpeedStopwatch.Restart();//start this right at the beginning of recording. Adjust it as needed later on

            Verify.IsNotNullOrWhitespace(savePath, "savePath");
            string fileExtension = Path.GetExtension(savePath);
            Verify.IsNotNull(fileExtension, "fileExtension");

            string pathWithoutExtension = Path.GetDirectoryName(savePath);
            Verify.IsNotNull(pathWithoutExtension, "pathWithoutExtension");

            // The generated path is always computed but used only when overwrite is not allowed.
            string finalSavePath = GenerateFinalSavePath(Path.Combine(pathWithoutExtension, Path.GetFileNameWithoutExtension(savePath)), fileExtension);
            string finalSavePath_orSameIfOverwritable = isAllowOverwrite ? savePath : finalSavePath;

            // The write-access check uses the path that will actually be written, not the one that
            // was requested.
            if (!IsFileWriteAccessAvailable(finalSavePath_orSameIfOverwritable))
            {
                MessageReporter.ReportMessage("ToggleRecording error in IsFileWriteAccessAvailable.", null, MessageTypeHint.ERROR);
                return false;
            }


            //Low HD space check
            DriveInfo driveInfo = new DriveInfo(savePath);
            if (IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary(driveInfo))
                return false;
            if (IsLowDiskSpaceOrMissingOrError_popupWarningIfNecessary(driveInfo))
                return false;

            // Contains(".tif") also matches ".tiff". The compression setting is stored before the
            // TIFF writer starts.
            if (fileExtension.Contains(".tif"))
            {
                m_tifCompressionAlg = compressionMethod;
                StartRecordingViaMultipageTiff(bitDepth, finalSavePath_orSameIfOverwritable);
            }
            else if (fileExtension.Contains(".avi"))
            {
                // AVI recording stops here if WarnUserAboutBadMJPEGDimensions returns false; for
                // TIFF this check is skipped.
                if (WarnUserAboutBadMJPEGDimensions(requestFromPlugin: false) == false)
                {
                    MessageReporter.ReportMessage("ToggleRecording error in WarnUserAboutBadMJPEGDimensions.", null, MessageTypeHint.ERROR);
                    return false;
                }

                // Rotation is locked during AVI recording, because the stream size is fixed from
                // the rotation when the stream is created.
                tsbRotate90Clockwise.Enabled = false;
                tsbRotate90CounterClockwise.Enabled = false;
                StartRecordingAvi(finalSavePath_orSameIfOverwritable);
            }
            else
            {
                MessageReporter.ReportMessage("Attempted to save recording in unsupported format.", "Ensure the plugin or quick save configurator is aware of the image save formats that are supported.", MessageTypeHint.WARNING);
            }

            // The last save folder and the announcement both use the path that was actually
            // chosen.
            m_saveConfigurationWindow.LASTSAVEFOLDERPATH = Path.GetDirectoryName(finalSavePath_orSameIfOverwritable);
            bool isTiff = (fileExtension).Contains(".tif");
            AnnounceSaveInformation("Last Recording Saved: ", finalSavePath_orSameIfOverwritable, isTiff);
            return true;
        }

        /// <summary>
        ///     Helper method to start recording and set recording states.
        /// </summary>
        private void StartRecordingAvi(string filePath)
        {
            // The camera is armed and triggered before the AVI writer exists, and all of this
            // happens under the shared lock, so the frame code cannot see the new writer until
            // both the writer and its video stream are in place.
            lock (liveWindowLockableSharedData)
            {
                StartCamera_mustHaveLock();

                double fpsForAviSaving;
                // A camera that is neither TLCamera1 nor TLCamera2 gives its measured frame rate.
                if (liveWindowLockableSharedData.TLCamera is TELDEVIA.TLCamera.TLCamera1)
                {
                    // TLCamera1 and TLCamera2 report their configured FramesPerSecond; any other
                    // camera falls back to its measured frame rate.
                    fpsForAviSaving = (liveWindowLockableSharedData.TLCamera as TELDEVIA.TLCamera.TLCamera1).FramesPerSecond;
                }
                else
                    fpsForAviSaving = (liveWindowLockableSharedData.TLCamera as TELDEVIA.TLCamera.TLCamera2)?.FramesPerSecond ?? liveWindowLockableSharedData.TLCamera.GetMeasuredFrameRate();

                // EmitIndex1 adds the AVI 1.0 index to the file.
                liveWindowLockableSharedData.aviWriterOrNull = new SharpAvi.Output.AviWriter(filePath)
                {
                    FramesPerSecond = (decimal)fpsForAviSaving,
                    EmitIndex1 = true,
                };
                m_recordingFilePath = filePath;
                // m_saveFileName is reduced to the path root, so "D:\rec\a.avi" gives "D:\".
                m_saveFileName = Path.GetPathRoot(filePath);//Path.GetPathRoot() Gets the root directory information from the specified path.

                var currentCameraRoi_out = liveWindowLockableSharedData.TLCamera.ROIAndBin;

                // At ±90 degrees the ROI height becomes the frame width; each side is divided by
                // its own binning. For example, a 1920x1080 ROI with 2x2 binning rotated 90
                // degrees gives width 540 and height 960.
                int width = (m_rotationDegrees == 90 || m_rotationDegrees == -90) ? (int)currentCameraRoi_out.ROIHeight_pixels / (int)currentCameraRoi_out.BinY : (int)currentCameraRoi_out.ROIWidth_pixels / (int)currentCameraRoi_out.BinX;
                int height = (m_rotationDegrees == 90 || m_rotationDegrees == -90) ? (int)currentCameraRoi_out.ROIWidth_pixels / (int)currentCameraRoi_out.BinX : (int)currentCameraRoi_out.ROIHeight_pixels / (int)currentCameraRoi_out.BinY;
                // A Motion JPEG encoder with quality 70 is wrapped to run on one thread.
                var encoder = new SharpAvi.Codecs.SingleThreadedVideoEncoderWrapper(() =>
                new SharpAvi.Codecs.MotionJpegVideoEncoderWpf(width, height, 70));
                // ownsEncoder true hands the encoder's lifetime to the video stream.
                liveWindowLockableSharedData.aviVideoStreamOrNull = liveWindowLockableSharedData.aviWriterOrNull.AddEncodingVideoStream(encoder, ownsEncoder: true, width: width, height: height);
            }
        }

        /// <summary>
        ///     Helper method to setup MultipageTIffWriter and StartCamera().
        /// </summary>
        /// <param name="saveFilePath">
        ///     The full path to the final tiff file we're writing.
        /// </param>
        private void StartRecordingViaMultipageTiff(short bitDepth, string saveFilePath)
        {
            // Both fields first hold the full path; m_saveFileName is cut back to the path root
            // inside the lock below.
            m_saveFileName = saveFilePath;
            m_recordingFilePath = saveFilePath;
            m_tiffRecordingBitDepth = bitDepth;

            lock (liveWindowLockableSharedData)
            {
                // Camera parameters for the TIFF tags are cached once, before the camera starts.
                liveWindowLockableSharedData.CachedImageWritingCameraParameters = ThorCamUtilities.GetCurrentImageWritingCameraParameters(liveWindowLockableSharedData.TLCamera, liveWindowLockableSharedData.BitDepth);
                m_saveFileName = Path.GetPathRoot(saveFilePath);//Path.GetPathRoot() Gets the root directory information from the specified path.

                // The recording flag is set before StartCamera_mustHaveLock arms and triggers the
                // camera.
                isSavingMultipageTiff_volatile = true;
                StartCamera_mustHaveLock();
            }
        }

        #endregion Private Methods

    }
}
