using System;
using System.Drawing;
using System.Windows.Forms;


// Use C# interface to unmanaged code 
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;


namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed partial class TELDEVIALiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        /// <summary>
        /// Positions the dialog held in the field rather than the event sender, so whatever dialog
        /// the field holds at that moment is the one passed.
        /// </summary>
        private void OnClickCounterDialogFormClosed(object sender, EventArgs args)
        {
            PositionForm(clickCounterDialog);
        }

        /// <summary>
        /// VisibleChanged fires on both show and hide, so this repositions the save settings window
        /// each time it appears or disappears, not only when it closes.
        /// </summary>
        private void OnSaveConfigurationWindowVisibleChanged(object sender, EventArgs args)
        {
            this.PositionForm(m_saveConfigurationWindow);
        }

        private void OnHorizontalLineProfileWindowFormClosed(object o, EventArgs args)
        {
            this.PositionForm(lineProfileWindowHorizontal);
        }


        private void OnVerticalLineProfileWindowFormClosed(object sender, EventArgs args)
        {
            this.PositionForm(lineProfileWindowVertical);
        }
        /// <summary>
        /// Carries one frame in two forms at once, image information for TIFF and raw bytes for
        /// AVI, plus the camera parameters to write with them, so a handler need not query the
        /// camera.
        /// </summary>
        public delegate void TimedSeriesImageDataAvailableHandler(Thorlabs.TELDEVIA.ThorCamInterfaces.ImageInformation imageInfoForTif, byte[] bytesForAVI,
            ImageWritingCameraParameters imageWritingCameraParameters);
        /// <summary>
        /// The new depth is passed as an unsigned value, while the shared BitDepth field holds a
        /// signed int.
        /// </summary>
        public delegate void ImageBitDepthChangedHandler(uint newBitDepth);
        /// <summary>
        /// The second flag is passed separately because the settings dialog's disabled state is not
        /// derived from the acquisition state alone.
        /// </summary>
        public delegate void AcquisitionStateChangedEventHandler(bool acquiringImages, bool isSettingsDialogDisabled);
        /// <summary>
        /// Gives the minimum and maximum intensity chosen by auto scaling, so listeners can update
        /// their own ranges to match.
        /// </summary>
        public delegate void AutoScaleIntensityCompleteHandler(double scaledMinimumIntensity, double scaledMaximumIntensity);
        /// <summary>
        /// Gains are given per channel as red, green and blue, in that order.
        /// </summary>
        public delegate void SoftwareWhiteBalanceChangedHandler(double redGain, double greenGain, double blueGain);

        /// <summary>
        /// Structure used to group frame data for sending to Plugins
        /// </summary>
        private struct FrameGroupData
        {
            /// <summary>
            /// Frame statistics are grouped so plugins get FPS, frame number and dropped count from
            /// the same frame rather than reading each value separately.
            /// </summary>
            public double m_FPS;
            /// <summary>
            /// Unsigned 32-bit counters wrap to zero past 4294967295 instead of going negative.
            /// </summary>
            public UInt32 m_frameNumber;
            public UInt32 m_droppedFrameCount;
        }
    }

    /// <summary>
    /// Lockable Shared Data class to be shared between the GUI thread and worker threads.
    /// This class contains variables that are written and read by one or both thread contexts.
    /// </summary>
    public class TELDEVIALiveWindowLockableSharedData
    {
        #region Class Members

        /// <summary>
        /// Indicates if the main form is closing. This is needed to determine whether we should try to access this object or not on worker threads at form closing time
        /// </summary>
        public volatile bool isFormClosing_volatile = false;

        /// <summary>
        /// Indicates whether the the OnCameraFrameAvailable thread is currently processing an image
        /// </summary>
        public volatile bool isProcessingImage_volatile = false;

        /// <summary>
        /// Saved copy of live image bit depth - used to change image format and do correct scaling and save raw image binary data.
        /// </summary>
        public volatile int BitDepth = 0;

        /// <summary>
        /// Cached copy of the current image writing camera params, so that they don't have to be yanked from hardware during saving - which would disrupt acquisition
        /// </summary>
        public volatile ImageWritingCameraParameters CachedImageWritingCameraParameters;

        /// <summary>
        /// The current method of white balance in use (Geometric Mean, Gray World, etc...)
        /// </summary>
        public string colorBalanceAlgorithm;

        /// <summary>
        /// Indicates when color balance has begun. This is so a single image does not count as multiple data points.
        /// </summary>
        public bool colorBalanceChangeInitiated;

        /// <summary>
        /// An instance of the Thorlabs.TELDEVIA.Color Color Processor. This is used to do color processing pipeline operations including Demosaicing, White Balancing and Converting to sRGB.
        /// </summary>
        public Thorlabs.TELDEVIA.ColorInterfaces.IColorProcessorSDK colorProcessorSDK;

        /// <summary>
        /// An instance of the Thorlabs.TELDEVIA.PolarizationProcessor Processor. 
        /// This is used to process for the native polarization filter demosaic camera.
        /// </summary>
        public Thorlabs.TELDEVIA.PolarizationInterfaces.IPolarizationProcessorSDK polarizationProcessorSDK;

        /// <summary>
        /// An instance of the Thorlabs.TELDEVIA.Color Demosaicker class. This is used instead of the Color Processor SDK when we need the Raw demosaiced frame
        /// that has not been operated upon by the Color Processor (the processor operates on a given frame only once).
        /// </summary>
        public Thorlabs.TELDEVIA.ColorInterfaces.IDemosaicker demosaicker;

        /// <summary>
        /// An optional Display-ready bitmap 
        /// </summary>
        public volatile Bitmap DisplayBitmapOrNull = null;

        /// <summary>
        /// We set this to true when the user clicks Snap to stop any Continuous Capture that is occurring - useful for Saving during Continuous Capture
        /// </summary>
        public volatile bool DoSnap = false;

        /// <summary>
        /// The current number of dropped frames
        /// </summary>
        public volatile uint DroppedFrames = 0;

        /// <summary>
        /// Last frame number acquired
        /// </summary>
        public volatile uint LastFrameNumber = 0;

        /// <summary>
        /// An instance of the Thorlabs.TELDEVIA.ColorProcessor.ColorProcessor class. This is used to produce linear RGB color data.
        /// </summary>
        public Thorlabs.TELDEVIA.ColorProcessor.ColorProcessor linearRGBColorProcessor;
        /// <summary>
        /// A second linear RGB processor kept apart from linearRGBColorProcessor so output without
        /// white balance can be made without changing the white-balanced one's settings.
        /// </summary>
        public Thorlabs.TELDEVIA.ColorProcessor.ColorProcessor linearRGBColorProcessorNoWhiteBalance;

        /// <summary>
        /// Indicates whether the Bit Depth has been changed
        /// </summary>
        public volatile bool PixelDepthChanged = false;

        /// <summary>
        /// Optional Saved copy of last image information
        /// </summary>
        public volatile ImageInformation ImageInfo_orNull = null;

        /// <summary>
        /// An instance of the Thorlabs.TELDEVIA.ColorProcessor.ColorProcessor class. This is used to produce white-balanced sRGB color data.
        /// </summary>
        public Thorlabs.TELDEVIA.ColorProcessor.ColorProcessor sRGBColorProcessor;

        /// <summary>
        /// Saved copy of TLCamera
        /// </summary>
        public volatile ITLCamera TLCamera = null;

        /// <summary>
        /// Signals a UI refresh on the next firing of the processingTimer
        /// </summary>
        public volatile bool UIRefreshRequested = false;

        /// <summary>
        /// The PolarizationProcessor instance used in Polarized sensor streaming
        /// </summary>
        public PolarizationProcessor.PolarizationProcessor polarizationProcessor;

        /// <summary>
        /// Indicates that image has at least one pixel with the intensity saturated.
        /// </summary>
        public ushort[] intensitySaturatedPolarizationData;

        /// <summary>
        /// UINT64 version of the timestamp for the UI
        /// </summary>
        public UInt64? timeStampRelative_ns_OrNull = null;

        /// <summary>
        /// Percentage of dropped frames for the UI
        /// </summary>
        public volatile string droppedFramesPercentage;

        /// <summary>
        /// Allows for output to an AviVideoStream when in raw image output mode.
        /// Requires a raw output of 8 or 16 bit mono scale.
        /// </summary>
        public SharpAvi.Output.AviWriter aviWriterOrNull = null;
        /// <summary>
        /// Paired with aviWriterOrNull and named the same way, so null here means no video stream
        /// is open for frames.
        /// </summary>
        public SharpAvi.Output.IAviVideoStream aviVideoStreamOrNull = null;

        /// <summary>
        /// Used to reset the camera back to continuous capture when done with a finitely captured sequence.
        /// </summary>
        public uint? previousFramesPerTrigger_zeroForUnlimited_orNull = null;


        /// <summary>
        /// The last processed image.
        /// </summary>
        public ushort[] processedImage;

        #endregion

    }
}
