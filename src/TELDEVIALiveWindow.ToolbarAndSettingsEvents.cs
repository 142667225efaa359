/*
 * Handles the live window's toolbar buttons and the events raised by its camera settings dialog.
 * Most buttons toggle a tool window, placing it with PositionForm only when it is about to appear.
 * Flip and rotate rebuild the raw image, plus the saturation overlay when full-scale indicators
 * are on, inside a lock on liveWindowLockableSharedData, then redraw the display. Settings-dialog
 * events that touch display state are moved onto the UI thread with BeginInvoke before they take
 * the same lock. Any method whose name ends in _caller_must_lock_lockableSharedData or
 * _assumes_data_is_locked must run while that lock is held.
 */
namespace Thorlabs.TELDEVIA.SolneNo
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using global::Thorlabs.TELDEVIA.Core;
    using global::Thorlabs.TELDEVIA.CoreInterfaces;
    using global::Thorlabs.TELDEVIA.ThorCamInterfaces;
    using global::thorlabs_teldevia_core_cli;

    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        #region main thread code

        private void tsbFlipVertical_Click( object sender, EventArgs e )
        {
            // The button state and the flip flag are toggled before the null check, so they change
            // even when no image has arrived yet.
            this.tsbFlipVertical.Checked = !this.tsbFlipVertical.Checked;
            this.m_flipImageVertical = !this.m_flipImageVertical;
            // The lock keeps the raw image and the saturation data from changing under this
            // handler while their rows are reversed.
            lock ( liveWindowLockableSharedData )
            {
                if ( this.liveWindowLockableSharedData.ImageInfo_orNull == null || this.liveWindowLockableSharedData.DisplayBitmapOrNull == null )
                {
                    return;
                }

                // The flipped copy goes into a new array of the same length, so the image
                // currently held in the shared data is not overwritten during the reversal.
                var origRawImage = this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D;
                var newRawImage = new ushort[this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D.Length];
                BitmapUtilities.ReverseRows( origRawImage, newRawImage, (uint)this.lastReceivedImageHeight_pixels, (uint)this.lastReceivedImageWidth_pixels, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels );
                // The saturation overlay is flipped with the same dimensions and channel count as
                // the image, so that its marks stay over the same pixels.
                if ( this.isRequestingFullScaleIndicators )
                {
                    var newIntensitySaturatedPolarizationData = new ushort[this.liveWindowLockableSharedData.intensitySaturatedPolarizationData.Length];
                    BitmapUtilities.ReverseRows( this.liveWindowLockableSharedData.intensitySaturatedPolarizationData, newIntensitySaturatedPolarizationData, (uint)this.lastReceivedImageHeight_pixels, (uint)this.lastReceivedImageWidth_pixels, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels );

                    this.liveWindowLockableSharedData.intensitySaturatedPolarizationData = newIntensitySaturatedPolarizationData;
                }
                // The flipped buffer is handed over by ref to the support method, which runs
                // inside this lock as its name requires.
                this.tsbFlipImageSupport_caller_must_lock_lockableSharedData( ref newRawImage );
            }
        }

        private void tsbHistogram_Click( object sender, EventArgs e )
        {
            try
            {
                // Any annotation in progress is cleared before the histogram window is shown or
                // hidden.
                this.Clear_Annotate_Display();

                if ( !this.formThorCamHistogram.Visible )
                {
                    this.PositionForm( this.formThorCamHistogram );

                    this.formThorCamHistogram.Show();
                    // The histogram data is built from the shared image, so the lock is taken only
                    // after the window has been shown.
                    lock ( liveWindowLockableSharedData )
                    {
                        this.SetFormHistogramData_generateIfNeeded();
                    }
                }
                else
                {
                    this.formThorCamHistogram.Hide();
                }
            }
            catch ( Exception ex )
            {
                this.MessageReporter.ReportMessage( ex.Message, ex.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbLineHorizontal_Click( object sender, EventArgs e )
        {
            try
            {
                // As with the histogram, the annotation state is cleared first, then visibility is
                // toggled from the window's current Visible value.
                this.Clear_Annotate_Display();

                if ( !this.lineProfileWindowHorizontal.Visible )
                {
                    this.PositionForm( this.lineProfileWindowHorizontal );

                    this.lineProfileWindowHorizontal.Show();
                    // The profile is computed right after the window appears, so it shows data at
                    // once rather than waiting for the next frame.
                    this.PerformProfile();
                }
                else
                {
                    this.lineProfileWindowHorizontal.Hide();
                    // The display is repainted after the window is hidden, so whatever depended on
                    // the open profile window is redrawn.
                    this.pbDisplay.Invalidate();
                }
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbLineVertical_Click( object sender, EventArgs e )
        {
            try
            {
                this.Clear_Annotate_Display();

                // This mirrors the horizontal profile handler, using the vertical profile window
                // instead.
                if ( !this.lineProfileWindowVertical.Visible )
                {
                    this.PositionForm( this.lineProfileWindowVertical );

                    this.lineProfileWindowVertical.Show();
                    this.PerformProfile();
                }
                else
                {
                    this.lineProfileWindowVertical.Hide();
                    // The display is invalidated so it redraws without the vertical profile window
                    // open.
                    this.pbDisplay.Invalidate();
                }
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbLiveCapture_Click( object sender, EventArgs e )
        {
            // An unchecked button means capture is about to start. The status label shows a yellow
            // "Preparing..." and Update forces it to paint at once, before the start request runs.
            if ( !this.tsbLiveCapture.Checked )
            {
                this.tsslLastSavedPath.Text = "Preparing...";
                this.tsslLastSavedPath.BackColor = Color.Yellow;
                this.Update();
            }

            // The status label is cleared whether the request started or stopped capture.
            this.RequestLiveCaptureStartOrStop();
            this.tsslLastSavedPath.Text = string.Empty;
            this.tsslLastSavedPath.BackColor = Color.Empty;
        }

        private void tsbMeasure_Click( object sender, EventArgs e )
        {
            try
            {
                // The new toggle state is taken from the button before Clear_Annotate_Display runs
                // and applied after it. This way the result depends on the state at the moment of
                // the click.
                var isDrawMeasureLineChecked = !this.tsbDrawMeasureLine.Checked;
                this.Clear_Annotate_Display();

                this.tsbDrawMeasureLine.Checked = isDrawMeasureLineChecked;
                // While checked, clicks on the display draw a measuring line; unchecking returns
                // to no annotation mode.
                this.AnnotateMode = isDrawMeasureLineChecked ? AnnotationMode.MEASURE_LINE : AnnotationMode.NONE;
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbPixelPeek_Click( object sender, EventArgs e )
        {
            try
            {
                // The peek window is placed only when it is being switched on; switching it off
                // leaves it where it is.
                if ( !this.m_peekWindow.IsActive )
                {
                    this.PositionForm( this.m_peekWindow );
                }
                this.m_peekWindow.IsActive = !this.m_peekWindow.IsActive;
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbQuickSaveSetup_Click( object sender, EventArgs e )
        {
            // The save configuration window is placed only when it is about to be shown, then its
            // visibility flips.
            if ( !this.m_saveConfigurationWindow.Visible )
            {
                this.PositionForm( this.m_saveConfigurationWindow );
            }
            this.m_saveConfigurationWindow.Visible = !this.m_saveConfigurationWindow.Visible;
        }

        private void tsbReticle_Click( object sender, EventArgs e )
        {
            try
            {
                // The reticle is only a display overlay, so toggling it just invalidates the
                // picture box; no image data changes.
                this.tsbReticle.Checked = !this.tsbReticle.Checked;
                this.pbDisplay.Invalidate();
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbRotate90Clockwise_Click( object sender, EventArgs e )
        {
            // The whole handler runs under the shared-data lock, because it may replace the image,
            // the overlay and the dimensions.
            lock ( this.liveWindowLockableSharedData )
            {
                if ( this.liveWindowLockableSharedData.ImageInfo_orNull == null || this.liveWindowLockableSharedData.DisplayBitmapOrNull == null )
                {
                    return;
                }
                // In live capture, movie or timed-series mode, frames keep arriving. Only the
                // stored angle changes here, and each later frame is turned by that angle when
                // drawn.
                if ( this.tsbLiveCapture.Checked || this.tsbCreateMovie.Checked || (bool)this.tsbTimedSeries.Tag ) // in continuous mode, add the 90 degree delta to the graphics transformation matrix
                {
                    this.m_rotationDegrees += 90;
                    // The angle wraps back to 0 on reaching 360. For example, 270 + 90 = 360
                    // becomes 0, so the value stays within 0, 90, 180 and 270 when it is only ever
                    // increased.
                    this.m_rotationDegrees = this.m_rotationDegrees < 360 ? this.m_rotationDegrees : 0;
                    this.tsslImageRotation.Text = "Rotation = " + this.m_rotationDegrees.ToString();
                    return;
                }

                // For a still image the pixels themselves are rotated. The old Height and Width
                // are passed, and the result has the two swapped.
                var newImageData = BitmapUtilities.RotateImageClockwise90( this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels );
                ushort[] newIntensitySaturatedPolarizationData = null;
                if ( this.isRequestingFullScaleIndicators )
                {
                    // The saturation overlay is rotated the same way, so it stays aligned. It is
                    // left null when indicators are off, and the support method then keeps the
                    // existing overlay.
                    newIntensitySaturatedPolarizationData = BitmapUtilities.RotateImageClockwise90( this.liveWindowLockableSharedData.intensitySaturatedPolarizationData, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels );
                }

                this.tsbRotate90Support_caller_must_lock_lockableSharedData( ref newImageData, ref newIntensitySaturatedPolarizationData );
                // The pixels have already been turned here, so the angle update only keeps the
                // status-bar text consistent with the continuous-mode path.
                this.m_rotationDegrees += 90;
                this.m_rotationDegrees = this.m_rotationDegrees < 360 ? this.m_rotationDegrees : 0;
                this.tsslImageRotation.Text = "Rotation = " + this.m_rotationDegrees.ToString();
            }
        }

        private void tsbRotate90CounterClockwise_Click( object sender, EventArgs e )
        {
            lock ( this.liveWindowLockableSharedData )
            {
                if ( this.liveWindowLockableSharedData.ImageInfo_orNull == null || this.liveWindowLockableSharedData.DisplayBitmapOrNull == null )
                {
                    return;
                }
                // This is the same continuous-mode rule as the clockwise handler, with a delta of
                // -90 instead.
                if ( this.tsbLiveCapture.Checked || this.tsbCreateMovie.Checked || (bool)this.tsbTimedSeries.Tag ) // in continuous mode, add the -90 degree delta to the graphics transformation matrix
                {
                    this.m_rotationDegrees -= 90;
                    // The angle wraps to 0 on reaching -360. For example, -270 - 90 = -360 fails
                    // the > -360 test and becomes 0, so turning only this way yields 0, -90, -180
                    // and -270.
                    this.m_rotationDegrees = this.m_rotationDegrees > -360 ? this.m_rotationDegrees : 0;
                    this.tsslImageRotation.Text = "Rotation = " + this.m_rotationDegrees.ToString();
                    return;
                }
                // The counter-clockwise rotation of the still image follows the same rules as the
                // clockwise branch.
                var newImageData = BitmapUtilities.RotateImageCounterClockwise90( this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels );
                ushort[] newIntensitySaturatedPolarizationData = null;
                if ( this.isRequestingFullScaleIndicators )
                {
                    newIntensitySaturatedPolarizationData = BitmapUtilities.RotateImageCounterClockwise90( this.liveWindowLockableSharedData.intensitySaturatedPolarizationData, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width, (uint)this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels );
                }

                // Both rotated buffers go through the shared support method, which reads the
                // pre-rotation dimensions and swaps them.
                this.tsbRotate90Support_caller_must_lock_lockableSharedData( ref newImageData, ref newIntensitySaturatedPolarizationData );
                this.m_rotationDegrees -= 90;
                this.m_rotationDegrees = this.m_rotationDegrees > -360 ? this.m_rotationDegrees : 0;
                this.tsslImageRotation.Text = "Rotation = " + this.m_rotationDegrees.ToString();
            }
        }

        /// <summary>
        /// This must run while the lock on liveWindowLockableSharedData is held, and before
        /// ImageInfo_orNull is replaced. It reads the current, unrotated Height and Width to set
        /// the new dimensions.
        /// </summary>
        private void tsbRotate90Support_caller_must_lock_lockableSharedData( ref ushort[] rawImageData, ref ushort[] intensityImageData )
        {
            // The width and height are swapped. A 640 x 480 image becomes 480 wide and 640 high,
            // which is the shape of the buffer just rotated.
            this.lastReceivedImageWidth_pixels = this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Height;
            this.lastReceivedImageHeight_pixels = this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Width;

            // The rotated buffer is stored with the swapped dimensions and the existing channel
            // count and bit depth.
            this.SetImageData_must_lock_lockableSharedData( rawImageData, this.lastReceivedImageWidth_pixels, this.lastReceivedImageHeight_pixels, this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels, this.liveWindowLockableSharedData.BitDepth );
            // A null overlay means full-scale indicators are off, so the stored overlay is left as
            // it was.
            if ( intensityImageData != null )
            {
                this.liveWindowLockableSharedData.intensitySaturatedPolarizationData = intensityImageData;
            }
            // The lookup tables and the display bitmap are rebuilt for the new buffer before the
            // picture box is invalidated, so the repaint uses the rotated data.
            this.UpdateBitmapLUTs( (uint)this.liveWindowLockableSharedData.BitDepth );
            this.UpdateDisplayBitmap();
            this.pbDisplay.Invalidate();
            // Each open line profile window is refreshed, because its data came from the old
            // orientation. The null-conditional checks treat a missing window as hidden.
            if ( this.lineProfileWindowHorizontal?.Visible ?? false )
            {
                this.PerformProfile();
            }
            if ( this.lineProfileWindowVertical?.Visible ?? false )
            {
                this.PerformProfile();
            }
            if ( this.m_peekWindow.Visible )
            {
                // The peek window gets the rotated data. Three channels are described as BGR_48Bit
                // and any other channel count as GRAY_12bit, along with the polar scale range, bit
                // depth and unit symbol.
                this.m_peekWindow.SetData( this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.UShort1D, this.lastReceivedImageWidth_pixels, this.lastReceivedImageHeight_pixels, this.liveWindowLockableSharedData.ImageInfo_orNull.RawImageData.Channels == 3 ? LineProfileWindow.DataStructure.BGR_48Bit : LineProfileWindow.DataStructure.GRAY_12bit, this.polarMinScaleValue, this.polarMaxScaleValue, this.liveWindowLockableSharedData.BitDepth, this.dataUnitSymbol );
            }
            // The X/Y/intensity status is refreshed last, once the new dimensions and data are in
            // place.
            this.UpdateXYIStatus();
        }

        private void tsbSaveImage_Click( object sender, EventArgs e )
        {
            // A null argument is passed to the save request.
            this.RequestSingleImageSave( null );
        }

        private void tsbSettings_Click( object sender, EventArgs e )
        {
            try
            {
                lock ( liveWindowLockableSharedData )
                {
                    if ( !this.TELDEVIACameraSettingsDialog.Visible )
                    {
                        this.PositionForm( this.TELDEVIACameraSettingsDialog );
                    }
                    this.TELDEVIACameraSettingsDialog.Visible = !this.TELDEVIACameraSettingsDialog.Visible;
                }
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        private void tsbSnapshot_Click( object sender, EventArgs e )
        {
            // Any bitmap made earlier by a plugin is released before a snapshot starts or stops.
            // The field is set to null before Dispose, so the disposed bitmap is no longer
            // reachable through it.
            if ( this.pluginGeneratedBitmap != null )
            {
                var oldPluginGeneratedBitmap = this.pluginGeneratedBitmap;
                this.pluginGeneratedBitmap = null;
                oldPluginGeneratedBitmap.Dispose();
            }
            // As with live capture, the yellow "Preparing..." text is painted at once with Update
            // only when the click turns snapshot mode on.
            if ( !this.tsbSnapshot.Checked ) // unchecked becomes checked
            {
                this.tsslLastSavedPath.Text = "Preparing...";
                this.tsslLastSavedPath.BackColor = Color.Yellow;
                this.Update();
            }

            this.RequestSnapshotStartOrStop_runsOnMainThread();
            this.tsslLastSavedPath.Text = string.Empty;
            this.tsslLastSavedPath.BackColor = Color.Empty;
        }

        private void tsbTimedSeries_Click( object sender, EventArgs e )
        {
            try
            {
                lock ( liveWindowLockableSharedData )
                {
                    // The image-writing camera parameters are captured from the camera and bit
                    // depth on every click, before the dialog opens or closes.
                    liveWindowLockableSharedData.CachedImageWritingCameraParameters = ThorCamUtilities.GetCurrentImageWritingCameraParameters( liveWindowLockableSharedData.TLCamera, liveWindowLockableSharedData.BitDepth );
                    // The camera's frame queue is limited to one frame on every click of this
                    // button.
                    liveWindowLockableSharedData.TLCamera.MaximumNumberOfFramesToQueue = 1;

                    // The dialog is created only once and reused afterwards. Its subscriptions are
                    // set up here, together with the matching removals in FormClosed.
                    if ( this.m_timedSeriesDialog == null )
                    {
                        this.m_timedSeriesDialog = new TELDEVIATimedSeries( this.liveWindowLockableSharedData, this.wndColor, this.m_timedSeriesFrameCount, this.m_timedSeriesTimeDelay, this.m_timedSeriesSavePathPreview, this.MessageReporter )
                        {
                            Owner = this,
                            TopLevel = true
                        };
                        this.PositionForm( this.m_timedSeriesDialog );
                        this.m_timedSeriesDialog.CacheTimedSeriesFrameCountEvent += this.HandleCacheTimedSeriesFrameCountEvent;
                        this.m_timedSeriesDialog.CacheTimedSeriesTimeDelayEvent += this.HandleCacheTimedSeriesTimeDelayEvent;
                        this.m_timedSeriesDialog.RequestLaunchSaveConfigurationToolEvent += this.HandleRequestLaunchSaveConfigurationToolEvent;
                        // When the dialog closes, each subscription made in both directions is
                        // removed again. This stops the live window and the save configuration
                        // window from calling into a closed dialog.
                        this.m_timedSeriesDialog.FormClosed += ( object o, FormClosedEventArgs args ) =>
                        {
                            this.m_timedSeriesDialog.CacheTimedSeriesFrameCountEvent -= this.HandleCacheTimedSeriesFrameCountEvent;
                            this.m_timedSeriesDialog.CacheTimedSeriesTimeDelayEvent -= this.HandleCacheTimedSeriesTimeDelayEvent;
                            this.m_timedSeriesDialog.RequestLaunchSaveConfigurationToolEvent -= this.HandleRequestLaunchSaveConfigurationToolEvent;
                            this.AcquisitionStateChangedEvent -= this.m_timedSeriesDialog.HandleAcquisitionStateChangedEvent;
                            this.TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread -= this.m_timedSeriesDialog.HandleTimedSeriesImageDataAvailableEvent_RunsOnWorkerThread;
                            this.m_saveConfigurationWindow.TimedSeriesSavePathPreviewChangedEvent -= this.m_timedSeriesDialog.HandleSavePathPreviewChangedEvent;
                        };

                        this.AcquisitionStateChangedEvent += this.m_timedSeriesDialog.HandleAcquisitionStateChangedEvent;
                        // The timed-series image event runs on a worker thread, so the dialog's
                        // handler is called off the UI thread.
                        this.TimedSeriesImageDataAvailableEvent_RunsOnWorkerThread += this.m_timedSeriesDialog.HandleTimedSeriesImageDataAvailableEvent_RunsOnWorkerThread;
                        this.m_saveConfigurationWindow.TimedSeriesSavePathPreviewChangedEvent += this.m_timedSeriesDialog.HandleSavePathPreviewChangedEvent;
                    }

                    // Dropped-frame tracking is cleared and hidden each time this button is used,
                    // so a new series starts from zero.
                    this.isDroppedFramesVisible = false;
                    this.liveWindowLockableSharedData.DroppedFrames = 0;
                    this.UpdateDroppedFrames();
                    this.ResetArraysForDroppedFramesPercentageCalculation();

                    if ( !this.m_timedSeriesDialog.Visible )
                    {
                        this.PositionForm( this.m_timedSeriesDialog );
                    }
                    // Visibility toggles. The dialog is placed only when it is about to be shown.
                    this.m_timedSeriesDialog.Visible = !this.m_timedSeriesDialog.Visible;
                }
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// The dialog may raise this from another thread, so the flag is set inside BeginInvoke, on
        /// the UI thread.
        /// </summary>
        private void TELDEVIACameraSettingsDialog_ClickWhiteBalanceRequested( bool isClickBalanceEnabled )
        {
            // Need to get onto the main thread
            this.BeginInvoke( (Action)( () =>
            {
                try
                {
                    this.isClickWhiteBalanceInitiated = isClickBalanceEnabled;
                }
                catch ( Exception exc1 )
                {
                    this.MessageReporter.ReportMessage( "Error handling ClickWhiteBalanceRequested.", exc1.Message, MessageTypeHint.Critical );
                }
            } ) );
        }

        /// <summary>
        /// The new color mode is applied under the lock on the UI thread. Then the display settings
        /// window is kept in the same place and visibility across the bit-depth event that follows.
        /// </summary>
        private void TELDEVIACameraSettingsDialog_ColorImageTypeChanged( ColorSpace colorMatrixType, bool isForcedUnprocessedParam )
        {
            // Need to get onto the main thread
            this.BeginInvoke( (Action)( () =>
            {
                try
                {
                    lock ( this.liveWindowLockableSharedData )
                    {
                        this.isForcedUnprocessed = isForcedUnprocessedParam;
                        this.ChangeColorCameraSetting_assumes_data_is_locked( isForcedUnprocessedParam, colorMatrixType );

                        this.SelectPanCursor( isForcedUnprocessedParam );
                        this.UpdateCursor();

                        // The display settings window's visibility, Tag and position are saved
                        // before ImageBitDepthChangedEvent is raised, since its handlers may
                        // change that window.
                        var lastDisplaySettingsVisible = this.displaySettings.Visible;
                        var lastDisplaySettingsTag = this.displaySettings.Tag;
                        var lastLeft = this.displaySettings.Bounds.Left;
                        var lastTop = this.displaySettings.Bounds.Top;
                        // The event is checked with Verify.IsNotNull before it is raised with the
                        // current bit depth.
                        Verify.IsNotNull( this.ImageBitDepthChangedEvent, "ImageBitDepthChangedEvent" );
                        this.ImageBitDepthChangedEvent( (uint)this.liveWindowLockableSharedData.BitDepth );
                        this.displaySettings.Tag = lastDisplaySettingsTag;
                        this.displaySettings.StartPosition = FormStartPosition.Manual; // plugin dialogs sometimes set this to FormStartPosition.CenterOwner which causes them to get moved around.
                        this.displaySettings.Location = new Point( lastLeft, lastTop );
                        // The window is shown again only if it was visible before the event fired.
                        if ( lastDisplaySettingsVisible )
                        {
                            this.PositionForm( this.displaySettings );
                            this.displaySettings.Show();
                        }
                    }
                }
                catch ( Exception exc1 )
                {
                    this.MessageReporter.ReportMessage( "Error handling ColorImageTypeChangedEvent.", exc1.Message, MessageTypeHint.Critical );
                }
            } ) );
        }

        /// <summary>
        /// The color lookup tables are rebuilt for the current bit depth. Unlike the other color
        /// handlers, this one neither uses BeginInvoke nor takes the lock.
        /// </summary>
        private void TELDEVIACameraSettingsDialog_ColorParametersChanged()
        {
            try
            {
                this.UpdateColorLUTs( this.liveWindowLockableSharedData.BitDepth );
            }
            catch ( Exception exc )
            {
                this.MessageReporter.ReportMessage( exc.Message, exc.ToString(), MessageTypeHint.Critical );
            }
        }

        /// <summary>
        /// The warning text is put directly on the status strip and highlighted yellow. No thread
        /// switch happens here.
        /// </summary>
        private void TELDEVIACameraSettingsDialog_EEPWarning( string warning )
        {
            this.tsslEEPWarning.Text = warning;
            this.tsslEEPWarning.BackColor = Color.Yellow;
        }

        private void TELDEVIACameraSettingsDialog_ImageDimensionChanged( uint imageWidth, uint imageHeight )
        {
            // Only the new dimensions are recorded here, and a flag is raised. The flag is set
            // only when a display bitmap already exists, so that bitmap can be rebuilt at the new
            // size.
            this.BeginInvoke( (Action)( () =>
            {
                lock ( this.liveWindowLockableSharedData )
                {
                    this.lastReceivedImageWidth_pixels = (int)imageWidth;
                    this.lastReceivedImageHeight_pixels = (int)imageHeight;

                    if ( this.liveWindowLockableSharedData.DisplayBitmapOrNull != null )
                    {
                        this.isDimensionsChangedFlag = true;
                    }
                }
            } ) );
        }

        private void TELDEVIACameraSettingsDialog_IsAutoExposureEnabledChanged( TELDEVIACameraSettingsDialog sender )
        {
            try
            {
                // The wait indicator is disposed when the using block ends. This also holds on the
                // early return below, which likewise releases the lock.
                using ( new WaitStateIndicator() )
                {
                    lock ( this.liveWindowLockableSharedData )
                    {
                        // Auto exposure is switched on or off only while live capture is running;
                        // otherwise the change has no effect here.
                        if ( !this.tsbLiveCapture.Checked )
                        {
                            return;
                        }
                        if ( this.TELDEVIACameraSettingsDialog.IsAutoExposureEnabled )
                        {
                            this.AutoExposureModeStart_issuesTrigger();
                        }
                        else
                        {
                            this.AutoExposureModeStop();
                        }

                        // The dropped-frame percentage arrays are reset after the exposure mode
                        // changes, so the new mode starts with fresh figures.
                        this.ResetArraysForDroppedFramesPercentageCalculation();
                    }
                }
            }
            catch ( Exception caught )
            {
                this.MessageReporter.ReportMessage( caught.Message, caught.ToString(), MessageTypeHint.Critical );
            }
        }

        /// <summary>
        /// This follows the color image handler, but applies a polarization transform. Unlike that
        /// handler, it does not store isForcedUnprocessed before applying the setting.
        /// </summary>
        private void TELDEVIACameraSettingsDialog_PolarizedImageTypeChanged( PolarizationTransformType polarTransformParam, bool isForcedUnprocessedParam )
        {
            // Need to get onto the main thread
            this.BeginInvoke( (Action)( () =>
            {
                try
                {
                    lock ( this.liveWindowLockableSharedData )
                    {
                        this.ChangePolarCameraSetting_assumes_data_is_locked( isForcedUnprocessedParam, polarTransformParam );

                        this.SelectPanCursor( isForcedUnprocessedParam );
                        this.UpdateCursor();

                        // As in the color handler, the display settings window's state is saved
                        // before ImageBitDepthChangedEvent is raised, then restored afterwards.
                        var lastDisplaySettingsVisible = this.displaySettings.Visible;
                        var lastDisplaySettingsTag = this.displaySettings.Tag;
                        var lastLeft = this.displaySettings.Bounds.Left;
                        var lastTop = this.displaySettings.Bounds.Top;
                        Verify.IsNotNull( this.ImageBitDepthChangedEvent, "ImageBitDepthChangedEvent" );
                        this.ImageBitDepthChangedEvent( (uint)this.liveWindowLockableSharedData.BitDepth );
                        this.displaySettings.Tag = lastDisplaySettingsTag;
                        this.displaySettings.StartPosition = FormStartPosition.Manual; // plugin dialogs sometimes set this to FormStartPosition.CenterOwner which causes them to get moved around.
                        this.displaySettings.Location = new Point( lastLeft, lastTop );
                        if ( lastDisplaySettingsVisible )
                        {
                            this.PositionForm( this.displaySettings );
                            this.displaySettings.Show();
                        }
                    }
                }
                catch ( Exception exc1 )
                {
                    this.MessageReporter.ReportMessage( "Error handling PolarizedImageTypeChanged.", exc1.Message, MessageTypeHint.Critical );
                }
            } ) );
        }

        /// <summary>
        /// The balance algorithm is set first, without the lock. Only the flag that marks a pending
        /// color balance change is set under the lock.
        /// </summary>
        private void TELDEVIACameraSettingsDialog_SoftwareWhiteBalanceRequested( string whiteBalanceAlgorithmID )
        {
            try
            {
                this.SetColorBalanceAlgorithm( whiteBalanceAlgorithmID );
                lock ( this.liveWindowLockableSharedData )
                {
                    this.liveWindowLockableSharedData.colorBalanceChangeInitiated = true;
                }
            }
            catch ( Exception exc1 )
            {
                this.MessageReporter.ReportMessage( "Error handling WhiteBalanceRequestEvent.", exc1.Message, MessageTypeHint.Critical );
            }
        }
        #endregion
    }
}
