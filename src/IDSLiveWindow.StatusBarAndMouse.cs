/*
 * Handles the live window's status bar and mouse interaction: mouse-down and mouse-move on the
 * display choose between panning, dragging a crop rectangle, a shift-click line profile or click
 * count, and drawing annotations, while a right click leaves annotation mode or stops continuous
 * triggering and restores the full sensor area. Crop rectangles drawn with the mouse are snapped
 * to the camera's area-of-interest size range and position increments before being stored in
 * roiRectangleF. Hover and timer updates read pixel values and frame rate under a lock on
 * LockableSharedData, the same lock the right-click camera reconfiguration takes, so these paths
 * never overlap. ExtractImageDataFromAOI copies a sub-rectangle out of a flat interleaved buffer
 * into a new tightly packed array.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;

using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

#endregion // Using Directives

#pragma warning disable 0067   // 'xxx' is never used


namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// This class displays the live image of the IDS camera.
    /// </summary>
    public sealed partial class IDSLiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        /// <summary>
        /// Pass only intended regions of interest, because this routine won't automatically coerce them valid.  If not valid, what we return
        /// from the camera won't be as expected.
        /// </summary>
        /// <param name="rectangleToCoerce"></param>
        private void CoerceRectangleToValidCameraAOIIncrements(ref Rectangle rectangleToCoerce)
        {
            // Failures from the camera below are only reported, not thrown. If the size range cannot
            // be read the rectangle is left as it is; otherwise the routine carries on with whatever
            // the out parameters hold.
            uc480.Defines.Status status;

            // The six out values are the camera's width and height limits plus positionXIncrement
            // and positionYIncrement, which are used below as the grid for both the origin and the
            // size.
            status = LockableSharedData.camera.Size.AOI.GetSizeRange(out Int32 widthMinimum, out Int32 heightMinimum, out Int32 widthMaximum, out Int32 heightMaximum, out Int32 positionXIncrement, out Int32 positionYIncrement);
            if (status != uc480.Defines.Status.Success)
            {
                MessageReporter.ReportMessage("Error getting area of interest size range from the camera: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Warning);
                return;
            }

            // currentAOI is only used further down, to pull the rectangle back inside when it runs
            // past the maximum right or bottom edge.
            status = LockableSharedData.camera.Size.AOI.Get(out Rectangle currentAOI);
            if (status != uc480.Defines.Status.Success)
            {
                MessageReporter.ReportMessage("Error getting area of interest size from the camera: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Warning);
            }

            // Integer division truncates the origin to a multiple of the increment, e.g. X = 103
            // with an increment of 4 gives 100; a negative origin rounds toward zero, e.g. -3
            // gives 0.
            rectangleToCoerce.X = (rectangleToCoerce.X / positionXIncrement) * positionXIncrement;
            rectangleToCoerce.Y = (rectangleToCoerce.Y / positionYIncrement) * positionYIncrement;
            // Sizes below the minimum are raised before the boundary test so that test sees a size
            // the camera accepts, e.g. width 10 with minimum 32 becomes 32.
            rectangleToCoerce.Width = System.Math.Max(rectangleToCoerce.Width, widthMinimum);
            rectangleToCoerce.Height = System.Math.Max(rectangleToCoerce.Height, heightMinimum);

            // Coerce again for boundaries
            if (rectangleToCoerce.Right > widthMaximum)
            {
                // When the right edge passes the maximum width, the origin is slid so the
                // rectangle ends at the current AOI width, clamped at 0, e.g. current width 1280
                // and rectangle width 200 give X = 1080.
                rectangleToCoerce.X = System.Math.Max((currentAOI.Width - rectangleToCoerce.Width), 0);
            }
            // The same treatment is applied vertically against heightMaximum and the current AOI
            // height.
            if (rectangleToCoerce.Bottom > heightMaximum)
            {
                rectangleToCoerce.Y = System.Math.Max((currentAOI.Height - rectangleToCoerce.Height), 0);
            }
            // Sizes are snapped down to the increments only after the shift, e.g. width 203 with
            // increment 4 becomes 200, so the result can fall below the minimum and is caught by
            // the checks that follow.
            rectangleToCoerce.Width = (rectangleToCoerce.Width / positionXIncrement) * positionXIncrement;
            rectangleToCoerce.Height = (rectangleToCoerce.Height / positionYIncrement) * positionYIncrement;

            // Final check for nonsense
            if (rectangleToCoerce.Width < widthMinimum)
            {
                rectangleToCoerce.Width = widthMinimum;
            }
            if (rectangleToCoerce.Height < heightMinimum)
            {
                rectangleToCoerce.Height = heightMinimum;
            }
            // The upper clamps run after the lower ones, so if they ever disagreed the maximum
            // would be the value kept.
            if (rectangleToCoerce.Width > widthMaximum)
            {
                rectangleToCoerce.Width = widthMaximum;
            }
            if (rectangleToCoerce.Height > heightMaximum)
            {
                rectangleToCoerce.Height = heightMaximum;
            }
        }

        #region Private Properties

        /// <summary>
        /// Rebuilds the help text from scratch on each call, so repeated calls never pile up
        /// suffixes; the pan hint appears only outside annotation mode, and the right-click hint
        /// depends on tsbCropToROI.Enabled, which pbDisplay_MouseMove sets false during a crop drag
        /// and the right-click handler sets true again.
        /// </summary>
        private void UpdateStatusBar()
        {
            tsslHelpText.Text = "Use mouse wheel to zoom";

            if (AnnotateMode == AnnotationMode.NONE)
            {
                tsslHelpText.Text += ", left click to pan";
            }

            if (tsbCropToROI.Enabled)
            {
                if (AnnotateMode != AnnotationMode.NONE)
                {
                    // With the crop button enabled, the right-click hint is added only in
                    // annotation mode, where a right click goes to Clear_Annotate_Display.
                    tsslHelpText.Text += ", right click to return to pan mode";
                }
            }
            else
            {
                // E.g. in pan mode with the crop button disabled the text reads "Use mouse wheel
                // to zoom, left click to pan, right click to uncrop".
                tsslHelpText.Text += ", right click to uncrop";
            }
        }

        /// <summary>
        /// Shows the coordinate and value under the stored mousePoint field rather than an event
        /// position; pbDisplay_MouseMove sets that field only when the pointer is over the image.
        /// </summary>
        private void UpdateXYIStatus()
        {
            // Bounds are checked against displayBitmap dimensions, and the rawData null test
            // guards the index reads below.
            bool PointIsInRawData(Point pointToCheck)
            {
                return LockableSharedData.rawData != null && pointToCheck.Y < LockableSharedData.displayBitmap.Height && pointToCheck.X < LockableSharedData.displayBitmap.Width && pointToCheck.X >= 0 && pointToCheck.Y >= 0;
            }

            // Offset of imagePoint in the flat rawData buffer: one element per pixel for Mono12,
            // otherwise three interleaved elements; e.g. with imageWidth_volatile 640 and point
            // (10, 2), Mono12 gives 640*2+10 = 1290 and other modes give 640*3*2+30 = 3870.
            int GetIntensityIndex()
            {
                if (colorMode == uc480.Defines.ColorMode.Mono12)
                {
                    return imageWidth_volatile * imagePoint.Y + imagePoint.X;
                }
                return imageWidth_volatile * 3 * imagePoint.Y + (imagePoint.X * 3);
            }

            // Held across the bounds check and the reads so another thread taking the same lock
            // cannot replace rawData or displayBitmap in between.
            lock (LockableSharedData)
            {
                // The status bar labels are touched below, so off the UI thread the call only
                // reports a message and returns instead of marshalling.
                if (InvokeRequired)
                {
                    MessageReporter.ReportMessage("Cannot update the XYI status from a worker thread.");
                    return;
                }

                // This writes the imagePoint field, which GetIntensityIndex and the label calls
                // then read.
                var pointIsOnImage = Convert_Mouse_To_Image_Coord(mousePoint, out imagePoint);   // Believed to still be true, as width and height of bitmap have not changed.
                if (!pointIsOnImage)
                {
                    return;
                }

                try
                {
                    if (!IsDisposed)  // Seen request arrive after display was disposed...            
                    {
                        if (PointIsInRawData(imagePoint))
                        {
                            if (!colorCamera)   // if camera is color, need to switch on whether bayer data or not
                            {
                                // A mono camera shows one value whatever the colorMode, though the
                                // index layout still follows colorMode.
                                UpdateToolStripXYILabels(imagePoint.X, imagePoint.Y, LockableSharedData.rawData[GetIntensityIndex()]);
                            }
                            else if (colorMode != uc480.Defines.ColorMode.Mono12)
                            {
                                // The three consecutive elements from pos are shown as R, G and B
                                // in that order, e.g. pos 3870 reads 3870, 3871 and 3872.
                                var pos = GetIntensityIndex();
                                var pixelValR = LockableSharedData.rawData[pos];
                                var pixelValG = LockableSharedData.rawData[++pos];
                                var pixelValB = LockableSharedData.rawData[++pos];
                                UpdateToolStripXY_RGBLabels(imagePoint.X, imagePoint.Y, pixelValR, pixelValG, pixelValB);
                            }
                            else
                            {
                                // A colour camera in Mono12 has one element per pixel, so it is
                                // shown the same way as a mono camera.
                                UpdateToolStripXYILabels(imagePoint.X, imagePoint.Y, LockableSharedData.rawData[GetIntensityIndex()]);
                            }
                        }
                    }
                }
                catch (Exception up)
                {
                    // Any exception, such as an index past the end of rawData, is only reported
                    // and the labels keep their previous text.
                    MessageReporter.ReportMessage(up.Message, up.ToString());
                }
            }
        }

        #endregion Private Properties

        #region Thread Routines

        /// <summary>
        /// Polls the camera's current frame rate into frameGroupData and redraws the frame group
        /// under the shared lock; an exception only produces a warning.
        /// </summary>
        private void timerFPS_Tick(object sender, EventArgs e)
        {
            lock (LockableSharedData) // Manipulated in main thread and here
            {
                try
                {
                    LockableSharedData.camera.Timing.Framerate.GetCurrentFps(out Double currentFps);
                    frameGroupData.fps = currentFps;
                    UpdateFrameGroup();
                }
                catch (Exception up)
                {
                    MessageReporter.ReportMessage("Error updating FPS in status bar.", up.Message, MessageTypeHint.Warning);
                }
            }
        }

        /// <summary>
        /// Sizes the label from a fixed seed string rather than from the value shown, so its width
        /// stays steady as digits change; the width is written only when it differs.
        /// </summary>
        private void SetStatusbarLabelWidth(string seedString, ToolStripStatusLabel statusBarLabel)
        {
            var width = TextRenderer.MeasureText(seedString, statusBarLabel.Font).Width;
            if (statusBarLabel.Width != width)
            {
                statusBarLabel.Width = width;
            }
        }

        private void UpdateToolStripXYILabels(Int32 X, Int32 Y, ushort I)
        {
            tsslMousePosition.Text = "X = " + X.ToString() + "  Y = " + Y.ToString();
            // BGR8Packed sizes the label for a three-digit seed, every other mode for a four-digit
            // seed.
            SetStatusbarLabelWidth(colorMode == uc480.Defines.ColorMode.BGR8Packed ? "I = 255 " : "I = 4095 ", tsslIntensityValue1);
            tsslIntensityValue1.Text = "I = " + I.ToString();
            // Hides the G and B labels that UpdateToolStripXY_RGBLabels shows, so switching from a
            // colour to a single-value readout leaves no stale values visible.
            tsslIntensityValue2.Visible = false;
            tsslIntensityValue3.Visible = false;
        }

        /// <summary>
        /// Colour counterpart of UpdateToolStripXYILabels: label 1 carries R, labels 2 and 3 are
        /// made visible for G and B, and each is widened from the same seed rule.
        /// </summary>
        private void UpdateToolStripXY_RGBLabels(Int32 X, Int32 Y, ushort redIntensity, ushort greenIntensity, ushort blueIntensity)
        {
            tsslMousePosition.Text = "X = " + X.ToString() + "  Y = " + Y.ToString();
            tsslIntensityValue2.Visible = true;
            tsslIntensityValue3.Visible = true;

            SetStatusbarLabelWidth(colorMode == uc480.Defines.ColorMode.BGR8Packed ? "R = 255 " : "R = 4095 ", tsslIntensityValue1);
            SetStatusbarLabelWidth(colorMode == uc480.Defines.ColorMode.BGR8Packed ? "G = 255 " : "G = 4095 ", tsslIntensityValue2);
            SetStatusbarLabelWidth(colorMode == uc480.Defines.ColorMode.BGR8Packed ? "B = 255 " : "B = 4095 ", tsslIntensityValue3);
            tsslIntensityValue1.Text = "R = " + redIntensity.ToString();
            tsslIntensityValue2.Text = "G = " + greenIntensity.ToString();
            tsslIntensityValue3.Text = "B = " + blueIntensity.ToString();
        }

        #endregion // Thread Routines

        #region Mouse Events

        /// <summary>
        /// Dispatches on the button: left starts a crop drag, a shift-click count and line profile
        /// drag, a pan, or a new annotation; right clears annotations or undoes continuous
        /// triggering and cropping. Any exception, including the GeneralException thrown on a
        /// failed camera call, is caught at the end and shown as a warning, which also skips the
        /// final invalidation.
        /// </summary>
        private void pbDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                pbDisplay.Focus();  // This causes IDSLiveWindow_Activated to be called, which in turn ends up calling RequestDisplaySizeUpdated delayed...

                Point imageLocation;
                bool pointIsOnImage;

                switch (e.Button)
                {
                    case MouseButtons.Left:
                        // Converted once for the crop and shift branches; the crop branch uses
                        // imageLocation even when the press is off the image.
                        pointIsOnImage = Convert_Mouse_To_Image_Coord(e.Location, out imageLocation);

                        if (tsbCropToROI.Checked)
                        {
                            // Unchecking the button means one press arms exactly one crop drag;
                            // the 1x1 rectangle at the press point is snapped to the camera grid
                            // before drawing starts, and pbDisplay_MouseMove grows it from
                            // roiStartPointF.
                            tsbCropToROI.Checked = false;
                            roiStartPointF = imageLocation;
                            roiRectangleF = new Rectangle(imageLocation, new Size(1, 1));
                            // The int casts truncate fractional edges before coercion, and the
                            // coerced integer rectangle then replaces roiRectangleF.
                            Rectangle castToIntRectangle = Rectangle.FromLTRB((int)roiRectangleF.Left, (int)roiRectangleF.Top, (int)roiRectangleF.Right, (int)roiRectangleF.Bottom);
                            CoerceRectangleToValidCameraAOIIncrements(ref castToIntRectangle);
                            roiRectangleF = castToIntRectangle;
                            IsDraggingROI = true;
                        }
                        else if (((Control.ModifierKeys == Keys.Shift) && pointIsOnImage))
                        {
                            // The point is recorded only while the click counter dialog is active,
                            // but a line profile drag starts in every shift-click on the image.
                            if (clickCounterDialog.IsActive)
                            {
                                clickCounterDialog.AddClick();
                                clickPts.Add(imageLocation);
                            }
                            IsDraggingLineProfile = true;
                        }
                        else
                        {
                            // ptGrab is the reference pbDisplay_MouseMove uses for panning deltas.
                            ptGrab = e.Location; // Set it
                            if (AnnotateMode == AnnotationMode.NONE)
                            {
                                // dragZoom is set even for a press off the image; only an on-image
                                // press turns on the cross-hair profiles and forwards the event to
                                // plugins with its location rewritten to image coordinates.
                                dragZoom = true;
                                if (Convert_Mouse_To_Image_Coord(e.Location, out imageLocation))
                                {
                                    showHorizontalLine = true;
                                    showVerticalLine = true;
                                    lineProfilePt = e.Location;
                                    UpdateLineProfiles(true, true);
                                    PluginEvents.Host_MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, imageLocation.X, imageLocation.Y, e.Delta));
                                }
                                else
                                {
                                    showHorizontalLine = false;
                                    showVerticalLine = false;
                                }
                            }
                            else
                            {
                                // Each annotation mode appends one new object anchored at the
                                // press point, TEXT and TIME_STAMP also passing PositionForm;
                                // pbDisplay_MouseMove then adds points to the last object in the
                                // list while drawAnnotation is set.
                                if (AnnotateMode == AnnotationMode.FREE_LINE)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.FREE_LINE, annotationColor, imageLocation));
                                }
                                else if (AnnotateMode == AnnotationMode.LINE)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.LINE, annotationColor, imageLocation));
                                }
                                else if (AnnotateMode == AnnotationMode.ROI_CIRCLE)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.CIRCLE, annotationColor, imageLocation));
                                }
                                else if (AnnotateMode == AnnotationMode.ROI_RECT)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.RECTANGLE, annotationColor, imageLocation));
                                }
                                else if (AnnotateMode == AnnotationMode.TEXT)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.TEXT, annotationColor, imageLocation, PositionForm));
                                }
                                else if (AnnotateMode == AnnotationMode.MEASURE_LINE)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.MEASURE_LINE, annotationColor, imageLocation));
                                }
                                else if (AnnotateMode == AnnotationMode.TIME_STAMP)
                                {
                                    annotationObjects.Add(new AnnotationObject(AnnotationType.TIME_STAMP, annotationColor, imageLocation, PositionForm));
                                }

                                drawAnnotation = true;
                            }
                        }
                        break;

                    case MouseButtons.Right:
                        // In annotation mode a right click only clears the annotation display;
                        // otherwise the camera is reconfigured under the shared lock.
                        if (AnnotateMode != AnnotationMode.NONE)
                        {
                            Clear_Annotate_Display();
                        }
                        else
                        {
                            lock (LockableSharedData)
                            {
                                if (tsbContinuousTrigger.Checked)     // Turning off continuous trigger ... hardware trigger on
                                {
                                    uc480.Defines.Status status;
                                    // Acquisition is stopped before the trigger mode changes and
                                    // restarted with Capture afterwards; the first failing step
                                    // throws and the remaining steps are not run.
                                    status = LockableSharedData.camera.Acquisition.Stop();
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error stopping camera acquisition: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    status = LockableSharedData.camera.Trigger.Set(trigMode);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error setting trigger mode: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    status = LockableSharedData.camera.Acquisition.Capture();
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error initiating capture: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }
                                }

                                // A crop button that is armed but not yet dragged is disarmed and
                                // the cursor updated.
                                if (tsbCropToROI.Checked)
                                {
                                    tsbCropToROI.Checked = false;
                                    UpdateCursor();
                                }

                                if (!tsbCropToROI.Enabled)   // Cropped currently
                                {
                                    // The ROI is parked at a negative origin outside the image and
                                    // dragging stops; re-enabling the button is what
                                    // UpdateStatusBar and the next crop read as uncropped.
                                    roiRectangleF = new Rectangle(-2, -2, 1, 1);
                                    IsDraggingROI = false;
                                    tsbCropToROI.Enabled = true;

                                    uc480.Defines.Status status;
                                    // The sensor info supplies the full sensor size for the AOI
                                    // reset below.
                                    status = LockableSharedData.camera.Information.GetSensorInfo(out uc480.Types.SensorInfo sensorInfo);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error getting sensor information: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    status = LockableSharedData.camera.Acquisition.Stop();
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error stopping camera acquisition: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    // Save current image processing values
                                    status = LockableSharedData.camera.Size.AOI.GetOriginal(out Rectangle originalImage);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error getting original region of interest: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    // The scaler is optional: if its settings cannot be read,
                                    // scaleEnabled stays false and it is neither disabled nor
                                    // restored, and a failed disable or restore is only a warning.
                                    bool scaleEnabled = true;
                                    status = LockableSharedData.camera.Size.SensorScaler.Get(out uc480.Defines.SensorScalerMode scaleModeSaved, out double scaleFactorSaved);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        scaleEnabled = false;
                                    }

                                    if ((scaleEnabled) && (scaleModeSaved != uc480.Defines.SensorScalerMode.Disabled))
                                    {
                                        status = LockableSharedData.camera.Size.SensorScaler.Set(uc480.Defines.SensorScalerMode.Disabled, 1.0);
                                        if (status != uc480.Defines.Status.Success)
                                        {
                                            MessageReporter.ReportMessage("Error temporarily disabling resolution scaling: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Warning);
                                        }
                                    }

                                    // Binning and subsampling are saved, switched off if active,
                                    // and reapplied after the AOI reset; unlike the scaler, any
                                    // failure here throws.
                                    status = LockableSharedData.camera.Size.Binning.Get(out uc480.Defines.BinningMode binningModeSaved);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error getting current binning mode: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    status = LockableSharedData.camera.Size.Subsampling.Get(out uc480.Defines.SubsamplingMode subSamplingModeSaved);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error getting current subsampling mode: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    if (binningModeSaved != uc480.Defines.BinningMode.Disabled)
                                    {
                                        status = LockableSharedData.camera.Size.Binning.Set(uc480.Defines.BinningMode.Disabled);
                                        if (status != uc480.Defines.Status.Success)
                                        {
                                            throw new GeneralException("Error temporarily disabling binning: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                        }
                                    }

                                    if (subSamplingModeSaved != uc480.Defines.SubsamplingMode.Disabled)
                                    {
                                        status = LockableSharedData.camera.Size.Subsampling.Set(uc480.Defines.SubsamplingMode.Disabled);
                                        if (status != uc480.Defines.Status.Success)
                                        {
                                            throw new GeneralException("Error temporarily disabling subsampling: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                        }
                                    }

                                    // The AOI is set to the sensor's full MaxSize at (0, 0) while
                                    // scaling, binning and subsampling are off; the saved modes
                                    // are reapplied only after this.
                                    status = LockableSharedData.camera.Size.AOI.Set(new Rectangle(0, 0, sensorInfo.MaxSize.Width, sensorInfo.MaxSize.Height));
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error setting the region of interest to the full image: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    if (scaleEnabled)
                                    {
                                        status = LockableSharedData.camera.Size.SensorScaler.Set(scaleModeSaved, scaleFactorSaved);
                                        if (status != uc480.Defines.Status.Success)
                                        {
                                            MessageReporter.ReportMessage("Error restoring scaler mode: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Warning);
                                        }
                                    }

                                    status = LockableSharedData.camera.Size.Binning.Set(binningModeSaved);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error restoring binning mode: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    status = LockableSharedData.camera.Size.Subsampling.Set(subSamplingModeSaved);
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error restoring subsampling mode: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    // Image memory is allocated once the size and modes are final,
                                    // then a display size update is requested for the new
                                    // dimensions.
                                    status = LockableSharedData.camera.Memory.Allocate();
                                    if (status != uc480.Defines.Status.Success)
                                    {
                                        throw new GeneralException("Error allocating camera memory: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                    }

                                    RequestDisplaySizeUpdated__thread_safe();

                                    if (tsbVideo.Checked)  // if tsbVideo was enabled before, continue the acquisition
                                    {
                                        status = LockableSharedData.camera.Acquisition.Capture();
                                        if (status != uc480.Defines.Status.Success)
                                        {
                                            throw new GeneralException("Error initiating capture: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                        }
                                    }
                                    else   // if not, freeze acquisition to keep a still frame
                                    {
                                        status = LockableSharedData.camera.Acquisition.Freeze();
                                        if (status != uc480.Defines.Status.Success)
                                        {
                                            throw new GeneralException("Error initiating freeze: " + ThorCamCore.IDSReturnCodes.GetPublicMessage(status), ThorCamCore.IDSReturnCodes.GetPrivateMessage(status));
                                        }
                                    }

                                    idsSettingsDialog?.Init_Tabs();  // Refresh readbacks on scaler control tab
                                    // Asks for one more display size update when the next image
                                    // arrives, in addition to the request made above.
                                    updateDisplaySizeOnNextNewImage = true;
                                }
                            }
                        }
                        break;
                    case MouseButtons.Middle:
                        break;

                    default:
                        break;
                }

                // Reached for every button, including middle and others that do nothing, but
                // skipped when an exception is caught.
                RequestInvalidation__thread_safe();
            }
            catch (Exception up)
            {
                MessageReporter.ReportMessage(up.Message, up.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Handles moves in priority order: pan, crop drag, annotation drawing, then plain hover;
        /// only the first matching state runs, and every path ends by requesting a repaint.
        /// </summary>
        private void pbDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragZoom)
            {
                // pan
                float dx = (float)(e.X - ptGrab.X) / pbDisplay.Width;
                float dy = (float)(e.Y - ptGrab.Y) / pbDisplay.Height;
                // ptGrab advances on each move so the deltas are incremental rather than measured
                // from the press point.
                ptGrab = e.Location;
                // dx and dy are the move as a fraction of the control size, scaled by the view
                // rectangle size; e.g. moving 80 pixels right in an 800-pixel-wide control gives
                // dx 0.1, and a view width of 0.5 moves viewRect.X left by 0.05.
                viewRect = new RectangleF(
                    viewRect.X - dx * viewRect.Width,
                    viewRect.Y - dy * viewRect.Height,
                    viewRect.Width,
                    viewRect.Height);
                // Update_Rects runs after viewRect changes so the derived rectangles match before
                // the repaint.
                Update_Rects();
                RequestInvalidation__thread_safe();
            }
            else if (IsDraggingROI)
            {
                // The conversion result is ignored, so a pointer off the image still sets the far
                // corner.
                Convert_Mouse_To_Image_Coord(e.Location, out Point physicalPoint);
                // Min and max order the corners so dragging up or left from roiStartPointF still
                // gives a positive size; e.g. start (100, 50) and pointer (40, 80) give left 40,
                // top 50, width 60, height 30.
                var left = System.Math.Min(roiStartPointF.X, physicalPoint.X);
                var right = System.Math.Max(roiStartPointF.X, physicalPoint.X);
                var top = System.Math.Min(roiStartPointF.Y, physicalPoint.Y);
                var bottom = System.Math.Max(roiStartPointF.Y, physicalPoint.Y);

                roiRectangleF = new RectangleF(left, top, right - left, bottom - top);
                Rectangle castToIntRectangle = Rectangle.FromLTRB((int)roiRectangleF.Left, (int)roiRectangleF.Top, (int)roiRectangleF.Right, (int)roiRectangleF.Bottom);
                CoerceRectangleToValidCameraAOIIncrements(ref castToIntRectangle);
                roiRectangleF = castToIntRectangle;
                // A disabled crop button is the state the right-click handler and UpdateStatusBar
                // read as cropped.
                tsbCropToROI.Enabled = false;
            }

            else if (drawAnnotation && AnnotateMode != AnnotationMode.NONE)
            {
                // mouse-move message while holding left-button down
                // draw free hand line
                if (Convert_Mouse_To_Image_Coord(e.Location, out Point newImagePoint))
                {
                    // Points go to the most recently added annotation, the one created on mouse
                    // down.
                    annotationObjects[annotationObjects.Count - 1].AddPoint(newImagePoint);
                }
            }
            else
            {
                // Writes the imagePoint field used by UpdateXYIStatus and the pixel peek dialog;
                // mousePoint is stored only for on-image positions.
                if (Convert_Mouse_To_Image_Coord(e.Location, out imagePoint))
                {
                    mousePoint = e.Location;
                    if (pixelPeekDialog?.Visible ?? false)
                    {
                        pixelPeekDialog.UpdateMouseLocation(imagePoint);
                    }
                    // A shift-started profile drag follows the pointer while it stays on the
                    // image.
                    if (IsDraggingLineProfile)
                    {
                        showHorizontalLine = true;
                        showVerticalLine = true;
                        lineProfilePt = e.Location;
                        UpdateLineProfiles(true, true);
                    }
                    UpdateXYIStatus();
                    // Plugins receive image coordinates in place of the control coordinates.
                    PluginEvents.Host_MouseMove(this, new MouseEventArgs(e.Button, e.Clicks, imagePoint.X, imagePoint.Y, e.Delta));
                }
                else
                {
                    if (pixelPeekDialog?.Visible ?? false)
                    {
                        // Off the image, the pixel peek point is clamped to the nearer edge on
                        // each axis; e.g. with imageWidth_volatile 640, X = -5 becomes 0 and X =
                        // 700 becomes 639, while an in-range axis is kept.
                        if ((imagePoint.X <= -1) || (imagePoint.X >= imageWidth_volatile))
                        {
                            imagePoint.X = (imagePoint.X < (imageWidth_volatile / 2)) ? 0 : (imageWidth_volatile - 1);
                        }

                        if ((imagePoint.Y <= -1) || (imagePoint.Y >= imageHeight_volatile))
                        {
                            imagePoint.Y = (imagePoint.Y < (imageHeight_volatile / 2)) ? 0 : (imageHeight_volatile - 1);
                        }

                        pixelPeekDialog.UpdateMouseLocation(imagePoint);
                    }

                    // Plugins still get the off-image point, clamped only when the pixel peek
                    // dialog is visible.
                    PluginEvents.Host_MouseMove(this, new MouseEventArgs(e.Button, e.Clicks, imagePoint.X, imagePoint.Y, e.Delta));
                }
            }
            RequestInvalidation__thread_safe();
        }
        #endregion // Mouse Events

        #region Picturebox Display Manipulation

        /// <summary>
        /// Copies rectAOI out of a row-major buffer of imageWidth by imageHeight pixels with
        /// channelCount interleaved values each into a new packed array of rectAOI.Width by
        /// rectAOI.Height pixels; for a channel count other than 1 or 3 the array is returned with
        /// all zeros.
        /// </summary>
        private UInt16[] ExtractImageDataFromAOI(Rectangle rectAOI, ushort[] imageData, int imageWidth, int imageHeight, int channelCount)
        {
            try
            {
                Int32 aoiLastRow = rectAOI.Y + rectAOI.Height;
                Int32 aoiLastColumn = rectAOI.X + rectAOI.Width;
                Int32 pixelIndex;
                Int32 fullImageScanLineSize = imageWidth * channelCount;
                Int32 aoiPixelIndex;
                Int32 aoiScanLineSize = rectAOI.Width * channelCount;

                // Only the far edges are range-checked, e.g. an image 640 wide and an AOI at X 600
                // with width 50 ends at 650 and throws.
                if ((aoiLastRow > imageHeight) || (aoiLastRow < 0))
                {
                    throw new ArgumentOutOfRangeException("lastAOIRow", "Last AOI row is out of range.");
                }
                if ((aoiLastColumn > imageWidth) || (aoiLastColumn < 0))
                {
                    throw new ArgumentOutOfRangeException("lastAOIColumn", "Last AOI column is out of range.");
                }
                if (aoiScanLineSize > fullImageScanLineSize)
                {
                    throw new ArgumentOutOfRangeException("aoiScanLineSize", "AOI width is greater than image width.");
                }
                if (rectAOI.Height > imageHeight)
                {
                    throw new ArgumentOutOfRangeException("rectAOI", "AOI height is greater than image height.");
                }

                // Sized exactly for the AOI, e.g. 100 by 50 with 3 channels gives 15000 elements.
                UInt16[] aoiImageData = new UInt16[rectAOI.Width * rectAOI.Height * channelCount];

                if (channelCount == 1)
                {
                    for (Int32 aoiRow = rectAOI.Y, imageRow = 0; aoiRow < aoiLastRow; ++aoiRow, ++imageRow)
                    {
                        // Source rows are a full image width apart and destination rows an AOI
                        // width apart; e.g. image width 640 and AOI X 10, source row 5 starts at
                        // 3200 and its first copied column reads element 3210.
                        pixelIndex = aoiRow * fullImageScanLineSize;
                        aoiPixelIndex = imageRow * aoiScanLineSize;
                        for (Int32 aoiColumn = rectAOI.X, imageCol = 0; aoiColumn < aoiLastColumn; ++aoiColumn, ++imageCol)
                        {
                            aoiImageData[aoiPixelIndex + imageCol] = imageData[pixelIndex + aoiColumn];
                        }
                    }
                }
                else if (channelCount == 3)
                {
                    for (Int32 aoiRow = rectAOI.Y, imageRow = 0; aoiRow < aoiLastRow; ++aoiRow, ++imageRow)
                    {
                        pixelIndex = aoiRow * fullImageScanLineSize;
                        aoiPixelIndex = imageRow * aoiScanLineSize;
                        for (Int32 aoiColumn = rectAOI.X, imageCol = 0; aoiColumn < aoiLastColumn; ++aoiColumn, ++imageCol)
                        {
                            // Both indexes step by channelCount per pixel; e.g. image width 640,
                            // AOI at (10, 0), the first pixel reads from 30 and writes to 0.
                            Int32 newAOIDataPixel = aoiPixelIndex + (imageCol * channelCount);
                            Int32 singleIndex = pixelIndex + (aoiColumn * channelCount);

                            // Each pixel's three values are written in reverse order, so source
                            // values a, b, c at singleIndex become c, b, a in the output.
                            aoiImageData[newAOIDataPixel] = imageData[singleIndex + 2];
                            aoiImageData[newAOIDataPixel + 1] = imageData[singleIndex + 1];
                            aoiImageData[newAOIDataPixel + 2] = imageData[singleIndex];
                        }
                    }
                }
                return (aoiImageData);
            }
            catch (Exception up)
            {
                // Any exception, including the range checks above, ends in a warning and a null
                // return, so callers must handle null.
                MessageReporter.ReportMessage("Error extracting image data for AOI.\n\n" + up.Message, null, MessageTypeHint.Warning);
                return (null);
            }
        }
        #endregion // Picturebox Display Manipulation
    }
}
