/*
 * Shows a single image or a multi-page TIFF in a window where the user can pan, zoom, annotate and
 * read pixel values, and feeds the same pixel data to the histogram, line-profile, pixel-peek,
 * tally-counter and display-settings popups. The constructor loads the file into displayBitmap and
 * flattens it into rawData, three samples per pixel in R,G,B order, which the analysis, status-bar
 * and save code index directly. Display settings change the intensity range or pseudocolour, and
 * ChangePseudoColoring rebuilds displayBitmap from rawData through a lookup table. Zoom and pan
 * only change viewRect; Update_Rects turns it into fullRect, the screen rectangle the image is
 * painted into, and mouse positions are mapped back to image pixels through fullRect. The page
 * buttons and the play timer load other pages from the TIFF reader, which stays open, and refresh
 * the open popups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.SolneNo.Properties;
using thorlabs_teldevia_core_cli;


namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Loads images with drawing and analysis capabilities.
    /// </summary>
    public sealed partial class IDSImageLoader : Form, IPluginHost_v1
    {
        /// <summary>
        /// Annotations in image-pixel coordinates, drawn in list order; the last entry is the one
        /// that grows while the mouse is dragged and the one the undo button removes.
        /// </summary>
        private readonly List<AnnotationObject> annotationObjects = new List<AnnotationObject>();
        private readonly LineProfileWindow m_horizontalLineWindow;
        private readonly LineProfileWindow m_verticalLineWindow;
        /// <summary>
        /// Page count of the opened file; set only in the constructor, and 1 hides the
        /// page-stepping buttons.
        /// </summary>
        private readonly int numPages;
        /// <summary>
        /// Pixel-peek popup; created in the constructor and toggled by the toolbar button through
        /// its IsActive flag.
        /// </summary>
        private readonly PixelPeekDialog peek;
        private readonly ClickCounterDialog clickCounter = new ClickCounterDialog();
        /// <summary>
        /// Tally-counter clicks in image-pixel coordinates; painted as red dots while the counter
        /// is active and emptied by the host's reset event.
        /// </summary>
        private readonly List<Point> clickPts = new List<Point>();
        /// <summary>
        /// Source of the random window colour chosen in the constructor.
        /// </summary>
        private readonly Random rand = new Random();
        /// <summary>
        /// Full-resolution 32-bit off-screen image that receives displayBitmap plus the annotations
        /// on each paint; reused while its size matches displayBitmap and replaced when it does
        /// not.
        /// </summary>
        private Bitmap bufferBMP;

        Cursor annotateCursor;
        AnnotationMode annotateMode;
        Color annotationColor = Color.Yellow;
        /// <summary>
        /// Screen rectangle inside pbDisplay that the whole image is stretched into. The initial
        /// 1x1 size is the marker pbDisplay_Paint uses to detect that no fit has been computed yet.
        /// </summary>
        RectangleF fullRect = new RectangleF(0, 0, 1, 1);
        /// <summary>
        /// Zero-based index of the page shown; changed only by UpdatePage after its range check.
        /// </summary>
        int currentPage;
        Bitmap displayBitmap;
        /// <summary>
        /// True while a left-button pan is in progress; set on mouse down in pan mode and cleared
        /// on any mouse up.
        /// </summary>
        bool dragZoom;
        /// <summary>
        /// True from the mouse down that starts an annotation until mouse up, so mouse moves append
        /// points to the last annotation.
        /// </summary>
        bool drawAnnotation;
        //isColor decides whether the image displayed is color
        private bool isColor;
        /// <summary>
        /// Crosshair position for the line profiles, in pbDisplay (screen) coordinates, not image
        /// pixels; Update_Rects moves it with the image on zoom and pan.
        /// </summary>
        Point lineProfilePt;
        /// <summary>
        /// Display-settings popup built by InitializeDisplayDialog; its events drive the LUT
        /// rebuilds below.
        /// </summary>
        DisplaySettings m_displaySettings;
        /// <summary>
        /// Black point of the intensity range, on the 8-bit scale of 0 to 255.
        /// </summary>
        private double m_displayMin;
        /// <summary>
        /// White point; starts at 255, the top of the 8-bit range.
        /// </summary>
        private double m_displayMax = Math.Pow(2, 8) - 1;
        /// <summary>
        /// Image size in pixels; the initial 1 avoids division by zero before an image is loaded.
        /// </summary>
        private int m_imageHeight = 1;

        /// <summary>
        /// 8-bit grey lookup table used when pseudocolour is off; rebuilt only by
        /// IfNecessaryGenerateLut.
        /// </summary>
        private byte[] m_intensityLUT;
        private int m_imageWidth = 1;
        /// <summary>
        /// Inputs of the last LUT build; IfNecessaryGenerateLut compares against them to skip
        /// rebuilding an identical table.
        /// </summary>
        private double m_oldDisplayMax;
        private double m_oldDisplayMin;
        private int[][] m_oldLut;
        /// <summary>
        /// Pseudocolour lookup table used when the chosen method has pseudocolour on.
        /// </summary>
        private byte[,] m_pseudoColorLUT;
        /// <summary>
        /// The pseudocolour method shared with the display-settings dialog; it starts with
        /// pseudocolour off.
        /// </summary>
        private readonly PseudocolorMethod pseudocolorMethod = new PseudocolorMethod("None", false);
        private ThorCamHistogram m_thorCamHistogram;
        Cursor panCursor;
        /// <summary>
        /// Last mouse position seen during a pan, so each mouse move pans by the distance since the
        /// previous one.
        /// </summary>
        PointF ptGrab;
        /// <summary>
        /// Rectangle in screen coordinates that Update_Rects rescales with the image; a right click
        /// resets it to this off-screen position at (-2,-2).
        /// </summary>
        RectangleF roiRect = new Rectangle(-2, -2, 1, 1);
        /// <summary>
        /// Zoom and pan state. Width and Height give image pixels per screen pixel (1 is 1:1, 2 is
        /// half size), and X and Y give the pan offset that Update_Rects turns into fullRect's
        /// position.
        /// </summary>
        RectangleF viewRect = new RectangleF(0, 0, 1, 1);
        /// <summary>
        /// Pixel samples of the current page, three per pixel in R,G,B order after loading; grey
        /// images carry three equal samples, so single-channel readers use every third value.
        /// </summary>
        ushort[] rawData;
        /// <summary>
        /// Whether the red horizontal and vertical profile lines are painted; they also need the
        /// matching profile window to be visible.
        /// </summary>
        bool showHorizontalLine;
        bool showVerticalLine;
        /// <summary>
        /// TIFF reader kept open for later page changes; it is null when GDI+ loaded the file
        /// itself, and it is closed in IDSImageLoader_FormClosing.
        /// </summary>
        private TeldeviaTiffDotNet teldeviaTiffDotNet;
        /// <summary>
        /// Opens the file, builds every popup and starts the one-shot timer; on any failure it
        /// disposes the bitmap, closes the form and throws GeneralException, so a caller either
        /// gets a usable viewer or an exception.
        /// </summary>
        public IDSImageLoader(
            string filename,
            IMessageReporter messageReporter
        ) {
            // The designer controls must exist before anything below touches pbDisplay, the
            // toolbar buttons or the timers.
            InitializeComponent();
            // check parameters
            Verify.IsNotNullOrWhitespace(filename, "filename");
            Verify.IsNotNull(messageReporter, "messageReporter");
            // Everything from here on runs inside one try, so a failure in loading or in building
            // a popup ends in the cleanup at the bottom.
            try {
                MessageReporter = messageReporter;

                Text = Path.GetFileName(filename);
                // The host raises these events for all hosts; the repaint and reset handlers
                // compare the handle against this so that they act only on their own window.
                PluginEvents.Host_PluginClosingEvent +=
                    PluginEvents_Host_PluginClosingEvent;
                PluginEvents.Host_HostEnabledEvent +=
                    PluginEvents_Host_HostEnabledEvent;
                PluginEvents.Host_OverlayFromPluginEvent +=
                    PluginEvents_Host_OverlayFromPluginEvent;
                PluginEvents.Host_ResetClickCounterPointsEvent +=
                    PluginEvents_Host_ResetClickCounterPointsEvent;
                PluginEvents.Host_RepaintDisplayEvent += PluginEvents_Host_RepaintDisplayEvent;
                // Wheel events over the form and over the picture box both zoom; the form handler
                // forwards to the picture box handler.
                MouseWheel += IDSImageLoader_MouseWheel;
                pbDisplay.MouseWheel += pbDisplay_MouseWheel;
                Text = Path.GetFileName(filename);

                try {
                    // Set when GDI+ cannot load the file or the file has more than one page;
                    // either way the TIFF reader below takes over.
                    bool tryingTIFF = false;
                    try {
                        // The file is copied into an independent bitmap and the file-backed one is
                        // disposed once its page count is read (the copy has one page). GDI+ keeps
                        // the source file locked for the life of a bitmap created from it.
                        Bitmap tmp = new Bitmap(filename);
                        displayBitmap = new Bitmap(tmp);
                        // Fills rawData and the image size from the copy before the colour test
                        // below reads them.
                        ExtractRawData(displayBitmap);
                        numPages = tmp.GetFrameCount(
                            FrameDimension.Page
                        );
                        tmp.Dispose();
                        isColor = DetectColorImage();
                        // A single-page image stays as GDI+ loaded it; a multi-page one is dropped
                        // and reopened with the TIFF reader so that its pages can be stepped
                        // through later.
                        if (numPages == 1) {
                            currentPage = 0;
                            m_imageWidth = displayBitmap.Width;
                            m_imageHeight = displayBitmap.Height;
                        } else {
                            displayBitmap.Dispose();
                            tryingTIFF = true;
                        }
                    } catch {
                        tryingTIFF = true;
                    }
                    if (tryingTIFF) {
                        // Only .tif or .tiff extensions, compared case-insensitively, reach the
                        // TIFF reader; anything else that GDI+ could not read is reported as an
                        // unexpected format.
                        if (Path.HasExtension(filename) &&
                            string.Compare(Path.GetExtension(filename), ".tif", true,
                                           CultureInfo.CurrentCulture
                                          ) ==
                            0 ||
                            string.Compare(Path.GetExtension(filename), ".tiff",
                                           true, CultureInfo.CurrentCulture
                                          ) ==
                            0) {
                            teldeviaTiffDotNet = new TeldeviaTiffDotNet(filename, "r");
                            // rawData, the size tags and the page count come from the reader's
                            // current page, the first one, since currentPage is set to 0 just
                            // below.
                            rawData = teldeviaTiffDotNet.Get_RGB_Data();
                            m_imageWidth = (int)teldeviaTiffDotNet.GetTag_Int(
                                TELDEVIA_TIFF_TAG_IDS.IMAGEWIDTH
                            );
                            m_imageHeight = (int)teldeviaTiffDotNet.GetTag_Int(
                                TELDEVIA_TIFF_TAG_IDS.IMAGELENGTH
                            );
                            numPages = teldeviaTiffDotNet.NumPages();
                            currentPage = 0;
                            // Colour detection runs on the reader's samples, before ExtractRawData
                            // below rebuilds rawData from the bitmap.
                            isColor = DetectColorImage();
                            displayBitmap = teldeviaTiffDotNet.Get_Bitmap(
                                m_imageHeight, m_imageWidth, rawData
                            );
                            // A null bitmap from the reader is turned into the same format error
                            // as an unknown extension.
                            if (displayBitmap == null) {
                                throw new InvalidOperationException(
                                    "Unexpected image format."
                                );
                            }
                        } else {
                            throw new InvalidOperationException(
                                "Unexpected image format."
                            );
                        }
                    }
                } catch (Exception ex) {
                    // Any loading failure, from GDI+ or the TIFF reader, is rethrown with a
                    // message asking the user to check the file; the original exception text rides
                    // along as detail.
                    throw new GeneralException(
                        "Unable to open image file '" + filename + "'.\n\n" +
                        "Please be sure that the image is valid and the file is not locked by an" +
                        " application.", ex.ToString()
                    );
                }
                // The four page-step buttons and their separator are hidden for single-page files;
                // the play button stays, and timerPlay_Tick stops at once because there is no next
                // page.
                if (numPages == 1) {
                    tsbLastPage.Visible = false;
                    tsbFirstPage.Visible = false;
                    tsbForward1Page.Visible = false;
                    tsbBack1Page.Visible = false;
                    toolStripSeparator5.Visible = false;
                }

                // rawData is rebuilt from displayBitmap whichever path loaded it, so after this
                // line it holds three 8-bit samples per pixel in R,G,B order.
                ExtractRawData(displayBitmap);
                // Each viewer gets a random colour that it shares with all of its popups, so the
                // windows of one viewer look alike.
                Color newColor =
                    Color.FromArgb(
                        rand.Next(256), rand.Next(256), rand.Next(256)
                    );
                // The hue from the random RGB is kept but the luminosity is fixed at 60 through
                // the HSL conversion.
                newColor = (Color)new HSLColor(newColor) { Luminosity = 60 };
                BackColor = newColor;
                // The histogram dialog copies this form's BackColor when it is created, so it must
                // be built after the colour is set.
                InitializeHistogramDialog();
                peek = new PixelPeekDialog(
                    newColor, LineProfileWindow.DataStructure.RGB_24Bit,
                    MessageReporter
                );
                // Each popup is placed by PositionForm when it first loads; later placements
                // happen in the toolbar handlers before Show.
                peek.Load += (sender, args) => { PositionForm(peek); };
                peek.Owner = this;
                peek.TopLevel = true;
                // The pixel peek starts inactive; tsbPixelPeek_Click toggles it.
                peek.IsActive = false;
                // Hands the freshly loaded samples to the peek so that it can answer mouse moves
                // before any page change.
                Update_Peek();
                // Computes the initial fit-to-window viewRect; called directly with null arguments
                // because the handler does not use them.
                tspFitWindow_Click(null, null);
                // Owner ties these popups to this form so that they stay above it and are closed
                // with it.
                clickCounter.Owner = this;
                clickCounter.TopLevel = true;
                clickCounter.BackColor = newColor;
                // One profile window per axis; both stay hidden until their toolbar buttons are
                // pressed.
                m_horizontalLineWindow =
                    new LineProfileWindow(true, MessageReporter);
                m_horizontalLineWindow.Load +=
                    (sender, args) => { PositionForm(m_horizontalLineWindow); };
                m_horizontalLineWindow.Text =
                    "Horizontal Line Profile --- hold down shift key and left mouse button" +
                    " simultaneously to drag line profile position across the image";
                m_horizontalLineWindow.BackColor = newColor;
                m_horizontalLineWindow.Owner = this;
                m_verticalLineWindow =
                    new LineProfileWindow(true, MessageReporter);
                m_verticalLineWindow.Load +=
                    (sender, args) => { PositionForm(m_verticalLineWindow); };
                m_verticalLineWindow.Text =
                    "Vertical Line Profile --- hold down shift key and left mouse button" +
                    " simultaneously to drag line profile position across the image";
                m_verticalLineWindow.BackColor = newColor;
                m_verticalLineWindow.Owner = this;
                UpdateStatusBarHelpText();
                // Sets the play button image to match the timer state, which is stopped at this
                // point.
                UpdateControls();
                // The display dialog is built last so that isColor is final when it decides
                // between grey and colour controls.
                InitializeDisplayDialog();
                // The timer's first tick arrives through the message loop after the constructor
                // returns, once other code has had the chance to subscribe to
                // ImageBitDepthChangedEvent.
                m_postFormConstructionTimer.Interval = 100;
                m_postFormConstructionTimer.Start();
            } catch (Exception ex) {
                // Releases the bitmap before closing so that a failed constructor leaves no GDI+
                // image behind.
                if (displayBitmap != null) {
                    displayBitmap.Dispose();
                }
                displayBitmap = null;
                Close();
                throw new GeneralException(ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Setting the mode also refreshes the status-bar help text and the picture box cursor, so
        /// code uses this property rather than annotateMode whenever those should follow.
        /// </summary>
        private AnnotationMode AnnotateMode {
            get { return annotateMode; }
            set {
                annotateMode = value;
                UpdateStatusBarHelpText();
                UpdateCursor();
            }
        }

        /// <inheritdoc />
        public IMessageReporter MessageReporter { get; }

        #region Loading of Images

        /// <summary>
        /// Sets the display range to the 1% and 99% points of the cumulative histogram of all three
        /// channels summed, then raises AutoScaleIntensityCompleteEvent with the new range; it does
        /// nothing without pixel data.
        /// </summary>
        public void StretchContrast() {
            if (rawData == null) {
                return;
            }
            int[][] hist;
            // Produces one 256-bin histogram per channel from the interleaved 8-bit samples over
            // the whole image.
            Utilities.GenerateHistogram(
                rawData, (uint)m_imageWidth, 3U, 8U, ImageDataFormat.RGB_Interleaved,
                new Rectangle(0, 0, m_imageWidth, m_imageHeight), out hist
            );

            //Sum all channels
            for (int i = 0; i < hist[0].Length; i++) {
                // The other channels are added into hist[0], so hist[0] becomes the combined
                // histogram and is no longer the first channel's.
                for (int j = 1; j < hist.Length; j++) {
                    hist[0][i] += hist[j][i];
                }
            }
            //Integrate
            float[] sum = new float[hist[0].Length];
            // Running sum: sum[i] is the number of samples with value up to i.
            sum[0] = hist[0][0];
            for (int i = 1; i < sum.Length; i++) {
                sum[i] = sum[i - 1] + hist[0][i];
            }

            //Normalize
            for (int i = 0; i < sum.Length; i++) {
                // Dividing by the total turns the running sum into fractions from 0 to 1. For
                // example, 200 equally filled bins from 0 to 199 give sum[i] = (i + 1) / 200.
                sum[i] /= sum[sum.Length - 1];
            }

            for (int i = 0; i < sum.Length; i++) {
                // The first bin with at least 1% of samples at or below it becomes the black
                // point; in the 200-bin example that is bin 1, where 2/200 = 0.01.
                if (sum[i] >= 0.01f) {
                    m_displayMin = i;
                    break;
                }
            }
            for (int i = sum.Length - 1; i >= 0; i--) {
                // Scanning down, the highest bin with at most 99% at or below it becomes the white
                // point; in the 200-bin example that is bin 197, where 198/200 = 0.99.
                if (sum[i] <= 0.99f) {
                    m_displayMax = i;
                    break;
                }
            }
            // The display dialog is subscribed to this event in InitializeDisplayDialog, so its
            // sliders follow the automatic range.
            AutoScaleIntensityCompleteEvent?.Invoke(m_displayMin, m_displayMax);
        }

        #endregion Loading of Images

        #region Popup Window Control

        #endregion Popup Window Control

        #region Drawing

        /// <summary>
        /// Returns false when rawData has one sample per pixel, otherwise scans the triples and
        /// returns true at the first pixel whose three samples differ. A picture whose every pixel
        /// is grey is therefore treated as grey even when it was saved as RGB.
        /// </summary>
        private bool DetectColorImage() {
            int size = m_imageWidth * m_imageHeight;
            if (size == rawData.Length) {
                return false;
            }
            // else it's a full rgb image
            size = rawData.Length;
            // Steps one pixel (three samples) at a time; the loop assumes the length is a multiple
            // of three once it is not equal to the pixel count.
            for (int i = 0; i < size; i += 3) {
                if (rawData[i] != rawData[i + 1] || rawData[i] != rawData[i + 2]) {
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// This method handles all of the annotation drawing (which is passed off to AnnotationObject
        /// objects within the list.
        /// </summary>
        /// <param name="graphics"></param>
        void DoDrawing(Graphics graphics) {
            // Draw all annotations - This method also takes care of the click counter plugin
            foreach (AnnotationObject annotation in annotationObjects) {
                // Annotations draw in image-pixel coordinates onto the full-size buffer, so they
                // scale and pan with the image when the buffer is stretched into fullRect.
                annotation.DrawIt(graphics);
            }
            //Click counter overlay
            if (clickCounter.IsActive) {
                // Tally points are stored in image pixels, so each dot is a 15-pixel circle
                // centred on the clicked image pixel, drawn at image scale.
                foreach (Point pt in clickPts) {
                    graphics.FillEllipse(Brushes.Red, new Rectangle(pt.X - 7, pt.Y - 7, 15, 15));
                }
            }
        }

        /// <summary>
        /// Copies the bitmap's pixels into a new rawData of width x height x 3 values in R,G,B
        /// order. It locks the bitmap read-only, walks each row from its stride offset and releases
        /// the lock at the end.
        /// </summary>
        unsafe void ExtractRawData(Bitmap bmp) {
            // The size comes from displayBitmap rather than the bmp argument; every caller passes
            // displayBitmap.
            m_imageWidth = displayBitmap.Width;
            m_imageHeight = displayBitmap.Height;
            BitmapData data =
                bmp.LockBits(
                    new Rectangle(0, 0, bmp.Width, bmp.Height),
                    ImageLockMode.ReadOnly, bmp.PixelFormat
                );
            // Formats whose name contains 24 or 48 are read as 3 bytes a pixel and all others as
            // 4, which matches the 24-bit RGB and 32-bit ARGB layouts.
            int bytesPerPixel = bmp.PixelFormat.ToString().Contains("24") || bmp.PixelFormat.ToString().Contains("48") ? 3 : 4;
            byte* ptr = (byte*)(data.Scan0).ToPointer();
            rawData = new ushort[m_imageWidth * m_imageHeight * 3];
            int sampleIndex = 0;
            for (int y = 0; y < m_imageHeight; y++) {
                // Rows start at y * Stride, not y * width * bytesPerPixel, because GDI+ pads each
                // row to a multiple of 4 bytes.
                int byteOffset = y * data.Stride;
                for (int x = 0; x < m_imageWidth; x++) {
                    // GDI+ keeps each pixel in memory as B, G, R (then A), so R is at offset 2.
                    // For example, pixel x = 10 in a 24-bit row takes bytes 30 to 32, with R at
                    // 32, G at 31 and B at 30.
                    rawData[sampleIndex++] = *(ptr + byteOffset + bytesPerPixel * x + 2);//r
                    rawData[sampleIndex++] = *(ptr + byteOffset + bytesPerPixel * x + 1);//g
                    rawData[sampleIndex++] = *(ptr + byteOffset + bytesPerPixel * x);//b
                }
            }
            bmp.UnlockBits(data);
        }

        /// <summary>
        /// This utility method gets the suggested start position for a pop up form.
        /// If there is no other suggestion, it provides a location in the lower right.
        /// </summary>
        /// <param name="formDialog"></param>
        /// <returns></returns>
        private Point GetPopupStartPosition(Form formDialog) {
            // Places a popup's top-right corner just inside this form's right client edge and its
            // top just under tsMain, with a 5-pixel gap. For example, with Right = 1000, border 8
            // and popup width 300, X = 1000 - 8 - 300 - 5 = 687.
            Point startPoint = new Point();
            Rectangle clientOnScreen = RectangleToScreen(ClientRectangle);
            // Height of the title bar plus the top border: the client area's screen top minus the
            // window's top.
            int topOffset = clientOnScreen.Top - Top;
            // Width of one side border, taken as half the difference between the window width and
            // the client width.
            int leftOffset = (Width - clientOnScreen.Width) / 2;
            startPoint.X = Right - leftOffset - formDialog.Width - 5;
            startPoint.Y = (Top + topOffset) + tsMain.Location.Y + tsMain.Height + 5;
            return startPoint;
        }

        #endregion Drawing

        #region Helpers

        /// <summary>
        /// Stores the range from the display dialog and rebuilds the display bitmap;
        /// ChangePseudoColoring rebuilds the LUT only when the range or table differs from the last
        /// one built.
        /// </summary>
        void DisplaySettings_HandleIntensityRangeChanged(DisplaySettings sender, double minimumIntensity, double maximumIntensity) {
            if (Utilities.IsAlmostEqualTo(m_displayMin, minimumIntensity) && Utilities.IsAlmostEqualTo(m_displayMax, maximumIntensity))
            {
                m_displayMin = minimumIntensity;
                m_displayMax = maximumIntensity;
            } else {
                m_displayMin = minimumIntensity;
                m_displayMax = maximumIntensity;
                ChangePseudoColoring(pseudocolorMethod);
            }
            ChangePseudoColoring(pseudocolorMethod);
        }

        /// <summary>
        /// Autoscale applies the 1%/99% stretch and then redraws with the new range.
        /// </summary>
        void DisplaySettings_AutoscaleResetRangeRequested(DisplaySettings sender) {
            StretchContrast();
            ChangePseudoColoring(pseudocolorMethod);
        }

        /// <summary>
        /// Use this function to update display when changing intensity scaling settings (ie black/white point sliders)
        /// or to change to pseudocolor/greyscale
        /// </summary>
        private void ChangePseudoColoring(PseudocolorMethod pseudocolorMethodParam) {
            // A LUT is built only when min, max or the pseudocolour LUT has changed since the last
            // build. m_oldDisplayMax starts at 0 and m_displayMax at 255, so the first call always
            // builds one.
            void IfNecessaryGenerateLut() {
                // A LUT is rebuilt only when the black point, white point or pseudocolour table
                // differs from the last build. m_oldDisplayMax starts at 0 and m_displayMax at
                // 255, so the first call always builds one.
                if (Utilities.IsAlmostEqualTo(m_oldDisplayMin, m_displayMin) &&
                    Utilities.IsAlmostEqualTo(m_oldDisplayMax, m_displayMax) && m_oldLut == pseudocolorMethodParam.lut)
                    return;

                if (pseudocolorMethodParam.isUsingPseudocolor) {
                    // The range is cast to uint, so fractional slider values are cut to whole
                    // 8-bit levels.
                    m_pseudoColorLUT = BitmapUtilities.GeneratePseudoColor8BitLUT(
                        pseudocolorMethodParam.lut, (uint)m_displayMin, (uint)m_displayMax, 8
                    );
                } else {
                    m_intensityLUT = BitmapUtilities.GenerateIntensityLUT(
                        (uint)m_displayMin, (uint)m_displayMax, 8
                    );
                }

                m_oldDisplayMin = m_displayMin;
                m_oldDisplayMax = m_displayMax;
                m_oldLut = pseudocolorMethodParam.lut;
            }

            // Swaps the first and third sample of each triple, turning R,G,B into B,G,R, the order
            // of 24-bit GDI+ pixels in memory.
            ushort[] DataConvertedRgbToBgr() {
                ushort[] temp = new ushort[rawData.Length];
                for (int ii = 0; ii < temp.Length; ii += 3) {
                    temp[ii + 0] = rawData[ii + 2];
                    temp[ii + 1] = rawData[ii + 1];
                    temp[ii + 2] = rawData[ii];
                }
                return temp;
            }


            void UseLutToGenerateDisplayBmp() {
                // Grey data has three equal samples per pixel, so only colour data needs the swap
                // before the intensity LUT writes the new 24-bit bitmap.
                if (!pseudocolorMethodParam.isUsingPseudocolor) {
                    int width = displayBitmap.Width;
                    int height = displayBitmap.Height;
                    displayBitmap = new Bitmap(
                        width, height, PixelFormat.Format24bppRgb
                    );
                    BitmapUtilities.GetBitmapUsingIntensityLUT(
                        isColor ? DataConvertedRgbToBgr() : rawData, height, width, 3, m_intensityLUT, displayBitmap
                    );
                } else {
                    // The pseudocolour path takes rawData as it is and lets the utility create the
                    // bitmap.
                    displayBitmap = BitmapUtilities.GetBitmapUsingPseudoColorLUT(
                        rawData, displayBitmap.Height, displayBitmap.Width, 3, m_pseudoColorLUT
                    );
                }
            }

            // For speed, don't bother advancing the lut if the values haven't changed
            IfNecessaryGenerateLut();
            UseLutToGenerateDisplayBmp();
            // The new bitmap shows up only when pbDisplay repaints.
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Applies the pseudocolour method chosen in the display dialog for this rebuild only;
        /// pseudocolorMethod is passed on later rebuilds, such as page changes.
        /// </summary>
        private void HandleRequestChangePseudoColoring(
            DisplaySettings sender,
            PseudocolorMethod pseudocolorMethodParam
        ) {
            ChangePseudoColoring(pseudocolorMethodParam);
        }

    #region Form Events
        /// <summary>
        /// Releases the TIFF reader, the bitmap and the histogram popup when the window closes; the
        /// close is never cancelled here.
        /// </summary>
        private void IDSImageLoader_FormClosing(object sender, FormClosingEventArgs e) {
            e.Cancel = false;

            // The reader is closed first and nulled so that no later page change can reach it.
            if (teldeviaTiffDotNet != null) {
                teldeviaTiffDotNet.Close();
                teldeviaTiffDotNet = null;
            }

            //Release resources (for some reason, .net doesn't seem to want to immediately release bitmaps, so we do it here)
            if (displayBitmap != null) {
                displayBitmap.Dispose();
                displayBitmap = null;
            }

            if (m_thorCamHistogram != null) {
                m_thorCamHistogram.Close();
                m_thorCamHistogram.Dispose();
                m_thorCamHistogram = null;
            }
        }

        /// <summary>
        /// Loads the pan and pen cursors once the form loads; if loading fails, UpdateCursor falls
        /// back to the No cursor for any cursor still null.
        /// </summary>
        private void IDSImageLoader_Load(object sender, EventArgs e) {
            try {
                SelectPanCursor();
                annotateCursor = new Cursor(GetType(), "pen-pro.cur");
                UpdateCursor();
            }
            catch (Exception ex) {
                MessageReporter.ReportMessage(
                    "Error starting image viewer: " + ex.Message, ex.ToString(),
                    MessageTypeHint.ExclamationMsg
                );
            }
        }

        /// <summary>
        /// Forwards wheel events that reach the form to the picture box zoom, so zooming works
        /// without focus on pbDisplay.
        /// </summary>
        private void IDSImageLoader_MouseWheel(object sender, MouseEventArgs e) {
            try {
                if (displayBitmap != null) {
                    pbDisplay_MouseWheel(sender, e);
                }
            }
            catch (Exception ex) {
                MessageReporter.ReportMessage(
                    "Error responding to the mouse wheel: " + ex.Message,
                    ex.ToString(), MessageTypeHint.ExclamationMsg
                );
            }
        }

    #endregion Form Events

    #region Display Methods

        /// <summary>
        /// Builds the display dialog as grey or colour from isColor with 8-bit data, connects its
        /// three events to this form and connects this form's two events back to it.
        /// </summary>
        private void InitializeDisplayDialog() {
            m_displaySettings = new DisplaySettings(
                this, !isColor, false, 
                false, MessageReporter, pseudocolorMethod, false, 8
            );
            m_displaySettings.Load +=
                (sender, args) => { PositionForm(m_displaySettings); };
            //
            // Connect up display settings controls
            //
            m_displaySettings.AutoscaleResetRangeRequested +=
                DisplaySettings_AutoscaleResetRangeRequested;
            m_displaySettings.IntensityRangeChanged +=
                DisplaySettings_HandleIntensityRangeChanged;
            m_displaySettings.RequestChangePseudocoloringEvent +=
                HandleRequestChangePseudoColoring;
            // The initial range given to the dialog is the full 8-bit scale of 0 to 255.
            m_displaySettings.SetData(
                0, 255, !isColor, null
            );

            // Subscribing here is what the post-construction timer waits for before it raises the
            // bit-depth event.
            ImageBitDepthChangedEvent += m_displaySettings.HandleImageBitDepthChanged;
            AutoScaleIntensityCompleteEvent += m_displaySettings.HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring;
        }

        /// <summary>
        /// Creates the histogram popup; its Load handler computes the histogram the first time it
        /// loads, and UpdatePage refreshes it on later pages while it is visible.
        /// </summary>
        private void InitializeHistogramDialog() {
            m_thorCamHistogram = new ThorCamHistogram(true, MessageReporter) {
                Owner = this,
                TopLevel = true,
                BackColor = BackColor
            };
            m_thorCamHistogram.Load += (o, args) => {
                if (rawData != null) {
                    m_thorCamHistogram.Visible = true;
                    Rectangle rect = new Rectangle(0, 0, m_imageWidth, m_imageHeight);
                    // rawData holds three samples a pixel, grey images too: grey shows the first.
                    Utilities.GenerateHistogram(
                        rawData, (uint)m_imageWidth, 3u, 8u, ImageDataFormat.RGB_Interleaved, rect,
                        out var hist
                    );
                    // Colour images get one histogram per channel; grey images get only the first
                    // channel's, because their three samples are equal.
                    m_thorCamHistogram.SetImageData(
                        rawData, isColor ? 3u : 1u, 8u,
                        isColor ? ImageDataFormat.RGB_Interleaved : ImageDataFormat.Grayscale, 0,
                        255, string.Empty, "Intensity", isColor ? hist : new[] { hist[0] }
                    );
                }
                PositionForm(m_thorCamHistogram);
            };
        }

        /// <summary>
        /// Runs once: it detaches, stops and disposes the timer on its first tick, and only when
        /// something has subscribed to ImageBitDepthChangedEvent does it announce 8-bit data.
        /// </summary>
        private void m_postFormConstructionTimer_Tick(object sender, EventArgs e) {
            try {
                if (ImageBitDepthChangedEvent != null) {
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;
                    ImageBitDepthChangedEvent(8);
                } else {
                    m_postFormConstructionTimer.Tick -= m_postFormConstructionTimer_Tick;
                    m_postFormConstructionTimer.Stop();
                    m_postFormConstructionTimer.Dispose();
                    m_postFormConstructionTimer = null;
                }

            }
            catch (Exception ex) {
                MessageReporter.ReportMessage(
                    ex.Message, ex.ToString(), MessageTypeHint.ExclamationMsg
                );
            }
        }





    #region PictureBox Events
        /// <summary>
        /// Paints the image with annotations through an off-screen buffer, then adds the profile
        /// lines and reticle in screen coordinates; errors are reported rather than thrown so that
        /// one bad paint does not end the viewer.
        /// </summary>
        private void pbDisplay_Paint(object sender, PaintEventArgs e) {
            // Object to use to draw a reticle circle.
            void drawReticleCircle(Graphics graphics, Pen RetPen, PointF Center, float Radius) {
                graphics.DrawEllipse(
                    RetPen, Center.X - Radius, Center.Y - Radius, 2 * Radius, 2 * Radius
                );
            }

            if (displayBitmap != null) {
                try {
                    Update_Rects();

                    // fullRect is still the 1x1 marker, so a fit-to-window view is computed before
                    // the first real paint.
                    if (Utilities.IsAlmostEqualTo(fullRect.Width, 1) && Utilities.IsAlmostEqualTo(fullRect.Height, 1)) {
                        // our rect is still set to the full frame, the client window probably isn't initialized.
                        // set the client window to fit comfortably in our display
                        float xRatio = (float)displayBitmap.Width / (float)pbDisplay.Width;
                        float yRatio = (float)displayBitmap.Height / (float)pbDisplay.Height;

                        // Take the greater of the two ratios and use it to set the size of the displayed image.
                        // For example, if the bitmap is 10x20 and the client control is 100x100, the x ratio will
                        // be 10/100 = .1 and the y ratio will be 20/100 = .2  .2 is greater, so we want to set our
                        // viewRect to 20x20, so that our control will be able to paint the whole image (it will be stretched 
                        // to fill the client area) without distorting it.
                        float boundingBox = Math.Max(xRatio, yRatio);

                        // viewRect's size is image pixels per screen pixel. For example, a
                        // 1000x500 image in a 500x500 box gives ratios 2 and 1, so the view
                        // becomes 2x2 and the image is painted 500x250.
                        viewRect = new RectangleF(0, 0, boundingBox, boundingBox);
                        Update_Rects();
                    }

                    #region Drawing Code

                    /* fullRect indicates where on the surface (or screen) we should draw the image.
                     * Nominally, we will choose this based on the ratio of displayBitmap.Width/pbDisplay.Width. We can
                     * choose the origin as 0,0 (as done here) but we don't have to. We could choose an origin such that
                     * the image is centered in the client area, for example.*/
                    Graphics g = e.Graphics;
                    // we use nearest neighbor intpolation so zooming in will just show the image larger, it won't
                    // attempt to interpolate between pixels:
                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    if (displayBitmap != null) {
                        // If bufferBMP doesn't already exist at the current size, create it
                        if (bufferBMP == null || bufferBMP.Size != displayBitmap.Size) {
                            bufferBMP = new Bitmap(
                                displayBitmap.Width, displayBitmap.Height, PixelFormat.Format32bppArgb
                            );
                        }
                    }

                    // The annotations are drawn at image resolution into the buffer, then the
                    // buffer is stretched into fullRect, so they keep their place on the image at
                    // any zoom.
                    using (Graphics bufferGraphics = Graphics.FromImage(bufferBMP)) {

                        // fill bufferBMP with a copy of displayBitmap at (0,0) onto bufferBMP at the full scale of displayBitmap
                        Verify.IsNotNull(displayBitmap, "displayBitmap");
                        bufferGraphics.DrawImage(displayBitmap, 0, 0, displayBitmap.Width, displayBitmap.Height);
                        DoDrawing(bufferGraphics);
                    }
                    // bufferBMP contains the originally sized copy of displayBitmap with all annotations drawn on it
                    // g scales/resamples bufferBMP to fit in fullRect. As the image is zoomed or panned, fullRect is updated
                    // and g_displayBMP updates accordingly
                    g.DrawImage(bufferBMP, fullRect);

                    // Draw our line profile(s) if we need to
                    if (showHorizontalLine) {
                        // The horizontal line is painted only while its profile window is visible,
                        // even when showHorizontalLine is set.
                        if (m_horizontalLineWindow?.Visible ?? false) {
                            g.DrawLine(Pens.Red, fullRect.Left, lineProfilePt.Y, fullRect.Right, lineProfilePt.Y);
                        }
                    }
                    if (showVerticalLine) {
                        if (m_verticalLineWindow?.Visible ?? false) {
                            g.DrawLine(Pens.Red, lineProfilePt.X, fullRect.Top, lineProfilePt.X, fullRect.Bottom);
                        }
                    }
                    // draw a reticle centered on the image
                    if (tsbReticle.Checked) {
                        // The reticle is centred on the painted image, not on the picture box, so
                        // it moves with pan and zoom.
                        PointF reticleCenter = new PointF(fullRect.X + fullRect.Width / 2, fullRect.Y + fullRect.Height / 2);
                        g.DrawLine(Pens.Cyan, fullRect.Left, reticleCenter.Y, fullRect.Right, reticleCenter.Y);
                        g.DrawLine(Pens.Cyan, reticleCenter.X, fullRect.Top, reticleCenter.X, fullRect.Bottom);
                        // The circle radii are 1/8 to 4/8 of the shorter side. For example, with
                        // fullRect 500x250 they are 31.25, 62.5, 93.75 and 125, and the last
                        // touches the top and bottom edges.
                        drawReticleCircle(g, Pens.Cyan, reticleCenter, (Math.Min(fullRect.Width, fullRect.Height) * 1) / 8);
                        drawReticleCircle(g, Pens.Cyan, reticleCenter, (Math.Min(fullRect.Width, fullRect.Height) * 2) / 8);
                        drawReticleCircle(g, Pens.Cyan, reticleCenter, (Math.Min(fullRect.Width, fullRect.Height) * 3) / 8);
                        drawReticleCircle(g, Pens.Cyan, reticleCenter, (Math.Min(fullRect.Width, fullRect.Height) * 4) / 8);

                    }
                    #endregion Drawing Code
                }
                catch (Exception ex) {
                    MessageReporter.ReportMessage(
                        "Painting error: " + ex.Message, ex.ToString(), MessageTypeHint.ExclamationMsg
                    );
                }
            }
        }

        private void pbDisplay_Resize(object sender, EventArgs e) {
        }

        /// <summary>
        /// Do the initial profile position right in the center of the image if there isn't a profile for the appropriate axis.
        /// </summary>
        private void PerformProfile() {
            // Function to set profile to center of image
            void SetProfileToImageMidpoint() {
                // Set the view rectangle so that it is is centered on the image midpoint.
                float xRatio = (float)displayBitmap.Width / pbDisplay.Width;
                float yRatio = (float)displayBitmap.Height / pbDisplay.Height;

                // Take the greater of the two ratios and use it to set the size of the displayed image.
                // For example, if the bitmap is 10x20 and the client control is 100x100, the x ratio will
                // be 10/100 = .1 and the y ratio will be 20/100 = .2  .2 is greater, so we want to set our
                // viewRect to 20x20, so that our control will be able to paint the whole image (it will be stretched 
                // to fill the client area) without distorting it.
                float boundingBox = Math.Max(xRatio, yRatio);

                viewRect = new RectangleF(0, 0, boundingBox, boundingBox);
                Update_Rects();
                // After a fit, fullRect starts at 0,0, so half its width and height is the screen
                // point over the image centre.
                lineProfilePt.X = (int)(fullRect.Width / 2);
                lineProfilePt.Y = (int)(fullRect.Height / 2);
            }
            // Only a profile window that is visible and has not yet profiled an image has its line
            // reset to the centre; later toggles keep the last position.
            if ((m_verticalLineWindow?.Visible ?? false) && (!m_verticalLineWindow.FirstImageProfiled)) {
                SetProfileToImageMidpoint();
                showVerticalLine = true;
            }
            if ((m_horizontalLineWindow?.Visible ?? false) && (!m_horizontalLineWindow.FirstImageProfiled)) {
                SetProfileToImageMidpoint();
                showHorizontalLine = true;
            }
            UpdateLineProfiles(true, true);
        }
        #endregion PictureBox Events

        #region IThorImageLoader Members


        #endregion
        #region IPlugin_V1 Members

        void PluginEvents_Host_HostEnabledEvent(IPluginHost_v1 handle, bool Enable) {
        }

        void PluginEvents_Host_OverlayFromPluginEvent(IPluginHost_v1 handle, Bitmap BMP) {
        }

        void PluginEvents_Host_PluginClosingEvent(IPluginHost_v1 handle, Form sender) {
        }

        /// <summary>
        /// Repaints only when the event names this host, since the host events are shared by all
        /// hosts.
        /// </summary>
        void PluginEvents_Host_RepaintDisplayEvent(IPluginHost_v1 handle) {
            if (handle == this) {
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Clears this viewer's tally dots; other hosts' reset events are ignored.
        /// </summary>
        void PluginEvents_Host_ResetClickCounterPointsEvent(IPluginHost_v1 handle) {
            if (handle == this) {
                clickPts.Clear();
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Position the form in the (hopefully) most convenient location on the screen according
        /// to lots of logic which probably should be revisited.
        /// </summary>
        /// <param name="formDialog"></param>
        private void PositionForm(Form formDialog) {
            // The form's Tag stores the main window location at which the popup was last placed.
            // The popup is moved back to its default spot only when the main window has moved
            // since then, so a popup the user dragged stays put otherwise.
            formDialog.StartPosition = FormStartPosition.Manual;
            if (formDialog.Tag != null) {
                Point tag = (Point)formDialog.Tag;
                Point locationAsPoint = new Point(Location.X, Location.Y);
                if (tag != locationAsPoint) {
                    formDialog.Location = GetPopupStartPosition(formDialog);
                    formDialog.Tag = locationAsPoint;
                }
            } else {
                // Put this pop up the first time.
                formDialog.Location = GetPopupStartPosition(formDialog);
                formDialog.Tag = new Point(Location.X, Location.Y);
            }
        }

        private void SelectPanCursor() {
            // Colour and grey images use different pan cursor resources; the grey one is built
            // from resource bytes in a stream.
            if (isColor) {
                panCursor = new Cursor(GetType(), "cursor_pan.cur");
            } else {
                using (var stream = new MemoryStream(Resources.cursor_pan2)) {
                    panCursor = new Cursor(stream);
                }
            }
        }

        /// <summary>
        /// Hides the help text and spacer when the help label's top-left corner falls inside any
        /// other label, and shows them again once the strip is wide enough for all labels plus the
        /// help text.
        /// </summary>
        private void statusStrip_Paint(object sender, PaintEventArgs e) {
            // Make sure the help text isn't overlapping any other part of the status bar
            Rectangle helpRect = tsslSpacer.Bounds;
            // Each test reassigns helpRect to the next label's bounds inside the condition, so one
            // if checks the spacer, the three intensity labels and the mouse-position label in
            // turn.
            if (
                helpRect.Contains(tsslHelpText.Bounds.Location) ||
                ((helpRect = tsslIntensityValue1.Bounds)
                  .Contains(tsslHelpText.Bounds.Location)) ||
                ((helpRect = tsslIntensityValue2.Bounds)
                  .Contains(tsslHelpText.Bounds.Location)) ||
                ((helpRect = tsslIntensityValue3.Bounds)
                  .Contains(tsslHelpText.Bounds.Location)) ||
                ((helpRect = tsslMousePosition.Bounds)
                  .Contains(tsslHelpText.Bounds.Location))
            ) {
                tsslHelpText.Visible = false;
                tsslSpacer.Visible = false;
            }
            else if (
                !tsslHelpText.Visible &&
                statusStrip.Width - tsslHelpText.Width > tsAnnotations.Width * 2 +
                                                            tsslMousePosition.Width +
                                                            tsslIntensityValue1.Width +
                                                            tsslIntensityValue2.Width +
                                                            tsslIntensityValue3.Width
            ) {
                tsslHelpText.Visible = true;
                tsslSpacer.Visible = true;
            }
        }

        /// <summary>
        /// Gives the toolbar focus as soon as the mouse enters it.
        /// </summary>
        private void toolStrip1_MouseEnter(object sender, EventArgs e) {
            tsMain.Focus();
        }

        /// <summary>
        /// Leaving annotation mode first keeps left clicks from starting annotations while the
        /// counter is in use; the counter is positioned only when it is being switched on.
        /// </summary>
        private void tsbClickerCounter_Click(object sender, EventArgs e) {
            Clear_Annotate_Display();
            if (!clickCounter.IsActive) {
                PositionForm(clickCounter);
            }
            clickCounter.IsActive = !clickCounter.IsActive;
        }

        /// <summary>
        /// Toggles the histogram popup and positions it before each show.
        /// </summary>
        private void tsbHistogram_Click(object sender, EventArgs e) {
            Clear_Annotate_Display();
            //Show histo
            if (!m_thorCamHistogram.Visible) {
                PositionForm(m_thorCamHistogram);
                m_thorCamHistogram.Show();
            } else {
                m_thorCamHistogram.Hide();
            }
        }

        /// <summary>
        /// Opening a profile window also runs PerformProfile, which centres the line the first time
        /// and sends the first profile.
        /// </summary>
        private void tsbLineHorizontal_Click(object sender, EventArgs e) {
            Clear_Annotate_Display();
            if (!m_horizontalLineWindow.Visible) {
                PositionForm(m_horizontalLineWindow);
                m_horizontalLineWindow.Show();
                PerformProfile();
            }
            else {
                m_horizontalLineWindow.Hide();
            }
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Same toggle as the horizontal profile, for the vertical profile window.
        /// </summary>
        private void tsbLineVertical_Click(object sender, EventArgs e) {
            Clear_Annotate_Display();
            if (!m_verticalLineWindow.Visible) {
                PositionForm(m_verticalLineWindow);
                m_verticalLineWindow.Show();
                PerformProfile();
            }
            else {
                m_verticalLineWindow.Hide();
            }
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// The peek is positioned only when it is being switched on; switching it off leaves its
        /// location alone.
        /// </summary>
        private void tsbPixelPeek_Click(object sender, EventArgs e) {
            if (!peek.IsActive) {
                PositionForm(peek);
            }
            peek.IsActive = !peek.IsActive;
        }


        /// <summary>
        /// The reticle state is the button's Checked flag, which pbDisplay_Paint reads on the next
        /// repaint.
        /// </summary>
        private void tsbReticle_Click(object sender, EventArgs e) {
            try {
                tsbReticle.Checked = !tsbReticle.Checked;
                pbDisplay.Invalidate();
            }
            catch(Exception ex) {
                MessageReporter.ReportMessage(
                    ex.Message, ex.ToString(), MessageTypeHint.ExclamationMsg
                );
            }

        }

        /// <summary>
        /// Asks for a file name and format, then writes either the annotated display bitmap in the
        /// chosen image format or the raw samples as an LZW TIFF without annotations.
        /// </summary>
        private void tsbSaveImage_Click(object sender, EventArgs e) {
            void SaveAnnotatedImage(string filePath, ImageFormat imageFormat) {
                // The annotations are drawn onto a clone, so displayBitmap itself never receives
                // them and stays clean for later repaints.
                using (Bitmap bufferBitmap = (Bitmap)displayBitmap.Clone()) {
                    using (Graphics bufferGraphics = Graphics.FromImage(bufferBitmap)) {
                        bufferGraphics.DrawImage(
                            displayBitmap, 0, 0, displayBitmap.Width, displayBitmap.Height
                        );
                        DoDrawing(bufferGraphics);
                    }
                    bufferBitmap.Save(filePath, imageFormat);
                }
            }
            void SaveSingleImageTiff(string filePath, IMAGE_COMPRESSION_ALG tiffCompressionMethod) { 

                // The raw-data TIFF takes rawData at 8 bits, with 3 channels for colour images and
                // 1 for grey ones; write errors are reported, not thrown.
                ImageWriteConfiguration imageConfig = new ImageWriteConfiguration {
                    ImageWritePath = filePath, Width = m_imageWidth, Height = m_imageHeight, BitsPerChannel = 8,
                    ChannelCount = (short)(isColor ? 3 : 1), Compression = tiffCompressionMethod,
                    RawMultiChannelData = rawData
                };

                IImageWriter tiffWriter = TiffWriterFactory.CreateTiffFileWriter();
                try {
                    tiffWriter.WriteSingleImage(imageConfig, MessageReporter);
                } catch (Exception ex) {
                    MessageReporter.ReportMessage("Could not save tiff file '" + imageConfig.ImageWritePath + "' from image viewer: " + ex.Message, ex.ToString(), MessageTypeHint.ExclamationMsg);
                }
            }

            SaveFileDialog SFD = new SaveFileDialog {
                Filter = "8-bit TIFF with Annotations (*.tif)|*.tif|" +
                         "8-bit TIFF without Annotations using LZW compression (*.tif)|*.tif|" +
                         "8-bit JPEG with Annotations (*.jpg)|*.jpg|" +
                         "8-bit PNG with Annotations (*.png)|*.png|" +
                         "8-bit BMP with Annotations (*.bmp)|*.bmp"
            };
            if (SFD.ShowDialog() != DialogResult.OK)
                return;

            // save the image without annotations as an LZW compressed tiff
            if (SFD.FilterIndex == 2) {
                SaveSingleImageTiff(SFD.FileName, IMAGE_COMPRESSION_ALG.LZW);
                return;
            }

            switch (SFD.FilterIndex) {
            case 1:
                // save annotated image as a tiff
                SaveAnnotatedImage(SFD.FileName, ImageFormat.Tiff);
                break;
            case 3:
                // save annotated image as a jpg
                SaveAnnotatedImage(SFD.FileName, ImageFormat.Jpeg);
                break;
            case 4:
                // save annotated image as a png
                SaveAnnotatedImage(SFD.FileName, ImageFormat.Png);
                break;
            case 5:
                // save annotated image as a bmp
                SaveAnnotatedImage(SFD.FileName, ImageFormat.Bmp);
                break;
            }
        }

        /// <summary>
        /// Toggles the display-settings popup and positions it before each show.
        /// </summary>
        private void tsbSettings_Click(object sender, EventArgs e) {
            if (!m_displaySettings.Visible) {
                PositionForm(m_displaySettings);
                m_displaySettings.Show();
            }
            else {
                m_displaySettings.Hide();
            }
        }

        /// <summary>
        /// A 1x1 view maps one image pixel to one screen pixel; only the scale changes, and the pan
        /// is reset to the top-left.
        /// </summary>
        private void tspFit1to1_Click(object sender, EventArgs e) {
            if (displayBitmap != null) {
                viewRect = new RectangleF(0, 0, 1, 1);
                Update_Rects();
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// A 2x2 view shows two image pixels per screen pixel, so the image is painted at half
        /// size.
        /// </summary>
        private void tspFit1to2_Click(object sender, EventArgs e) {
            if (displayBitmap != null) {
                viewRect = new RectangleF(0, 0, 2, 2);
                Update_Rects();
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Scales by the larger of the width and height ratios so the whole image fits without
        /// distortion. For example, a 1000x500 image in a 500x500 box gets a 2x2 view and is
        /// painted 500x250 at the top-left.
        /// </summary>
        private void tspFitWindow_Click(object sender, EventArgs e) {
            if (displayBitmap != null) {
                float xRatio = (float)m_imageWidth / pbDisplay.Width;
                float yRatio = (float)m_imageHeight / pbDisplay.Height;
                float boundingBox = Math.Max(xRatio, yRatio);
                viewRect = new RectangleF(0, 0, boundingBox, boundingBox);
                Update_Rects();
                pbDisplay.Invalidate();
            }
        }
        #endregion Display Methods

        /// <summary>
        /// Sends the current page's samples to the pixel peek with the image size, the colour or
        /// grey layout, and an 8-bit range of 0 to 255.
        /// </summary>
        private void Update_Peek() {
            peek?.SetData(
                rawData, m_imageWidth, m_imageHeight, isColor
                                                       ? LineProfileWindow.DataStructure.RGB_24Bit
                                                       : LineProfileWindow.DataStructure.RGB_GRAY_24Bit, 0, 255,
                8, string.Empty
            );
        }

        /// <summary>
        /// Falls back to the No cursor when the pan or pen cursor failed to load.
        /// </summary>
        private void UpdateCursor() {
            // Use the pan cursor when not annotating, the text cursor for text and the pen cursor otherwise.
            switch (annotateMode) {
            case AnnotationMode.NONE:
                pbDisplay.Cursor = panCursor ?? Cursors.No;
                break;
            case AnnotationMode.TEXT:
                pbDisplay.Cursor = Cursors.IBeam;
                break;
            default:
                pbDisplay.Cursor = annotateCursor ?? Cursors.No;
                break;
            }
        }

        /// <summary>
        /// Sends a row or column of rawData at the crosshair to the matching profile window. Each
        /// one needs the crosshair over the image, its window visible, its show flag set and its
        /// argument true; after both it repaints.
        /// </summary>
        void UpdateLineProfiles(bool isUpdateHorizontalProfile, bool isUpdateVerticalProfile) {
            if (rawData != null) {
                if (Convert_Mouse_To_Image_Coord(lineProfilePt, out Point ImgPt) && IsInImage(ImgPt) &&
                    (m_horizontalLineWindow?.Visible ?? false) && showHorizontalLine && isUpdateHorizontalProfile) {
                    // A row is one contiguous run of width x 3 samples starting at Y x width x 3.
                    // For example, width 4 and Y = 2 copy samples 24 to 35.
                    ushort[] line = new ushort[m_imageWidth * 3];
                    for (int i = 0; i < line.Length; i++)
                        line[i] = rawData[ImgPt.Y * m_imageWidth * 3 + i];
                    m_horizontalLineWindow.SetData(
                        line, 255, isColor
                                    ? LineProfileWindow.DataStructure.RGB_24Bit
                                    : LineProfileWindow.DataStructure.RGB_GRAY_24Bit, 0, 255,
                        8, string.Empty, string.Empty
                    );
                }
                if (Convert_Mouse_To_Image_Coord(lineProfilePt, out ImgPt) && IsInImage(ImgPt) &&
                    (m_verticalLineWindow?.Visible ?? false) && showVerticalLine && isUpdateVerticalProfile) {
                    // A column takes the triple at column X from each row. For example, width 4, X
                    // = 1 and row 2 read samples 27 to 29, since 2 x 4 x 3 + 3 x 1 = 27.
                    ushort[] line = new ushort[m_imageHeight * 3];
                    for (int i = 0; i < line.Length; i += 3) {
                        line[i] = rawData[i / 3 * m_imageWidth * 3 + 3 * ImgPt.X];
                        line[i + 1] = rawData[i / 3 * m_imageWidth * 3 + 3 * ImgPt.X + 1];
                        line[i + 2] = rawData[i / 3 * m_imageWidth * 3 + 3 * ImgPt.X + 2];
                    }
                    m_verticalLineWindow.SetData(
                        line, 255, isColor
                                    ? LineProfileWindow.DataStructure.RGB_24Bit
                                    : LineProfileWindow.DataStructure.RGB_GRAY_24Bit, 0, 255,
                        8, string.Empty, string.Empty
                    );
                }
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Recomputes fullRect from viewRect and the picture box size, then moves roiRect and
        /// lineProfilePt by the same scale and shift so that they stay over the same image point.
        /// It does nothing without a bitmap.
        /// </summary>
        void Update_Rects() {
            if (displayBitmap != null) {
                RectangleF oldFullRect = fullRect;
                // The pan offset in viewRect becomes a screen offset. For example, viewRect.X =
                // -0.4, width 2 and a 500-pixel box give fullRect.X = 100, so the image starts 100
                // pixels right of the box edge.
                float left = fullRect.X =
                    -((int)Math.Round(viewRect.X * pbDisplay.Width / viewRect.Width));
                float top = fullRect.Y =
                    -((int)Math.Round(viewRect.Y * pbDisplay.Height / viewRect.Height));
                float width = fullRect.Width = (int)Math.Round(m_imageWidth / viewRect.Width);
                float height = fullRect.Height = (int)Math.Round(m_imageHeight / viewRect.Height);
                fullRect = new RectangleF(left, top, width, height);
                // Scale from the old to the new painted size. For example, going from 500x250 to
                // 1000x500 gives factor 2, and a crosshair at (100, 50) with both origins at 0
                // moves to (200, 100).
                float factorX = fullRect.Width / oldFullRect.Width;
                float factorY = fullRect.Height / oldFullRect.Height;
                float dX = roiRect.X - oldFullRect.X;
                float dY = roiRect.Y - oldFullRect.Y;
                roiRect = new RectangleF(
                    fullRect.X + dX * factorX, fullRect.Y + dY * factorY,
                    roiRect.Width * factorX, roiRect.Height * factorY
                );
                lineProfilePt = new Point {
                    X = (int)Math.Round(fullRect.X + (lineProfilePt.X - oldFullRect.X) * factorX),
                    Y = (int)Math.Round(fullRect.Y + (lineProfilePt.Y - oldFullRect.Y) * factorY)
                };
            }
        }

        /// <summary>
        /// Maps a picture box point to image pixels by its share of fullRect. The point is always
        /// computed, but true is returned only when a bitmap exists and the point lies inside
        /// fullRect.
        /// </summary>
        bool Convert_Mouse_To_Image_Coord(Point PtMouse, out Point ImgPt) {
            // For example, fullRect (100, 0, 500, 250) over a 1000x500 image maps the mouse at
            // (350, 125) to pixel (500, 250). Rounding can reach the width itself when zoomed in,
            // which is why callers also check IsInImage.
            int ImgPtX = (int)Math.Round(
                m_imageWidth * (PtMouse.X - fullRect.X) /
                fullRect.Width
            );
            int ImgPtY = (int)Math.Round(
                m_imageHeight * (PtMouse.Y - fullRect.Y) /
                fullRect.Height
            );
            ImgPt = new Point(ImgPtX, ImgPtY);
            return displayBitmap != null && fullRect.Contains(PtMouse);
        }

        /// <summary>
        /// Left click with Shift adds a tally point and starts dragging the profile crosshair; left
        /// click without Shift pans, or starts an annotation in an annotation mode; any other
        /// button leaves annotation mode.
        /// </summary>
        void pbDisplay_MouseDown(object sender, MouseEventArgs e) {
            pbDisplay.Focus();
            if (e.Button == MouseButtons.Left) {
                // Used only to get ImgPt for plugins. Otherwises needless.
                Convert_Mouse_To_Image_Coord(e.Location, out Point ImgPt);

                // Left button click doesn't do a pan if "shift" is hit. It instead adds a click
                // if the Tally counter is up and changes the pixel peek and line profile positions.
                if (Control.ModifierKeys == Keys.Shift) {
                    if(clickCounter.IsActive) {
                        clickCounter.AddClick();
                        // The tally point is stored in image pixels, whether or not the click was
                        // inside the image.
                        clickPts.Add(ImgPt);
                    }
                    IsDraggingLineProfile = true;
                }
                else { //No shift key pressed, so go on with regular operation. 
                    ptGrab = (PointF)e.Location;
                    if (annotateMode == AnnotationMode.NONE) {
                        // The mouse must be moved for us to pan.
                        dragZoom = true;

                        // Update the cross hair location.
                        if (Convert_Mouse_To_Image_Coord(e.Location, out ImgPt)) {
                            showHorizontalLine = true;
                            showVerticalLine = true;
                            lineProfilePt = e.Location;
                            UpdateLineProfiles(true, true);

                            // Inform ThorCam plugins if the left mouse button
                            // was pressed within the image area.
                            PluginEvents.Host_MouseDown(
                                this,
                                new MouseEventArgs(
                                    e.Button, e.Clicks, ImgPt.X,
                                    ImgPt.Y, e.Delta
                                )
                            );
                        }
                        else {
                            showHorizontalLine = false;
                            showVerticalLine = false;
                        }
                    }
                    else {
                        /* Depending on the mode, add an object to the annotation list and call its
                         * position form with a delegate.*/
                        if (annotateMode == AnnotationMode.FREE_LINE) {
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.FREE_LINE, annotationColor,
                                    ImgPt, null
                                )
                            );
                        } else if (annotateMode == AnnotationMode.LINE) {
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.LINE, annotationColor, ImgPt, null
                                )
                            );
                        } else if (annotateMode == AnnotationMode.ROI_CIRCLE) {
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.CIRCLE, annotationColor, ImgPt, null
                                )
                            );
                        } else if (annotateMode == AnnotationMode.ROI_RECT) {
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.RECTANGLE, annotationColor, ImgPt, null
                                )
                            );
                        } else if (annotateMode == AnnotationMode.TEXT) {
                            // Text and time-stamp annotations receive PositionForm as their
                            // callback; the other kinds receive null.
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.TEXT, annotationColor, ImgPt,
                                    PositionForm
                                )
                            );
                        } else if (annotateMode == AnnotationMode.MEASURE_LINE) {
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.MEASURE_LINE, annotationColor,
                                    ImgPt, null
                                )
                            );
                        } else if (annotateMode == AnnotationMode.TIME_STAMP) {
                            annotationObjects.Add(
                                new AnnotationObject(
                                    AnnotationType.TIME_STAMP, annotationColor, ImgPt,
                                    PositionForm
                                )
                            );
                        }
                        // Set after the new object is added, so that mouse moves extend the
                        // annotation just created.
                        drawAnnotation = true;
                    }
                }
            } else {
                // Any non-left button returns to pan mode and parks roiRect off-screen again.
                Clear_Annotate_Display();
                roiRect = new Rectangle(-2, -2, 1, 1);
            }
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Refreshes the status bar, then pans, extends the current annotation, or updates the peek
        /// and dragged crosshair, in that order of priority.
        /// </summary>
        void pbDisplay_MouseMove(object sender, MouseEventArgs e) {
            Convert_Mouse_To_Image_Coord(e.Location, out Point imagePosition);
            UpdateStatusBarImagePosition(imagePosition);
            UpdateStatusBarPixelData(imagePosition);
            if (dragZoom) //pan
            {
                // The drag distance is taken as a fraction of the box and scaled by viewRect's
                // size, which moves the image exactly with the mouse. For example, a 100-pixel
                // drag in a 500-pixel box with view width 2 moves viewRect.X by -0.4 and
                // fullRect.X by +100.
                var dX = (e.X - ptGrab.X) / pbDisplay.Width;
                var dY = (e.Y - ptGrab.Y) / pbDisplay.Height;
                // ptGrab moves to the current point so that the next move pans only by the new
                // distance.
                ptGrab = (PointF)e.Location;
                viewRect = new RectangleF(viewRect.X - (viewRect.Width * dX), viewRect.Y - (viewRect.Height * dY), viewRect.Width, viewRect.Height);
                Update_Rects();
                pbDisplay.Invalidate();
            }
            else if (
                annotateMode != AnnotationMode.NONE && drawAnnotation
            ) //append current point to current annotation
            {
                // Points are added in image pixels, also when the mouse has left the image.
                annotationObjects[annotationObjects.Count - 1].AddPoint(imagePosition);
                pbDisplay.Invalidate(); // Update the display.
            }
            else {
                //Pixel peek tooltip
                peek?.UpdateMouseLocation(imagePosition);

                // Draw the XY line, if we are supposed to.
                if (IsDraggingLineProfile) {
                    showHorizontalLine = true;
                    showVerticalLine = true;
                    lineProfilePt = e.Location;
                    UpdateLineProfiles(true, true);
                }
            }
        }

        /// <summary>
        /// True only for pixel coordinates from 0 to width - 1 and 0 to height - 1; all indexing
        /// into rawData from mouse positions passes through this check first.
        /// </summary>
        private bool IsInImage(Point imagePosition) {
            // Make sure we are inside the image.
            if (
                imagePosition.X < 0 || imagePosition.X >= m_imageWidth ||
                (imagePosition.Y < 0) || imagePosition.Y >= m_imageHeight
            ) {
               return false;
            }

            return true;
        }

        //
        //  UpdateStatusBarImagePosition() - Update the status bar with the X and Y positions of the mouse cursor.
        //
        private void UpdateStatusBarImagePosition(Point imagePosition) {
            if (!IsInImage(imagePosition)) {
                return;
            }

            // Set the widths of the status bar items relative to the current font
            SetStatusBarLabelWidth("X = 5000  Y = 5000 ", tsslMousePosition);

            // Update the X and Y values of the mouse cursor position.
            tsslMousePosition.Text =
                String.Concat(new String[] {
                    "X = ", imagePosition.X.ToString(),
                    "  Y = ", imagePosition.Y.ToString()
                });
        }

        private void UpdateStatusBarPixelData(Point imagePosition) {
            // Make sure we are inside the image.
            if (!IsInImage(imagePosition)) {
                return;
            }


            if (!isColor) {
                SetStatusBarLabelWidth("I = 255 ", tsslIntensityValue1);

                // Update the intensity display. 
                tsslIntensityValue1.Text =
                    "I = " + rawData[m_imageWidth * 3 * imagePosition.Y + imagePosition.X * 3];

                tsslIntensityValue2.Visible = false;
                tsslIntensityValue3.Visible = false;
                return;
            }

            // Index of the pixel's R sample. For example, width 4 at pixel (1, 2) gives 4 x 3 x 2
            // + 1 x 3 = 27, so R, G and B are samples 27, 28 and 29.
            var firstIndex = m_imageWidth * 3 * imagePosition.Y + imagePosition.X * 3;

            tsslIntensityValue2.Visible = true;
            tsslIntensityValue3.Visible = true;

            SetStatusBarLabelWidth("R = 255 ", tsslIntensityValue1);
            SetStatusBarLabelWidth("G = 255 ", tsslIntensityValue2);
            SetStatusBarLabelWidth("B = 255 ", tsslIntensityValue3);

            tsslIntensityValue1.Text = "R = " + rawData[firstIndex];
            tsslIntensityValue2.Text = "G = " + rawData[firstIndex + 1];
            tsslIntensityValue3.Text = "B = " + rawData[firstIndex + 2];
        }

        //
        // Update the help text on the status bar to reflect the current mouse mode.
        //
        private void UpdateStatusBarHelpText() {
            // The text is rebuilt from scratch so that the mode-dependent hint replaces the
            // previous one instead of stacking up.
            tsslHelpText.Text = "Use mouse wheel to zoom";

            if (annotateMode == AnnotationMode.NONE) {
                tsslHelpText.Text += ", left click to pan";
            }

            if (annotateMode != AnnotationMode.NONE) {
                tsslHelpText.Text += ", right click to return to pan mode";
            }
        }

        //
        // Sets the important characteristics for the status window display.
        //
        private void SetStatusBarLabelWidth(
            string seedString,
            ToolStripStatusLabel statusBarLabel
        ) {
            // Set the widths of the status bar items relative to the current font
            Int32 labelWidth = TextRenderer.MeasureText(seedString, statusBarLabel.Font).Width;
            // Only update the width if it is necessary
            if (statusBarLabel.Width != labelWidth) {
                // The width is set only when it differs, so mouse moves do not trigger needless
                // layout passes of the status strip.
                statusBarLabel.Width = labelWidth;
            }
        }

        /// <summary>
        /// Any button release ends a pan or annotation stroke; only the left button ends a
        /// crosshair drag, since only the left button starts one.
        /// </summary>
        void pbDisplay_MouseUp(object sender, MouseEventArgs e) {
            drawAnnotation = false;
            dragZoom = false;
            if (e.Button == MouseButtons.Left) {
                IsDraggingLineProfile = false;
            }
        }

        bool IsDraggingLineProfile { get; set; } = false;

        /// <summary>
        /// Zooms around the point under the mouse, by 10% of the view size per wheel step: a
        /// positive delta shrinks viewRect by 0.9 (zoom in), a negative one grows it by 1/0.9 (zoom
        /// out).
        /// </summary>
        void pbDisplay_MouseWheel(object sender, MouseEventArgs e) {
            if (displayBitmap != null) {
                float scale = .9f;
                if (e.Delta < 0) {
                    scale = 1 / scale;
                }
                float w = scale * viewRect.Width;
                float h = scale * viewRect.Height;
                int minScreenWidth = pbDisplay.Width / 4;
                int minScreenHeight = pbDisplay.Height / 4;

                // This check ensures we don't zoom out so far that one of the dimensions
                // becomes visually 0.
                if (scale > 1 && fullRect.Width < minScreenWidth && fullRect.Height < minScreenHeight) {
                    return;
                }
                // Compute the zoom center in image position.
                float cX = ((float)e.X / pbDisplay.Width) * viewRect.Width + viewRect.X;
                float cY = ((float)e.Y / pbDisplay.Height) * viewRect.Height + viewRect.Y;
                // Compute the current view center.
                float centerX = viewRect.X + (viewRect.Width / 2);
                float centerY = viewRect.Y + (viewRect.Height / 2);
                // For example, a 2x2 view, a 500-pixel box and the mouse at the middle give a
                // point at 1 and a centre at 1, so zooming in gives the view (0.1, 0.1, 1.8, 1.8)
                // with the image centre still under the mouse.
                float newCenterX = scale * (centerX - cX) + cX;
                float newCenterY = scale * (centerY - cY) + cY;
                viewRect = new RectangleF(
                    newCenterX - (w / 2), newCenterY - (h / 2),
                    w, h
                );
                Update_Rects();
                pbDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Leaves annotation mode and unchecks every drawing button; each tool button calls it
        /// first so that at most one tool is checked at a time.
        /// </summary>
        void Clear_Annotate_Display() {
            AnnotateMode = AnnotationMode.NONE;
            tsbDrawCircle.Checked = false;
            tsbDrawFreehandLine.Checked = false;
            tsbDrawLine.Checked = false;
            tsbDrawRectangle.Checked = false;
            tsbDrawText.Checked = false;
            tsbDrawMeasureLine.Checked = false;
            tsbDrawTimeStamp.Checked = false;
        }

        private void tsbDrawFreehandLine_Click(object sender, EventArgs e) {
            // The new state is read before Clear_Annotate_Display unchecks the button; a second
            // click on a checked tool turns it off and returns to pan mode.
            bool isOn = !tsbDrawFreehandLine.Checked;
            Clear_Annotate_Display();
            tsbDrawFreehandLine.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.FREE_LINE : AnnotationMode.NONE;
        }

        private void tsbDrawLine_Click(object sender, EventArgs e) {
            bool isOn = !tsbDrawLine.Checked;
            Clear_Annotate_Display();
            tsbDrawLine.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.LINE : AnnotationMode.NONE;
        }

        private void tsbDrawRectangle_Click(object sender, EventArgs e) {
            bool isOn = !tsbDrawRectangle.Checked;
            Clear_Annotate_Display();
            tsbDrawRectangle.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.ROI_RECT : AnnotationMode.NONE;
        }

        private void tsbDrawCircle_Click(object sender, EventArgs e) {
            bool isOn = !tsbDrawCircle.Checked;
            Clear_Annotate_Display();
            tsbDrawCircle.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.ROI_CIRCLE : AnnotationMode.NONE;
        }

        private void tsbDrawText_Click(object sender, EventArgs e) {
            bool isOn = !tsbDrawText.Checked;
            Clear_Annotate_Display();
            tsbDrawText.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.TEXT : AnnotationMode.NONE;
        }

        private void tsbChooseColor_Click(object sender, EventArgs e) {
            // Only a confirmed choice changes the colour, and it applies to annotations drawn
            // after it; earlier annotations keep their colour.
            ColorDialog CSD = new ColorDialog { Color = annotationColor };
            if (CSD.ShowDialog() != DialogResult.OK) {
                return;
            }
            annotationColor = CSD.Color;
        }

        private void tsbDrawTimeStamp_Click(object sender, EventArgs e) {
            bool isOn = !tsbDrawTimeStamp.Checked;
            Clear_Annotate_Display();
            tsbDrawTimeStamp.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.TIME_STAMP : AnnotationMode.NONE;
        }

        /// <summary>
        /// Removes the last annotation and leaves the tool of that annotation's kind selected, so
        /// the user can redraw it at once; with no annotations it only returns to pan mode.
        /// </summary>
        private void tsbClearAnnotations_Click(object sender, EventArgs e) {
            drawAnnotation = false;
            if (annotationObjects.Count > 0) {
                // keep track of the type of item and restore the tool to that mode
                AnnotationType itemType = annotationObjects[annotationObjects.Count - 1].AType;

                // Remove the last annotation from the list ("undo")
                annotationObjects.RemoveAt(annotationObjects.Count - 1);
                Clear_Annotate_Display();
                AnnotateMode = AnnotationMode.NONE;
                pbDisplay.Invalidate(); // Update the display.

                // restore the annotation toolbox to remain in the same "mode"
                switch (itemType) {
                case AnnotationType.CIRCLE:
                    AnnotateMode = AnnotationMode.ROI_CIRCLE;
                    tsbDrawCircle.Checked = true;
                    break;
                case AnnotationType.FREE_LINE:
                    AnnotateMode = AnnotationMode.FREE_LINE;
                    tsbDrawFreehandLine.Checked = true;
                    break;
                case AnnotationType.LINE:
                    AnnotateMode = AnnotationMode.LINE;
                    tsbDrawLine.Checked = true;
                    break;
                case AnnotationType.RECTANGLE:
                    AnnotateMode = AnnotationMode.ROI_RECT;
                    tsbDrawRectangle.Checked = true;
                    break;
                case AnnotationType.TEXT:
                    AnnotateMode = AnnotationMode.TEXT;
                    tsbDrawText.Checked = true;
                    break;
                case AnnotationType.MEASURE_LINE:
                    AnnotateMode = AnnotationMode.MEASURE_LINE;
                    tsbDrawMeasureLine.Checked = true;
                    break;
                case AnnotationType.TIME_STAMP:
                    AnnotateMode = AnnotationMode.TIME_STAMP;
                    tsbDrawTimeStamp.Checked = true;
                    break;
                }
            }
            else {
                Clear_Annotate_Display();
                AnnotateMode = AnnotationMode.NONE;
            }
        }

        private void tsbMeasure_Click(object sender, EventArgs e) {
            bool isOn = !tsbDrawMeasureLine.Checked;
            Clear_Annotate_Display();
            tsbDrawMeasureLine.Checked = isOn;
            AnnotateMode = isOn ? AnnotationMode.MEASURE_LINE : AnnotationMode.NONE;
        }

        #endregion
    #endregion PictureBox Events

    #region IPlugin_V1 Members

        /// <summary>
        /// Identifies this host to plugins by the window title, which the constructor sets to the
        /// file name.
        /// </summary>
        public string HostName() {
            return Text;
        }

        public PluginHostType HostType() {
            return PluginHostType.TELDEVIA_IMAGE_LOADER;
        }


        #endregion

    #region IPluginExtensions Members

        /// <summary>
        /// Loads page Page from the TIFF reader and refreshes the bitmap, the colour flag, the
        /// display LUT, the histogram if visible, the peek and the profiles; out-of-range pages are
        /// ignored.
        /// </summary>
        private void UpdatePage(int Page)
        {
            if (Page < numPages && Page >= 0)
            {
                // Pages beyond the first exist only when the TIFF reader opened the file, so the
                // reader is set whenever the range check lets a page change through.
                teldeviaTiffDotNet.SetPage(Page);
                // These samples come straight from the reader; ExtractRawData does not run on page
                // changes.
                rawData = teldeviaTiffDotNet.Get_RGB_Data();
                m_imageWidth = (int)teldeviaTiffDotNet.GetTag_Int(TELDEVIA_TIFF_TAG_IDS.IMAGEWIDTH);
                m_imageHeight = (int)teldeviaTiffDotNet.GetTag_Int(TELDEVIA_TIFF_TAG_IDS.IMAGELENGTH);
                displayBitmap = teldeviaTiffDotNet.Get_Bitmap(m_imageHeight, m_imageWidth, rawData);
                currentPage = Page;
                isColor = DetectColorImage();
                // Rebuilding with the current range and method makes the new page look the same as
                // the previous one.
                ChangePseudoColoring(pseudocolorMethod);
                if (m_thorCamHistogram.Visible) {
                    Rectangle rect = new Rectangle(0, 0, m_imageWidth, m_imageHeight);
                    Utilities.GenerateHistogram(
                        rawData, (uint)m_imageWidth, 3u, 8u, ImageDataFormat.RGB_Interleaved, rect,
                        out var hist
                    );
                    m_thorCamHistogram.SetImageData(
                        rawData, isColor ? 3u : 1u, 8u, isColor
                                                             ? ImageDataFormat
                                                               .RGB_Interleaved
                                                             : ImageDataFormat.Grayscale, 0,
                        255, string.Empty, "Intensity", isColor ? hist : new[] { hist[0] }
                    );
                }
                Update_Peek();
                UpdateLineProfiles(true, true);
            }
        }

        private void tsbFirstPage_Click(object sender, EventArgs e) {
            UpdatePage(0);
        }

        /// <summary>
        /// Stepping before page 0 or past the last page is ignored by UpdatePage's range check.
        /// </summary>
        private void tsbBack1Page_Click(object sender, EventArgs e) {
            UpdatePage(currentPage - 1);
        }

        private void tsbForward1Page_Click(object sender, EventArgs e) {
            UpdatePage(currentPage + 1);
        }

        private void tsbLastPage_Click(object sender, EventArgs e) {
            UpdatePage(numPages - 1);
        }

        /// <summary>
        /// Toggles playback: the timer advances one page per tick, every 143 ms as set at
        /// initialization, about seven pages a second.
        /// </summary>
        private void tsbPlay_Click(object sender, EventArgs e) {
            tsbPlay.Checked = !tsbPlay.Checked;
            timerPlay.Enabled = tsbPlay.Checked;
            UpdateControls();
        }

        private void UpdateControls() {
            // The play button shows a stop image while the timer runs and a play image otherwise.
            tsbPlay.Image = timerPlay.Enabled ? Resources.Stop_Blue_32 : Resources.Play_blue_32;
        }

        /// <summary>
        /// Advances one page per tick and switches playback off on the last page; on an error it
        /// stops the timer and reports it, and the button image is refreshed in every case.
        /// </summary>
        private void timerPlay_Tick(object sender, EventArgs e) {
            try {
                if (currentPage < numPages - 1) {
                    tsbForward1Page_Click(sender, e);
                }
                else {
                    tsbPlay.Checked = false;
                    timerPlay.Enabled = false;
                }
            }
            catch (Exception ex) {
                timerPlay.Stop();
                MessageReporter.ReportMessage(
                    "Error playing next frame in multi-page image: " + ex.Message,
                    ex.ToString(), MessageTypeHint.ExclamationMsg
                );
            }
            finally {
                UpdateControls();
            }
        }

    #endregion IPluginExtensions Members

        // Events
        public event AutoScaleIntensityCompleteHandler AutoScaleIntensityCompleteEvent;
        /// <summary>
        /// Raised once, with 8, by the post-construction timer.
        /// </summary>
        public event ImageBitDepthChangedHandler ImageBitDepthChangedEvent;
        
        // Nested Types
        public delegate void AutoScaleIntensityCompleteHandler(double scaledMinimumIntensity, double scaledMaximumIntensity);

        public delegate void ImageBitDepthChangedHandler(uint newBitDepth);

        public delegate void VolatileImageDataAvailableHandler(ushort[] imageData, uint width, uint height, uint channelCount, uint bitDepth, ImageDataFormat imageDataFormat, Rectangle regionOfInterest, int minScale, int maxScale, string scaledUnitSymbol, string scaledUnitLabel);
    }
}
