/*
 * Shows a grid of numeric pixel values centred on one image pixel, as a tool window. Callers hand
 * in an image buffer through either SetData overload and the centre pixel through
 * UpdateMouseLocation; each call stores into shared fields and invalidates the picture box, whose
 * Paint handler reads those fields to draw every cell. The grid's column and row counts come from
 * the picture box size divided by the cell size, and are recomputed on resize, on flat-buffer
 * SetData and, for columns, on each paint. Nothing is drawn while IsActive is false, and a user
 * close only hides the window and clears IsActive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public sealed class PixelPeekDialog : Form
    {
        /// <summary>
        /// Shared by the text of every cell; the monospaced family gives values with the same digit
        /// count the same width.
        /// </summary>
        private readonly Font font = new Font(new FontFamily(GenericFontFamilies.Monospace), 12);
        /// <summary>
        /// Cell height in pixels; at the designer picture box height of 333 this gives 333 / 30 =
        /// 11 rows.
        /// </summary>
        private readonly int rectHeight = 30;

        /// <summary>
        /// Centres each value both ways inside its cell or its third of a cell.
        /// </summary>
        private readonly StringFormat sf;
        private readonly Color windowColor;
        private int gridCols = 5;
        private int gridRows = 5;
        private int imgWidth = 10;
        private int imgHeight = 10;
        private bool isActive;
        private Point mouseLocation = new Point(0, 0);
        /// <summary>
        /// Cell width, reset on each paint to 200 for the 48-bit colour formats and 120 otherwise;
        /// a 603-pixel-wide box then holds 5 or 3 columns.
        /// </summary>
        private int rectWidth = 120;

        // pixel values
        private ushort[] data;

        /// <summary>
        /// At most one of data and data2D is non-null after a SetData call, because each overload
        /// nulls the other.
        /// </summary>
        private ushort[,] data2D;
        /// <summary>
        /// Image coordinates of the last cell painted with an in-bounds pixel.
        /// </summary>
        private int m_lastGoodPixelX = 0;
        private int m_lastGoodPixelY = 0;
        /// <summary>
        /// Together with the two scale bounds, converts raw gray counts to displayed values as raw
        /// * max / (2^bitDepth - 1) + min.
        /// </summary>
        private int bitDepth;
        private int maxScaleValue;
        private int minScaleValue;
        /// <summary>
        /// Text appended after each scaled gray value.
        /// </summary>
        private string dataUnitLabel;

        private IContainer components;
        private PictureBox pbDisplay;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PixelPeekDialog" /> class.
        /// </summary>
        /// <param name="windowColor">Color of the window.</param>
        /// <param name="DataFormat">The data structure of the pixel data.</param>
        /// <param name="messageReporter">The message reporter.</param>
        /// <exception cref="ArgumentNullException">windowColor</exception>
        public PixelPeekDialog(
            Color windowColor,
            LineProfileWindow.DataStructure DataFormat,
            IMessageReporter messageReporter)
        {
            // Must come first, because the grid size below reads the size of the picture box
            // created here.
            InitializeComponent();
            Verify.IsNotNull(windowColor, "windowColor");
            Verify.IsNotNull(messageReporter, "messageReporter");
            MessageReporter = messageReporter;
            this.DataFormat = DataFormat;
            this.windowColor = windowColor;
            BackColor = this.windowColor;
            sf = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };
            gridCols = pbDisplay.Width / rectWidth;
            gridRows = pbDisplay.Height / rectHeight;
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="PixelPeekDialog" /> is active.
        /// </summary>
        /// <returns>Returns true if [is active]</returns>
        public bool IsActive
        {
            get { return isActive; }
            // Showing or hiding the form follows the flag, and the Paint handler draws only while
            // it is true.
            set
            {
                isActive = value;
                if (isActive)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        /// <summary>
        /// The datastructure of the ushort * data
        /// Color - RGB = 24bit (8bit per color)    BGR = same as qImage.Format == Format24RGB 
        ///       - RGB_48bit (16 bit per color)    BGR_48bit (16 bit per color)
        /// Gray  - 12bit grayscale (2 12 bit pixel d1 d2 d2d2d2d2d2d2ccccc are in 3byte structure)
        /// </summary>
        public LineProfileWindow.DataStructure DataFormat { get; set; }
        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// Replaces the flat buffer and every scaling parameter, clears the 2D buffer and repaints.
        /// Data is row-major, three values per pixel for the RGB, BGR and RGB_GRAY formats and one
        /// per pixel for GRAY_8bit and GRAY_12bit.
        /// </summary>
        public void SetData(ushort[] Data, int ImgWidth, int ImgHeight, LineProfileWindow.DataStructure DataFormat, int minScaleValue, int maxScaleValue, int bitDepth, string label)
        {
            this.dataUnitLabel = label;
            this.bitDepth = bitDepth;
            this.minScaleValue = minScaleValue;
            this.maxScaleValue = maxScaleValue;            
            this.DataFormat = DataFormat;
            data2D = null;
            imgWidth = ImgWidth;
            imgHeight = ImgHeight;
            data = Data;
            // Uses the current rectWidth; the Paint handler recomputes columns again once
            // DataFormat decides the width.
            gridCols = pbDisplay.Width / rectWidth;
            gridRows = pbDisplay.Height / rectHeight;
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// 2D overload for monochrome data. It clears data, sets the gray format and leaves the grid
        /// size unchanged.
        /// </summary>
        public void SetData(ushort[,] Data, int ImgWidth, int ImgHeight, int minScaleValue, int maxScaleValue, int bitDepth, string label)
        {
            // GRAY_8bit is the only Paint branch that reads data2D, so this format is forced for
            // 2D input.
            DataFormat = LineProfileWindow.DataStructure.GRAY_8bit;
            data = null;
            imgWidth = ImgWidth;
            imgHeight = ImgHeight;
            data2D = Data;
            this.dataUnitLabel = label;
            this.bitDepth = bitDepth;
            this.minScaleValue = minScaleValue;
            this.maxScaleValue = maxScaleValue;
            pbDisplay.Invalidate();
        }

        /// <summary>
        /// Location is in image pixel coordinates: Paint adds it to each cell's offset from the
        /// centre and compares the result with imgWidth and imgHeight.
        /// </summary>
        public void UpdateMouseLocation(Point Location)
        {
            mouseLocation = Location;
            pbDisplay.Invalidate();
        }

        private void pbDisplay_Paint(object sender, PaintEventArgs e)
        {
            if (isActive)
            {
                var g = e.Graphics;

                // Clears everything drawn on the previous paint before the grid is redrawn.
                g.FillRectangle(Brushes.White, pbDisplay.ClientRectangle);
                // 48-bit values need wider cells, and only as many columns as fit are drawn.
                rectWidth = (DataFormat == LineProfileWindow.DataStructure.BGR_48Bit || DataFormat == LineProfileWindow.DataStructure.RGB_48Bit) ? 200 : 120;
                // Only columns depend on the format; gridRows keeps the value set on resize or
                // SetData.
                gridCols = pbDisplay.Width / rectWidth;
                // Offset of the centre cell. With 5 columns centerCol is 2, so the cells cover X-2 to
                // X+2. With 4 columns centerCol is 1, and the extra cell falls right of the centre.
                int centerCol = (gridCols - 1) / 2; // modified to odd the number of displayed pixel
                // With 11 rows centerRow is 5, so rows show Y-5 to Y+5.
                int centerRow = (gridRows - 1) / 2;

                for (var j = 0; j < gridRows; j++)
                    for (var i = 0; i < gridCols; i++)
                    {
                        // Image coordinates of this cell: with centerCol 2 and mouse X 100, column
                        // 0 shows pixel 98.
                        var x = i - centerCol + mouseLocation.X;
                        var y = j - centerRow + mouseLocation.Y;

                        var r = new Rectangle(i * rectWidth, j * rectHeight, rectWidth, rectHeight);
                        // Highlights the cell that shows the selected pixel itself.
                        if (j == centerRow && i == centerCol)
                            g.FillRectangle(Brushes.LightGray, r);
                        g.DrawRectangle(Pens.Black, r);

                        // Cells with no buffer or outside the image stay as empty framed boxes.
                        if (data != null || data2D != null)
                            if (x >= 0 && y >= 0 && x < imgWidth && y < imgHeight)
                            {
                                if (DataFormat == LineProfileWindow.DataStructure.RGB_24Bit || DataFormat == LineProfileWindow.DataStructure.RGB_48Bit)
                                {
                                    // Pixel (2, 1) in a 10-pixel-wide image starts at 1 * 10 * 3 +
                                    // 2 * 3 = 36, with R, G and B at 36, 37 and 38; each channel
                                    // gets one third of the cell.
                                    var R = data[y * imgWidth * 3 + x * 3];
                                    var G = data[y * imgWidth * 3 + x * 3 + 1];
                                    var B = data[y * imgWidth * 3 + x * 3 + 2];
                                    g.DrawString(R.ToString(), font, Brushes.Red, new RectangleF(r.X, r.Y, rectWidth/3, rectHeight), sf);
                                    g.DrawString(G.ToString(), font, Brushes.Green, new RectangleF(r.X + rectWidth / 3, r.Y, rectWidth / 3, rectHeight), sf);
                                    g.DrawString(B.ToString(), font, Brushes.Blue, new RectangleF(r.X + 2 * rectWidth / 3, r.Y, rectWidth / 3, rectHeight), sf);
                                }
                                else if (DataFormat == LineProfileWindow.DataStructure.BGR_24Bit || DataFormat == LineProfileWindow.DataStructure.BGR_48Bit)
                                {
                                    // Same offsets as RGB, with the first and third values swapped
                                    // so red is still drawn on the left.
                                    var R = data[y * imgWidth * 3 + x * 3 + 2];
                                    var G = data[y * imgWidth * 3 + x * 3 + 1];
                                    var B = data[y * imgWidth * 3 + x * 3];
                                    g.DrawString(R.ToString(), font, Brushes.Red, new RectangleF(r.X, r.Y, rectWidth / 3, rectHeight), sf);
                                    g.DrawString(G.ToString(), font, Brushes.Green, new RectangleF(r.X + rectWidth / 3, r.Y, rectWidth / 3, rectHeight), sf);
                                    g.DrawString(B.ToString(), font, Brushes.Blue, new RectangleF(r.X + 2 * rectWidth / 3, r.Y, rectWidth / 3, rectHeight), sf);
                                }
                                else if (DataFormat == LineProfileWindow.DataStructure.GRAY_8bit)
                                {
                                    string text = string.Empty;

                                    if (data2D != null)
                                    {
                                        var gray = data2D[y, x];
                                        // With bitDepth 8, max 100 and min 0, tempScale is 100 /
                                        // 255, so raw 255 becomes 100 and raw 128 becomes about
                                        // 50.196.
                                        var tempScale = maxScaleValue / (Math.Pow(2, bitDepth) - 1);
                                        var valTemp = gray * tempScale + minScaleValue;
                                        // Whole results print without decimals and others with
                                        // two, so 100 shows "100" and 50.196 shows "50.20".
                                        var isDecimal = valTemp % 1 == 0 ? false : true; // check if the value is double
                                        text = (isDecimal ? valTemp.ToString("0.00") : valTemp.ToString("0")) + dataUnitLabel;
                                    }
                                    else if (data != null)
                                    {
                                        var tempScale = maxScaleValue / (Math.Pow(2, bitDepth) - 1);
                                        // The flat gray buffer holds one value per pixel at y *
                                        // imgWidth + x.
                                        var valTemp = data[y * imgWidth + x] * tempScale + minScaleValue;
                                        var isDecimal = valTemp % 1 == 0 ? false : true; // check if the value is double
                                        text = (isDecimal ? valTemp.ToString("0.00") : valTemp.ToString("0")) + dataUnitLabel;
                                    }

                                    g.DrawString(text, font, Brushes.Black, new RectangleF(r.X, r.Y, rectWidth, rectHeight), sf);
                                }
                                else if (DataFormat == LineProfileWindow.DataStructure.RGB_GRAY_24Bit)
                                {
                                    // Only the first of the three values per pixel is shown,
                                    // unscaled and without the unit label.
                                    var gray = data[y * imgWidth * 3 + x * 3];                                    
                                    g.DrawString(gray.ToString(), font, Brushes.Black, new RectangleF(r.X, r.Y, rectWidth, rectHeight), sf);

                                }
                                else if (DataFormat == LineProfileWindow.DataStructure.GRAY_12bit)
                                {
                                    string text = string.Empty;
                                    // Applies the same scaling and formatting as the gray 8-bit
                                    // paths, reading one value per pixel.
                                    var tempScale = maxScaleValue / (Math.Pow(2, bitDepth) - 1);
                                    var valTemp = data[y * imgWidth + x] * tempScale + minScaleValue;                                    
                                    var isDecimal = valTemp % 1 == 0 ? false : true; // check if the value is double
                                    text = (isDecimal ? valTemp.ToString("0.00") : valTemp.ToString("0")) + dataUnitLabel;
                                    g.DrawString(text, font, Brushes.Black, new RectangleF(r.X, r.Y, rectWidth, rectHeight), sf);
                                }
                                m_lastGoodPixelX = x;
                                m_lastGoodPixelY = y;
                            }
                    }
            }
        }

        private void pbDisplay_Resize(object sender, EventArgs e)
        {
            // Regrids with the current rectWidth so the cell count follows the box as the anchored
            // control grows or shrinks.
            gridCols = pbDisplay.Width / rectWidth;
            gridRows = pbDisplay.Height / rectHeight;
            pbDisplay.Invalidate();
        }

        private void PixelPeekDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes not started by the user go ahead normally.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            // Cancelling keeps the form and its data alive, so setting IsActive to true shows it
            // again.
            e.Cancel = true;
            Hide();
            IsActive = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anchoring on all four sides makes the picture box follow the form's size, which raises
        /// Resize and regrids; the Paint and Resize handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            pbDisplay = new PictureBox();
            ((ISupportInitialize)pbDisplay).BeginInit();
            SuspendLayout();
            // 
            // pbDisplay
            // 
            pbDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pbDisplay.BorderStyle = BorderStyle.FixedSingle;
            pbDisplay.Location = new Point(12, 12);
            pbDisplay.Name = "pbDisplay";
            pbDisplay.Size = new Size(603, 333);
            pbDisplay.TabIndex = 0;
            pbDisplay.TabStop = false;
            pbDisplay.Paint += pbDisplay_Paint;
            pbDisplay.Resize += pbDisplay_Resize;
            // 
            // PixelPeekDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(627, 357);
            Controls.Add(pbDisplay);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "PixelPeekDialog";
            Text = "Pixel Peek";
            FormClosing += PixelPeekDialog_FormClosing;
            ((ISupportInitialize)pbDisplay).EndInit();
            ResumeLayout(false);
        }
    }
}
