/*
 * Toolbar click handlers for a camera live window that switch the camera between free-run video,
 * single snapshots, software or hardware triggered capture and continuous triggering, open the
 * tool windows, and save the current image. The capture handlers lock LockableSharedData while
 * they drive LockableSharedData.camera, and they store the exposure ranges that the camera reports
 * for free-run and triggered modes. The save handler runs inside the same lock and picks a path
 * from the camera's color mode and the quick-save setting. It then either copies the displayed
 * bitmap with its drawn annotations or writes raw pixel data to a TIFF. Each handler catches its
 * own exceptions and reports them through MessageReporter, so a failure never escapes to the
 * WinForms message loop.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamCore;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using uc480.Defines;
using ColorMode = uc480.Defines.ColorMode;

namespace Thorlabs.TELDEVIA.SolneNo
{
  public sealed partial class IDSLiveWindow : Form, IPluginHost_v1, ILiveWindow
  {
    /// <summary>
    /// Toggles continuous triggered capture, using the button's Checked state as the record of
    /// whether capture is running.
    /// </summary>
    private void tsbContinuousTrigger_Click(object sender, EventArgs e)
    {
      try
      {
        // The received-frame counter is reset first so that counts start fresh for the new mode.
        ResetNumberOfFramesReceived();
        lock (LockableSharedData)
        {
          Status triggerModeStatus;
          // A checked button means capture is running, so this branch stops it. The else branch
          // starts it.
          if (tsbContinuousTrigger.Checked)
          {
            tsbContinuousTrigger.Checked = false;
            tsbContinuousTrigger.Text = "Start continuous trigger";
            Status status = LockableSharedData.camera.Acquisition.Stop();
            if (status != Status.Success)
            {
              throw new GeneralException(
                "Error stopping camera acquisition: " + IDSReturnCodes.GetPublicMessage(status),
                IDSReturnCodes.GetPrivateMessage(status));
            }

            // The exposure range is read after the trigger is turned off so that freeRunRangeEXP
            // holds the free-run limits, not the triggered ones.
            LockableSharedData.camera.Trigger.Set(TriggerMode.Off);
            uc480.Types.Range<double> exposureRange;
            status = LockableSharedData.camera.Timing.Exposure.GetRange(out exposureRange);
            LockableSharedData.freeRunRangeEXP = exposureRange;
            if (status != Status.Success)
            {
              throw new GeneralException(
                "Error setting trigger mode to off: " + IDSReturnCodes.GetPublicMessage(status),
                IDSReturnCodes.GetPrivateMessage(status));
            }

            // The other capture buttons are turned back on only once capture has stopped, because
            // they are turned off while continuous triggering runs.
            tsbVideo.Enabled = true;
            tsbFrame.Enabled = true;
            tsbTimedSeries.Enabled = true;
            tsbSnapshotTrigger.Enabled = true;
          }
          else
          {
            tsbContinuousTrigger.Checked = true;
            tsbContinuousTrigger.Text = "Stop continuous trigger";
            // The trigger is turned off before the exposure range is read, so freeRunRangeEXP gets
            // the free-run limits. The range is read again after trigMode is set, because the
            // camera reports a different range in triggered mode.
            Status status = LockableSharedData.camera.Trigger.Set(TriggerMode.Off);
            if (status != Status.Success)
            {
              throw new GeneralException(
                "Error turning off trigger mode: " + IDSReturnCodes.GetPublicMessage(status),
                IDSReturnCodes.GetPrivateMessage(status));
            }

            LockableSharedData.camera.Trigger.Set(TriggerMode.Off);
            uc480.Types.Range<double> exposureRange;
            LockableSharedData.camera.Timing.Exposure.GetRange(out exposureRange);
            LockableSharedData.freeRunRangeEXP = exposureRange;
            status = LockableSharedData.camera.Trigger.Set(trigMode);
            if (status != Status.Success)
            {
              throw new GeneralException(
                $"Error setting trigger mode to {trigMode}: {IDSReturnCodes.GetPublicMessage(status)}",
                IDSReturnCodes.GetPrivateMessage(status));
            }

            LockableSharedData.camera.Timing.Exposure.GetRange(out exposureRange);
            LockableSharedData.triggerRangeEXP = exposureRange;
            // Capture starts ongoing acquisition, which then delivers a frame each time the
            // configured trigger fires.
            status = LockableSharedData.camera.Acquisition.Capture();
            if (status != Status.Success)
            {
              throw new GeneralException(
                "Error acquiring snapshot: " + IDSReturnCodes.GetPublicMessage(status),
                IDSReturnCodes.GetPrivateMessage(status));
            }

            // IsLongTermEnabled is set true in the triggered paths and false in the free-run and
            // single-frame paths.
            idsSettingsDialog.IsLongTermEnabled = true;

            // The other acquisition buttons are turned off so no other capture mode can
            // reconfigure the camera while continuous triggering runs.
            tsbVideo.Enabled = false;
            tsbFrame.Enabled = false;
            tsbTimedSeries.Enabled = false;
            tsbSnapshotTrigger.Enabled = false;
          }
        }
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// Opens the movie recording dialog, or reuses the open one, and marks recording as active.
    /// </summary>
    private void tsbCreateMovie_Click(object sender, EventArgs e)
    {
      try
      {
        ResetNumberOfFramesReceived();
        // A null dialog counts as closed, so the first click creates one. A click while a dialog
        // is already open skips creation but still reaches UpdateRecordingStatus.
        if (idsSaveMovieDialog?.ClosedStatus ?? true)
        {
          // When continuous triggering is on, live capture is assumed to be running and the camera
          // is not queried. Otherwise HasStarted gives the answer.
          var liveIsRunning = tsbContinuousTrigger.Checked;

          if (!liveIsRunning)
          {
            Status status = LockableSharedData.camera.Acquisition.HasStarted(out liveIsRunning);
            if (status != Status.Success)
            {
              throw new GeneralException(
                "Error querying whether acquisition is started: " + IDSReturnCodes.GetPublicMessage(status),
                IDSReturnCodes.GetPrivateMessage(status));
            }
          }

          if (!liveIsRunning)
          {
            // The user is asked only when nothing is acquiring. Answering No leaves the camera
            // idle, so frames come from snapshots or external triggers.
            var liveWasEnabledMessageResult = MessageBox.Show(this,
              "Do you want to start the recording in live mode?\n\nIf you answer \"No,\" you can record snapshots or use external triggers.",
              "Ready to Record",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              MessageBoxDefaultButton.Button1);
            if (liveWasEnabledMessageResult == DialogResult.Yes)
            {
              SetVideoModeEnabled(true);
            }
          }

          // A new dialog is built on each open. It receives the cached frame-count, size and
          // quality limits, and it reports changes back through the Cache events subscribed below.
          idsSaveMovieDialog = new IDSSaveMovieDialog(LockableSharedData.camera, this, movieAndTimedSeriesSavePathPreview, recordingMaxFrameCount, recordingMaxMegabytes, recordingImageQualityPercentage, MessageReporter) {
            Owner = this
          };
          idsSaveMovieDialog.Load += (o, args) => PositionForm(idsSaveMovieDialog);
          // Closing the dialog clears displayImageIsAnnotatedAlready.
          idsSaveMovieDialog.Closed += (o, args) => displayImageIsAnnotatedAlready = false;
          idsSaveMovieDialog.RequestLaunchSaveConfigurationToolEvent += HandleRequestLaunchSaveConfigurationToolEvent;
          idsSaveMovieDialog.RequestStartLiveCaptureEvent += HandleRequestStartLiveCaptureEvent;
          idsSaveMovieDialog.CacheRecordingMaxFrameCountEvent += HandleCacheRecordingMaxFrameCountEvent;
          idsSaveMovieDialog.CacheRecordingMaxMegabytesEvent += HandleCacheRecordingMaxMegabytesEvent;
          idsSaveMovieDialog.CacheRecordingImageQualityEvent += HandleCacheRecordingImageQualityEvent;

          saveConfigurationWindow.RecordingSavePathPreviewChangedEvent += idsSaveMovieDialog.HandleSavePathPreviewChangedEvent;
          ImageCompressionMethodChangedEvent += idsSaveMovieDialog.HandleImageCompressionMethodChangedEvent;
          // The event is raised right after the new dialog subscribes, so the dialog starts with
          // the current compression. LZW is chosen when the recording extension text contains
          // "LZW"; anything else means uncompressed.
          ImageCompressionMethodChangedEvent?.Invoke(saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains("LZW") ? IMAGE_COMPRESSION_ALG.LZW : IMAGE_COMPRESSION_ALG.UNCOMPRESSED);

          idsSaveMovieDialog.Show();
        }

        UpdateRecordingStatus(true);
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// Shows or hides the display settings window. It is positioned only when it is about to
    /// appear, so a window the user moved while open is not moved again.
    /// </summary>
    private void tsbDisplaySettings_Click(object sender, EventArgs e)
    {
      if (!displaySettings.Visible)
      {
        PositionForm(displaySettings);
      }

      displaySettings.Visible = !displaySettings.Visible;
    }

    /// <summary>
    /// Takes one free-run snapshot, but only when the camera is not already acquiring.
    /// </summary>
    private void tsbFrame_Click(object sender, EventArgs e)
    {
      try
      {
        ResetNumberOfFramesReceived();
        lock (LockableSharedData)
        {
          Status status = LockableSharedData.camera.Acquisition.HasStarted(out var isAcquiring);
          if (status != Status.Success)
          {
            throw new GeneralException(
              "Error querying if camera is acquiring: " + IDSReturnCodes.GetPublicMessage(status),
              IDSReturnCodes.GetPrivateMessage(status));
          }

          if (isAcquiring)
          {
            // Returning from inside the lock releases it. Nothing changes and no error is reported
            // when acquisition is already running.
            return;
          }

          // doingSnap is set and the Frame button and image-type settings are turned off before
          // the capture is requested, so they stay off while the snapshot is pending.
          doingSnap = true;
          tsbFrame.Enabled = false;
          EnableImageTypeSettings(false);
          status = LockableSharedData.camera.Trigger.Set(TriggerMode.Off);
          if (status != Status.Success)
          {
            throw new GeneralException(
              "Error setting trigger mode to off: " + IDSReturnCodes.GetPublicMessage(status),
              IDSReturnCodes.GetPrivateMessage(status));
          }

          uc480.Types.Range<double> exposureRange;
          LockableSharedData.camera.Timing.Exposure.GetRange(out exposureRange);
          LockableSharedData.freeRunRangeEXP = exposureRange;

          idsSettingsDialog.IsLongTermEnabled = false;

          // Freeze is called without DontWait, unlike the triggered snapshot handler. Its error
          // text warns that rapid repeated snapshots can fail while the camera is still busy.
          status = LockableSharedData.camera.Acquisition.Freeze();
          if (status != Status.Success)
          {
            throw new GeneralException(
              "Error acquiring snapshot. The camera may still be processing a previous snapshot. This can happen if you trigger successive snapshots rapidly. " +
              IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
          }

          // Both mode buttons are unchecked because a single snapshot leaves neither video nor
          // continuous triggering running.
          tsbVideo.Checked = false;
          tsbContinuousTrigger.Checked = false;
        }
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    private void tsbHistogram_Click(object sender, EventArgs e)
    {
      try
      {
        // Existing annotations on the display are cleared before the histogram starts.
        Clear_Annotate_Display();
        StartHistogram();
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// Shows the horizontal line profile window and computes a profile at once, or hides the window
    /// if it is already visible.
    /// </summary>
    private void tsbLineHorizontal_Click(object sender, EventArgs e)
    {
      try
      {
        Clear_Annotate_Display();
        if (!lineProfileWindowHorizontal.Visible)
        {
          PositionForm(lineProfileWindowHorizontal);
          lineProfileWindowHorizontal.Show();
          // The profile is computed right after the window is shown so it does not open empty.
          PerformProfile();
        }
        else
        {
          lineProfileWindowHorizontal.Hide();
        }
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// The vertical counterpart of tsbLineHorizontal_Click, with the same show, compute and hide
    /// behavior.
    /// </summary>
    private void tsbLineVert_Click(object sender, EventArgs e)
    {
      try
      {
        Clear_Annotate_Display();
        if (!lineProfileWindowVertical.Visible)
        {
          PositionForm(lineProfileWindowVertical);
          lineProfileWindowVertical.Show();
          PerformProfile();
        }
        else
        {
          lineProfileWindowVertical.Hide();
        }
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    private void tsbPixelPeek_Click(object sender, EventArgs e)
    {
      try
      {
        // The pixel peek dialog is positioned only when it is being turned on. The toggle is done
        // through IsActive, not Visible.
        if (!pixelPeekDialog.IsActive)
        {
          PositionForm(pixelPeekDialog);
        }

        pixelPeekDialog.IsActive = !pixelPeekDialog.IsActive;
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// Toggles the quick-save configuration window and positions it only when it is about to
    /// appear.
    /// </summary>
    private void tsbQuickSaveSetup_Click(object sender, EventArgs e)
    {
      if (!saveConfigurationWindow.Visible)
      {
        PositionForm(saveConfigurationWindow);
      }

      saveConfigurationWindow.Visible = !saveConfigurationWindow.Visible;
    }

    private void tsbReticle_Click(object sender, EventArgs e)
    {
      try
      {
        // Only the button state changes here. The reticle is drawn according to Checked on the
        // repaint that this requests.
        tsbReticle.Checked = !tsbReticle.Checked;
        RequestInvalidation__thread_safe();
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// Saves the current image. Color data without Mono12 goes through the multi-channel path at 8
    /// bits. Mono12 uses 16 bits from the dialog or the configured snapshot bit depth. Any other
    /// mode also takes the multi-channel path.
    /// </summary>
    private void tsbSaveImage_Click(object sender, EventArgs e)
    {
      try
      {
        // Lock this entire block to prevent thread races with display bitmap
        lock (LockableSharedData) // Start Locked Block
        {
          // A missing display bitmap means no frame has arrived yet, so the handler reports this
          // and saves nothing.
          if(LockableSharedData.displayBitmap == null)
          {
            MessageReporter.ReportMessage("There is no image data to save.", null, MessageTypeHint.Error);
            return;
          }
          if (colorCamera && colorMode != ColorMode.Mono12)
          {
            HandleMultiChannelSave();
          }
          else if (colorMode == ColorMode.Mono12)
          {
            if (!(saveConfigurationWindow.QUICKSAVEISENABLED))
            {
              SaveSingleImageViaSaveFileDialog(16);
            }
            else
            {
              var compressionAlgorithm = IMAGE_COMPRESSION_ALG.UNCOMPRESSED;
              // Quick save uses LZW only when the snapshot extension text contains both ".tif" and
              // "LZW". Otherwise the TIFF is written uncompressed.
              if (saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains(".tif") && saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains("LZW"))
              {
                compressionAlgorithm = IMAGE_COMPRESSION_ALG.LZW;
              }

              string savePath = GenerateSavePathFromSaveConfiguration();

              // When IsFileWriteAccessAvailable returns false, the save is skipped.
              if (IsFileWriteAccessAvailable(savePath))
              {
                PerformImageSave(savePath, compressionAlgorithm, saveConfigurationWindow.RequestedBitDepth_forSnapshot, saveConfigurationWindow.SAVEANNOTATIONS, false);
              }
            }
          }
          else
          {
            HandleMultiChannelSave();
          }
        } // End Locked Block
      }
      catch (GeneralException ex)
      {
        // A GeneralException is reported with its own private detail, while any other exception is
        // reported with its full ToString text.
        MessageReporter.ReportMessage(ex.Message, ex.PrivateMessageOrNull, MessageTypeHint.Error);
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }

      // Writes rawData as a single-page TIFF through tiffImageWriter. The pixel layout depends on
      // the color flag and on the bit depth, which must be 8 or 16. Any other depth throws.
      void SaveSingleImageTiff(string filePath, bool isColorImage, short bitdepth)
      {
        var configuration = new ImageWriteConfiguration
        {
          ImageWritePath = filePath,
          Width = imageWidth_volatile,
          Height = imageHeight_volatile,
          BitsPerChannel = bitdepth,
          ChannelCount = (short)(isColorImage ? 3 : 1),
          Compression = tiffCompressionAlg
        };

        if (bitdepth == 16)
        {
          // The long metadata entry records relevantBits for 16-bit output and 8 for 8-bit output.
          configuration.AddLongMeta(32768, relevantBits);
        }
        else
        {
          configuration.AddLongMeta(32768, 8);
        }

        if (isColorImage)
        {
          // Color data is passed unchanged as multi-channel data, and ChannelCount was set to 3
          // above.
          configuration.RawMultiChannelData = LockableSharedData.rawData;
        }
        else if (bitdepth == 16)
        {
          int pixelCount = imageWidth_volatile * imageHeight_volatile;
          // A raw buffer with exactly one value per pixel is used directly. Any other length is
          // treated as three interleaved values per pixel.
          if (LockableSharedData.rawData.Length == pixelCount)
          {
            configuration.RawSingleChannelData1D = LockableSharedData.rawData;
          }
          else
          {
            configuration.RawSingleChannelData2D = new ushort[configuration.Height, configuration.Width];
            for (long row = 0; row < imageHeight_volatile; row++)
            {
              // Only the first of each three values is kept. For example, with width 4, row 1
              // starts at offset 12 and reads indices 12, 15, 18 and 21.
              long rowOffset = row * imageWidth_volatile * 3L;
              for (long column = 0, sourceIndex = 0; column < imageWidth_volatile; column++, sourceIndex += 3)
              {
                configuration.RawSingleChannelData2D[row, column] = LockableSharedData.rawData[rowOffset + sourceIndex];
              }
            }
          }
        }
        else if (bitdepth == 8)
        {
          // The lookup table covers input values from 0 to 2^relevantBits - 1, which is 0 to 4095
          // for 12 relevant bits, and each raw value is used as an index into it.
          byte[] intensityLut = thorlabs_teldevia_core_cli.BitmapUtilities.GenerateIntensityLUT(0u, (uint)(Math.Pow(2, relevantBits) - 1), (uint)relevantBits);
          int pixelCount = imageWidth_volatile * imageHeight_volatile;
          if (LockableSharedData.rawData.Length == pixelCount)
          {
            configuration.RawSingleChannelData1D = new ushort[pixelCount];
            for (int index = 0; index < LockableSharedData.rawData.Length; index++)
            {
              // Each value is passed through the lookup table before storage, so the 8-bit file
              // holds the table's output, not the raw sensor value.
              configuration.RawSingleChannelData1D[index] = intensityLut[LockableSharedData.rawData[index]];
            }
          }
          else
          {
            configuration.RawSingleChannelData2D = new ushort[configuration.Height, configuration.Width];
            for (long row = 0; row < imageHeight_volatile; row++)
            {
              long rowOffset = row * imageWidth_volatile * 3L;
              for (long column = 0, sourceIndex = 0; column < imageWidth_volatile; column++, sourceIndex += 3)
              {
                configuration.RawSingleChannelData2D[row, column] = intensityLut[LockableSharedData.rawData[rowOffset + sourceIndex]];
              }
            }
          }
        }
        else
        {
          throw new InvalidOperationException("DCx single image save doesn't understand how to save at the requested bitdepth.");
        }

        // A write failure is reported and the host is told the save was cancelled. Nothing is
        // rethrown, so the caller still goes on to announce the save.
        try
        {
          tiffImageWriter.WriteSingleImage(configuration, MessageReporter);
        }
        catch (Exception ex)
        {
          MessageReporter.ReportMessage($"Error saving single-page tiff file '{filePath}':\n {ex.Message}",
            $"Check the log notifications from our tiff writing library.\n{ex}", MessageTypeHint.Error);
          PluginEvents.Host_SingleImageSaveCancelled(this);
        }
      }

      // Draws annotations onto a copy of the display bitmap, so the on-screen image is not
      // changed. Both the copy and the Graphics object are disposed after saving.
      void SaveAnnotatedImage(string filePath, ImageFormat format)
      {
        using (var annotatedBitmap = new Bitmap(LockableSharedData.displayBitmap))
        using (var graphics = Graphics.FromImage(annotatedBitmap))
        {
          DoDrawing(graphics);
          annotatedBitmap.Save(filePath, format);
        }
      }

      // Builds folder, separator, file name, a dot and an extension. The extension is the text
      // after the last dot in SNAPSHOTFILEEXTENSION with its final character removed. For example,
      // "png)" becomes "png".
      string GenerateSavePathFromSaveConfiguration()
      {
        string[] extensionParts = saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Split('.');
        string lastPart = extensionParts[extensionParts.Length - 1];
        return saveConfigurationWindow.FOLDERPATH + Path.DirectorySeparatorChar + saveConfigurationWindow.FILENAME + "." + lastPart.Substring(0, lastPart.Length - 1);
      }

      // Sends the save to a writer chosen by the extension. TIFF uses the raw writer unless
      // annotations are wanted at 8 bits or fewer with no compression. PNG, JPEG and BMP always
      // save the annotated bitmap.
      void PerformImageSave(string savePath, IMAGE_COMPRESSION_ALG compressionAlgorithm, short bitdepth, bool saveAnnotations, bool allowOverwrite)
      {
        string fileExtension = Path.GetExtension(savePath);
        Verify.IsNotNull(fileExtension, "fileExtension");
        string folderPath = Path.GetDirectoryName(savePath);
        // Dialog saves pass allowOverwrite as true and use the chosen path as it is. Quick saves
        // pass false, so the path is rebuilt by GenerateFinalSavePath from the folder, base name
        // and extension.
        string finalSavePath = allowOverwrite
          ? savePath
          : GenerateFinalSavePath(folderPath + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(savePath), fileExtension);

        if (fileExtension.Contains(".tif"))
        {
          // tiffCompressionAlg is set here because SaveSingleImageTiff reads it from the field,
          // not from a parameter.
          tiffCompressionAlg = compressionAlgorithm;
          // The annotated bitmap route is only taken for 8 bits or fewer with no compression.
          // Every other TIFF request goes to the raw writer, which draws no annotations.
          if (saveAnnotations && bitdepth <= 8 && compressionAlgorithm == IMAGE_COMPRESSION_ALG.UNCOMPRESSED)
          {
            SaveAnnotatedImage(finalSavePath, ImageFormat.Tiff);
            AnnounceSaveInformation("Last Image Saved: ", finalSavePath, false);
          }
          else
          {
            SaveSingleImageTiff(finalSavePath, colorCamera && colorMode != ColorMode.Mono12, bitdepth);
            AnnounceSaveInformation("Last Image Saved: ", finalSavePath, true);
          }
        }
        else if (fileExtension.Contains(".png"))
        {
          SaveAnnotatedImage(finalSavePath, ImageFormat.Png);
          AnnounceSaveInformation("Last Image Saved: ", finalSavePath, false);
        }
        else if (fileExtension.Contains(".jpg") || fileExtension.Contains(".jpeg"))
        {
          SaveAnnotatedImage(finalSavePath, ImageFormat.Jpeg);
          AnnounceSaveInformation("Last Image Saved: ", finalSavePath, false);
        }
        else if (fileExtension.Contains(".bmp"))
        {
          SaveAnnotatedImage(finalSavePath, ImageFormat.Bmp);
          AnnounceSaveInformation("Last Image Saved: ", finalSavePath, false);
        }
        else
        {
          MessageReporter.ReportMessage("Plugin attempted to save image in unsupported format.",
            "Ensure the plugin is aware of the image save formats that are supported.", MessageTypeHint.Error);
        }

        // The folder is recorded even for an unsupported extension, and it becomes the save
        // dialog's initial directory on the next save.
        saveConfigurationWindow.LASTSAVEFOLDERPATH = folderPath;
      }

      // Lets the user pick the file and format. The 1-based FilterIndex decides annotations,
      // compression and bit depth, so these cases must match the order of entries in the filter
      // strings.
      void SaveSingleImageViaSaveFileDialog(short bitdepth)
      {
        using (var saveFileDialog = new SaveFileDialog())
        {
          bool usesStandardFilter;
          if (colorCamera && colorMode != ColorMode.Mono12)
          {
            // The color and non-Mono12 branches both use the standard filter, which has five
            // handled entries. The Mono12 filter has seven.
            saveFileDialog.Filter = standardSnapshotSaveFilter;
            usesStandardFilter = true;
          }
          else if (colorMode == ColorMode.Mono12)
          {
            saveFileDialog.Filter = mono12SnapshotSaveFilter;
            usesStandardFilter = false;
          }
          else
          {
            saveFileDialog.Filter = standardSnapshotSaveFilter;
            usesStandardFilter = true;
          }

          saveFileDialog.InitialDirectory = saveConfigurationWindow.LASTSAVEFOLDERPATH;
          // Cancelling the dialog, or a path that fails the write-access check, ends the save
          // without a message from this method.
          if (saveFileDialog.ShowDialog(this) == DialogResult.OK && IsFileWriteAccessAvailable(saveFileDialog.FileName))
          {
            bool saveAnnotations;
            if (usesStandardFilter)
            {
              switch (saveFileDialog.FilterIndex)
              {
                case 1:
                  saveAnnotations = true;
                  break;
                case 2:
                  saveAnnotations = false;
                  break;
                case 3:
                case 4:
                case 5:
                  saveAnnotations = true;
                  break;
                default:
                  throw new InvalidOperationException("Single image save doesn't know whether to save annotations or not with the given save format.");
              }
            }
            else
            {
              switch (saveFileDialog.FilterIndex)
              {
                case 1:
                  saveAnnotations = true;
                  break;
                case 2:
                  saveAnnotations = false;
                  break;
                case 3:
                  saveAnnotations = true;
                  break;
                case 4:
                  saveAnnotations = false;
                  break;
                case 5:
                case 6:
                case 7:
                  saveAnnotations = true;
                  break;
                default:
                  throw new InvalidOperationException("Single image save doesn't know whether to save annotations or not with the given save format.");
              }
            }

            // Only filter indexes 2 and 4 give LZW, and this holds for both filter lists.
            var compressionAlgorithm = saveFileDialog.FilterIndex != 2 && saveFileDialog.FilterIndex != 4
              ? IMAGE_COMPRESSION_ALG.UNCOMPRESSED
              : IMAGE_COMPRESSION_ALG.LZW;
            // The passed depth is kept only for the first two entries and only when it exceeds 8.
            // For example, Mono12 with 16 at index 1 saves at 16 bits, but index 3 saves at 8.
            // Callers that pass 8 always get 8.
            short requestedBitdepth = saveFileDialog.FilterIndex < 3 && bitdepth > 8 ? bitdepth : (short)8;
            PerformImageSave(saveFileDialog.FileName, compressionAlgorithm, requestedBitdepth, saveAnnotations, true);
          }
        }
      }

      // Shared by the color and non-Mono12 modes. It always saves at 8 bits, either through the
      // save dialog or with the quick-save settings.
      void HandleMultiChannelSave()
      {
        if (!saveConfigurationWindow.QUICKSAVEISENABLED)
        {
          SaveSingleImageViaSaveFileDialog(8);
          return;
        }

        var compressionAlgorithm = IMAGE_COMPRESSION_ALG.UNCOMPRESSED;
        if (saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains(".tif") && saveConfigurationWindow.SNAPSHOTFILEEXTENSION.Contains("LZW"))
        {
          compressionAlgorithm = IMAGE_COMPRESSION_ALG.LZW;
        }

        string savePath = GenerateSavePathFromSaveConfiguration();
        if (IsFileWriteAccessAvailable(savePath))
        {
          PerformImageSave(savePath, compressionAlgorithm, 8, saveConfigurationWindow.SAVEANNOTATIONS, false);
        }
      }
    }

    private void tsbSelectROI_Click(object sender, EventArgs e)
    {
      try
      {
        Clear_Annotate_Display();
        // The ROI button's click toggles tsbCropToROI, and the cursor is updated to match the new
        // state.
        tsbCropToROI.Checked = !tsbCropToROI.Checked;
        UpdateCursor();
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    private void tsbSettings_Click(object sender, EventArgs e)
    {
      try
      {
        Open_Settings();
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
        // The Settings button is turned back on in the catch, so it can still be clicked after
        // Open_Settings fails.
        tsbSettings.Enabled = true;
      }
    }

    /// <summary>
    /// Arms the configured trigger and requests one frame without waiting for it to arrive.
    /// </summary>
    private void tsbSnapshotTrigger_Click(object sender, EventArgs e)
    {
      try
      {
        ResetNumberOfFramesReceived();
        lock (LockableSharedData)
        {
          // As in the continuous trigger handler, the trigger is turned off before the first
          // exposure-range read so both the free-run and triggered ranges are stored.
          Status status = LockableSharedData.camera.Trigger.Set(TriggerMode.Off);
          if (status != Status.Success)
          {
            throw new GeneralException(
              "Error turning off trigger mode: " + IDSReturnCodes.GetPublicMessage(status),
              IDSReturnCodes.GetPrivateMessage(status));
          }

          LockableSharedData.camera.Timing.Exposure.GetRange(out var exposureRange);
          LockableSharedData.freeRunRangeEXP = exposureRange;
          status = LockableSharedData.camera.Trigger.Set(trigMode);
          if (status != Status.Success)
          {
            throw new GeneralException(
              $"Error setting trigger mode to {trigMode}: {IDSReturnCodes.GetPublicMessage(status)}",
              IDSReturnCodes.GetPrivateMessage(status));
          }

          LockableSharedData.camera.Timing.Exposure.GetRange(out exposureRange);
          LockableSharedData.triggerRangeEXP = exposureRange;
          idsSettingsDialog.IsLongTermEnabled = true;
          // DontWait returns at once. The frame arrives later, when the trigger fires.
          status = LockableSharedData.camera.Acquisition.Freeze(DeviceParameter.DontWait);
          if (status != Status.Success)
          {
            throw new GeneralException(
              "Error acquiring snapshot: " + IDSReturnCodes.GetPublicMessage(status),
              IDSReturnCodes.GetPrivateMessage(status));
          }
        }

        // These buttons are updated after the lock is released, and only when every camera call
        // succeeded.
        tsbVideo.Checked = false;
        tsbContinuousTrigger.Checked = false;
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    private void tsbVideo_Click(object sender, EventArgs e)
    {
      try
      {
        ResetNumberOfFramesReceived();
        // The button is toggled before SetVideoModeEnabled is called, so the method receives the
        // new state. Turning video off returns right after that call.
        tsbVideo.Checked = !tsbVideo.Checked;
        SetVideoModeEnabled(tsbVideo.Checked);
        if (!tsbVideo.Checked)
        {
          return;
        }

        // A failure here is only reported, not thrown, so the free-run exposure range is still
        // read and stored.
        Status status = LockableSharedData.camera.Trigger.Set(TriggerMode.Off);
        if (status != Status.Success)
        {
          MessageReporter.ReportMessage("Error set trigger mode: " + IDSReturnCodes.GetPublicMessage(status),
            IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Error);
        }

        LockableSharedData.camera.Timing.Exposure.GetRange(out var exposureRange);
        LockableSharedData.freeRunRangeEXP = exposureRange;
        idsSettingsDialog.IsLongTermEnabled = false;
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    /// <summary>
    /// The view rectangle is set to 1 by 1 only when an image exists. Update_Rects then recomputes
    /// the layout from viewRect before a repaint is requested.
    /// </summary>
    private void tspFit1to1_Click(object sender, EventArgs e)
    {
      try
      {
        lock (LockableSharedData) // Start Locked Block
        {
          if (LockableSharedData.displayBitmap != null)
          {
            viewRect = new RectangleF(0, 0, 1, 1);
            Update_Rects();
            RequestInvalidation__thread_safe();
          }
        } // End Locked Block
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    private void tspFit1to2_Click(object sender, EventArgs e)
    {
      try
      {
        lock (LockableSharedData) // Start Locked Block
        {
          if (LockableSharedData.displayBitmap != null)
          {
            // Same as tspFit1to1_Click, but with a 2 by 2 view rectangle.
            viewRect = new RectangleF(0, 0, 2, 2);
            Update_Rects();
            RequestInvalidation__thread_safe();
          }
        } // End Locked Block
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }

    private void tspFitWindow_Click(object sender, EventArgs e)
    {
      try
      {
        // All resizing work is done by UpdateDisplaySize__can_be_invoked_on_worker_thread. This
        // handler only adds error reporting.
        UpdateDisplaySize__can_be_invoked_on_worker_thread();
      }
      catch (Exception ex)
      {
        MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
      }
    }
  }
}
