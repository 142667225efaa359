/*
 * Orients each received camera frame according to the rotation and flip settings, then stores the
 * oriented pixels in liveWindowLockableSharedData and builds the display bitmap from either the
 * intensity LUT or the pseudocolor LUT. When auto-contrast is requested and its frame interval has
 * been reached, the frame's data is cached without building a display bitmap. A UI-thread timer
 * picks up flags that other threads set without blocking: it refreshes the UI and auto exposure,
 * repaints the picture box and updates the diagnostics frame rates. The live-capture and recording
 * toggles start or stop the camera, set how many frames the camera may queue, and enable or
 * disable the toolbar buttons that must not be used meanwhile. Most shared state is read and
 * written while holding the lock on liveWindowLockableSharedData.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.ImageDataInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.SolneNo.Properties;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>   The live camera view window. Shared display data is guarded by locking liveWindowLockableSharedData. </summary>
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        /// <summary>
        /// (Must lock 'liveWindowLockableSharedData'.)
        /// For whatever images are taken, this rotates them and builds the appropriate bitmap to display depending on pseudocolor settings, saving the bitmap in liveWindowLockableSharedData.
        /// </summary>
        /// <param name="imageDataUShort1D">The received image data.</param>
        /// <param name="isViewDisabled">True to reduce the amount of processing by not creating a display bitmap</param>
        private void ProcessRotationAndBuildDisplayBitmap_mustBeLocked(IImageDataUShort1D imageDataUShort1D, bool isViewDisabled)
        {
            // Holds the oriented copy of the frame, which the rotate and flip local functions fill
            // and the caching functions read. The unrotated paths (0° without flips, 180° with
            // both flips, and the default case) never assign it and cache the received buffer
            // instead.
            ushort[] rawImageData;

            // A 180° turn equals flipping both horizontally and vertically, so every rotation and
            // flip combination collapses to one transform. For example, 0° with both flips is
            // handled as a 180° turn, and 90° with both flips is handled as -90°. Negative angles
            // share a case with their positive equivalent, such as -270 with 90.
            switch (m_rotationDegrees)
            {
                case 0:
                    {
                        if (!m_flipImageHorizontal && !m_flipImageVertical)
                        {
                            // When auto-contrast is requested and m_autoContrastFrameNumber has
                            // reached m_autoContrastFrameInterval, this frame is only cached and
                            // no display bitmap is built. Otherwise the bitmap is built from the
                            // unrotated buffer.
                            if (!m_autoContrastRequested || m_autoContrastFrameNumber < m_autoContrastFrameInterval)
                            {
                                RotateImageDataZeroDegreesNoFlipping();
                            }
                            else
                            {
                                ExtractAndCacheRawImageData();
                            }
                        }
                        else if (m_flipImageHorizontal && m_flipImageVertical)
                        {
                            // Both flips at 0° equal a 180° turn. The rotate helper only fills
                            // rawImageData and the saturation data, so the caching call that
                            // follows is what stores and displays the frame.
                            RotateImageData180Degrees();
                            CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
                        }
                        else if (m_flipImageHorizontal)
                        {
                            // The single-flip helpers cache and conditionally build the bitmap
                            // themselves, so no caching call follows them here.
                            RotateImageDataZeroDegreesFlipHorizontally();
                        }
                        else if (m_flipImageVertical)
                        {
                            RotateImageDataZeroDegreesFlipVertically();
                        }
                        break;
                    }
                case -270:
                case 90:
                    {
                        if (!m_flipImageHorizontal && !m_flipImageVertical)
                        {
                            // The rotation swaps lastReceivedImageWidth_pixels and
                            // lastReceivedImageHeight_pixels before returning. This lets the
                            // following caching call store the rotated buffer with matching
                            // dimensions.
                            RotateImageData90Degrees();
                            CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
                        }
                        else if (m_flipImageHorizontal && m_flipImageVertical)
                        {
                            // 90° plus flipping both ways equals a -90° turn.
                            RotateImageDataNegative90Degrees();
                            CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
                        }
                        else if (m_flipImageHorizontal)
                        {
                            // 90° with a horizontal flip is a clockwise turn followed by a column
                            // reversal on the rotated buffer.
                            RotateImageData90DegreesFlipHorizontally();
                        }
                        else if (m_flipImageVertical)
                        {
                            // 90° with a vertical flip is a clockwise turn followed by a row
                            // reversal on the rotated buffer.
                            RotateImageData90DegreesFlipVertically();
                        }
                        break;
                    }
                case -180:
                case 180:
                    {
                        if (!m_flipImageHorizontal && !m_flipImageVertical)
                        {
                            RotateImageData180Degrees();
                            CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
                        }
                        else if (m_flipImageHorizontal && m_flipImageVertical)
                        {
                            // 180° combined with flipping both ways cancels out, so this takes the
                            // same unrotated path as 0° without flips, including the auto-contrast
                            // test.
                            if (!m_autoContrastRequested || m_autoContrastFrameNumber < m_autoContrastFrameInterval)
                            {
                                RotateImageDataZeroDegreesNoFlipping();
                            }
                            else
                            {
                                ExtractAndCacheRawImageData();
                            }
                        }
                        else if (m_flipImageHorizontal)
                        {
                            // 180° plus a horizontal flip leaves only a vertical flip, because the
                            // turn already supplies one flip in each direction.
                            RotateImageDataZeroDegreesFlipVertically();
                        }
                        else if (m_flipImageVertical)
                        {
                            // 180° plus a vertical flip leaves only a horizontal flip.
                            RotateImageDataZeroDegreesFlipHorizontally();
                        }
                        break;
                    }
                case -90:
                case 270:
                    {
                        if (!m_flipImageHorizontal && !m_flipImageVertical)
                        {
                            // 270° clockwise is the same as 90° counterclockwise. Each branch's
                            // break leaves the whole switch, just as the final break does.
                            RotateImageDataNegative90Degrees();
                            CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
                            break;
                        }
                        else if (m_flipImageHorizontal && m_flipImageVertical)
                        {
                            // 270° plus flipping both ways equals a 90° clockwise turn.
                            RotateImageData90Degrees();
                            CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
                            break;
                        }
                        else if (m_flipImageHorizontal)
                        {
                            // 270° is 180° plus 90°, and the 180° part turns a horizontal flip
                            // into a vertical one. The result is a 90° turn followed by a row
                            // reversal.
                            RotateImageData90DegreesFlipVertically();
                            break;
                        }
                        else if (m_flipImageVertical)
                        {
                            // By the same reasoning, 270° with a vertical flip becomes a 90° turn
                            // followed by a column reversal.
                            RotateImageData90DegreesFlipHorizontally();
                            break;
                        }
                        break;
                    }
                default:
                    {
                        // Any value that matches no case label is reported and the frame is then
                        // shown unrotated, so the live view keeps updating.
                        MessageReporter.ReportMessage("Encountered unsupported rotation angle.", "A rotation angle must be:\n1. Zero or a multiple of 90 \n2. Within the range -360 to 360", MessageTypeHint.UnsupportedOperation);
                        GenerateDisplayBitmapAndExtractRawImageData();
                        break;
                    }
            }

            // Builds the display bitmap directly from the unrotated received buffer and caches
            // that buffer. The lock is re-entrant for the thread that already holds it, so taking
            // it here while the caller holds it does not deadlock.
            void GenerateDisplayBitmapAndExtractRawImageData()
            {
                lock (liveWindowLockableSharedData)
                {
                    // Refreshing the LUTs for this frame's bit depth first ensures the intensity
                    // or pseudocolor LUT matches the data about to be mapped.
                    UpdateBitmapLUTs((uint)imageDataUShort1D.BitDepth);
                    if (!pseudocolorMethod.isUsingPseudocolor)
                    {
                        var imageData = imageDataUShort1D.ImageData_monoOrBGR;
                        // Mono16 frames have one channel per pixel; every other format is treated
                        // as three-channel BGR.
                        int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                        // The old bitmap is detached from the shared field before it is returned
                        // to the reusableBitmapsDisplay pool, so the field never refers to a
                        // released bitmap.
                        if (liveWindowLockableSharedData.DisplayBitmapOrNull != null)
                        {
                            Bitmap bm = liveWindowLockableSharedData.DisplayBitmapOrNull;
                            liveWindowLockableSharedData.DisplayBitmapOrNull = null;
                            reusableBitmapsDisplay.ReleaseBitmap(bm);
                        }
                        // A 24-bit RGB bitmap of the frame's size is taken from the pool. When
                        // isViewDisabled is true it is still assigned but left unfilled, which
                        // skips the per-pixel LUT mapping.
                        liveWindowLockableSharedData.DisplayBitmapOrNull = reusableBitmapsDisplay.GetBitmap(imageDataUShort1D.Width_pixels, imageDataUShort1D.Height_pixels, PixelFormat.Format24bppRgb);
                        if (!isViewDisabled)
                        {
                            thorlabs_teldevia_core_cli.BitmapUtilities.GetBitmapUsingIntensityLUT(
                                imageData,
                                imageDataUShort1D.Height_pixels,
                                imageDataUShort1D.Width_pixels,
                                numberOfChannels,
                                this.m_intensityLUT,
                                liveWindowLockableSharedData.DisplayBitmapOrNull);
                        }
                        // Caches the unrotated buffer, passing the frame's own NumberOfChannels
                        // value rather than the format-derived count used for the bitmap.
                        SetImageData_must_lock_lockableSharedData(imageData, imageDataUShort1D.Width_pixels, imageDataUShort1D.Height_pixels, imageDataUShort1D.NumberOfChannels, imageDataUShort1D.BitDepth);
                    }
                    else if (pseudocolorMethod.isUsingPseudocolor)
                    {
                        var imageData = imageDataUShort1D.ImageData_monoOrBGR;
                        int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                        if (liveWindowLockableSharedData.DisplayBitmapOrNull != null)
                        {
                            Bitmap bm = liveWindowLockableSharedData.DisplayBitmapOrNull;
                            liveWindowLockableSharedData.DisplayBitmapOrNull = null;
                            reusableBitmapsDisplay.ReleaseBitmap(bm);
                        }
                        // In pseudocolor mode the old bitmap still goes back to the pool, but the
                        // new one is returned by the LUT call itself rather than taken from the
                        // pool.
                        liveWindowLockableSharedData.DisplayBitmapOrNull = thorlabs_teldevia_core_cli.BitmapUtilities.GetBitmapUsingPseudoColorLUT(
                            imageData,
                            imageDataUShort1D.Height_pixels,
                            imageDataUShort1D.Width_pixels,
                            numberOfChannels,
                            this.m_pseudoColorLUT);

                        SetImageData_must_lock_lockableSharedData(imageData, imageDataUShort1D.Width_pixels, imageDataUShort1D.Height_pixels, numberOfChannels, imageDataUShort1D.BitDepth);
                    }

                    // The full-scale indicators are drawn onto whichever bitmap was just built,
                    // using the saturation data and the bit depth held in shared data after the
                    // caching call above.
                    if (this.isRequestingFullScaleIndicators)
                    {
                        thorlabs_teldevia_core_cli.BitmapUtilities.GetBitmapWithFullScaleIndicators(
                            liveWindowLockableSharedData.DisplayBitmapOrNull,
                            imageDataUShort1D.Height_pixels,
                            imageDataUShort1D.Width_pixels,
                            liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                            this.liveWindowLockableSharedData.BitDepth,
                            1
                            );
                    }
                }
            }

            // Caches the unrotated buffer with the frame's own width and height without touching
            // the display bitmap. This is used for the frames that the auto-contrast test excludes
            // from display.
            void ExtractAndCacheRawImageData()
            {
                int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                SetImageData_must_lock_lockableSharedData(imageDataUShort1D.ImageData_monoOrBGR,
                    imageDataUShort1D.Width_pixels,
                    imageDataUShort1D.Height_pixels,
                    numberOfChannels,
                    imageDataUShort1D.BitDepth);
            }

            // Caches the oriented rawImageData together with the last-received dimensions, which
            // any 90° rotation has already swapped to match that buffer.
            void CacheRawImageData() // must lock 'liveWindowLockableSharedData'
            {
                int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                SetImageData_must_lock_lockableSharedData(rawImageData,
                    lastReceivedImageWidth_pixels,
                    lastReceivedImageHeight_pixels,
                    numberOfChannels,
                    imageDataUShort1D.BitDepth);
            }

            // Caches the oriented frame first. The LUTs are then refreshed from the bit depth now
            // held in shared data, and the display bitmap is updated after the data it depends on
            // is stored.
            void CacheRawImageDataAndGenerateDisplayBitmap()
            {
                int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                SetImageData_must_lock_lockableSharedData(
                        rawImageData,
                        lastReceivedImageWidth_pixels,
                        lastReceivedImageHeight_pixels,
                        numberOfChannels,
                        imageDataUShort1D.BitDepth
                        );

                UpdateBitmapLUTs((uint)liveWindowLockableSharedData.BitDepth);
                UpdateDisplayBitmap();
            }

            // Applies the same auto-contrast test as the unrotated path: the bitmap is built
            // unless auto-contrast is requested and the frame interval has been reached.
            void CacheRawImageDataAndConditionallyGenerateDisplayBitmap() // must lock 'liveWindowLockableSharedData'
            {
                if (!m_autoContrastRequested || m_autoContrastFrameNumber < m_autoContrastFrameInterval)
                {
                    CacheRawImageDataAndGenerateDisplayBitmap();
                }
                else
                {
                    CacheRawImageData();
                }
            }

            // The unrotated case needs no copy, so it builds the bitmap straight from the received
            // buffer.
            void RotateImageDataZeroDegreesNoFlipping()
            {
                GenerateDisplayBitmapAndExtractRawImageData();
            }

            // Produces a new rotated buffer in rawImageData. Width and height do not change under
            // a 180° turn, so no swap follows. This function does not cache; its callers do.
            void RotateImageData180Degrees()
            {
                int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                rawImageData = thorlabs_teldevia_core_cli.BitmapUtilities.RotateImageClockwise180(
                        imageDataUShort1D.ImageData_monoOrBGR,
                        (uint)lastReceivedImageHeight_pixels,
                        (uint)lastReceivedImageWidth_pixels,
                        (uint)numberOfChannels);

                // The saturation data is rotated the same way so the full-scale indicators line up
                // with the oriented pixels.
                if (this.isRequestingFullScaleIndicators)
                {
                    liveWindowLockableSharedData.intensitySaturatedPolarizationData = thorlabs_teldevia_core_cli.BitmapUtilities.RotateImageClockwise180(
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                        (uint)lastReceivedImageHeight_pixels,
                        (uint)lastReceivedImageWidth_pixels,
                        (uint)numberOfChannels);
                }
            }

            // Mono frames are rotated with RotationHelper, which takes width before height. Colour
            // frames use the core utility, which takes height before width, so the argument order
            // differs between the two branches.
            void RotateImageData90Degrees()
            {
                var imageData = imageDataUShort1D.ImageData_monoOrBGR;
                var numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;

                if (numberOfChannels == 1)
                {
                    RotationHelper rotation = new RotationHelper();

                    rawImageData = rotation.PerformRotation(90, imageData, lastReceivedImageWidth_pixels, lastReceivedImageHeight_pixels, numberOfChannels);

                    if (this.isRequestingFullScaleIndicators)
                    {
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData = rotation.PerformRotation(90,
                            liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                            lastReceivedImageWidth_pixels,
                            lastReceivedImageHeight_pixels,
                            numberOfChannels);
                    }
                }
                else
                {
                    rawImageData = thorlabs_teldevia_core_cli.BitmapUtilities.RotateImageClockwise90(
                    imageData,
                    (uint)lastReceivedImageHeight_pixels,
                    (uint)lastReceivedImageWidth_pixels,
                    (uint)numberOfChannels);

                    if (this.isRequestingFullScaleIndicators)
                    {
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData = thorlabs_teldevia_core_cli.BitmapUtilities.RotateImageClockwise90(
                            liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                            (uint)lastReceivedImageHeight_pixels,
                            (uint)lastReceivedImageWidth_pixels,
                            (uint)numberOfChannels);
                    }
                }

                // The swap comes after both the image and the saturation data are rotated, because
                // both calls need the pre-rotation dimensions. For example, a 640×480 frame
                // becomes 480 wide and 640 tall, and later flips and caching read these swapped
                // values.
                int unrotatedWidth = lastReceivedImageWidth_pixels;
                lastReceivedImageWidth_pixels = lastReceivedImageHeight_pixels;
                lastReceivedImageHeight_pixels = unrotatedWidth;
            }

            // Mirrors the 90° function with a counterclockwise turn. It uses the same mono/colour
            // split and the same dimension swap at the end.
            void RotateImageDataNegative90Degrees()
            {
                var imageData = imageDataUShort1D.ImageData_monoOrBGR;
                var numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;

                if (numberOfChannels == 1)
                {
                    RotationHelper rotation = new RotationHelper();
                    rawImageData = rotation.PerformRotation(-90,
                        imageData,
                        lastReceivedImageWidth_pixels,
                        lastReceivedImageHeight_pixels,
                        numberOfChannels);

                    if (this.isRequestingFullScaleIndicators)
                    {
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData = rotation.PerformRotation(-90,
                            liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                            lastReceivedImageWidth_pixels,
                            lastReceivedImageHeight_pixels,
                            numberOfChannels);
                    }
                }
                else
                {
                    rawImageData = thorlabs_teldevia_core_cli.BitmapUtilities.RotateImageCounterClockwise90(
                    imageData,
                    (uint)lastReceivedImageHeight_pixels,
                    (uint)lastReceivedImageWidth_pixels,
                    (uint)numberOfChannels
                    );

                    if (this.isRequestingFullScaleIndicators)
                    {
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData = thorlabs_teldevia_core_cli.BitmapUtilities.RotateImageCounterClockwise90(
                            liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                            (uint)lastReceivedImageHeight_pixels,
                            (uint)lastReceivedImageWidth_pixels,
                            (uint)numberOfChannels);
                    }
                }

                int unrotatedWidth = lastReceivedImageWidth_pixels;
                lastReceivedImageWidth_pixels = lastReceivedImageHeight_pixels;
                lastReceivedImageHeight_pixels = unrotatedWidth;
            }

            // ReverseRows writes into a separate destination, so a fresh array is allocated for
            // the image. The saturation data goes through a temporary array that then replaces the
            // shared field.
            void RotateImageDataZeroDegreesFlipVertically()
            {
                ushort[] imageData = imageDataUShort1D.ImageData_monoOrBGR;
                rawImageData = new ushort[imageData.Length];
                int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                thorlabs_teldevia_core_cli.BitmapUtilities.ReverseRows(
                    imageData,
                    rawImageData,
                    (uint)lastReceivedImageHeight_pixels,
                    (uint)lastReceivedImageWidth_pixels,
                    (uint)numberOfChannels);
                if (this.isRequestingFullScaleIndicators)
                {
                    var tmp = new ushort[imageData.Length];
                    thorlabs_teldevia_core_cli.BitmapUtilities.ReverseRows(
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                        tmp,
                        (uint)lastReceivedImageHeight_pixels,
                        (uint)lastReceivedImageWidth_pixels,
                        (uint)numberOfChannels);
                    liveWindowLockableSharedData.intensitySaturatedPolarizationData = tmp;
                }
                CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
            }

            // ReverseColumns works in place, so no new buffer is allocated. rawImageData refers to
            // the same array that ImageData_monoOrBGR returned.
            void RotateImageDataZeroDegreesFlipHorizontally()
            {
                rawImageData = imageDataUShort1D.ImageData_monoOrBGR;
                int numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1 : 3;
                thorlabs_teldevia_core_cli.BitmapUtilities.ReverseColumns(
                    rawImageData,
                    (uint)lastReceivedImageHeight_pixels,
                    (uint)lastReceivedImageWidth_pixels,
                    (uint)numberOfChannels);
                if (this.isRequestingFullScaleIndicators)
                {
                    thorlabs_teldevia_core_cli.BitmapUtilities.ReverseColumns(
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                        (uint)lastReceivedImageHeight_pixels,
                        (uint)lastReceivedImageWidth_pixels,
                        (uint)numberOfChannels);
                }
                CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
            }

            // The channel count is read before rotating. RotateImageData90Degrees swaps the
            // dimensions, so the ReverseRows calls below receive the rotated width and height that
            // match the rotated buffer.
            void RotateImageData90DegreesFlipVertically()
            {
                uint numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1U : 3U;
                RotateImageData90Degrees();
                // Keeps the rotated buffer as the ReverseRows source, because rawImageData is
                // replaced by the new destination array on the next line.
                ushort[] rotated90DegreeImageData = rawImageData;
                rawImageData = new ushort[rotated90DegreeImageData.Length];
                thorlabs_teldevia_core_cli.BitmapUtilities.ReverseRows(
                    rotated90DegreeImageData,
                    rawImageData,
                    (uint)lastReceivedImageHeight_pixels,
                    (uint)lastReceivedImageWidth_pixels,
                    numberOfChannels);
                if (this.isRequestingFullScaleIndicators)
                {
                    // The temporary destination for the saturation data is sized from the image
                    // buffer length, not from the saturation data itself.
                    var tmp = new ushort[rotated90DegreeImageData.Length];
                    thorlabs_teldevia_core_cli.BitmapUtilities.ReverseRows(
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                        tmp,
                        (uint)lastReceivedImageHeight_pixels,
                        (uint)lastReceivedImageWidth_pixels,
                        numberOfChannels);
                    liveWindowLockableSharedData.intensitySaturatedPolarizationData = tmp;
                }
                CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
            }

            void RotateImageData90DegreesFlipHorizontally()
            {
                uint numberOfChannels = imageDataUShort1D.ImageDataFormat == ImageDataFormat.Mono16 ? 1U : 3U;
                // Rotating first leaves rawImageData and the saturation data in their rotated
                // form. Their columns are then reversed in place using the swapped dimensions.
                RotateImageData90Degrees();
                thorlabs_teldevia_core_cli.BitmapUtilities.ReverseColumns(
                    rawImageData,
                    (uint)lastReceivedImageHeight_pixels,
                    (uint)lastReceivedImageWidth_pixels,
                    numberOfChannels);
                if (this.isRequestingFullScaleIndicators)
                {
                    thorlabs_teldevia_core_cli.BitmapUtilities.ReverseColumns(
                        liveWindowLockableSharedData.intensitySaturatedPolarizationData,
                        (uint)lastReceivedImageHeight_pixels,
                        (uint)lastReceivedImageWidth_pixels,
                        numberOfChannels);
                }
                CacheRawImageDataAndConditionallyGenerateDisplayBitmap();
            }
        }

        /// <summary>   The event handler for the RefreshTimer tick event. </summary>
        ///
        /// <remarks>   Is called with a timer on the UI thread. </remarks>
        ///
        /// <param name="sender">       Source of the event. </param>
        /// <param name="eventArgs">    Event information. </param>
        private void RefreshTimer_Tick(object sender, EventArgs eventArgs)
        {
            // Every exception is swallowed after Debugging.Break, so one failing tick does not
            // stop the timer from firing again.
            try
            {
                lock (liveWindowLockableSharedData)
                {
                    // Nothing is refreshed until the camera settings dialog exists. Returning from
                    // inside the lock block still releases the lock.
                    if (this.TELDEVIACameraSettingsDialog == null)
                    {
                        return;
                    }

                    this.UpdateGUI_noThrow();

                    if (this.liveWindowLockableSharedData.UIRefreshRequested)
                    {
                        // The request flag is cleared before the work is done, so each request is
                        // handled once, on a single tick.
                        liveWindowLockableSharedData.UIRefreshRequested = false;
                        UpdateUIAfterNotificationCallback_runsOnMainThread();
                        // The UI update above is expected to leave ImageInfo_orNull set; the check
                        // fails otherwise.
                        Verify.IsNotNull(this.liveWindowLockableSharedData.ImageInfo_orNull, "ImageInfo_orNull");
                        // Auto exposure is only adjusted when it is enabled, ready and live
                        // capture is running.
                        if ((TELDEVIACameraSettingsDialog.IsAutoExposureEnabled) && (isAutoExposureReady) && (this.tsbLiveCapture.Checked))
                        {
                            UpdateAutoExposureAfterNotificationCallback_runsOnMainThread();
                        }
                    }

                    // Regardless of whether or not there's a new message waiting for us, we should use this to update the display at the right time if the window is being moved/etc
                    if (this.invalidationRequested_volatile)
                    {
                        // Other threads set this flag through RequestInvalidation__thread_safe
                        // without blocking. Any number of requests between two ticks collapse into
                        // a single Invalidate, which queues one repaint of pbDisplay.
                        this.invalidationRequested_volatile = false;
                        this.pbDisplay.Invalidate();

                        if (this.isDiagnosticsModeEnabled)
                        {
                            DateTime now = DateTime.Now;
                            // Counts displayed frames in the current measurement window. For
                            // example, 45 displayed frames over 1.5 seconds gives 30 frames per
                            // second.
                            this.diagnosticsFPSDisplayedNumberOfFrames++;
                            double numberOfSecondsElapsed = (now - this.diagnosticsFPSStartTime).TotalSeconds;
                            // Both rates are computed once at least a second has elapsed. The
                            // start time and both counters are then reset together, so the next
                            // window starts from zero.
                            if (numberOfSecondsElapsed >= 1)
                            {
                                this.diagnosticsFPSDisplayedLastFPSMeasurement = this.diagnosticsFPSDisplayedNumberOfFrames / numberOfSecondsElapsed;
                                this.diagnosticsFPSPaintedLastFPSMeasurement = this.diagnosticsFPSPaintedNumberOfFrames / numberOfSecondsElapsed;
                                this.diagnosticsFPSStartTime = now;
                                this.diagnosticsFPSDisplayedNumberOfFrames = 0;
                                this.diagnosticsFPSPaintedNumberOfFrames = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                Debugging.Break();
            }
        }

        /// <summary>   Repaint display. </summary>
        ///
        /// <remarks>   Requests an invalidation when the handle refers to this window. </remarks>
        ///
        /// <param name="handle">   The handle. </param>
        private void RepaintDisplay(IPluginHost_v1 handle)
        {
            // Only requests for this window's own host handle trigger a repaint; other handles are
            // ignored.
            if (handle == this)
                RequestInvalidation__thread_safe();
        }

        /// <summary>   Report plugin event error on user interface thread. </summary>
        ///
        /// <param name="ex">   The exception. </param>
        private void ReportPluginEventErrorOnUIThread(Exception ex)
        {
            // BeginInvoke queues the report to the UI thread and returns without waiting, so the
            // calling thread is never blocked by the message.
            this.BeginInvoke((Action)(() =>
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Exception);
            }));
        }

        /// <summary>   Requests that the display size be updated, in a thread safe manner. </summary>
        private void RequestDisplaySizeUpdated__thread_safe()
        {
            // Only sets a flag and does not wait; acting on the request is left to whichever code
            // reads isUpdateDisplaySizeRequested.
            this.isUpdateDisplaySizeRequested = true;
        }

        /// <summary>   Request invalidation in a thread safe manner. </summary>
        ///
        /// <remarks>
        /// Request invalidation and doesn't block the calling thread.
        /// </remarks>
        private void RequestInvalidation__thread_safe()
        {
            // Only sets the flag that RefreshTimer_Tick reads and clears. The repaint happens on
            // the next tick, not during this call.
            this.invalidationRequested_volatile = true;
        }

        /// <summary>   Request live capture start or stop. Activate and deactivate the camera, or enter AutoExpose Mode. </summary>
        private void RequestLiveCaptureStartOrStop()
        {
            try
            {
                // Must run on the UI thread because it reads and changes toolbar controls
                // directly.
                Verify.IsFalse(InvokeRequired, "Expected to run on the UI thread.");
                lock (liveWindowLockableSharedData)
                {
                    isDroppedFramesVisible = false;
                    bool isAutoExposureEnabled = TELDEVIACameraSettingsDialog.IsAutoExposureEnabled;

                    // Toggle capture
                    tsbLiveCapture.Checked = !tsbLiveCapture.Checked;
                    // The checked state after toggling decides the action: checked starts capture,
                    // unchecked stops it.
                    if (tsbLiveCapture.Checked)
                    {
                        // The capture button is now checked.

                        // Reset dropped frame count to zero
                        liveWindowLockableSharedData.DroppedFrames = 0;
                        // Resets the dropped-frame count and the arrays used for the dropped-frame
                        // percentage, so the new session's figures start from zero.
                        ResetArraysForDroppedFramesPercentageCalculation();

                        // Start the camera / enter AEC mode
                        this.m_frameGroupData.m_frameNumber = 0;
                        // Update forces any pending paint of the form to complete synchronously
                        // before the camera is started.
                        this.Update();

                        // Live view lets the camera queue a single frame. Recording sets a larger
                        // queue in ToggleRecording.
                        liveWindowLockableSharedData.TLCamera.MaximumNumberOfFramesToQueue = 1;

                        // Notify PluginHosts
                        this.AcquisitionStateChangedEvent?.Invoke(true, false);

                        // Update GUI
                        this.tsbLiveCapture.Text = "Stop Capture";
                        this.tsbLiveCapture.Image = Resources.Play_stop_32;

                        // With auto exposure enabled, capture starts through auto-exposure mode,
                        // which issues the trigger itself instead of starting the camera directly.
                        if (isAutoExposureEnabled)
                        {
                            this.AutoExposureModeStart_issuesTrigger();
                        }
                        else
                        {
                            this.StartCamera_mustHaveLock();
                        }
                    }
                    else
                    {
                        // The capture button is now unchecked.

                        // Notify PluginHosts
                        this.AcquisitionStateChangedEvent?.Invoke(false, false);

                        // Update GUI
                        this.tsbLiveCapture.Text = "Start Capture";
                        this.tsbLiveCapture.Image = Resources.Play_32;

                        // Stopping mirrors starting: auto-exposure mode is left, or the camera is
                        // disarmed directly.
                        if (isAutoExposureEnabled)
                        {
                            this.AutoExposureModeStop();
                        }
                        else
                        {
                            liveWindowLockableSharedData.TLCamera.Disarm();
                        }
                    }

                    // Timed series, recording and snapshot stay disabled while live capture runs
                    // and are re-enabled when it stops.
                    this.tsbTimedSeries.Enabled = !(this.tsbLiveCapture.Checked);
                    this.tsbCreateMovie.Enabled = !(this.tsbLiveCapture.Checked);
                    this.tsbSnapshot.Enabled = !(this.tsbLiveCapture.Checked);
                    if (isAutoExposureEnabled)
                    {
                        // In auto-exposure mode, previousFramesPerTrigger_zeroForUnlimited_orNull
                        // is expected to be null after the toggle.
                        Verify.IsNull(liveWindowLockableSharedData.previousFramesPerTrigger_zeroForUnlimited_orNull, "previousFramesPerTrigger_zeroForUnlimited_orNull"); // when aec mode
                    }
                }
            }
            catch (Exception ex)
            {
                // Any camera or acquisition exception is reported to the user instead of
                // propagating out of the UI handler.
                MessageReporter.ReportMessage("An error communicating with the camera or acquiring data occurred. Please check your connection.", ex.ToString(), MessageTypeHint.Exception);
            }
        }

        /// <summary>   Toggle recording. </summary>
        ///
        /// <remarks>   Without a plugin path, the file path and file type are determined by a user dialog or by the quick save settings. </remarks>
        ///
        /// <param name="savePathFromPlugin">   A path requested by a plugin, or null to use the save file dialog or the quick save settings. </param>
        private void ToggleRecording(string savePathFromPlugin)
        {
            try
            {
                // Must run on the UI thread because it shows a dialog and changes toolbar
                // controls.
                Verify.IsFalse(InvokeRequired, "Expected to be on the main thread.");

                // Toggle recording
                tsbCreateMovie.Checked = !tsbCreateMovie.Checked;
                // The checked state after toggling decides the action: checked starts recording,
                // unchecked stops it.
                if (tsbCreateMovie.Checked) // StartRecording
                {
                    // The second argument is true here and false in RequestLiveCaptureStartOrStop,
                    // which distinguishes recording from live capture for subscribers.
                    AcquisitionStateChangedEvent?.Invoke(true, true);

                    var currentRoiArea_pixels = this.liveWindowLockableSharedData.TLCamera.ROIAndBin.ROIHeight_pixels * this.liveWindowLockableSharedData.TLCamera.ROIAndBin.ROIWidth_pixels;

                    uint upperLeftXMin, upperLeftXMax, upperLeftYMin, upperLeftYMax, lowerRightXMin, lowerRightXMax, lowerRightYMin, lowerRightYMax;
                    this.liveWindowLockableSharedData.TLCamera.GetROIRange(out upperLeftXMin, out upperLeftXMax, out upperLeftYMin, out upperLeftYMax, out lowerRightXMin, out lowerRightXMax, out lowerRightYMin,
                        out lowerRightYMax);

                    // The ROI limits arrive as uint. The check ensures that every value used in
                    // the width and height arithmetic fits in an int before it is cast, because a
                    // larger value would wrap to a negative number.
                    if (lowerRightXMax > int.MaxValue || upperLeftXMax > int.MaxValue || lowerRightYMax > int.MaxValue || upperLeftYMax > int.MaxValue || upperLeftXMin > int.MaxValue ||
                        upperLeftYMin > int.MaxValue)
                    {
                        throw new InvalidOperationException("Minimum / Maximum value > int.MaxValue.");
                    }

                    // The smallest ROI width is lowerRightXMax - upperLeftXMax + 1 and the largest
                    // is lowerRightXMax - upperLeftXMin + 1. The height range is built the same
                    // way from the Y limits.
                    var xRange = new Range<int>((int)(lowerRightXMax - upperLeftXMax) + 1, (int)(lowerRightXMax - upperLeftXMin) + 1);
                    var yRange = new Range<int>((int)(lowerRightYMax - upperLeftYMax) + 1, (int)(lowerRightYMax - upperLeftYMin) + 1);
                    // For example, a 1920×1080 maximum ROI and a 960×540 current ROI give a ratio
                    // of 4 and a queue of 16 frames. A full-frame ROI gives a ratio of 1 and a
                    // queue of 4 frames.
                    long maxToCurrentRoiAreaRatio = ((xRange.Maximum * yRange.Maximum) / currentRoiArea_pixels);
                    var framesToQueue = 4 * maxToCurrentRoiAreaRatio;

                    this.liveWindowLockableSharedData.TLCamera.MaximumNumberOfFramesToQueue = (int)framesToQueue;

                    // Reset dropped frame count to zero
                    liveWindowLockableSharedData.DroppedFrames = 0;
                    this.ResetArraysForDroppedFramesPercentageCalculation();
                    // Dropped frames are reset and shown while recording, whereas starting live
                    // capture hides them.
                    this.isDroppedFramesVisible = true;

                    this.tsbCreateMovie.Text = "Stop Recording";
                    this.tsbCreateMovie.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Record_Stop_32;

                    if (savePathFromPlugin == null)
                    {
                        // We're using the built-in user path selection mechanism
                        if (!m_saveConfigurationWindow.QUICKSAVEISENABLED)
                        {
                            // We want to get the path from the user
                            // Run save file dialog to request output file, exit if the user cancels...
                            SaveFileDialog saveFileDialog = new SaveFileDialog();
                            // FilterIndex is 1-based. Indices 1 and 2 record at 8 bits and the
                            // rest at 16 bits; indices 3 and 5 use LZW compression and the others
                            // are uncompressed.
                            saveFileDialog.Filter = m_recordingSaveFilter;
                            saveFileDialog.InitialDirectory = m_saveConfigurationWindow.LASTSAVEFOLDERPATH;
                            using (saveFileDialog)
                            {
                                // If recording fails to start or the dialog is cancelled, an error
                                // is reported and AbortRecording resets the state set up above.
                                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                                {
                                    // If we failed to start recording, reset the UI as we're not recording...
                                    if (!StartRecording(saveFileDialog.FileName,
                                        (saveFileDialog.FilterIndex < 3) ? (short)8 : (short)16,
                                        ((saveFileDialog.FilterIndex == 3) || (saveFileDialog.FilterIndex == 5)) ? IMAGE_COMPRESSION_ALG.COMPRESS_ALG_LZW : IMAGE_COMPRESSION_ALG.COMPRESS_ALG_NONE,
                                        true))
                                    {
                                        MessageReporter.ReportMessage("ToggleRecording error in StartRecording.", null, MessageTypeHint.UnsupportedOperation);
                                        AbortRecording();
                                    }
                                }
                                else
                                {
                                    MessageReporter.ReportMessage("ToggleRecording error in StartRecording.", null, MessageTypeHint.UnsupportedOperation);
                                    this.AbortRecording();
                                }
                            }
                        }
                        else
                        {
                            // Quick save uses LZW only when the configured extension text contains
                            // both ".tif" and "LZW".
                            var compressionAlgorithm = IMAGE_COMPRESSION_ALG.COMPRESS_ALG_NONE;
                            if (this.m_saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains(".tif") && this.m_saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains("LZW"))
                            {
                                compressionAlgorithm = IMAGE_COMPRESSION_ALG.COMPRESS_ALG_LZW;
                            }

                            var extensionParts = this.m_saveConfigurationWindow.RECORDINGFILEEXTENSION.Split(".".ToCharArray());
                            // The extension is taken from the text after the last dot, with its
                            // final character dropped. For example, "TIFF (*.tif)" yields "tif)",
                            // then "tif", then ".tif".
                            var fileExtension = "." + extensionParts[extensionParts.Length - 1].Substring(0, extensionParts[extensionParts.Length - 1].Length - 1);

                            // The file name joins the quick-save name, a timestamp in
                            // quickSaveDateTimeFormat and the extension. The result is passed
                            // through ToValidFilename with '-' as its second argument before being
                            // combined with the quick-save folder.
                            var fileName = Utilities.ToValidFilename(this.m_saveConfigurationWindow.FILENAME + "_" + DateTime.Now.ToString(quickSaveDateTimeFormat) + fileExtension,
                                '-');
                            var recordingFilePath = Path.Combine(this.m_saveConfigurationWindow.FOLDERPATH, fileName);

                            // Quick save uses the bit depth configured for recordings and timed
                            // series, not one chosen from a dialog.
                            if (!StartRecording(recordingFilePath, this.m_saveConfigurationWindow.RequestedBitDepth_forRecordingAndTimedSeries, compressionAlgorithm, false))
                            {
                                MessageReporter.ReportMessage("ToggleRecording error in StartRecording.", null, MessageTypeHint.UnsupportedOperation);
                                AbortRecording();
                            }
                        }
                    }
                    else
                    {
                        // We're using a path supplied by the plugin, use it
                        lock (this.liveWindowLockableSharedData)
                        {
                            tsbCreateMovie.Image = global::Thorlabs.TELDEVIA.SolneNo.Properties.Resources.Record_Stop_32;
                            // A plugin-supplied path always records at 16 bits without
                            // compression, and this branch runs while holding the shared-data
                            // lock.
                            if (!StartRecording(savePathFromPlugin, (short)16, IMAGE_COMPRESSION_ALG.COMPRESS_ALG_NONE, true))
                            {
                                // If we failed to start recording, reset the UI as we're not recording...
                                AbortRecording();
                            }
                        }
                    }
                }
                else // StopRecording
                {
                    // Stopping needs no path or format choice; the UI-thread stop routine is
                    // called directly.
                    StopRecording_runsOnMainThread(); // can use this since only called from a UI thread
                }

                // Quick-save setup, timed series, live capture and snapshot stay disabled while
                // recording runs and are re-enabled when it stops.
                tsbQuickSaveSetup.Enabled = !tsbCreateMovie.Checked;
                tsbTimedSeries.Enabled = !tsbCreateMovie.Checked;
                tsbLiveCapture.Enabled = !tsbCreateMovie.Checked;
                tsbSnapshot.Enabled = !tsbCreateMovie.Checked;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Exception);
            }
            finally
            {
                // The GUI is refreshed whether recording started, stopped or threw, so the
                // controls reflect the final state.
                this.UpdateGUI_noThrow();
            }
        }
    }
}
