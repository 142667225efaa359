using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;


namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Line Profile Window Class
    /// </summary>
    public partial class LineProfileWindow : Form
    {
        /// <summary>
        /// Number of channels required for the pixel structure - 3 for RGB, 1 for grayscale
        /// </summary>
        private int m_channelCount = 0;

        /// <summary>
        /// The maximum value along the y axis for the zoomed selection
        /// </summary>
        private ushort m_maxIntensityValueZoom = 0;

        /// <summary>
        /// The maximum index along the x axis for the zoomed selection
        /// </summary>
        private ushort m_maxPixelIndexZoom = 0;

        /// <summary>
        /// The minimum value along the y axis
        /// </summary>
        private ushort m_minIntensityValue = 0;

        /// <summary>
        /// The minimum value along the y axis for the zoomed selection
        /// </summary>
        private ushort m_minIntensityValueZoom = 0;

        /// <summary>
        /// The minimum index along the x axis
        /// </summary>
        private ushort m_minPixelIndex = 0;

        /// <summary>
        /// The minimum index along the x axis for the zoomed selection
        /// </summary>
        private ushort m_minPixelIndexZoom = 0;

        /// <summary>
        /// True if mouse is hovering over line profile
        /// </summary>
        private bool m_mouseInGraph = false;

        /// <summary>
        /// The last mouse position inside of the line profile
        /// </summary>
        private Point m_mousePosition = new Point();

        /// <summary>
        /// The final point of a zoom selection box
        /// </summary>
        private Point m_mouseZoomEndPoint = new Point();

        /// <summary>
        /// Used for Font sizing calculations without altering the visual graphics object
        /// </summary>
        private Graphics m_nonVisualGraphics;

        /// <summary>
        /// A list of intensities. Corresponds to every pixel or pixel group
        /// </summary>
        private ushort[] m_pixelData;

        /// <summary>
        /// True if currently creating a zoomed view
        /// </summary>
        private bool m_selectingZoomArea = false;

        /// <summary>
        /// A reference to the current pixel structure
        /// </summary>
        private DataStructure m_style = DataStructure.GRAY_8bit;

        /// <summary>
        /// Available image structures, applies to LineProfile Generation.
        /// </summary>
        public enum DataStructure
        {
            GRAY_8bit, RGB_24Bit, BGR_24Bit, RGB_48Bit, BGR_48Bit, RGB_GRAY_24Bit, GRAY_12bit
        }

        private int bitDepth = 0;
        private int maxScaleValue = 0;
        private int minScaleValue = 0;
        private string dataUnitLabel = string.Empty;

        /// <summary>
        /// Dash pattern of 4 pixels on and 4 pixels off, used for the grid lines.
        /// </summary>
        private readonly Pen blackDottedPenWidth1 = new Pen(Color.Black) { DashPattern = new float[] { 4, 4, 4, 4 } };
        private readonly SolidBrush m_zoomSelectionBrush = new SolidBrush(Color.FromArgb(75, Color.Red));

        /// <summary>
        /// Placeholder axis limits used until the first SetData call. They match the designer's
        /// initial label values.
        /// </summary>
        private ushort m_maxIntensityValue = 16383;
        private ushort m_maxPixelIndex = 9999;

        /// <summary>
        /// Convert pixel positions file to screen locations
        /// </summary>
        private float m_pixelScaler = 1;

        /// <summary>
        /// Convert Image Bit Depth to screen locations
        /// </summary>
        private float m_intensityScaler = 1;

        private string imageType = string.Empty;

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="IsThreeChannelColor"></param>
        /// <param name="messageReporter"></param>
        public LineProfileWindow(bool IsThreeChannelColor, IMessageReporter messageReporter)
        {
            // The reporter is required because every caught exception in this window is sent to
            // it.
            Verify.IsNotNull(messageReporter, "messageReporter");

            MessageReporter = messageReporter;
            this.IsThreeChannelColor = IsThreeChannelColor;

            InitializeComponent();

            // Must run after InitializeComponent, since it reads and sets the designer's controls.
            InitializeSupport();
        }

        public bool FirstImageProfiled { get; private set; }
        public bool IsClosed { get; private set; }
        public bool IsThreeChannelColor { get; }
        public IMessageReporter MessageReporter { get; }

        #region PUBLIC_METHODS_SECTION
        /// <summary>
        /// Set mouse event and label reference values
        /// </summary>
        /// <param name="dataParam">Image data passed from Plugin</param>
        /// <param name="maxValParam">The maximum value that the Intensity axis can display </param>
        /// <param name="styleParam">LineProfileWindow data structure</param>
        /// <param name="minScaleValue">Indicate minimum value to convert display to proper units</param>
        /// <param name="maxScaleValue">Indicate maximum value to convert display to proper units</param>
        /// <param name="bitDepth">Image bit depth</param>
        /// <param name="label">Label to display after value</param>
        /// <param name="imageType">Image type used to setup data LineProfileWindow data structure</param>
        public void SetData(ushort[] dataParam, ushort maxValParam, DataStructure styleParam, int minScaleValue, int maxScaleValue, int bitDepth, string label, string imageType)
        {
            // SetData touches controls directly, so it must be called on the UI thread. The check
            // sits outside the try block, so the exception reaches the caller instead of the
            // message reporter.
            if(this.InvokeRequired)
            {
                throw new Core.GeneralException("Internal error trying to draw line profile from a worker thread.");
            }

            try
            {

                // While the window is closed or hidden, incoming data is dropped and the previous
                // profile and axis state are kept.
                if(IsClosed)
                {
                    return;
                }
                else if(m_pixelData != null && m_pixelData.Length != dataParam.Length)
                {
                    // A new line length invalidates the current axes. The marker is clamped to the
                    // graph width, and clearing FirstImageProfiled forces the axis reset below.
                    m_mousePosition.X = m_mousePosition.X <= pbProfileGraph.Width ? m_mousePosition.X : pbProfileGraph.Width;
                    FirstImageProfiled = false;
                }

                dataUnitLabel = label;
                this.bitDepth = bitDepth;
                m_pixelData = dataParam;
                m_style = styleParam;
                // This must be compared before maxScaleValue is overwritten on the next line.
                bool scaleChanged = this.maxScaleValue != maxScaleValue;
                this.maxScaleValue = maxScaleValue;
                this.minScaleValue = minScaleValue;
                m_maxIntensityValue = maxValParam;
                this.imageType = imageType;

                // Gray styles use one value per pixel and the three-channel styles use three. Any
                // other style leaves m_channelCount at its previous value, which starts at 0.
                void setChannelCount()
                {
                    switch(m_style)
                    {
                        case DataStructure.GRAY_8bit:
                        case DataStructure.GRAY_12bit:
                            m_channelCount = 1;
                            break;
                        case DataStructure.RGB_24Bit:
                        case DataStructure.BGR_48Bit:
                        case DataStructure.RGB_GRAY_24Bit:
                            m_channelCount = 3;
                            break;
                    }
                }

                setChannelCount();

                // The channel check boxes are only offered for three-channel data, and only if the
                // window was built for three-channel colour.
                panelColorSelection.Visible = m_channelCount != 1 && IsThreeChannelColor;

                panelColorSelection.Enabled = m_channelCount != 1 && IsThreeChannelColor;

                // Axes and zoom are rebuilt only on the first image or when the maximum scale
                // value changes. Later frames of the same shape keep the current view.
                if(scaleChanged || !FirstImageProfiled)
                {
                    m_maxIntensityValueZoom = m_maxIntensityValue;
                    m_minIntensityValueZoom = m_minIntensityValue = 0;

                    // Last pixel index, not pixel count. For example, 3000 values with 3 channels
                    // is 1000 pixels, giving index 999. The result is cast to ushort.
                    m_maxPixelIndexZoom = m_maxPixelIndex = (ushort)(m_pixelData.Length / m_channelCount - 1);
                    m_minPixelIndexZoom = m_minPixelIndex = 0;

                    Recalc_Scalers();
                }

                // The corner labels show scaled units, not raw counts. The maximum label is min
                // plus max scale value.
                UpdateMaxAndMinLabels(this.maxScaleValue, m_maxPixelIndex, this.minScaleValue);

                //Allow mouse information if it's opened late
                FirstImageProfiled = true;

                // These calculated values may have changed
                //
                pbProfileGraph.Invalidate();
            }
            catch(Exception e)
            {
                // Errors go to the message reporter and are not rethrown to the caller.
                MessageReporter.ReportMessage(e.Message, e.ToString(), MessageTypeHint.Error);
            }
        }
        #endregion //PUBLIC_METHODS_SECTION

        #region EVENTS_SECTION
        /// <summary>
        /// Reset both axis and refresh display
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void btnResetBothAxis_Click(object sender, EventArgs e)
        {
            resetAxisToDefault();

            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Reset intensity axis and refresh display
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void btnResetIntensityAxis_Click(object sender, EventArgs e)
        {
            m_minIntensityValueZoom = m_maxIntensityValue;
            m_maxIntensityValueZoom = m_maxIntensityValue;

            lblMinimumIntensity.Text = m_minIntensityValue.ToString(CultureInfo.InvariantCulture);
            lblMaximumIntensity.Text = m_maxIntensityValue.ToString(CultureInfo.InvariantCulture);

            // This gives screen pixels per intensity count. For example, height 211 with maximum
            // 16383 gives about 0.0129.
            m_intensityScaler = (float)pbProfileGraph.Height / m_maxIntensityValue;

            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Reset pixel axis and refresh display
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void btnResetPixelAxis_Click(object sender, EventArgs e)
        {
            m_minPixelIndexZoom = m_minPixelIndex;
            m_maxPixelIndexZoom = m_maxPixelIndex;

            lblMinPixel.Text = m_minPixelIndex.ToString(CultureInfo.InvariantCulture);
            lblMaxPixel.Text = m_maxPixelIndex.ToString(CultureInfo.InvariantCulture);

            // This gives screen pixels per pixel index. For example, width 630 with maximum index
            // 999 gives about 0.63.
            m_pixelScaler = (float)pbProfileGraph.Width / m_maxPixelIndex;

            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Handle blue channel indicator check event
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void cbDrawBlueColorChannel_CheckedChanged(object sender, EventArgs e)
        {
            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Handle green channel indicator check event
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void cbDrawGreenColorChannel_CheckedChanged(object sender, EventArgs e)
        {
            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Handle red channel indicator check event
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void cbDrawRedColorChannel_CheckedChanged(object sender, EventArgs e)
        {
            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Initial parameters needed for correct drawing of the line profile
        /// </summary>
        private void InitializeSupport()
        {
            FirstImageProfiled = false;

            // This Graphics object is only used for measuring and is never drawn to the screen.
            m_nonVisualGraphics = Graphics.FromImage(new Bitmap(1, 1));

            m_minIntensityValueZoom = m_maxIntensityValue;
            m_maxIntensityValueZoom = m_maxIntensityValue;
            lblMinimumIntensity.Text = m_minIntensityValue.ToString();
            lblMaximumIntensity.Text = m_maxIntensityValue.ToString();

            //Invisible Initial Label
            lblIntensityCaret.Location = lblMaximumIntensity.Location;
            // Until the mouse is used, the caret sits exactly on the maximum label with the same
            // text, so it cannot be told apart from it.
            lblIntensityCaret.Text = lblMaximumIntensity.Text;

            m_minPixelIndexZoom = m_minPixelIndex;
            m_maxPixelIndexZoom = m_maxPixelIndex;
            lblMinPixel.Text = m_minPixelIndex.ToString();
            lblMaxPixel.Text = m_maxPixelIndex.ToString();

            cbDrawRedColorChannel.Checked = cbDrawGreenColorChannel.Checked = cbDrawBlueColorChannel.Checked = true;

            btnResetBothAxis.Visible = btnResetIntensityAxis.Visible = btnResetPixelAxis.Visible = false;

            // Centres the colour check-box panel horizontally under the main panel.
            panelColorSelection.Left = panelMain.Width / 2 - panelColorSelection.Width / 2;

            pbProfileGraph.MouseUp -= new MouseEventHandler(pbProfileGraph_MouseUp);
            pbProfileGraph.MouseDown -= new MouseEventHandler(pbProfileGraph_MouseDown);
        }

        /// <summary>
        /// Hide window and prevent update
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void LineProfileWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsClosed = true;

            // The cast requires Owner to implement IPluginHost_v1. The host is asked to repaint so
            // it can drop anything it draws for this profile.
            PluginEvents.Plugin_RepaintDisplay((IPluginHost_v1)this.Owner);
            // The close is cancelled and the form hidden instead, so the same instance can be
            // shown again. IsClosed makes SetData ignore data meanwhile.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            this.Hide();
        }

        /// <summary>
        /// Display window, prepare to update
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void LineProfileWindow_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the window again clears IsClosed, so the next SetData call updates it.
            IsClosed = !Visible;
        }

        /// <summary>
        /// Capture mouse click data, start zoomed regions
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_MouseDown(object sender, MouseEventArgs e)
        {
            if(m_pixelData != null && e.Button == MouseButtons.Left)
            {
                //Begin collecting data for selection box
                m_selectingZoomArea = true;
                // Anchor and end point start equal, so the selection box begins with zero size.
                m_mousePosition = m_mouseZoomEndPoint = e.Location;
                pbProfileGraph.Invalidate();
            }
        }

        /// <summary>
        /// Mark the mouse as inside the graph and refresh display
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_MouseEnter(object sender, EventArgs e)
        {
            if(m_pixelData != null)
            {
                m_mouseInGraph = true;
                pbProfileGraph.Invalidate();
            }
        }

        /// <summary>
        /// Correct mouse location markers when mouse exits the profile form
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_MouseLeave(object sender, EventArgs e)
        {
            // If the mouse leaves within 5 pixels of the bottom or right edge, the marker snaps
            // onto that edge. Otherwise the last move event could leave it a few pixels short of
            // the border.
            if(m_mousePosition.Y > pbProfileGraph.Height - 5)
            {
                m_mousePosition.Y = pbProfileGraph.Height;

                if(m_mousePosition.X > pbProfileGraph.Width - 5)
                {
                    m_mousePosition.X = pbProfileGraph.Width;
                }
            }

            if(m_mousePosition.X > pbProfileGraph.Width - 5)
            {
                m_mousePosition.X = pbProfileGraph.Width;

                if(m_mousePosition.Y > pbProfileGraph.Height - 5)
                {
                    m_mousePosition.Y = pbProfileGraph.Height;
                }
            }

            m_mouseInGraph = false;
            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Manage marker lines position and update boundaries of zoom selection box
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_MouseMove(object sender, MouseEventArgs e)
        {
            if(!m_selectingZoomArea)
            {
                // During a selection, m_mousePosition stays fixed as the box anchor and only the
                // end point follows the mouse.
                m_mousePosition = e.Location;
            }
            else
            {
                m_mouseZoomEndPoint = e.Location;
            }

            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// End zoomed region data collection, update axis scales
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_MouseUp(object sender, MouseEventArgs e)
        {
            //Form coordinate location get translated into points to display
            m_selectingZoomArea = false;

            lblMinimumIntensity.Text = m_minIntensityValueZoom.ToString(CultureInfo.InvariantCulture);
            lblMaximumIntensity.Text = m_maxIntensityValueZoom.ToString(CultureInfo.InvariantCulture);
            lblMinPixel.Text = m_minPixelIndexZoom.ToString(CultureInfo.InvariantCulture);
            lblMaxPixel.Text = m_maxPixelIndexZoom.ToString(CultureInfo.InvariantCulture);

            // Math.Abs keeps the span positive whichever way the box was dragged.
            m_pixelScaler = (float)pbProfileGraph.Width / Math.Abs(m_maxPixelIndexZoom - m_minPixelIndexZoom);
            m_intensityScaler = (float)pbProfileGraph.Height / Math.Abs(m_maxIntensityValueZoom - m_minIntensityValueZoom);

            pbProfileGraph.Invalidate();
        }

        /// <summary>
        /// Show a/solid line marking the pixel axis captured by the mouse position
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_Paint(object sender, PaintEventArgs e)
        {
            ushort convertMousePositionIntoPixelIndex(float mouseX)
            {
                // Maps graph X to a pixel index over the full, unzoomed range, truncating toward
                // zero. For example, x 315 on a 630-wide graph with maximum index 999 gives 499.
                return (ushort)((mouseX / pbProfileGraph.Width * m_maxPixelIndex));
            }

            ushort convertMousePositionIntoIntensityIndex(float mouseY)
            {
                // Y is inverted: the top edge maps to m_maxIntensityValue and the bottom edge maps
                // to 0.
                return (ushort)(((1 - mouseY / pbProfileGraph.Height)) * m_maxIntensityValue);
            }

            // An empty or "Unprocessed" image type falls back to the plain "Intensity" caption.
            lblIntensityAxis.Text = imageType.Equals(string.Empty) || imageType.Equals("Unprocessed") ? "Intensity" : imageType;

            try
            {
                Graphics g = e.Graphics;

                // Dotted grid lines at one quarter, one half and three quarters of each axis are
                // drawn before the data, so the profile lies on top.
                g.DrawLine(blackDottedPenWidth1, 0, pbProfileGraph.Height / 2, pbProfileGraph.Width, pbProfileGraph.Height / 2);
                g.DrawLine(blackDottedPenWidth1, 0, pbProfileGraph.Height / 4, pbProfileGraph.Width, pbProfileGraph.Height / 4);
                g.DrawLine(blackDottedPenWidth1, 0, 3 * pbProfileGraph.Height / 4, pbProfileGraph.Width, 3 * pbProfileGraph.Height / 4);

                g.DrawLine(blackDottedPenWidth1, pbProfileGraph.Width / 4, 0, pbProfileGraph.Width / 4, pbProfileGraph.Height);
                g.DrawLine(blackDottedPenWidth1, pbProfileGraph.Width / 2, 0, pbProfileGraph.Width / 2, pbProfileGraph.Height);
                g.DrawLine(blackDottedPenWidth1, 3 * pbProfileGraph.Width / 4, 0, 3 * pbProfileGraph.Width / 4, pbProfileGraph.Height);

                //No graphing data available - draw the axis only.
                //
                if(m_pixelData == null)
                {
                    // Until the first SetData call only the grid is shown.
                    return;
                }

                //Draw the profile line
                //
                switch(m_style)
                {
                    case DataStructure.GRAY_8bit:
                    case DataStructure.GRAY_12bit: //Single Channel
                        // One segment joins each pair of neighbouring values. Stopping at Length -
                        // 1 keeps i + 1 inside the array.
                        for(int i = 0; i < m_pixelData.Length - 1; i++)
                        {
                            // Screen Y is (maximum - value) * scaler, so a value equal to the
                            // maximum lands on the top edge at Y 0.
                            g.DrawLine(Pens.Black, i * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i]) * m_intensityScaler, (i + 1) * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + 1]) * m_intensityScaler);
                        }
                        break;

                    case DataStructure.RGB_24Bit:
                    case DataStructure.BGR_48Bit: //Three Channel: Listed in RGB
                        // The loop steps one pixel (three values) at a time. The bound keeps i +
                        // 5, the last value read, inside the array. For example, with 3000 values
                        // the last i is 2994 and reads up to 2999.
                        for(int i = 0; i < m_pixelData.Length - 3; i += 3)
                        {
                            // Offset of red within a triple: 0 for RGB_24Bit and 2 for BGR_48Bit.
                            // Blue uses the opposite offset, and green is always at 1.
                            int redOffset = m_style == DataStructure.RGB_24Bit ? 0 : 2;
                            int blueOffset = m_style == DataStructure.RGB_24Bit ? 2 : 0;

                            if(cbDrawBlueColorChannel.Checked)
                            {
                                // i / 3 converts the value offset back to a pixel number for the X
                                // position.
                                g.DrawLine(Pens.Blue, i / 3f * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + blueOffset]) * m_intensityScaler, (i / 3f + 1) * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + blueOffset + 3]) * m_intensityScaler);
                            }

                            if(cbDrawGreenColorChannel.Checked)
                            {
                                g.DrawLine(Pens.Lime, i / 3f * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + 1]) * m_intensityScaler, (i / 3f + 1) * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + 1 + 3]) * m_intensityScaler);
                            }

                            if(cbDrawRedColorChannel.Checked)
                            {
                                g.DrawLine(Pens.Red, i / 3f * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + redOffset]) * m_intensityScaler, (i / 3f + 1) * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + redOffset + 3]) * m_intensityScaler);
                            }
                        }
                        break;

                    // Only the first value of each triple is plotted, as one black line.
                    case DataStructure.RGB_GRAY_24Bit: //Three channel, but gray scale for presentation
                        for(int i = 0; i < m_pixelData.Length - 3; i += 3)
                        {
                            g.DrawLine(Pens.Black, i / 3f * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i]) * m_intensityScaler, (i / 3f + 1) * m_pixelScaler, (m_maxIntensityValue - m_pixelData[i + 3]) * m_intensityScaler);
                        }
                        break;
                }

                // Half the text width and height are used to centre the carets on the marker
                // lines.
                int halfFontHorizontalPixels = TextRenderer.MeasureText(lblPixelCaret.Text, lblPixelCaret.Font).Width / 2; //Convert for Graph
                int halfFontVerticalPixels = lblIntensityCaret.Font.Height / 2; //Convert for Graph

                void setPixelCaretPosition()
                {
                    // Measured again because the caret text was replaced just before this call.
                    halfFontHorizontalPixels = TextRenderer.MeasureText(lblPixelCaret.Text, lblPixelCaret.Font).Width / 2; //Convert for Graph

                    int attemptedLeftPosition = m_mousePosition.X + pbProfileGraph.Location.X - halfFontHorizontalPixels;

                    // Clamped so the caret never starts left of the graph.
                    attemptedLeftPosition = attemptedLeftPosition > pbProfileGraph.Location.X ? attemptedLeftPosition : pbProfileGraph.Location.X;

                    int rightBoundary = pbProfileGraph.Location.X + pbProfileGraph.Width;
                    int caretWidth = halfFontHorizontalPixels * 2;

                    // Clamped so the caret's right edge never passes the graph's right edge.
                    lblPixelCaret.Left = attemptedLeftPosition + caretWidth < rightBoundary ? attemptedLeftPosition : rightBoundary - caretWidth;
                }

                //Update Intensity caret position
                void setIntensityCaretPosition()
                {
                    int attemptedTopPosition = m_mousePosition.Y + pbProfileGraph.Location.Y - halfFontVerticalPixels;

                    lblIntensityCaret.Top = attemptedTopPosition > lblMaximumIntensity.Top ? attemptedTopPosition : lblMaximumIntensity.Top;
                    // The intensity caret sits in a fixed column 50 pixels left of the graph.
                    lblIntensityCaret.Left = pbProfileGraph.Location.X - 50;
                }

                //Draw updated line profile
                void drawMarkerlines(Pen pen)
                {
                    g.DrawLine(pen, m_mousePosition.X, 0, m_mousePosition.X, pbProfileGraph.Height); //Vertical Width Line
                    g.DrawLine(pen, 0, m_mousePosition.Y, pbProfileGraph.Width, m_mousePosition.Y); //Horizontal Height Line
                }

                // This converts raw counts to display units. For example, bitDepth 12 with
                // maxScaleValue 4095 gives 1.0, and maxScaleValue 100 gives about 0.0244 per
                // count.
                double intensityScale = maxScaleValue / (Math.Pow(2, bitDepth) - 1);
                double intensityConversion = convertMousePositionIntoIntensityIndex(m_mousePosition.Y) * intensityScale + minScaleValue;

                // Whole numbers are shown without decimals, and anything else with two.
                lblIntensityCaret.Text = (intensityConversion % 1 == 0 ? intensityConversion.ToString("0") : intensityConversion.ToString("0.00")) + dataUnitLabel;
                setIntensityCaretPosition();

                ushort dataIndex = convertMousePositionIntoPixelIndex(m_mousePosition.X);

                bool inBorders = true;

                // The readout and marker lines only appear while the mouse position is inside the
                // graph area.
                if(m_mousePosition.X < 0 || m_mousePosition.X > pbProfileGraph.Width || m_mousePosition.Y < 0 || m_mousePosition.Y > pbProfileGraph.Height)
                {
                    inBorders = false;
                }

                if(inBorders && m_mouseInGraph)
                {
                    switch(m_style)
                    {
                        case DataStructure.GRAY_8bit:
                        case DataStructure.GRAY_12bit:

                            // Applies the same count-to-unit conversion as the intensity caret.
                            double conversion = m_pixelData[dataIndex] * intensityScale + minScaleValue;

                            lblPixelCaret.Text = "Pixel#: " + dataIndex.ToString() + "     Intensity: " + (conversion % 1 == 0 ? conversion.ToString("0") : conversion.ToString("0.00")) + dataUnitLabel;
                            setPixelCaretPosition();
                            drawMarkerlines(Pens.Red);
                            break;

                        case DataStructure.RGB_24Bit:
                        case DataStructure.BGR_48Bit:
                            int redOffset = m_style == DataStructure.RGB_24Bit ? 0 : 2;
                            int blueOffset = m_style == DataStructure.RGB_24Bit ? 2 : 0;

                            // Start of this pixel's triple in the flat array: the pixel index
                            // times 3.
                            int pixelStart = dataIndex * m_channelCount;
                            lblPixelCaret.Text = "Pixel#: " + dataIndex.ToString() + "     R: " + m_pixelData[pixelStart + redOffset].ToString() + " G: " + (m_pixelData[pixelStart + 1]).ToString() + " B: " + m_pixelData[pixelStart + blueOffset].ToString();
                            setPixelCaretPosition();
                            drawMarkerlines(Pens.Black);
                            break;

                        case DataStructure.RGB_GRAY_24Bit:
                            // Shows the raw first value of the triple, without unit conversion.
                            lblPixelCaret.Text = "Pixel#: " + dataIndex.ToString() + "     Intensity: " + (m_pixelData[dataIndex * m_channelCount]).ToString();
                            setPixelCaretPosition();
                            drawMarkerlines(Pens.Red);
                            break;
                    }
                }
                else
                {
                    // Outside the graph both carets are blanked, not hidden.
                    lblPixelCaret.Text = string.Empty;
                    lblIntensityCaret.Text = string.Empty;
                }

                if(m_selectingZoomArea)
                {   //Selecting zoomed region - datapoints may be inverted already
                    // The drag may go in any direction, so the corners are ordered before drawing.
                    int topLeftX = m_mousePosition.X < m_mouseZoomEndPoint.X ? m_mousePosition.X : m_mouseZoomEndPoint.X;
                    int topLeftY = m_mousePosition.Y < m_mouseZoomEndPoint.Y ? m_mousePosition.Y : m_mouseZoomEndPoint.Y;
                    int botRightX = m_mousePosition.X > m_mouseZoomEndPoint.X ? m_mousePosition.X : m_mouseZoomEndPoint.X;
                    int botRightY = m_mousePosition.Y > m_mouseZoomEndPoint.Y ? m_mousePosition.Y : m_mouseZoomEndPoint.Y;

                    g.FillRectangle(m_zoomSelectionBrush, topLeftX, topLeftY, botRightX - topLeftX, botRightY - topLeftY);

                    // The zoom bounds are taken from the box during painting. Because Y is
                    // inverted, the bottom edge gives the minimum intensity.
                    m_minIntensityValueZoom = convertMousePositionIntoIntensityIndex(botRightY);
                    m_maxIntensityValueZoom = convertMousePositionIntoIntensityIndex(topLeftY);
                    m_minPixelIndexZoom = convertMousePositionIntoPixelIndex(topLeftX);
                    m_maxPixelIndexZoom = convertMousePositionIntoPixelIndex(botRightX);
                }
            }
            catch(Exception ex)
            {
                // Paint errors are only reported as warnings. Drawing stops for this paint, but
                // the window stays usable.
                MessageReporter.ReportMessage("During paint event: " + ex.Message, ex.ToString(), MessageTypeHint.Warning);
            }
        }

        /// <summary>
        /// Handles form resizing, if needed
        /// </summary>
        /// <param name="sender">An object generating the event</param>
        /// <param name="e">Event arguments from the incoming event</param>
        private void pbProfileGraph_Resize(object sender, EventArgs e)
        {
            try
            {
                // Scalers depend on the graph size, so every resize recomputes them, which also
                // drops any zoom.
                Recalc_Scalers();

                if(m_pixelData != null)
                {
                    // Keeps the marker inside a graph that has become narrower.
                    m_mousePosition.X = m_mousePosition.X <= pbProfileGraph.Width ? m_mousePosition.X : pbProfileGraph.Width;
                }

                pbProfileGraph.Invalidate();
            }
            catch(Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Warning);
            }
        }
        #endregion //EVENTS_SECTION

        #region PRIVATE_METHODS_SECTION
        /// <summary>
        /// Reset axis scalers to match the graph display
        /// </summary>
        private void Recalc_Scalers()
        {
            if(m_pixelData == null)
            {
                return; //No data, no scaling needed
            }

            // Number of plotted pixels. Three-channel styles divide the value count by 3.
            float pixelCount = m_pixelData.Length;

            //Correct for color division by designer
            if(m_style == DataStructure.RGB_24Bit || m_style == DataStructure.RGB_GRAY_24Bit || m_style == DataStructure.BGR_48Bit)
            {
                pixelCount /= 3f;
            }

            // Uses the pixel count, not the last index. For example, 1000 pixels on width 630
            // gives 0.63, so the last point lands at about 629.4.
            m_pixelScaler = pbProfileGraph.Width / pixelCount;
            // Always scales to the full intensity range from 0.
            m_intensityScaler = (float)pbProfileGraph.Height / m_maxIntensityValue;
        }

        /// <summary>
        /// Reset the min/max values for the graph values and recalculate the scalers
        /// </summary>
        private void resetAxisToDefault()
        {
            m_minIntensityValueZoom = m_maxIntensityValue;
            m_maxIntensityValueZoom = m_maxIntensityValue;

            m_minPixelIndexZoom = m_minPixelIndex;
            m_maxPixelIndexZoom = m_maxPixelIndex;

            lblMinPixel.Text = m_minPixelIndex.ToString(CultureInfo.InvariantCulture);
            lblMaxPixel.Text = m_maxPixelIndex.ToString(CultureInfo.InvariantCulture);
            lblMinimumIntensity.Text = m_minIntensityValue.ToString(CultureInfo.InvariantCulture);
            lblMaximumIntensity.Text = m_maxIntensityValue.ToString(CultureInfo.InvariantCulture);

            Recalc_Scalers();
        }

        /// <summary>
        /// Update the labels on the corners of the graph
        /// </summary>
        /// <param name="maxIntensity">Highest intensity in active data set</param>
        /// <param name="maxPixelPosition">Position of highest intensity </param>
        /// <param name="minIntensity">Lowest intensity in active data set</param>
        private void UpdateMaxAndMinLabels(int maxIntensity, int maxPixelPosition, int minIntensity)
        {
            // Labels must be updated on the UI thread. The exception is thrown instead of
            // marshalling the call.
            if(this.InvokeRequired)
            {
                throw new Core.GeneralException("Internal error trying to update line profile label from a worker thread.");
            }

            lblMinimumIntensity.Text = minIntensity.ToString(CultureInfo.InvariantCulture) + dataUnitLabel;
            // The top label is the sum of both inputs. For example, min -10 with max 50 shows 40.
            lblMaximumIntensity.Text = (maxIntensity + minIntensity).ToString(CultureInfo.InvariantCulture) + dataUnitLabel;
            lblMaxPixel.Text = maxPixelPosition.ToString(CultureInfo.InvariantCulture);
        }

        #endregion //PRIVATE_METHODS_SECTION
    }
}
