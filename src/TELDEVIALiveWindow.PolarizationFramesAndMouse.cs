/*
 * Turns raw frames from a polarization camera into the image the live window shows, and handles
 * mouse, wheel and paint events on the display picture box. On the camera's worker thread, the raw
 * mosaic is transformed into intensity, DoLP, azimuth, separate-angle or quad-view data inside a
 * lock on liveWindowLockableSharedData. The same step sets the unit label, unit symbol and scale
 * range, and the result is passed to ProcessFrame_RunsOnWorkerThread. MouseDown sets mode flags
 * (dragZoom, IsDraggingROI, IsDraggingLineProfile, drawAnnotation), MouseMove acts on whichever
 * flag is set, and MouseUp clears them all. Wheel zoom and panning change viewRect and call
 * Update_Rects before repainting, and Paint draws the bitmap and every overlay from fullRect while
 * holding the same shared lock.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageData;
using Thorlabs.TELDEVIA.ImageDataInterfaces;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using thorlabs_teldevia_core_cli;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Container for image displaying, metadata display, annotations, clicking and more.
    /// </summary>
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
#region Frame Processing

        private void OnImageFrameAvailableHandlePolarization_RunsOnWorkerThread(Frame frame, ushort[] rawData)
        {
            // Largest count a pixel can hold at the frame's bit depth, passed to every transform
            // as the saturation level; for example a BitDepth of 12 gives (1 << 12) - 1 = 4095.
            ushort pixelSaturatedValue = (ushort)((1 << frame.ImageData.BitDepth) - 1);

            IImageDataUShort1D img;
            // The output buffers and the unit and scale fields written below are shared with other
            // threads, so they are all filled under one lock; the call to
            // ProcessFrame_RunsOnWorkerThread is made only after the lock is released.
            lock (liveWindowLockableSharedData)
            {
                PolarizationProcessor.PolarizationProcessor pp = liveWindowLockableSharedData.polarizationProcessor;

                // Without the settings dialog or a polarization processor the frame is dropped and
                // nothing is processed or displayed.
                if (TELDEVIACameraSettingsDialog == null || pp == null)
                {
                    return;
                }

                liveWindowLockableSharedData.processedImage = null;
                // Each frame gets a new buffer of width * height pixels, so an array taken from an
                // earlier frame is not overwritten by this one.
                liveWindowLockableSharedData.processedImage = new ushort[frame.ImageData.Width_pixels * frame.ImageData.Height_pixels];

                liveWindowLockableSharedData.intensitySaturatedPolarizationData = null;
                // Second buffer for the plain intensity image, which is kept alongside the
                // displayed result in every mode.
                liveWindowLockableSharedData.intensitySaturatedPolarizationData = new ushort[frame.ImageData.Width_pixels * frame.ImageData.Height_pixels];

                Verify.IsNotNull(pp, "polarizationProcessor");
                // Checks that the processor has not been disposed before any transform call uses
                // it.
                Verify.IsFalse(pp.IsDisposed, "polarizationProcessor is disposed.");

                bool success;
                // Every branch below fills processedImage (what is displayed) and
                // intensitySaturatedPolarizationData (intensity). Each also sets the unit label,
                // unit symbol and scale range used by the peek window, and records the mode in
                // currentImagePolarizationTransformType, which Paint reads to decide on quad-view
                // labels.
                if (polarTransform == PolarizationTransformType.Intensity)
                {
                    pp.TransformToIntensity(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.processedImage);
                    success = true;
                    // In intensity mode the displayed image and the intensity buffer hold
                    // identical data.
                    Array.Copy(liveWindowLockableSharedData.processedImage, liveWindowLockableSharedData.intensitySaturatedPolarizationData, liveWindowLockableSharedData.processedImage.Length);
                    dataUnitSymbol = "%";
                    dataUnitLabel = "Intensity";
                    polarMaxScaleValue = 100;
                    polarMinScaleValue = 0;
                    currentImagePolarizationTransformType = PolarizationTransformType.Intensity;
                }
                else if (polarTransform == PolarizationTransformType.DoLP)
                {
                    // Intensity goes into the intensity buffer first, and the DoLP result then
                    // fills the display buffer, so the two buffers differ in this mode.
                    pp.TransformToIntensity(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.intensitySaturatedPolarizationData);
                    pp.TransformToDoLP(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.processedImage);
                    success = true;
                    dataUnitSymbol = "%";
                    dataUnitLabel = "DoLP";
                    polarMaxScaleValue = 100;
                    polarMinScaleValue = 0;
                    currentImagePolarizationTransformType = PolarizationTransformType.DoLP;
                }
                else if (polarTransform == PolarizationTransformType.Azimuth)
                {
                    pp.TransformToIntensity(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.intensitySaturatedPolarizationData);
                    pp.TransformToAzimuth(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.processedImage);
                    success = true;
                    dataUnitSymbol = "°";
                    dataUnitLabel = "Azimuth";
                    // Azimuth uses a degree range of -90 to 180 instead of the 0 to 100 percent
                    // range of the intensity and DoLP modes.
                    polarMaxScaleValue = 180;
                    polarMinScaleValue = -90;
                    currentImagePolarizationTransformType = PolarizationTransformType.Azimuth;
                }
                else if (polarTransform == PolarizationTransformType.SeparateAngles)
                {
                    dataUnitLabel = "Intensity";
                    dataUnitSymbol = "";
                    // For raw-count modes the scale spans the full pixel range, for example 0 to
                    // 4095 for a 12-bit frame.
                    polarMaxScaleValue = pixelSaturatedValue;
                    polarMinScaleValue = 0;
                    currentImagePolarizationTransformType = PolarizationTransformType.SeparateAngles;
                    // Order matters: intensity is computed into processedImage, copied to the
                    // intensity buffer, and then processedImage is overwritten with the raw
                    // mosaic. The display buffer ends up holding raw data and the intensity buffer
                    // holds intensity.
                    pp.TransformToIntensity(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.processedImage);
                    Array.Copy(liveWindowLockableSharedData.processedImage, liveWindowLockableSharedData.intensitySaturatedPolarizationData, liveWindowLockableSharedData.processedImage.Length);
                    Array.Copy(rawData, liveWindowLockableSharedData.processedImage, rawData.Length);
                    success = true;
                }
                else if (polarTransform == PolarizationTransformType.QuadView)
                {
                    dataUnitLabel = "Intensity";
                    dataUnitSymbol = "";
                    polarMaxScaleValue = pixelSaturatedValue;
                    polarMinScaleValue = 0;
                    currentImagePolarizationTransformType = PolarizationTransformType.QuadView;
                    pp.TransformToIntensity(polarPhase, rawData, 0, 0, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, pixelSaturatedValue, liveWindowLockableSharedData.intensitySaturatedPolarizationData);
                    // Rearranges the raw mosaic into processedImage by the polarization phase,
                    // while intensity goes into its own buffer as in the other modes.
                    BitmapUtilities.SeparateQuadViewAngles((int)polarPhase, rawData, liveWindowLockableSharedData.processedImage, (uint)frame.ImageData.Width_pixels, (uint)frame.ImageData.Height_pixels, 1);
                    success = true;
                }
                else
                {
                    // An unrecognised transform type leaves img null, so this frame is not passed
                    // on.
                    success = false;
                }

                if (success)
                {
                    // Separate-angles mode displays raw data. When averaging is on
                    // (FramesToAverage > 1) rawData is wrapped in a new image; otherwise the
                    // frame's own image data is passed through unchanged. Every other mode wraps
                    // processedImage as a full-bit grayscale image with the frame's size and bit
                    // depth.
                    img = polarTransform == PolarizationTransformType.SeparateAngles
                        ? (TELDEVIACameraSettingsDialog.FramesToAverage > 1 /* use averaging buffer if it exists */
                            ? (new ImageDataUShort1D(rawData, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, ImageDataFormat.GrayscaleFullBit))
                            : ((IImageDataUShort1D)frame.ImageData))
                        : (new ImageDataUShort1D(liveWindowLockableSharedData.processedImage, frame.ImageData.Width_pixels, frame.ImageData.Height_pixels, frame.ImageData.BitDepth, ImageDataFormat.GrayscaleFullBit));
                }
                else
                {
                    img = null;
                }
            }

            if (img != null)
            {
                // Runs outside the lock, using the frame number from the camera frame.
                ProcessFrame_RunsOnWorkerThread(img, frame.FrameNumber);
            }
        }
