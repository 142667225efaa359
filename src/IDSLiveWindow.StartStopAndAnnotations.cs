using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using thorlabs_teldevia_core_cli;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using uc480.Defines;
using ColorMode = uc480.Defines.ColorMode;
using static Thorlabs.TELDEVIA.ThorCamCore.IDSReturnCodes;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// IDS uc480 live view form
    /// </summary>
    public sealed partial class IDSLiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        #region Enums

        /// <summary>
        /// In NONE, left drags crop and right-clicks restore; any other mode blocks both.
        /// </summary>
        private enum AnnotationMode
        {
            NONE,
            FREE_LINE,
            LINE,
            ROI_RECT,
            ROI_CIRCLE,
            TEXT,
            MEASURE_LINE,
            TIME_STAMP
        };

        #endregion Enums

        #region Properties

        /// <summary>
        /// returns the IDS index or -1 if there is no index (note that an index of -1 means the camera hasn't initialized try again
        /// </summary>
        public int IDSIndexOrNegativeOne { get; }

        /// <summary>
        /// returns name for virtual camera
        /// </summary>
        public string CameraName { get; }

        /// <summary>
        /// returns serial number for virtual camera
        /// </summary>
        public string CameraSerialNumber { get; }

        #endregion Properties

        #region Public Methods
        
        /// <summary>
        /// Handles the MouseUp event of the pbDisplay control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbDisplay_MouseUp(object sender, MouseEventArgs e)
        {
            // Color cameras and mono without pseudocolor get a 24bpp RGB bitmap through the
            // intensity LUT. Only mono with pseudocolor uses the pseudocolor LUT.
            Bitmap GenerateAOIBitmap(ushort[] imageData, int channels, Rectangle rectangle)
            {
                // The LUTs are rebuilt first so they match the current depth: relevantBits for
                // Mono12, 8 bits otherwise.
                UpdateBitmapLUTS(colorMode == ColorMode.Mono12 ? (uint)relevantBits : 8);

                if (colorCamera)
                {
                    Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height, PixelFormat.Format24bppRgb);
                    BitmapUtilities.GetBitmapUsingIntensityLUT(imageData, rectangle.Height, rectangle.Width, channels, intensityLUT, bitmap);
                    return bitmap;
                }
                if (!pseudocolorMethod.isUsingPseudocolor)
                {
                    Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height, PixelFormat.Format24bppRgb);
                    BitmapUtilities.GetBitmapUsingIntensityLUT(imageData, rectangle.Height, rectangle.Width, channels, intensityLUT, bitmap);
                    return bitmap;
                }
                return BitmapUtilities.GetBitmapUsingPseudoColorLUT(imageData, rectangle.Height, rectangle.Width, channels, pseudocolorLUT);
            }

            try
            {
                // A left release crops only when no annotation mode is active and a crop drag was
                // in progress. The view is invalidated in every case.
                if (e.Button == MouseButtons.Left)
                {
                    // user has translated the data and is finished with the drag.  Need to save this as the new ROI

                    // stop dragging and drawing
                    IsDraggingLineProfile = false;

                    // Enable mouse drawing and take a new picture
                    if (AnnotateMode == AnnotationMode.NONE)
                    {
                        if (IsDraggingROI)
                        {
                            // The whole stop, re-crop and restart runs under LockableSharedData.
                            // Code that locks the same object waits until the camera and rawData
                            // are consistent again.
                            lock (LockableSharedData)
                            {
                                // stop the camera acquisition so we can crop it to the new ROI
                                Status status = LockableSharedData.camera.Acquisition.Stop();
                                // A failed stop, AOI read, ROP read, AOI set or allocation is only
                                // reported, and the sequence continues. Only a failed Capture or
                                // Freeze throws. That leaves the lock, skips the button, flag and
                                // settings updates below, and ends in the outer catch.
                                if (status != Status.Success)
                                {
                                    MessageReporter.ReportMessage("Error stopping camera acquisition.", status.ToString(), MessageTypeHint.msgErr);
                                }

                                // get the previous aoi
                                status = LockableSharedData.camera.Size.AOI.Get(out Rectangle prevAOI);
                                if (status != Status.Success)
                                {
                                    MessageReporter.ReportMessage("Error getting area of interest size from the camera.", status.ToString(), MessageTypeHint.msgErr);
                                }

                                // get the rop effect
                                status = LockableSharedData.camera.RopEffect.Get(out RopEffectMode ropEffect);
                                if (status != Status.Success)
                                {
                                    MessageReporter.ReportMessage("Error getting RopEffect from the camera.", status.ToString(), MessageTypeHint.msgErr);
                                }

                                // determine where to crop when the mouse was dragged

                                // if mirror is needed, mirror ROI
                                int x = ((ropEffect & RopEffectMode.LeftRight) > 0) ? (int)(prevAOI.Width - (roiRectangleF.X + roiRectangleF.Width)) : (int)(prevAOI.X + roiRectangleF.X);
                                // The drag rectangle is measured on the displayed image, which the
                                // ROP effect may mirror. A mirrored axis is therefore counted back
                                // from the far edge of the previous AOI, both for x above and y
                                // here. Example: prevAOI width 1280 and selection X 100, width
                                // 200. With LeftRight set, x = 1280 - 300 = 980. With it clear and
                                // prevAOI.X 0, x = 100.
                                int y = ((ropEffect & RopEffectMode.UpDown) > 0) ? (int)(prevAOI.Height - (roiRectangleF.Y + roiRectangleF.Height)) : (int)(prevAOI.Y + roiRectangleF.Y);

                                // build the rectangle
                                Rectangle rectangle = new Rectangle(x, y, (int)roiRectangleF.Width, (int)roiRectangleF.Height);

                                // ensure that the rectangle is valid for the camera - based on inc
                                CoerceRectangleToValidCameraAOIIncrements(ref rectangle);

                                // reset the roiRectangleF to (-2,-2,1,1)
                                roiRectangleF = new Rectangle(-2, -2, 1, 1);

                                // set the new area of interest
                                status = LockableSharedData.camera.Size.AOI.Set(rectangle);
                                // The new AOI is applied before memory is allocated and
                                // acquisition restarts.
                                if (status != Status.Success)
                                {
                                    MessageReporter.ReportMessage("Error setting the camera area of interest.", status.ToString(), MessageTypeHint.msgErr);
                                }

                                // allocate the memory
                                status = LockableSharedData.camera.Memory.Allocate();
                                if (status != Status.Success)
                                {
                                    MessageReporter.ReportMessage("Error allocating camera memory.", status.ToString(), MessageTypeHint.msgErr);
                                }

                                // restart camera acquisition based on if we are in video mode or not
                                if (tsbVideo.Checked)
                                {
                                    // Start image acquisition
                                    status = LockableSharedData.camera.Acquisition.Capture();
                                    if (status != Status.Success)
                                    {
                                        throw new GeneralException("Error initiating capture: " + GetPublicMessage(status), GetPrivateMessage(status));
                                    }
                                }
                                else
                                {
                                    // take a single shot
                                    status = LockableSharedData.camera.Acquisition.Freeze();
                                    if (status != Status.Success)
                                    {
                                        throw new GeneralException("Error initiating freeze: " + GetPublicMessage(status), GetPrivateMessage(status));
                                    }

                                    // handle rawData if not null -> should be an actual image
                                    if (LockableSharedData.rawData != null)
                                    {
                                        // Mono12 is the only single-channel mode here; every other
                                        // color mode is read as three values per pixel.
                                        int channels = colorMode == ColorMode.Mono12 ? 1 : 3;

                                        // break image down into specified region
                                        ushort[] imageData = ExtractImageDataFromAOI(rectangle, LockableSharedData.rawData, imageWidth_volatile, imageHeight_volatile, channels);

                                        // if image is valid - generate bitmap and save current image for when ROI is removed
                                        if (imageData != null)
                                        {
                                            UpdateBitmapLUTS(colorMode == ColorMode.Mono12 ? (uint)relevantBits : 8);

                                            LockableSharedData.displayBitmap = GenerateAOIBitmap(imageData, channels, rectangle);

                                            // only do this when not in video mode - performance hit
                                            if (!tsbVideo.Checked)
                                            {
                                                // The uncropped size and a copy of rawData are saved
                                                // before the width and height are overwritten below,
                                                // so a right-click can restore the full frame.
                                                originalImageWidth = imageWidth_volatile;
                                                originalImageHeight = imageHeight_volatile;

                                                rawDataCopy = new ushort[LockableSharedData.rawData.Length];
                                                // Buffer.BlockCopy counts bytes, not elements. A
                                                // 1280×1024 mono frame is 1,310,720 ushorts, so
                                                // 2,621,440 bytes are copied.
                                                Buffer.BlockCopy(LockableSharedData.rawData, 0, rawDataCopy, 0, LockableSharedData.rawData.Length * sizeof(ushort));
                                            }

                                            // update saved image width/height
                                            imageWidth_volatile = rectangle.Width;
                                            // Width and height change only after the extraction
                                            // and the backup, since both read rawData with the
                                            // pre-crop dimensions.
                                            imageHeight_volatile = rectangle.Height;

                                            // Recomputes the display for the cropped size.
                                            this.UpdateDisplaySize__can_be_invoked_on_worker_thread();
                                            this.pbDisplay.Invalidate();
                                        }
                                    }
                                }
                            }

                            // set this after we are stopped
                            tsbCropToROI.Enabled = false;

                            // this will be used to reset the display size on the next new image
                            updateDisplaySizeOnNextNewImage = true;

                            // update the settings to show the new settings
                            idsSettingsDialog?.Init_Tabs();
                        }
                    }

                    // user has translated the data and is finished.  Need to update the view rect
                    RequestInvalidation__thread_safe();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // handle the right button - restore to original image if available
                    if (!tsbVideo.Checked && AnnotateMode == AnnotationMode.NONE && rawDataCopy != null)
                    {
                        // Restoring needs a still frame, no annotation tool and a saved backup. A
                        // crop taken in video mode never saves a backup.
                        lock (LockableSharedData)
                        {
                            // make sure LUT's are up to date so image drawing code uses correct LUT's
                            UpdateBitmapLUTS(colorMode == ColorMode.Mono12 ? (uint)relevantBits : 8);

                            // update the ints to the original image
                            imageWidth_volatile = originalImageWidth;
                            imageHeight_volatile = originalImageHeight;

                            // desperately need to get rawData in the correct state
                            LockableSharedData.rawData = new ushort[rawDataCopy.Length];
                            // rawData gets its own array rather than the backup reference, so the
                            // in-place swap of rawDataCopy below cannot alter it.
                            Buffer.BlockCopy(rawDataCopy, 0, LockableSharedData.rawData, 0, LockableSharedData.rawData.Length * sizeof(ushort));

                            // number of color channels
                            int channels = colorMode == ColorMode.Mono12 ? 1 : 3;

                            // if color - need to convert from RGB to BGR
                            if (channels != 1)
                            {
                                // Rebuilds rawDataCopy from the fresh rawData with the first and
                                // third value of every pixel exchanged. The bitmap below is
                                // generated from the swapped order, while rawData keeps the
                                // restored order. rowStride is the row stride in elements.
                                // Example: width 640 with 3 channels gives a stride of 1920, and
                                // pixel (x=2, y=1) starts at 1920 + 6 = 1926.
                                int rowStride = imageWidth_volatile * channels;

                                // convert
                                for (int y = 0; y < imageHeight_volatile; ++y)
                                {
                                    int rowOffset = rowStride * y;

                                    for (int x = 0; x < imageWidth_volatile; ++x)
                                    {
                                        int offset = rowOffset + (x * channels);

                                        rawDataCopy[offset] = LockableSharedData.rawData[offset + 2];
                                        rawDataCopy[offset + 1] = LockableSharedData.rawData[offset + 1];
                                        rawDataCopy[offset + 2] = LockableSharedData.rawData[offset];
                                    }
                                }
                            }

                            Rectangle rectangle = new Rectangle(0, 0, imageWidth_volatile, imageHeight_volatile);

                            // generate the new display bitmap
                            LockableSharedData.displayBitmap = GenerateAOIBitmap(rawDataCopy, channels, rectangle);

                            // Dropping the backup and setting the saved size to -1 means a second
                            // right-click takes the else branch and restores nothing.
                            rawDataCopy = null;

                            this.originalImageWidth = this.originalImageHeight = -1;

                            this.UpdateDisplaySize__can_be_invoked_on_worker_thread();
                            this.pbDisplay.Invalidate();
                        }
                    }
                    else
                    {
                        // Any right-click that cannot restore, such as one in video mode or with a
                        // tool active, discards the backup. After that the full frame can no
                        // longer be restored.
                        rawDataCopy = null;
                        originalImageWidth = originalImageHeight = -1;
                    }
                }

                // if the user dragged the mouse to zoom or done drawing
                if (Convert_Mouse_To_Image_Coord(e.Location, out Point drawnLocation))
                {
                    // Plugins receive image coordinates. A release for which
                    // Convert_Mouse_To_Image_Coord returns false is not forwarded.
                    PluginEvents.Host_MouseUp(this, new MouseEventArgs(e.Button, e.Clicks, drawnLocation.X, drawnLocation.Y, e.Delta));
                }

                #region Cleanup
                // Reset after every button. An exception thrown above skips these resets and
                // leaves the flags as they were.
                IsDraggingROI = false;
                drawAnnotation = false;
                dragZoom = false;
                #endregion Cleanup
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
            finally
            {
                // Runs after success and after a reported failure alike.
                this.UpdateStatusBar();
            }
        }

        /// <summary>
        /// Handles the MouseWheel event of the idsLiveWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void idsLiveWindow_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // pbDisplay_MouseWheel takes the same lock again. Monitor locks are re-entrant on
                // the owning thread, so the nested lock does not block.
                lock (LockableSharedData)
                {
                    if (LockableSharedData.displayBitmap != null)
                    {
                        pbDisplay_MouseWheel(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the MouseWheel event of the pbDisplay control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbDisplay_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                lock (LockableSharedData)
                {
                    if (LockableSharedData.displayBitmap != null)
                    {
                        // we want 10% smaller for one click of the mousewheel
                        float zoom = 0.9f;

                        // if delta is negative, zoom out
                        if (e.Delta < 0)
                        {
                            // Only the sign of Delta is used. Each event scales the view by 0.9
                            // (zoom in) or 1/0.9 ≈ 1.111 (zoom out), however many notches Delta
                            // holds, and a Delta of 0 zooms in. For example, a 1000-wide view
                            // becomes 900 or about 1111.
                            zoom = 1f / zoom;
                        }

                        // get the size of the new view
                        float width = zoom * viewRect.Width;
                        float height = zoom * viewRect.Height;

                        // if zooming in, verify that we haven't zoomed in too far
                        if (zoom < 1f)
                        {
                            // Zoom-in is refused when the ratio of fullRect to the control exceeds
                            // three times the image size on either axis. For example, with a
                            // 640-wide image, it stops once fullRect.Width / pbDisplay.Width
                            // passes 1920.
                            if ((fullRect.Width / pbDisplay.Width > imageWidth_volatile * 3) || (fullRect.Height / pbDisplay.Height > imageHeight_volatile * 3))
                            {
                                return;
                            }
                        }

                        // if zooming out, verify that we haven't zoomed out too far
                        if (zoom > 1f && fullRect.Width < pbDisplay.Width / 4.0 && fullRect.Height < pbDisplay.Height / 4.0)
                        {
                            // Zoom-out is refused only when fullRect is under a quarter of the
                            // control on both axes. With an 800×600 control, that means under 200
                            // wide and under 150 high.
                            return;
                        }

                        // determine where the mouse is at in terms of the view rect
                        float x = (float)e.X / pbDisplay.Width * this.viewRect.Width + this.viewRect.X;
                        // Maps the cursor from control pixels into view-rect coordinates by the
                        // fraction of the control at which it sits.
                        float y = (float)e.Y / pbDisplay.Height * this.viewRect.Height + this.viewRect.Y;

                        // determine where the center is
                        float cx = this.viewRect.X + this.viewRect.Width / 2;
                        float cy = this.viewRect.Y + this.viewRect.Height / 2;

                        // determine where the new center will be after translation
                        float x2 = zoom * (cx - x) + x;
                        // Scaling the center about the mouse point keeps the pixel under the
                        // cursor fixed. Example: view X from 0 to 1000 (center 500), mouse at 200,
                        // zoom 0.9 gives x2 = 0.9 * (500 - 200) + 200 = 470 and width 900. The new
                        // view runs from 20 to 920, and 20 + 0.2 * 900 = 200 is still under the
                        // cursor.
                        float y2 = zoom * (cy - y) + y;

                        // create the actual Rect by subtracting half width and half height
                        this.viewRect = new RectangleF(x2 - width / 2, y2 - height / 2, width, height);

                        // update the rectangles and ask for invalidation
                        Update_Rects();
                        RequestInvalidation__thread_safe();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Stops capturing this image window
        /// </summary>
        public void Stop()
        {
            // Unlike the stop during a crop, a failure here throws instead of only being reported.
            lock (LockableSharedData)
            {
                Status status = LockableSharedData.camera.Acquisition.Stop();
                if (status != Status.Success)
                    throw new GeneralException("Error stopping camera acquisition: " + GetPublicMessage(status), GetPrivateMessage(status));
            }
        }

        /// <summary>
        /// Starts capturing in this image window
        /// </summary>
        public void Start()
        {
            // A failed capture throws GeneralException carrying both the public and the private
            // message.
            lock (LockableSharedData)
            {
                Status status = LockableSharedData.camera.Acquisition.Capture();
                if (status != Status.Success)
                    throw new GeneralException("Error starting image capture: " + GetPublicMessage(status), GetPrivateMessage(status));
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Clears the state of the annotate buttons.
        /// </summary>
        private void Clear_Annotate_Display()
        {
            // Also unchecks tsbCropToROI. Callers that pick a tool check their own button after
            // this call.
            AnnotateMode = AnnotationMode.NONE;
            tsbDrawCircle.Checked = false;
            tsbDrawFreehandLine.Checked = false;
            tsbDrawLine.Checked = false;
            tsbDrawRectangle.Checked = false;
            tsbDrawText.Checked = false;
            tsbDrawMeasureLine.Checked = false;
            tsbCropToROI.Checked = false;
            tsbDrawTimeStamp.Checked = false;

            UpdateCursor();
        }

        /// <summary>
        /// Handles the Click event of the tsbDrawFreehandLine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbDrawFreehandLine_Click(object sender, EventArgs e)
        {
            try
            {
                // The state is read before Clear_Annotate_Display unchecks every button. Clicking
                // the active tool therefore turns all tools off, and clicking another tool
                // switches to it.
                bool isChecked = !tsbDrawFreehandLine.Checked;
                Clear_Annotate_Display();
                tsbDrawFreehandLine.Checked = isChecked;
                this.AnnotateMode = isChecked ? AnnotationMode.FREE_LINE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbDrawLine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbDrawLine_Click(object sender, EventArgs e)
        {
            try
            {
                bool isChecked = !tsbDrawLine.Checked;
                Clear_Annotate_Display();
                tsbDrawLine.Checked = isChecked;
                this.AnnotateMode = isChecked ? AnnotationMode.LINE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbDrawRectangle control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbDrawRectangle_Click(object sender, EventArgs e)
        {
            try
            {
                bool isChecked = !tsbDrawRectangle.Checked;
                Clear_Annotate_Display();
                tsbDrawRectangle.Checked = isChecked;
                this.AnnotateMode = isChecked ? AnnotationMode.ROI_RECT : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbDrawCircle control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbDrawCircle_Click(object sender, EventArgs e)
        {
            try
            {
                bool isChecked = !tsbDrawCircle.Checked;
                Clear_Annotate_Display();
                tsbDrawCircle.Checked = isChecked;
                this.AnnotateMode = isChecked ? AnnotationMode.ROI_CIRCLE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbDrawText control.
        /// </summary>
        private void tsbDrawText_Click(object sender, EventArgs e)
        {
            try
            {
                bool isChecked = !tsbDrawText.Checked;
                Clear_Annotate_Display();
                tsbDrawText.Checked = isChecked;
                this.AnnotateMode = isChecked ? AnnotationMode.TEXT : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbDrawTimeStamp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbDrawTimeStamp_Click(object sender, EventArgs e)
        {
            bool isChecked = !tsbDrawTimeStamp.Checked;
            Clear_Annotate_Display();
            tsbDrawTimeStamp.Checked = isChecked;
            this.AnnotateMode = isChecked ? AnnotationMode.TIME_STAMP : AnnotationMode.NONE;
        }

        /// <summary>
        /// Handles the Click event of the tsbChooseColor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbChooseColor_Click(object sender, EventArgs e)
        {
            try
            {
                // allow the user to choose a new color
                ColorDialog colorDialog = new ColorDialog()
                {
                    Color = annotationColor
                };

                // Only OK changes the color; cancelling keeps the previous one.
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    annotationColor = colorDialog.Color;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbClearAnnotations control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbClearAnnotations_Click(object sender, EventArgs e)
        {
            // Each click removes only the most recent annotation. The mode is saved because
            // Clear_Annotate_Display resets it to NONE and unchecks every button; the button for
            // the saved mode is then checked again. With nothing left to remove, all tools are
            // switched off.
            try
            {
                // stop drawing any annotations
                drawAnnotation = false;

                // check to see if there is anything to delete
                if (annotationObjects.Count > 0)
                {
                    // save the annotate mode
                    AnnotationMode mode = AnnotateMode;

                    // remove the last added annotate object
                    annotationObjects.RemoveAt(annotationObjects.Count - 1);

                    // clear the annotate display
                    Clear_Annotate_Display();

                    // restore the mode
                    AnnotateMode = mode;

                    // make sure the proper button is down
                    if (AnnotateMode == AnnotationMode.ROI_CIRCLE) tsbDrawCircle.Checked = true;
                    else if (AnnotateMode == AnnotationMode.FREE_LINE) tsbDrawFreehandLine.Checked = true;
                    else if (AnnotateMode == AnnotationMode.LINE) tsbDrawLine.Checked = true;
                    else if (AnnotateMode == AnnotationMode.ROI_RECT) tsbDrawRectangle.Checked = true;
                    else if (AnnotateMode == AnnotationMode.TEXT) tsbDrawText.Checked = true;
                    else if (AnnotateMode == AnnotationMode.MEASURE_LINE) tsbDrawMeasureLine.Checked = true;
                    else if (AnnotateMode == AnnotationMode.TIME_STAMP) tsbDrawTimeStamp.Checked = true;
                }
                else
                {
                    // clear the annotate display
                    Clear_Annotate_Display();

                    // turn off drawing annotations
                    AnnotateMode = AnnotationMode.NONE;
                }

                // update the display
                pbDisplay.Invalidate();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsbMeasure control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsbMeasure_Click(object sender, EventArgs e)
        {
            try
            {
                // draw a line which the information is displayed when clicked on
                bool isChecked = !tsbDrawMeasureLine.Checked;
                Clear_Annotate_Display();
                tsbDrawMeasureLine.Checked = isChecked;
                this.AnnotateMode = isChecked ? AnnotationMode.MEASURE_LINE : AnnotationMode.NONE;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.msgErr);
            }
        }
        #endregion Private Methods

        #region PluginHost Methods
        public string HostName()
        {
            return cameraName;
        }

        /// <summary>
        /// Identifies this host to plugins as a live viewer.
        /// </summary>
        public PluginHostType HostType()
        {
            return PluginHostType.LiveViewer;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is null when the designer added none. The base class is disposed in every
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
