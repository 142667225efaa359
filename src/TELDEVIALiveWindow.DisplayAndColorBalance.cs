/*
 * Handles the live window's display-setting requests, draws overlays onto display bitmaps,
 * computes colour-balance scale factors, and switches the camera in and out of the
 * software-triggered auto-exposure mode. Display-setting handlers usually queue their work onto
 * the UI thread with BeginInvoke. They then do it while holding liveWindowLockableSharedData, the
 * same object that guards the current image info, display bitmap and camera. Bitmap output is
 * built in layers: GetPluginBitmap_orDisplayIfNull copies the display bitmap and the plugin
 * bitmap, and GetAnnotatedBitmap adds annotations and polarization labels on top. Auto-exposure
 * relies on call order: AutoExposureModeStart_issuesTrigger creates the stopwatch and timer that
 * the tick handler, AutoExposureIssueSoftwareTrigger and AutoExposureModeStop all require, and
 * AutoExposureModeStop discards them again.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Windows.Threading;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageData;
using Thorlabs.TELDEVIA.ImageDataInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        #region Private methods

        /// <summary>
        /// Picks the histogram for the current frame, either the ROI histogram or the whole-frame
        /// one, and passes it to StretchContrast. A histogram that is missing is generated and
        /// stored back on the image info, so a later request against the same ImageInfo object
        /// reuses it instead of rebuilding it.
        /// </summary>
        private void DisplaySettings_AutoscaleResetRangeRequested(DisplaySettings sender)
        {
            // BeginInvoke returns at once, so the ROI choice read below is the value of
            // m_isUseROIRequested when the queued action runs, not when the request was raised.
            this.BeginInvoke(new Action(() =>
                {
                    int[][] histogram;
                    lock (liveWindowLockableSharedData)
                    {
                        if (liveWindowLockableSharedData.ImageInfo_orNull == null)
                        {
                            // This return leaves only the queued action, so with no image yet the
                            // whole request does nothing and StretchContrast is skipped.
                            return;
                        }

                        if (m_isUseROIRequested)
                        {
                            // Auto-Range on Image Size, ROi is User Defined
                            if (liveWindowLockableSharedData.ImageInfo_orNull.RoiHistogram_orNull == null)
                            {
                                // try to generate histogram for ROI data if that is missing.

                                // Call Auto-Range from extreme right panel using User-Defined-ROI
                                int[][] newHistogram;
                                // The first argument selects the user-defined ROI (true here)
                                // instead of the whole frame (false in the other branch).
                                GenerateAHistogramFromFrameData(true, out newHistogram);

                                // Caching the generated histogram on the shared image info is why
                                // this runs inside the lock.
                                liveWindowLockableSharedData.ImageInfo_orNull.RoiHistogram_orNull = newHistogram;
                            }

                            histogram = liveWindowLockableSharedData.ImageInfo_orNull.RoiHistogram_orNull;
                        }
                        else
                        {
                            // Auto-Range on Image Size. ROI is not User Defined
                            if (liveWindowLockableSharedData.ImageInfo_orNull.Histogram_orNull == null)
                            {
                                int[][] newHistogram;
                                GenerateAHistogramFromFrameData(false, out newHistogram);

                                liveWindowLockableSharedData.ImageInfo_orNull.Histogram_orNull = newHistogram;
                            }

                            histogram = liveWindowLockableSharedData.ImageInfo_orNull.Histogram_orNull;
                        }

                        // A null histogram only stops an attached debugger; execution then
                        // continues and StretchContrast still receives the null reference.
                        if (histogram == null)
                        {
                            Debugger.Break();
                        }
                    }

                    // The histogram reference was taken under the lock, but the contrast stretch
                    // itself runs after the lock is released.
                    StretchContrast(histogram);
                }
            ));
        }

        /// <summary>
        /// Only records the choice. It takes effect the next time a reset-range request is handled,
        /// and it is written without taking the shared-data lock.
        /// </summary>
        private void DisplaySettings_AutoscaleUseROIRequested(DisplaySettings sender, bool isUseROIForAutoScaling)
        {
            m_isUseROIRequested = isUseROIForAutoScaling;
        }

        /// <summary>
        /// The pseudocolor argument is not read here; the colormaps are rebuilt from the current
        /// display minimum and maximum, with the third argument depending on whether acquisition is
        /// running.
        /// </summary>
        private void DisplaySettings_RequestChangePseudocoloring(DisplaySettings sender,
                                                                 PseudocolorMethod pseudocolor)
        {
            // Rebuild the colormaps.
            UpdateDisplayParameters(displayMinimumIntensity, displayMaximumIntensity, !m_IsAcquiringImages);
        }

        /// <summary>
        /// The lock is taken because the continuous-autoscale fields below are also read by the
        /// camera threads that do the periodic update.
        /// </summary>
        private void DisplaySettings_ContinuousAutoscaleRequested(DisplaySettings sender, bool isAutoScalingOn,
                                                                  int autoScalingFrameInterval)
        {
            lock (liveWindowLockableSharedData)
            {
                // If the user clicked again, we want to restart the sequence, so reset the frame counter.
                m_autoContrastFrameNumber = 0;

                if (isAutoScalingOn)
                {
                    // Start using the new interval.
                    m_autoContrastFrameInterval = autoScalingFrameInterval;
                    // The interval is only replaced when autoscaling is switched on, so switching
                    // it off leaves the last interval in place for the next time it is enabled.
                    m_autoContrastRequested = true;
                }
                else
                {
                    m_autoContrastRequested = false;
                }
            }
        }

        /// <summary>
        /// Stores the full-scale-indicator request and, when a display bitmap already exists,
        /// rebuilds and repaints it on the UI thread.
        /// </summary>
        private void DisplaySettings_HandleIsFullScaleIndicators(DisplaySettings sender,
                                                                 bool isRequestingFullScaleIndicatorsParam)
        {
            this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        lock (liveWindowLockableSharedData)
                        {
                            // The flag is stored before the null check, so a request made before
                            // any image arrives still applies to the first bitmap drawn later.
                            isRequestingFullScaleIndicators = isRequestingFullScaleIndicatorsParam;

                            if (liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                            {
                                return;
                            }

                            UpdateDisplayBitmap();
                            pbDisplay.Invalidate();
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any failure while rebuilding the bitmap is reported to the user instead
                        // of escaping from the queued action.
                        MessageReporter.ReportMessage("Unable to convert image to a bitmap.", exception.Message,
                                                      MessageTypeHint.ExclamationCircle);
                    }
                }
            ));
        }

        /// <summary>
        /// Stores the new display range on the UI thread and, unless continuous autoscaling is
        /// active, redraws at once with it.
        /// </summary>
        private void DisplaySettings_IntensityRangeChanged(DisplaySettings sender, double minimumIntensity,
                                                           double maximumIntensity)
        {
            this.BeginInvoke(new Action(() =>
                {
                    lock (liveWindowLockableSharedData)
                    {
                        // The range is stored even when autoscaling is on, before the early return
                        // below.
                        displayMinimumIntensity = minimumIntensity;
                        displayMaximumIntensity = maximumIntensity;

                        // If live image update is enabled...
                        if (m_autoContrastRequested)
                        {
                            // Do nothing, one of the camera threads will do the update periodically.
                            return;
                        }

                        // Then update the display settings.
                        if (liveWindowLockableSharedData.ImageInfo_orNull != null)
                        {
                            // Update the LUTs.
                            UpdateBitmapLUTs((uint)liveWindowLockableSharedData.BitDepth);

                            // The LUTs are rebuilt for the current bit depth first, and only then
                            // is the display bitmap regenerated and the picture box invalidated.
                            UpdateDisplayBitmap();
                            pbDisplay.Invalidate();
                        }
                    }
                }
            ));
        }

        /// <summary>
        /// Splits the image rectangle at (x, y, width, height) into four quadrants and writes a
        /// polarizer angle in the top-left corner of each, as black text on a yellow box. The
        /// strings named top, right, left and bottom are drawn in the top-left, top-right,
        /// bottom-left and bottom-right quadrants respectively.
        /// </summary>
        private void DrawPolarizationLabels(Graphics g, float x, float y, float width, float height)
        {
            Color polarizationLabelColor = ColorTranslator.FromHtml("#000000");

            string angles_0_45_90_135__top;
            string angles_0_45_90_135__right;
            string angles_0_45_90_135__left;
            string angles_0_45_90_135__bottom;
            Font polarAngleLabelFont = new Font("arial", 10);

            // Every background box is sized from "-45", the widest label, so all four boxes are
            // the same size whatever text they hold.
            SizeF sizeOfLongestPolarAngleLabelText = g.MeasureString("-45", polarAngleLabelFont);
            SolidBrush labelBackgroundBrush = new SolidBrush(Color.Yellow);

            PointF point_Top_Right = new PointF();
            PointF point_Top_Left = new PointF();
            PointF point_Bottom_Left = new PointF();
            PointF point_Bottom_Right = new PointF();

            point_Top_Right.X = x + width / 2;
            point_Top_Right.Y = y;

            point_Top_Left.X = x;
            point_Top_Left.Y = y;

            point_Bottom_Left.X = x;
            point_Bottom_Left.Y = y + height / 2;

            point_Bottom_Right.X = x + width / 2;
            point_Bottom_Right.Y = y + height / 2;

            // At rotation 0 the quadrants read top-left 0, top-right -45, bottom-left 45,
            // bottom-right 90. At 90 they read 45, 0, 90, -45. Each negative rotation shares a
            // case with its positive equivalent, so m_rotationDegrees must be 0 or ±90, ±180 or
            // ±270; any other value throws.
            switch (m_rotationDegrees)
            {
                case -270:
                case 90:
                    angles_0_45_90_135__top = "45";
                    angles_0_45_90_135__right = "0";
                    angles_0_45_90_135__left = "90";
                    angles_0_45_90_135__bottom = "-45";
                    break;
                case -180:
                case 180:
                    angles_0_45_90_135__top = "90";
                    angles_0_45_90_135__right = "45";
                    angles_0_45_90_135__left = "-45";
                    angles_0_45_90_135__bottom = "0";
                    break;
                case -90:
                case 270:
                    angles_0_45_90_135__top = "-45";
                    angles_0_45_90_135__right = "90";
                    angles_0_45_90_135__left = "0";
                    angles_0_45_90_135__bottom = "45";
                    break;
                case 0:
                    angles_0_45_90_135__top = "0";
                    angles_0_45_90_135__right = "-45";
                    angles_0_45_90_135__left = "45";
                    angles_0_45_90_135__bottom = "90";
                    break;

                default:
                    throw new ArgumentException("Unexpected rotation degrees");
            }

            // A horizontal flip is applied after rotation and exchanges the left and right
            // columns: top-left with top-right, and bottom-left with bottom-right.
            if (m_flipImageHorizontal)
            {
                string temp = angles_0_45_90_135__top;
                angles_0_45_90_135__top = angles_0_45_90_135__right;
                angles_0_45_90_135__right = temp;

                string temp2 = angles_0_45_90_135__left;
                angles_0_45_90_135__left = angles_0_45_90_135__bottom;
                angles_0_45_90_135__bottom = temp2;
            }

            // A vertical flip exchanges the top and bottom rows: top-left with bottom-left, and
            // top-right with bottom-right. It is applied after any horizontal flip.
            if (m_flipImageVertical)
            {
                string temp = angles_0_45_90_135__top;
                angles_0_45_90_135__top = angles_0_45_90_135__left;
                angles_0_45_90_135__left = temp;

                string temp2 = angles_0_45_90_135__right;
                angles_0_45_90_135__right = angles_0_45_90_135__bottom;
                angles_0_45_90_135__bottom = temp2;
            }

            // Clip the labels a little
            if (x < 0)
            {
                // When the image starts left of the drawing area, the left labels are pulled to x
                // = 0. For example, x = -30 gives -30 - (-30) = 0.
                point_Top_Left.X -= x;
                point_Bottom_Left.X -= x;
            }

            if (y < 0)
            {
                // In the same way, a negative y pulls the top labels down to y = 0.
                point_Top_Left.Y -= y;
                point_Top_Right.Y -= y;
            }

            if (-x > width / 2)
            {
                // Once the whole left half is off the area (-x > width/2), the right labels also
                // move to x = 0, because x + width/2 - x - width/2 = 0.
                point_Top_Right.X = point_Top_Right.X - x - width / 2;
                point_Bottom_Right.X = point_Bottom_Right.X - x - width / 2;
            }

            if (-y > height / 2)
            {
                // Once the whole top half is off the area, the bottom labels are moved to y = 0 in
                // the same way.
                point_Bottom_Left.Y = point_Bottom_Left.Y - y - height / 2;
                point_Bottom_Right.Y = point_Bottom_Right.Y - y - height / 2;
            }

            // Top Right Text
            if (point_Top_Right.Y + 40 < height / 2 + y)
            {
                // The top-right label is drawn only if at least 40 units are left above the middle
                // line. With height 200 and y = -70, the label sits at 0 and the middle is at 30,
                // so 40 < 30 fails and the label is skipped.
                g.FillRectangle(labelBackgroundBrush, point_Top_Right.X, point_Top_Right.Y,
                                sizeOfLongestPolarAngleLabelText.Width, sizeOfLongestPolarAngleLabelText.Height);
                g.DrawString(angles_0_45_90_135__right, new Font("arial", 10, System.Drawing.FontStyle.Regular),
                             new SolidBrush(polarizationLabelColor), point_Top_Right.X, point_Top_Right.Y);
            }

            // Top Left Text
            if (point_Top_Left.X + 40 < width / 2 + x && point_Top_Left.Y + 40 < height / 2 + y)
            {
                // The top-left label needs 40 units of room both before the vertical middle line
                // and before the horizontal middle line.
                g.FillRectangle(labelBackgroundBrush, point_Top_Left.X, point_Top_Left.Y,
                                sizeOfLongestPolarAngleLabelText.Width, sizeOfLongestPolarAngleLabelText.Height);
                g.DrawString(angles_0_45_90_135__top, new Font("arial", 10, System.Drawing.FontStyle.Regular),
                             new SolidBrush(polarizationLabelColor), point_Top_Left.X, point_Top_Left.Y);
            }

            // Bottom Left Text
            if (point_Bottom_Left.X + 40 < width / 2 + x)
            {
                // The bottom-left label only checks horizontal room, and the bottom-right label
                // below is drawn without any check.
                g.FillRectangle(labelBackgroundBrush, point_Bottom_Left.X, point_Bottom_Left.Y,
                                sizeOfLongestPolarAngleLabelText.Width, sizeOfLongestPolarAngleLabelText.Height);
                g.DrawString(angles_0_45_90_135__left, new Font("arial", 10, System.Drawing.FontStyle.Regular),
                             new SolidBrush(polarizationLabelColor), point_Bottom_Left.X, point_Bottom_Left.Y);
            }

            // Bottom Right Text Always Drawn
            g.FillRectangle(labelBackgroundBrush, point_Bottom_Right.X, point_Bottom_Right.Y,
                            sizeOfLongestPolarAngleLabelText.Width, sizeOfLongestPolarAngleLabelText.Height);
            g.DrawString(angles_0_45_90_135__bottom, new Font("arial", 10, System.Drawing.FontStyle.Regular),
                         new SolidBrush(polarizationLabelColor), point_Bottom_Right.X, point_Bottom_Right.Y);
        }

        static private void DrawRetCircle(Graphics g, Pen RetPen, PointF Center, float Radius)
        {
            // DrawEllipse takes a bounding box, so the center and radius become the top-left
            // corner and the diameter. For example, center (50, 50) with radius 10 gives the box
            // (40, 40, 20, 20).
            g.DrawEllipse(RetPen, Center.X - Radius, Center.Y - Radius, 2.0f * Radius,
                          2.0f * Radius);
        }

        /// <summary>
        /// Resets the view to show the whole display bitmap. It works only on the UI thread; when
        /// called from another thread it reports a message and changes nothing.
        /// </summary>
        private void FitDisplayImageToDisplayArea()
        {
            if (this.InvokeRequired)
            {
                MessageReporter.ReportMessage("Cannot fit image to window from worker thread.", null, MessageTypeHint.Information);
                return;
            }

            try
            {
                lock (liveWindowLockableSharedData)
                {
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                    {
                        return;
                    }

                    // Bitmap size divided by picture box size on each axis. For example, a
                    // 2000x1000 bitmap in a 1000x800 box gives fx = 2 and fy = 1.25.
                    float fx = (float)liveWindowLockableSharedData.DisplayBitmapOrNull.Width / (float)pbDisplay.Width;
                    float fy = (float)liveWindowLockableSharedData.DisplayBitmapOrNull.Height / (float)pbDisplay.Height;

                    // get the maximum scalar difference:
                    float maxDiff = Math.Max(fx, fy);

                    // Apply the maximum scaling difference to shrink the rectangle to the window size:
                    viewRect.X = 0.0f;
                    viewRect.Y = 0.0f;
                    // Both width and height get the larger factor, 2.0 in that example, so one
                    // scale is used on both axes and the view starts at the origin; Update_Rects
                    // then recomputes the drawing rectangles from viewRect.
                    viewRect.Width = maxDiff;
                    viewRect.Height = maxDiff;
                    Update_Rects();
                    pbDisplay.Invalidate(); // force redraw
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.ExclamationCircle);
            }
        }

        /// <summary>
        /// Joins the extension to the base path and returns the first name from
        /// GenerateUnusedSavePath; the file can still appear on disk before the save happens.
        /// </summary>
        private string GenerateFinalSavePath(string pathWithoutExtension, string fileExtension)
        {
            /*
            Generate a file name that does not currently exist on the disk, trying
            to minimize the suffix value. Of course, this cannot guarantee that the
            file will still not exist when we attempt to save, so we also check again
            later.
            */

            string startingFilePath = pathWithoutExtension + fileExtension;

            // The local is passed by ref, but only the return value reaches the caller.
            return GenerateUnusedSavePath(ref startingFilePath, pathWithoutExtension, fileExtension);
        }


        /// <summary>
        /// Returns the given path unchanged if no file exists there; otherwise tries base_1,
        /// base_2, and so on. For example, with img.tif and img_1.tif present and img_2.tif free,
        /// it returns img_2.tif and also writes that into unusedSavePath.
        /// </summary>
        string GenerateUnusedSavePath(ref string unusedSavePath, string pathWithoutExtension, string fileExtension)
        {
            if (File.Exists(unusedSavePath))
            {
                int suffix = 1;
                while (true)
                {
                    unusedSavePath = pathWithoutExtension + "_" + suffix + fileExtension;
                    if (!File.Exists(unusedSavePath))
                    {
                        return unusedSavePath;
                    }

                    suffix++;

                    // When the suffix reaches int.MaxValue, the user is told the names are
                    // exhausted and the loop stops.
                    if (suffix >= int.MaxValue)
                    {
                        MessageReporter.ReportMessage("Automatic image name generator has run out of names. Please choose a new image name.", null, MessageTypeHint.ExclamationCircle);
                        break;
                    }
                }

                // After that message the name with the int.MaxValue suffix is returned without
                // checking whether it already exists.
                unusedSavePath = pathWithoutExtension + "_" + int.MaxValue + fileExtension;
            }

            // Used-to-be-default value was sufficient (more than one name was not required to avoid collision).
            return unusedSavePath;
        }


        void DrawAnnotations(Graphics g)
        {
            // Draws the overlay in bitmap coordinates: no offset and a scale of 1 on both axes.
            DrawAnnotationsScaled(g, new Point(0, 0), new SizeF(1.0f, 1.0f));
        }


        /// <summary>
        /// Draws every annotation and, while the click-counter dialog is active, every recorded
        /// click point, mapped by scale and then translation. Runs under the shared-data lock,
        /// which the annotation and click-point lists are read under.
        /// </summary>
        void DrawAnnotationsScaled(Graphics g, Point translation, SizeF scale)
        {
            lock (liveWindowLockableSharedData)
            {
                // Draw the graphics overlay
                foreach (AnnotationObject annotation in annotationObjects)
                {
                    annotation.DrawItScaled(g, translation, scale);
                }

                // While counting clicks, mark each counted point.
                if (clickCounterDialog.IsActive)
                {
                    foreach (Point p in clickPoints)
                    {
                        // Each dot's corner is the mapped point minus a fixed 7 pixels, and its
                        // size is 15 times scale.Width on both axes. At scale 1 this is a 15-pixel
                        // dot centred on the click.
                        g.FillEllipse(Brushes.Red,
                                      new Rectangle((int)(p.X * scale.Width + translation.X) - 7,
                                                    (int)(p.Y * scale.Height + translation.Y) - 7, (int)(15 * scale.Width),
                                                    (int)(15 * scale.Width)));
                    }
                }
            }
        }

        /// <summary>
        /// Fills a bitmap from reusableBitmapsAnnotated, matching the display bitmap's size and
        /// pixel format, with the display image and then the plugin image over it. The caller must
        /// hold the shared-data lock, and the display bitmap must not be null, because its size is
        /// read at once.
        /// </summary>
        private Bitmap GetPluginBitmap_orDisplayIfNull()
        {
            // Load the right bitmap into the plugin
            // Core functionality expects the UI thread to lock liveWindowLockableSharedData AND call this function anytime it needs a plugin bitmap.
            Bitmap result = this.reusableBitmapsAnnotated.GetBitmap(liveWindowLockableSharedData.DisplayBitmapOrNull.Width, liveWindowLockableSharedData.DisplayBitmapOrNull.Height, liveWindowLockableSharedData.DisplayBitmapOrNull.PixelFormat);

            // Scale the Datasource bitmap into the plugin (will be replaced later)
            using (Graphics g = Graphics.FromImage(result))
            {
                // Drawn at the origin at its own size; the plugin bitmap below is instead
                // stretched to fill the result.
                g.DrawImage(liveWindowLockableSharedData.DisplayBitmapOrNull, 0, 0);

                // Draw the plugin bitmap
                if (this.pluginGeneratedBitmap != null)
                {
                    g.DrawImage(this.pluginGeneratedBitmap, 0, 0, result.Width, result.Height);
                }

                // Returning inside the using block disposes the Graphics but not the bitmap it
                // drew on.
                return result;
            }
        }

        /// <summary>
        /// Builds the plugin-plus-display bitmap and draws the annotations on it at scale 1. When
        /// the current image uses the Stokes transform it also adds the polarizer labels across the
        /// full bitmap. The same locking rule as GetPluginBitmap_orDisplayIfNull applies.
        /// </summary>
        private Bitmap GetAnnotatedBitmap()
        {
            // Core functionality expects the UI thread to lock liveWindowLockableSharedData AND call this function anytime it needs an annotated bitmap.
            Bitmap result = GetPluginBitmap_orDisplayIfNull();

            // Add the annotations
            using (Graphics g = Graphics.FromImage(result))
            {
                // Draw the graphics overlay
                DrawAnnotations(g);
                if (this.currentImagePolarizationTransformType == PolarizationTransformType.Stokes)
                {
                    DrawPolarizationLabels(g, 0, 0, liveWindowLockableSharedData.DisplayBitmapOrNull.Width, liveWindowLockableSharedData.DisplayBitmapOrNull.Height);
                }

                return result;
            }
        }


        /// <summary>
        /// Rows are read through the bitmap's stride, not width times 3, because locked rows can
        /// carry padding. For example, a 3-pixel-wide row holds 9 bytes of pixels but may have a
        /// stride of 12. The output has no padding, at exactly width * height * 4 bytes.
        /// </summary>
        unsafe byte[] GetBitmapByteData(Bitmap bitmap)
        {
            /*
            The bitmap is expected to hold 3 bytes per pixel. This function returns
            a byte array with 4 bytes per pixel: the 3 bytes of the pixel in their
            bitmap order, followed by an opaque alpha byte.
            */

            int height = bitmap.Height;
            int width = bitmap.Width;


            byte[] data = new byte[width * height * sizeof(uint)];

            // The bits are locked in the bitmap's own pixel format, so the 3-bytes-per-pixel
            // layout read below holds only if the bitmap already uses it.
            BitmapData imageData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, bitmap.PixelFormat);

            byte* scan0 = (byte*)imageData.Scan0.ToPointer();


            // Copy the bytes pixel by pixel from the source bitmap (scan) to the
            //   destination array (data), adding the alpha byte.
            int currentDataOffset = 0;

            for (int y = 0; y < height; ++y)
            {
                int scanOffset = y * imageData.Stride;


                for (int x = 0; x < width; ++x)
                {
                    int pixelOffset = scanOffset + x * 3; // mono and bgr.

                    data[currentDataOffset++] = scan0[pixelOffset + 0];
                    data[currentDataOffset++] = scan0[pixelOffset + 1];
                    data[currentDataOffset++] = scan0[pixelOffset + 2];
                    data[currentDataOffset++] = 255;                // A
                }
            }

            // The lock is released only after the copy loop finishes.
            bitmap.UnlockBits(imageData);
            return data;
        }


        /// <summary>
        /// Adds the count at one bin across every channel histogram. For example, channels [1, 2],
        /// [3, 4] and [5, 6] at index 1 give 2 + 4 + 6 = 12. Each channel array must be longer than
        /// pixelIndex.
        /// </summary>
        static int GetChannelSum(int pixelIndex, int[][] imageHistogram)
        {
            int sumValue = 0;
            foreach (int[] colorBuffer in imageHistogram)
            {
                sumValue += colorBuffer[pixelIndex];
            }

            return sumValue;
        }


        /// <summary>
        /// True only when an image is present and the point lies in [0, Width) by [0, Height) of
        /// its raw data; the caller must already hold the shared-data lock.
        /// </summary>
        bool GetIsRawDataValidAndContainsPoint__shared_data_must_be_locked(Point pointThatNeedsToBeWithinRawData)
        {
            return (liveWindowLockableSharedData.ImageInfo_orNull != null)
                   && pointThatNeedsToBeWithinRawData.Y < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height
                    && pointThatNeedsToBeWithinRawData.X < liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width
                    && pointThatNeedsToBeWithinRawData.X >= 0 && pointThatNeedsToBeWithinRawData.Y >= 0;
        }


        /// <summary>
        /// Grey-world balance: each channel's sum over the region is compared with a
        /// luminance-weighted total of all three sums. If no image info exists, the three ref
        /// scalers are left as the caller passed them.
        /// </summary>
        private void ApplyGreyWorldColorBalance(IImageDataUShort1D imageDataUShort1D, ref double redScaler,
                                                ref double greenScaler, ref double blueScaler)
        {
            lock (liveWindowLockableSharedData)
            {
                if (liveWindowLockableSharedData.ImageInfo_orNull != null)
                {
                    Rectangle roiRectangle;

                    // A zero-width or zero-height analysis ROI means none was drawn, so the whole
                    // last-received image is used as the ROI.
                    bool isEmptyAnalysisRoiSpecified = Utilities.IsAlmostZero(analysisRoiScreenRect.Width) || Utilities.IsAlmostZero(analysisRoiScreenRect.Height);
                    if (isEmptyAnalysisRoiSpecified)
                    {
                        roiRectangle = new Rectangle(0, 0, this.lastReceivedImageWidth_pixels, this.lastReceivedImageHeight_pixels);
                    }
                    else
                    {
                        roiRectangle = this.Convert_Screen_To_Image_Rectangle();
                    }


                    int rx, ry, rheight, rwidth;
                    // The ROI found above is only used when the camera settings dialog asks for
                    // ROI white balance; otherwise the full image dimensions are used.
                    if (TELDEVIACameraSettingsDialog.IsUseROIForWhiteBalance)
                    {
                        rx = roiRectangle.X;
                        ry = roiRectangle.Y;
                        rheight = roiRectangle.Height;
                        rwidth = roiRectangle.Width;
                    }
                    else
                    {
                        rx = 0;
                        ry = 0;
                        rheight = imageDataUShort1D.Height_pixels;
                        rwidth = imageDataUShort1D.Width_pixels;
                    }

                    int max_y = ry + rheight - 1;
                    int max_x = rx + rwidth - 1;

                    double rSum = 0.0, gSum = 0.0, bSum = 0.0;
                    for (int j = ry; j <= max_y; j++)
                    {
                        for (int i = rx; i <= max_x; i++)
                        {
                            // Channel index 2 is red and 0 is blue, following the BGR layout of
                            // the image data.
                            rSum += ((ImageDataUShort1D)imageDataUShort1D)[j, i, 2];
                            gSum += ((ImageDataUShort1D)imageDataUShort1D)[j, i, 1];
                            bSum += ((ImageDataUShort1D)imageDataUShort1D)[j, i, 0];
                        }
                    }

                    // Based on Rec. ITU-R BT.709-6 where:
                    //   Wr = 0.2126
                    //   Wg = 0.7152
                    //   Wb = 0.0722
                    const decimal Wg = 0.7152m;
                    const decimal Wr = 0.2126m;
                    const decimal Wb = 0.0722m;

                    // Perceptually white porcess:
                    double rgbSum = (double)Wr * rSum + (double)Wg * gSum + (double)Wb * bSum;

                    // Each scaler is the weighted total over that channel's sum. For example, sums
                    // r = 100, g = 200, b = 50 give 21.26 + 143.04 + 3.61 = 167.91, so red 1.679,
                    // green 0.840, blue 3.358. A channel summing to almost zero keeps a scaler of
                    // 1.0.
                    redScaler = !Utilities.IsAlmostZero(rSum) ? rgbSum / rSum : 1.0;
                    blueScaler = !Utilities.IsAlmostZero(bSum) ? rgbSum / bSum : 1.0;
                    greenScaler = !Utilities.IsAlmostZero(gSum) ? rgbSum / gSum : 1.0;
                }
            }
        }


        /// <summary>
        /// Converts each pixel to a BT.709 grey value and builds a histogram with 2^BitDepth bins.
        /// It then finds the grey level that 98% of pixels reach, averages the RGB of pixels at or
        /// above that level, and scales each channel so its average maps to 235/255 of full range.
        /// Nothing changes when no image info exists.
        /// </summary>
        private void ApplyHistologyColorBalance(IImageDataUShort1D imageDataUShort1D, ref double redScaler,
                                                ref double greenScaler, ref double blueScaler)
        {
            // The indexers below cast to the concrete ImageDataUShort1D type, so that type is
            // verified first.
            Verify.IsTrue(imageDataUShort1D is ImageDataUShort1D, "Expected IImageDataUShort1D to be ImageDataUShort1D.");
            lock (liveWindowLockableSharedData)
            {
                if (liveWindowLockableSharedData.ImageInfo_orNull != null)
                {
                    int height = imageDataUShort1D.Height_pixels;
                    int width = imageDataUShort1D.Width_pixels;

                    // Date may contain up to one of two extreme pixels (both filtered out when extremely light-deprived or over-saturated) Histogram is size independed
                    double analysisBitDepthMaxPixelValue = Math.Pow(2.0, (double)liveWindowLockableSharedData.BitDepth);
                    int histogramBinCount = (int)analysisBitDepthMaxPixelValue;//NOTE: overflow is less likely to occur here.
                    int[] imageHistogram = new int[histogramBinCount];
                    ushort[,] greyscaleRepresentation = new ushort[height, width];

                    // User is Using White Balance when Rebuilding histogram
                    for (int j = 0; j < height; j++)
                    {
                        for (int i = 0; i < width; i++)
                        {
                            double rPixel = ((ImageDataUShort1D)imageDataUShort1D)[j, i, 2];
                            double gPixel = ((ImageDataUShort1D)imageDataUShort1D)[j, i, 1];
                            double bPixel = ((ImageDataUShort1D)imageDataUShort1D)[j, i, 0];

                            // Convert RGB to greyscale
                            ushort greyValue = (ushort)Math.Round((0.2126 * rPixel + 0.7152 * gPixel + 0.0722 * bPixel));

                            // Clamp the grey value to our bit depth.
                            if (greyValue > histogramBinCount - 1)
                            {
                                // Grey values above the top bin are clamped into it, so the
                                // histogram index stays in range for the bit depth.
                                greyValue = (ushort)(histogramBinCount - 1); //clamp.
                            }

                            imageHistogram[greyValue]++; // count the pixels

                            // Save Greyscale representation for Easy Average Calculations later.
                            greyscaleRepresentation[j, i] = greyValue; // Save to array to avoid re-calc
                        }
                    }

                    // Which greyscale value is reached by 98% of the pixels (brighter and brighter as bins are counted)
                    double threshold = 1.00 - 0.02;

                    double totalPixelCount = height * width;
                    double runningPixelCount = 0.0;
                    int brightestGreyValue = 0;
                    for (int i = 0; i < imageHistogram.Length; i++)
                    {
                        // identify the bright greyscale cut off region
                        runningPixelCount += imageHistogram[i];

                        // Allows For Skipping values in histogram pdf.
                        if ((runningPixelCount / totalPixelCount) >= threshold)
                        {
                            // Stops at the first bin where the running count reaches 98% of all
                            // pixels. For example, with 100 pixels, the bin that takes the
                            // cumulative count to 98 or more becomes the cutoff.
                            brightestGreyValue = i;
                            break; // successfully identified median/saturation level!
                        }
                    }

                    double RedAvg = 0, GreenAvg = 0, BlueAvg = 0;
                    int pixelsContributingToAverage = 0;
                    for (int j = 0; j < height; j++)
                    {
                        for (int i = 0; i < width; i++)
                        {
                            // Only greyscale pixels at or above the brightness cutoff contribute to the average.
                            if (greyscaleRepresentation[j, i] >= brightestGreyValue)
                            {
                                pixelsContributingToAverage++;

                                RedAvg += ((ImageDataUShort1D)imageDataUShort1D)[j, i, 2]; // Red
                                GreenAvg += ((ImageDataUShort1D)imageDataUShort1D)[j, i, 1]; // Green
                                BlueAvg += ((ImageDataUShort1D)imageDataUShort1D)[j, i, 0]; // Blue
                            }
                        }
                    }

                    // Calc Avg RGB Values From Pixels Contributing
                    if (!Utilities.IsAlmostZero(pixelsContributingToAverage)) // Divide by zero :-/
                    {
                        // Without contributing pixels the sums stay at zero and are not divided,
                        // which leads each scaler below to fall back to 1.0.
                        RedAvg /= pixelsContributingToAverage;
                        GreenAvg /= pixelsContributingToAverage;
                        BlueAvg /= pixelsContributingToAverage;
                    }

                    // What should white be? ( 235 / 255 ) of the dynamic range.
                    double whiteValue = analysisBitDepthMaxPixelValue * 0.9215686274509803;

                    // Whitepoint scalars
                    redScaler = !Utilities.IsAlmostZero(RedAvg) ? (whiteValue / RedAvg) : 1.0;
                    blueScaler = !Utilities.IsAlmostZero(BlueAvg) ? (whiteValue / BlueAvg) : 1.0;
                    greenScaler = !Utilities.IsAlmostZero(GreenAvg) ? (whiteValue / GreenAvg) : 1.0;
                }
            }
        }

        /// <summary>
        /// Fires one software trigger and restarts the stopwatch that times the gap to the next
        /// trigger. The stopwatch and timer must exist, as left by
        /// AutoExposureModeStart_issuesTrigger, and the timer must already be stopped.
        /// </summary>
        private void AutoExposureIssueSoftwareTrigger()
        {
            Verify.IsNotNull(stopwatchAutoExposureTimeBetweenTriggersOrNull, nameof(stopwatchAutoExposureTimeBetweenTriggersOrNull));
            Verify.IsNotNull(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull,
                              nameof(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull));
            Verify.IsFalse(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.IsEnabled,
                            "Expected the auto-exposure timer to be disabled.");
            liveWindowLockableSharedData.TLCamera.IssueSoftwareTrigger();

            stopwatchAutoExposureTimeBetweenTriggersOrNull.Restart();
        }

        /// <summary>
        /// Switches the camera from unlimited frames per trigger to one frame per trigger for
        /// auto-exposure. It requires that the mode is not already active, meaning no stopwatch or
        /// timer exists yet. It leaves the camera armed, the stopwatch running and the ready flag
        /// set. The timer is created and hooked up here but not started.
        /// </summary>
        void AutoExposureModeStart_issuesTrigger()
        {
            lock (liveWindowLockableSharedData)
            {
                Verify.IsTrue(liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited == 0,
                               "Expected the frames-per-trigger setting to be zero.");
                Verify.IsNull(stopwatchAutoExposureTimeBetweenTriggersOrNull,
                               nameof(stopwatchAutoExposureTimeBetweenTriggersOrNull));
                Verify.IsNull(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull,
                               nameof(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull));

                // We need to disarm the camera before changing how many frames it returns per trigger.
                // (We have to wait for the execution to return before we can re-arm the camera, but
                // we want that to happen in an upcoming frame-received handler so no new image will
                // be delivered and we'll guarantee the frame-received handler isn't reentered.)
                liveWindowLockableSharedData.TLCamera.Disarm();

                // This change is made between the Disarm above and the arming done by
                // StartCamera_mustHaveLock below.
                liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 1;

                // The camera's current frame time, in microseconds, becomes the minimum gap
                // between triggers.
                autoExposureMinimumTimeBetweenTriggers_us_orNaN = liveWindowLockableSharedData.TLCamera.FrameTime_us;

                stopwatchAutoExposureTimeBetweenTriggersOrNull = new Stopwatch();

                // We use a Dispatcher timer to (more or less) ensure that frames aren't taken more than once per ROI-recalculator timeslot.

                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull = new DispatcherTimer();
                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Tick += DispatcherTimerAutoExposureIssueSoftwareTriggerOrNull_Tick;

                StartCamera_mustHaveLock();

                stopwatchAutoExposureTimeBetweenTriggersOrNull.Restart();
                isAutoExposureReady = true;

                liveWindowLockableSharedData.UIRefreshRequested = false;


                Verify.IsTrue(liveWindowLockableSharedData.TLCamera.IsArmed, "Expected the camera to be armed.");
            }
        }

        /// <summary>
        /// Undoes AutoExposureModeStart_issuesTrigger and needs the exact state it leaves:
        /// stopwatch and timer present, one frame per trigger, camera armed. It discards the
        /// stopwatch and timer, and unhooks the tick handler so a later start can hook it again
        /// without a duplicate.
        /// </summary>
        void AutoExposureModeStop()
        {
            lock (liveWindowLockableSharedData)
            {
                Verify.IsNotNull(stopwatchAutoExposureTimeBetweenTriggersOrNull, nameof(stopwatchAutoExposureTimeBetweenTriggersOrNull));
                Verify.IsNotNull(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull, nameof(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull));
                Verify.IsTrue(liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited == 1, "Expected the frames-per-trigger setting to be one.");
                Verify.IsTrue(liveWindowLockableSharedData.TLCamera.IsArmed, "Expected the camera to be armed.");

                isAutoExposureReady = false;
                autoExposureMinimumTimeBetweenTriggers_us_orNaN = Single.NaN;
                stopwatchAutoExposureTimeBetweenTriggersOrNull.Stop();
                stopwatchAutoExposureTimeBetweenTriggersOrNull = null;

                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Stop();
                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Tick -= DispatcherTimerAutoExposureIssueSoftwareTriggerOrNull_Tick;
                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull = null;

                // We need to disarm the camera before changing how many frames it returns per trigger.
                // (We have to wait for the execution to return before we can re-arm the camera.)
                liveWindowLockableSharedData.TLCamera.Disarm();

                // Zero frames per trigger restores the unlimited mode set before auto-exposure
                // started.
                liveWindowLockableSharedData.TLCamera.FramesPerTrigger_zeroForUnlimited = 0;
                Verify.IsNull(liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull,
                               nameof(liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull));

                // The camera is re-armed and triggered only when live capture is toggled on;
                // otherwise it stays disarmed.
                if (tsbLiveCapture.Checked)
                {
                    liveWindowLockableSharedData.TLCamera.Arm();
                    liveWindowLockableSharedData.TLCamera.IssueSoftwareTrigger();
                }
            }
        }

        /// <summary>
        /// Averages a 9x9 block around the click and scales each channel up to the brightest one.
        /// For example, sums r = 900, g = 1800, b = 450 give factors 2.0, 1.0 and 4.0, so the
        /// brightest channel always gets 1.0.
        /// </summary>
        private void CalculateClickWhiteBalanceScaleFactors(IImageDataUShort1D image, Point clickPoint,
                                                            out double redScaleFactor, out double greenScaleFactor,
                                                            out double blueScaleFactor)
        {
            double rSum = 0.0, gSum = 0.0, bSum = 0.0;

            // Make sure the point is far enough from the edge to grab the full 9x9 group of pixels.
            clickPoint.X = Math.Max(clickPoint.X, 4);
            clickPoint.Y = Math.Max(clickPoint.Y, 4);
            clickPoint.X = Math.Min(clickPoint.X, image.Width_pixels - 4 - 1); // Paranoia about "- 1"?
            clickPoint.Y = Math.Min(clickPoint.Y, image.Height_pixels - 4 - 1); // Paranoia about "- 1"?

            // We will grab a group of 81 (9x9) pixels to average around the requested
            // point.
            int minx = clickPoint.X - 4;
            int maxx = clickPoint.X + 4;
            int miny = clickPoint.Y - 4;
            int maxy = clickPoint.Y + 4;

            for (int j = miny; j <= maxy; j++)
            {
                for (int i = minx; i <= maxx; i++)
                {
                    // The data is interleaved BGR, so pixel (i, j) starts at (j * width + i) * 3,
                    // with red at +2 and blue at +0.
                    rSum += image.ImageData_monoOrBGR[(j * image.Width_pixels * 3) + i * 3 + 2];
                    gSum += image.ImageData_monoOrBGR[(j * image.Width_pixels * 3) + i * 3 + 1];
                    bSum += image.ImageData_monoOrBGR[(j * image.Width_pixels * 3) + i * 3 + 0];
                }
            }

            double rgbSum = Math.Max(rSum, Math.Max(bSum, gSum));

            redScaleFactor = rgbSum / rSum;
            greenScaleFactor = rgbSum / gSum;
            blueScaleFactor = rgbSum / bSum;
        }

        /// <summary>
        /// The caller must already hold the shared-data lock. Colour processing is on exactly when
        /// processing is not forced off.
        /// </summary>
        public void ChangeColorCameraSetting_assumes_data_is_locked(bool isForcedUnprocessedParam,
                                                                    ColorSpace colorSpace)
        {
            isForcedUnprocessed = isForcedUnprocessedParam;
            color_transform = colorSpace;

            //We do not update the Forced Unprocessed View setting here - Just inputs comming from ProcessorSettingsDialog are updating it. Use isForceUnprocessedView for internal operations to not overide user interface selections indiscriminately.
            isColor = !isForcedUnprocessedParam; // Set Color State based on the Forced Unprocessed State
        }

        /// <summary>
        /// Polarization counterpart of the colour setter: polarized processing is on exactly when
        /// processing is not forced off, under the same lock requirement.
        /// </summary>
        public void ChangePolarCameraSetting_assumes_data_is_locked(bool isForcedUnprocessedParam,
                                                                    PolarizationTransformType polarTransformParam)
        {
            isForcedUnprocessed = isForcedUnprocessedParam;
            polarTransform = polarTransformParam;

            // We do not update the Forced Unprocessed View setting here - Just inputs comming from ProcessorSettingsDialog are updating it. Use isForceUnprocessedView for internal operations to not overide user interface selections indiscriminately.
            isPolarized = !isForcedUnprocessedParam; // Set Color State based on the Forced Unprocessed State
        }

        /// <summary>
        /// Leaves annotation mode, unchecks every drawing-tool button, and then refreshes the
        /// cursor so it matches the cleared mode.
        /// </summary>
        private void Clear_Annotate_Display()
        {
            AnnotateMode = AnnotationMode.NONE;
            tsbDrawCircle.Checked = false;
            tsbDrawFreehandLine.Checked = false;
            tsbDrawLine.Checked = false;
            tsbDrawRectangle.Checked = false;
            tsbDrawText.Checked = false;
            tsbDrawMeasureLine.Checked = false;
            tsbAnalysisROI.Checked = false;
            tsbDrawTimeStamp.Checked = false;
            UpdateCursor();
        }

        /// <summary>
        /// Maps a screen point into image pixels in proportion to where it falls inside fullRect.
        /// For example, with an image 1000 wide and fullRect at X 50, width 500, mouse X 300 maps
        /// to 1000 * 250 / 500 = 500. The point is set even when false is returned; true means a
        /// display bitmap exists and fullRect contains the mouse.
        /// </summary>
        bool Convert_Mouse_To_Image_Coord(Point PtMouse, out Point ImgPt)
        {
            lock (liveWindowLockableSharedData)
            {
                // when the mouse is clicked and held after the left windows boundary, PtMouse.X - viewRect = -1 or less
                int nx = (int)Math.Round((double)lastReceivedImageWidth_pixels * (PtMouse.X - fullRect.X) / fullRect.Width); //NOTE: Actual image coordinates.
                int ny = (int)Math.Round((double)lastReceivedImageHeight_pixels * (PtMouse.Y - fullRect.Y) / fullRect.Height);
                ImgPt = new Point(nx, ny);
                return liveWindowLockableSharedData.DisplayBitmapOrNull != null && (fullRect.Contains(PtMouse));
            }
        }

        /// <summary>
        /// Applies the same screen-to-image mapping as Convert_Mouse_To_Image_Coord to the analysis
        /// ROI. The origin is offset by fullRect, while the size is only scaled. No lock is taken
        /// here; ApplyGreyWorldColorBalance calls it while holding one.
        /// </summary>
        private Rectangle Convert_Screen_To_Image_Rectangle()
        {
            int x = (int)Math.Round((double)lastReceivedImageWidth_pixels * (analysisRoiScreenRect.X - fullRect.X) / fullRect.Width);
            int y = (int)Math.Round((double)lastReceivedImageHeight_pixels * (analysisRoiScreenRect.Y - fullRect.Y) / fullRect.Height);
            int width = (int)Math.Round((double)lastReceivedImageWidth_pixels * (analysisRoiScreenRect.Width / fullRect.Width));
            int height = (int)Math.Round((double)lastReceivedImageHeight_pixels * (analysisRoiScreenRect.Height / fullRect.Height));

            return new Rectangle(x, y, width, height);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull != null)
                    {
                        // Copies the plain display bitmap, without the plugin image or annotations
                        // that GetAnnotatedBitmap adds; with no bitmap nothing is copied.
                        Clipboard.SetImage(liveWindowLockableSharedData.DisplayBitmapOrNull);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.ExclamationCircle);
            }
        }

        /// <summary>
        /// Each tick stops the timer before triggering. That keeps
        /// AutoExposureIssueSoftwareTrigger's disabled-timer check true and limits triggering to
        /// one per timer start.
        /// </summary>
        private void DispatcherTimerAutoExposureIssueSoftwareTriggerOrNull_Tick(object sender, EventArgs e)
        {
            try
            {
                Verify.IsNotNull(stopwatchAutoExposureTimeBetweenTriggersOrNull, nameof(stopwatchAutoExposureTimeBetweenTriggersOrNull));
                Verify.IsNotNull(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull, nameof(dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull));

                // It may go faster than this, so we run it more or less once per dispatcher interval.
                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Stop();

                AutoExposureIssueSoftwareTrigger();
            }
            catch (Exception exception)
            {
                // On failure the timer is stopped as well, so no further triggers fire until it is
                // started again.
                dispatcherTimerAutoExposureIssueSoftwareTriggerOrNull.Stop();
                MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.ExclamationCircle);
            }
        }

        private void DispatcherTimerCheckIfCoolerUnplugged_Tick(object sender, EventArgs e)
        {
            // The cooler warning is shown whenever the camera reports cooling as disabled; this
            // reads the camera without taking the shared-data lock.
            tsslCoolerUnpluggedWarning.Visible = !this.liveWindowLockableSharedData.TLCamera.IsCoolingEnabled;
        }
        #endregion
    }
}