#endregion

#region Analysis

        private void OnPeekWindowLoad(object sender, EventArgs args)
        {
            // Places the peek window through the same PositionForm helper that text and time-stamp
            // annotations use.
            PositionForm(m_peekWindow);
        }

        private void OnPeekWindowVisibleChanged(object sender, EventArgs args)
        {
            // Data is pushed only when the window becomes visible; the null-conditional also skips
            // the case where no peek window exists.
            if (m_peekWindow?.Visible == true)
            {
                try
                {
                    // Seeds the peek window with the last image's raw pixels, the polarization
                    // scale range and the unit symbol. A three-channel image is sent as 48-bit BGR
                    // and anything else as 12-bit gray. No lock is taken here.
                    m_peekWindow.SetData(
                        liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D,
                        lastReceivedImageWidth_pixels,
                        lastReceivedImageHeight_pixels,
                        liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3
                            ? LineProfileWindow.DataStructure.BGR_48Bit
                            : LineProfileWindow.DataStructure.GRAY_12bit,
                        polarMinScaleValue,
                        polarMaxScaleValue,
                        liveWindowLockableSharedData.BitDepth,
                        dataUnitSymbol);
                }
                catch (Exception ex)
                {
                    // Any failure, including having no image yet, is reported as a message and
                    // does not leave this handler.
                    MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.None);
                }
            }
        }

        /// <summary>
        /// Callback marks the point of interest for peek window analysis
        /// </summary>
        private void pbDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Clicking on image should focus, so arrow key presses will zoom etc.
                pbDisplay.Focus();
                
                // Only the left button starts an interaction; any other button goes to the reset
                // branch below. The checks run in a fixed order: Ctrl or the ROI toolbar button
                // first, then Shift, then click white balance, then panning, and last annotation.
                // An earlier match wins.
                if (e.Button == MouseButtons.Left)
                {
                    // ModifierKeys is compared for equality, so this matches Ctrl alone; Ctrl
                    // together with Shift matches neither this branch nor the Shift branch.
                    if (Control.ModifierKeys == Keys.Control ||
                        tsbAnalysisROI.Checked)
                    {
                        // Pushing the Ctrl key and mouse button together indicates we want to capture the 
                        // mouse position and enable the ROI selection
                        if (Convert_Mouse_To_Image_Coord(e.Location, out _))
                        {
                            IsDraggingROI = true;
                            roiStartPointF = e.Location;
                            // Starts as a 1 by 1 rectangle at the click, which MouseMove then
                            // grows.
                            analysisRoiScreenRect = new Rectangle(e.Location, new Size(1, 1));
                            pbDisplay.Invalidate();
                        }
                    }
                    else if (Control.ModifierKeys == Keys.Shift && Convert_Mouse_To_Image_Coord(e.Location, out Point shiftClickImagePoint))
                    {
                        // Pushing the LEFT SHIFT key and LEFT MOUSE BUTTON together gives a line profiles at point of click
                        if (clickCounterDialog.IsActive == true)
                        {
                            clickCounterDialog.AddClick();
                            clickPoints.Add(shiftClickImagePoint);
                            pbDisplay.Invalidate();
                        }
                    
                        // Set on every Shift-click inside the image, whether or not the counter is
                        // active, so the profile lines follow the mouse until the button is
                        // released.
                        IsDraggingLineProfile = true;
                    }
                    else if (AnnotateMode == AnnotationMode.NONE && isClickWhiteBalanceInitiated == true) 
                    {
                        if (Convert_Mouse_To_Image_Coord(e.Location, out var mouseSelectedPosition))
                        {
                            clickBalancePoint.X = mouseSelectedPosition.X;
                            clickBalancePoint.Y = mouseSelectedPosition.Y;
                            isClickBalancePointSet = true;
                            // Stores the chosen image point and tells the settings dialog that a
                            // custom white balance is needed.
                            TELDEVIACameraSettingsDialog.IsCustomWhiteBalanceNeeded = true;
                        }
                    }
                    else if (AnnotateMode == AnnotationMode.NONE)
                    {
                        // Pushing the mouse button (but not ctrl) indicates that dragging and
                        // zooming are enabled

                        dragZoom = true;
                        if (Convert_Mouse_To_Image_Coord(e.Location, out var imagePoint))
                        {
                            showHorizontalLine = true;
                            showVerticalLine = true;
                            lineProfilePt = e.Location;
                            // The profile crosshair is placed at the screen location of the click.
                            UpdateLineProfiles();

                            //forward event to mouse down event
                            PluginEvents.Host_MouseDown(this, new MouseEventArgs(
                                e.Button,
                                e.Clicks,
                                imagePoint.X,
                                imagePoint.Y,
                                e.Delta));
                        }
                        else
                        {
                            // A click outside the image hides both profile lines.
                            showHorizontalLine = false;
                            showVerticalLine = false;
                        }
                    }
                    else if (Convert_Mouse_To_Image_Coord(e.Location, out Point pt))
                    {
                        // Each tool starts a new annotation at the clicked image point, and
                        // MouseMove adds points to the last entry in the list. A click outside the
                        // image creates no annotation and leaves drawAnnotation false.
                        switch (AnnotateMode)
                        {
                            case AnnotationMode.FREE_LINE:
                                annotationObjects.Add(new AnnotationObject(AnnotationType.FREE_LINE, annotationColor, pt));
                                break;

                            case AnnotationMode.LINE:
                                annotationObjects.Add(new AnnotationObject(AnnotationType.LINE, annotationColor, pt));
                                break;

                            case AnnotationMode.ROI_CIRCLE:
                                annotationObjects.Add(new AnnotationObject(AnnotationType.CIRCLE, annotationColor, pt));
                                break;

                            case AnnotationMode.ROI_RECT:
                                annotationObjects.Add(new AnnotationObject(AnnotationType.RECTANGLE, annotationColor, pt));
                                break;

                            case AnnotationMode.TEXT:
                                // Text and time-stamp annotations also receive PositionForm, the
                                // same helper used to place the peek window.
                                annotationObjects.Add(new AnnotationObject(AnnotationType.TEXT, annotationColor, pt, PositionForm));
                                break;

                            case AnnotationMode.MEASURE_LINE:
                                annotationObjects.Add(new AnnotationObject(AnnotationType.MEASURE_LINE, annotationColor, pt));
                                break;

                            case AnnotationMode.TIME_STAMP:
                                annotationObjects.Add(new AnnotationObject(AnnotationType.TIME_STAMP, annotationColor, pt, PositionForm));
                                break;
                        }
                        // Set after a tool's case runs, so that MouseMove keeps extending the new
                        // object until MouseUp.
                        drawAnnotation = true;

                        pbDisplay.Invalidate();
                    }

                    // Every left click records the screen point that panning measures its movement
                    // from.
                    ptGrab = e.Location;
                }
                else
                {
                    // Default relates to if an annotation event is in process and we want to stop.
                    Clear_Annotate_Display();
                    // Making the ROI equal to the displayed image rectangle is the state that
                    // Paint treats as no ROI, so the yellow box disappears.
                    analysisRoiScreenRect = fullRect;
                }

                pbDisplay.Invalidate();
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.ApplicationLevelIssue);
            }
        }

        private void pbDisplay_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Callback for drawing peek window analysis when mouse is moved
        /// over the image display.
        /// </summary>
        private void pbDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Only one of panning, ROI dragging, annotation drawing or hover tracking runs per
                // move, in that order of priority.
                if (dragZoom == true)
                {
                    //compute new view position
                    float xdiff = (e.X - ptGrab.X)/(float)pbDisplay.Width;
                    // The movement is taken as a fraction of the picture box size. For example,
                    // moving 80 pixels right in an 800-pixel-wide box gives xdiff = 0.1.
                    float ydiff = (e.Y - ptGrab.Y)/(float)pbDisplay.Height;
                    // The anchor moves with every event, so each step applies only the movement
                    // since the last event.
                    ptGrab = e.Location;
                    // Shifting the view by the same fraction of its own width against the movement
                    // makes the image follow the cursor.
                    viewRect.X -= (viewRect.Width*xdiff);
                    viewRect.Y -= (viewRect.Height*ydiff);
                    Update_Rects();
                    pbDisplay.Invalidate();
                }
                else if (IsDraggingROI == true)
                {
                    // Clamps the moving corner to the displayed image, so the ROI cannot extend
                    // past the image edges.
                    float currentX = Math.Min(Math.Max(fullRect.Left, e.Location.X), fullRect.Right);
                    float currentY = Math.Min(Math.Max(fullRect.Top, e.Location.Y), fullRect.Bottom);

                    float left = Math.Min(roiStartPointF.X, currentX);
                    float right = Math.Max(roiStartPointF.X, currentX);
                    float top = Math.Min(roiStartPointF.Y, currentY);
                    float bottom = Math.Max(roiStartPointF.Y, currentY);
                    // Taking min and max of the two corners keeps width and height non-negative
                    // whatever direction the drag goes.
                    analysisRoiScreenRect = new RectangleF(left, top, right - left, bottom - top);
                    pbDisplay.Invalidate();
                }
                else if (AnnotateMode != AnnotationMode.NONE && drawAnnotation == true)
                {
                    if (Convert_Mouse_To_Image_Coord(e.Location, out var pt))
                    {
                        // The last list entry is the annotation created by the MouseDown that
                        // started this drag.
                        annotationObjects[annotationObjects.Count - 1].AddPoint(pt);
                    }                    
                    pbDisplay.Invalidate();
                }
                else
                {
                    // m_imagePoint is an out argument, so it is written on both outcomes, and the
                    // else branch below works from the value written for a point off the image.
                    if (Convert_Mouse_To_Image_Coord(e.Location, out m_imagePoint))
                    {
                        // save the mouse location
                        mousePt = e.Location;
                    
                        // Operations on the in-image mouse position (only possible if peek is visible)
                        if (m_peekWindow?.Visible == true)
                        {
                            // The peek window only gets in-image positions on this path.
                            m_peekWindow.UpdateMouseLocation(m_imagePoint);
                        }

                        // Line profile override
                        if (IsDraggingLineProfile == true)
                        {
                            // While a Shift-drag is active the profile crosshair follows the
                            // cursor.
                            showHorizontalLine = true;
                            showVerticalLine = true;
                            lineProfilePt = e.Location;
                            UpdateLineProfiles();
                        }

                        // update the XYI status panel
                        UpdateXYIStatus();

                        // forward the call to our plugins
                        PluginEvents.Host_MouseMove(this, new MouseEventArgs(
                            e.Button,
                            e.Clicks,
                            m_imagePoint.X,
                            m_imagePoint.Y,
                            e.Delta));
                    }
                    else if (m_peekWindow?.Visible == true)
                    {
                        //bug fix for the peek window, allowing the line profiles to track if the mouse moves off the edge of the image
                        if (!((m_imagePoint.X > -1) && (m_imagePoint.X < lastReceivedImageWidth_pixels)))
                        {
                            // Snaps an off-image coordinate to the nearer edge, judged by the
                            // image midpoint, so the peek window keeps tracking at the border. For
                            // example, with a width of 1024, X = -5 becomes 0 and X = 1100 becomes
                            // 1023.
                            m_imagePoint.X = m_imagePoint.X < (lastReceivedImageWidth_pixels / 2) ? 0 : lastReceivedImageWidth_pixels - 1;
                        }
                        if (!((m_imagePoint.Y > -1) && (m_imagePoint.Y < lastReceivedImageHeight_pixels)))
                        {
                            m_imagePoint.Y = m_imagePoint.Y < (lastReceivedImageHeight_pixels / 2) ? 0 : lastReceivedImageHeight_pixels - 1;
                        }
                        m_peekWindow.UpdateMouseLocation(m_imagePoint);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.ApplicationLevelIssue);
            }
        }

        private void pbDisplay_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a left-button release ends a Shift line-profile drag.
                if (e.Button == MouseButtons.Left)
                {
                    // Mouse up: Override line profile
                    IsDraggingLineProfile = false;
                }

                // The pan, ROI and annotation flags are cleared on any button release.
                dragZoom = false;
                IsDraggingROI = false;
                drawAnnotation = false;

                if (tsbAnalysisROI.Checked)
                {
                    // The ROI toolbar button applies to a single drag and is switched off once it
                    // is released.
                    tsbAnalysisROI.Checked = false;
                }

                UpdateCursor();
                
                // Plugins are told about the release only when it happens over the image, in image
                // coordinates.
                if (Convert_Mouse_To_Image_Coord(e.Location, out var p))
                {
                    // forward the call to our plugins
                    PluginEvents.Host_MouseUp(this, new MouseEventArgs(
                        e.Button,
                        e.Clicks,
                        p.X,
                        p.Y,
                        e.Delta));
                }

                // update some things if there's an image
                if (liveWindowLockableSharedData.ImageInfo_orNull != null)
                {
                    Verify.IsNotNull(formThorCamHistogram, nameof(formThorCamHistogram));
                    // Histogram data is refreshed after each mouse release while an image exists.
                    SetFormHistogramData_generateIfNeeded();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.ApplicationLevelIssue);
            }
            finally
            {
                // Runs even when the handler failed, so the status bar always reflects the latest
                // state.
                UpdateStatusBar();
            }
        }

        private void pbDisplay_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Held for the whole zoom step, so viewRect does not change during a Paint, which
                // takes the same lock.
                lock (liveWindowLockableSharedData)
                {
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull == null || pbDisplay == null)
                    {
                        return;
                    }

                    float zoomFactor = 0.9f; //zoom in
                    if (e.Delta < 0) //zoom out
                    {
                        // Scrolling down zooms out by 1 / 0.9, about 1.111, so one step out undoes
                        // one step in.
                        zoomFactor = 1/zoomFactor;
                    }

                    //compute new zoomed region
                    float newViewWidth = zoomFactor*viewRect.Width;
                    float newViewHeight = zoomFactor*viewRect.Height;

                    //don't allow too deep zoom in
                    if (zoomFactor < 1)
                    {
                        // Zooming in is refused once the displayed image is more than three times
                        // the image's pixel count relative to the box size.
                        if (fullRect.Width/pbDisplay.Width > lastReceivedImageWidth_pixels*3 || fullRect.Height/pbDisplay.Height > lastReceivedImageHeight_pixels*3)
                        {
                            return;
                        }
                    }

                    //don't allow too large zoom out
                    if (zoomFactor > 1)
                    {
                        // Zooming out is refused once the displayed image is smaller than a
                        // quarter of the box in both dimensions.
                        if (fullRect.Width < pbDisplay.Width/4.0 && fullRect.Height < pbDisplay.Height/4.0)
                        {
                            return;
                        }
                    }

                    //map the click location in image coordinates
                    float clickLocx = ((float)e.X/(float)pbDisplay.Width)*viewRect.Width + viewRect.X;
                    // Maps the cursor into viewRect's own units, at the same fraction across the
                    // view as it sits across the box.
                    float clickLocy = ((float)e.Y/(float)pbDisplay.Height)*viewRect.Height + viewRect.Y;

                    //get the existing center of the zoom rect
                    float centerX = viewRect.X + viewRect.Width/2;
                    float centerY = viewRect.Y + viewRect.Height/2;

                    //compute a new center based on scaled vector relative to old center
                    float newCenterX = zoomFactor*(centerX - clickLocx)+clickLocx;
                    // Scaling the centre's offset from the cursor by the zoom factor keeps the
                    // point under the cursor fixed. For example, with a centre at 0.5, the cursor
                    // at 0.7 and a factor of 0.9, the new centre is 0.9 * (0.5 - 0.7) + 0.7 =
                    // 0.52.
                    float newCenterY = zoomFactor*(centerY - clickLocy)+clickLocy;

                    //apply the new zoom. update the rect of the picture box.
                    viewRect = new RectangleF(newCenterX - newViewWidth/2, newCenterY - newViewHeight/2, newViewWidth,
                        newViewHeight);
                    Update_Rects();
                    pbDisplay.Invalidate();
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.ApplicationLevelIssue);
            }
        }

        private void pbDisplay_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // locking the entire paint callback is simpler and safer than locking all the
                // variables that are used to decide which parts to draw and then force redraw
                // on others threads that change those variables
                lock(liveWindowLockableSharedData)
                {
                    // With no display bitmap nothing is drawn, and the box keeps its background.
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                    {
                        return;
                    }

                    Update_Rects();

                    // When the displayed rectangle comes out at 1 by 1, the view is reset to fit
                    // the whole bitmap. The larger of the width and height ratios is used, so both
                    // dimensions fit; for example, a 1920x1080 bitmap in a 960x720 box gives
                    // max(2.0, 1.5) = 2.
                    if (Utilities.IsAlmostZero(fullRect.Width - 1) && Utilities.IsAlmostZero(fullRect.Height - 1))
                    {
                        //there's room to make the image bigger in one or both dimensions
                        float widthScale = liveWindowLockableSharedData.DisplayBitmapOrNull.Width /
                                           (float)pbDisplay.Width;
                        float heightScale = liveWindowLockableSharedData.DisplayBitmapOrNull.Height /
                                            (float)pbDisplay.Height;
                        float newScale = Math.Max(widthScale, heightScale);
                        viewRect = new RectangleF(0, 0, newScale, newScale);
                        Update_Rects();
                    }

                    // Nearest-neighbour sampling keeps each image pixel a sharp block when zoomed
                    // in.
                    e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    e.Graphics.DrawImage(liveWindowLockableSharedData.DisplayBitmapOrNull, fullRect);

                    if (pluginGeneratedBitmap != null)
                    {
                        Bitmap display = GetPluginBitmap_orDisplayIfNull();
                        e.Graphics.DrawImage(display, fullRect);
                        // The overlay bitmap is handed back to reusableBitmapsAnnotated straight
                        // after it is drawn.
                        reusableBitmapsAnnotated.ReleaseBitmap(display);
                    }

                    if ((annotationObjects.Count > 0) || (clickPoints.Count > 0))
                    {
                        // Annotations and click points are clipped to the image and scaled by the
                        // inverse of the view size, so they stay on their image pixels at any zoom
                        // or pan.
                        e.Graphics.Clip = new Region(fullRect);
                        Point screenOrg = new Point((int)fullRect.X, (int)fullRect.Y);
                        SizeF scl = new SizeF(1.0f / viewRect.Width, 1.0f / viewRect.Height);
                        DrawAnnotationsScaled(e.Graphics, screenOrg, scl);
                        e.Graphics.ResetClip();
                    }

                    // draw the analysis ROI if it shouldn't cover the whole image.
                    // * Some inefficiency here, as we don't check if the actual subregion requested fully covers the image.
                    if ((Math.Abs((int)Math.Round(analysisRoiScreenRect.X) - fullRect.X) > float.Epsilon) ||
                        (Math.Abs((int)Math.Round(analysisRoiScreenRect.Y) - fullRect.Y) > float.Epsilon) ||
                        (Math.Abs((int)Math.Round(analysisRoiScreenRect.Width) - fullRect.Width) > float.Epsilon) ||
                        (Math.Abs((int)Math.Round(analysisRoiScreenRect.Height) - fullRect.Height) > float.Epsilon))
                    {
                        e.Graphics.DrawRectangle(Pens.Yellow, analysisRoiScreenRect.X, analysisRoiScreenRect.Y, analysisRoiScreenRect.Width, analysisRoiScreenRect.Height);

                        var stringFormat = new StringFormat(StringFormat.GenericTypographic);
                        var layoutArea = new SizeF(1024.0f, 1024.0f);
                        var imageRoi = Convert_Screen_To_Image_Rectangle();
                        var roiExtentMinInclusive = string.Format("{0}, {1}", imageRoi.Left, imageRoi.Top);
                        // Labels come from the ROI converted to image pixels: the top-left corner,
                        // the bottom-right corner (System.Drawing's Right and Bottom lie just past
                        // the last pixel), and the width and height.
                        var roiExtentMaxExclusive = string.Format("{0}, {1}", imageRoi.Right, imageRoi.Bottom);
                        var roiDimensionWidth = string.Format("{0}", imageRoi.Width);
                        var roiDimensionHeight = string.Format("{0}", imageRoi.Height);

                        var font = SystemFonts.DefaultFont;
                        var textBrush = Brushes.Yellow;
                        // The label background is black at alpha 128 >> 1 = 64, so the image shows
                        // through behind the text.
                        var textBackgroundBrush = new SolidBrush(Color.FromArgb(128 >> 1, Color.Black));

                        SizeF xyMinSize = e.Graphics.MeasureString(roiExtentMinInclusive, font, layoutArea, stringFormat);
                        SizeF xyMaxSize = e.Graphics.MeasureString(roiExtentMaxExclusive, font, layoutArea, stringFormat);
                        SizeF wSize = e.Graphics.MeasureString(roiDimensionWidth, font, layoutArea, stringFormat);
                        SizeF hSize = e.Graphics.MeasureString(roiDimensionHeight, font, layoutArea, stringFormat);

                        const float textBuffer = 5;
                        const float textPadding = 5;
                        // The top-left label is centred over the top-left corner above the box,
                        // and the bottom-right label is centred under the bottom-right corner
                        // below it.
                        var xyMinLocation = new PointF(analysisRoiScreenRect.Left - xyMinSize.Width / 2, analysisRoiScreenRect.Top - xyMinSize.Height - textBuffer);
                        var xyMaxLocation = new PointF(analysisRoiScreenRect.Right - xyMaxSize.Width / 2, analysisRoiScreenRect.Bottom + textBuffer);
                        // The width label is centred under the box but pushed left so it ends
                        // before the bottom-right label. The height label is placed beside the
                        // right edge, no further left than the end of the top-left label, and no
                        // lower than just above the bottom-right label.
                        var wLocation = new PointF(Math.Min(analysisRoiScreenRect.Left + analysisRoiScreenRect.Width / 2 - wSize.Width / 2, xyMaxLocation.X - wSize.Width - textPadding), analysisRoiScreenRect.Bottom + textBuffer);
                        var hLocation = new PointF(Math.Max(analysisRoiScreenRect.Right + textBuffer, xyMinLocation.X + xyMinSize.Width + textPadding), Math.Min(analysisRoiScreenRect.Top + analysisRoiScreenRect.Height / 2 - hSize.Height / 2, xyMaxLocation.Y - hSize.Height - textPadding));

                        var dialogTextBackgroundPadding = 1.0f;
                        var pad = new SizeF(dialogTextBackgroundPadding, dialogTextBackgroundPadding);

                        e.Graphics.FillRectangle(textBackgroundBrush, new RectangleF(xyMinLocation - pad, xyMinSize + pad + pad));
                        e.Graphics.FillRectangle(textBackgroundBrush, new RectangleF(xyMaxLocation - pad, xyMaxSize + pad + pad));
                        e.Graphics.FillRectangle(textBackgroundBrush, new RectangleF(wLocation - pad, wSize + pad + pad));
                        e.Graphics.FillRectangle(textBackgroundBrush, new RectangleF(hLocation - pad, hSize + pad + pad));

                        var cornerOverdrawSize = 5.0f;
                        // Small dots mark the two corners that the coordinate labels refer to.
                        e.Graphics.FillEllipse(textBrush, analysisRoiScreenRect.Left - cornerOverdrawSize / 2, analysisRoiScreenRect.Top - cornerOverdrawSize / 2, cornerOverdrawSize, cornerOverdrawSize); // top left
                        e.Graphics.FillEllipse(textBrush, analysisRoiScreenRect.Right - cornerOverdrawSize / 2, analysisRoiScreenRect.Bottom - cornerOverdrawSize / 2, cornerOverdrawSize, cornerOverdrawSize); // bottom right

                        e.Graphics.DrawString(roiExtentMinInclusive, font, textBrush, xyMinLocation, stringFormat);
                        e.Graphics.DrawString(roiExtentMaxExclusive, font, textBrush, xyMaxLocation, stringFormat);
                        e.Graphics.DrawString(roiDimensionWidth, font, textBrush, wLocation, stringFormat);
                        e.Graphics.DrawString(roiDimensionHeight, font, textBrush, hLocation, stringFormat);
                    }

                    if (showHorizontalLine == true)
                    {
                        // A profile line is drawn only while its own profile window is visible,
                        // even when the show flag is set.
                        if (lineProfileWindowHorizontal?.Visible == true)
                        {
                            e.Graphics.DrawLine(Pens.Red, fullRect.Left, lineProfilePt.Y, fullRect.Right, lineProfilePt.Y);
                        }
                    }

                    if (showVerticalLine == true)
                    {
                        if (lineProfileWindowVertical?.Visible == true)
                        {
                            e.Graphics.DrawLine(Pens.Red, lineProfilePt.X, fullRect.Top, lineProfilePt.X, fullRect.Bottom);
                        }
                    }

                    // draw my recording glyph
                    if (tsbCreateMovie.Checked)
                    {
                        // The higher-quality modes are set after the image has been drawn, so they
                        // affect only the overlays drawn from here on.
                        e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                        e.Graphics.DrawImage(Properties.Resources.REC_Overlay_64x64,
                            16,
                            16,
                            64,
                            64);
                    }
                    if (tsbReticle.Checked)
                    {
                        PointF centerPt = new PointF(fullRect.X + (fullRect.Width / 2), fullRect.Y + (fullRect.Height / 2));
                        e.Graphics.DrawLine(Pens.Cyan, fullRect.Left, centerPt.Y, fullRect.Right, centerPt.Y);
                        e.Graphics.DrawLine(Pens.Cyan, centerPt.X, fullRect.Top, centerPt.X, fullRect.Bottom);
                        // The reticle is a crosshair through the centre of the image plus four
                        // circles at 1/8 to 4/8 of the shorter side; for an 800x600 display the
                        // radii are 75, 150, 225 and 300.
                        DrawRetCircle(e.Graphics, Pens.Cyan, centerPt, (Math.Min(fullRect.Width, fullRect.Height) * 1f / 8f));
                        DrawRetCircle(e.Graphics, Pens.Cyan, centerPt, (Math.Min(fullRect.Width, fullRect.Height) * 2f / 8f));
                        DrawRetCircle(e.Graphics, Pens.Cyan, centerPt, (Math.Min(fullRect.Width, fullRect.Height) * 3f / 8f));
                        DrawRetCircle(e.Graphics, Pens.Cyan, centerPt, (Math.Min(fullRect.Width, fullRect.Height) * 4f / 8f));
                    }
                    if (isDiagnosticsModeEnabled)
                    {
                        // Counts paints so the diagnostics can report a paint rate separately from
                        // the invalidation rate.
                        diagnosticsFPSPaintedNumberOfFrames++;
                        string timestampString;
                        // This lock is already held by this thread, and C# locks are re-entrant,
                        // so taking it again does not block.
                        lock (liveWindowLockableSharedData)
                        {
                            // The averaged write speed in bytes per second is divided by 1000 to
                            // show kilobytes per second.
                            double averageWriteSpeed_kilobytesPerSecond = diagnosticsWriteSpeedAveragingQueue_BytesPerSecond.GetAverage() / 1000;
                            timestampString = liveWindowLockableSharedData.timeStampRelative_ns_OrNull == null
                                ? "unsupported"
                                : $"{liveWindowLockableSharedData.timeStampRelative_ns_OrNull} ns";

                            e.Graphics.DrawString(
                                $"invalidations=\t{diagnosticsFPSDisplayedLastFPSMeasurement:000.0} fps" +
                                $"\npaintings=\t{diagnosticsFPSPaintedLastFPSMeasurement:000.0} fps" +
                                $"\ntimestamp=\t{timestampString}" +
                                $"\nnumber of buffered images= {liveWindowLockableSharedData.TLCamera.NumberOfQueuedFrames}" +
                                $"\ndropped frames=\t{liveWindowLockableSharedData.DroppedFrames}" +
                                $"\nwrite speed=\t{averageWriteSpeed_kilobytesPerSecond:N} KB/s" +
                                $"\nis histogram allocated=\t{liveWindowLockableSharedData.ImageInfo_orNull?.Histogram_orNull != null}" +
                                $"\nis ROI histogram allocated=\t{liveWindowLockableSharedData.ImageInfo_orNull?.RoiHistogram_orNull != null}",
                                SystemFonts.DefaultFont,
                                Brushes.Yellow,
                                new PointF(0, 0));
                        }
                    }
                    // Quad-view labels follow the transform used for the last processed frame, not
                    // the current selection, so the labels match the picture on screen.
                    if (currentImagePolarizationTransformType == PolarizationTransformType.QuadView)
                    {
                        DrawPolarizationLabels(e.Graphics, fullRect.X, fullRect.Y, fullRect.Width, fullRect.Height);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.None);
            }
        }

        private void pbDisplay_Resize(object sender, EventArgs e)
        {
            try
            {
                // Every resize refits the image to the window through the same handler as the
                // fit-window toolbar button.
                tspFitWindow_Click(null, null);
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.ApplicationLevelIssue);
            }
        }

        /// <summary>
        /// Intent: Ensure that the line profile isn't empty if the user opens it after the start of capture.
        /// * This is only a problem if the user opens a line profile after zooming, because the initial position of a line profile is the middle of the image/display.
        /// </summary>
        private void PerformProfile()
        {
            // Resets the view to fit the whole bitmap, as Paint does, and puts the profile point
            // at the middle of the displayed rectangle's width and height. It returns false when
            // there is no bitmap.
            bool SetProfileToImageMidpoint()
            {
                float widthScale;
                float heightScale;
                // The lock covers only reading the bitmap size; the view change afterwards runs
                // without it.
                lock (liveWindowLockableSharedData)
                {
                    if (liveWindowLockableSharedData.DisplayBitmapOrNull == null)
                    {
                        return false;
                    }
                    widthScale = liveWindowLockableSharedData.DisplayBitmapOrNull.Width / (float)pbDisplay.Width;
                    heightScale = liveWindowLockableSharedData.DisplayBitmapOrNull.Height / (float)pbDisplay.Height;
                }

                var scale = Math.Max(widthScale, heightScale);
                viewRect = new RectangleF(0, 0, scale, scale);
                Update_Rects();

                lineProfilePt.X = (int)(fullRect.Width / 2f);
                lineProfilePt.Y = (int)(fullRect.Height / 2f);
                return true;
            }

            // Only a visible profile window that has not yet profiled its first image is moved to
            // the midpoint and has its line turned on.
            if (lineProfileWindowVertical?.Visible == true)
            {
                if (lineProfileWindowVertical.FirstImageProfiled == false)
                {
                    // With no bitmap the whole method returns, and UpdateLineProfiles is skipped.
                    if (SetProfileToImageMidpoint() == false) { return; }
                    showVerticalLine = true;
                }
            }

            if (lineProfileWindowHorizontal?.Visible == true)
            {
                if (lineProfileWindowHorizontal.FirstImageProfiled == false)
                {
                    if (SetProfileToImageMidpoint() == false) { return; }
                    showHorizontalLine = true;
                }
            }

            // Reached when neither window needed a reset or the midpoint was set, so the visible
            // profiles are recomputed in both cases.
            UpdateLineProfiles();
        }
#endregion
    }
}
