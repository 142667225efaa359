using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using thorlabs_teldevia_core_cli;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
        public sealed partial class TELDEVIATiffLoader : Form, IPluginHost_v1
    {
        /// <summary>
        /// Both profile windows are created once in the constructor and only shown or hidden
        /// afterwards; UpdateLineProfiles feeds them the image row or column under lineProfilePt
        /// whenever they are visible.
        /// </summary>
        private readonly LineProfileWindow m_horizLineWindow;
        private readonly LineProfileWindow m_vertLineWindow;
        private readonly Bitmap pluginOverlayBMP;
        private readonly Color wndColor;
        /// <summary>
        /// Loaded in the Load handler, so it is null until the form has loaded; UpdateCursor falls
        /// back to Cursors.No while it is null.
        /// </summary>
        private Cursor annotateCursor;
        /// <summary>
        /// Backing field for AnnotateMode; write through the property so the status-bar help text
        /// and the cursor follow the mode.
        /// </summary>
        private AnnotationMode annotateMode;
        /// <summary>
        /// Acquisition parameters read from the custom tags of the current page; LoadTiffFile
        /// assigns it in both of its branches and SaveSingleImageTiff writes its values back as
        /// metadata.
        /// </summary>
        private ImageWritingCameraParameters imageWritingCameraInfo;
        /// <summary>
        /// Zero-based index of the page on screen; Update_Frame_Number shows it plus one, out of
        /// tiffDirectoryCount.
        /// </summary>
        private int currentTiffDirectory;
        private string dataUnitLabel;
        private string dataUnitSymbol;
        /// <summary>
        /// The 8-bit rendering of the current page, one bitmap pixel per image pixel, rebuilt by
        /// ChangePseudoColoring whenever data, range or coloring changes; most view code does
        /// nothing while it is null.
        /// </summary>
        private Bitmap displayBitmap;
        /// <summary>
        /// True from a plain left MouseDown until MouseUp; while set, MouseMove pans instead of
        /// handling ROI, annotation or readout updates.
        /// </summary>
        private bool dragZoom;
        /// <summary>
        /// True while the left button is held after an annotation was started, so MouseMove keeps
        /// adding points to the last entry in annotations.
        /// </summary>
        private bool drawAnnotation;
        private int frameNumber;
        private bool isColor;
        private bool isDraggingROI;
        private bool isPolarized;
        /// <summary>
        /// Stays null for files without the polarization tag; ToString on an empty nullable gives
        /// an empty string, which is what the profile windows receive in that case.
        /// </summary>
        private PolarizationTransformType? polarizationTransformType;
        /// <summary>
        /// Position in pbDisplay screen coordinates, not image pixels; Update_Rects moves it with
        /// the view so the profile stays on the same image row and column after a zoom or pan.
        /// </summary>
        private Point lineProfilePt;
        /// <summary>
        /// Pages loaded since continuous autoscaling was last triggered or switched on; compared
        /// against m_autoContrastFrameInterval in UpdatePage.
        /// </summary>
        private int m_autoContrastFrameNumber;
        private bool m_autoContrastRequested;
        /// <summary>
        /// 1 for monochrome pages, otherwise the loader's channel count; selects MONO or RGB for
        /// the histograms and 24- or 32-bit bitmaps in ChangePseudoColoring.
        /// </summary>
        private short m_colorChannelCount;
        private DisplaySettings m_displaySettings;
        /// <summary>
        /// Display range in raw counts of the current bit depth; values below the minimum map to
        /// black and above the maximum to full scale through the lookup tables.
        /// </summary>
        private double displayMinimumIntensity;
        private double displayMaximumIntensity;
        /// <summary>
        /// 8-bit lookup tables indexed by raw value; the intensity table is used without
        /// pseudocolor, the two-dimensional pseudocolor table with it, and only the one in use is
        /// regenerated.
        /// </summary>
        private byte[] m_intensityLUT;
        /// <summary>
        /// Range that the current lookup table was built for; IfNecessaryGenerateLUT compares
        /// against these to decide whether a new table is needed.
        /// </summary>
        private double m_oldDispMin;
        private double m_oldDispMax;
        private byte[,] m_psedoColorLUT;
        /// <summary>
        /// The loader's interleaved buffer for the current page in every mode; the histogram code
        /// reads this one, while rawData or rawColorData serve display and readouts.
        /// </summary>
        private ushort[] m_rawimagedata;
        /// <summary>
        /// Number of significant bits per sample taken from the tags; it starts at 0, so the first
        /// LoadTiffFile always sees a change and sets displayMaximumIntensity.
        /// </summary>
        private int m_relevantBitsPerChannel;
        private ThorCamHistogram thorCamHistogram;
        private TiffInfoDialog m_tiffInfoDialog;
        /// <summary>
        /// Last pbDisplay position at which the mouse was over the image; status-strip repaints
        /// read it to refresh the X, Y and value readouts.
        /// </summary>
        private Point mousePt;
        /// <summary>
        /// Image-pixel coordinates of mousePt, written by Convert_Mouse_To_Image_Coord and read
        /// later by the deferred status-bar update.
        /// </summary>
        private Point imagePosition;
        private Cursor panCursor;
        private PixelPeekDialog peek;
        /// <summary>
        /// Scale and offset for readouts: a raw value becomes raw × polarMaxScaleValue ÷ (2^bits −
        /// 1) + polarMinScaleValue, set per page by LoadTiffFile from the polarization transform.
        /// </summary>
        private int polarMaxScaleValue;
        private int polarMinScaleValue;
        /// <summary>
        /// Mouse position at the previous pan step, so each MouseMove pans only by the distance
        /// moved since the last event.
        /// </summary>
        private PointF ptGrab;
        /// <summary>
        /// Interleaved samples of a colour page, row by row with the channels of a pixel adjacent;
        /// null for monochrome pages.
        /// </summary>
        private ushort[] rawColorData;
        /// <summary>
        /// Whether the red profile lines are drawn and fed; set by a left click or shift-drag on
        /// the image and cleared by a click off the image.
        /// </summary>
        private bool showHorizLine;
        private bool showVertLine;
        private TeldeviaTiffDotNet tiff;
        private int tiffDirectoryCount;
        /// <summary>
        /// The two 32-bit halves of the relative time stamp as stored in separate tags, kept apart
        /// so a save can write them back unchanged.
        /// </summary>
        private uint? timeStampRelative_ns_HighBitsOrNull;
        private uint? timeStampRelative_ns_LowBitsOrNull;
        private ulong? timeStampRelative_ns_OrNull;
        /// <summary>
        /// Bits per sample as stored in the file, which can exceed m_relevantBitsPerChannel; a TIFF
        /// save never writes more bits than this.
        /// </summary>
        private short totalBitsPerChannel;
        /// <summary>
        /// Annotations in the order they were drawn, in image-pixel coordinates; the last entry
        /// receives new points while drawing and is the one removed by undo.
        /// </summary>
        private readonly List<AnnotationObject> annotations = new List<AnnotationObject>();
        private readonly ClickCounterDialog clickCounter = new ClickCounterDialog();
        /// <summary>
        /// Click-counter marks in image-pixel coordinates, drawn into bufferBitmap so they zoom and
        /// pan with the picture.
        /// </summary>
        private readonly List<Point> clickPts = new List<Point>();
        /// <summary>
        /// Snapshot of the coloring method used for the current lookup table, updated field by
        /// field so it never shares state with the object passed in.
        /// </summary>
        private readonly PseudocolorMethod m_oldPsuedoColorMethod = new PseudocolorMethod("None", false);
        private readonly PseudocolorMethod pseudocolorMethod = new PseudocolorMethod("None", false);
        private readonly Random rand = new Random();
        private readonly System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
        private Color annotationColor = Color.Yellow;
        /// <summary>
        /// Scratch bitmap the image and its overlays are drawn into before scaling; starts at 1×1
        /// and is recreated whenever its size differs from displayBitmap.
        /// </summary>
        private Bitmap bufferBitmap = new Bitmap(1, 1);
        /// <summary>
        /// On-screen rectangle, in pbDisplay coordinates, that the whole image occupies at the
        /// current zoom and pan; it can extend past the box edges.
        /// </summary>
        private RectangleF fullRect = new RectangleF(-1f, -1f, 1f, 1f);
        private int m_autoContrastFrameInterval = 5;
        private int m_imageWidth = 1;
        private int m_imageHeight = 1;
        /// <summary>
        /// Monochrome samples indexed [row, column]; null for colour pages.
        /// </summary>
        private ushort[,] rawData = new ushort[1, 1];
        /// <summary>
        /// Region of interest in pbDisplay coordinates; when it equals fullRect no ROI rectangle is
        /// drawn and a zero width or height means the whole image is used.
        /// </summary>
        private RectangleF roiRect = new RectangleF(-1f, -1f, 1f, 1f);
        /// <summary>
        /// Zoom and pan state: Width and Height are image pixels per screen pixel, and the screen
        /// offset of the image is −X × box width ÷ Width (likewise for Y), as computed in
        /// Update_Rects.
        /// </summary>
        private RectangleF viewRect = new RectangleF(0f, 0f, 1f, 1f);

        /// <summary>
        /// Loads page 0, hides paging controls for single-page files, fits the image to the window,
        /// colours the window and its pop-ups with a random pastel tone, creates the profile
        /// windows and dialogs and starts the timers; any exception in these steps is passed to
        /// Cleaner.CleanConstructor.
        /// </summary>
        public TELDEVIATiffLoader(string pathAndFileName, IMessageReporter messageReporter)
        {
            try
            {
                InitializeComponent();
                // The arguments are checked after InitializeComponent, so a failed check throws
                // into the catch below with the controls already created.
                Verify.IsNotNullOrWhitespace(pathAndFileName, nameof(pathAndFileName));
                Verify.IsNotNull(messageReporter, nameof(messageReporter));
                MessageReporter = messageReporter;
                PathAndFileName = pathAndFileName;

                // Must come before everything that reads image state: it fills the raw buffers,
                // bit depth, isColor and displayBitmap and creates the pixel peek dialog.
                LoadTiffFile(0);

                Update_Frame_Number();
                // With one page the first, previous, next and last buttons and their separator
                // have nothing to do, so they are hidden.
                if(tiffDirectoryCount == 1)
                {
                    tsbLastPage.Visible = false;
                    tsbFirstPage.Visible = false;
                    tsbForward1Page.Visible = false;
                    tsbBack1Page.Visible = false;
                    toolStripSeparator5.Visible = false;
                }
                // PluginEvents is shared, so the handler checks the host it is given; FormClosing
                // removes this subscription.
                PluginEvents.Host_ResetClickCounterPointsEvent += ResetClickCounterPoints;
                MouseWheel += TELDEVIATiffLoader_MouseWheel;
                pbDisplay.MouseWheel += pbDisplay_MouseWheel;
                // Called with null arguments to reuse the fit-to-window math; it needs the
                // displayBitmap built by LoadTiffFile.
                tspFitWindow_Click(null, null);
                this.Text = Path.GetFileName(pathAndFileName);

                // Setup new style for popout dialogs.
                wndColor = Color.FromArgb(rand.Next(256), rand.Next(256), rand.Next(256));
                // The random colour is moved to 60 percent lightness through HSLColor and
                // converted back for use on this form and every pop-up.
                HSLColor ct = new HSLColor(wndColor);
                ct.Luminosity = 60.0d; // 60% lightness for a more pastel shade
                wndColor = ct;
                this.BackColor = wndColor;

                // ClickCounterDialog.
                clickCounter.Load += (sender, args) =>
                {
                    // Placing the dialog on Load keeps it next to the main window, following the
                    // rules in PositionForm.
                    PositionForm(clickCounter);
                };
                clickCounter.Owner = this;
                clickCounter.TopLevel = true;
                clickCounter.BackColor = wndColor;

                // Forces a first paint, then shows the help text and the play or stop image for
                // the current state.
                pbDisplay.Invalidate();
                UpdateStatusBar();
                UpdateControls();
                Load += TELDEVIATiffLoader_Load;

                // Create line profiles and their respective windows
                m_horizLineWindow = new LineProfileWindow(true, MessageReporter);
                // Each profile window is positioned relative to this form when it loads and owned
                // by it, so it stays above it.
                m_horizLineWindow.Load += (sender, args) =>
                {
                    PositionForm(m_horizLineWindow);
                };
                m_horizLineWindow.Text = "Horizontal Line Profile --- hold down shift key and left mouse button simultaneously to drag line profile position across the image";
                m_horizLineWindow.BackColor = wndColor;
                m_horizLineWindow.Owner = this;

                m_vertLineWindow = new LineProfileWindow(true, MessageReporter);
                m_vertLineWindow.Load += (sender, args) =>
                {
                    PositionForm(m_vertLineWindow);
                };
                m_vertLineWindow.Text = "Vertical Line Profile --- hold down shift key and left mouse button simultaneously to drag line profile position across the image";
                m_vertLineWindow.BackColor = wndColor;
                m_vertLineWindow.Owner = this;

                // The refresh timer runs all the time and keeps displays updated.
                refreshTimer.Interval = 20; // Normal-speed is in milliseconds.
                // Each tick updates the line profiles and click-counter points; FormClosing
                // removes the handler and disposes the timer.
                refreshTimer.Tick += RefreshTimerOnTick;
                refreshTimer.Start();

                // These two must run after LoadTiffFile because they pass isColor, the bit depth
                // and the polarization scale into the dialogs.
                InitializeDisplayDialog();
                InitializeHistogramDialog();

                // By the time this fires the display-settings dialog has subscribed to
                // ImageBitDepthChangedEvent, which the first LoadTiffFile raised before anyone was
                // listening.
                m_postFormConstructionTimer.Interval = 100; // Fires in 100 milliseconds, only called once.
                m_postFormConstructionTimer.Start();
            }
            catch (Exception err)
            {
                // Any failure while constructing, including a file that cannot be opened, ends
                // here instead of leaving the exception to the caller.
                Cleaner.CleanConstructor(this, err);
            }
        }

        /// <summary>
        /// Setting the mode also rewrites the status-bar help text and swaps the cursor, so code
        /// that changes the mode should go through this property.
        /// </summary>
        private AnnotationMode AnnotateMode
        {
            get => annotateMode;
            set
            {
                annotateMode = value;
                UpdateStatusBar();
                UpdateCursor();
            }
        }

        /// <summary>
        /// Set by a shift-left-click on the image and cleared on left MouseUp; while set, MouseMove
        /// moves lineProfilePt with the mouse.
        /// </summary>
        private bool IsDraggingLineProfile { get; set; }

        /// <summary>
        /// Like AnnotateMode, assigning this refreshes the help text and switches the cursor to a
        /// cross while an ROI is being dragged.
        /// </summary>
        private bool IsDraggingROI
        {
            get => isDraggingROI;
            set
            {
                isDraggingROI = value;
                UpdateStatusBar();
                UpdateCursor();
            }
        }

        /// <summary>
        /// Receives every error and information message raised by the viewer and its dialogs.
        /// </summary>
        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// Full path of the open file; LoadTiffFile reopens it for each page and the save dialog
        /// refuses to overwrite it.
        /// </summary>
        public string PathAndFileName { get; }

        /// <summary>
        /// Raised by ResetAutoscaleRange with the new range; InitializeDisplayDialog subscribes the
        /// display-settings dialog so its controls show that range.
        /// </summary>
        public event AutoScaleIntensityCompleteHandler AutoScaleIntensityCompleteEvent;

        //===========================================================================================
        /// <summary>
        ///     Determines the starting position of dialog boxes using the main window's location. Not
        ///     anticipated to work with every conceivable monitor setup. Avoid complicating this method.
        /// </summary>
        /// <returns>Point relative to Screen.PrimaryScreen.</returns>
        private Point GetPopupStartPosition(Form formDialog)
        {
            // For example, with the form's Right at 1000, an 8-pixel border and a 300-pixel-wide
            // dialog, X = 1000 − 8 − 300 − 5 = 687, placing the dialog just inside the form's
            // right edge.
            Point ptReturn = new Point();
            Rectangle rctClient = RectangleToScreen(this.ClientRectangle);
            // Get the offset from the top of the FORM to the top of the CLIENT (the drawable area).
            int iTitleBarHeight = rctClient.Top - this.Top;
            // Get wnd width minus width of drawable area divided by two... assumes a non-skinned window.
            int iBorderWidth = (this.Width - rctClient.Width) / 2;

            // The primary monitor's screen width should equal Form's Right value once adjusted for borders,
            // but for our purposes having something immediately visible is more important. PositionForm will
            // take care of adjusting the location.
            ptReturn.X = Right - iBorderWidth - formDialog.Width - 5;
            // Y starts at the top of the client area plus the toolbar's position and height, so
            // the dialog opens just below the toolbar instead of over it.
            ptReturn.Y = (Top + iTitleBarHeight) + tsMain.Location.Y + tsMain.Height + 5; // 5 is a margin

            // Screen coordinates are returned; PositionForm assigns them straight to the dialog's
            // Location.
            return ptReturn;
        }

        //===========================================================================================
        private void UpdateIntensityRange(double minimumIntensity, double maximumIntensity)
        {
            // Both branches store the new range; when it differs from the stored one,
            // ChangePseudoColoring runs an extra time before the final call, so every call ends
            // with the bitmap rebuilt and the display invalidated.
            if (!Utilities.IsAlmostEqualTo(displayMinimumIntensity, minimumIntensity) ||
                !Utilities.IsAlmostEqualTo(displayMaximumIntensity, maximumIntensity))
            {
                displayMinimumIntensity = minimumIntensity;
                displayMaximumIntensity = maximumIntensity;
                ChangePseudoColoring(pseudocolorMethod);
            }
            else
            {
                displayMinimumIntensity = minimumIntensity;
                displayMaximumIntensity = maximumIntensity;
            }

            ChangePseudoColoring(pseudocolorMethod);
        }

        /// <summary>
        /// Forwards range edits from the display-settings dialog so a manual change redraws the
        /// image at once.
        /// </summary>
        private void DisplaySettings_IntensityRangeChanged(DisplaySettings sender, double minimumIntensity,
            double maximumIntensity) =>
            UpdateIntensityRange(minimumIntensity, maximumIntensity);

        /// <summary>
        /// Picks a display range from the data: it builds a histogram of the ROI (or of the whole
        /// image), turns it into a cumulative fraction and takes the first bin reaching 1 percent
        /// as the minimum and the last bin at or below 99 percent as the maximum. For counts [50,
        /// 0, 900, 50] the fractions are [0.05, 0.05, 0.95, 1.0], so the minimum is 0 and the
        /// maximum is 2. With zero pixels in the region every fraction is NaN, no comparison
        /// succeeds and the previous range stays.
        /// </summary>
        private void ResetAutoscaleRange()
        {
            if (isColor)
            {
                // When roiRect equals fullRect it still has size, so the conversion covers the
                // whole image: fullRect (0, 0, 500, 400) with a 1000×800 image gives (0, 0, 1000,
                // 800).
                var roiRectInt = Utilities.IsAlmostZero(roiRect.Width) || Utilities.IsAlmostZero(roiRect.Height)
                    ? new Rectangle(0, 0, m_imageWidth, m_imageHeight)
                    : Convert_Screen_To_Image_Rectangle();
                Utilities.GenerateHistogram(m_rawimagedata, (uint)m_imageWidth, (uint)m_colorChannelCount,
                                            (uint)m_relevantBitsPerChannel,
                                            m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB,
                                            roiRectInt, out var outHistogram);

                // After this loop channel 0 holds the per-bin sum over all channels, so the
                // percentiles below treat the colour image as one pool of samples.
                for (var a = 0; a < outHistogram[0].Length; a++)
                {
                    for (var c = 1; c < outHistogram.Length; c++)
                    {
                        outHistogram[0][a] +=
                            outHistogram[c][
                                a]; // collapse all other channels into channel 0 (they are all the same anyway).
                    }
                }

                // Running total: each entry is the number of samples at or below that bin, and the
                // last entry is the total count.
                var outHistogramSum = new double[outHistogram[0].Length];
                outHistogramSum[0] = outHistogram[0][0];

                for (var a = 1; a < outHistogramSum.Length; a++)
                {
                    outHistogramSum[a] = outHistogramSum[a - 1] + outHistogram[0][a];
                }

                // Dividing by the last entry turns the running total into a fraction from 0 to 1
                // that the 1 and 99 percent tests below compare against.
                for (var a = 0; a < outHistogramSum.Length; a++)
                {
                    outHistogramSum[a] = outHistogramSum[a] / outHistogramSum[outHistogramSum.Length - 1];
                }

                // Scans upward, so the lowest bin holding at least 1 percent of the samples
                // becomes the minimum; the bin index is a raw value.
                for (var a = 0; a < outHistogramSum.Length; a++)
                {
                    if (outHistogramSum[a] >= 0.01)
                    {
                        displayMinimumIntensity = a;
                        break;
                    }
                }

                // Scans downward, so the highest bin whose running fraction is still at or below
                // 99 percent becomes the maximum, cutting off the brightest 1 percent.
                for (var a = outHistogramSum.Length - 1; a >= 0; a--)
                {
                    if (outHistogramSum[a] <= 0.99)
                    {
                        displayMaximumIntensity = a;
                        break;
                    }
                }
            }
            else
            {
                // The monochrome branch does the same from channel 0 alone, without the channel
                // merge.
                var roiRectInt = Utilities.IsAlmostZero(roiRect.Width) || Utilities.IsAlmostZero(roiRect.Height)
                    ? new Rectangle(0, 0, m_imageWidth, m_imageHeight)
                    : Convert_Screen_To_Image_Rectangle();
                Utilities.GenerateHistogram(m_rawimagedata, (uint)m_imageWidth, (uint)m_colorChannelCount,
                                            (uint)m_relevantBitsPerChannel,
                                            m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB,
                                            roiRectInt, out var outHistogram);

                int[] uintMeasuredHistogram = outHistogram[0];

                var uintMeasuredMultiChannelHistogramSum = new double[uintMeasuredHistogram.Length];
                uintMeasuredMultiChannelHistogramSum[0] = uintMeasuredHistogram[0];

                for (var a = 1; a < uintMeasuredMultiChannelHistogramSum.Length; a++)
                {
                    uintMeasuredMultiChannelHistogramSum[a] =
                        uintMeasuredMultiChannelHistogramSum[a - 1] + uintMeasuredHistogram[a];
                }

                for (var a = 0; a < uintMeasuredMultiChannelHistogramSum.Length; a++)
                {
                    uintMeasuredMultiChannelHistogramSum[a] = uintMeasuredMultiChannelHistogramSum[a] /
                                                              uintMeasuredMultiChannelHistogramSum[
                                                                  uintMeasuredMultiChannelHistogramSum.Length - 1];
                }

                for (var a = 0; a < uintMeasuredMultiChannelHistogramSum.Length; a++)
                {
                    if (uintMeasuredMultiChannelHistogramSum[a] >= 0.01)
                    {
                        displayMinimumIntensity = a;
                        break;
                    }
                }

                for (var a = uintMeasuredMultiChannelHistogramSum.Length - 1; a >= 0; a--)
                {
                    if (uintMeasuredMultiChannelHistogramSum[a] <= 0.99)
                    {
                        displayMaximumIntensity = a;
                        break;
                    }
                }
            }

            // The dialog is told the new range before the image is redrawn with it.
            AutoScaleIntensityCompleteEvent?.Invoke(displayMinimumIntensity, displayMaximumIntensity);
            ChangePseudoColoring(pseudocolorMethod);
        }

        private void DisplaySettings_AutoscaleResetRangeRequested(DisplaySettings sender) =>
            ResetAutoscaleRange();

        /// <summary>
        /// Rebuilds displayBitmap from the current raw buffers: the local helpers first make sure
        /// the lookup table matches the display range and coloring method, then push every sample
        /// through that table into a new bitmap, and finally invalidate pbDisplay. Called after
        /// page loads, range changes and coloring changes.
        /// </summary>
        private void ChangePseudoColoring(PseudocolorMethod pseudocolorMethodParam)
        {
            // Regenerates LUT if the display scaling changes...
            void IfNecessaryGenerateLUT()
            {
                // Checks parameters passed in, and does whatever is needed to make sure the LUTs are necessary and
                // update them.
                // This gets called in three situations:
                //     1) The buttons for pseudocolors in the display adjustments have changed the status of m_psuedoColorMethod
                //     2) The user has changed the displayable range of intensities via manual entry or the display
                //        adjustment curve
                //     3) A new page of image data has been loaded
                // 
                // Whether or not it generates changes to the LUTs varies by the situation and by the current and original values.
                if (!Utilities.IsAlmostEqualTo(m_oldDispMin, displayMinimumIntensity) ||
                    !Utilities.IsAlmostEqualTo(m_oldDispMax, displayMaximumIntensity) ||
                    m_oldPsuedoColorMethod != pseudocolorMethodParam)
                {
                    // Only the table that will be used is rebuilt; the other keeps its old
                    // contents until its mode is selected and the range or method next differs.
                    if (!pseudocolorMethodParam.isUsingPseudocolor)
                    {
                        m_intensityLUT = BitmapUtilities.GenerateIntensityLUT((uint)displayMinimumIntensity,
                                                                              (uint)displayMaximumIntensity,
                                                                              (uint)m_relevantBitsPerChannel);
                        //pseudocolor is not being used, intensity LUT gets updated, pseudocolor list is not.
                    }
                    else
                    {
                        // The pseudocolor table maps each raw value between the minimum and
                        // maximum to a colour from the chosen palette for the current bit depth.
                        m_psedoColorLUT = BitmapUtilities.GeneratePseudoColor8BitLUT(pseudocolorMethodParam.lut,
                            (uint)displayMinimumIntensity,
                            (uint)displayMaximumIntensity,
                            (uint)m_relevantBitsPerChannel);
                    }

                    // Recording what the table was built for lets later calls skip the rebuild
                    // while nothing has changed; the fields are copied so later edits to the
                    // caller's object are still seen as changes.
                    m_oldPsuedoColorMethod.lutName = pseudocolorMethodParam.lutName;
                    m_oldPsuedoColorMethod.isUsingPseudocolor = pseudocolorMethodParam.isUsingPseudocolor;
                    m_oldPsuedoColorMethod.lut = pseudocolorMethodParam.lut;
                    m_oldDispMin = displayMinimumIntensity;
                    m_oldDispMax = displayMaximumIntensity;
                }
            }


            // Buffer.BlockCopy copies the [row, column] array in memory order, so the result is
            // row by row; for a 640×480 page that is 307,200 samples.
            ushort[] FlattenRawData()
            {
                var rawdata_1DPtr = new ushort[m_imageWidth * m_imageHeight];
                Buffer.BlockCopy(rawData, 0, rawdata_1DPtr, 0, rawData.Length * sizeof(ushort));
                return rawdata_1DPtr;
            }

            // Helper functions that prepare the image data for bitmap generation.
            ushort[] DataConvertedRGBToBGR()
            {
                // Reverses each triplet, for example [10, 20, 30] becomes [30, 20, 10], to match
                // the blue-green-red byte order of the bitmap formats used here.
                var intArray = new ushort[rawColorData.Length];
                // Swizzle the RGB data
                for (var a = 0; a < intArray.Length; a += 3)
                {
                    intArray[a] = rawColorData[a + 2];
                    intArray[a + 1] = rawColorData[a + 1];
                    intArray[a + 2] = rawColorData[a];
                }

                return intArray;
            }

            ushort[] DataConvertedARGBToBGRA4Channel()
            {
                // Four-channel samples keep the second and fourth value in place and swap the
                // first and third, the same order change as for three channels.
                var intArray = new ushort[rawColorData.Length];
                // Swizzle the ARGB data into BGRA ordering
                for (var a = 0; a < intArray.Length; a += 4)
                {
                    intArray[a] = rawColorData[a + 2];
                    intArray[a + 1] = rawColorData[a + 1];
                    intArray[a + 2] = rawColorData[a];
                    intArray[a + 3] = rawColorData[a + 3];
                }

                return intArray;
            }

            // Four cases: colour or monochrome, each with plain intensity or pseudocolor; colour
            // intensity output is 32-bit with four channels and 24-bit otherwise, while
            // pseudocolor output is the bitmap the helper returns.
            void UseLUTToGenerateDisplayBitmap()
            {
                if (isColor)
                {
                    if (!pseudocolorMethodParam.isUsingPseudocolor)
                    {
                        if (m_colorChannelCount == 4)
                        {
                            // A fresh bitmap each time gives displayBitmap the current page's size
                            // even when consecutive pages differ.
                            displayBitmap =
                                new Bitmap(m_imageWidth, m_imageHeight, PixelFormat.Format32bppArgb);
                            BitmapUtilities.GetBitmapUsingIntensityLUT(DataConvertedARGBToBGRA4Channel(),
                                                                       m_imageHeight, m_imageWidth,
                                                                       (int)m_colorChannelCount, m_intensityLUT,
                                                                       displayBitmap);
                        }
                        else
                        {
                            displayBitmap = new Bitmap(m_imageWidth, m_imageHeight, PixelFormat.Format24bppRgb);
                            BitmapUtilities.GetBitmapUsingIntensityLUT(DataConvertedRGBToBGR(), m_imageHeight,
                                                                       m_imageWidth, (int)m_colorChannelCount,
                                                                       m_intensityLUT, displayBitmap);
                        }
                    }
                    else
                    {
                        displayBitmap = BitmapUtilities.GetBitmapUsingPseudoColorLUT(DataConvertedRGBToBGR(),
                            m_imageHeight, m_imageWidth,
                            (int)m_colorChannelCount, m_psedoColorLUT);
                    }
                }
                else
                {
                    if (!pseudocolorMethodParam.isUsingPseudocolor)
                    {
                        // Monochrome data is flattened first because the bitmap helpers take
                        // one-dimensional buffers.
                        displayBitmap = new Bitmap(m_imageWidth, m_imageHeight, PixelFormat.Format24bppRgb);
                        BitmapUtilities.GetBitmapUsingIntensityLUT(FlattenRawData(), m_imageHeight, m_imageWidth,
                                                                   (int)m_colorChannelCount, m_intensityLUT,
                                                                   displayBitmap);
                    }
                    else
                    {
                        displayBitmap = BitmapUtilities.GetBitmapUsingPseudoColorLUT(FlattenRawData(), m_imageHeight,
                            m_imageWidth,
                            (int)m_colorChannelCount, m_psedoColorLUT);
                    }
                }
            }


            // The table must be current before the bitmap is built from it; swapping these two
            // calls would draw the page with the previous range.
            IfNecessaryGenerateLUT();
            UseLUTToGenerateDisplayBitmap();

            pbDisplay.Invalidate();
        }

        private void DisplaySettings_HandleRequestChangePseudoColoring(DisplaySettings sender,
            PseudocolorMethod pseudocolorMethodParam)
        {
            // Used when the display-settings dialog changes the coloring method; passing the
            // requested method makes IfNecessaryGenerateLUT see a change and rebuild.
            ChangePseudoColoring(pseudocolorMethodParam);
        }

        private void DisplaySettings_ContinuousAutoscaleRequested(DisplaySettings sender, bool isAutoScalingOn,
            int autoScalingFrameInterval)
        {
            // Any change of this setting restarts the page count, so the first autoscale comes a
            // full interval after switching it on.
            m_autoContrastFrameNumber = 0;

            if (isAutoScalingOn)
            {
                m_autoContrastFrameInterval = autoScalingFrameInterval;
                m_autoContrastRequested = true;
            }
            else
            {
                m_autoContrastRequested = false;
            }
        }

        //===========================================================================================
        public event ImageBitDepthChangedHandler ImageBitDepthChangedEvent;


        //===========================================================================================
        /// <summary>
        ///     Initializes the display dialog.
        /// </summary>
        private void InitializeDisplayDialog()
        {
            // The dialog is built with the current colour mode, the shared pseudocolorMethod
            // object and the bit depth, so it has to be created after the first page is loaded.
            m_displaySettings = new DisplaySettings(
                this,
                !isColor,
                true,
                false,
                MessageReporter,
                pseudocolorMethod, false, m_relevantBitsPerChannel);

            // The dialog keeps its place next to the main window each time it loads, via
            // PositionForm.
            m_displaySettings.Load += (sender, args) =>
            {
                PositionForm(m_displaySettings);
            };
            // Four dialog events call back into this form: autoscale reset, manual range, coloring
            // method and continuous autoscale settings.
            m_displaySettings.AutoscaleResetRangeRequested += DisplaySettings_AutoscaleResetRangeRequested;
            m_displaySettings.IntensityRangeChanged += DisplaySettings_IntensityRangeChanged;
            m_displaySettings.RequestChangePseudocoloringEvent +=
                DisplaySettings_HandleRequestChangePseudoColoring;
            m_displaySettings.ContinuousAutoscaleRequested += DisplaySettings_ContinuousAutoscaleRequested;

            // Two events go the other way, so the dialog learns about bit-depth changes and
            // autoscale results from this form.
            ImageBitDepthChangedEvent += m_displaySettings.HandleImageBitDepthChanged;
            AutoScaleIntensityCompleteEvent += m_displaySettings
                                               .HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring;
            // Passes the polarization scale and colour mode so the dialog can label and limit its
            // range controls.
            m_displaySettings.SetData(polarMinScaleValue, polarMaxScaleValue, !isColor, polarizationTransformType);
        }

        //===========================================================================================
        /// <summary>
        ///     Uninitializes the display dialog.
        /// </summary>
        private void UninitializeDisplayDialog()
        {
            // Mirrors InitializeDisplayDialog, removing the same six subscriptions before the
            // dialog is closed and disposed.
            m_displaySettings.AutoscaleResetRangeRequested -= DisplaySettings_AutoscaleResetRangeRequested;
            m_displaySettings.IntensityRangeChanged -= DisplaySettings_IntensityRangeChanged;
            m_displaySettings.RequestChangePseudocoloringEvent -=
                DisplaySettings_HandleRequestChangePseudoColoring;
            m_displaySettings.ContinuousAutoscaleRequested -= DisplaySettings_ContinuousAutoscaleRequested;
            ImageBitDepthChangedEvent -= m_displaySettings.HandleImageBitDepthChanged;
            AutoScaleIntensityCompleteEvent -=
                m_displaySettings.HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring;
            m_displaySettings.SetData(polarMinScaleValue, polarMaxScaleValue, !isColor, polarizationTransformType);
        }

        //===========================================================================================
        /// <summary>
        ///     Initializes the histogram dialog.
        /// </summary>
        private void InitializeHistogramDialog()
        {
            // The histogram dialog is created hidden and owned by this form; its data is filled in
            // when it loads and again on page changes and ROI changes while it is visible.
            thorCamHistogram = new ThorCamHistogram(true, MessageReporter);
            thorCamHistogram.Owner = this;
            thorCamHistogram.TopLevel = true;
            thorCamHistogram.BackColor = BackColor;

            thorCamHistogram.Load += (o, args) =>
                                     {
                                         // Only when a page has been loaded does the dialog get
                                         // its data, computed for the ROI if one with size is set.
                                         if (m_rawimagedata != null)
                                         {
                                             thorCamHistogram.Visible = true;

                                             // Use the whole image unless a region of interest with a width and height is set.
                                             var roiRectInt =
                                                 Utilities.IsAlmostZero(roiRect.Width) ||
                                                 Utilities.IsAlmostZero(roiRect.Height)
                                                     ? new Rectangle(0, 0, m_imageWidth, m_imageHeight)
                                                     : Convert_Screen_To_Image_Rectangle();
                                             Utilities.GenerateHistogram(m_rawimagedata, (uint)m_imageWidth,
                                                                         (uint)m_colorChannelCount,
                                                                         (uint)m_relevantBitsPerChannel,
                                                                         m_colorChannelCount == 1
                                                                             ? ImageDataFormat.MONO
                                                                             : ImageDataFormat.RGB,
                                                                         roiRectInt,
                                                                         out var uintMeasuredMultiChannelHistogram);

                                             // Update dependent properties
                                             thorCamHistogram.SetImageData(m_rawimagedata,
                                                 (uint)m_colorChannelCount,
                                                 (uint)m_relevantBitsPerChannel,
                                                 m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB,
                                                 polarMinScaleValue, polarMaxScaleValue,
                                                 dataUnitSymbol,
                                                 dataUnitLabel,
                                                 uintMeasuredMultiChannelHistogram);
                                         }

                                         PositionForm(thorCamHistogram);
                                     };
        }


        //===========================================================================================
        /// <summary>
        ///     Loads the tiff file.
        /// </summary>
        private void LoadTiffFile(short directoryIndex)
        {
            // Opens the file anew on every call, selects the requested page, reads acquisition
            // tags, polarization and time stamp into fields, derives the readout scale, loads the
            // pixel data into the buffers matching the colour mode, rebuilds the display bitmap,
            // updates any open histogram and pixel peek, broadcasts the data to plugins, then
            // closes the file. Throws when the file cannot be opened.
            var tiffLoader = TiffLoaderFactory.CreateTiffLoader();
            if (!tiffLoader.Open(PathAndFileName))
            {
                tiffLoader.Close();
                throw new InvalidOperationException(
                    $"LoadTiffFile error: CreateTiffLoader failed for file '{PathAndFileName}'."
                );
            }

            // The page count is read on each load; the constructor and UpdatePage rely on it for
            // paging limits.
            tiffDirectoryCount = tiffLoader.NumDirectories();
            // An index outside 0..count−1, or a page the loader cannot select, falls back to 0;
            // for example index 5 in a three-page file records page 0.
            currentTiffDirectory =
                (directoryIndex > -1 && directoryIndex < tiffDirectoryCount) && tiffLoader.SetDirectory(directoryIndex)
                    ? directoryIndex
                    : 0;

            // Acquision parameters.  New files will include all this information -- the if loader is just for files saved from
            // BeamGage Standard and Pro versions which will not have the custom tiff tags.
            int relevantBitsPerChannel;
            // Files carrying the binning tag are treated as having the full set of acquisition
            // tags; others take only a bit depth, from the tag if present or else from the stored
            // bits per sample.
            if (tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_X) != null)
            {
                // Each tag is read as an array and its first element kept; the taps count is
                // stored as its base-2 logarithm, so 4 taps become index 2, and the save path
                // writes 2^2 = 4 back.
                imageWritingCameraInfo = new ImageWritingCameraParameters
                {
                    BinX = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_X)[0],
                    BinY = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_Y)[0],
                    BitDepth = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIT_DEPTH)[0],
                    ExposureTime_us =
                        tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_EXPOSURE_TIME_IN_US)[0],
                    TapsIndex = (int)Math.Log(
                        tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TAPS)[0], 2),
                    PixelClock_Hz = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_PIXEL_CLOCK)[0],
                    ROIOriginX = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_ORIGIN_X)[0],
                    ROIOriginY = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_ORIGIN_Y)[0],
                    ROIPixelsX = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_PIXELS_X)[0],
                    ROIPixelsY = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_PIXELS_Y)[0],
                    FrameNumber = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_FRAME_NUMBER)[0],
                    ImageVersion = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_VERSION)[0],
                };
                // The bit depth used for scaling comes from the acquisition tag, which can be
                // smaller than the storage size, such as 12 significant bits in 16-bit samples.
                relevantBitsPerChannel =
                    tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIT_DEPTH)[0];
                frameNumber = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_FRAME_NUMBER)[0];
                try
                {
                    // A missing tag means not polarized; a value that does not parse as a
                    // transform type lands in the catch and also means not polarized.
                    string[] polarizationString =
                        tiffLoader.GetTagValueString(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_POLARIZATION_DATA);

                    if (polarizationString == null)
                    {
                        isPolarized = false;
                    }
                    else
                    {
                        string toParse = polarizationString[0];

                        polarizationTransformType =
                            (PolarizationTransformType)Enum.Parse(typeof(PolarizationTransformType), toParse);
                        // Pages marked "Unprocessed" keep the transform type but are shown with
                        // plain intensity units.
                        isPolarized = !toParse.Equals("Unprocessed");
                    }
                }
                catch
                {
                    isPolarized = false;
                }

                try
                {
                    // The relative time stamp is stored as two 32-bit tags; the combined value is
                    // formed only when both are present.
                    long[] timeStampRelative_ns_HighBits_l =
                        tiffLoader.GetTagValueLong(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TIMESTAMP_RELATIVE_NS_HIGHBITS);
                    if (timeStampRelative_ns_HighBits_l == null)
                    {
                        timeStampRelative_ns_HighBitsOrNull = null;
                    }
                    else
                    {
                        timeStampRelative_ns_HighBitsOrNull = (uint)timeStampRelative_ns_HighBits_l[0];
                        long[] timeStampRelative_ns_LowBits_l =
                            tiffLoader.GetTagValueLong(
                                TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TIMESTAMP_RELATIVE_NS_LOWBITS);
                        if (timeStampRelative_ns_LowBits_l == null)
                        {
                            timeStampRelative_ns_LowBitsOrNull = null;
                        }
                        else
                        {
                            timeStampRelative_ns_LowBitsOrNull = (uint)timeStampRelative_ns_LowBits_l[0];
                            // The halves combine as high × 2^32 + low; for example high 1 and low
                            // 5 give 4,294,967,301 ns.
                            timeStampRelative_ns_OrNull =
                                (((ulong)timeStampRelative_ns_HighBitsOrNull) << 32) |
                                timeStampRelative_ns_LowBitsOrNull;
                        }
                    }
                }
                catch
                {
                    // A read failure clears both halves, so a TIFF save then omits the time-stamp
                    // tags.
                    timeStampRelative_ns_HighBitsOrNull = null;
                    timeStampRelative_ns_LowBitsOrNull = null;
                }
            }
            else
            {
                // Files without the custom tags get default acquisition parameters with only the
                // bit depth filled in.
                imageWritingCameraInfo = new ImageWritingCameraParameters();
                int[] bitDepthArray = tiffLoader.GetTagValueInt(TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIT_DEPTH);
                relevantBitsPerChannel = bitDepthArray != null ? bitDepthArray[0] : tiffLoader.BitsPerChannel();
                imageWritingCameraInfo.BitDepth = relevantBitsPerChannel;
            }

            // Only when the bit depth has changed do we update a variety of tightly-coupled variables.
            if (m_relevantBitsPerChannel != relevantBitsPerChannel)
            {
                // Work tied to the bit depth happens only when it changes, so paging through pages
                // of one depth keeps the user's display range.
                m_relevantBitsPerChannel = relevantBitsPerChannel;

                // Load scalar values that are used throughout the code...
                displayMaximumIntensity = Math.Pow(2, m_relevantBitsPerChannel) - 1;

                // For 12 bits the maximum becomes 2^12 − 1 = 4095; listeners such as the
                // display-settings dialog hear the new depth through the event.
                ImageBitDepthChangedEvent?.Invoke((uint)m_relevantBitsPerChannel);
            }

            // Load data and update the image
            m_imageWidth = (int)tiffLoader.ImageWidth();
            // The size is read for every page, so later buffers and bitmaps follow it.
            m_imageHeight = (int)tiffLoader.ImageHeight();

            // More than one channel selects the colour path for display, readouts, profiles and
            // saving.
            isColor = tiffLoader.NumColorChannels() > 1;
            totalBitsPerChannel = tiffLoader.BitsPerChannel();

            // Largest value that the bit depth can hold.
            ushort uiAdcLimit_MinMaxValue = (ushort)((1 << relevantBitsPerChannel) - 1);

            // Chooses units, label and scale for readouts; for example a 12-bit unpolarized page
            // gets 0 to 4095 with no unit symbol.
            if (isPolarized)
            {
                // Each transform sets the symbol, label and range used by the readouts; the DoLP
                // and intensity transforms read out as 0 to 100 percent.
                switch (polarizationTransformType)
                {
                    case PolarizationTransformType.AOLP:
                        // We're using the unsigned value here, because we want 90 and -90 to output the same transformed
                        // value. However, in the image data and frame inspector, we don't want to lose that sign until
                        // we get a transform of full Stokes Angle with the capability to represent the signs properly.
                        dataUnitSymbol = "°";
                        dataUnitLabel = "Angle";
                        polarMaxScaleValue = 180;
                        polarMinScaleValue = -90;
                        break;
                    case PolarizationTransformType.DoLP:
                        dataUnitSymbol = "%";
                        dataUnitLabel = "DoLP";
                        polarMaxScaleValue = 100;
                        polarMinScaleValue = 0;
                        break;
                    case PolarizationTransformType.Intensity:
                        dataUnitSymbol = "%";
                        dataUnitLabel = "Intensity";
                        polarMaxScaleValue = 100;
                        polarMinScaleValue = 0;
                        break;
                    // This transform reads out in raw counts, 0 up to the largest value of the bit
                    // depth, with no unit symbol.
                    case PolarizationTransformType.DoLP_SquaredUpScaled:
                        dataUnitSymbol = string.Empty;
                        dataUnitLabel = "Intensity";
                        polarMinScaleValue = 0;
                        polarMaxScaleValue = uiAdcLimit_MinMaxValue;
                        break;
                }
            }
            else
            {
                // Unpolarized data reads out in raw counts: the scale maximum equals the largest
                // value, so the readout formula returns the raw value.
                dataUnitLabel = "Intensity";
                dataUnitSymbol = string.Empty;
                polarMaxScaleValue = uiAdcLimit_MinMaxValue;
                polarMinScaleValue = 0;
            }

            // Loaded for every page in both colour modes, because the histogram and autoscale code
            // read this buffer.
            m_rawimagedata = tiffLoader.LoadMultiChannelImage();

            // An open histogram is refreshed here so it follows the page on screen.
            if (thorCamHistogram != null && thorCamHistogram.Visible)
            {
                var roiRectInt = Utilities.IsAlmostZero(roiRect.Width) || Utilities.IsAlmostZero(roiRect.Height)
                    ? new Rectangle(0, 0, m_imageWidth, m_imageHeight) //if we failed to capture an ROI. That's still success.
                    : Convert_Screen_To_Image_Rectangle(); // we successfully captured an ROI.
                Utilities.GenerateHistogram(m_rawimagedata, (uint)m_imageWidth, (uint)m_colorChannelCount,
                                            (uint)m_relevantBitsPerChannel,
                                            m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB,
                                            roiRectInt, out var uintMeasuredHistogram);

                // Update dependent properties
                thorCamHistogram.SetImageData(m_rawimagedata, (uint)m_colorChannelCount,
                                              (uint)m_relevantBitsPerChannel,
                                              m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB,
                                              polarMinScaleValue, polarMaxScaleValue, dataUnitSymbol,
                                              dataUnitLabel,
                                              uintMeasuredHistogram);
            }

            // Colour pages share the loaded buffer directly as rawColorData and clear rawData; the
            // bitmap is rebuilt and plugins and pixel peek get the new data.
            if (isColor)
            {
                rawData = null;
                rawColorData = m_rawimagedata;
                m_colorChannelCount = tiffLoader.NumColorChannels();
                ChangePseudoColoring(pseudocolorMethod);
                // PluginEvents carries the new page to plugins along with its size, channel count
                // and bit depth.
                PluginEvents.Host_UpdateData(this,
                    new ThorCamInterfaces.ImageData(rawColorData, m_imageWidth, m_imageHeight, m_colorChannelCount,
                        m_relevantBitsPerChannel));
                if (peek != null)
                {
                    peek.SetData(rawColorData, m_imageWidth, m_imageHeight,
                        LineProfileWindow.DataStructure.RGB_48Bit, polarMinScaleValue, polarMaxScaleValue,
                        m_relevantBitsPerChannel, dataUnitSymbol);
                }
                else
                {
                    // The pixel peek dialog is created on the first load with the format matching
                    // the first page's colour mode; later pages only call SetData.
                    peek = new PixelPeekDialog(wndColor, LineProfileWindow.DataStructure.RGB_48Bit, MessageReporter);
                    peek.Load += (sender, args) =>
                    {
                        PositionForm(peek);
                    };
                    peek.Owner = this;
                    peek.SetData(rawColorData, m_imageWidth, m_imageHeight,
                        LineProfileWindow.DataStructure.RGB_48Bit, polarMinScaleValue, polarMaxScaleValue,
                        m_relevantBitsPerChannel, dataUnitSymbol);
                }
            }
            else
            {
                // Monochrome pages are loaded a second time as a [row, column] array for display,
                // profiles and readouts.
                rawData = tiffLoader.LoadSingleChannelImage();
                rawColorData = null;
                m_colorChannelCount = 1;
                ChangePseudoColoring(pseudocolorMethod);
                PluginEvents.Host_UpdateData(this,
                    new ThorCamInterfaces.ImageData(rawData, m_relevantBitsPerChannel,
                        new Rectangle(0, 0, m_imageWidth, m_imageHeight)));
                if (peek != null)
                {
                    peek.SetData(rawData, m_imageWidth, m_imageHeight, polarMinScaleValue, polarMaxScaleValue,
                        m_relevantBitsPerChannel, dataUnitSymbol);
                }
                else
                {
                    peek = new PixelPeekDialog(wndColor, LineProfileWindow.DataStructure.GRAY_8bit, MessageReporter);
                    peek.Load += (sender, args) =>
                    {
                        PositionForm(peek);
                    };
                    peek.Owner = this;
                    peek.SetData(rawData, m_imageWidth, m_imageHeight, polarMinScaleValue, polarMaxScaleValue,
                        m_relevantBitsPerChannel, dataUnitSymbol);
                }
            }

            // The loader is released at the end of every call; the next page reopens the file.
            tiffLoader.Close();
        }

        /// <summary>
        /// Runs once: in both branches the handler is removed, the timer stopped, disposed and
        /// cleared, and the bit depth is raised again only if someone listens.
        /// </summary>
        private void m_postFormConstructionTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // If no one has signed on to the event, don't deal with it, just reset it.
                if (ImageBitDepthChangedEvent != null)
                {
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;
                    ImageBitDepthChangedEvent((uint)m_relevantBitsPerChannel);
                }
                else
                {
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;
                }
            }
            catch (Exception err)
            {
                MessageReporter.ReportMessage(err.Message, err.ToString(), MessageTypeHint.MTH_ERROR);
            }
        }

        /// <summary>
        /// Clearing the field makes the next info-button click build a new dialog instead of using
        /// the closed one.
        /// </summary>
        private void m_tiffInfoDialog_FormClosed(object sender, EventArgs e)
        {
            m_tiffInfoDialog = null;
        }

        private void pbDisplay_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws the page in two stages: the image, plugin overlay, annotations and click-counter
        /// marks go into bufferBitmap at image resolution, which is then scaled into fullRect with
        /// nearest-neighbour sampling; ROI, profile lines and reticle are drawn afterwards in
        /// screen coordinates, so they keep a one-pixel width at every zoom.
        /// </summary>
        private void pbDisplay_Paint(object sender, PaintEventArgs e)
        {
            // Draws one reticle circle about the given center.
            void drawReticleCircle(Graphics graphics, Pen RetPen, PointF Center, float Radius) =>
                graphics.DrawEllipse(RetPen, Center.X - Radius, Center.Y - Radius, 2f * Radius, 2f * Radius);

            if (displayBitmap != null)
            {
                // fullRect is recomputed from viewRect before use so a resize or zoom since the
                // last paint is applied.
                Update_Rects();
                // When fullRect still sits at (-1, -1) after the update, the view is refit so the
                // whole image shows, using the larger of the width and height ratios.
                if (Utilities.IsAlmostEqualTo(fullRect.X, -1) && Utilities.IsAlmostEqualTo(fullRect.Y, -1))
                {
                    var xRatio = (float)displayBitmap.Width / pbDisplay.Width;
                    var yRatio = (float)displayBitmap.Height / pbDisplay.Height;
                    var maxRatio = Math.Max(xRatio, yRatio);
                    viewRect = new RectangleF(0, 0, maxRatio, maxRatio);
                    Update_Rects();
                }

                // Draw the image & annotations
                if (bufferBitmap.Size != displayBitmap.Size)
                {
                    // The scratch bitmap follows the displayed bitmap's size and pixel format, so
                    // pages of other sizes get a new buffer.
                    bufferBitmap = new Bitmap(displayBitmap.Width, displayBitmap.Height, displayBitmap.PixelFormat);
                }

                // Annotations and click marks are in image pixels, so they are drawn before
                // scaling and scale with the image.
                using (var grDraw = Graphics.FromImage(bufferBitmap))
                {
                    grDraw.DrawImage(displayBitmap, 0, 0);

                    if (pluginOverlayBMP != null)
                    {
                        grDraw.DrawImage(pluginOverlayBMP, 0, 0, bufferBitmap.Width, bufferBitmap.Height);
                    }

                    foreach (var annotation in annotations)
                    {
                        annotation.DrawIt(grDraw);
                    }

                    // Marks are drawn only while the click counter is active; each is a 15-pixel
                    // red disc centred on the clicked pixel.
                    if (clickCounter.IsActive)
                    {
                        foreach (var pt in clickPts)
                        {
                            grDraw.FillEllipse(
                                Brushes.Red,
                                new Rectangle(pt.X - 7, pt.Y - 7, 15, 15)
                            );
                        }
                    }
                }

                var gr = e.Graphics;
                // Nearest-neighbour sampling keeps each image pixel a hard-edged block when zoomed
                // in instead of blurring it.
                gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                gr.DrawImage(bufferBitmap, fullRect);

                // Draw the ROI
                if ((int)Math.Round(roiRect.X) != fullRect.X || (int)Math.Round(roiRect.Y) != fullRect.Y ||
                    (int)Math.Round(roiRect.Width) != fullRect.Width ||
                    (int)Math.Round(roiRect.Height) != fullRect.Height)
                {
                    // The ROI rectangle is drawn only when, after rounding, it differs from
                    // fullRect; MouseDown sets roiRect to fullRect to remove it.
                    gr.DrawRectangle(Pens.Yellow,
                        roiRect.X,
                        roiRect.Y,
                        roiRect.Width,
                        roiRect.Height);
                }

                // Horizontal profile
                if (showHorizLine)
                {
                    // A profile line is drawn only while its window is open, at lineProfilePt
                    // across the full width of the image.
                    if (m_horizLineWindow?.Visible ?? false)
                    {
                        gr.DrawLine(Pens.Red, (float)fullRect.Left, lineProfilePt.Y, (float)(fullRect.Right), lineProfilePt.Y);
                    }
                }

                // Vertical Profile
                if (showVertLine)
                {
                    if (m_vertLineWindow?.Visible ?? false)
                    {
                        gr.DrawLine(Pens.Red, lineProfilePt.X, (float)fullRect.Top, lineProfilePt.X, (float)(fullRect.Bottom));
                    }
                }

                // The reticle centres on the image, not on the box, and its circles use the
                // shorter side of fullRect.
                if (tsbReticle.Checked)
                {
                    PointF rectCenter = new PointF(fullRect.X + fullRect.Width / 2, fullRect.Y + fullRect.Height / 2);
                    gr.DrawLine(Pens.Cyan, fullRect.Left, rectCenter.Y, fullRect.Right, rectCenter.Y);
                    gr.DrawLine(Pens.Cyan, rectCenter.X, fullRect.Top, rectCenter.X, fullRect.Bottom);

                    // Radii are one to four eighths of that side; for a 500×400 fullRect they are
                    // 50, 100, 150 and 200 pixels, the largest touching the image's top and
                    // bottom.
                    drawReticleCircle(gr, Pens.Cyan, rectCenter,
                        Math.Min(fullRect.Width, fullRect.Height) * 1.0F / 8);
                    drawReticleCircle(gr, Pens.Cyan, rectCenter,
                        Math.Min(fullRect.Width, fullRect.Height) * 2.0F / 8);
                    drawReticleCircle(gr, Pens.Cyan, rectCenter,
                        Math.Min(fullRect.Width, fullRect.Height) * 3.0F / 8);
                    drawReticleCircle(gr, Pens.Cyan, rectCenter,
                        Math.Min(fullRect.Width, fullRect.Height) * 4.0F / 8);
                }
            }
        }

        /// <summary>
        /// When a profile window has just been opened and has not profiled an image yet, refits the
        /// view and puts the profile point at the image centre, then refreshes both profiles.
        /// </summary>
        private void PerformProfile()
        {
            // After the fit fullRect starts at (0, 0), so half its width and height is the image
            // centre in screen coordinates.
            void SetProfileToImageMidpoint()
            {
                var xRatio = (float)displayBitmap.Width / pbDisplay.Width;
                var yRatio = (float)displayBitmap.Height / pbDisplay.Height;
                var maxRatio = Math.Max(xRatio, yRatio);
                viewRect = new RectangleF(0, 0, maxRatio, maxRatio);
                Update_Rects();

                lineProfilePt.X = (int)(fullRect.Width / 2);
                lineProfilePt.Y = (int)(fullRect.Height / 2);
            }

            // Each window is checked on its own; if both are new the fit and centring simply run
            // twice with the same result.
            if (m_vertLineWindow?.Visible ?? false)
            {
                if (!m_vertLineWindow.FirstImageProfiled)
                {
                    SetProfileToImageMidpoint();
                    showVertLine = true;
                }
            }

            if (m_horizLineWindow?.Visible ?? false)
            {
                if (!m_horizLineWindow.FirstImageProfiled)
                {
                    SetProfileToImageMidpoint();
                    showHorizLine = true;
                }
            }

            UpdateLineProfiles();
        }

        /// <summary>
        /// Places a dialog by the main window the first time it is positioned, and again only when
        /// the main window has moved since; the dialog's Tag holds the main window location from
        /// the last placement, so a dialog the user moved stays put while the main window stays
        /// still.
        /// </summary>
        private void PositionForm(Form formDialog)
        {
            formDialog.StartPosition = FormStartPosition.Manual;
            // The location set below is used only with Manual start position.
            if (formDialog.Tag != null) // .Net accepts form as an object
            {
                // The Tag is a Point set by this method; a different location means the main
                // window has moved and the dialog is placed again.
                var ptLastMainWindowLocation = (Point)formDialog.Tag;
                var ptCurrentMainWindowLocation = new Point(Location.X, Location.Y);
                if (ptLastMainWindowLocation != ptCurrentMainWindowLocation)
                {
                    // Figure out where the dialog box should show up relative to the main window.
                    formDialog.Location = GetPopupStartPosition(formDialog);
                    // Store the location of this window for comparison later to determine if we need to reset it.
                    formDialog.Tag = new Point(Location.X, Location.Y);
                }
            }
            else
            {
                // Haven't tagged it before since it wasn't moved out of the alignment state, so tag it.
                formDialog.Location = GetPopupStartPosition(formDialog);
                formDialog.Tag = new Point(Location.X, Location.Y);
            }
        }


        //===========================================================================================
        // Keeps the click counter points and the line profiles up to date.
        private void RefreshTimerOnTick(object sender, EventArgs eventArgs)
        {
            // Both profile checks call the same method, so with both windows open the profiles are
            // recomputed twice per tick.
            try
            {
                // When the click counter is not active, clear the click points we've found.
                if (!clickCounter.IsActive)
                {
                    // Clearing when the counter is off means the marks disappear as soon as the
                    // counter is switched off, and each tick then also repaints.
                    ResetClickCounterPoints(this);
                }

                if (m_horizLineWindow?.Visible ?? false)
                {
                    UpdateLineProfiles();
                }

                if (m_vertLineWindow?.Visible ?? false)
                {
                    UpdateLineProfiles();
                }
            }
            catch (Exception)
            {
                // Errors on a timer tick go to Debugging.Break instead of a message, so a failure
                // repeating every 20 ms does not flood the user.
                Debugging.Break();
            }
        }

        private void ResetClickCounterPoints(IPluginHost_v1 handle)
        {
            // The shared event reaches every subscribed host; only the host it names clears its
            // points.
            if (handle != this) return;
            clickPts.Clear();
            pbDisplay.Invalidate();
            pbDisplay.Update();
        }

        // Selects the correct pan cursor resource to use.
        private void SelectPanCursor()
        {
            if (isColor)
            {
                // Colour and monochrome images use two pan cursor resources, one embedded next to
                // this type and one in the project resources.
                panCursor = new Cursor(GetType(), "cursor_pan.cur");
            }
            else
            {
                using (var ms = new MemoryStream(Properties.Resources.cursor_pan2))
                {
                    panCursor = new Cursor(ms);
                }
            }
        }

        // Sizes a statusbar label to fit the given sample text.
        private void SetStatusbarLabelWidth(string seedString, ToolStripStatusLabel statusBarLabel)
        {
            // Measuring a sample string sizes the label for the widest expected text, so the strip
            // does not jump as digits change.
            var textWidth = TextRenderer.MeasureText(seedString, statusBarLabel.Font).Width;
            if (statusBarLabel.Width != textWidth)
            {
                statusBarLabel.Width = textWidth;
            }
        }

        /// <summary>
        /// Recomputes the position and value readouts, then shows or hides status-bar items
        /// according to the space available.
        /// </summary>
        private void statusStrip_Paint(object sender, PaintEventArgs e)
        {
            // Hides and shows elements in the statusbar to make the best use of screen space...
            UpdateXYIStatus();
            // The help text is hidden, with its spacer, as soon as its left edge falls inside any
            // label to its left, meaning the strip is too narrow.
            if (tsslSpacer3.Bounds.Contains(tsslHelpText.Bounds.Location) || 
                tsslIntensityValue1.Bounds.Contains(tsslHelpText.Bounds.Location) ||
                tsslIntensityValue2.Bounds.Contains(tsslHelpText.Bounds.Location) ||
                tsslIntensityValue3.Bounds.Contains(tsslHelpText.Bounds.Location) || 
                tsslMousePosition.Bounds.Contains(tsslHelpText.Bounds.Location) ||
                tsslSpacer2.Bounds.Contains(tsslHelpText.Bounds.Location) ||
                tsslFrameNumber.Bounds.Contains(tsslHelpText.Bounds.Location) ||
                tsslSpacer1.Bounds.Contains(tsslHelpText.Bounds.Location)
            )
            {
                tsslHelpText.Visible = false;
                tsslSpacer3.Visible = false;
            }

            // It comes back once the strip is wider than the other labels plus the help text, with
            // the first spacer counted twice as a margin.
            if (!tsslHelpText.Visible && statusStrip.Width - tsslHelpText.Width > tsslSpacer1.Width * 2 +
                tsslFrameNumber.Width + tsslMousePosition.Width + tsslIntensityValue1.Width +
                tsslIntensityValue2.Width + tsslIntensityValue3.Width)
            {
                tsslHelpText.Visible = true;
                tsslSpacer3.Visible = true;
            }

            // When the position label starts inside an item to its left, the intensity labels and
            // the middle spacer are dropped to make room.
            if (tsslSpacer2.Bounds.Contains(tsslMousePosition.Bounds.Location) || 
                tsslFrameNumber.Bounds.Contains(tsslMousePosition.Bounds.Location) ||
                tsslSpacer1.Bounds.Contains(tsslMousePosition.Bounds.Location)
                )
            {
                tsslIntensityValue1.Visible = false;
                tsslIntensityValue2.Visible = false;
                tsslIntensityValue3.Visible = false;
                tsslSpacer2.Visible = false;
            }

            // They return when the strip can hold them beside the frame label, the position label
            // and twice the first spacer.
            if (!tsslIntensityValue1.Visible && !tsslIntensityValue2.Visible && !tsslIntensityValue3.Visible
                && statusStrip.Width - (tsslIntensityValue1.Width + tsslIntensityValue2.Width +
                                        tsslIntensityValue3.Width) > tsslSpacer1.Width * 2 +
                tsslFrameNumber.Width + tsslMousePosition.Width
            )
            {
                tsslIntensityValue1.Visible = true;
                tsslIntensityValue2.Visible = true;
                tsslIntensityValue3.Visible = true;
                tsslSpacer2.Visible = true;
            }
        }

        /// <summary>
        /// Each tick of the play timer shows the next page; on the last page playback stops and the
        /// play button is unchecked.
        /// </summary>
        private void timerPlay_Tick(object sender, EventArgs e)
        {
            try
            {
                // When we are on the last page, stop playback.
                if (currentTiffDirectory < tiffDirectoryCount - 1)
                {
                    UpdatePage(currentTiffDirectory + 1);
                }
                else
                {
                    // Disabling the timer here also makes UpdateControls show the play image
                    // again.
                    timerPlay.Enabled = false;
                    tsbPlay.Checked = false;
                }

                UpdateControls();
            }
            catch (Exception err)
            {
                // A failure while playing stops playback at once so the error is not repeated
                // every tick.
                MessageReporter.ReportMessage("Error playing back multipage tiff", err.Message,
                    MessageTypeHint.MTH_ERROR);
                timerPlay.Stop();
                timerPlay.Enabled = false;
                tsbPlay.Checked = false;
            }
        }

        private void toolStrip1_MouseEnter(object sender, EventArgs e)
        {
            // Focusing the toolbar when the mouse enters it lets the first click on a button act
            // without first activating the window.
            tsMain.Focus();
        }

        private void tsbAnalysisROI_Click(object sender, EventArgs e)
        {
            // Annotation modes are cleared first, so ROI selection and annotation drawing are
            // never both active.
            Clear_Annotate_Display();
            tsbAnalysisROI.Checked = !tsbAnalysisROI.Checked;
            UpdateCursor();
        }

        private void tsbBack1Page_Click(object sender, EventArgs e)
        {
            // UpdatePage ignores indexes outside the page range, so stepping back from page 0 does
            // nothing.
            UpdatePage(currentTiffDirectory - 1);
        }

        private void tsbClickerCounter_Click(object sender, EventArgs e)
        {
            // The counter is positioned only when being switched on, so a dialog placed by the
            // user stays there while it is active.
            if (!clickCounter.IsActive)
            {
                PositionForm(clickCounter);
            }

            clickCounter.IsActive = !clickCounter.IsActive;
        }

        private void tsbDisplaySettings_Click(object sender, EventArgs e)
        {
            // Toggles the display-settings dialog, placing it next to the main window each time it
            // is shown.
            if (!m_displaySettings.Visible)
            {
                PositionForm(m_displaySettings);
                m_displaySettings.Show();
            }
            else
            {
                m_displaySettings.Hide();
            }
        }

        private void tsbFirstPage_Click(object sender, EventArgs e)
        {
            // Jumps to the first page through the same path as every page change.
            UpdatePage(0);
        }

        private void tsbForward1Page_Click(object sender, EventArgs e)
        {
            // Beyond the last page the call is ignored by UpdatePage.
            UpdatePage(currentTiffDirectory + 1);
        }

        private void tsbHistogram_Click(object sender, EventArgs e)
        {
            // Shows the histogram dialog next to the main window or hides it; its Load handler
            // fills in the data.
            if (!thorCamHistogram.Visible)
            {
                PositionForm(thorCamHistogram);
                thorCamHistogram.Show();
            }
            else
            {
                thorCamHistogram.Hide();
            }
        }

        private void tsbLastPage_Click(object sender, EventArgs e)
        {
            // Jumps to the last page; UpdatePage does the load and refresh.
            UpdatePage(tiffDirectoryCount - 1);
        }

        private void tsbLineHoriz_Click(object sender, EventArgs e)
        {
            if (!m_horizLineWindow.Visible)
            {
                PositionForm(m_horizLineWindow);
                m_horizLineWindow.Show();
                // Profiling right after showing lets a newly opened window start from the image
                // centre.
                PerformProfile();
            }
            else
            {
                m_horizLineWindow.Hide();
            }

            // Repaints so the red profile line appears or disappears with its window.
            pbDisplay.Invalidate();
        }

        private void tsbLineVert_Click(object sender, EventArgs e)
        {
            // Same toggle as the horizontal profile, for the vertical one.
            if (!m_vertLineWindow.Visible)
            {
                PositionForm(m_vertLineWindow);
                m_vertLineWindow.Show();
                PerformProfile();
            }
            else
            {
                m_vertLineWindow.Hide();
            }

            pbDisplay.Invalidate();
        }

        private void tsbMeasure_Click(object sender, EventArgs e)
        {
            // The toggled state is captured before Clear_Annotate_Display unchecks every button,
            // otherwise the button could never be switched on.
            bool checkState = !tsbDrawMeasureLine.Checked;
            Clear_Annotate_Display();
            tsbDrawMeasureLine.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.MEASURE_LINE : AnnotationMode.NONE;
        }

        private void tsbPixelPeek_Click(object sender, EventArgs e)
        {
            // Positions the pixel peek only when switching it on; the dialog was created by the
            // first LoadTiffFile.
            if (!peek.IsActive)
            {
                PositionForm(peek);
            }

            peek.IsActive = !peek.IsActive;
        }

        private void tsbPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's checked state drives the play timer, and UpdateControls swaps its
                // image between play and stop.
                tsbPlay.Checked = !tsbPlay.Checked;
                timerPlay.Enabled = tsbPlay.Checked;
            }
            catch (Exception err)
            {
                timerPlay.Stop();
                MessageReporter.ReportMessage("Error playing next frame in multi-page image: " + err.Message,
                    err.ToString(), MessageTypeHint.MTH_ERROR);
            }
            finally
            {
                UpdateControls();
            }
        }

        private void tsbReticle_Click(object sender, EventArgs e)
        {
            try
            {
                // The reticle is drawn in the paint handler while the button is checked, so a
                // repaint is all that is needed.
                tsbReticle.Checked = !tsbReticle.Checked;
                pbDisplay.Invalidate();
            }
            catch (Exception err)
            {
                MessageReporter.ReportMessage(err.Message, err.ToString(), MessageTypeHint.MTH_ERROR);
            }
        }

        /// <summary>
        /// Asks for a file name and format, refuses to overwrite the open file, and saves either
        /// the raw data as a TIFF or the display bitmap with annotations as an image file,
        /// according to the filter picked. Filters 1 to 4 are TIFF variants; 5 to 7 are JPEG, PNG
        /// and BMP.
        /// </summary>
        private void tsbSaveImage_Click(object sender, EventArgs e)
        {
            // Saves what is on screen at image resolution: the display bitmap with annotations,
            // but without plugin overlay, click marks, ROI, profile lines or reticle.
            void SaveAnnotatedImage(string filePath, ImageFormat imageFormat)
            {
                if (bufferBitmap.Size != displayBitmap.Size)
                {
                    bufferBitmap = new Bitmap(displayBitmap.Width, displayBitmap.Height,
                        displayBitmap.PixelFormat);
                }

                using (var grDraw = Graphics.FromImage(bufferBitmap))
                {
                    grDraw.DrawImage(displayBitmap, 0, 0);
                    foreach (var annotation in annotations)
                    {
                        annotation.DrawIt(grDraw);
                    }
                }

                // The format comes from the caller; the file extension is not checked here.
                bufferBitmap.Save(filePath, imageFormat);
            }

            // Writes the current page's samples as a TIFF with its acquisition metadata, either as
            // stored (16-bit choice) or mapped to 8 bits through a full-range lookup table; writer
            // errors are reported, not thrown.
            void SaveSingleImageTiff(string filePath, IMAGE_COMPRESSION_ALG tiffCompressionMethod,
                short bitDepth)
            {
                // The written depth never exceeds what the file stores: asking for 16 bits from an
                // 8-bit file writes 8, while asking for 8 from a 16-bit file writes 8.
                var imageWrite = new ImageWriteConfiguration
                {
                    ImageWritePath = filePath,
                    Width = m_imageWidth,
                    Height = m_imageHeight,
                    BitsPerChannel = bitDepth < totalBitsPerChannel ? bitDepth : totalBitsPerChannel,
                    ChannelCount = (short)(isColor ? 3 : 1),
                    Compression = tiffCompressionMethod
                };

                // Write all the acquisition metadata (valid for files saved with 11.0.0 or higher version of BeamGage).

                if (imageWritingCameraInfo != null)
                {
                    // The recorded bit depth is also capped at the requested depth, so a 12-bit
                    // page saved at 16 bits keeps 12 and saved at 8 bits records 8.
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_X,
                        imageWritingCameraInfo.BinX);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_Y,
                        imageWritingCameraInfo.BinY);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIT_DEPTH,
                        bitDepth < imageWritingCameraInfo.BitDepth
                            ? bitDepth
                            : imageWritingCameraInfo.BitDepth);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_EXPOSURE_TIME_IN_US,
                        imageWritingCameraInfo.ExposureTime_us);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_FRAME_NUMBER,
                        imageWritingCameraInfo.FrameNumber);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_VERSION,
                        imageWritingCameraInfo.ImageVersion);
                    // TapsIndex holds the base-2 logarithm of the taps, so it is raised back to a
                    // power of two before writing.
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TAPS,
                        (int)Math.Pow(2, imageWritingCameraInfo.TapsIndex));
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_PIXEL_CLOCK,
                        imageWritingCameraInfo.PixelClock_Hz);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_ORIGIN_X,
                        imageWritingCameraInfo.ROIOriginX);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_ORIGIN_Y,
                        imageWritingCameraInfo.ROIOriginY);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_PIXELS_X,
                        imageWritingCameraInfo.ROIPixelsX);
                    imageWrite.AddLongMeta((int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_PIXELS_Y,
                        imageWritingCameraInfo.ROIPixelsY);
                    // The transform name is written as text, the same form LoadTiffFile parses
                    // back.
                    if (isPolarized)
                    {
                        var savePolarizationString = polarizationTransformType.ToString();
                        var utf8IntValuePolarizationMethod =
                            BitConverter.ToInt32(System.Text.Encoding.ASCII.GetBytes(savePolarizationString), 0);
                        imageWrite.AddStringMeta(
                            (int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_POLARIZATION_DATA,
                            savePolarizationString);
                    }

                    // The low half is written only after the high half, matching how LoadTiffFile
                    // reads them.
                    if (timeStampRelative_ns_HighBitsOrNull != null)
                    {
                        imageWrite.AddUintMeta(
                            (int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TIMESTAMP_RELATIVE_NS_HIGHBITS,
                            (uint)timeStampRelative_ns_HighBitsOrNull);
                        if (timeStampRelative_ns_LowBitsOrNull != null)
                        {
                            imageWrite.AddUintMeta(
                                (int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TIMESTAMP_RELATIVE_NS_LOWBITS,
                                (uint)timeStampRelative_ns_LowBitsOrNull);
                        }
                    }
                }

                // 16 bits writes the buffers as they are; the colour data keeps its interleaved
                // layout and monochrome its [row, column] array.
                if (bitDepth == 16)
                {
                    if (imageWrite.ChannelCount > 1) // RGB image
                    {
                        imageWrite.RawMultiChannelData = rawColorData;
                    }
                    else // Grayscale image
                    {
                        imageWrite.RawSingleChannelData2D = rawData;
                    }
                }
                else if (bitDepth == 8)
                {
                    // The table spans the whole range of the acquisition bit depth rather than the
                    // display range, so 8-bit saves are scaled from full range; for 12-bit data
                    // 0..4095 map onto 0..255.
                    byte[] intensityLUT = imageWritingCameraInfo != null
                        ? BitmapUtilities.GenerateIntensityLUT(0, (uint)(Math.Pow(2,
                            imageWritingCameraInfo.BitDepth) - 1), (uint)imageWritingCameraInfo.BitDepth)
                        : BitmapUtilities.GenerateIntensityLUT(0,
                            (uint)(Math.Pow(2, bitDepth) - 1), (uint)bitDepth);

                    if (imageWrite.ChannelCount > 1)
                    {
                        imageWrite.RawMultiChannelData = new ushort[rawColorData.Length];
                        // Fills the output from the colour samples through the 8-bit table, into a
                        // new buffer of the same length.
                        ThorCamUtilities.CopyDataFast(intensityLUT, rawColorData, imageWrite.RawMultiChannelData);
                    }
                    else
                    {
                        // Monochrome data is flattened row by row first, because the 8-bit path
                        // sets the one-dimensional buffer.
                        var rawdata_1DPtr = new ushort[imageWrite.Height * imageWrite.Width];
                        Buffer.BlockCopy(rawData, 0, rawdata_1DPtr, 0, rawdata_1DPtr.Length * sizeof(ushort));
                        imageWrite.RawSingleChannelData1D = new ushort[rawdata_1DPtr.Length];
                        ThorCamUtilities.CopyDataFast(intensityLUT, rawdata_1DPtr, imageWrite.RawSingleChannelData1D);
                    }
                }
                else
                {
                    // Only 8 and 16 are handled; any other depth is rejected before anything is
                    // written.
                    throw new ArgumentException(
                        "Image Viewer safe function doesn't understand how to deal with this bitDepth: " +
                        bitDepth);
                }

                // A failure inside the writer is reported with the target path and does not end
                // the click handler.
                var tiffFileWriter = TiffWriterFactory.CreateTiffFileWriter();
                try
                {
                    tiffFileWriter.WriteSingleImage(imageWrite, MessageReporter);
                }
                catch (Exception err)
                {
                    MessageReporter.ReportMessage(
                        "Could not save tiff file '" + imageWrite.ImageWritePath + "' from image viewer.",
                        err.ToString(), MessageTypeHint.MTH_ERROR);
                }
            }

            //---------------------------------------------------------------------
            void SaveSingleImage(string filePath, IMAGE_COMPRESSION_ALG compressionMethod, short bitDepth,
                bool saveAnnotations)
            {
                // Picks the save path from the extension: TIFF with annotations only for
                // uncompressed 8 bits, otherwise raw TIFF; PNG, JPEG and BMP always save the
                // annotated bitmap; anything else is reported.
                var extension = Path.GetExtension(filePath);
                // Contains is used, so ".tiff" also matches here.
                if (extension.Contains(".tif"))
                {
                    // An annotated TIFF comes from the display bitmap, so only the uncompressed
                    // 8-bit choice goes this way; the LZW 8-bit choice writes raw data through the
                    // lookup table.
                    if (saveAnnotations && compressionMethod == IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE &&
                        bitDepth <= 8)
                    {
                        SaveAnnotatedImage(filePath, ImageFormat.Tiff);
                    }
                    else
                    {
                        SaveSingleImageTiff(filePath, compressionMethod, bitDepth);
                    }
                }
                else if (extension.Contains(".png"))
                {
                    SaveAnnotatedImage(filePath, ImageFormat.Png);
                }
                else if (extension.Contains(".jpg") || extension.Contains(".jpeg"))
                {
                    SaveAnnotatedImage(filePath, ImageFormat.Jpeg);
                }
                else if (extension.Contains(".bmp"))
                {
                    SaveAnnotatedImage(filePath, ImageFormat.Bmp);
                }
                else
                {
                    MessageReporter.ReportMessage("Attempted to save image in unsupported format.",
                        "Ensure the plugin or quick save configurator is aware of the image save formats that are supported.",
                        MessageTypeHint.MTH_ERROR);
                }
            }

            // Filter indexes are 1-based and follow the order of entries in this list.
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter =
                "16-bit TIFF without Annotations (*.tif)|*.tif|16-bit TIFF without Annotations using LZW compression (*.tif)|*.tif|8-bit TIFF with Annotations (*.tif)|*.tif|8-bit TIFF without Annotations using LZW compression (*.tif)|*.tif|8-bit JPEG with Annotations (*.jpg)|*.jpg|8-bit PNG with Annotations (*.png)|*.png|8-bit BMP with Annotations (*.bmp)|*.bmp";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Check for overwriting file we're actually working on...
                if (saveFileDialog.FileName == PathAndFileName)
                {
                    // An exact string match on the path blocks overwriting the open file; the
                    // message is shown and nothing is saved.
                    MessageReporter.ReportMessage("Unable to overwrite open image.  Please select a new file name.",
                        null, MessageTypeHint.MTH_ERROR);
                    return;
                }

                // Choices 1 and 2 are 16-bit TIFFs without annotations, 3 is an 8-bit TIFF with
                // annotations and 4 an 8-bit LZW TIFF without them.
                if (saveFileDialog.FilterIndex == 1)
                {
                    SaveSingleImage(saveFileDialog.FileName, IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE, 16,
                        false);
                }
                else if (saveFileDialog.FilterIndex == 2)
                {
                    SaveSingleImage(saveFileDialog.FileName, IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_LZW, 16, false);
                }
                else if (saveFileDialog.FilterIndex == 3)
                {
                    SaveSingleImage(saveFileDialog.FileName, IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE, 8, true);
                }
                else if (saveFileDialog.FilterIndex == 4)
                {
                    SaveSingleImage(saveFileDialog.FileName, IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_LZW, 8, false);
                }
                else
                {
                    // All other formats ignore compression, and currently ignore bitdepth
                    SaveSingleImage(saveFileDialog.FileName, IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE, 8, true);
                }
            }
        }

        /// <summary>
        /// The info dialog is created on first use and reused while open; closing it clears the
        /// field, so the next click creates a new one with the current page's parameters.
        /// </summary>
        private void tsbTiffInfo_Click(object sender, EventArgs e)
        {
            if (m_tiffInfoDialog == null)
            {
                m_tiffInfoDialog = new TiffInfoDialog(imageWritingCameraInfo, polarizationTransformType);
                m_tiffInfoDialog.Load += (o, args) =>
                {
                    PositionForm(m_tiffInfoDialog);
                };
                m_tiffInfoDialog.FormClosed += m_tiffInfoDialog_FormClosed;
                m_tiffInfoDialog.BackColor = wndColor;
                m_tiffInfoDialog.Owner = this;
                m_tiffInfoDialog.TopLevel = true;
            }

            // Toggles visibility instead of creating a second dialog.
            m_tiffInfoDialog.Visible = !m_tiffInfoDialog.Visible;
        }

        /// <summary>
        /// Removes the PluginEvents subscription, unhooks and disposes the display settings, closes
        /// the histogram and pixel peek, and stops the refresh timer, so nothing keeps calling into
        /// this closing form.
        /// </summary>
        private void TELDEVIATiffLoader_FormClosing(object sender, FormClosingEventArgs e)
        {
            PluginEvents.Host_ResetClickCounterPointsEvent -= ResetClickCounterPoints;
            if (m_displaySettings != null)
            {
                UninitializeDisplayDialog();
                m_displaySettings.Close();
                m_displaySettings.Dispose();
                m_displaySettings = null;
            }

            if (tiff != null)
            {
                tiff.Close();
                tiff = null;
            }

            // Closing is always allowed.
            e.Cancel = false;
            if (thorCamHistogram != null)
            {
                thorCamHistogram.Close();
                thorCamHistogram.Dispose();
                thorCamHistogram = null;
            }

            if (peek != null)
            {
                // Cause the pixel peek window to clean itself up.
                peek.IsActive = false;
                peek.Close();
                peek.Dispose();
                peek = null;
            }

            // Removing the handler before disposing keeps a pending tick from running
            // RefreshTimerOnTick against closed dialogs.
            refreshTimer.Tick -= RefreshTimerOnTick;
            refreshTimer.Dispose();
        }

        /// <summary>
        /// Key presses go to plugins through PluginEvents with this form as host.
        /// </summary>
        private void TELDEVIATiffLoader_KeyDown(object sender, KeyEventArgs e) =>
            PluginEvents.Host_KeyDown(this, e);

        /// <summary>
        /// Cursors are loaded once the form loads; a failure is reported and UpdateCursor then
        /// falls back to the stock No cursor.
        /// </summary>
        private void TELDEVIATiffLoader_Load(object sender, EventArgs e)
        {
            try
            {
                SelectPanCursor();
                annotateCursor = new Cursor(GetType(), "pen-pro.cur");
                UpdateCursor();
            }
            catch (Exception err)
            {
                MessageReporter.ReportMessage("Error starting image viewer: " + err.Message, err.ToString(),
                    MessageTypeHint.MTH_ERROR);
            }
        }

        /// <summary>
        /// Wheel events reaching the form are passed to the picture box handler, so zoom also works
        /// while another control has focus.
        /// </summary>
        private void TELDEVIATiffLoader_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                if (displayBitmap != null)
                {
                    pbDisplay_MouseWheel(sender, e);
                }
            }
            catch (Exception err)
            {
                MessageReporter.ReportMessage("Error responding to the mouse wheel: " + err.Message, err.ToString(),
                    MessageTypeHint.MTH_ERROR);
            }
        }

        //===========================================================================================
        /// <summary>
        ///     Displays the image at a 1:1 scale.
        /// </summary>
        private void tspFit1to1_Click(object sender, EventArgs e)
        {
            // At 1×1 each image pixel takes one screen pixel with the image at the top left
            // corner.
            viewRect = new RectangleF(0, 0, 1, 1);
            Update_Rects();
            pbDisplay.Invalidate();
        }

        private void tspFit1to2_Click(object sender, EventArgs e)
        {
            // Two image pixels per screen pixel: a 1000×800 image covers 500×400 on screen.
            viewRect = new RectangleF(0, 0, 2, 2);
            Update_Rects();
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Uses the larger ratio so the whole image fits: a 640×480 image in a 694×482 box gives
        /// 0.996 and a 643×482 fullRect.
        /// </summary>
        private void tspFitWindow_Click(object sender, EventArgs e)
        {
            var xRatio = (float)displayBitmap.Width / pbDisplay.Width;
            var yRatio = (float)displayBitmap.Height / pbDisplay.Height;
            var maxRatio = Math.Max(xRatio, yRatio);
            viewRect = new RectangleF(0, 0, maxRatio, maxRatio);
            Update_Rects();
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Shows the page as "Page = n/total", adds the acquisition frame number when it is not 0
        /// and the relative time stamp when both halves were read, for example "Page = 3/10  Frame
        /// = 42  Relative Time Stamp = 123 ns".
        /// </summary>
        private void Update_Frame_Number()
        {
            string frameString = "";
            if (frameNumber != 0)
            {
                frameString = "  Frame = " + frameNumber;
            }

            // The page shown is one-based while currentTiffDirectory is zero-based.
            tsslFrameNumber.Text = "Page = " + (currentTiffDirectory + 1) + "/" + tiffDirectoryCount + frameString;
            var timestampRelative_ns = timeStampRelative_ns_OrNull;
            if (timestampRelative_ns != null)
            {
                tsslFrameNumber.Text += ("  Relative Time Stamp = " + timestampRelative_ns + " ns");
            }
        }

        private void UpdateControls()
        {
            // The button shows stop while playback runs and play otherwise.
            tsbPlay.Image = timerPlay.Enabled
                ? Properties.Resources.Stop_Blue_32
                : Properties.Resources.Play_blue_32;
        }


        /// <summary>
        /// The cross wins while ROI selection is armed or being dragged; otherwise pan mode uses
        /// the pan cursor, text mode the I-beam and the other modes the pen cursor, with Cursors.No
        /// while a cursor has not been loaded.
        /// </summary>
        private void UpdateCursor()
        {
            if (tsbAnalysisROI.Checked || IsDraggingROI)
            {
                pbDisplay.Cursor = Cursors.Cross;
            }
            else
            {
                pbDisplay.Cursor = AnnotateMode == AnnotationMode.NONE
                    ? panCursor ?? Cursors.No
                    : (AnnotateMode == AnnotationMode.TEXT
                        ? Cursors.IBeam
                        : annotateCursor ?? Cursors.No);
            }
        }

        /// <summary>
        /// Copies the image row and column under lineProfilePt into the visible profile windows, in
        /// the layout matching the colour mode, then repaints so the red lines move with them.
        /// Nothing is sent when the point is off the image.
        /// </summary>
        private void UpdateLineProfiles()
        {
            // define variables outside of loop
            var uinMaxPossiblePixelValueForBitDepth = (decimal)(Math.Pow(2, m_relevantBitsPerChannel) - 1);

            // Prep profile locations
            var validPosition = Convert_Mouse_To_Image_Coord(lineProfilePt, out var imageCoordinatePosition);

            // Write the pixels and update the plots
            if (isColor)
            {
                // validPosition means lineProfilePt lies inside fullRect; the added check guards
                // the row index after rounding.
                if (validPosition && imageCoordinatePosition.Y < m_imageHeight)
                {
                    if ((m_horizLineWindow?.Visible ?? false) && showHorizLine)
                    {
                        // A colour row holds three samples per pixel, so a 640-pixel row is 1920
                        // values starting at Y × 640 × 3; row 2 starts at index 3840.
                        var pixel = new ushort[m_imageWidth * 3];
                        for (var ix = 0; ix < pixel.Length; ix++)
                        {
                            pixel[ix] = rawColorData[imageCoordinatePosition.Y * m_imageWidth * 3 + ix];
                        }

                        m_horizLineWindow.SetData(pixel, (ushort)uinMaxPossiblePixelValueForBitDepth,
                            LineProfileWindow.DataStructure.RGB_24Bit, polarMinScaleValue, polarMaxScaleValue,
                            m_relevantBitsPerChannel, dataUnitSymbol, polarizationTransformType.ToString());
                    }
                }

                if (validPosition && imageCoordinatePosition.X < m_imageWidth)
                {
                    if ((m_vertLineWindow?.Visible ?? false) && showVertLine)
                    {
                        // Each of the three samples of column X is gathered from every row,
                        // keeping the R, G, B order of each pixel.
                        var pixelV = new ushort[m_imageHeight * 3];
                        for (var ix = 0; ix < pixelV.Length; ix += 3)
                        {
                            // ix ÷ 3 is the row, so for X = 10 in a 640-wide image row 1 reads
                            // indexes 1950 to 1952.
                            pixelV[ix] = rawColorData[(ix / 3) * m_imageWidth * 3 + 3 * imageCoordinatePosition.X];
                            pixelV[ix + 1] = rawColorData[
                                (ix / 3) * m_imageWidth * 3 + 3 * imageCoordinatePosition.X + 1];
                            pixelV[ix + 2] = rawColorData[
                                (ix / 3) * m_imageWidth * 3 + 3 * imageCoordinatePosition.X + 2];
                        }

                        m_vertLineWindow.SetData(pixelV, (ushort)uinMaxPossiblePixelValueForBitDepth,
                            LineProfileWindow.DataStructure.RGB_24Bit, polarMinScaleValue, polarMaxScaleValue,
                            m_relevantBitsPerChannel, dataUnitSymbol, polarizationTransformType.ToString());
                    }
                }
            }
            else
            {
                // The monochrome branch checks the row against the array bounds before copying, so
                // a point just outside sends nothing.
                if ((m_horizLineWindow?.Visible ?? false) && showHorizLine)
                {
                    var pixel = new ushort[m_imageWidth];
                    // Rounding in Convert_Mouse_To_Image_Coord can give m_imageHeight at the
                    // bottom edge, which this check rejects.
                    if (imageCoordinatePosition.Y >= 0 && imageCoordinatePosition.Y < rawData.GetLength(0))
                    {
                        for (var ix = 0; ix < pixel.Length; ix++)
                        {
                            pixel[ix] = rawData[imageCoordinatePosition.Y, ix];
                        }

                        m_horizLineWindow.SetData(pixel, (ushort)uinMaxPossiblePixelValueForBitDepth,
                            LineProfileWindow.DataStructure.GRAY_8bit, polarMinScaleValue, polarMaxScaleValue,
                            m_relevantBitsPerChannel, dataUnitSymbol, polarizationTransformType.ToString());
                    }
                }

                if ((m_vertLineWindow?.Visible ?? false) && showVertLine)
                {
                    // Reads column X from every row of the [row, column] array.
                    var pixelV = new ushort[m_imageHeight];
                    if (imageCoordinatePosition.X >= 0 && imageCoordinatePosition.X < rawData.GetLength(1))
                    {
                        for (var ix = 0; ix < pixelV.Length; ix++)
                        {
                            // Indexes are [row, column], so the first index walks down the image.
                            pixelV[ix] = rawData[ix, imageCoordinatePosition.X];
                        }

                        m_vertLineWindow.SetData(pixelV, (ushort)uinMaxPossiblePixelValueForBitDepth,
                            LineProfileWindow.DataStructure.GRAY_8bit, polarMinScaleValue, polarMaxScaleValue,
                            m_relevantBitsPerChannel, dataUnitSymbol, polarizationTransformType.ToString());
                    }
                }
            }

            // Redrawing the values forces the profile to update with new readouts for the location,
            pbDisplay.Invalidate();
        }


        /// <summary>
        /// Loads a page, reapplies the display range or runs an autoscale every
        /// m_autoContrastFrameInterval pages, and refreshes profiles, readouts, pixel peek and the
        /// page label. Indexes outside the file's range are ignored, which keeps the paging buttons
        /// safe at either end.
        /// </summary>
        private void UpdatePage(int Page)
        {
            if (Page >= tiffDirectoryCount || Page < 0)
            {
                return;
            }

            // The short cast is safe here because of the range check above.
            LoadTiffFile((short)Page);

            // The counter increases only while continuous autoscaling is on; with an interval of 5
            // the fifth page change after switching it on triggers an autoscale and restarts the
            // count.
            if (m_autoContrastRequested && ++m_autoContrastFrameNumber >= m_autoContrastFrameInterval)
            {
                m_autoContrastFrameNumber = 0;
                ResetAutoscaleRange();
            }
            else
            {
                // Other pages keep the current range and only rebuild the bitmap for the new data.
                UpdateIntensityRange(displayMinimumIntensity, displayMaximumIntensity);
            }

            // Profiles and readouts stay at the same screen positions and show the new page's
            // values.
            UpdateLineProfiles();
            UpdateXYIStatus();
            // The pixel peek is given the page data in the layout for its colour mode.
            if (peek != null)
            {
                if (isColor)
                {
                    peek.SetData(rawColorData, m_imageWidth, m_imageHeight,
                        LineProfileWindow.DataStructure.RGB_48Bit, polarMinScaleValue, polarMaxScaleValue,
                        m_relevantBitsPerChannel, dataUnitSymbol);
                }
                else
                {
                    peek.SetData(rawData, m_imageWidth, m_imageHeight, polarMinScaleValue, polarMaxScaleValue,
                        m_relevantBitsPerChannel, dataUnitSymbol);
                }
            }

            // The page label is updated last, after LoadTiffFile has set the page, frame number
            // and time stamp.
            Update_Frame_Number();
        }

        //===========================================================================================
        private void UpdateStatusBar()
        {
            // Builds the help text: pan mode adds the pan hint and, with an ROI, the cancel hint;
            // annotation modes add the right-click hint, so "Use mouse wheel to zoom, left click
            // to pan" is the plain-view text.
            tsslHelpText.Text = "Use mouse wheel to zoom";

            if (AnnotateMode == AnnotationMode.NONE)
            {
                tsslHelpText.Text += ", left click to pan";
            }

            if (AnnotateMode != AnnotationMode.NONE)
            {
                tsslHelpText.Text += ", right click to return to pan mode";
            }
            else
            {
                // RectangleF equality is exact, so any difference from fullRect counts as an ROI
                // here.
                if (roiRect != fullRect)
                {
                    tsslHelpText.Text += ", right click to cancel ROI";
                }
            }
        }

        private void UpdateXYIStatus()
        {
            // Nothing is updated while the mouse point is off the image or no bitmap exists.
            if (!Convert_Mouse_To_Image_Coord(mousePt, out imagePosition))
            {
                return;
            }

            // Rounding can give the width or height itself at the far edges, which has no pixel.
            if (imagePosition.Y >= m_imageHeight || imagePosition.X >= m_imageWidth)
            {
                return;
            }


            try
            {
                // The labels are written later on the UI thread through BeginInvoke; the lambda
                // reads imagePosition when it runs.
                this.BeginInvoke(new Action(() =>
                                                {
                                                    SetStatusbarLabelWidth("X = 5000  Y = 5000 ", tsslMousePosition);
                                                    tsslMousePosition.Text = "X = " + imagePosition.X + "  Y = " +
                                                                             imagePosition.Y;

                                                    int index;
                                                    if (isColor)
                                                    {
                                                        // A colour pixel's R sample sits at (width × 3 × Y)
                                                        // + X × 3; at X 10, Y 2 in a 640-wide image that is
                                                        // 3870, with G and B after it.
                                                        index = m_imageWidth * 3 * imagePosition.Y +
                                                                imagePosition.X * 3;
                                                        tsslIntensityValue2.Visible = true;
                                                        tsslIntensityValue3.Visible = true;
                                                        SetStatusbarLabelWidth("R = 16384 ", tsslIntensityValue1);
                                                        SetStatusbarLabelWidth("G = 16384 ", tsslIntensityValue2);
                                                        SetStatusbarLabelWidth("B = 16384 ", tsslIntensityValue3);
                                                        tsslIntensityValue1.Text = "R = " + rawColorData[index];
                                                        tsslIntensityValue2.Text = "G = " + rawColorData[index + 1];
                                                        tsslIntensityValue3.Text = "B = " + rawColorData[index + 2];
                                                    }
                                                    else
                                                    {
                                                        // The readout is the raw count times polarMax /
                                                        // (2^bits - 1), plus polarMin, as in the pixel peek.
                                                        // Plain 12-bit intensity gives 1000 * 4095 / 4095 + 0
                                                        // = 1000. Azimuth at 12 bits gives 2048 * 180 / 4095
                                                        // - 90 = 0.02.
                                                        SetStatusbarLabelWidth("Intensity = 16384 ",
                                                            tsslIntensityValue1);
                                                        // This can be set only once
                                                        double conversionToWhole = Math.Pow(2, m_relevantBitsPerChannel)
                                                                                   - 1;
                                                        // Scale the readout into the display units. Eprox = Expanded Polarization Readout
                                                        double Eprox = rawData[imagePosition.Y, imagePosition.X] *
                                                                       (double)polarMaxScaleValue / conversionToWhole +
                                                                       polarMinScaleValue;
                                                        // Polarized pages label the readout with the
                                                        // transform name; others with "Intensity".
                                                        string readoutType = isPolarized
                                                            ? polarizationTransformType.ToString()
                                                            : "Intensity";
                                                        // Whole values show without decimals, others with
                                                        // two, followed by the unit symbol.
                                                        tsslIntensityValue1.Text =
                                                            readoutType + " = " +
                                                            (Eprox % 1 == 0 ? Eprox.ToString("0") : Eprox.ToString("0.00")) +
                                                            dataUnitSymbol;
                                                        tsslIntensityValue2.Visible = false;
                                                        tsslIntensityValue3.Visible = false;
                                                    }
                                                }));
            }
            catch (Exception error)
            {
                MessageReporter.ReportMessage(error.Message, error.ToString(), MessageTypeHint.MTH_INFORMATION);
            }
        }

        /// <summary>
        /// Derives fullRect from viewRect and the box size, then scales roiRect and lineProfilePt
        /// by the change so they stay on the same image pixels. Call it after every change to
        /// viewRect or to the box size.
        /// </summary>
        private void Update_Rects()
        {
            if (displayBitmap != null)
            {
                // The previous rectangle is needed to carry the ROI and profile point to the new
                // scale.
                var prevRect = fullRect;
                // The screen offset is the view origin times the box size over the scale; with
                // viewRect X 0.1, width 1.8 and a 694-wide box that gives 39, so the image starts
                // 39 pixels left of the box.
                var x0 = (int)Math.Round(viewRect.X * pbDisplay.Width / viewRect.Width);
                var y0 = (int)Math.Round(viewRect.Y * pbDisplay.Height / viewRect.Height);
                var width = (int)Math.Round(m_imageWidth / viewRect.Width);
                var height = (int)Math.Round(m_imageHeight / viewRect.Height);
                // The displayed size is the image size over the scale: a 1000-pixel-wide image at
                // 1.8 shows 556 wide.
                fullRect = new RectangleF(-x0, -y0, width, height);

                // Growth factor of the on-screen image; going from 500 to 556 pixels wide gives
                // about 1.112.
                var xRatio = fullRect.Width / prevRect.Width;
                var yRatio = fullRect.Height / prevRect.Height;

                var dx = roiRect.X - prevRect.X;
                var dy = roiRect.Y - prevRect.Y;

                // The ROI keeps its offset from the image corner and its size, both multiplied by
                // the growth, so it covers the same image area.
                roiRect = new RectangleF(fullRect.X + dx * xRatio, fullRect.Y + dy * yRatio, roiRect.Width * xRatio,
                    roiRect.Height * yRatio);
                // The profile point moves the same way and is rounded back to whole screen pixels.
                lineProfilePt = new Point((int)Math.Round(fullRect.X + (lineProfilePt.X - prevRect.X) * xRatio),
                    (int)Math.Round(fullRect.Y + (lineProfilePt.Y - prevRect.Y) * yRatio));
            }
        }

        //===========================================================================================
        //Converts a mouse point on the display to image coordinates.
        //This returns false if the current screen position is not on the image.
        private bool Convert_Mouse_To_Image_Coord(Point PtMouse, out Point ImgPt)
        {
            // Maps a screen point through fullRect: with fullRect X −39 and width 556 for a
            // 1000-wide image, screen X 347 becomes 1000 × 386 ÷ 556 ≈ 694.
            var imgPtX = (int)Math.Round((double)(m_imageWidth * (PtMouse.X - fullRect.X) / fullRect.Width));
            var imgPtY = (int)Math.Round((double)(m_imageHeight * (PtMouse.Y - fullRect.Y) / fullRect.Height));
            ImgPt = new Point(imgPtX, imgPtY);
            // The converted point is filled in even when false is returned, so callers must test
            // the result before indexing with it.
            return displayBitmap != null && fullRect.Contains(PtMouse);
        }

        private Rectangle Convert_Screen_To_Image_Rectangle()
        {
            // Same mapping as for the mouse, applied to the corners and size: fullRect (0, 0, 500,
            // 400), a 1000×800 image and roiRect (100, 50, 200, 100) give (200, 100, 400, 200).
            var imgPtX = (int)Math.Round((double)(m_imageWidth * (roiRect.X - fullRect.X) / fullRect.Width));
            var imgPtY = (int)Math.Round((double)(m_imageHeight * (roiRect.Y - fullRect.Y) / fullRect.Height));
            var imgPtWidth = (int)Math.Round((double)(m_imageWidth * roiRect.Width / fullRect.Width));
            var imgPtHeight = (int)Math.Round((double)(m_imageHeight * roiRect.Height / fullRect.Height));
            return new Rectangle(imgPtX, imgPtY, imgPtWidth, imgPtHeight);
        }

        /// <summary>
        /// Zooms by a factor of 0.9 per wheel notch about the point under the mouse, so the pixel
        /// under the cursor stays put. With viewRect (0, 0, 2, 2) in a 694-wide box, zooming in at
        /// X 347 gives viewRect X 0.1 and width 1.8, fullRect X −39 and width 556, and screen X 347
        /// still maps to image pixel 694.
        /// </summary>
        private void pbDisplay_MouseWheel(object sender, MouseEventArgs e)
        {
            if (displayBitmap != null)
            {
                // A forward turn (positive delta) shrinks the scale, showing fewer image pixels
                // per screen pixel; a backward turn uses 1 ÷ 0.9.
                var scale = 0.9f;
                if (e.Delta < 0) //Scale partially determined by zoom direction.
                {
                    scale = 1 / scale;
                }

                var width = scale * viewRect.Width;
                var height = scale * viewRect.Height;

                // Zooming out stops once the image is under a quarter of the box in both
                // directions, under 173.5×120.5 for a 694×482 box.
                if (scale > 1) // scroll down, zoom out
                {
                    if (fullRect.Width < pbDisplay.Width / 4f && fullRect.Height < pbDisplay.Height / 4f)
                    {
                        return; // certainly too small!
                    }
                }

                // 1) Determine where our mouse wheel movement is happening.
                float zoomAboutX = ((float)e.X / pbDisplay.Width) * viewRect.Width + viewRect.X;
                // The mouse position is changed into viewRect units, in the same space as the
                // view's origin.
                float zoomAboutY = ((float)e.Y / pbDisplay.Height) * viewRect.Height + viewRect.Y;

                // 2) Determine the center of the screen image rect depending on zoom... there might be a shifting of a half a pixel or so.
                var xcenter = viewRect.X + viewRect.Width / 2;
                // Current centre of the view, also in viewRect units.
                var ycenter = viewRect.Y + viewRect.Height / 2;

                // 3) Determine the center of the screen's image rect after we've moved the mouse wheel.
                var newXCenter = scale * (xcenter - zoomAboutX) + zoomAboutX;
                // Scaling the centre's distance from the mouse point by the zoom factor keeps that
                // point fixed on screen.
                var newYCenter = scale * (ycenter - zoomAboutY) + zoomAboutY;

                // 4) Over the center, offset half the width so that we're zooming about the center. Adjust the viewRect to be the right width and height.
                viewRect = new RectangleF(newXCenter - width / 2, newYCenter - height / 2, width, height);

                // fullRect, ROI and profile point are recomputed for the new view before the
                // repaint.
                Update_Rects();
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// A left press starts one of four actions in priority order: ROI selection (Ctrl or ROI
        /// button), click count and profile drag (Shift), pan with profile placement (no annotation
        /// mode) or drawing an annotation. Any other button leaves annotation mode and removes the
        /// ROI.
        /// </summary>
        private void pbDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Focusing the picture box lets it receive the mouse-wheel events that drive zoom.
                pbDisplay.Focus();

                // Left button has priority.
                if (e.Button == MouseButtons.Left)
                {
                    // Each branch converts the press to image pixels itself and acts only when it
                    // is on the image.
                    Point imagePoint;

                    // NO annotation; simple mouse down: start or restart
                    if (ModifierKeys == Keys.Control || tsbAnalysisROI.Checked)
                    {
                        // Ctrl must be the only modifier held; the ROI starts only when pressed on
                        // the image.
                        if (Convert_Mouse_To_Image_Coord(e.Location, out imagePoint))
                        {
                            IsDraggingROI = true;
                            // The ROI starts as a 1×1 rectangle at the press point in screen
                            // coordinates; MouseMove stretches it.
                            roiRect = new Rectangle(e.Location, new Size(1, 1));
                            pbDisplay.Invalidate();
                        }
                    }
                    else if (ModifierKeys == Keys.Shift && Convert_Mouse_To_Image_Coord(e.Location, out imagePoint))
                    {
                        // The count and its mark are recorded only while the counter is active,
                        // but shift-drag moves the profile lines in either case.
                        if (clickCounter.IsActive)
                        {
                            clickCounter.AddClick();
                            clickPts.Add(imagePoint);
                            pbDisplay.Invalidate();
                        }

                        // While this is set, MouseMove puts the profile point under the mouse.
                        IsDraggingLineProfile = true;
                    }
                    else if (AnnotateMode == AnnotationMode.NONE)
                    {
                        // Panning starts whether or not the press is on the image; a press on the
                        // image also shows both profile lines there and tells plugins the pixel
                        // clicked.
                        dragZoom = true;
                        if (Convert_Mouse_To_Image_Coord(e.Location, out imagePoint))
                        {
                            showHorizLine = true;
                            showVertLine = true;
                            lineProfilePt = e.Location;
                            UpdateLineProfiles();
                            // Plugins receive image-pixel coordinates in the event instead of
                            // screen coordinates.
                            PluginEvents.Host_MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, imagePoint.X, imagePoint.Y, e.Delta));
                        }
                        else
                        {
                            showHorizLine = false;
                            showVertLine = false;
                        }
                    }
                    else // annotate
                    {
                        // Each mode adds one annotation seeded with the pressed pixel; text and
                        // time stamp annotations also receive PositionForm as a delegate.
                        if (Convert_Mouse_To_Image_Coord(e.Location, out imagePoint))
                        {
                            if (AnnotateMode == AnnotationMode.FREE_LINE)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.FREE_LINE, annotationColor,
                                    imagePoint));
                            }
                            else if (AnnotateMode == AnnotationMode.LINE)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.LINE, annotationColor,
                                    imagePoint));
                            }
                            else if (AnnotateMode == AnnotationMode.ROI_CIRCLE)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.CIRCLE, annotationColor,
                                    imagePoint));
                            }
                            else if (AnnotateMode == AnnotationMode.ROI_RECT)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.RECTANGLE, annotationColor,
                                    imagePoint));
                            }
                            else if (AnnotateMode == AnnotationMode.TEXT)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.TEXT, annotationColor,
                                    imagePoint, PositionForm));
                            }
                            else if (AnnotateMode == AnnotationMode.MEASURE_LINE)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.MEASURE_LINE, annotationColor,
                                    imagePoint));
                            }
                            else if (AnnotateMode == AnnotationMode.TIME_STAMP)
                            {
                                annotations.Add(new AnnotationObject(AnnotationType.TIME_STAMP, annotationColor,
                                    imagePoint, PositionForm));
                            }


                            // From now until MouseUp, MouseMove adds points to this new
                            // annotation.
                            drawAnnotation = true;
                            pbDisplay.Invalidate();
                        }
                    }

                    // Records the press point as the start for panning in MouseMove.
                    ptGrab = e.Location;
                }
                else // Clear ROI and annotations with same button.
                {
                    // Any non-left button leaves annotation mode and removes the ROI; setting
                    // roiRect to fullRect is what hides it and drops the cancel hint.
                    Clear_Annotate_Display();
                    roiRect = fullRect;
                }
                
                pbDisplay.Invalidate();
            }
            catch (Exception err)
            {
                MessageReporter.ReportMessage("Error: " + err.Message, err.ToString(), MessageTypeHint.MTH_ERROR);
            }
        }

        private void pbDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            // Panning moves the view by the drag distance as a fraction of the box: dragging 69.4
            // pixels right in a 694-wide box at scale 2 lowers viewRect X by 0.2, which moves the
            // image 69 pixels right.
            if (dragZoom) //Drag to pan
            {
                var dx = (e.X - ptGrab.X) / pbDisplay.Width;
                var dy = (e.Y - ptGrab.Y) / pbDisplay.Height;
                ptGrab = e.Location;
                viewRect = new RectangleF(viewRect.X - viewRect.Width * dx, viewRect.Y - viewRect.Height * dy,
                    viewRect.Width, viewRect.Height);
                Update_Rects();
                pbDisplay.Invalidate();
            }
            else if (IsDraggingROI)
            {
                // The ROI grows only while the mouse is on the image; dragging left or up gives a
                // negative width or height.
                if (Convert_Mouse_To_Image_Coord(e.Location, out _))
                {
                    roiRect = new RectangleF(roiRect.X, roiRect.Y, e.Location.X - roiRect.X, e.Location.Y - roiRect.Y);
                    pbDisplay.Invalidate();
                }
            }
            else if (AnnotateMode != AnnotationMode.NONE && drawAnnotation)
            {
                // Points are added even off the image, using the converted coordinates returned
                // anyway.
                Convert_Mouse_To_Image_Coord(e.Location, out var outPt);
                annotations[annotations.Count - 1].AddPoint(outPt);
                pbDisplay.Invalidate();
            }
            else if (Convert_Mouse_To_Image_Coord(e.Location, out imagePosition))
            {
                // Track the mouse position for later redrawing.
                mousePt = e.Location;

                // The pixel peek follows the mouse only while it is over the image.
                peek?.UpdateMouseLocation(imagePosition);

                // A shift-drag moves both profile lines with the mouse and refreshes both
                // profiles.
                if (IsDraggingLineProfile)
                {
                    showHorizLine = true;
                    showVertLine = true;
                    lineProfilePt = e.Location;
                    UpdateLineProfiles();
                }

                UpdateXYIStatus();
                // Mouse moves are forwarded to plugins with image-pixel coordinates.
                PluginEvents.Host_MouseMove(this, new MouseEventArgs(e.Button, e.Clicks, imagePosition.X, imagePosition.Y, e.Delta));
            }
        }

        /// <summary>
        /// Ends any drag: an ROI drag or a right-button release leaves annotation mode and, if the
        /// histogram is open, recomputes it for the new region; every release then clears the pan,
        /// ROI and drawing flags and the ROI button, and forwards the release to plugins when it is
        /// on the image.
        /// </summary>
        private void pbDisplay_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Only the left button stops a profile drag, since only a left press started
                    // it.
                    IsDraggingLineProfile = false;
                }

                // A right-button release follows MouseDown's reset of the ROI to fullRect, so the
                // histogram then covers the whole image.
                if (IsDraggingROI || e.Button == MouseButtons.Right)
                {
                    // Leave any annotation mode.
                    Clear_Annotate_Display();

                    // Update the histogram if its open
                    if (thorCamHistogram.Visible)
                    {
                        // Use the whole image unless a region of interest with a width and height is set.
                        var roiRectInt =
                            Utilities.IsAlmostZero(roiRect.Width) || Utilities.IsAlmostZero(roiRect.Height)
                                ? new Rectangle(0, 0, m_imageWidth, m_imageHeight)
                                : Convert_Screen_To_Image_Rectangle();
                        Utilities.GenerateHistogram(m_rawimagedata, (uint)m_imageWidth, (uint)m_colorChannelCount,
                                                    (uint)m_relevantBitsPerChannel,
                                                    m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB,
                                                    roiRectInt, out var uintMeasuredMultiChannelHistogram);


                        // Update dependent properties
                        thorCamHistogram.SetImageData(m_rawimagedata, 
                            (uint)m_colorChannelCount, 
                            (uint)m_relevantBitsPerChannel,
                            m_colorChannelCount == 1 ? ImageDataFormat.MONO : ImageDataFormat.RGB, 
                            polarMinScaleValue,
                            polarMaxScaleValue, 
                            dataUnitSymbol,
                            dataUnitLabel,
                            uintMeasuredMultiChannelHistogram);
                    }
                }

                // All drag states end with the button release, and the ROI button is unchecked, so
                // each ROI selection needs a new click.
                dragZoom = false;
                IsDraggingROI = false;
                drawAnnotation = false;
                tsbAnalysisROI.Checked = false;
                UpdateCursor();
                
                // The release is forwarded only when it lands on the image, using image-pixel
                // coordinates.
                if (Convert_Mouse_To_Image_Coord(e.Location, out var releasePoint))
                {
                    PluginEvents.Host_MouseUp(this, new MouseEventArgs(e.Button, e.Clicks, releasePoint.X, releasePoint.Y, e.Delta));
                }
            }
            catch (Exception err)
            {
                MessageReporter.ReportMessage("Error: " + err.Message, err.ToString(), MessageTypeHint.MTH_ERROR);
            }
            finally
            {
                // The help text is rebuilt even after an error, because the ROI and mode may have
                // changed.
                UpdateStatusBar();
            }

        }

        /// <summary>
        /// Recomputes fullRect for the new box size; viewRect is kept, so the offset and size scale
        /// with the box.
        /// </summary>
        private void pbDisplay_Resize(object sender, EventArgs e)
        {
            Update_Rects();
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Returns to pan mode by unchecking every annotation button and the ROI button; the mode
        /// change refreshes the help text and cursor.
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
        /// Same pattern as the measure button: capture the toggle, clear all modes, then apply the
        /// captured state, so only one drawing mode is ever checked.
        /// </summary>
        private void tsbDrawFreehandLine_Click(object sender, EventArgs e)
        {
            var checkState = !tsbDrawFreehandLine.Checked;
            Clear_Annotate_Display();
            tsbDrawFreehandLine.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.FREE_LINE : AnnotationMode.NONE;
        }

        private void tsbDrawLine_Click(object sender, EventArgs e)
        {
            var checkState = !tsbDrawLine.Checked;
            Clear_Annotate_Display();
            tsbDrawLine.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.LINE : AnnotationMode.NONE;
        }

        private void tsbDrawRectangle_Click(object sender, EventArgs e)
        {
            var checkState = !tsbDrawRectangle.Checked;
            Clear_Annotate_Display();
            tsbDrawRectangle.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.ROI_RECT : AnnotationMode.NONE;
        }

        private void tsbDrawCircle_Click(object sender, EventArgs e)
        {
            var checkState = !tsbDrawCircle.Checked;
            Clear_Annotate_Display();
            tsbDrawCircle.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.ROI_CIRCLE : AnnotationMode.NONE;
        }

        private void tsbDrawText_Click(object sender, EventArgs e)
        {
            var checkState = !tsbDrawText.Checked;
            Clear_Annotate_Display();
            tsbDrawText.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.TEXT : AnnotationMode.NONE;
        }

        private void tsbDrawTimeStamp_Click(object sender, EventArgs e)
        {
            var checkState = !tsbDrawTimeStamp.Checked;
            Clear_Annotate_Display();
            tsbDrawTimeStamp.Checked = checkState;
            AnnotateMode = checkState ? AnnotationMode.TIME_STAMP : AnnotationMode.NONE;
        }

        /// <summary>
        /// The chosen colour applies to annotations drawn afterwards; existing annotations keep
        /// theirs.
        /// </summary>
        private void tsbChooseColor_Click(object sender, EventArgs e)
        {
            var cDlg = new ColorDialog() { Color = annotationColor };
            if (cDlg.ShowDialog() == DialogResult.OK)
            {
                annotationColor = cDlg.Color;
            }
        }

        /// <summary>
        /// Undo removes the most recent annotation and reselects its drawing mode so the user can
        /// redraw it at once; with nothing left to remove it just returns to pan mode.
        /// </summary>
        private void tsbClearAnnotations_Click(object sender, EventArgs e)
        {
            drawAnnotation = false;
            if (annotations.Count > 0)
            {
                // The type is read before removal because the removed annotation decides which
                // mode comes back.
                var retType = annotations[annotations.Count - 1].AType;

                // Clearing and then selecting the removed annotation's mode keeps exactly one
                // annotation button checked.
                annotations.RemoveAt(annotations.Count - 1);
                Clear_Annotate_Display();
                AnnotateMode = AnnotationMode.NONE;

                // Each annotation type maps back to the mode and button that created it.
                if (retType == AnnotationType.CIRCLE)
                {
                    AnnotateMode = AnnotationMode.ROI_CIRCLE;
                    tsbDrawCircle.Checked = true;
                }
                else if (retType == AnnotationType.FREE_LINE)
                {
                    AnnotateMode = AnnotationMode.FREE_LINE;
                    tsbDrawFreehandLine.Checked = true;
                }
                else if (retType == AnnotationType.LINE)
                {
                    AnnotateMode = AnnotationMode.LINE;
                    tsbDrawLine.Checked = true;
                }
                else if (retType == AnnotationType.RECTANGLE)
                {
                    AnnotateMode = AnnotationMode.ROI_RECT;
                    tsbDrawRectangle.Checked = true;
                }
                else if (retType == AnnotationType.TEXT)
                {
                    AnnotateMode = AnnotationMode.TEXT;
                    tsbDrawText.Checked = true;
                }
                else if (retType == AnnotationType.MEASURE_LINE)
                {
                    AnnotateMode = AnnotationMode.MEASURE_LINE;
                    tsbDrawMeasureLine.Checked = true;
                }
                else if (retType == AnnotationType.TIME_STAMP)
                {
                    AnnotateMode = AnnotationMode.TIME_STAMP;
                    tsbDrawTimeStamp.Checked = true;
                }
            }
            else
            {
                Clear_Annotate_Display();
                AnnotateMode = AnnotationMode.NONE;
            }

            pbDisplay.Invalidate();
        }

        /// <summary>
        /// The window title doubles as the host name, which the constructor set to the file name
        /// without its folder.
        /// </summary>
        public string HostName() =>
            Text;

        /// <summary>
        /// Tells plugins they are hosted by this stand-alone viewer.
        /// </summary>
        public PluginHostType HostType() =>
            PluginHostType.PHT_StandAlonePluginHost;
    }
}
