/*
 * Refreshes the live window's display, status bar, profile windows, plugins and dropped-frame
 * statistics from the most recently received frame, and runs the disk-space and video-size checks
 * used before writing files. Most methods lock liveWindowLockableSharedData before reading
 * ImageInfo_orNull, DisplayBitmapOrNull or BitDepth, so they see one consistent frame.
 * UpdateUIAfterNotificationCallback_runsOnMainThread is the UI-thread hub: under that lock it
 * finishes snapshots, raises the bit-depth event, pushes display settings, refreshes dropped
 * frames, profiles and the pixel readout, feeds plugins and the peek window, sets the frame
 * counter, and then resizes the view if requested.
 * UpdateDroppedFramesPercentage_RunsOnWorkerThread keeps its own ring buffers and publishes only a
 * text result into the shared data. The display path runs UpdateDisplayParameters, then
 * UpdateBitmapLUTs, UpdateDisplayBitmap and a repaint request.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using thorlabs_teldevia_core_cli;

namespace Thorlabs.TELDEVIA.SolneNo;

public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
{
    /// <summary>
    /// Rebuilds the output lookup tables of both color processors for the given bit depth. One
    /// table is built per processor and assigned to its red, green and blue outputs, so all three
    /// channels get the same curve. The lock keeps each processor's three assignments together with
    /// respect to other code that takes the same lock.
    /// </summary>
    public void UpdateColorLUTs(int bitDepth)
    {
        // The black level is read once, outside the lock, so the sRGB and linear tables subtract
        // the same value.
        int blackPointToSubtract = TELDEVIACameraSettingsDialog.BlackLevel_fromUi;
        lock (liveWindowLockableSharedData)
        {
            var standardSrgbLut = RGB_LUTs.GetStandardRGB_LUT(bitDepth, 2.4, blackPointToSubtract);
            liveWindowLockableSharedData.sRGBColorProcessor.SetRedOutputTransformLookupTable(standardSrgbLut);
            liveWindowLockableSharedData.sRGBColorProcessor.SetGreenOutputTransformLookupTable(standardSrgbLut);
            liveWindowLockableSharedData.sRGBColorProcessor.SetBlueOutputTransformLookupTable(standardSrgbLut);
            var standardLinearRGB_lut = RGB_LUTs.GetLinearRGB_LUT(bitDepth, blackPointToSubtract);
            liveWindowLockableSharedData.linearRGBColorProcessor.SetRedOutputTransformLookupTable(standardLinearRGB_lut);
            liveWindowLockableSharedData.linearRGBColorProcessor.SetGreenOutputTransformLookupTable(standardLinearRGB_lut);
            liveWindowLockableSharedData.linearRGBColorProcessor.SetBlueOutputTransformLookupTable(standardLinearRGB_lut);
        }
    }

    /// <summary>
    /// Shows a crosshair while the analysis-ROI tool is checked or an ROI is being dragged;
    /// otherwise the cursor follows the annotation mode. Cursors.No is the fallback when the custom
    /// pan or annotate cursor field is null.
    /// </summary>
    private void UpdateCursor()
    {
        pbDisplay.Cursor = ((!tsbAnalysisROI.Checked && !IsDraggingROI) ? (AnnotateMode switch
        {
            AnnotationMode.NONE => panCursor ?? Cursors.No,
            AnnotationMode.TEXT => Cursors.IBeam,
            _ => annotateCursor ?? Cursors.No,
        }) : Cursors.Cross);
    }

    /// <summary>
    /// Replaces the shared display bitmap with one rendered from the current raw frame.
    /// ImageInfo_orNull is dereferenced without a check, so a frame must already be present;
    /// UpdateDisplayParameters checks this before calling.
    /// </summary>
    private void UpdateDisplayBitmap()
    {
        lock (liveWindowLockableSharedData)
        {
            // The old bitmap is removed from the shared field before it is disposed, so the field
            // never holds a disposed object while the new one is being built.
            if (liveWindowLockableSharedData.DisplayBitmapOrNull != null)
            {
                Bitmap oldBitmapObject = liveWindowLockableSharedData.DisplayBitmapOrNull;
                liveWindowLockableSharedData.DisplayBitmapOrNull = null;
                oldBitmapObject.Dispose();
            }
            if (pseudocolorMethod.isUsingPseudocolor)
            {
                // Pseudocolor path: the helper returns a new bitmap colored through
                // m_pseudoColorLUT.
                liveWindowLockableSharedData.DisplayBitmapOrNull = BitmapUtilities.GetBitmapUsingPseudoColorLUT(liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels, m_pseudoColorLUT);
            }
            else
            {
                // Intensity path: a 24bpp RGB bitmap of the frame's width and height comes from
                // reusableBitmapsDisplay, and the next call fills it in place through
                // m_intensityLUT.
                liveWindowLockableSharedData.DisplayBitmapOrNull = reusableBitmapsDisplay.GetBitmap(liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, PixelFormat.Format24bppRgb);
                BitmapUtilities.GetBitmapUsingIntensityLUT(liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels, m_intensityLUT, liveWindowLockableSharedData.DisplayBitmapOrNull);
            }
            // The full-scale indicators are drawn over whichever bitmap was just produced, using
            // the saturation data and bit depth.
            if (isRequestingFullScaleIndicators)
            {
                BitmapUtilities.GetBitmapWithFullScaleIndicators(liveWindowLockableSharedData.DisplayBitmapOrNull, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, liveWindowLockableSharedData.intensitySaturatedPolarizationData, liveWindowLockableSharedData.BitDepth, 1);
            }
        }
    }

    /// <summary>
    /// Always stores the new display range. The bitmap is rebuilt only when a frame exists and
    /// AdjustImage is true, and the lookup tables are rebuilt first so the bitmap is regenerated
    /// after them; a repaint is then requested.
    /// </summary>
    internal void UpdateDisplayParameters(double Min, double Max, bool AdjustImage)
    {
        lock (liveWindowLockableSharedData)
        {
            displayMinimumIntensity = Min;
            displayMaximumIntensity = Max;
            if (liveWindowLockableSharedData.ImageInfo_orNull != null && AdjustImage)
            {
                UpdateBitmapLUTs((uint)liveWindowLockableSharedData.BitDepth);
                UpdateDisplayBitmap();
                RequestInvalidation__thread_safe();
            }
        }
    }

    /// <summary>
    /// Fits the whole image into the picture box. Each ratio is image pixels per display pixel, and
    /// the larger one wins, so the tighter axis decides. Example: a 2048x1536 image in a 1024x512
    /// box gives x 2.0 and y 3.0, so the scale is 3.0. viewRect keeps the origin at 0,0 and stores
    /// that scale as its width and height. Nothing happens while no display bitmap exists.
    /// </summary>
    private void UpdateDisplaySize()
    {
        lock (liveWindowLockableSharedData)
        {
            if (liveWindowLockableSharedData.DisplayBitmapOrNull != null)
            {
                float xResizeRatio = (float)lastReceivedImageWidth_pixels / (float)pbDisplay.Width;
                float yResizeRatio = (float)lastReceivedImageHeight_pixels / (float)pbDisplay.Height;
                float maxResizeRatio = Math.Max(xResizeRatio, yResizeRatio);
                viewRect = new RectangleF(0f, 0f, maxResizeRatio, maxResizeRatio);
                Update_Rects();
                RequestInvalidation__thread_safe();
            }
        }
    }

    /// <summary>
    /// The dropped-frame count changes only during live capture or movie recording, or while a
    /// timed-series dialog exists; otherwise the previous count stays. The frame-group label is
    /// refreshed in every case.
    /// </summary>
    private void UpdateDroppedFrames()
    {
        lock (liveWindowLockableSharedData)
        {
            if (tsbLiveCapture.Checked || tsbCreateMovie.Checked || m_timedSeriesDialog != null)
            {
                // The count is forced to 0 when nothing was dropped or the display of dropped
                // frames is turned off, and 0 makes UpdateFrameGroup leave out its suffix.
                m_frameGroupData.m_droppedFrameCount = (uint)((liveWindowLockableSharedData.DroppedFrames != 0 && isDroppedFramesVisible) ? ((int)liveWindowLockableSharedData.DroppedFrames) : 0);
            }
            UpdateFrameGroup();
        }
    }

    /// <summary>
    /// newSuccessfulFrames and newDroppedFrames are ring buffers of rollingFrameWindowLength slots.
    /// headIndex is the next slot to write and tailIndex is the oldest slot in the window. Both
    /// indices always advance together, so the window keeps a fixed length. Only the resulting text
    /// is written under the shared lock; the indices and buffers are not locked here.
    /// </summary>
    private void UpdateDroppedFramesPercentage_RunsOnWorkerThread(uint frameNumber)
    {
        try
        {
            // The previous head slot wraps around: when headIndex is 0, the last slot holds the
            // newest frame number.
            int prevHeadIndex = headIndex - 1 < 0 ? rollingFrameWindowLength - 1 : headIndex - 1;
            ulong prevHead = newSuccessfulFrames[prevHeadIndex];
            // A frame number not greater than the newest recorded one (a repeat or an out-of-order
            // frame) is ignored. This check also keeps the unsigned subtraction below from
            // wrapping.
            if (frameNumber <= prevHead)
            {
                return;
            }
            // Each missing frame number gets its own slot, holding the current cumulative dropped
            // count, so the window spans frame numbers rather than callbacks. Example: newest 10
            // and frameNumber 13 fills slots for 11 and 12, then 13 is written at the head.
            while (frameNumber - prevHead > 1)
            {
                prevHead++;
                newSuccessfulFrames[headIndex] = prevHead;
                newDroppedFrames[headIndex] = liveWindowLockableSharedData.DroppedFrames;
                if (++headIndex >= rollingFrameWindowLength)
                {
                    headIndex = 0;
                }
                if (++tailIndex >= rollingFrameWindowLength)
                {
                    tailIndex = 0;
                }
            }
            newSuccessfulFrames[headIndex] = frameNumber;
            newDroppedFrames[headIndex] = liveWindowLockableSharedData.DroppedFrames;
            // The window's span is the difference in frame numbers between head and tail. Dropped
            // frames are the growth of the cumulative counter over the same slots, and the
            // percentage is dropped/(span+dropped). Example: frames 10 to 110 give 100 and
            // counters 5 to 25 give 20, so 20/120*100 is shown as "16.67%" ("0.##" keeps at most
            // two decimals).
            ulong totalFrames = newSuccessfulFrames[headIndex] - newSuccessfulFrames[tailIndex];
            ulong droppedFramesInWindow = newDroppedFrames[headIndex] - newDroppedFrames[tailIndex];
            ulong framesInWindow = totalFrames + droppedFramesInWindow;
            // A fixed string replaces the division when the window holds no frames, avoiding a
            // division by zero.
            string dropFramesPercentage = (framesInWindow == 0) ? "Dropped Frames : 0.0%" : ("Dropped Frames: " + ((double)droppedFramesInWindow / (double)framesInWindow * 100.0).ToString("0.##") + "%");
            lock (liveWindowLockableSharedData)
            {
                liveWindowLockableSharedData.droppedFramesPercentage = dropFramesPercentage;
            }
            // The head and tail advance only after the write, so the next call writes into a fresh
            // slot and the oldest entry leaves the window.
            if (++headIndex >= rollingFrameWindowLength)
            {
                headIndex = 0;
            }
            if (++tailIndex >= rollingFrameWindowLength)
            {
                tailIndex = 0;
            }
        }
        catch (Exception innerException)
        {
            // The original exception is kept as the inner exception under a message that names
            // this calculation.
            throw new Exception("Error calculating the dropped frames percentage", innerException);
        }
    }

    /// <summary>
    /// Rebuilds the frame-group label, for example "FPS = 29.9  Frame = 120  Dropped Frames = 3";
    /// the dropped part is left out when the count is 0.
    /// </summary>
    private void UpdateFrameGroup()
    {
        tsslFrameGroup.Text = "FPS = " + m_frameGroupData.m_FPS.ToString("F1") + "  Frame = " + m_frameGroupData.m_frameNumber;
        if (m_frameGroupData.m_droppedFrameCount != 0)
        {
            tsslFrameGroup.Text += "  Dropped Frames = " + m_frameGroupData.m_droppedFrameCount;
        }
    }

    /// <summary>
    /// Exceptions are reported and not rethrown. Saving is enabled only when no movie is being
    /// recorded, no timed-series dialog is visible, and a display bitmap exists. Enabled is written
    /// only when it changes.
    /// </summary>
    private void UpdateGUI_noThrow()
    {
        try
        {
            UpdateAutoexposureNotification();
            bool timedSeriesDialogRunning = m_timedSeriesDialog?.Visible == true;
            bool canSaveBitmapToDisk = (!tsbCreateMovie.Checked && !timedSeriesDialogRunning && (liveWindowLockableSharedData.DisplayBitmapOrNull != null));
            if (tsbSaveImage.Enabled != canSaveBitmapToDisk)
            {
                tsbSaveImage.Enabled = canSaveBitmapToDisk;
            }
        }
        catch (Exception exc)
        {
            MessageReporter.ReportMessage(exc.Message, exc.ToString(), default(MessageTypeHint));
        }
    }

    /// <summary>
    /// Runs only when the histogram form is visible and a frame exists. The histogram is built at
    /// most once per frame, using the analysis ROI, and is cached on the ImageInfo so later calls
    /// for the same frame reuse it.
    /// </summary>
    private void SetFormHistogramData_generateIfNeeded()
    {
        lock (liveWindowLockableSharedData)
        {
            if (formThorCamHistogram.Visible && liveWindowLockableSharedData.ImageInfo_orNull != null)
            {
                if (liveWindowLockableSharedData.ImageInfo_orNull.Histogram_orNull == null)
                {
                    GenerateAHistogramFromFrameData(isUseRoi: true, out var histogram);
                    liveWindowLockableSharedData.ImageInfo_orNull.Histogram_orNull = histogram;
                }
                formThorCamHistogram.SetImageData(liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, (uint)liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels, (uint)liveWindowLockableSharedData.BitDepth, isColor ? ImageDataFormat.Color : ImageDataFormat.Monochrome, polarMinScaleValue, polarMaxScaleValue, dataUnitSymbol, dataUnitLabel, liveWindowLockableSharedData.ImageInfo_orNull.Histogram_orNull);
            }
        }
    }

    /// <summary>
    /// Recomputes the fit scale and the on-screen image rectangle. It then moves the ROI and the
    /// line-profile point so they keep the same place relative to the image. oldFullRect must be
    /// captured before anything changes. UpdateROIRect must run before UpdateLineProfilePoint
    /// because it sets the shared deltaW and deltaH.
    /// </summary>
    private void UpdateImageDisplaySize()
    {
        float deltaW;
        float deltaH;
        RectangleF oldFullRect = fullRect;
        UpdateViewRectangle();
        UpdateFullRect();
        UpdateROIRect();
        UpdateLineProfilePoint();
        RequestInvalidation__thread_safe();
        void UpdateViewRectangle()
        {
            float xResizeRatio = (float)lastReceivedImageWidth_pixels / (float)pbDisplay.Width;
            float yResizeRatio = (float)lastReceivedImageHeight_pixels / (float)pbDisplay.Height;
            float maxResizeRatio = Math.Max(xResizeRatio, yResizeRatio);
            viewRect = new RectangleF(0f, 0f, maxResizeRatio, maxResizeRatio);
        }
        void UpdateFullRect()
        {
            // viewRect.X and Y are 0 here, so the offsets are 0. The size is image pixels divided
            // by the scale; for example, 2048/3.0 rounds to 683 and 1536/3.0 gives 512.
            int xoffset = (int)Math.Round(viewRect.X * (float)pbDisplay.Width / viewRect.Width);
            int yoffset = (int)Math.Round(viewRect.Y * (float)pbDisplay.Height / viewRect.Height);
            int width = (int)Math.Round((float)lastReceivedImageWidth_pixels / viewRect.Width);
            int height = (int)Math.Round((float)lastReceivedImageHeight_pixels / viewRect.Height);
            fullRect = new RectangleF(-xoffset, -yoffset, width, height);
        }
        void UpdateROIRect()
        {
            // The scale factors are new size over old size. When the old rectangle had no size,
            // for example before the first layout, both factors become 1, which replaces any
            // infinite or NaN result of the division.
            deltaW = fullRect.Width / oldFullRect.Width;
            deltaH = fullRect.Height / oldFullRect.Height;
            if (Thorlabs.TELDEVIA.Core.Utilities.IsAlmostZero(oldFullRect.Width) || Thorlabs.TELDEVIA.Core.Utilities.IsAlmostZero(oldFullRect.Height))
            {
                deltaH = 1f;
                deltaW = 1f;
            }
            // The ROI's offset from the old image origin is scaled and re-anchored at the new
            // origin, and its size is scaled too. Example: when the full width goes from 1000 to
            // 500, an ROI 200 px from the origin moves to 100 px and its width halves.
            var deltaX = analysisRoiScreenRect.X - oldFullRect.X;
            var deltaY = analysisRoiScreenRect.Y - oldFullRect.Y;
            analysisRoiScreenRect = new RectangleF(fullRect.X + deltaX * deltaW, fullRect.Y + deltaY * deltaH, analysisRoiScreenRect.Width * deltaW, analysisRoiScreenRect.Height * deltaH);
        }
        void UpdateLineProfilePoint()
        {
            // Applies the same mapping to the line-profile point and rounds it to whole pixels.
            lineProfilePt = new Point((int)Math.Round(fullRect.X + (lineProfilePt.X - oldFullRect.X) * deltaW),
                                      (int)Math.Round(fullRect.Y + (lineProfilePt.Y - oldFullRect.Y) * deltaH));
        }
    }

    /// <summary>
    /// Works only on the UI thread; on a worker thread it just reports a message. It returns
    /// without a repaint when the profile point does not map into the image or no frame exists.
    /// </summary>
    private void UpdateLineProfiles()
    {
        if (InvokeRequired)
        {
            MessageReporter.ReportMessage("Cannot update the histogram from a worker thread.");
        }
        else
        {
            lock (liveWindowLockableSharedData)
            {
                // The largest raw value at the current bit depth, for example 4095 for 12 bits; it
                // is passed to the profile windows as a ushort.
                decimal dataScalingMaxValue = (decimal)(Math.Pow(2.0, liveWindowLockableSharedData.BitDepth) - 1.0);
                if (!Convert_Mouse_To_Image_Coord(lineProfilePt, out var p) || liveWindowLockableSharedData.ImageInfo_orNull == null)
                {
                    return;
                }
                if (lineProfileWindowHorizontal?.Visible == true && showHorizontalLine)
                {
                    // Copies row p.Y pixel by pixel, with each pixel's channels kept together,
                    // into a buffer of width times channels values. The window is left unchanged
                    // when the row lies outside the image.
                    ushort[] intensityHoriz = new ushort[liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width * liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels];
                    if (p.Y >= 0 && p.Y < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height)
                    {
                        int index = 0;
                        for (int i = 0; i < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width; i++)
                        {
                            for (int j = 0; j < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels; j++)
                            {
                                intensityHoriz[index++] = liveWindowLockableSharedData.ImageInfo_orNull.RawImageData[p.Y, i, j];
                            }
                        }
                        // Three channels are sent as BGR_48Bit; any other channel count is sent as
                        // GRAY_12bit.
                        lineProfileWindowHorizontal.SetData(intensityHoriz, (ushort)dataScalingMaxValue, (liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3) ? LineProfileWindow.DataStructure.BGR_48Bit : LineProfileWindow.DataStructure.GRAY_12bit, polarMinScaleValue, polarMaxScaleValue, liveWindowLockableSharedData.BitDepth, dataUnitSymbol, currentImagePolarizationTransformType.ToString());
                    }
                }
                if (lineProfileWindowVertical?.Visible == true && showVerticalLine)
                {
                    // Copies column p.X top to bottom in the same interleaved layout, with a
                    // matching bounds check on the column.
                    ushort[] intensityVert = new ushort[liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height * liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels];
                    if (p.X >= 0 && p.X < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width)
                    {
                        int index2 = 0;
                        for (int k = 0; k < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height; k++)
                        {
                            for (int j = 0; j < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels; j++)
                            {
                                intensityVert[index2++] = liveWindowLockableSharedData.ImageInfo_orNull.RawImageData[k, p.X, j];
                            }
                        }
                        lineProfileWindowVertical.SetData(intensityVert, (ushort)dataScalingMaxValue, (liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3) ? LineProfileWindow.DataStructure.BGR_48Bit : LineProfileWindow.DataStructure.GRAY_12bit, polarMinScaleValue, polarMaxScaleValue, liveWindowLockableSharedData.BitDepth, dataUnitSymbol, currentImagePolarizationTransformType.ToString());
                    }
                }
                RequestInvalidation__thread_safe();
            }
        }
    }

    /// <summary>
    /// Raises AcquisitionStateChangedEvent with isRunning for both arguments; this does nothing
    /// when there are no subscribers.
    /// </summary>
    internal void UpdateSettingsRunningStateForTimedSeries(bool isRunning)
    {
        this.AcquisitionStateChangedEvent?.Invoke(isRunning, isRunning);
    }

    /// <summary>
    /// The help text is rebuilt from scratch on each call. While annotating, right click returns to
    /// pan. Otherwise, right click cancels the ROI, and that hint appears only when the ROI differs
    /// from the full image rectangle.
    /// </summary>
    private void UpdateStatusBar()
    {
        tsslHelpText.Text = "Mouse wheel = Zoom";
        if (AnnotateMode == AnnotationMode.NONE)
        {
            tsslHelpText.Text += ", left click = pan";
        }
        if (AnnotateMode != AnnotationMode.NONE)
        {
            tsslHelpText.Text += ", right click = return to pan";
        }
        else if (analysisRoiScreenRect != fullRect)
        {
            tsslHelpText.Text += ", right click = cancel ROI";
        }
    }

    private void UpdateUIAfterNotificationCallback_runsOnMainThread()
    {
        // The whole method runs under the shared lock, and each sub-update has its own try block
        // so one failure does not skip the steps after it.
        Verify.IsFalse(InvokeRequired, "Expected to run only on the UI thread.");
        lock (liveWindowLockableSharedData)
        {
            bool stopSettingsTabRunning = false;
            // A snapshot counts as finished when no snap is pending, live capture is off, timed
            // series is neither enabled nor tagged, no multipage TIFF is being saved and no movie
            // is recording. tsbTimedSeries.Tag must hold a bool for the cast to succeed. A
            // finished snapshot also makes the frame counter show 1.
            if (!liveWindowLockableSharedData.DoSnap && !tsbLiveCapture.Checked && !tsbTimedSeries.Enabled && !(bool)tsbTimedSeries.Tag && !isSavingMultipageTiff_volatile && !tsbCreateMovie.Checked)
            {
                stopSettingsTabRunning = true;
                TerminateSnapshot_runsOnMainThread();
            }
            if (liveWindowLockableSharedData.PixelDepthChanged)
            {
                try
                {
                    // The flag is cleared before the event is raised, so a handler that throws
                    // does not cause the event to repeat on every callback.
                    liveWindowLockableSharedData.PixelDepthChanged = false;
                    this.ImageBitDepthChangedEvent?.Invoke((uint)liveWindowLockableSharedData.BitDepth);
                }
                catch (Exception exc)
                {
                    MessageReporter.ReportMessage(exc.Message, exc.ToString());
                }
            }
            // Display settings are pushed only when the scaling range changes or, for
            // non-polarized images, when pseudocolor support no longer matches
            // isForcedUnprocessed, so they are not reset on every frame.
            if (displaySettings.GetMaxDataScalingValue() != polarMaxScaleValue || displaySettings.GetMinDataScalingValue() != polarMinScaleValue || (!isPolarized && displaySettings.IsSupportingPseudocolor() != isForcedUnprocessed))
            {
                displaySettings.SetData(polarMinScaleValue, polarMaxScaleValue, isForcedUnprocessed, polarTransform);
            }
            // Copies the percentage text that the worker-thread calculation stored in the shared
            // data into the settings dialog.
            TELDEVIACameraSettingsDialog.UpdateDroppedFramesPercentageText(liveWindowLockableSharedData.droppedFramesPercentage);
            try
            {
                UpdateDroppedFrames();
            }
            catch (Exception exc2)
            {
                MessageReporter.ReportMessage(exc2.Message, exc2.ToString());
            }
            try
            {
                PerformProfile();
            }
            catch (Exception exc3)
            {
                MessageReporter.ReportMessage(exc3.Message, exc3.ToString());
            }
            try
            {
                UpdateXYIStatus();
            }
            catch (Exception exc4)
            {
                MessageReporter.ReportMessage(exc4.Message, exc4.ToString());
            }
            if (liveWindowLockableSharedData.ImageInfo_orNull != null)
            {
                try
                {
                    // Plugin image data is built only when some plugin listens. The screen ROI is
                    // converted to image coordinates for it, and the bitmap is passed with the
                    // last frame number.
                    if (PluginEvents.Host_PluginsListeningToUpdateData())
                    {
                        PluginEvents.Host_UpdateData(this, new Thorlabs.TELDEVIA.ThorCamInterfaces.ImageData(liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels, liveWindowLockableSharedData.BitDepth, Convert_Screen_To_Image_Rectangle()));
                    }
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull != null)
                    {
                        PluginEvents.Host_UpdateBitmap(this, liveWindowLockableSharedData.DisplayBitmapOrNull, liveWindowLockableSharedData.LastFrameNumber);
                    }
                }
                catch (Exception exc5)
                {
                    MessageReporter.ReportMessage(exc5.Message, exc5.ToString());
                }
            }
            // The peek window is fed only while it is visible and raw data exists, using the last
            // received dimensions.
            if (m_peekWindow?.Visible == true && liveWindowLockableSharedData.ImageInfo_orNull?.RawImageData != null)
            {
                try
                {
                    m_peekWindow.SetData(liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, lastReceivedImageWidth_pixels, lastReceivedImageHeight_pixels, (liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3) ? LineProfileWindow.DataStructure.BGR_48Bit : LineProfileWindow.DataStructure.GRAY_12bit, polarMinScaleValue, polarMaxScaleValue, liveWindowLockableSharedData.BitDepth, dataUnitSymbol);
                }
                catch (Exception exc6)
                {
                    MessageReporter.ReportMessage(exc6.Message, exc6.ToString());
                }
            }
            // The counter shows 1 after a finished snapshot, the software-triggered count while
            // the timed-series dialog is visible, and otherwise the camera's last frame number.
            m_frameGroupData.m_frameNumber = (stopSettingsTabRunning ? 1u : ((m_timedSeriesDialog?.Visible != true) ? liveWindowLockableSharedData.LastFrameNumber : m_softwareTriggeredFramesReceived));
            UpdateFrameGroup();
            // A dimension change takes precedence and also rescales the ROI and profile point. If
            // both flags are set, only the dimension change is handled, and the display-size
            // request stays set for a later callback.
            if (isDimensionsChangedFlag)
            {
                isDimensionsChangedFlag = false;
                UpdateImageDisplaySize();
            }
            else if (isUpdateDisplaySizeRequested)
            {
                isUpdateDisplaySizeRequested = false;
                UpdateDisplaySize();
            }
        }
    }
    /// <summary>
    /// Shows the mouse position in image coordinates and the value of the pixel under it. It
    /// returns early when the mouse point does not map into the image and reports a message when
    /// called from a worker thread.
    /// </summary>
    private void UpdateXYIStatus()
    {
        lock (liveWindowLockableSharedData)
        {
            if (InvokeRequired)
            {
                MessageReporter.ReportMessage("Cannot update the XYI status from a worker thread.");
            }
            else
            {
                if (!Convert_Mouse_To_Image_Coord(mousePt, out m_imagePoint))
                {
                    return;
                }
                try
                {
                    if (!IsDisposed && GetIsRawDataValidAndContainsPoint__shared_data_must_be_locked(m_imagePoint))
                    {
                        if (liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 1)
                        {
                            // Label widths are set from template text, so the width does not
                            // follow the digits of the current value.
                            SetStatusBarLabelWidth("X = 5000  Y = 5000 ", tsslMousePosition);
                            tsslMousePosition.Text = "X = " + m_imagePoint.X.ToString() + "  Y = " + m_imagePoint.Y.ToString();
                            SetStatusBarLabelWidth("Intensity = XXXXXX ", tsslIntensityValue1);
                            double dataScalingMaxValue = Math.Pow(2.0, liveWindowLockableSharedData.BitDepth) - 1.0;
                            // In a mono frame the value sits at row times width plus column.
                            ushort dataPointIntensity = liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D[liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width * m_imagePoint.Y + m_imagePoint.X];
                            double scalingRatio = (double)polarMaxScaleValue / dataScalingMaxValue;
                            // The raw value is mapped onto the polar scale:
                            // raw*(max/(2^bits-1))+min. Example: 12 bits, range 0 to 360 and raw
                            // 2048 give about 180.04. Whole results are shown without decimals.
                            double scaledIntensity = (double)(uint)dataPointIntensity * scalingRatio + (double)polarMinScaleValue;
                            string label = (isPolarized && currentImagePolarizationTransformType != PolarizationTransformType.NONE) ? dataUnitLabel : "Intensity";
                            tsslIntensityValue1.Text = label + " = " + (Thorlabs.TELDEVIA.Core.Utilities.IsAlmostZero(scaledIntensity % 1.0) ? scaledIntensity.ToString("0") : scaledIntensity.ToString("0.00")) + dataUnitSymbol;
                            tsslIntensityValue2.Visible = false;
                            tsslIntensityValue3.Visible = false;
                        }
                        else
                        {
                            SetStatusBarLabelWidth("X = 5000  Y = 5000 ", tsslMousePosition);
                            tsslMousePosition.Text = "X = " + m_imagePoint.X.ToString() + "  Y = " + m_imagePoint.Y.ToString();
                            // Color pixels hold three values stored blue, green, red, so red is at
                            // +2. Example: width 100 and point (5,2) give 100*3*2+15 = 615, with
                            // red at 617.
                            int base_index = liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width * 3 * m_imagePoint.Y + m_imagePoint.X * 3;
                            tsslIntensityValue2.Visible = true;
                            tsslIntensityValue3.Visible = true;
                            SetStatusBarLabelWidth("R = 16384 ", tsslIntensityValue1);
                            SetStatusBarLabelWidth("G = 16384 ", tsslIntensityValue2);
                            SetStatusBarLabelWidth("B = 16384 ", tsslIntensityValue3);
                            tsslIntensityValue1.Text = "R = " + liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D[base_index + 2];
                            tsslIntensityValue2.Text = "G = " + liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D[base_index + 1];
                            tsslIntensityValue3.Text = "B = " + liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D[base_index];
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageReporter.ReportMessage(exc.Message, exc.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Returns true to continue recording. When either dimension exceeds 2048 and the user cancels
    /// the warning, the record button is reset to its stopped state, plugins are told only if they
    /// made the request, the view is repainted and false is returned.
    /// </summary>
    private bool WarnUserAboutBadMJPEGDimensions(bool requestFromPlugin)
    {
        if (lastReceivedImageWidth_pixels > 2048 || lastReceivedImageHeight_pixels > 2048)
        {
            string message = "You are trying to create a Motion JPEG video with an image dimension greater than 2048.  This will still be readable by ImageJ and other 3rd party players, but the default Windows codec will have problems.";
            DialogResult dialogResult = MessageBox.Show(message, "Warning!", MessageBoxButtons.OKCancel);
            if (dialogResult == DialogResult.Cancel)
            {
                tsbCreateMovie.Checked = false;
                tsbCreateMovie.Text = "Start Recording";
                tsbCreateMovie.Image = Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Save_rec_32;
                if (requestFromPlugin)
                {
                    PluginEvents.Host_RecordingCancelled(this);
                }
                pbDisplay.Invalidate();
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads ImageInfo_orNull without locking, so the caller must hold the shared lock, as
    /// SetFormHistogramData does. Without a frame it outputs a null histogram; isUseRoi chooses
    /// between the analysis ROI and the full frame.
    /// </summary>
    private void GenerateAHistogramFromFrameData(bool isUseRoi, out int[][] histogram)
    {
        ImageInformation imageInfo = liveWindowLockableSharedData.ImageInfo_orNull;
        if (imageInfo == null)
        {
            histogram = null;
            return;
        }
        var format = imageInfo.IsColor ? ImageDataFormat.Color : ImageDataFormat.Monochrome;
        System.Drawing.Rectangle roi = (isUseRoi ? imageInfo.AnalysisRoi : imageInfo.FullFrameRoi);
        Thorlabs.TELDEVIA.Core.Utilities.GenerateHistogram(imageInfo.RawImageData.UShort1D, (uint)imageInfo.RawImageData.Width, (uint)imageInfo.RawImageData.Channels, (uint)imageInfo.RawImageData.BitsDepth, format, roi, out histogram);
    }

    /// <summary>
    /// Returns true (stop) when free space is at or below the warning threshold and the user does
    /// not answer Yes, or when reading the drive fails. Megabytes here are 1,000,000 bytes; for
    /// example, 300,000,000 bytes free is reported as "Only 300 MB".
    /// </summary>
    private bool IsLowDiskSpaceOrMissingOrError_popupWarningIfNecessary(DriveInfo drive)
    {
        try
        {
            if ((double)drive.AvailableFreeSpace <= imageWriting_spaceLeftBeforeWarn_mB * 1000000.0)
            {
                DialogResult dialogResult = MessageBox.Show($"Only {(int)((double)drive.AvailableFreeSpace/1000000)} MB of space remaining on selected disk. Would you like to continue? ", "Low Disk Space", MessageBoxButtons.YesNo);
                if (dialogResult != DialogResult.Yes)
                {
                    return true;
                }
            }
        }
        catch (Exception exc)
        {
            MessageReporter.ReportMessage("IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary: " + exc.Message, exc.ToString());
            MessageBox.Show("Disk error: " + exc.Message);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when free space is at or below the stop threshold, after showing an OK-only
    /// notice, or when reading the drive fails. The threshold is converted to long before
    /// multiplying, so the byte count is computed in 64 bits.
    /// </summary>
    private bool IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary(DriveInfo drive)
    {
        try
        {
            if ((long)imageWriting_spaceLeftBeforeStop_mB * 1000000L >= drive.AvailableFreeSpace)
            {
                string message = $"Video saving has been stopped because you are running short on disk space ({(int)((double)drive.AvailableFreeSpace/1000000)} MB). After closing this window, please stop the recording.";
                DialogResult dialogResult = MessageBox.Show(message, "Low Disk Space", MessageBoxButtons.OK);
                return true;
            }
        }
        catch (Exception exc)
        {
            MessageReporter.ReportMessage("IsDriveOutOfSpaceOrMissingOrError_popupWarningIfNecessary: " + exc.Message, exc.ToString());
            MessageBox.Show("Disk error: " + exc.Message);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The container of designer components is disposed only on explicit disposal, before the base
    /// form disposes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
