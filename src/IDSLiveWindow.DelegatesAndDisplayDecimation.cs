/*
 * Copies each camera frame from an unmanaged buffer into the shared rawData array and, unless only
 * raw data is wanted, into the 24-bit display bitmap; IDS_UpdateDisplayBitmap then draws the
 * annotation objects over that bitmap. IDS_UpdateDisplayBitmapSub picks one routine from four
 * things: the frame's color mode (BGR8Packed, Mono12 or Mono8), relevantBits, whether pseudocolour
 * is on, and whether a recording runs with the view disabled. In that last case only rawData is
 * filled and the bitmap is left as it was. Display routines map each value through intensityLUT or
 * the three rows of pseudocolorLUT, reading both tables through references taken once per frame.
 * Small structs carry pointers, offsets and counters into the routines by ref. The part also
 * declares the save-dialog filters, the form's state fields and delegate types for acquisition
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using uc480.Defines;
using ColorMode = uc480.Defines.ColorMode;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A form which displays the live image from an IDS camera.
    /// </summary>
    public sealed partial class IDSLiveWindow : Form, IPluginHost_v1, ILiveWindow
    {
        /// <summary>
        /// A reusable Random object.
        /// </summary>
        private static readonly Random rand = new Random();

        /// <summary>
        /// Filter strings in the WinForms FileDialog format: description and pattern pairs
        /// separated by '|', so each entry takes two fields and the dialog's one-based FilterIndex
        /// counts entries, not fields.
        /// </summary>
        private const string standardSnapshotSaveFilter = "8-bit TIFF with Annotations (*.tif)|*.tif|8-bit TIFF without Annotations using LZW compression (*.tif)|*.tif|8-bit PNG with Annotations (*.png)|*.png|8-bit JPEG with Annotations (*.jpg)|*.jpg|8-bit BMP with Annotations (*.bmp)|*.bmp";
        private const string standardRecordingSaveFilter = "8-bit TIFF (*.tif)|*.tif|8-bit TIFF using LZW compression (*.tif)|*.tif|8-bit Motion JPEG AVI (*.avi)|*.avi";
        /// <summary>
        /// The Mono12 snapshot list puts its two 16-bit entries first, so every 8-bit entry sits
        /// two places later than in the standard snapshot list. The Mono12 recording list instead
        /// appends its 16-bit entries, keeping its first three positions equal to the standard
        /// recording list.
        /// </summary>
        private const string mono12SnapshotSaveFilter = "16-bit TIFF without Annotations (*.tif)|*.tif|16-bit TIFF without Annotations using LZW compression (*.tif)|*.tif|8-bit TIFF with Annotations (*.tif)|*.tif|8-bit TIFF without Annotations using LZW compression (*.tif)|*.tif|8-bit PNG with Annotations (*.png)|*.png|8-bit JPEG with Annotations (*.jpg)|*.jpg|8-bit BMP with Annotations (*.bmp)|*.bmp";
        private const string mono12RecordingSaveFilter = "8-bit TIFF (*.tif)|*.tif|8-bit TIFF using LZW compression (*.tif)|*.tif|8-bit Motion JPEG AVI (*.avi)|*.avi|16-bit TIFF (*.tif)|*.tif|16-bit TIFF using LZW compression (*.tif)|*.tif";

        /// <summary>
        /// Raised with the minimum and maximum chosen by an intensity autoscale; its handler type
        /// is declared further down in this part.
        /// </summary>
        public event AutoScaleIntensityCompleteHandler AutoScaleIntensityCompleteEvent;

        /// <summary>
        /// Raised after a reset of the camera settings; the start closes this window and opens a new
        /// one on the same camera.
        /// </summary>
        public event Action<IDSLiveWindow> OnCloseAndReopenLiveWindowRequested;

        /// <summary>
        /// Get-only, so it can be assigned only in a constructor or initializer.
        /// </summary>
        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// Read-only view of relevantBits, the field that decides the right shift applied to Mono12
        /// samples in the decimation routines.
        /// </summary>
        internal int RelevantBits => relevantBits;

        /// <summary>
        /// Holds rawData and the bitmaps that the decimation routines and IDS_UpdateDisplayBitmap
        /// write into; its class asks for a lock on it whenever its members are accessed.
        /// </summary>
        private readonly IDSLiveWindowLockableSharedData LockableSharedData = new IDSLiveWindowLockableSharedData();
        private readonly List<PluginWithParameters> pluginsWithParameters;
        private readonly List<AnnotationObject> annotationObjects = new List<AnnotationObject>();
        private readonly List<Point> clickPts = new List<Point>();
        private readonly ClickCounterDialog clickCounterDialog = new ClickCounterDialog();
        private IImageWriter tiffImageWriter;
        private int camHandle;
        private string cameraName;
        private bool colorCamera;
        private ColorMode colorMode;
        /// <summary>
        /// For Mono12 frames only 10 and 12 produce output: with 10 each 16-bit sample is shifted
        /// right by two, with 12 it is used as is. Any other value makes IDS_UpdateDisplayBitmapSub
        /// write nothing for that frame.
        /// </summary>
        private int relevantBits = 12;
        private uint imageBitsPerChannel = 8;
        private uint oldImageBitsPerChannel;
        private TriggerMode trigMode = TriggerMode.Software;
        private int triggerTimeOutMS = 1000;
        private Color wndColor;
        private AnnotationMode AnnotateMode = AnnotationMode.NONE;
        private Color annotationColor = Color.Red;
        private bool drawAnnotation;
        private bool displayImageIsAnnotatedAlready;
        private bool IsDraggingROI;
        private bool IsDraggingLineProfile;
        private bool dragZoom;
        private bool doingSnap;
        private bool invalidationRequested;
        private bool updateDisplaySizeRequested;
        private bool updateDisplaySizeOnNextNewImage = true;
        private bool showHorizontalLine;
        private bool showVerticalLine;
        private bool isSavingAVITimedSeries;
        /// <summary>
        /// volatile makes each read see the latest write from another thread without a lock, but
        /// width, height and stride are still read one at a time, not as a consistent set.
        /// </summary>
        private volatile int imageWidth_volatile;
        private volatile int imageHeight_volatile;
        private volatile int imageStride_volatile;
        private int originalImageWidth = -1;
        private int originalImageHeight = -1;
        private ushort[] rawDataCopy;
        private double displayMinimumIntensity;
        /// <summary>
        /// Starts the display range at 0 to 255, the full span of an 8-bit value.
        /// </summary>
        private double displayMaximumIntensity = 255;
        private double oldDisplayMinimumIntensity = -1;
        private double oldDisplayMaximumIntensity = -1;
        private double rootDegreesForContrastMethod = 1.0;
        /// <summary>
        /// Indexed by the stored sample value and giving one display byte, so it must have an entry
        /// for the largest value a frame yields; 8-bit sources need 256 entries.
        /// </summary>
        private byte[] intensityLUT;
        /// <summary>
        /// First index picks the output byte (0, 1 or 2) of a bitmap pixel and the second the
        /// sample value, so one sample is looked up once per row.
        /// </summary>
        private byte[,] pseudocolorLUT;
        private PseudocolorMethod pseudocolorMethod = new PseudocolorMethod("None", false);
        private PseudocolorMethod oldPseudocolorMethod = new PseudocolorMethod("None", false);
        private FrameGroupData frameGroupData;
        private RectangleF viewRect = new RectangleF(0, 0, 1, 1);
        private RectangleF fullRect = new RectangleF(0, 0, 1, 1);
        private RectangleF roiRectangleF = new RectangleF(-2, -2, 1, 1);
        private PointF roiStartPointF;
        private Point ptGrab;
        private Point mousePoint;
        private Point imagePoint;
        private Point lineProfilePt;
        private Pen yellowPenWidth3 = new Pen(Color.Yellow, 3);
        private Cursor panCursor;
        private Cursor annotateCursor;
        private ReusableBitmaps reusableBitmapsDisplay = new ReusableBitmaps(2);
        /// <summary>
        /// A WinForms timer, so its Tick runs on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
        private IMAGE_COMPRESSION_ALG tiffCompressionAlg = IMAGE_COMPRESSION_ALG.NONE;
        private short tiffRecordingBitDepth = 8;
        private uint recordingImageQualityPercentage = 70;
        private uint recordingMaxFrameCount = 100;
        private decimal recordingMaxMegabytes = 1000;
        private uint timedSeriesFrameCount = 10;
        private uint timedSeriesTimeDelay = 1;
        private string imageSavePathPreview = string.Empty;
        private string movieAndTimedSeriesSavePathPreview;
        private DisplaySettings displaySettings;
        private SaveConfigurationDialog saveConfigurationWindow;
        private PixelPeekDialog pixelPeekDialog;
        private ThorCamHistogram thorCamHistogram;
        private LineProfileWindow lineProfileWindowHorizontal;
        private LineProfileWindow lineProfileWindowVertical;
        private IDSSettingsDialog idsSettingsDialog;
        private IDSSaveMovieDialog idsSaveMovieDialog;
        private IDSTimedSeries idsTimedSeries;

        /// <summary>
        /// Delegate that AcquisitionTargetMachine calls to indicate intensity autoscaling has completed.
        /// </summary>
        public delegate void AutoScaleIntensityCompleteHandler(double scaledMinimumIntensity, double scaledMaximumIntensity);

        /// <summary>
        /// Delegate that AcquisitionTargetMachine calls to indicate image bit depth changed.
        /// </summary>
        public delegate void ImageBitDepthChangedHandler(uint newBitDepth);
        /// <summary>
        /// Delegate that AcquisitionTargetMachine calls to indicate image compression method changed.
        /// </summary>
        public delegate void ImageCompressionMethodChangedHandler(IMAGE_COMPRESSION_ALG compressionAlg);
        /// <summary>
        /// Delegate which is called to request the addition of a frame to the AVI timed series.
        /// </summary>
        /// <param name="imageData"></param>
        public delegate void RequestAddImageToAviTimedSeriesHandler(byte[] imageData);

        /// <summary>
        /// Delegate that AcquisitionTargetMachine calls to indicate save bit depth changed.
        /// </summary>
        public delegate void SaveBitDepthChangedHandler(short saveBitDepth, short relevantBits);

        /// <summary>
        /// A holder for the data about a video frame which needs to be reported,
        /// during the latest averaging period.
        /// </summary>
        private struct FrameGroupData
        {
            /// <summary>
            /// Actual frame rate at which data recording is taking place.
            /// </summary>
            public double fps;

            /// <summary>
            /// The number (=counter value) assigned to a captured frame.
            /// </summary>
            public uint frameNumber;
        }

        /// <summary>
        /// Delegate that AcquisitionTargetMachine calls to indicate viewing bit depth changed.
        /// </summary>
        public delegate void ViewingBitDepthChangedHandler(short viewingBitDepth);

        /// <summary>
        /// Per-frame inputs shared by every decimation routine; passing it by ref avoids copying
        /// the struct on each call.
        /// </summary>
        private struct IDS_UpdateDisplayBitmapSubdata
        {
            /// <summary>
            /// Selects the switch branch in IDS_UpdateDisplayBitmapSub.
            /// </summary>
            public ColorMode colorModeForCurrentImage;

            /// <summary>
            /// Start of the frame's unmanaged buffer, read as byte* for BGR8Packed and Mono8 and as
            /// ushort* for Mono12.
            /// </summary>
            public IntPtr intPtr;

            /// <summary>
            /// Step from one source row to the next, counted in pointer elements: bytes for byte*
            /// sources, 16-bit values for the Mono12 ushort* source, because pointer addition
            /// scales by element size.
            /// </summary>
            public int imageStride;

            /// <summary>
            /// Target whose rawData receives the widened copy of each sample.
            /// </summary>
            public IDSLiveWindowLockableSharedData lockableSharedData;

            /// <summary>
            /// Pixels per row; the loops run over width and height, not over the stride, so row
            /// padding is never read.
            /// </summary>
            public int imageWidth;

            public int imageHeight;
        }

        private struct IDS_UpdateDisplayBitmapSub_Bitmap
        {
            /// <summary>
            /// Locked bitmap whose Stride sets the row step of the display writes; the routines
            /// address its pixels as three bytes each.
            /// </summary>
            public BitmapData bmpData;

            /// <summary>
            /// Address of the bitmap's first row, the base for every display write.
            /// </summary>
            public unsafe byte* bmpDataPtr;
        }

        /// <summary>
        /// Working values kept across the pixel loops.
        /// </summary>
        private struct IDS_UpdateDisplayBitmapSub_iData
        {
            /// <summary>
            /// Source row start. The BGR8Packed path that fills only rawData also uses it as the
            /// rawData position.
            /// </summary>
            public int rawDataRowOffset;

            public int bmpRowOffset;

            /// <summary>
            /// Copies of the LUT references taken once per frame, so a table field replaced while a
            /// frame is being drawn does not change that frame.
            /// </summary>
            public byte[] localRefToIntensityLUT;

            public byte[,] localRefToPseudoColorLUT;
        }

        private struct IDS_UpdateDisplayBitmapSub_BitmapOffset
        {
            /// <summary>
            /// Address of the current display pixel.
            /// </summary>
            public unsafe byte* bmpDataPtrMathOffset;
        }

        /// <summary>
        /// Cursor for three-byte BGR8Packed sources.
        /// </summary>
        private struct IDS_UpdateDisplayBitmapSub_DataForIndividualRgbElements
        {
            /// <summary>
            /// Address of the current three-byte source pixel.
            /// </summary>
            public unsafe byte* imgDataPtrMathOffset;

            public unsafe byte* imgDataPtr; // used by case ColorMode.BGR8Packed

            /// <summary>
            /// Next rawData position. The display routines advance it by 3 per pixel, giving a copy
            /// with no row padding; the path that fills only rawData ignores it.
            /// </summary>
            public int index;
        }

        /// <summary>
        /// Cursor for Mono12 sources, read as 16-bit values.
        /// </summary>
        private struct IDS_UpdateDisplayBitmapSub_DataForUploadedRawElements
        {
            /// <summary>
            /// Sample after any shift; it is both stored in rawData and used as the LUT index.
            /// </summary>
            public int intensityValue;

            /// <summary>
            /// Next rawData position, one per pixel, so rows are packed to the width whatever the
            /// source stride.
            /// </summary>
            public int index;

            /// <summary>
            /// Adding an offset to this pointer moves by whole ushort values.
            /// </summary>
            public unsafe ushort* imgDataPtr;
        }

        /// <summary>
        /// Cursor for Mono8 sources, read one byte per pixel.
        /// </summary>
        private struct IDS_UpdateDisplayBitmapSub_DataForUploadedBgrElements
        {
            public int intensityValue;

            public int index;

            public unsafe byte* imgDataPtr;
        }

        /// <summary>
        /// Draws the annotations onto the display bitmap and marks the displayed image as annotated.
        /// </summary>
        private void IDS_UpdateDisplayBitmap()
        {
            // Cleared first, so if a DrawIt call throws, the flag stays false.
            displayImageIsAnnotatedAlready = false;

            using (var g = Graphics.FromImage(LockableSharedData.displayBitmap))
            {
                // Drawn in list order, so a later object paints over an earlier one.
                foreach (var annotationObject in annotationObjects)
                {
                    annotationObject.DrawIt(g);
                }
            }

            // Set only after every object has drawn.
            displayImageIsAnnotatedAlready = true;
        }

        /// <summary>
        /// Runs one decimation routine for the current frame. rawData must hold at least width ×
        /// height values, three times that for BGR8Packed; an index past its end throws
        /// IndexOutOfRangeException partway through the frame, leaving it partly written.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub(ref IDS_UpdateDisplayBitmapSubdata subdata, ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap)
        {
            var iData = new IDS_UpdateDisplayBitmapSub_iData();
            var bitmapOffset = new IDS_UpdateDisplayBitmapSub_BitmapOffset();

            iData.localRefToIntensityLUT = intensityLUT;
            iData.localRefToPseudoColorLUT = pseudocolorLUT;
            var colorMode = subdata.colorModeForCurrentImage; // local copy to aid debugging

            switch (colorMode)
            {
                // Three-byte pixels.
                case ColorMode.BGR8Packed:

                    var dataInfo = new IDS_UpdateDisplayBitmapSub_DataForIndividualRgbElements();

                    dataInfo.imgDataPtr = (byte*)(subdata.intPtr);
                    // index starts at 0, so every frame fills rawData from its first element.
                    dataInfo.index = 0;

                    // A colour camera never takes the pseudocolour path; each of its channels goes
                    // through intensityLUT on its own.
                    if (colorCamera)
                    {
                        // A null movie dialog counts as not recording, because ?. yields null and
                        // null == true is false. Only a running recording with the view disabled
                        // skips the bitmap and fills rawData alone.
                        if (idsSaveMovieDialog?.RecordingStatus == true)
                        {
                            if (saveConfigurationWindow.ISVIEWDISABLED)
                            {
                                IDS_UpdateDisplayBitmapSub_DecimateColorImageToDisplay(ref subdata, ref iData, ref dataInfo);
                                return;
                            }
                        }
                        IDS_UpdateDisplayBitmapSub_DecimateMonochromeImageToDisplay(ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo);
                        return;
                    }

                    // A monochrome camera delivering BGR8Packed frames may use pseudocolour.
                    if (!pseudocolorMethod.isUsingPseudocolor)
                    {
                        if (idsSaveMovieDialog?.RecordingStatus == true)
                        {
                            if (saveConfigurationWindow.ISVIEWDISABLED)
                            { 
                                IDS_UpdateDisplayBitmapSub_DecimateColorImageToDisplay(ref subdata, ref iData, ref dataInfo);
                                return;
                            }
                        }
                        IDS_UpdateDisplayBitmapSub_DecimateMonochromeImageToDisplay(ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo);
                        return;
                    }
                    IDS_UpdateDisplayBitmapSub_DecimatePseudocolorImageToDisplay(ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo);
                    return;

                // Mono12 samples are 16-bit values; relevantBits picks the shift inside the shared
                // routines.
                case ColorMode.Mono12:

                    var dataInfo2 = new IDS_UpdateDisplayBitmapSub_DataForUploadedRawElements();

                    dataInfo2.imgDataPtr = (ushort*)(subdata.intPtr);
                    dataInfo2.index = 0;

                    // Both relevantBits branches call the same routines and pass relevantBits,
                    // which the routines test to decide the shift.
                    if (relevantBits == 10)
                    {
                        if (!pseudocolorMethod.isUsingPseudocolor)
                        {
                            if (idsSaveMovieDialog?.RecordingStatus == true)
                            {
                                if (saveConfigurationWindow.ISVIEWDISABLED)
                                {
                                    IDS_UpdateDisplayBitmapSub_DecimateRawUploadDataToDisplay(ref subdata, ref iData, ref dataInfo2);
                                    return;
                                }
                            }
                            IDS_UpdateDisplayBitmapSub_Decimate10bitsMonochromeImageToDisplay(relevantBits, ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo2);
                            return;
                        }
                        if (idsSaveMovieDialog?.RecordingStatus == true)
                        {
                            if (saveConfigurationWindow.ISVIEWDISABLED)
                            {
                                IDS_UpdateDisplayBitmapSub_DecimateRawUploadDataToDisplay(ref subdata, ref iData, ref dataInfo2);
                                return;
                            } 
                        }
                        IDS_UpdateDisplayBitmapSub_Decimate10bitsPseudocolorImageToDisplay(relevantBits, ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo2);
                        return;
                    }

                    if (relevantBits == 12)
                    {
                        if (!pseudocolorMethod.isUsingPseudocolor)
                        {
                            if (idsSaveMovieDialog?.RecordingStatus == true)
                            {
                                if (saveConfigurationWindow.ISVIEWDISABLED)
                                {
                                    IDS_UpdateDisplayBitmapSub_DecimateRawUploadDataToDisplay(ref subdata, ref iData, ref dataInfo2);
                                    return;
                                }
                            }
                            IDS_UpdateDisplayBitmapSub_Decimate10bitsMonochromeImageToDisplay(relevantBits, ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo2);
                            return;
                        }
                        if (idsSaveMovieDialog?.RecordingStatus == true)
                        {
                            if (saveConfigurationWindow.ISVIEWDISABLED)
                            {
                                IDS_UpdateDisplayBitmapSub_DecimateRawUploadDataToDisplay(ref subdata, ref iData, ref dataInfo2);
                                return;
                            }
                        }
                        IDS_UpdateDisplayBitmapSub_Decimate10bitsPseudocolorImageToDisplay(relevantBits, ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo2);
                        return;
                    }
                    // Any other relevantBits writes nothing, so rawData and the bitmap keep the
                    // previous frame's content.
                    break;

                // One byte per pixel, values 0 to 255.
                case ColorMode.Mono8:

                    var dataInfo3 = new IDS_UpdateDisplayBitmapSub_DataForUploadedBgrElements();

                    dataInfo3.imgDataPtr = (byte*)(subdata.intPtr);
                    dataInfo3.index = 0;

                    if (!pseudocolorMethod.isUsingPseudocolor)
                    {
                        if (idsSaveMovieDialog?.RecordingStatus == true)
                        {
                            if (saveConfigurationWindow.ISVIEWDISABLED)
                            {
                                IDS_UpdateDisplayBitmapSub_DecimateBgrUploadDataToDisplay(ref subdata, ref iData, ref dataInfo3);
                                return;
                            }
                        }
                        IDS_UpdateDisplayBitmapSub_DecimateMonochromeBgrImageToDisplay(ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo3);
                        return;
                    }
                    if (idsSaveMovieDialog?.RecordingStatus == true)
                    {
                        if (saveConfigurationWindow.ISVIEWDISABLED)
                        {
                            IDS_UpdateDisplayBitmapSub_DecimateBgrUploadDataToDisplay(ref subdata, ref iData, ref dataInfo3);
                            return;
                        }
                    }
                    // Mono8 pseudocolour display.
                    IDS_UpdateDisplayBitmapSub_DecimateBgrPseudocolorImageToDisplay(ref subdata, ref bitmap, ref iData, ref bitmapOffset, ref dataInfo3);
                    break;
            }

            return;
        }

        /// <summary>
        /// Copies each three-byte source pixel through intensityLUT into the bitmap at the same
        /// byte positions, and into rawData with the byte order reversed. Example: source bytes 10,
        /// 20, 30 give bitmap bytes LUT[10], LUT[20], LUT[30] and rawData values 30, 20, 10.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimateMonochromeImageToDisplay(ref IDS_UpdateDisplayBitmapSubdata subdata,
            ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap,
            ref IDS_UpdateDisplayBitmapSub_iData iData,
            ref IDS_UpdateDisplayBitmapSub_BitmapOffset bitmapOffset,
            ref IDS_UpdateDisplayBitmapSub_DataForIndividualRgbElements dataInfo)
        {
            Verify.IsNotNull(bitmap.bmpData, nameof(bitmap.bmpData));

            for (var y = 0; y < subdata.imageHeight; y++)
            {
                // Source and bitmap rows each use their own stride, so any padding at the end of a
                // row in either is stepped over.
                iData.rawDataRowOffset = y * subdata.imageStride;
                iData.bmpRowOffset = y * bitmap.bmpData.Stride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    dataInfo.imgDataPtrMathOffset = dataInfo.imgDataPtr + iData.rawDataRowOffset + 3 * x;
                    bitmapOffset.bmpDataPtrMathOffset = bitmap.bmpDataPtr + iData.bmpRowOffset + 3 * x;

                    // The assignment's value, the source byte widened to ushort, is also the LUT
                    // index, so rawData and the bitmap get the same sample.
                    bitmapOffset.bmpDataPtrMathOffset[2] = iData.localRefToIntensityLUT[subdata.lockableSharedData.rawData[dataInfo.index] = dataInfo.imgDataPtrMathOffset[2]];
                    bitmapOffset.bmpDataPtrMathOffset[1] = iData.localRefToIntensityLUT[subdata.lockableSharedData.rawData[dataInfo.index + 1] = dataInfo.imgDataPtrMathOffset[1]];
                    *bitmapOffset.bmpDataPtrMathOffset = iData.localRefToIntensityLUT[subdata.lockableSharedData.rawData[dataInfo.index + 2] = *dataInfo.imgDataPtrMathOffset];
                    dataInfo.index += 3;
                }
            }
        }

        /// <summary>
        /// Same layout as the monochrome path, but each channel uses its own row of the
        /// pseudocolour table. Rows 0, 1 and 2 (B, G, R) feed source bytes 0, 1 and 2 respectively.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimatePseudocolorImageToDisplay(ref IDS_UpdateDisplayBitmapSubdata subdata,
            ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap,
            ref IDS_UpdateDisplayBitmapSub_iData iData,
            ref IDS_UpdateDisplayBitmapSub_BitmapOffset bitmapOffset,
            ref IDS_UpdateDisplayBitmapSub_DataForIndividualRgbElements dataInfo)
        {
            Verify.IsNotNull(bitmap.bmpData, nameof(bitmap.bmpData));

            for (var y = 0; y < subdata.imageHeight; y++)
            {
                iData.rawDataRowOffset = y * subdata.imageStride;
                iData.bmpRowOffset = y * bitmap.bmpData.Stride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    dataInfo.imgDataPtrMathOffset = dataInfo.imgDataPtr + iData.rawDataRowOffset + 3 * x;
                    bitmapOffset.bmpDataPtrMathOffset = bitmap.bmpDataPtr + iData.bmpRowOffset + 3 * x;

                    // Row 2 of the table feeds byte 2, keeping each channel in its position;
                    // rawData still receives the bytes reversed, as in the monochrome path.
                    bitmapOffset.bmpDataPtrMathOffset[2] = iData.localRefToPseudoColorLUT[2, subdata.lockableSharedData.rawData[dataInfo.index] = dataInfo.imgDataPtrMathOffset[2]];
                    bitmapOffset.bmpDataPtrMathOffset[1] = iData.localRefToPseudoColorLUT[1, subdata.lockableSharedData.rawData[dataInfo.index + 1] = dataInfo.imgDataPtrMathOffset[1]];
                    *bitmapOffset.bmpDataPtrMathOffset = iData.localRefToPseudoColorLUT[0, subdata.lockableSharedData.rawData[dataInfo.index + 2] = *dataInfo.imgDataPtrMathOffset];

                    dataInfo.index += 3;
                }
            }
        }

        /// <summary>
        /// Fills only rawData and leaves the bitmap unchanged. The rawData position is the source
        /// byte offset, and dataInfo.index is not advanced.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimateColorImageToDisplay(
            ref IDS_UpdateDisplayBitmapSubdata subdata,
            ref IDS_UpdateDisplayBitmapSub_iData iData,
            ref IDS_UpdateDisplayBitmapSub_DataForIndividualRgbElements dataInfo)
        {
            for (var y = 0; y < subdata.imageHeight; y++)
            {
                iData.rawDataRowOffset = y * subdata.imageStride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    dataInfo.imgDataPtrMathOffset = dataInfo.imgDataPtr + iData.rawDataRowOffset + 3 * x;
                    // Source byte 2 is written first, so rawData holds each pixel's bytes reversed
                    // relative to the source, matching the display paths.
                    subdata.lockableSharedData.rawData[iData.rawDataRowOffset + 3 * x] = dataInfo.imgDataPtrMathOffset[2];
                    subdata.lockableSharedData.rawData[iData.rawDataRowOffset + 3 * x + 1] = dataInfo.imgDataPtrMathOffset[1];
                    subdata.lockableSharedData.rawData[iData.rawDataRowOffset + 3 * x + 2] = *dataInfo.imgDataPtrMathOffset;
                }
            }
        }

        /// <summary>
        /// Writes one 16-bit value per pixel to rawData and a gray bitmap pixel whose three bytes
        /// are the same intensityLUT entry.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_Decimate10bitsMonochromeImageToDisplay(int bitdepth,
            ref IDS_UpdateDisplayBitmapSubdata subdata,
            ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap,
            ref IDS_UpdateDisplayBitmapSub_iData iData,
            ref IDS_UpdateDisplayBitmapSub_BitmapOffset bitmapOffset,
            ref IDS_UpdateDisplayBitmapSub_DataForUploadedRawElements dataInfo)
        {

            Verify.IsNotNull(bitmap.bmpData, nameof(bitmap.bmpData));

            for (var y = 0; y < subdata.imageHeight; y++)
            {
                iData.rawDataRowOffset = y * subdata.imageStride;
                iData.bmpRowOffset = y * bitmap.bmpData.Stride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    // For bitdepth 10 the sample is shifted right by two (14 - 12), e.g. 4092
                    // becomes 1023; for 12 it is kept, e.g. 4095 stays 4095. The result goes to
                    // rawData and serves as the LUT index.
                    dataInfo.intensityValue = subdata.lockableSharedData.rawData[dataInfo.index++] =
                        bitdepth == 10 ?
                            (ushort)((dataInfo.imgDataPtr + iData.rawDataRowOffset)[x] >> (14 - 12)) :
                            (dataInfo.imgDataPtr + iData.rawDataRowOffset)[x];

                    // Display pixels are three bytes, so x is scaled by 3, while the source
                    // pointer steps by one 16-bit value.
                    bitmapOffset.bmpDataPtrMathOffset = bitmap.bmpDataPtr + iData.bmpRowOffset + 3 * x;

                    *bitmapOffset.bmpDataPtrMathOffset = iData.localRefToIntensityLUT[dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[1] = iData.localRefToIntensityLUT[dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[2] = iData.localRefToIntensityLUT[dataInfo.intensityValue];
                }
            }
        }

        /// <summary>
        /// Same as the Mono12 monochrome routine, but each bitmap byte is looked up in its own row
        /// of pseudocolorLUT: rows 0, 1 and 2 feed bytes 0, 1 and 2.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_Decimate10bitsPseudocolorImageToDisplay(int bitdepth,
            ref IDS_UpdateDisplayBitmapSubdata subdata,
            ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap,
            ref IDS_UpdateDisplayBitmapSub_iData iData,
            ref IDS_UpdateDisplayBitmapSub_BitmapOffset bitmapOffset,
            ref IDS_UpdateDisplayBitmapSub_DataForUploadedRawElements dataInfo)
        {
            Verify.IsNotNull(bitmap.bmpData, nameof(bitmap.bmpData));

            for (var y = 0; y < subdata.imageHeight; y++)
            {
                iData.rawDataRowOffset = y * subdata.imageStride;
                iData.bmpRowOffset = y * bitmap.bmpData.Stride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    dataInfo.intensityValue = subdata.lockableSharedData.rawData[dataInfo.index++] =
                        bitdepth == 10 ?
                            (ushort)((dataInfo.imgDataPtr + iData.rawDataRowOffset)[x] >> (14 - 12)) :
                            (dataInfo.imgDataPtr + iData.rawDataRowOffset)[x];

                    bitmapOffset.bmpDataPtrMathOffset = bitmap.bmpDataPtr + iData.bmpRowOffset + 3 * x;

                    *bitmapOffset.bmpDataPtrMathOffset = iData.localRefToPseudoColorLUT[0, dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[1] = iData.localRefToPseudoColorLUT[1, dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[2] = iData.localRefToPseudoColorLUT[2, dataInfo.intensityValue];
                }
            }
        }

        /// <summary>
        /// Fills only rawData, one 16-bit value a pixel.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimateRawUploadDataToDisplay(ref IDS_UpdateDisplayBitmapSubdata subdata,
            ref IDS_UpdateDisplayBitmapSub_iData iData,
            ref IDS_UpdateDisplayBitmapSub_DataForUploadedRawElements dataInfo)
        {
            for (var y = 0; y < subdata.imageHeight; y++)
            {
                // imageStride counts 16-bit values here, because the pointer is ushort*.
                iData.rawDataRowOffset = y * subdata.imageStride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    // One 16-bit value a pixel, packed, shifted like the 10-bit display path.
                    subdata.lockableSharedData.rawData[dataInfo.index++] = (ushort)((dataInfo.imgDataPtr + iData.rawDataRowOffset)[x] >> (relevantBits == 10 ? 2 : 0));
                }
            }
            return;
        }

        /// <summary>
        /// Mono8 display path: each source byte is stored in rawData, and its intensityLUT value is
        /// written to all three bytes of the bitmap pixel, giving gray.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimateMonochromeBgrImageToDisplay(ref IDS_UpdateDisplayBitmapSubdata subdata, ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap, ref IDS_UpdateDisplayBitmapSub_iData iData, ref IDS_UpdateDisplayBitmapSub_BitmapOffset bitmapOffset, ref IDS_UpdateDisplayBitmapSub_DataForUploadedBgrElements dataInfo)
        {

            Verify.IsNotNull(bitmap.bmpData, nameof(bitmap.bmpData));

            for (var y = 0; y < subdata.imageHeight; y++)
            {
                iData.rawDataRowOffset = y * subdata.imageStride;
                iData.bmpRowOffset = y * bitmap.bmpData.Stride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    // A byte can only be 0 to 255, so intensityLUT needs 256 entries here.
                    dataInfo.intensityValue = subdata.lockableSharedData.rawData[dataInfo.index++] = (dataInfo.imgDataPtr + iData.rawDataRowOffset)[x];

                    bitmapOffset.bmpDataPtrMathOffset = bitmap.bmpDataPtr + iData.bmpRowOffset + 3 * x;

                    *bitmapOffset.bmpDataPtrMathOffset = iData.localRefToIntensityLUT[dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[1] = iData.localRefToIntensityLUT[dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[2] = iData.localRefToIntensityLUT[dataInfo.intensityValue];
                }
            }
        }

        /// <summary>
        /// Mono8 with pseudocolour: the byte indexes rows 0, 1 and 2 of pseudocolorLUT for bitmap
        /// bytes 0, 1 and 2.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimateBgrPseudocolorImageToDisplay(ref IDS_UpdateDisplayBitmapSubdata subdata, ref IDS_UpdateDisplayBitmapSub_Bitmap bitmap, ref IDS_UpdateDisplayBitmapSub_iData iData, ref IDS_UpdateDisplayBitmapSub_BitmapOffset bitmapOffset, ref IDS_UpdateDisplayBitmapSub_DataForUploadedBgrElements dataInfo)
        {
            Verify.IsNotNull(bitmap.bmpData, nameof(bitmap.bmpData));

            for (var y = 0; y < subdata.imageHeight; y++)
            {
                iData.rawDataRowOffset = y * subdata.imageStride;
                iData.bmpRowOffset = y * bitmap.bmpData.Stride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    dataInfo.intensityValue = subdata.lockableSharedData.rawData[dataInfo.index++] = (dataInfo.imgDataPtr + iData.rawDataRowOffset)[x];

                    bitmapOffset.bmpDataPtrMathOffset = bitmap.bmpDataPtr + iData.bmpRowOffset + 3 * x;

                    *bitmapOffset.bmpDataPtrMathOffset = iData.localRefToPseudoColorLUT[0, dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[1] = iData.localRefToPseudoColorLUT[1, dataInfo.intensityValue];
                    bitmapOffset.bmpDataPtrMathOffset[2] = iData.localRefToPseudoColorLUT[2, dataInfo.intensityValue];
                }
            }

        }

        /// <summary>
        /// Fills only rawData, one 8-bit value a pixel.
        /// </summary>
        private unsafe void IDS_UpdateDisplayBitmapSub_DecimateBgrUploadDataToDisplay(ref IDS_UpdateDisplayBitmapSubdata subdata, ref IDS_UpdateDisplayBitmapSub_iData iData, ref IDS_UpdateDisplayBitmapSub_DataForUploadedBgrElements dataInfo)
        {
            for (var y = 0; y < subdata.imageHeight; y++)
            {
                // imageStride counts bytes here; rawData stays packed to the width because index
                // moves on by one per pixel.
                iData.rawDataRowOffset = y * subdata.imageStride;

                for (var x = 0; x < subdata.imageWidth; x++)
                {
                    // One byte a pixel, packed like the Mono8 display path.
                    subdata.lockableSharedData.rawData[dataInfo.index++] = (dataInfo.imgDataPtr + iData.rawDataRowOffset)[x];
                }
            }

            return;
        }

        /// <summary>
        /// Delegate that AcquisitionTargetMachine calls to indicate volatile image data is available.
        /// </summary>
        /// <param name="imageData"> A 1-D array of pixel values. </param>
        /// <param name="width"> The width in pixels of the image. </param>
        /// <param name="height"> The height in pixels of the image. </param>
        /// <param name="channelCount"> The number of color channels. 1 for Monochrome, 3 for color. </param>
        /// <param name="bitDepth"> The number of bits per pixel in the image. </param>
        /// <param name="imageDataFormat"> The pixel storage and interpretation mode of the image. </param>
        /// <param name="regionOfInterest"> Location of the image in camera's HW binned sensor. </param>
        /// <param name="minScale"> Smallest allowed value for the logical unit of intensity. </param>
        /// <param name="maxScale"> Largest allowed value for the logical unit of intensity. </param>
        /// <param name="scaledUnitSymbol"> Represents the actual unit for intensity, such as uW. </param>
        /// <param name="scaledUnitLabel"> Represents another actual unit for intensity, such as mW. </param>
        public delegate void VolatileImageDataAvailableHandler(
            ushort[] imageData,
            uint width,
            uint height,
            uint channelCount,
            uint bitDepth,
            ImageDataFormat imageDataFormat,
            Rectangle regionOfInterest,
            int minScale,
            int maxScale,
            string scaledUnitSymbol,
            string scaledUnitLabel);
    }
}
