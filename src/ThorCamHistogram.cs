/*
 * A Windows Forms tool window that graphs the per-channel histograms of camera images as bars or
 * lines, with linear or logarithmic count scaling. SetImageData stores the caller's histogram
 * arrays, gets mean, deviation, minimum and maximum per channel from Utilities, rebins the chosen
 * bin range to the graph's pixel width, and queues a repaint. The Paint handler lays out the grid,
 * fills the statistics labels, and draws the curves, the mouse caret, the drag selection and the
 * tick labels. Mouse handlers zoom by drag-selecting a bin range and report the bin under the
 * cursor. All of this shares lockableObject and the isDrawingHistogramGraph flag. Handlers set the
 * flag before invalidating, the end of each paint clears it, and SetImageData drops updates while
 * it is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.Core;
using System.IO;

namespace Thorlabs.TELDEVIA.SolneNo
    {
    /// <summary>
    /// Form for drawing image's histogram data.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    public class ThorCamHistogram : Form
        {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ThorCamHistogram"/> class.
        /// </summary>
        /// <param name="isThreeChannelColor">if set to <c>true</c> the histogram data is for a three color channel image.</param>
        /// <param name="messageReporter">The message reporter.</param>
        public ThorCamHistogram(bool isThreeChannelColor, IMessageReporter messageReporter)
            {
            // Every catch block in this form reports through MessageReporter, so the reporter is
            // checked before any other state is set.
            Verify.IsNotNull(messageReporter, "messageReporter");

            MessageReporter = messageReporter;
            IsThreeChannelColor = isThreeChannelColor;

            // InitializeComponent has to run before InitializeSupport, which writes to the
            // controls it creates. Checking the channel boxes in InitializeSupport raises their
            // CheckedChanged handlers, and those handlers already call Invalidate on
            // pbHistogramGraph.
            InitializeComponent();
            InitializeSupport();
            }

        #endregion
        #region Properties

        /// <summary>
        /// Gets a value indicating whether this histogram instance is bound to a three channel color image.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this histogram instance is bound to a three channel color image; otherwise, <c>false</c>.
        /// </value>
        public bool IsThreeChannelColor { get; }

        /// <summary>
        /// Gets the message reporter.
        /// </summary>
        /// <value>
        /// The message reporter.
        /// </value>
        public IMessageReporter MessageReporter { get; }

        #endregion
        #region Methods

        /// <summary>
        /// Scales a raw light value into the range given by the minimum and maximum.
        /// </summary>
        /// <param name="value"> (0 to 2^bits) value to convert</param>
        /// <param name="max"> max value to range the light between</param>
        /// <param name="min">min value to range the light between</param>
        /// <returns>the scaled value</returns>
        private double GetScaledValue(double value, int max, int min)
            {
            // The full raw scale 2^bits-1 maps onto max, and min is then added as an offset. For
            // example, with 12 bits, max 100 and min 20, the factor is 100/4095: a raw 4095 gives
            // 120, a raw 0 gives 20, and a raw 2048 gives about 70.
            double range = max / (Math.Pow(2, m_imageBitDepth) - 1);

            return value * range + min;
            }

        /// <summary>
        /// Sets the image information which is used when updating the histogram data.
        /// </summary>
        /// <param name="imageData">The one dimensional raw image data: if there is color, then you have it a color image.  Interleaved.</param>
        /// <param name="channelCount">The channel count.</param>
        /// <param name="bitDepth">The bit depth of the image.</param>
        /// <param name="imageDataFormat">The sensor's raw image data format.</param>
        /// <param name="minScaleValueParam">the minimum value for scaling</param>
        /// <param name="maxScaleValueParam">the maximum value for scaling</param>
        /// <param name="dataUnitSymbolParam">the label indicating the meaning of a data value, such as 'C' in Celsius.</param>
        /// <param name="dataUnitLabelParam">the text meaning of the values, such as voltage or temperature.</param>
        /// <param name="histogramDataParam">The histogram data.</param>
        public void SetImageData(ushort[] imageData, uint channelCount, uint bitDepth, ImageDataFormat imageDataFormat, int minScaleValueParam,
            int maxScaleValueParam, string dataUnitSymbolParam, string dataUnitLabelParam, int[][] histogramDataParam)
            {
            // The scale and unit settings are stored before the early return, so a dropped update
            // still changes the labels and tick values of the next paint.
            minScaleValue = minScaleValueParam;
            maxScaleValue = maxScaleValueParam;
            dataUnitSymbol = dataUnitSymbolParam;
            dataUnitLabel = dataUnitLabelParam;
            try
                {
                // isDrawingHistogramGraph is set at the flag assignment below and cleared only in
                // the Paint handler's finally block. Frames that arrive while a repaint is pending
                // are therefore skipped rather than queued.
                if (isDrawingHistogramGraph || imageData == null || histogramDataParam == null)
                    {
                    return;
                    }

                m_channelCount = channelCount;

                // m_imageBitDepth starts at uint.MaxValue, so the first real bit depth lands here.
                // A later change of bit depth discards any zoom and restores the full range, e.g.
                // 12 bits gives bins 0 to 4095.
                if (m_imageBitDepth != bitDepth)
                    {
                    m_histogramBinRangeMinimum = 0;
                    m_histogramBinRangeMaximum = (int)(Math.Pow(2, bitDepth) - 1);
                    }

                m_imageBitDepth = bitDepth;

                // A single-channel image is treated as monochrome whatever format was passed. The
                // draw methods use this to force channel 0 on and to pick the caret and selection
                // colors.
                m_imageDataFormat = (channelCount == 1) ? ImageDataFormat.MonochromeRaw : imageDataFormat;

                // Set before the lock and Invalidate so that further SetImageData calls return
                // early until the paint has consumed this data.
                isDrawingHistogramGraph = true;

                // Paint, save and the mouse handlers read histogramData and the binned arrays
                // under this same lock, so the arrays and statistics are swapped together.
                lock (lockableObject)
                    {
                    histogramData = histogramDataParam;
                    // For 12-bit data this is 4096 levels, so the metrics are computed over bins 0
                    // to 4095 of each channel.
                    var pixelLightLevels = (int)Math.Pow(2, m_imageBitDepth);

                    Utilities.CalculateHistogramMetrics_32s(0, pixelLightLevels - 1, histogramData, out double[] mean, out double[] standardDeviation, out int[] maximumLightIntensity, out int[] minimumLightIntensity,
                        out int histogramMax);
                    m_histogramMean = mean;
                    m_histogramStandardDeviation = standardDeviation;
                    m_maximumLightIntensity = maximumLightIntensity;
                    m_minimumLightIntensity = minimumLightIntensity;

                    // Rebinning must come first, because the maximum visible count is scanned from
                    // the binned arrays it produces.
                    GetBinnedHistogram();
                    GetMaximumBinCountInVisibleRange();
                    }

                pbHistogramGraph.Invalidate();
                }
            catch (Exception ex)
                {
                MessageReporter.ReportMessage(string.Format("Exception while histogram responded to volatile image data update.\n\n{0}", ex.Message));
                }
            }

        /// <summary>
        /// Event handler for clicking to choose Blue Channel's color.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnBlueChannelDisplayColor_Click(object sender, EventArgs e)
            {
            // The field is passed by ref, so the color chosen in the dialog is written straight
            // into the channel's display color.
            UpdateColorChannelDisplayColor(ref m_blueChannelDisplayColor);
            }

        /// <summary>
        /// Event handler for clicking to display a bar based histogram.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDrawBarHistogramGraph_Click(object sender, EventArgs e)
            {
            // The BackColor of these two buttons is the graph-mode state: Paint draws bars
            // whenever the bar button is not ControlLight.
            btnDrawBarHistogramGraph.BackColor = Color.LimeGreen;
            btnDrawLineHistogramGraph.BackColor = SystemColors.ControlLight;

            commonControlUpdatesHistogramGraph();
            }

        /// <summary>
        /// Event handler for clicking to draw a line based histogram.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDrawLineHistogramGraph_Click(object sender, EventArgs e)
            {
            btnDrawBarHistogramGraph.BackColor = SystemColors.ControlLight;
            btnDrawLineHistogramGraph.BackColor = Color.LimeGreen;

            commonControlUpdatesHistogramGraph();
            }

        /// <summary>
        /// Event handler for clicking to choose Green Channel's color.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnGreenChannelDisplayColor_Click(object sender, EventArgs e)
            {
            UpdateColorChannelDisplayColor(ref m_greenChannelDisplayColor);
            }

        /// <summary>
        /// Event handler for clicking to choose Red Channel's color.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnRedChannelDisplayColor_Click(object sender, EventArgs e)
            {
            UpdateColorChannelDisplayColor(ref m_redChannelDisplayColor);
            }

        /// <summary>
        /// Event handler for clicking to reset the drawn histogram's data.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnResetHistogramBinRange_Click(object sender, EventArgs e)
            {
            ResetDrawnHistogramBinRange();
            }

        /// <summary>
        /// Event handler for clicking to save the histogram data to a file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSaveHistogramData_Click(object sender, EventArgs e)
            {
            try
                {
                if (histogramData == null)
                    {
                    MessageReporter.ReportMessage("There is no histogram data to save.");
                    return;
                    }

                SaveFileDialog saveFile = new SaveFileDialog();

                saveFile.Filter = "Text Files (*.txt)|*.txt";

                if (saveFile.ShowDialog(this) == DialogResult.OK)
                    {
                    lock (lockableObject)
                        {
                        using (StreamWriter streamWriter = new StreamWriter(saveFile.FileName, false))
                            {
                            Utilities.WriteHistogramDataToStreamWriter(streamWriter, histogramData);
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                MessageReporter.ReportMessage(ex.Message, ex.ToString());
                }
            }

        /// <summary>
        /// Event handler for toggling the draw of data from the first sensor channel in the display image.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void checkBoxDrawColorChannel1_CheckedChanged(object sender, EventArgs e)
            {
            // Index 0 matches channel 0 of the binned data. For monochrome data, the draw methods
            // turn channel 0 on temporarily whatever this box says.
            isDrawColorChannels[0] = checkBoxDrawColorChannel1.Checked;

            commonControlUpdatesHistogramGraph();
            }

        /// <summary>
        /// Event handler for toggling the draw of data from the second sensor channel in the display image.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void checkBoxDrawColorChannel2_CheckedChanged(object sender, EventArgs e)
            {
            isDrawColorChannels[1] = checkBoxDrawColorChannel2.Checked;

            commonControlUpdatesHistogramGraph();
            }

        /// <summary>
        /// Event handler for toggling the draw of data from the third sensor channel in the display image.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void checkBoxDrawColorChannel3_CheckedChanged(object sender, EventArgs e)
            {
            isDrawColorChannels[2] = checkBoxDrawColorChannel3.Checked;

            commonControlUpdatesHistogramGraph();
            }

        /// <summary>
        /// Flags the histogram graph for drawing and invalidates it, unless a draw is already in progress.
        /// </summary>
        private void commonControlUpdatesHistogramGraph()
            {
            // When the flag is already set, a paint is already queued and will read the new
            // settings, so no second Invalidate is needed.
            if (!isDrawingHistogramGraph)
                {
                lock (lockableObject)
                    {
                    isDrawingHistogramGraph = true;
                    }

                pbHistogramGraph.Invalidate();
                }
            }

        /// <summary>
        /// Converts the x position into a bin number.
        /// </summary>
        /// <param name="graphXPosition">The graph x position.</param>
        private int ConvertXPositionToBinNumber(float graphXPosition)
            {
            // This is the last pixel column that still lies inside the graph area.
            var areaRightSideX = m_histogramGraphArea.X + m_histogramGraphArea.Width - 1;

            // Positions right of the area map to the top of the current range and positions left
            // of it to the bottom, so callers get a valid bin even from outside the grid.
            if (graphXPosition > areaRightSideX)
                {
                return m_histogramBinRangeMaximum;
                }

            if (graphXPosition < m_histogramGraphArea.X)
                {
                return m_histogramBinRangeMinimum;
                }

            // The two border pixels are excluded from the width. With a 514-pixel area and a full
            // 12-bit range, this gives 4096 / 512 = 8 bins per pixel.
            float binsPerPixel = (m_histogramBinRangeMaximum - m_histogramBinRangeMinimum + 1) / (m_histogramGraphArea.Width - 2.0f);
            // Offsetting by one pixel skips the grid line. With X = 80 and 8 bins per pixel, x =
            // 81 gives bin 0 and x = 337 gives bin 2048, assuming a zero minimum.
            int newBinPosition = (int)((graphXPosition - 1 - m_histogramGraphArea.X) * binsPerPixel + m_histogramBinRangeMinimum);

            return Math.Min(Math.Max(newBinPosition, m_histogramBinRangeMinimum), m_histogramBinRangeMaximum);
            }

        /// <summary>
        /// Draws the line with the thickness of an input in the bar graph.
        /// </summary>
        /// <param name="graphics">The graphics reference.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="colorIdx">Which index to pull the color from.</param>
        /// <param name="penWidth">Width of the pen.</param>
        /// <param name="lineColor">Color the pen should be set to.</param>
        private void DrawHistogramBar(Graphics graphics, PointF startPoint, PointF endPoint, int colorIdx, float penWidth, Color lineColor)
            {
            // Alpha is taken by channel index, so bars of channels 1 and 2 are drawn partly
            // transparent over channels drawn before them.
            using (Pen graphBarPen = new Pen(Color.FromArgb(colorAlphaValues[colorIdx], lineColor), penWidth))
                {
                graphics.DrawLine(graphBarPen, startPoint, endPoint);
                }
            }

        /// <summary>
        /// Bins the current raw histogram data based on the maximum horizontal number of pixels available, but only for pixels
        /// starting at the user's established bin range's minimum bin and ending on the maximum bin.
        /// </summary>
        private void GetBinnedHistogram()
            {
            // This is the pixel width available for bins. A 604-wide picture box gives 604 - 10 -
            // 80 - 2 = 512, and ReportBinInformation repeats this formula.
            float binTotal = pbHistogramGraph.Width - gridRightBorder - gridLeftBorder - 2;

            // The range is clamped into the raw array's length before the ushort casts below, so a
            // stale or zoomed range cannot index past the data.
            if (m_histogramBinRangeMinimum < 0)
                {
                m_histogramBinRangeMinimum = 0;
                }

            if (m_histogramBinRangeMaximum >= histogramData[0].Length)
                {
                m_histogramBinRangeMaximum = histogramData[0].Length - 1;
                }

            // The ushort casts limit bins and bin total to 0 to 65535. The second out array holds
            // one intensity per binned entry, in step with the counts; ReportBinInformation reads
            // the two side by side.
            m_smoothHistogramData = Utilities.GetBinnedHistogram32s(histogramData, (ushort)m_histogramBinRangeMinimum, (ushort)m_histogramBinRangeMaximum, (ushort)binTotal, HistogramBinningOptions.RangeIsAverage, out m_smoothHistogramBinIntensity);
            }

        /// <summary>
        /// Gets the maximum bin count in the current visible range.
        /// </summary>
        private void GetMaximumBinCountInVisibleRange()
            {
            // One maximum is taken over all channels, so every channel shares the same vertical
            // scale.
            m_histogramMaximumBinCountInVisibleRange = 0;

            foreach (float[] currentHistogramData in m_smoothHistogramData)
                {
                foreach (float histogramBin in currentHistogramData)
                    {
                    if (histogramBin > m_histogramMaximumBinCountInVisibleRange)
                        {
                        // The count is rounded half up, e.g. 12.6 becomes 13. It becomes the top
                        // tick label and the divisor for bar and line heights.
                        m_histogramMaximumBinCountInVisibleRange = (int)(histogramBin + 0.5f);
                        }
                    }
                }
            }

        /// <summary>
        /// Retrieves the color from a dialog presented to the user.
        /// </summary>
        /// <param name="previousColor">The  color the Color Picker's swatch is initially set to.</param>
        /// <returns>the user-selected color</returns>
        private Color GetUserSelectedColor(Color previousColor)
            {
            try
                {
                // The using block disposes the dialog. A cancelled dialog returns the previous
                // color unchanged.
                using (ColorDialog colorDialog = new ColorDialog() { Color = previousColor })
                    {
                    return (colorDialog.ShowDialog(this) == DialogResult.OK) ? colorDialog.Color : previousColor;
                    }
                }
            catch (Exception ex)
                {
                MessageReporter.ReportMessage(ex.Message, ex.ToString());
                }

            // Reached only when showing the dialog threw, in which case the color stays as it was.
            return previousColor;
            }

        /// <summary>
        /// Event handler for changing the grid lines based upon the location of the grid line scroll bar.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void gridLinesTrackbar_Scroll(object sender, EventArgs e)
            {
            // The trackbar value, 1 to 8, is read during the paint as the number of grid
            // intervals.
            commonControlUpdatesHistogramGraph();
            }

        /// <summary>
        /// Initializes the support variables and controls in the histogram panel.
        /// </summary>
        private void InitializeSupport()
            {
            // Only the red row says No Data. The other rows stay blank until UpdateMainPanel fills
            // them from the first histogram.
            lblMeanRed.Text = "No Data";
            lblMeanGreen.Text = lblMeanBlue.Text = string.Empty;
            lblStandardDeviationRed.Text = "No Data";
            lblStandardDeviationGreen.Text = lblStandardDeviationBlue.Text = string.Empty;
            lblMinimumRed.Text = "No Data";
            lblMinimumGreen.Text = lblMinimumBlue.Text = string.Empty;
            lblMaximumRed.Text = "No Data";
            lblMaximumGreen.Text = lblMaximumBlue.Text = string.Empty;

            lblBinInformation1.Text = lblBinInformation2.Text = lblBinInformation3.Text = lblBinInformation4.Text = lblBinInformation5.Text = lblBinInformation6.Text = string.Empty;

            btnDrawBarHistogramGraph.BackColor = Color.LimeGreen;
            btnDrawLineHistogramGraph.BackColor = SystemColors.ControlLight;

            // The designer checks the Linear radio button, so this field starts out matching it
            // without waiting for a CheckedChanged event.
            m_useLinearScalingInGraph = radioBtnLinearScaling.Checked;

            // The color controls stay disabled until UpdateMainPanel sees three-channel data.
            gbColorSelection.Enabled = false;

            // Checking these boxes raises their handlers, which set isDrawingHistogramGraph and
            // invalidate the graph.
            checkBoxDrawColorChannel1.Checked = checkBoxDrawColorChannel2.Checked = checkBoxDrawColorChannel3.Checked = true;

            // This clears the flag those handlers set, so the first SetImageData call is not
            // dropped.
            isDrawingHistogramGraph = false;
            }

        /// <summary>
        /// Event handler for signally the graph should be refreshed (probably redrawn) at startup..
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_startupHistogramGraphRefreshTimer_Tick(object sender, EventArgs e)
            {
            try
                {
                // The timer fires 150 ms after creation. If data has already arrived by then, the
                // first graph is drawn without waiting for the next image.
                if (histogramData != null)
                    {
                    isDrawingHistogramGraph = true;

                    // note if there is no data then the display will be invalidated at the next image callback
                    pbHistogramGraph.Invalidate();
                    }

                // Stopping, disposing and nulling the timer makes it a one-shot.
                m_startupHistogramGraphRefreshTimer.Stop();
                m_startupHistogramGraphRefreshTimer.Dispose();
                m_startupHistogramGraphRefreshTimer = null;
                }
            catch (Exception ex)
                {
                MessageReporter.ReportMessage(ex.Message, ex.ToString());
                }
            }

        /// <summary>
        /// Handles the MouseDown event of the pbHistogramGraph control.
        /// </summary>
        /// <param name="sender">The picture box histogram graph</param>
        /// <param name="mouseEvent">The mouse event.</param>
        private void pbHistogramGraph_MouseDown(object sender, MouseEventArgs mouseEvent)
            {
            // Only a left press with data starts a selection. Right presses are handled on
            // release.
            if (histogramData != null && mouseEvent.Button == MouseButtons.Left)
                {
                lock (lockableObject)
                    {
                    isDrawingHistogramGraph = true;

                    // m_histogramGraphArea is written only by the Paint handler's layout, so
                    // hit-testing uses the grid as it was last painted.
                    if (m_histogramGraphArea.Contains(mouseEvent.Location))
                        {
                        m_selectingBinRange = true;
                        // The press X anchors the selection. DrawBinRangeSelection and
                        // SetMinMaxBins compare it with the caret position.
                        m_binRangeStartX = mouseEvent.X;
                        }
                    else
                        {
                        m_selectingBinRange = false;
                        }
                    }

                if (m_selectingBinRange)
                    {
                    pbHistogramGraph.Invalidate();
                    }
                else
                    {
                    // A press outside the area requests no paint, so the flag is cleared here;
                    // otherwise SetImageData would keep returning early.
                    isDrawingHistogramGraph = false;
                    }
                }
            }

        /// <summary>
        /// Handles the MouseMove event of the pbHistogramGraph control.
        /// </summary>
        /// <param name="sender">The picture box histogram graph</param>
        /// <param name="mouseEvent">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void pbHistogramGraph_MouseMove(object sender, MouseEventArgs mouseEvent)
            {
            // Moving the mouse only updates the caret. The selection rectangle follows because
            // Paint draws it up to the caret position.
            UpdateBinInformation(mouseEvent.Location);
            }

        /// <summary>
        /// Handles the MouseUp event of the pbHistogramGraph control.
        /// </summary>
        /// <param name="sender">The picture box histogram graph</param>
        /// <param name="mouseEvent">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void pbHistogramGraph_MouseUp(object sender, MouseEventArgs mouseEvent)
            {
            if (histogramData != null)
                {
                // A release ends a selection only if the press started inside the graph area.
                if (mouseEvent.Button == MouseButtons.Left && m_selectingBinRange)
                    {
                    lock (lockableObject)
                        {
                        isDrawingHistogramGraph = true;
                        m_selectingBinRange = false;

                        // The bin range must be changed before rebinning, and rebinning must
                        // happen before the maximum count is rescanned.
                        CalculateMinMaxBinBasedOnUserSelection(mouseEvent);

                        GetBinnedHistogram();
                        GetMaximumBinCountInVisibleRange();
                        }

                    pbHistogramGraph.Invalidate();
                    }

                // A right release resets the zoom. The selection check stops a right click from
                // resetting the range in the middle of a left drag.
                if (mouseEvent.Button == MouseButtons.Right && !m_selectingBinRange)
                    {
                    ResetDrawnHistogramBinRange();
                    }
                }
            }

        /// <summary>
        /// Calculates the minimum and maximum bins based on user selection.
        /// </summary>
        /// <param name="mouseEvent">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// It is assumed that the user will be doing a left click down and then release to select bin range to draw.  This
        /// will also handle right button up events as well but not in the intended use.
        /// </remarks>
        private void CalculateMinMaxBinBasedOnUserSelection(MouseEventArgs mouseEvent)
            {
            float histogramGraphWidth = m_histogramGraphArea.Width;
            int rangeBetweenBinMinMax = m_histogramBinRangeMaximum - m_histogramBinRangeMinimum;
            // This uses max - min rather than the bin count over the width less its two borders.
            // For a full 12-bit range in a 514-pixel area, that is 4095 / 512, about 7.998 bins
            // per pixel.
            float histogramBinRangeToPixelScaleFactor = rangeBetweenBinMinMax / (histogramGraphWidth - 2);

            // SetMinMaxBins overwrites the minimum before it computes the maximum, so both ends
            // must be offset from the old minimum kept here.
            int minCache = m_histogramBinRangeMinimum;

            if (m_histogramGraphArea.Contains(mouseEvent.Location))
                {
                // Inside the area, the caret position from the last mouse move is used as the drag
                // end, not the release X.
                SetMinMaxBins(m_binCaretPosition, minCache, histogramBinRangeToPixelScaleFactor);
                }
            else if (mouseEvent.X < m_histogramGraphArea.X)
                {
                // A release left of the grid ends the drag at the grid's left edge.
                SetMinMaxBins(m_histogramGraphArea.X, minCache, histogramBinRangeToPixelScaleFactor);
                }
            else
                {
                // A release right of the grid ends the drag at its right edge.
                SetMinMaxBins(m_histogramGraphArea.X + m_histogramGraphArea.Width, minCache, histogramBinRangeToPixelScaleFactor);
                }

            rangeBetweenBinMinMax = m_histogramBinRangeMaximum - m_histogramBinRangeMinimum;

            // This keeps a zoom at least minimumHistogramRange (10) bins wide.
            if (rangeBetweenBinMinMax < minimumHistogramRange)
                {
                // Near the bottom of the scale, the span is widened upward: min 3 and max 7 become
                // 3 and 13.
                if (m_histogramBinRangeMinimum < minimumHistogramRange)
                    {
                    m_histogramBinRangeMaximum = m_histogramBinRangeMinimum + minimumHistogramRange;
                    }
                else if (m_histogramBinRangeMaximum > ((int)Math.Pow(2.0, m_imageBitDepth) - 1) - minimumHistogramRange)
                    {
                    // Near the top, the span is widened downward: with 12 bits, max 4093 lies
                    // above 4085, so min becomes 4083.
                    m_histogramBinRangeMinimum = m_histogramBinRangeMaximum - minimumHistogramRange;
                    }
                else
                    {
                    m_histogramBinRangeMinimum -= (5 + (rangeBetweenBinMinMax / 2));
                    m_histogramBinRangeMaximum += (5 - (rangeBetweenBinMinMax / 2));
                    }
                }
            }

        /// <summary>
        /// Sets the minimum and maximum values based on the user input range.
        /// </summary>
        /// <param name="x_Position">The x_ position.</param>
        /// <param name="minCache">The minimum bin the histogram is set to.</param>
        /// <param name="histogramBinRangeToPixelScaleFactor">The histogram bin range to pixel scale factor.</param>
        private void SetMinMaxBins(float x_Position, int minCache, float histogramBinRangeToPixelScaleFactor)
            {
            // The two ends are ordered, so dragging right-to-left gives the same range as
            // left-to-right.
            if (m_binRangeStartX < x_Position)
                {
                // With min 0 and a factor of 7.998, a drag from x 101 to 181 with X = 80 gives (20
                // × 7.998 + 0.5) = 160 and (100 × 7.998 + 0.5) = 800.
                m_histogramBinRangeMinimum = minCache + (int)(((m_binRangeStartX - (m_histogramGraphArea.X + 1)) * histogramBinRangeToPixelScaleFactor) + 0.5f);
                m_histogramBinRangeMaximum = minCache + (int)(((x_Position - (m_histogramGraphArea.X + 1)) * histogramBinRangeToPixelScaleFactor) + 0.5f);
                }
            else
                {
                m_histogramBinRangeMinimum = minCache + (int)(((x_Position - (m_histogramGraphArea.X + 1)) * histogramBinRangeToPixelScaleFactor) + 0.5f);
                m_histogramBinRangeMaximum = minCache + (int)(((m_binRangeStartX - (m_histogramGraphArea.X + 1)) * histogramBinRangeToPixelScaleFactor) + 0.5f);
                }
            }

        /// <summary>
        /// Responds to the picture box paint event, which is where the graphing occurs.
        /// </summary>
        /// <param name="sender">The picture box reference.</param>
        /// <param name="e">The <see cref="PaintEventArgs" /> instance containing the event data.</param>
        private void pbHistogramGraph_Paint(object sender, PaintEventArgs e)
            {
            try
                {
                var graphics = e.Graphics;

                PointF gridLowerLeft = new PointF();
                PointF gridUpperRight = new PointF();
                // The number of grid intervals. Each axis gets one more tick label than this.
                var gridTickMarkCount = gridLinesTrackbar.Value;
                // Half the text height is used to center the axis labels vertically on their grid
                // lines.
                float tickMark_Y_Offset = graphics.MeasureString("9", lblBinInformation1.Font).Height / 2;

                var binCountTickMarks = new List<TickMark>();
                var binRangeTickMarks = new List<TickMark>();

                float gridVerticalLineLength;	// (Bottom Left - Top Left) rectangle(b, l)
                float gridVerticalLineInterval;	// Length / gridLineCount
                float gridHorizontalLineInterval;	// (Top Right - Top Left) / gridLineCount;

                void GenerateGridLayout()
                    {
                    // For a 604×212 box, the grid spans x 80 to 594 and y 10 to 187.
                    gridLowerLeft.X = gridLeftBorder;
                    gridLowerLeft.Y = pbHistogramGraph.Height - gridBottomBorder;
                    gridUpperRight.X = pbHistogramGraph.Width - gridRightBorder;
                    gridUpperRight.Y = gridTopBorder;

                    gridVerticalLineLength = (gridLowerLeft.Y - gridUpperRight.Y);
                    float gridHorizontalLineLength = (gridUpperRight.X - gridLowerLeft.X);
                    // This is the spacing between horizontal grid lines, in pixels. With 6
                    // intervals over the 177-pixel height it is 29.5.
                    gridVerticalLineInterval = gridVerticalLineLength / gridTickMarkCount;
                    gridHorizontalLineInterval = gridHorizontalLineLength / gridTickMarkCount;

                    // One bin-range label per vertical grid line, both outer edges included. Each
                    // is placed just below the bottom border.
                    for (int gridLineIdx = 0; gridLineIdx <= gridTickMarkCount; ++gridLineIdx)
                        {
                        binRangeTickMarks.Add(new TickMark
                            {
                            m_offset =
                            {
                            X = gridLineIdx * gridHorizontalLineInterval + gridLowerLeft.X,
                            Y = gridLowerLeft.Y + tickMark_Y_Offset + 3,
                            }
                            });
                        }

                    // Count labels run top to bottom, so index 0 holds the highest count.
                    // UpdateTickMarks right-aligns them 10 pixels left of the grid.
                    for (int gridLineIdx = 0; gridLineIdx <= gridTickMarkCount; ++gridLineIdx)
                        {
                        binCountTickMarks.Add(new TickMark
                            {
                            m_offset =
                            {
                            X = gridLowerLeft.X - 10,
                            Y = gridLineIdx * gridVerticalLineInterval + gridUpperRight.Y - tickMark_Y_Offset
                            }
                            });
                        }

                    // This is the only place the graph area is set. The mouse, caret and
                    // bin-readout code all depend on the layout of the last paint.
                    m_histogramGraphArea.X = gridLowerLeft.X;
                    m_histogramGraphArea.Y = gridUpperRight.Y;
                    m_histogramGraphArea.Width = gridHorizontalLineLength;
                    m_histogramGraphArea.Height = gridVerticalLineLength;
                    }

                void DrawDottedLine(PointF startPoint, PointF endPoint, Color lineColor)
                    {
                    // Four on, four off gives the evenly dashed inner grid lines.
                    using (var graphDottedPen = new Pen(lineColor)
                        {
                        DashPattern = new float[] { 4, 4, 4, 4 }
                        })
                        {
                        graphics.DrawLine(graphDottedPen, startPoint, endPoint);
                        }
                    }

                /// <summary>
                /// Draws a solid one pixel wide line.
                /// </summary>
                /// <param name="startPoint">The start point.</param>
                /// <param name="endPoint">The end point.</param>
                /// <param name="lineColor">Color of the line.</param>
                void DrawSolidLine(PointF startPoint, PointF endPoint, Color lineColor)
                    {
                    using (var graphSolidPen = new Pen(lineColor, 1))
                        {
                        graphics.DrawLine(graphSolidPen, startPoint, endPoint);
                        }
                    }

                // The four borders are solid black and the inner lines dashed gray. Inner lines
                // run from index 1 to count-1, so they skip the borders.
                void DrawGrid()
                    {
                    PointF start = new PointF();
                    PointF end = new PointF();

                    // Bottom (horizontal)
                    start = gridLowerLeft;
                    end.X = gridUpperRight.X;
                    end.Y = gridLowerLeft.Y;
                    // The bottom border runs from the lower-left corner to the right edge.
                    DrawSolidLine(start, end, Color.Black);

                    // Left (vertical)
                    end.X = gridLowerLeft.X;
                    end.Y = gridUpperRight.Y;
                    // The left border reuses the lower-left start point.
                    DrawSolidLine(start, end, Color.Black);

                    // Top (horizontal)
                    start.Y = gridUpperRight.Y;
                    end.X = gridUpperRight.X;

                    // The top border goes from the upper-left corner to the upper-right.
                    DrawSolidLine(start, end, Color.Black);

                    // Right (vertical) 
                    start.X = gridUpperRight.X;
                    start.Y = gridLowerLeft.Y;

                    // The right border goes from the lower-right corner up to the upper-right
                    // point left in end by the previous step.
                    DrawSolidLine(start, end, Color.Black);

                    // internal vertical lines
                    for (int gridLineIdx = 1; gridLineIdx < gridTickMarkCount; ++gridLineIdx)
                        {
                        // Internal vertical lines share x positions with the bin-range tick
                        // labels.
                        start.X = gridLineIdx * gridHorizontalLineInterval + gridLowerLeft.X;
                        start.Y = gridUpperRight.Y;
                        end.X = start.X;
                        end.Y = gridLowerLeft.Y;

                        DrawDottedLine(start, end, Color.DarkGray);
                        }

                    // internal horizontal lines
                    for (int gridLineIdx = 1; gridLineIdx < gridTickMarkCount; ++gridLineIdx)
                        {
                        start.X = gridLowerLeft.X;
                        // Internal horizontal lines share y positions with the bin-count tick
                        // labels.
                        start.Y = gridLineIdx * gridVerticalLineInterval + gridUpperRight.Y;
                        end.X = gridUpperRight.X;
                        end.Y = start.Y;

                        DrawDottedLine(start, end, Color.DarkGray);
                        }
                    }

                void UpdateTickMarks()
                    {
                    using (SolidBrush brushForTickMarks = new SolidBrush(Color.Black))
                        {
                        void DrawBinCountTickMark(TickMark binCountTickMark)
                            {
                            // The measured width lets the count label be right-aligned against the
                            // point 10 pixels left of the grid.
                            uint tickMarkWidth = (uint)graphics.MeasureString(binCountTickMark.m_value.ToString(), lblBinInformation1.Font).Width;

                            binCountTickMark.m_position.X = binCountTickMark.m_offset.X - tickMarkWidth;
                            binCountTickMark.m_position.Y = binCountTickMark.m_offset.Y;

                            graphics.DrawString(binCountTickMark.m_value.ToString(), lblBinInformation1.Font, brushForTickMarks, binCountTickMark.m_position);
                            }

                        void DrawBinRangeTickMark(TickMark binRangeTickMark)
                            {
                            // Half the measured width is used so the label is centered on its grid
                            // line.
                            uint tickMarkWidth = (uint)graphics.MeasureString(binRangeTickMark.m_value.ToString(), lblBinInformation1.Font).Width;

                            // remove the tick mark width to center justify the tick mark on it's graph line
                            binRangeTickMark.m_position.X = binRangeTickMark.m_offset.X - tickMarkWidth / 2f;
                            binRangeTickMark.m_position.Y = binRangeTickMark.m_offset.Y;

                            graphics.DrawString(binRangeTickMark.m_value.ToString(), lblBinInformation1.Font, brushForTickMarks, binRangeTickMark.m_position);
                            }

                        #region counts

                        // This is the number of decades the count axis spans in log mode; a
                        // maximum of 1000 gives 3.
                        float histogramBinCountRange = (float)Math.Log10(m_histogramMaximumBinCountInVisibleRange);

                        float histogramBinCountTickSpacing = m_histogramMaximumBinCountInVisibleRange / (float)gridTickMarkCount;

                        // The top label is the largest binned count in the visible range,
                        // whichever mode is chosen.
                        binCountTickMarks[0].m_value = m_histogramMaximumBinCountInVisibleRange;

                        DrawBinCountTickMark(binCountTickMarks[0]);

                        int tickCountMax = binCountTickMarks.Count - 1;

                        for (int countIdx = 1; countIdx < tickCountMax; countIdx++)
                            {
                            TickMark binCountTickMark = binCountTickMarks[countIdx];

                            if (m_useLinearScalingInGraph)
                                {
                                // In linear mode with 6 intervals and a maximum of 1000, the label
                                // below the top reads (6 - 1) × 1000 / 6 = 833.
                                binCountTickMark.m_value = (int)((tickCountMax - countIdx) * histogramBinCountTickSpacing);
                                }
                            else
                                {
                                double tickScaleValue = (double)(tickCountMax - countIdx) / tickCountMax;

                                // In log mode, the same label reads 10^(5/6 × 3) = 10^2.5, so 316.
                                // Each interval down removes an equal fraction of the decades.
                                binCountTickMark.m_value = (int)Math.Pow(10, tickScaleValue * histogramBinCountRange);
                                }

                            DrawBinCountTickMark(binCountTickMark);
                            }

                        // The bottom label is fixed at zero.
                        binCountTickMarks[tickCountMax].m_value = 0;

                        DrawBinCountTickMark(binCountTickMarks[tickCountMax]);

                        #endregion

                        #region bins

                        // The variable is reused for the horizontal pixel step per grid interval,
                        // e.g. 514 / 6 pixels.
                        histogramBinCountTickSpacing = m_histogramGraphArea.Width / gridTickMarkCount;

                        tickCountMax = binRangeTickMarks.Count - 1;

                        // The first and last labels come straight from the range ends, scaled into
                        // the caller's units by GetScaledValue.
                        binRangeTickMarks[0].m_value = (int)GetScaledValue(m_histogramBinRangeMinimum, maxScaleValue, minScaleValue);
                        DrawBinRangeTickMark(binRangeTickMarks[0]);

                        for (int tickMarkIdx = 1; tickMarkIdx < tickCountMax; tickMarkIdx++)
                            {
                            TickMark binRangeTickMark = binRangeTickMarks[tickMarkIdx];

                            // dealing with a screen float sometimes providing strange results, so we add a .5 to prevent a lower round.  The result is that the wrong value for a lower bin range provides
                            // assurance that the correct higher next bin will be shown in the bin range tick mark calculations
                            binRangeTickMark.m_value = (int)GetScaledValue(ConvertXPositionToBinNumber((int)(tickMarkIdx * histogramBinCountTickSpacing + 0.5) + m_histogramGraphArea.X), maxScaleValue, minScaleValue);

                            DrawBinRangeTickMark(binRangeTickMark);
                            }

                        TickMark lastBinRangeTickMark = binRangeTickMarks[tickCountMax];
                        lastBinRangeTickMark.m_value = (int)GetScaledValue(m_histogramBinRangeMaximum, maxScaleValue, minScaleValue);
                        // The offset is pulled in by half the label width, and
                        // DrawBinRangeTickMark subtracts another half. The last label therefore
                        // ends at the right border instead of overhanging it.
                        lastBinRangeTickMark.m_offset.X = gridUpperRight.X - (uint)graphics.MeasureString(lastBinRangeTickMark.m_value.ToString(), lblBinInformation1.Font).Width / 2f;

                        DrawBinRangeTickMark(binRangeTickMarks[tickCountMax]);

                        #endregion
                        }
                    }

                /// <summary>
                /// Draws the displayed line histogram graph.
                /// </summary>
                void DrawLineHistogram()
                    {
                    float gridBottomYValue = gridLowerLeft.Y;
                    var histogramGraphHeight = gridLowerLeft.Y - gridUpperRight.Y;

                    // Linear mode gives pixels per count: a 177-pixel height with a maximum of
                    // 1000 is 0.177. Log mode gives pixels per decade, 59 for the same maximum.
                    float histogramSignalHeightScale = histogramGraphHeight / (m_useLinearScalingInGraph ? m_histogramMaximumBinCountInVisibleRange : (float)Math.Log10(m_histogramMaximumBinCountInVisibleRange));

                    float activePanelHistogramSignalLength = gridUpperRight.X - gridLowerLeft.X - 2;	// The remove '2' is because the grid is drawn with a 1 pixel 
                                                                                                        // wide line, so to not remove a portion of the grid line...

                    int actualHistogramSignalLength = m_histogramBinRangeMaximum - m_histogramBinRangeMinimum + 1;

                    // A line cannot have more points than pixel columns or more than bins in
                    // range, so the smaller of the two is used.
                    int histogramSignalLengthToUse = ((int)activePanelHistogramSignalLength < actualHistogramSignalLength ? (int)activePanelHistogramSignalLength : actualHistogramSignalLength);

                    // The pixel step between points. For 100 bins in a 512-pixel panel it is 5.12.
                    float histogramSignalWidthPerBinScale = activePanelHistogramSignalLength / histogramSignalLengthToUse;

                    var graphLineSegment = new PointF[histogramSignalLengthToUse];

                    bool savedIsDrawColorChannel0 = isDrawColorChannels[0];

                    // Monochrome data has only channel 0, so it is drawn even when its check box
                    // is clear. The saved value is restored after the loop.
                    isDrawColorChannels[0] = (m_imageDataFormat == ImageDataFormat.MonochromeRaw) || (isDrawColorChannels[0]);

                    for (int histogramDataIdx = 0; histogramDataIdx < m_smoothHistogramData.Length; histogramDataIdx++)
                        {
                        if (isDrawColorChannels[histogramDataIdx])
                            {
                            try
                                {
                                for (int indexBin = 0; indexBin < histogramSignalLengthToUse; ++indexBin)
                                    {
                                    // In log mode, counts are rounded first. Anything under 0.5
                                    // lies on the baseline, and so does a count of 1, since log10
                                    // 1 is 0.
                                    float value = m_useLinearScalingInGraph ? (m_smoothHistogramData[histogramDataIdx][indexBin]) :
                                                    ((int)(m_smoothHistogramData[histogramDataIdx][indexBin] + 0.5f) > 0 ? (float)Math.Log10((int)(m_smoothHistogramData[histogramDataIdx][indexBin] + 0.5f)) : 0);

                                    // The plus one keeps the first point off the left grid line.
                                    graphLineSegment[indexBin].X = gridLowerLeft.X + 1 + indexBin * histogramSignalWidthPerBinScale;
                                    graphLineSegment[indexBin].Y = gridBottomYValue - value * histogramSignalHeightScale;
                                    }
                                }
                            catch (Exception ex)
                                {
                                MessageReporter.ReportMessage(string.Format("Error updating line histogram graph.\n\n{0}", ex.Message));
                                }

                            Color graphPenColor = GetPenColorForColorChannel(histogramDataIdx);

                            try
                                {
                                using (var graphPen = new Pen(Color.FromArgb(colorAlphaValues[histogramDataIdx], graphPenColor), 4)
                                    {
                                    Width = 1
                                    })
                                    {
                                    // DrawLines joins the points in order into one polyline per
                                    // channel.
                                    graphics.DrawLines(graphPen, graphLineSegment);
                                    }
                                }
                            catch (Exception ex)
                                {
                                MessageReporter.ReportMessage(string.Format("Error updating final line in line histogram graph.\n\n{0}", ex.Message), null, MessageTypeHint.AdviseAdminAndDeveloper);
                                }
                            }
                        }

                    //restoring prior value so as to support expectation in monochrome cameras
                    isDrawColorChannels[0] = savedIsDrawColorChannel0;
                    }

                /// <summary>
                /// Draws the displayed bar histogram graph.
                /// </summary>
                void DrawBarHistogram()
                    {
                    // Height of the graph grid.
                    float gridBottomYValue = gridLowerLeft.Y;
                    var histogramGraphHeight = gridLowerLeft.Y - gridUpperRight.Y;
                    // The same height scale as the line graph, so both modes share the tick
                    // labels.
                    float histogramSignalHeightScale = histogramGraphHeight / (m_useLinearScalingInGraph ? m_histogramMaximumBinCountInVisibleRange : (float)Math.Log10(m_histogramMaximumBinCountInVisibleRange));

                    float activePanelHistogramSignalLength = gridUpperRight.X - gridLowerLeft.X - 2;	// The remove '2' is because the grid is drawn with a 1 pixel 
                                                                                                        // wide line, so to not remove a portion of the grid line...

                    //can't show more individual bins than there are bins...
                    int actualBinSignalLength = m_histogramBinRangeMaximum - m_histogramBinRangeMinimum + 1;

                    // No more bars than pixel columns or bins. The excess beyond the panel is
                    // folded in by rebinning.
                    int histogramSignalLengthToUse = ((int)activePanelHistogramSignalLength < actualBinSignalLength ? (int)activePanelHistogramSignalLength : actualBinSignalLength);

                    float histogramSignalWidthPerBinScale;
                    float histogramSignalWidthPerBinScaleOffset;

                    // When bins are at least as many as pixels, each bar is one pixel wide and one
                    // pixel apart.
                    if ((int)activePanelHistogramSignalLength <= actualBinSignalLength)
                        {
                        // We are showing all of the bins so each bar is 1 pixel wide.
                        histogramSignalWidthPerBinScale = 1;
                        histogramSignalWidthPerBinScaleOffset = 1;
                        }
                    else
                        {
                        // Fewer bins than pixels widens each bar. With 100 bins in 512 pixels, the
                        // step is 5.12 and the pen 5.62, so neighbouring bars overlap slightly
                        // rather than leave gaps.
                        histogramSignalWidthPerBinScale = activePanelHistogramSignalLength / actualBinSignalLength;
                        histogramSignalWidthPerBinScaleOffset = histogramSignalWidthPerBinScale + 0.5f;
                        }

                    // Every bar starts on the bottom border; only X changes from bar to bar.
                    var graphLineSegmentStart = new PointF(gridLowerLeft.X, gridLowerLeft.Y);

                    PointF graphLineSegmentEnd = new PointF();

                    bool savedIsDrawColorChannel0 = isDrawColorChannels[0];

                    isDrawColorChannels[0] = (m_imageDataFormat == ImageDataFormat.MonochromeRaw) || (isDrawColorChannels[0]);

                    float middleOfLineOffset = 0;

                    if (histogramSignalWidthPerBinScale > 1)
                        {
                        // A line's pen is centered on its X, so shifting by half a step puts the
                        // bar's left edge at its slot. With a step of 5.12, bin 0 is drawn at 80 +
                        // 1 + 2.56.
                        middleOfLineOffset = histogramSignalWidthPerBinScale / 2;
                        }

                    for (int histogramDataIdx = 0; histogramDataIdx < m_smoothHistogramData.Length; histogramDataIdx++)
                        {
                        if (isDrawColorChannels[histogramDataIdx])
                            {
                            try
                                {
                                //we are going to draw all the bins we can, so we loop through each of those
                                for (int binIdx = 0; binIdx < histogramSignalLengthToUse; ++binIdx)
                                    {
                                    graphLineSegmentStart.X = gridLowerLeft.X + 1 + binIdx * histogramSignalWidthPerBinScale + middleOfLineOffset;
                                    graphLineSegmentEnd.X = graphLineSegmentStart.X;

                                    float valueToScaleIntensityByIntoHistogramGraph = m_useLinearScalingInGraph ?
                                    (m_smoothHistogramData[histogramDataIdx][binIdx]) :
                                    (int)(m_smoothHistogramData[histogramDataIdx][binIdx] + 0.5f) > 0 ? (float)Math.Log10((int)(m_smoothHistogramData[histogramDataIdx][binIdx] + 0.5f)) : 0;
                                    // The bar's top uses the same log rounding rule as the line
                                    // graph.
                                    graphLineSegmentEnd.Y = gridBottomYValue - valueToScaleIntensityByIntoHistogramGraph * histogramSignalHeightScale;

                                    // The per-channel alpha and color are applied for each bar.
                                    DrawHistogramBar(graphics, graphLineSegmentStart, graphLineSegmentEnd, histogramDataIdx, histogramSignalWidthPerBinScaleOffset, GetPenColorForColorChannel(histogramDataIdx));

                                    }
                                }
                            catch (Exception ex)
                                {
                                MessageReporter.ReportMessage(string.Format("Error updating bar in bar histogram graph.\n\n{0}", ex.Message));
                                }
                            }
                        }

                    //restoring prior value so as to support expectation in monochrome cameras
                    isDrawColorChannels[0] = savedIsDrawColorChannel0;
                    }

                // for illustrating where the mouse is on the histogram
                void UpdateBinAndCountCaret()
                    {
                    // The caret is a vertical line at the last in-area mouse X. It is blue over
                    // monochrome data and black over color data.
                    if (m_mouseIsInGraphArea)
                        {
                        var currentMouseLocation = new PointF() { X = m_binCaretPosition, Y = m_histogramGraphArea.Y };

                        var lowerArea = new PointF() { X = currentMouseLocation.X, Y = m_histogramGraphArea.Y + m_histogramGraphArea.Height };

                        DrawSolidLine(currentMouseLocation, lowerArea, m_imageDataFormat == ImageDataFormat.MonochromeRaw ? Color.Blue : Color.Black);
                        }

                    // The bin labels are refreshed on each flagged paint, even when the mouse is
                    // outside the area.
                    UpdateBinInformation();
                    }

                void DrawBinRangeSelection()
                    {
                    if (m_selectingBinRange)
                        {
                        // Alpha 65 keeps the curves visible through the selection shading.
                        using (SolidBrush graphFillBrush = new SolidBrush(Color.FromArgb(65, (m_imageDataFormat == ImageDataFormat.MonochromeRaw) ? Color.Blue : Color.Black)))
                            {
                            RectangleF graphSelectedArea = new RectangleF
                                {
                                Y = gridUpperRight.Y,
                                Height = gridVerticalLineLength
                                };

                            // The rectangle spans from the press X to the current caret in either
                            // drag direction.
                            if (m_binRangeStartX < m_binCaretPosition)
                                {
                                graphSelectedArea.X = m_binRangeStartX;
                                graphSelectedArea.Width = m_binCaretPosition - m_binRangeStartX;
                                }
                            else
                                {
                                graphSelectedArea.X = m_binCaretPosition;
                                graphSelectedArea.Width = m_binRangeStartX - m_binCaretPosition;
                                }

                            graphics.FillRectangle(graphFillBrush, graphSelectedArea);
                            }
                        }
                    }

                // The layout runs before the lock and whether or not there is data, so the grid
                // and the hit-test area exist before the first histogram.
                GenerateGridLayout();

                lock (lockableObject)
                    {
                    // The histogram, labels and caret are drawn only when data exists and the flag
                    // is set. The grid below is drawn on every paint.
                    if (histogramData != null && isDrawingHistogramGraph)
                        {
                        UpdateMainPanel();

                        // The bar graph is drawn whenever the bar button's BackColor differs from
                        // ControlLight.
                        if (btnDrawBarHistogramGraph.BackColor != SystemColors.ControlLight)
                            {
                            DrawBarHistogram();
                            }
                        else
                            {
                            DrawLineHistogram();
                            }

                        UpdateBinAndCountCaret();
                        DrawBinRangeSelection();
                        UpdateTickMarks();
                        }
                    }

                // The grid is drawn after the curves so its lines stay on top of the bars.
                DrawGrid();
                }
            catch (Exception ex)
                {
                MessageReporter.ReportMessage(string.Format("Error drawing histogram graph.\n\n{0}", ex.Message));
                }
            finally
                {
                // The flag is cleared in finally, even after an exception, so SetImageData starts
                // accepting frames again.
                isDrawingHistogramGraph = false;
                }
            }

        /// <summary>
        /// Handles the CheckedChanged event of the radioBtnLinearScaling control.
        /// </summary>
        /// <param name="sender">The <see cref="radioBtnLinearScaling"/> instance.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void radioBtnLinearScaling_CheckedChanged(object sender, EventArgs e)
            {
            // Switching raises CheckedChanged on both radio buttons. Only the newly checked one
            // acts, so the mode is set once.
            if (radioBtnLinearScaling.Checked)
                {
                m_useLinearScalingInGraph = true;

                commonControlUpdatesHistogramGraph();
                }
            }

        /// <summary>
        /// Handles the CheckedChanged event of the radioBtnLogarithmicScaling control.
        /// </summary>
        /// <param name="sender">The <see cref="radioBtnLogarithmicScaling"/> instance.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void radioBtnLogarithmicScaling_CheckedChanged(object sender, EventArgs e)
            {
            if (radioBtnLogarithmicScaling.Checked)
                {
                m_useLinearScalingInGraph = false;

                commonControlUpdatesHistogramGraph();
                }
            }

        /// <summary>
        /// Resets the drawn histogram's bin minimums and maximums to span the entire bin range.
        /// </summary>
        private void ResetDrawnHistogramBinRange()
            {
            m_histogramBinRangeMinimum = 0;
            // The full range is 2^bits - 1; 12 bits gives 0 to 4095.
            m_histogramBinRangeMaximum = (int)Math.Pow(2.0, m_imageBitDepth) - 1;

            // Without data there is nothing to rebin. The reset range is used once the first
            // histogram arrives.
            if (histogramData != null)
                {
                GetBinnedHistogram();
                GetMaximumBinCountInVisibleRange();

                commonControlUpdatesHistogramGraph();
                }
            }

        /// <summary>
        /// Handles the FormClosing event of the ThorCamHistogram control.
        /// </summary>
        /// <param name="sender">The histogram form</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ThorCamHistogram_FormClosing(object sender, FormClosingEventArgs e)
            {
            // A close by the user is cancelled and the window hidden, so the instance and its
            // settings survive to be shown again. Closes for other reasons go ahead.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            this.Hide();
            }

        /// <summary>
        /// Handles the Resize event of the ThorCamHistogram control.
        /// </summary>
        /// <param name="sender">The <see langword="ThorCamHistogram"/> instance. This should be the whole panel...</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// If the panel shrink and has an active histogram, it's the same as updating the range so it is redundant with the update bin range
        /// method but hopefully improves performance.
        /// </remarks>
        private void ThorCamHistogram_Resize(object sender, EventArgs e)
            {
            lock (lockableObject)
                {
                // The caret flag is cleared because its stored X refers to the old layout.
                isDrawingHistogramGraph = true;

                m_mouseIsInGraphArea = false;
                }

            if (histogramData != null)
                {
                // The bin total depends on the picture box width, so a resize must rebin before
                // the repaint.
                GetBinnedHistogram();
                GetMaximumBinCountInVisibleRange();
                }

            pbHistogramGraph.Invalidate();
            }

        /// <summary>
        /// Responds to the form's visible changed event.  For example, when the histogram form goes from hidden to visible the graph is redrawn.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ThorCamHistogram_VisibleChanged(object sender, EventArgs e)
            {
            if (this.Visible)
                {
                lock (lockableObject)
                    {
                    if (histogramData != null)
                        {
                        isDrawingHistogramGraph = true;

                        // The caret X is clamped into the last painted area before the readout is
                        // refreshed. Y uses the area's top edge so the hit test inside accepts the
                        // point.
                        if (m_binCaretPosition < m_histogramGraphArea.X)
                            {
                            UpdateBinInformation(m_histogramGraphArea.Location);
                            }
                        else if (m_binCaretPosition > m_histogramGraphArea.X + m_histogramGraphArea.Width)
                            {
                            var location = new PointF(m_histogramGraphArea.X + m_histogramGraphArea.Width, m_histogramGraphArea.Y);

                            UpdateBinInformation(location);
                            }
                        else
                            {
                            var location = new PointF(m_binCaretPosition, m_histogramGraphArea.Y);

                            UpdateBinInformation(location);
                            }
                        }
                    }

                pbHistogramGraph.Invalidate();
                }
            }

        /// <summary>
        /// Updates the bin information.
        /// </summary>
        private void UpdateBinInformation()
            {
            if (histogramData != null)
                {
                if (m_mouseIsInGraphArea)
                    {
                    // With the mouse in the area, the readout follows the caret.
                    int rawBinNumber = ConvertXPositionToBinNumber(m_binCaretPosition);

                    ReportBinInformation(rawBinNumber);
                    }
                else if (m_binCaretPosition >= m_histogramGraphArea.X && m_binCaretPosition <= (m_histogramGraphArea.X + m_histogramGraphArea.Width - 2))
                    {
                    // The caret is outside but still within the drawable columns, so its last
                    // position is reported.
                    int rawBinNumber = ConvertXPositionToBinNumber(m_binCaretPosition);

                    ReportBinInformation(rawBinNumber);
                    }
                else if (m_binCaretPosition >= m_histogramGraphArea.X + m_histogramGraphArea.Width - 1)
                    {
                    // A caret at or past the right border is pulled back onto the last column
                    // before its bin is reported.
                    m_binCaretPosition = (m_histogramGraphArea.X + m_histogramGraphArea.Width - 1);
                    int rawBinNumber = ConvertXPositionToBinNumber(m_binCaretPosition);

                    ReportBinInformation(rawBinNumber);
                    }
                }
            }

        /// <summary>
        /// Reports the bin information to the labels with the updated values.
        /// </summary>
        /// <param name="rawBinNumber">The raw bin number.</param>
        private void ReportBinInformation(int rawBinNumber)
            {
            //Math operations are duplicated from the GetBinnedHistogram method, these operations MUST be kept
            //in sync or the values displayed for the bin information will not be correct.
            int calculatedBin = rawBinNumber;
            // With a 604-wide box, 512 columns. A full 12-bit range then gives 4096 / 512 = 8 raw
            // bins per column.
            float binTotal = this.pbHistogramGraph.Width - gridRightBorder - gridLeftBorder - 2;
            float binsPerPixel = (m_histogramBinRangeMaximum - m_histogramBinRangeMinimum + 1) / binTotal;

            rawBinNumber -= m_histogramBinRangeMinimum;
            // The raw bin is made relative to the range minimum and divided by bins per pixel. For
            // example, raw 2048 with 8 bins per pixel becomes binned index 256.
            int bin = binsPerPixel > 1 ? (int)((rawBinNumber / binsPerPixel) + 0.5f) : rawBinNumber;

            // The index is clamped into the binned array, since rounding can land one past its
            // end.
            if (bin >= m_smoothHistogramData[0].Length)
                {
                bin = m_smoothHistogramData[0].Length - 1;
                }

            bin = Math.Max(bin, 0);

            float pixelIntensity = m_smoothHistogramBinIntensity[0][bin];
            float binCount = m_smoothHistogramData[0][bin];

            // The channel with the largest count in this bin sets the intensity shown. On ties,
            // the lower channel index wins.
            for (int channelIdx = 1; channelIdx < m_channelCount; channelIdx++)
                {
                if (m_smoothHistogramData[channelIdx][bin] > binCount)
                    {
                    binCount = m_smoothHistogramData[channelIdx][bin];
                    pixelIntensity = m_smoothHistogramBinIntensity[channelIdx][bin];
                    }
                }
            if (m_channelCount == 1 || !IsThreeChannelColor)
                {
                var value = GetScaledValue(pixelIntensity, maxScaleValue, minScaleValue);
                // Whole values print with no decimals and others with two, e.g. 12 and 12.35.
                string valueText = Utilities.IsAlmostZero(value % 1d) ? value.ToString("0") : value.ToString("0.00");

                lblBinInformation1.Text = string.Format("{0}: {1}{2}", dataUnitLabel, valueText, dataUnitSymbol);
                lblBinInformation2.Text = string.Format("Bin Total: {0}", (int)(m_smoothHistogramData[0][bin] + 0.5f));

                lblBinInformation3.Text = lblBinInformation4.Text = string.Empty;
                lblBinInformation5.Text = string.Format("Bins: {0}", m_smoothHistogramData[0].Length);

                // The width never shows less than one bin. Eight bins per pixel prints as 8.
                lblBinInformation6.Text = string.Format("Bin width: {0}", Math.Max(binsPerPixel, 1).ToString("##.###"));
                }
            else if (m_channelCount == 3)
                {
                // Three-channel data shows the intensity unscaled, followed by each channel's
                // rounded count.
                lblBinInformation1.Text = string.Format(" Intensity: {0}", pixelIntensity);
                lblBinInformation2.Text = string.Format(" Bin Total: R {0}", (int)(m_smoothHistogramData[0][bin] + 0.5f));
                lblBinInformation3.Text = string.Format(" G {0}", (int)(m_smoothHistogramData[1][bin] + 0.5f));
                lblBinInformation4.Text = string.Format(" B {0}", (int)(m_smoothHistogramData[2][bin] + 0.5f));
                lblBinInformation5.Text = string.Format("Bins: {0}", m_smoothHistogramData[0].Length);

                lblBinInformation6.Text = string.Format("Bin Width: {0}", Math.Max(binsPerPixel, 1).ToString("##.###"));
                }
            }

        /// <summary>
        /// Updates the caret to the mouse's position.
        /// </summary>
        /// <param name="mousePosition">The mouse position.</param>
        private void UpdateBinInformation(PointF mousePosition)
            {
            try
                {
                if (histogramData != null)
                    {
                    lock (lockableObject)
                        {
                        // RectangleF.Contains excludes the right edge, so a second test one pixel
                        // left also accepts x equal to X + Width.
                        if (m_histogramGraphArea.Contains(mousePosition))
                            {
                            isDrawingHistogramGraph = true;
                            m_mouseIsInGraphArea = true;
                            m_binCaretPosition = mousePosition.X;
                            }
                        else
                            {
                            var workingMousePosition = new PointF(mousePosition.X - 1, mousePosition.Y);

                            if (m_histogramGraphArea.Contains(workingMousePosition))
                                {
                                isDrawingHistogramGraph = true;
                                m_mouseIsInGraphArea = true;
                                m_binCaretPosition = mousePosition.X;
                                }
                            else
                                {
                                // Outside the area, the caret keeps its last X so the readout can
                                // still show that bin.
                                m_mouseIsInGraphArea = false;
                                }
                            }
                        }

                    // Only an in-area move requests a repaint, because the caret and selection are
                    // drawn there.
                    if (m_mouseIsInGraphArea)
                        {
                        pbHistogramGraph.Invalidate();
                        }
                    }
                }
            catch (Exception ex)
                {
                MessageReporter.ReportMessage(string.Format("Error updating bin information.\n\n{0}", ex.Message));
                }
            }

        /// <summary>
        /// Updates the color channel display color.
        /// </summary>
        /// <param name="colorChannelDisplayColor">Color of the color channel display.</param>
        private void UpdateColorChannelDisplayColor(ref Color colorChannelDisplayColor)
            {
            // The modal dialog runs outside the lock, so painting and image updates are not
            // blocked while it is open.
            Color colorChannelSelectedColor = GetUserSelectedColor(colorChannelDisplayColor);

            lock (lockableObject)
                {
                isDrawingHistogramGraph = true;

                colorChannelDisplayColor = colorChannelSelectedColor;
                }

            pbHistogramGraph.Invalidate();
            }

        /// <summary>
        /// Updates the main panel in the histogram form.
        /// </summary>
        private void UpdateMainPanel()
            {
            /// <summary>
            /// Updates the double to the label instance as specified.
            /// </summary>
            /// <param name="label">The label.</param>
            /// <param name="header">The header.</param>
            /// <param name="doubleValue">The double value to display.</param>
            /// <param name="textColor">The text color of the label.</param>
            void UpdateDoubleLabel(Label label, string header, double doubleValue, Color textColor)
                {
                // NaN shows as 0.00. Otherwise whole numbers show no decimals and others three,
                // e.g. 12.0 as 12 and 12.3456 as 12.346, with the unit symbol appended.
                label.Text = double.IsNaN(doubleValue) ? header + "0.00" + dataUnitSymbol : header + (Utilities.IsAlmostZero(doubleValue % 1d) ? doubleValue.ToString("0") : doubleValue.ToString("0.000")) + dataUnitSymbol;
                label.ForeColor = textColor;
                }

            if (histogramData == null)
                {
                return;
                }

            // Single-channel data goes into the blue row and the other rows are blanked. This also
            // applies to multichannel data when the form is not three-channel color.
            if (histogramData.Length == 1 || !IsThreeChannelColor)
                {
                gbColorSelection.Enabled = gbColorSelection.Visible = false;

                // The mean, minimum and maximum get the full scale and offset.
                var mean = GetScaledValue(m_histogramMean[0], maxScaleValue, minScaleValue);
                UpdateDoubleLabel(lblMeanBlue, string.Empty, mean, Color.Black);
                lblMeanGreen.Text = string.Empty;
                lblMeanRed.Text = string.Empty;

                // A spread takes the scale only, not the minimum.
                var standardDeviation = GetScaledValue(m_histogramStandardDeviation[0], maxScaleValue, 0);
                UpdateDoubleLabel(lblStandardDeviationBlue, string.Empty, standardDeviation, Color.Black);
                lblStandardDeviationGreen.Text = string.Empty;
                lblStandardDeviationRed.Text = string.Empty;

                var minimum = GetScaledValue(m_minimumLightIntensity[0], maxScaleValue, minScaleValue);
                UpdateDoubleLabel(lblMinimumBlue, string.Empty, minimum, Color.Black);
                lblMinimumGreen.Text = string.Empty;
                lblMinimumRed.Text = string.Empty;
                var maximum = GetScaledValue(m_maximumLightIntensity[0], maxScaleValue, minScaleValue);
                UpdateDoubleLabel(lblMaximumBlue, string.Empty, maximum, Color.Black);
                lblMaximumGreen.Text = string.Empty;
                lblMaximumRed.Text = string.Empty;
                }
            else
                {
                // Color statistics are shown raw, without GetScaledValue, with each row colored
                // after its channel.
                gbColorSelection.Enabled = gbColorSelection.Visible = true;

                UpdateDoubleLabel(lblMeanRed, "R = ", m_histogramMean[0], Color.Red);
                UpdateDoubleLabel(lblMeanGreen, "G = ", m_histogramMean[1], Color.Green);
                UpdateDoubleLabel(lblMeanBlue, "B = ", m_histogramMean[2], Color.Blue);
                UpdateDoubleLabel(lblStandardDeviationRed, "R = ", m_histogramStandardDeviation[0], Color.Red);
                UpdateDoubleLabel(lblStandardDeviationGreen, "G = ", m_histogramStandardDeviation[1], Color.Green);
                UpdateDoubleLabel(lblStandardDeviationBlue, "B = ", m_histogramStandardDeviation[2], Color.Blue);
                UpdateDoubleLabel(lblMinimumRed, "R = ", m_minimumLightIntensity[0], Color.Red);
                UpdateDoubleLabel(lblMinimumGreen, "G = ", m_minimumLightIntensity[1], Color.Green);
                UpdateDoubleLabel(lblMinimumBlue, "B = ", m_minimumLightIntensity[2], Color.Blue);
                UpdateDoubleLabel(lblMaximumRed, "R = ", m_maximumLightIntensity[0], Color.Red);
                UpdateDoubleLabel(lblMaximumGreen, "G = ", m_maximumLightIntensity[1], Color.Green);
                UpdateDoubleLabel(lblMaximumBlue, "B = ", m_maximumLightIntensity[2], Color.Blue);
                }
            }

        #endregion

        #region TickMark structure

        /// <summary>
        /// Represents a tick mark on the pbHistogramGraph control.
        /// </summary>
        private class TickMark
            {
            /// <summary>
            /// TickMark is a class, so the entries read from the tick lists in UpdateTickMarks are
            /// references, and setting m_value or m_position on them changes the list's own marks.
            /// </summary>
            public PointF m_offset;
            public PointF m_position;
            public int m_value;
            }

        #endregion
        #region Private Fields

        /// <summary>
        /// Determines how different tiers of color show up better on images/charts.
        /// </summary>
        private readonly int[] colorAlphaValues = { 255, 191, 127 };

        /// <summary> 
        /// Synchronization object for locking and aquiring processor.
        /// </summary>
        private readonly object lockableObject = new object();

        /// <summary>
        /// Indicates which channels are being drawn.
        /// </summary>
        private readonly bool[] isDrawColorChannels = new bool[] { true, true, true };

        #endregion Private Fields
        #region Constants

        /// <summary>
        /// The borders, in pixels, around the grid inside the picture box. Left and right together
        /// take 90 pixels from the width used for bins.
        /// </summary>
        const float gridBottomBorder = 25;
        const float gridLeftBorder = 80;
        const float gridRightBorder = 10;
        const float gridTopBorder = 10;
 
        /// <summary>
        /// The narrowest zoom, in raw bins, that CalculateMinMaxBinBasedOnUserSelection allows.
        /// </summary>
        const int minimumHistogramRange = 10;

        #endregion
        #region Private Methods

        /// <summary>
        /// Gets the color of the pen based on the color channel index.
        /// </summary>
        /// <param name="colorChannel">The color channel.</param>
        /// <returns></returns>
        private Color GetPenColorForColorChannel(int colorChannel)
            {
            // The color depends on the channel index and the color mode. Channels beyond the third
            // are black.
            switch (colorChannel)
                {
                case 0:
                   // Channel 0 is drawn red only for multichannel three-channel color data;
                   // monochrome data is drawn black.
                   return ((histogramData.Length != 1) && (IsThreeChannelColor)) ? m_redChannelDisplayColor : Color.Black;
                case 1:
                    return (IsThreeChannelColor) ? m_greenChannelDisplayColor : Color.Black;
                case 2:
                    return (IsThreeChannelColor) ? m_blueChannelDisplayColor : Color.Black;
                default:
                    return Color.Black;
                }
            }
        #endregion

        #region    Private Fields

        Color m_blueChannelDisplayColor = Color.Blue;
        float m_binCaretPosition;
        float m_binRangeStartX;
        uint m_channelCount;
        Color m_greenChannelDisplayColor = Color.Green;
        /// <summary>
        /// uint.MaxValue serves as the initial value so SetImageData sees the bit depth change on
        /// its first call.
        /// </summary>
        uint m_imageBitDepth = uint.MaxValue;
        ImageDataFormat m_imageDataFormat = ImageDataFormat.MonochromeRaw;
        /// <summary>
        /// Set by handlers and SetImageData before Invalidate, and cleared at the end of each
        /// paint.
        /// </summary>
        bool isDrawingHistogramGraph;
        /// <summary>
        /// These are raw bin indices bounding the zoom. They are kept within the histogram array by
        /// GetBinnedHistogram.
        /// </summary>
        int m_histogramBinRangeMaximum;
        int m_histogramBinRangeMinimum;
        /// <summary>
        /// The grid rectangle from the last paint, used for hit-testing and pixel-to-bin
        /// conversion.
        /// </summary>
        RectangleF m_histogramGraphArea;
        /// <summary>
        /// The largest binned count across all channels, used as the top of the vertical scale.
        /// </summary>
        int m_histogramMaximumBinCountInVisibleRange;
        double[] m_histogramMean;
        double[] m_histogramStandardDeviation;
        int[] m_maximumLightIntensity;
        int[] m_minimumLightIntensity;
        /// <summary>
        /// Set true only by a hit inside the area in UpdateBinInformation; the caret is drawn only
        /// while it is true.
        /// </summary>
        bool m_mouseIsInGraphArea;
        Color m_redChannelDisplayColor = Color.Red;
        ushort[] m_rawImageData;             //must be unsigned 16 bits, no more, no less, EXACTLY...

        /// <summary>
        /// Indexed by channel, then raw level. The reference is replaced under lockableObject in
        /// SetImageData.
        /// </summary>
        int[][] histogramData;
        bool m_selectingBinRange;
        /// <summary>
        /// Binned intensities and counts, both indexed by channel and then binned index, in step
        /// with each other.
        /// </summary>
        float[][] m_smoothHistogramBinIntensity;
        float[][] m_smoothHistogramData;
        bool m_useLinearScalingInGraph;

        int minScaleValue;
        int maxScaleValue;

        string dataUnitSymbol;
        string dataUnitLabel;

        #endregion Private Fields
        #region Controls

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Main group panel where all the display controls are children of.
        private System.Windows.Forms.Panel panelMain;

        // shows the labels
        private System.Windows.Forms.Label lblBinInformation1;
        private System.Windows.Forms.Label lblBinInformation2;
        private System.Windows.Forms.Label lblBinInformation3;
        private System.Windows.Forms.Label lblBinInformation4;
        private System.Windows.Forms.Label lblBinInformation5;
        private System.Windows.Forms.Label lblBinInformation6;
        private System.Windows.Forms.Label lblMaximumBlue;
        private System.Windows.Forms.Label lblMaximumGreen;
        private System.Windows.Forms.Label lblMaximumRed;
        private System.Windows.Forms.Label lblMinimumBlue;
        private System.Windows.Forms.Label lblMinimumGreen;
        private System.Windows.Forms.Label lblMinimumRed;
        private System.Windows.Forms.Label lblStandardDeviationBlue;
        private System.Windows.Forms.Label lblStandardDeviationGreen;
        private System.Windows.Forms.Label lblStandardDeviationRed;
        private System.Windows.Forms.Label lblMeanBlue;
        private System.Windows.Forms.Label lblMeanGreen;
        private System.Windows.Forms.Label lblMeanRed;
        private System.Windows.Forms.Label lblMaximumGroup;
        private System.Windows.Forms.Label lblMinimumGroup;
        private System.Windows.Forms.Label lblStandardDeviationGroup;
        private System.Windows.Forms.Label lblMeanGroup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblSeparator1;
        private System.Windows.Forms.Label lblSeparator2;
        private System.Windows.Forms.Label lblSeparator3;
        private System.Windows.Forms.Label lblSeparator4;

        // Main graph display where the grid and the graphing of the histogram occurs.
        private System.Windows.Forms.PictureBox pbHistogramGraph;

        // scaling for the grid on the main display graph
        private System.Windows.Forms.TrackBar gridLinesTrackbar;
        private System.Windows.Forms.Label lblGridLines;

        // controls the type of graph and the scaling and colors
        private System.Windows.Forms.GroupBox gbGraphType;
        private System.Windows.Forms.Button btnDrawBarHistogramGraph;
        private System.Windows.Forms.Button btnDrawLineHistogramGraph;
        private System.Windows.Forms.GroupBox gbScalingMode;
        private System.Windows.Forms.RadioButton radioBtnLinearScaling;
        private System.Windows.Forms.RadioButton radioBtnLogarithmicScaling;
        private System.Windows.Forms.GroupBox gbColorSelection;
        private System.Windows.Forms.CheckBox checkBoxDrawColorChannel1;
        private System.Windows.Forms.CheckBox checkBoxDrawColorChannel2;
        private System.Windows.Forms.CheckBox checkBoxDrawColorChannel3;
        private System.Windows.Forms.Button btnRedChannelDisplayColor;
        private System.Windows.Forms.Button btnGreenChannelDisplayColor;
        private System.Windows.Forms.Button btnBlueChannelDisplayColor;

        // controls specific to the histogram
        private System.Windows.Forms.Button btnResetHistogramBinRange;

        // controls to perform actions on the data
        private System.Windows.Forms.Button btnSaveHistogramData;

        // starts the startup refresh
        private System.Windows.Forms.Timer m_startupHistogramGraphRefreshTimer;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
            {
            // Disposing components also disposes the startup timer, which was created with that
            // container.
            if (disposing && (components != null))
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
            }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblMaximumBlue = new System.Windows.Forms.Label();
            lblMaximumGreen = new System.Windows.Forms.Label();
            lblMaximumRed = new System.Windows.Forms.Label();
            lblMinimumBlue = new System.Windows.Forms.Label();
            lblMinimumGreen = new System.Windows.Forms.Label();
            lblMinimumRed = new System.Windows.Forms.Label();
            lblStandardDeviationBlue = new System.Windows.Forms.Label();
            lblStandardDeviationGreen = new System.Windows.Forms.Label();
            lblStandardDeviationRed = new System.Windows.Forms.Label();
            lblMeanBlue = new System.Windows.Forms.Label();
            lblMeanGreen = new System.Windows.Forms.Label();
            lblMeanRed = new System.Windows.Forms.Label();
            lblMaximumGroup = new System.Windows.Forms.Label();
            lblMinimumGroup = new System.Windows.Forms.Label();
            lblStandardDeviationGroup = new System.Windows.Forms.Label();
            lblMeanGroup = new System.Windows.Forms.Label();
            btnSaveHistogramData = new System.Windows.Forms.Button();
            btnResetHistogramBinRange = new System.Windows.Forms.Button();
            checkBoxDrawColorChannel3 = new System.Windows.Forms.CheckBox();
            btnRedChannelDisplayColor = new System.Windows.Forms.Button();
            btnGreenChannelDisplayColor = new System.Windows.Forms.Button();
            btnBlueChannelDisplayColor = new System.Windows.Forms.Button();
            checkBoxDrawColorChannel1 = new System.Windows.Forms.CheckBox();
            checkBoxDrawColorChannel2 = new System.Windows.Forms.CheckBox();
            gbColorSelection = new System.Windows.Forms.GroupBox();
            gbScalingMode = new System.Windows.Forms.GroupBox();
            radioBtnLinearScaling = new System.Windows.Forms.RadioButton();
            radioBtnLogarithmicScaling = new System.Windows.Forms.RadioButton();
            gbGraphType = new System.Windows.Forms.GroupBox();
            btnDrawBarHistogramGraph = new System.Windows.Forms.Button();
            btnDrawLineHistogramGraph = new System.Windows.Forms.Button();
            lblBinInformation1 = new System.Windows.Forms.Label();
            panelMain = new System.Windows.Forms.Panel();
            lblBinInformation6 = new System.Windows.Forms.Label();
            lblBinInformation5 = new System.Windows.Forms.Label();
            lblSeparator4 = new System.Windows.Forms.Label();
            lblSeparator3 = new System.Windows.Forms.Label();
            lblSeparator2 = new System.Windows.Forms.Label();
            lblSeparator1 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            lblBinInformation3 = new System.Windows.Forms.Label();
            lblBinInformation4 = new System.Windows.Forms.Label();
            lblBinInformation2 = new System.Windows.Forms.Label();
            lblGridLines = new System.Windows.Forms.Label();
            gridLinesTrackbar = new System.Windows.Forms.TrackBar();
            pbHistogramGraph = new System.Windows.Forms.PictureBox();
            m_startupHistogramGraphRefreshTimer = new System.Windows.Forms.Timer(components);
            gbColorSelection.SuspendLayout();
            gbScalingMode.SuspendLayout();
            gbGraphType.SuspendLayout();
            panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridLinesTrackbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pbHistogramGraph)).BeginInit();
            SuspendLayout();
            // 
            // lblMaximumBlue
            // 
            lblMaximumBlue.AutoSize = true;
            lblMaximumBlue.Location = new System.Drawing.Point(63, 308);
            lblMaximumBlue.Name = "lblMaximumBlue";
            lblMaximumBlue.Size = new System.Drawing.Size(56, 13);
            lblMaximumBlue.TabIndex = 31;
            lblMaximumBlue.Text = "B = 00000";
            // 
            // lblMaximumGreen
            // 
            lblMaximumGreen.AutoSize = true;
            lblMaximumGreen.Location = new System.Drawing.Point(62, 295);
            lblMaximumGreen.Name = "lblMaximumGreen";
            lblMaximumGreen.Size = new System.Drawing.Size(57, 13);
            lblMaximumGreen.TabIndex = 30;
            lblMaximumGreen.Text = "G = 00000";
            // 
            // lblMaximumRed
            // 
            lblMaximumRed.AutoSize = true;
            lblMaximumRed.Location = new System.Drawing.Point(62, 282);
            lblMaximumRed.Name = "lblMaximumRed";
            lblMaximumRed.Size = new System.Drawing.Size(57, 13);
            lblMaximumRed.TabIndex = 29;
            lblMaximumRed.Text = "R = 00000";
            // 
            // lblMinimumBlue
            // 
            lblMinimumBlue.AutoSize = true;
            lblMinimumBlue.Location = new System.Drawing.Point(63, 215);
            lblMinimumBlue.Name = "lblMinimumBlue";
            lblMinimumBlue.Size = new System.Drawing.Size(56, 13);
            lblMinimumBlue.TabIndex = 28;
            lblMinimumBlue.Text = "B = 00000";
            // 
            // lblMinimumGreen
            // 
            lblMinimumGreen.AutoSize = true;
            lblMinimumGreen.Location = new System.Drawing.Point(62, 202);
            lblMinimumGreen.Name = "lblMinimumGreen";
            lblMinimumGreen.Size = new System.Drawing.Size(57, 13);
            lblMinimumGreen.TabIndex = 27;
            lblMinimumGreen.Text = "G = 00000";
            // 
            // lblMinimumRed
            // 
            lblMinimumRed.AutoSize = true;
            lblMinimumRed.Location = new System.Drawing.Point(62, 189);
            lblMinimumRed.Name = "lblMinimumRed";
            lblMinimumRed.Size = new System.Drawing.Size(57, 13);
            lblMinimumRed.TabIndex = 26;
            lblMinimumRed.Text = "R = 00000";
            // 
            // lblStandardDeviationBlue
            // 
            lblStandardDeviationBlue.AutoSize = true;
            lblStandardDeviationBlue.Location = new System.Drawing.Point(63, 124);
            lblStandardDeviationBlue.Name = "lblStandardDeviationBlue";
            lblStandardDeviationBlue.Size = new System.Drawing.Size(71, 13);
            lblStandardDeviationBlue.TabIndex = 25;
            lblStandardDeviationBlue.Text = "B = 00000.00";
            // 
            // lblStandardDeviationGreen
            // 
            lblStandardDeviationGreen.AutoSize = true;
            lblStandardDeviationGreen.Location = new System.Drawing.Point(62, 111);
            lblStandardDeviationGreen.Name = "lblStandardDeviationGreen";
            lblStandardDeviationGreen.Size = new System.Drawing.Size(72, 13);
            lblStandardDeviationGreen.TabIndex = 24;
            lblStandardDeviationGreen.Text = "G = 00000.00";
            // 
            // lblStandardDeviationRed
            // 
            lblStandardDeviationRed.AutoSize = true;
            lblStandardDeviationRed.Location = new System.Drawing.Point(62, 98);
            lblStandardDeviationRed.Name = "lblStandardDeviationRed";
            lblStandardDeviationRed.Size = new System.Drawing.Size(72, 13);
            lblStandardDeviationRed.TabIndex = 23;
            lblStandardDeviationRed.Text = "R = 00000.00";
            // 
            // lblMeanBlue
            // 
            lblMeanBlue.AutoSize = true;
            lblMeanBlue.Location = new System.Drawing.Point(63, 33);
            lblMeanBlue.Name = "lblMeanBlue";
            lblMeanBlue.Size = new System.Drawing.Size(71, 13);
            lblMeanBlue.TabIndex = 22;
            lblMeanBlue.Text = "B = 00000.00";
            // 
            // lblMeanGreen
            // 
            lblMeanGreen.AutoSize = true;
            lblMeanGreen.Location = new System.Drawing.Point(62, 20);
            lblMeanGreen.Name = "lblMeanGreen";
            lblMeanGreen.Size = new System.Drawing.Size(72, 13);
            lblMeanGreen.TabIndex = 21;
            lblMeanGreen.Text = "G = 00000.00";
            // 
            // lblMeanRed
            // 
            lblMeanRed.AutoSize = true;
            lblMeanRed.Location = new System.Drawing.Point(62, 7);
            lblMeanRed.Name = "lblMeanRed";
            lblMeanRed.Size = new System.Drawing.Size(72, 13);
            lblMeanRed.TabIndex = 20;
            lblMeanRed.Text = "R = 00000.00";
            // 
            // lblMaximumGroup
            // 
            lblMaximumGroup.AutoSize = true;
            lblMaximumGroup.Location = new System.Drawing.Point(4, 280);
            lblMaximumGroup.Name = "lblMaximumGroup";
            lblMaximumGroup.Size = new System.Drawing.Size(51, 13);
            lblMaximumGroup.TabIndex = 19;
            lblMaximumGroup.Text = "Maximum";
            // 
            // lblMinimumGroup
            // 
            lblMinimumGroup.AutoSize = true;
            lblMinimumGroup.Location = new System.Drawing.Point(4, 189);
            lblMinimumGroup.Name = "lblMinimumGroup";
            lblMinimumGroup.Size = new System.Drawing.Size(48, 13);
            lblMinimumGroup.TabIndex = 18;
            lblMinimumGroup.Text = "Minimum";
            // 
            // lblStandardDeviationGroup
            // 
            lblStandardDeviationGroup.AutoSize = true;
            lblStandardDeviationGroup.Location = new System.Drawing.Point(4, 98);
            lblStandardDeviationGroup.Name = "lblStandardDeviationGroup";
            lblStandardDeviationGroup.Size = new System.Drawing.Size(22, 13);
            lblStandardDeviationGroup.TabIndex = 16;
            lblStandardDeviationGroup.Text = "SD";
            // 
            // lblMeanGroup
            // 
            lblMeanGroup.AutoSize = true;
            lblMeanGroup.Location = new System.Drawing.Point(4, 7);
            lblMeanGroup.Name = "lblMeanGroup";
            lblMeanGroup.Size = new System.Drawing.Size(34, 13);
            lblMeanGroup.TabIndex = 15;
            lblMeanGroup.Text = "Mean";
            // 
            // btnSaveHistogramData
            // 
            btnSaveHistogramData.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnSaveHistogramData.Location = new System.Drawing.Point(140, 257);
            btnSaveHistogramData.Name = "btnSaveHistogramData";
            btnSaveHistogramData.Size = new System.Drawing.Size(75, 65);
            btnSaveHistogramData.TabIndex = 10;
            btnSaveHistogramData.Text = "Save Histogram Data";
            btnSaveHistogramData.UseVisualStyleBackColor = true;
            btnSaveHistogramData.Click += btnSaveHistogramData_Click;
            // 
            // btnResetHistogramBinRange
            // 
            btnResetHistogramBinRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnResetHistogramBinRange.Location = new System.Drawing.Point(663, 261);
            btnResetHistogramBinRange.Name = "btnResetHistogramBinRange";
            btnResetHistogramBinRange.Size = new System.Drawing.Size(75, 65);
            btnResetHistogramBinRange.TabIndex = 9;
            btnResetHistogramBinRange.Text = "Reset Histogram Bin Range";
            btnResetHistogramBinRange.UseVisualStyleBackColor = true;
            btnResetHistogramBinRange.Click += btnResetHistogramBinRange_Click;
            // 
            // btnRedChannelDisplayColor, btnGreenChannelDisplayColor, btnBlueChannelDisplayColor
            // 
            btnRedChannelDisplayColor.Location = new System.Drawing.Point(62, 14);
            btnGreenChannelDisplayColor.Location = new System.Drawing.Point(62, 32);
            btnBlueChannelDisplayColor.Location = new System.Drawing.Point(62, 50);
            btnRedChannelDisplayColor.Size = btnGreenChannelDisplayColor.Size = btnBlueChannelDisplayColor.Size = new System.Drawing.Size(28, 16);
            btnRedChannelDisplayColor.BackColor = System.Drawing.Color.Red;
            btnGreenChannelDisplayColor.BackColor = System.Drawing.Color.Green;
            btnBlueChannelDisplayColor.BackColor = System.Drawing.Color.Blue;
            btnRedChannelDisplayColor.Click += btnRedChannelDisplayColor_Click;
            btnGreenChannelDisplayColor.Click += btnGreenChannelDisplayColor_Click;
            btnBlueChannelDisplayColor.Click += btnBlueChannelDisplayColor_Click;
            // 
            // checkBoxDrawColorChannel3
            // 
            checkBoxDrawColorChannel3.AutoSize = true;
            checkBoxDrawColorChannel3.Location = new System.Drawing.Point(6, 51);
            checkBoxDrawColorChannel3.Name = "checkBoxDrawColorChannel3";
            checkBoxDrawColorChannel3.Size = new System.Drawing.Size(47, 17);
            checkBoxDrawColorChannel3.TabIndex = 6;
            checkBoxDrawColorChannel3.Text = "Blue";
            checkBoxDrawColorChannel3.UseVisualStyleBackColor = true;
            checkBoxDrawColorChannel3.CheckedChanged += checkBoxDrawColorChannel3_CheckedChanged;
            // 
            // checkBoxDrawColorChannel1
            // 
            checkBoxDrawColorChannel1.AutoSize = true;
            checkBoxDrawColorChannel1.Location = new System.Drawing.Point(6, 15);
            checkBoxDrawColorChannel1.Name = "checkBoxDrawColorChannel1";
            checkBoxDrawColorChannel1.Size = new System.Drawing.Size(46, 17);
            checkBoxDrawColorChannel1.TabIndex = 4;
            checkBoxDrawColorChannel1.Text = "Red";
            checkBoxDrawColorChannel1.UseVisualStyleBackColor = true;
            checkBoxDrawColorChannel1.CheckedChanged += checkBoxDrawColorChannel1_CheckedChanged;
            // 
            // checkBoxDrawColorChannel2
            // 
            checkBoxDrawColorChannel2.AutoSize = true;
            checkBoxDrawColorChannel2.Location = new System.Drawing.Point(6, 33);
            checkBoxDrawColorChannel2.Name = "checkBoxDrawColorChannel2";
            checkBoxDrawColorChannel2.Size = new System.Drawing.Size(55, 17);
            checkBoxDrawColorChannel2.TabIndex = 5;
            checkBoxDrawColorChannel2.Text = "Green";
            checkBoxDrawColorChannel2.UseVisualStyleBackColor = true;
            checkBoxDrawColorChannel2.CheckedChanged += checkBoxDrawColorChannel2_CheckedChanged;
            // 
            // gbColorSelection
            // 
            gbColorSelection.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            gbColorSelection.Controls.Add(checkBoxDrawColorChannel3);
            gbColorSelection.Controls.Add(checkBoxDrawColorChannel1);
            gbColorSelection.Controls.Add(checkBoxDrawColorChannel2);
            gbColorSelection.Controls.Add(btnRedChannelDisplayColor);
            gbColorSelection.Controls.Add(btnGreenChannelDisplayColor);
            gbColorSelection.Controls.Add(btnBlueChannelDisplayColor);
            gbColorSelection.Location = new System.Drawing.Point(543, 254);
            gbColorSelection.Name = "gbColorSelection";
            gbColorSelection.Size = new System.Drawing.Size(97, 72);
            gbColorSelection.TabIndex = 8;
            gbColorSelection.TabStop = false;
            gbColorSelection.Text = "Color Selection";
            // 
            // gbScalingMode
            // 
            gbScalingMode.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            gbScalingMode.Controls.Add(radioBtnLinearScaling);
            gbScalingMode.Controls.Add(radioBtnLogarithmicScaling);
            gbScalingMode.Location = new System.Drawing.Point(423, 254);
            gbScalingMode.Name = "gbScalingMode";
            gbScalingMode.Size = new System.Drawing.Size(97, 72);
            gbScalingMode.TabIndex = 7;
            gbScalingMode.TabStop = false;
            gbScalingMode.Text = "Scaling";
            // 
            // radioBtnLinearScaling
            // 
            radioBtnLinearScaling.AutoSize = true;
            radioBtnLinearScaling.Checked = true;
            radioBtnLinearScaling.Location = new System.Drawing.Point(6, 15);
            radioBtnLinearScaling.Name = "radioBtnLinearScaling";
            radioBtnLinearScaling.Size = new System.Drawing.Size(54, 17);
            radioBtnLinearScaling.TabIndex = 7;
            radioBtnLinearScaling.TabStop = true;
            radioBtnLinearScaling.Text = "Linear";
            radioBtnLinearScaling.UseVisualStyleBackColor = true;
            radioBtnLinearScaling.CheckedChanged += radioBtnLinearScaling_CheckedChanged;
            // 
            // radioBtnLogarithmicScaling
            // 
            radioBtnLogarithmicScaling.AutoSize = true;
            radioBtnLogarithmicScaling.Location = new System.Drawing.Point(6, 51);
            radioBtnLogarithmicScaling.Name = "radioBtnLogarithmicScaling";
            radioBtnLogarithmicScaling.Size = new System.Drawing.Size(79, 17);
            radioBtnLogarithmicScaling.TabIndex = 6;
            radioBtnLogarithmicScaling.Text = "Logarithmic";
            radioBtnLogarithmicScaling.UseVisualStyleBackColor = true;
            radioBtnLogarithmicScaling.CheckedChanged += radioBtnLogarithmicScaling_CheckedChanged;
            // 
            // gbGraphType
            // 
            gbGraphType.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            gbGraphType.Controls.Add(btnDrawBarHistogramGraph);
            gbGraphType.Controls.Add(btnDrawLineHistogramGraph);
            gbGraphType.Location = new System.Drawing.Point(238, 254);
            gbGraphType.Name = "gbGraphType";
            gbGraphType.Size = new System.Drawing.Size(114, 72);
            gbGraphType.TabIndex = 6;
            gbGraphType.TabStop = false;
            gbGraphType.Text = "Graph Type";
            // 
            // btnDrawBarHistogramGraph
            // 
            btnDrawBarHistogramGraph.BackgroundImage = Properties.Resources.BarChart;
            btnDrawBarHistogramGraph.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btnDrawBarHistogramGraph.Location = new System.Drawing.Point(6, 21);
            btnDrawBarHistogramGraph.Name = "btnDrawBarHistogramGraph";
            btnDrawBarHistogramGraph.Size = new System.Drawing.Size(48, 38);
            btnDrawBarHistogramGraph.TabIndex = 2;
            btnDrawBarHistogramGraph.UseVisualStyleBackColor = true;
            btnDrawBarHistogramGraph.Click += btnDrawBarHistogramGraph_Click;
            // 
            // btnDrawLineHistogramGraph
            // 
            btnDrawLineHistogramGraph.BackgroundImage = Properties.Resources.LineChart;
            btnDrawLineHistogramGraph.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btnDrawLineHistogramGraph.Location = new System.Drawing.Point(60, 21);
            btnDrawLineHistogramGraph.Name = "btnDrawLineHistogramGraph";
            btnDrawLineHistogramGraph.Size = new System.Drawing.Size(48, 38);
            btnDrawLineHistogramGraph.TabIndex = 3;
            btnDrawLineHistogramGraph.UseVisualStyleBackColor = true;
            btnDrawLineHistogramGraph.Click += btnDrawLineHistogramGraph_Click;
            // 
            // lblBinInformation1
            // 
            lblBinInformation1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblBinInformation1.AutoSize = true;
            lblBinInformation1.Location = new System.Drawing.Point(150, 235);
            lblBinInformation1.Name = "lblBinInformation1";
            lblBinInformation1.Size = new System.Drawing.Size(82, 13);
            lblBinInformation1.TabIndex = 14;
            lblBinInformation1.Text = "Intensity: 16384";
            // 
            // panelMain
            // 
            panelMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panelMain.BackColor = System.Drawing.SystemColors.ControlLight;
            panelMain.Controls.Add(lblBinInformation6);
            panelMain.Controls.Add(lblBinInformation5);
            panelMain.Controls.Add(lblSeparator4);
            panelMain.Controls.Add(lblSeparator3);
            panelMain.Controls.Add(lblSeparator2);
            panelMain.Controls.Add(lblSeparator1);
            panelMain.Controls.Add(label1);
            panelMain.Controls.Add(lblBinInformation3);
            panelMain.Controls.Add(lblBinInformation4);
            panelMain.Controls.Add(lblBinInformation2);
            panelMain.Controls.Add(lblGridLines);
            panelMain.Controls.Add(gridLinesTrackbar);
            panelMain.Controls.Add(lblMaximumBlue);
            panelMain.Controls.Add(lblMaximumGreen);
            panelMain.Controls.Add(lblMaximumRed);
            panelMain.Controls.Add(lblMinimumBlue);
            panelMain.Controls.Add(lblMinimumGreen);
            panelMain.Controls.Add(lblMinimumRed);
            panelMain.Controls.Add(lblStandardDeviationBlue);
            panelMain.Controls.Add(lblStandardDeviationGreen);
            panelMain.Controls.Add(lblStandardDeviationRed);
            panelMain.Controls.Add(lblMeanBlue);
            panelMain.Controls.Add(lblMeanGreen);
            panelMain.Controls.Add(lblMeanRed);
            panelMain.Controls.Add(lblMaximumGroup);
            panelMain.Controls.Add(lblMinimumGroup);
            panelMain.Controls.Add(lblStandardDeviationGroup);
            panelMain.Controls.Add(lblMeanGroup);
            panelMain.Controls.Add(lblBinInformation1);
            panelMain.Controls.Add(btnSaveHistogramData);
            panelMain.Controls.Add(btnResetHistogramBinRange);
            panelMain.Controls.Add(gbColorSelection);
            panelMain.Controls.Add(gbScalingMode);
            panelMain.Controls.Add(gbGraphType);
            panelMain.Controls.Add(pbHistogramGraph);
            panelMain.Location = new System.Drawing.Point(13, 13);
            panelMain.Name = "panelMain";
            panelMain.Size = new System.Drawing.Size(759, 335);
            panelMain.TabIndex = 4;
            // 
            // lblBinInformation6
            // 
            lblBinInformation6.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblBinInformation6.AutoSize = true;
            lblBinInformation6.Location = new System.Drawing.Point(640, 235);
            lblBinInformation6.Name = "lblBinInformation6";
            lblBinInformation6.Size = new System.Drawing.Size(92, 13);
            lblBinInformation6.TabIndex = 43;
            lblBinInformation6.Text = "Bin Width: 12.345";
            // 
            // lblBinInformation5
            // 
            lblBinInformation5.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblBinInformation5.AutoSize = true;
            lblBinInformation5.Location = new System.Drawing.Point(565, 235);
            lblBinInformation5.Name = "lblBinInformation5";
            lblBinInformation5.Size = new System.Drawing.Size(51, 13);
            lblBinInformation5.TabIndex = 42;
            lblBinInformation5.Text = "Bins: 512";
            // 
            // lblSeparator4
            // 
            lblSeparator4.AutoSize = true;
            lblSeparator4.Location = new System.Drawing.Point(52, 280);
            lblSeparator4.Name = "lblSeparator4";
            lblSeparator4.Size = new System.Drawing.Size(10, 13);
            lblSeparator4.TabIndex = 41;
            lblSeparator4.Text = ":";
            // 
            // lblSeparator3
            // 
            lblSeparator3.AutoSize = true;
            lblSeparator3.Location = new System.Drawing.Point(52, 189);
            lblSeparator3.Margin = new System.Windows.Forms.Padding(0);
            lblSeparator3.Name = "lblSeparator3";
            lblSeparator3.Size = new System.Drawing.Size(10, 13);
            lblSeparator3.TabIndex = 40;
            lblSeparator3.Text = ":";
            // 
            // lblSeparator2
            // 
            lblSeparator2.AutoSize = true;
            lblSeparator2.Location = new System.Drawing.Point(52, 98);
            lblSeparator2.Name = "lblSeparator2";
            lblSeparator2.Size = new System.Drawing.Size(10, 13);
            lblSeparator2.TabIndex = 39;
            lblSeparator2.Text = ":";
            // 
            // lblSeparator1
            // 
            lblSeparator1.AutoSize = true;
            lblSeparator1.Location = new System.Drawing.Point(52, 7);
            lblSeparator1.Name = "lblSeparator1";
            lblSeparator1.Size = new System.Drawing.Size(10, 13);
            lblSeparator1.TabIndex = 38;
            lblSeparator1.Text = ":";
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(308, 7);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(268, 13);
            label1.TabIndex = 37;
            label1.Text = "Left-click and drag to select a range.  Release to zoom.";
            // 
            // lblBinInformation3
            // 
            lblBinInformation3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblBinInformation3.AutoSize = true;
            lblBinInformation3.Location = new System.Drawing.Point(395, 235);
            lblBinInformation3.Name = "lblBinInformation3";
            lblBinInformation3.Size = new System.Drawing.Size(55, 13);
            lblBinInformation3.TabIndex = 36;
            lblBinInformation3.Text = "25000000";
            // 
            // lblBinInformation4
            // 
            lblBinInformation4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblBinInformation4.AutoSize = true;
            lblBinInformation4.Location = new System.Drawing.Point(465, 235);
            lblBinInformation4.Name = "lblBinInformation4";
            lblBinInformation4.Size = new System.Drawing.Size(55, 13);
            lblBinInformation4.TabIndex = 35;
            lblBinInformation4.Text = "25000000";
            // 
            // lblBinInformation2
            // 
            lblBinInformation2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblBinInformation2.AutoSize = true;
            lblBinInformation2.Location = new System.Drawing.Point(275, 235);
            lblBinInformation2.Name = "lblBinInformation2";
            lblBinInformation2.Size = new System.Drawing.Size(103, 13);
            lblBinInformation2.TabIndex = 34;
            lblBinInformation2.Text = "Bin Total: 10000000";
            // 
            // lblGridLines
            // 
            lblGridLines.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            lblGridLines.AutoSize = true;
            lblGridLines.Location = new System.Drawing.Point(359, 257);
            lblGridLines.Name = "lblGridLines";
            lblGridLines.Size = new System.Drawing.Size(54, 13);
            lblGridLines.TabIndex = 33;
            lblGridLines.Text = "Grid Lines";
            // 
            // gridLinesTrackbar
            // 
            gridLinesTrackbar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            gridLinesTrackbar.AutoSize = false;
            gridLinesTrackbar.Location = new System.Drawing.Point(375, 264);
            gridLinesTrackbar.Maximum = 8;
            gridLinesTrackbar.Minimum = 1;
            gridLinesTrackbar.Name = "gridLinesTrackbar";
            gridLinesTrackbar.Orientation = System.Windows.Forms.Orientation.Vertical;
            gridLinesTrackbar.Size = new System.Drawing.Size(25, 70);
            gridLinesTrackbar.TabIndex = 32;
            gridLinesTrackbar.TickStyle = System.Windows.Forms.TickStyle.None;
            gridLinesTrackbar.Value = 6;
            gridLinesTrackbar.Scroll += gridLinesTrackbar_Scroll;
            // 
            // pbHistogramGraph
            // 
            pbHistogramGraph.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pbHistogramGraph.BackColor = Color.White;
            pbHistogramGraph.Location = new System.Drawing.Point(140, 20);
            pbHistogramGraph.Name = "pbHistogramGraph";
            pbHistogramGraph.Size = new System.Drawing.Size(604, 212);
            pbHistogramGraph.TabIndex = 0;
            pbHistogramGraph.TabStop = false;
            pbHistogramGraph.Paint += pbHistogramGraph_Paint;
            pbHistogramGraph.MouseDown += pbHistogramGraph_MouseDown;
            pbHistogramGraph.MouseMove += pbHistogramGraph_MouseMove;
            pbHistogramGraph.MouseUp += pbHistogramGraph_MouseUp;
            // 
            // m_startupHistogramGraphRefreshTimer
            // 
            m_startupHistogramGraphRefreshTimer.Enabled = true;
            m_startupHistogramGraphRefreshTimer.Interval = 150;
            m_startupHistogramGraphRefreshTimer.Tick += m_startupHistogramGraphRefreshTimer_Tick;
            // 
            // ThorCamHistogram
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(784, 362);
            Controls.Add(panelMain);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            MinimumSize = new System.Drawing.Size(800, 396);
            Name = "ThorCamHistogram";
            Text = "Histogram";
            FormClosing += ThorCamHistogram_FormClosing;
            VisibleChanged += ThorCamHistogram_VisibleChanged;
            Resize += ThorCamHistogram_Resize;
            gbColorSelection.ResumeLayout(false);
            gbColorSelection.PerformLayout();
            gbScalingMode.ResumeLayout(false);
            gbScalingMode.PerformLayout();
            gbGraphType.ResumeLayout(false);
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(gridLinesTrackbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pbHistogramGraph)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
