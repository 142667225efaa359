/*
 * Tests the file viewers. Program.OpenWindows picks a viewer type for each path, and the TIFF
 * viewer is then driven through its toolbar, picture box and tool dialogs while its private fields
 * are read by name. Kit, imported with using static, supplies test files through File, opens
 * viewers with Open, reaches members with Get and Button, sends mouse input with Mouse and Drag,
 * pumps with Pump, and answers the save and text dialogs ahead of time. Expected pixels come from
 * Kit's Value(x, y, page), with W and H used as they stand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.SolneNo;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Xunit;
using static SolneNo.Tests.Kit;

namespace SolneNo.Tests
{
    public class ViewerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty reporter,
        /// which the empty-message checks rely on.
        /// </summary>
        private readonly RecordingReporter reporter = new RecordingReporter();

        [Fact]
        public void StartOpensEachFileInItsViewerAndReportsFilesThatFail()
        {
            // Paths after --ids open in IDSImageLoader even when they are TIFFs, and the PNG
            // before the switch opens there too. The missing files yield no window.
            var windows = Program.OpenWindows(new[] { File("mono16.tif"), File("photo.png"), "--ids", File("multi.tif"), File("missing.png"), File("missing.tif") }, reporter);
            try
            {
                // Six arguments give three windows: the switch and the two missing files produce
                // none.
                Assert.Equal(new[] { typeof(TELDEVIATiffLoader), typeof(IDSImageLoader), typeof(IDSImageLoader) }, windows.Select(w => w.GetType()));
                Assert.Equal(new[] { "mono16.tif", "photo.png", "multi.tif" }, windows.Select(w => w.Text));
                Assert.Equal(5, Get<int>(windows[2], "numPages"));
                // Each missing file gives one Error message naming it, two in all.
                Assert.Equal(2, reporter.Messages.Count(m => m.Item2 == MessageTypeHint.Error && m.Item1.Contains("missing.")));
            }
            finally
            {
                // Closes every opened window even when an assertion fails.
                windows.ForEach(w => w.Close());
            }
        }

        [Fact]
        public void TiffViewerShowsPositionIntensityAndPage()
        {
            using (var mono = Open<TELDEVIATiffLoader>("mono16.tif", reporter))
            using (var rgb = Open<TELDEVIATiffLoader>("rgb8.tif", reporter))
            {
                // Fit 1:1 maps screen point (100, 50) to image pixel (100, 50), so the position
                // text matches the mouse point for both pictures.
                foreach (var viewer in new[] { mono, rgb })
                {
                    Button(viewer, "tspFit1to1").PerformClick();
                    Mouse(Get<PictureBox>(viewer, "pbDisplay"), "OnMouseMove", 100, 50);
                    Assert.Equal("X = 100  Y = 50", Status(viewer, "tsslMousePosition"));
                    Assert.Equal("Page = 1/1", Status(viewer, "tsslFrameNumber"));
                }
                // The mono reading comes from page 0 of the expected data; the colour file's three
                // channels at that point are fixed numbers.
                Assert.Equal("Intensity = " + Value(100, 50, 0), Status(mono, "tsslIntensityValue1"));
                Assert.Equal(new[] { "R = 79", "G = 53", "B = 77" }, new[] { 1, 2, 3 }.Select(i => Status(rgb, "tsslIntensityValue" + i)));
            }
        }

        [Fact]
        public void MultiPageTiffPagesThroughAndPlays()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("multi.tif", reporter))
            {
                string Page() => Status(viewer, "tsslFrameNumber");
                // Pages start at frame 101 and time 0, and page 2 is frame 102 at 50000000 ns.
                Assert.Equal("Page = 1/5  Frame = 101  Relative Time Stamp = 0 ns", Page());
                Button(viewer, "tsbForward1Page").PerformClick();
                Assert.Equal("Page = 2/5  Frame = 102  Relative Time Stamp = 50000000 ns", Page());
                Button(viewer, "tsbLastPage").PerformClick();
                // Forward on the last page stays on page 5 and back on the first stays on page 1,
                // so paging does not wrap.
                Button(viewer, "tsbForward1Page").PerformClick();
                Assert.StartsWith("Page = 5/5  Frame = 105", Page());
                Button(viewer, "tsbBack1Page").PerformClick();
                Assert.StartsWith("Page = 4/5", Page());
                Button(viewer, "tsbFirstPage").PerformClick();
                Button(viewer, "tsbBack1Page").PerformClick();
                Assert.StartsWith("Page = 1/5", Page());
                // The page index passed to Value is zero-based, so page 1 is Value's page 0 and
                // page 5 is its page 4.
                Assert.Equal(Value(10, 10, 0), Get<ushort[,]>(viewer, "rawData")[10, 10]);

                Button(viewer, "tsbPlay").PerformClick();
                Assert.True(Get<Timer>(viewer, "timerPlay").Enabled);
                // After 1.2 s of pumping, play has run to the last page and stopped there,
                // unchecking its button, and rawData holds page 5.
                Pump(1200);
                Assert.StartsWith("Page = 5/5", Page());
                Assert.False(Button(viewer, "tsbPlay").Checked);
                Assert.Equal(Value(10, 10, 4), Get<ushort[,]>(viewer, "rawData")[10, 10]);
            }
        }

        [Fact]
        public void DisplaySettingsRescaleRecolourAndAutoScaleThePicture()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("multi.tif", reporter))
            {
                var settings = Get<DisplaySettings>(viewer, "m_displaySettings");
                // Reads the red channel of the display bitmap's top row at column x.
                Color Pixel(int x) => Get<Bitmap>(viewer, "displayBitmap").GetPixel(x, 0);
                // Allows one step either way for rounding.
                void Near(int expected, int actual) => Assert.InRange(actual, expected - 1, expected + 1);
                Button(viewer, "tsbDisplaySettings").PerformClick();
                Assert.True(settings.Visible);
                // With the default range of 0 to 4095, a value v shows as v * 255 / 4095; for
                // example, 2048 gives 127 with integer division.
                Near(Value(W / 4, 0, 0) * 255 / 4095, Pixel(W / 4).R);

                // Lowering the maximum to 2047 saturates the pixel at W / 2 and roughly doubles
                // the scale: 1000 would show as 124.
                Get<NumericUpDown>(settings, "nudMaximumIntensity").Value = 2047;
                Assert.Equal(255, Pixel(W / 2).R);
                Near(Value(W / 4, 0, 0) * 255 / 2047, Pixel(W / 4).R);
                // Reset brings back the 0 to 4095 range, and the grey level read here is reused
                // below.
                Get<Button>(settings, "bnResetDisplayRange").PerformClick();
                int grey = Pixel(W / 4).R;
                Near(Value(W / 4, 0, 0) * 255 / 4095, grey);

                var pseudocolor = Get<ComboBox>(settings, "cbPseudocolor");
                Assert.Equal(new[] { "None", "Fire" }, pseudocolor.Items.Cast<string>());
                string directory = Environment.CurrentDirectory;
                // The working directory is moved to the temp folder while Fire is chosen, so the
                // table must be found without relying on the current directory.
                Environment.CurrentDirectory = Path.GetTempPath();
                pseudocolor.SelectedIndex = 1;
                Environment.CurrentDirectory = directory;
                // With Fire, red is about three times the grey level and blue is 0; choosing None
                // again restores the exact grey.
                Near(3 * grey, Pixel(W / 4).R);
                Assert.Equal(0, Pixel(W / 4).B);
                pseudocolor.SelectedIndex = 0;
                Assert.Equal(Color.FromArgb(grey, grey, grey), Pixel(W / 4));

                // Auto-scale takes the 1st and 99th percentiles of the page.
                Get<Button>(settings, "bnAutoScale").PerformClick();
                Assert.InRange(Get<double>(viewer, "displayMinimumIntensity"), 1, 100);
                Assert.InRange(Get<double>(viewer, "displayMaximumIntensity"), 4000, 4094);

                // Continuous auto-scale follows the pages, here every page.
                Get<NumericUpDown>(settings, "nudAutoScaleFrameInterval").Value = 1;
                Get<CheckBox>(settings, "checkBoxEnableContinuousAutoScale").Checked = true;
                Button(viewer, "tsbLastPage").PerformClick();
                // Sorts all pixels of page 5; the element at W * H / 100 - 1 is the 1st-percentile
                // value, for example index 99 of 10000 pixels.
                var sorted = Enumerable.Range(0, W * H).Select(i => (int)Value(i % W, i / W, 4)).OrderBy(v => v).ToArray();
                Assert.Equal(sorted[W * H / 100 - 1], Get<double>(viewer, "displayMinimumIntensity"));
                // The window's minimum and the dialog's minimum box must both show that value.
                Assert.Equal(sorted[W * H / 100 - 1], (int)Get<NumericUpDown>(settings, "nudMinimumIntensity").Value);
            }

            // Without the LUTs folder a viewer still opens, offers only "None" and reports the folder.
            string luts = Path.Combine(Path.GetDirectoryName(typeof(DisplaySettings).Assembly.Location), "LUTs");
            // The LUTs folder next to the assembly that holds DisplaySettings is renamed away for
            // this check.
            Directory.Move(luts, luts + ".away");
            try
            {
                using (var viewer = Open<TELDEVIATiffLoader>("mono16.tif", reporter))
                {
                    Assert.Equal(new[] { "None" }, Get<ComboBox>(Get<DisplaySettings>(viewer, "m_displaySettings"), "cbPseudocolor").Items.Cast<string>());
                    Assert.Contains(reporter.Messages, m => m.Item2 == MessageTypeHint.ExceptionError);
                }
            }
            finally
            {
                // Runs in finally, so the folder is restored even when the check fails and later
                // tests still find it.
                Directory.Move(luts + ".away", luts);
            }
        }

        [Fact]
        public void HistogramShowsStatisticsZoomsAndSaves()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("mono16.tif", reporter))
            {
                Button(viewer, "tsbHistogram").PerformClick();
                // Pumps for 200 ms before the histogram's labels and data are read.
                Pump(200);
                var histogram = Get<ThorCamHistogram>(viewer, "thorCamHistogram");
                Assert.True(histogram.Visible);
                double mean = Enumerable.Range(0, W * H).Average(i => Value(i % W, i / W, 0));
                // The mean, minimum and maximum of the blue set are compared with values worked
                // out from the expected page.
                Assert.Equal(mean.ToString("0.000"), Get<Label>(histogram, "lblMeanBlue").Text);
                Assert.Equal("0", Get<Label>(histogram, "lblMinimumBlue").Text);
                Assert.Equal("4095", Get<Label>(histogram, "lblMaximumBlue").Text);
                // There are 65536 bins, one per 16-bit value, even though the data reach only
                // 4095.
                Assert.Equal(65536, Get<int[][]>(histogram, "histogramData")[0].Length);

                Get<RadioButton>(histogram, "radioBtnLogarithmicScaling").Checked = true;
                // Switches to logarithmic scaling and the line graph; Refresh repaints before the
                // scaling flag is read.
                Get<Button>(histogram, "btnDrawLineHistogramGraph").PerformClick();
                histogram.Refresh();
                Assert.False(Get<bool>(histogram, "m_useLinearScalingInGraph"));
                // The colour-selection group holds three buttons.
                Assert.Equal(3, Get<GroupBox>(histogram, "gbColorSelection").Controls.OfType<Button>().Count());

                // Dragging over the left half of the graph zooms to the lower half of the bins.
                var graph = Get<PictureBox>(histogram, "pbHistogramGraph");
                var area = Get<RectangleF>(histogram, "m_histogramGraphArea");
                // The drag starts one pixel inside the graph area and ends at its middle, so the
                // bin range becomes 0 to about half of 65536.
                Drag(graph, new Point((int)area.X + 1, 50), new Point((int)(area.X + area.Width / 2), 50));
                Assert.Equal(0, Get<int>(histogram, "m_histogramBinRangeMinimum"));
                Assert.InRange(Get<int>(histogram, "m_histogramBinRangeMaximum"), 32000, 33000);
                // A right-button release on the graph restores the upper bound to 65535.
                Mouse(graph, "OnMouseUp", 200, 50, MouseButtons.Right);
                Assert.Equal(65535, Get<int>(histogram, "m_histogramBinRangeMaximum"));

                string path = File("histogram.txt");
                // Deleting the file first means the file read below was written by this save.
                System.IO.File.Delete(path);
                // The save dialog is answered with the path and filter index 1 before the button
                // opens it.
                AnswerSaveDialog(path, 1);
                Get<Button>(histogram, "btnSaveHistogramData").PerformClick();
                string[] lines = System.IO.File.ReadAllLines(path);
                Assert.Equal(65537, lines.Length);
                Assert.Equal("500\t" + Enumerable.Range(0, W * H).Count(i => Value(i % W, i / W, 0) == 500), lines[501]);
            }
        }

        [Fact]
        public void AzimuthTiffReadsOutAndSpreadsInDegrees()
        {
            // Writes an azimuth test file first: a 12-bit single-channel image of expected page 0,
            // marked Azimuth and saved uncompressed with 16 bits per sample.
            var data = Enumerable.Range(0, W * H).Select(i => Value(i % W, i / W, 0)).ToArray();
            var image = new ImageInformation(new ImageData(data, W, H, 1, 12), new Rectangle(0, 0, W, H), false, true, 1, PolarizationTransformType.Azimuth, 0);
            var camera = new ImageWritingCameraParameters { BitDepth = 12, BinX = 1, BinY = 1 };
            TiffWriterFactory.CreateTiffFileWriter().WriteSingleImage(ThorCamUtilities.GenerateImageWriteConfiguration(File("azimuth.tif"), image, camera, IMAGE_COMPRESSION_ALG.NONE, 16), null);
            using (var viewer = Open<TELDEVIATiffLoader>("azimuth.tif", reporter))
            {
                Button(viewer, "tspFit1to1").PerformClick();
                Mouse(Get<PictureBox>(viewer, "pbDisplay"), "OnMouseMove", 100, 50);
                // The readout is value * 180 / 4095 - 90 degrees with two decimals, so 0 reads
                // -90.00° and 4095 reads 90.00°.
                Assert.EndsWith(" = " + (Value(100, 50, 0) * 180 / 4095.0 - 90).ToString("0.00") + "°", Status(viewer, "tsslIntensityValue1"));
                Button(viewer, "tsbHistogram").PerformClick();
                Pump(200);
                var histogram = Get<ThorCamHistogram>(viewer, "thorCamHistogram");
                // The standard deviation is scaled by the same 180 / 4095 but without the offset,
                // and is shown with three decimals.
                double spread = Get<double[]>(histogram, "m_histogramStandardDeviation")[0] * 180 / 4095;
                Assert.Equal(spread.ToString("0.000") + "°", Get<Label>(histogram, "lblStandardDeviationBlue").Text);
            }
        }

        [Fact]
        public void LineProfilesPixelPeekAndClickCounterFollowThePicture()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("mono16.tif", reporter))
            {
                // The profile windows start hidden and are shown by their buttons.
                Assert.False(Get<LineProfileWindow>(viewer, "m_horizLineWindow").Visible);
                Button(viewer, "tsbLineHoriz").PerformClick();
                Button(viewer, "tsbLineVert").PerformClick();
                Pump(100);
                var row = Get<ushort[]>(Get<LineProfileWindow>(viewer, "m_horizLineWindow"), "m_pixelData");
                var column = Get<ushort[]>(Get<LineProfileWindow>(viewer, "m_vertLineWindow"), "m_pixelData");
                // The horizontal profile is row H / 2 across all W columns; the vertical profile
                // is column W / 2 down all H rows.
                Assert.Equal(Enumerable.Range(0, W).Select(x => Value(x, H / 2, 0)), row);
                Assert.Equal(Enumerable.Range(0, H).Select(y => Value(W / 2, y, 0)), column);

                // The peek of a mono TIFF draws the value under the mouse in its centre cell.
                Button(viewer, "tspFit1to1").PerformClick();
                Button(viewer, "tsbPixelPeek").PerformClick();
                var peek = Get<PixelPeekDialog>(viewer, "peek");
                Mouse(Get<PictureBox>(viewer, "pbDisplay"), "OnMouseMove", 100, 50);
                // For this mono file, the peek reports the 8-bit grey format.
                Assert.Equal(LineProfileWindow.DataStructure.GRAY_8bit, peek.DataFormat);
                var peekBox = Get<PictureBox>(peek, "pbDisplay");
                using (var shot = new Bitmap(peekBox.Width, peekBox.Height))
                {
                    peekBox.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    // Looks along row 165, columns 250 to 349, for any pixel with brightness below
                    // 0.3, which is where the drawn value must appear.
                    Assert.Contains(Enumerable.Range(250, 100), x => shot.GetPixel(x, 5 * 30 + 15).GetBrightness() < 0.3);
                }

                var counter = Get<ClickCounterDialog>(viewer, "clickCounter");
                Button(viewer, "tsbClickerCounter").PerformClick();
                Assert.True(counter.IsActive);
                // Two AddClick calls set the count to 2, and a point is added to the viewer's
                // click list so the reset can be seen to empty it.
                counter.AddClick();
                counter.AddClick();
                Get<List<Point>>(viewer, "clickPts").Add(new Point(5, 5));
                Assert.Equal("2", Get<Label>(counter, "lbCount").Text);
                // Reset clears both the count label and the viewer's click list.
                Get<Button>(counter, "bnReset").PerformClick();
                Assert.Equal("0", Get<Label>(counter, "lbCount").Text);
                Assert.Empty(Get<List<Point>>(viewer, "clickPts"));
            }

            // Zoomed in, the bottom right screen pixel of a colour picture rounds to row H and
            // column W, which hold no data: the profiles stay as they are.
            using (var viewer = Open<TELDEVIATiffLoader>("rgb8.tif", reporter))
            {
                Button(viewer, "tsbLineHoriz").PerformClick();
                Button(viewer, "tsbLineVert").PerformClick();
                var display = Get<PictureBox>(viewer, "pbDisplay");
                Button(viewer, "tspFit1to1").PerformClick();
                // Seven wheel notches at the origin zoom in before the last picture pixel is
                // clicked.
                for (int notch = 0; notch < 7; notch++)
                {
                    Mouse(display, "OnMouseWheel", 0, 0, MouseButtons.None, 120);
                }
                var full = Get<RectangleF>(viewer, "fullRect");
                // Rounding fullRect's right and bottom edges up and stepping back one gives the
                // last screen pixel the picture covers.
                Mouse(display, "OnMouseDown", (int)Math.Ceiling(full.Right) - 1, (int)Math.Ceiling(full.Bottom) - 1);
                Mouse(display, "OnMouseUp", (int)Math.Ceiling(full.Right) - 1, (int)Math.Ceiling(full.Bottom) - 1);
                // No reported message means the edge click raised no error, and the horizontal
                // profile keeps its W * 3 values.
                Assert.Empty(reporter.Messages);
                Assert.Equal(W * 3, Get<ushort[]>(Get<LineProfileWindow>(viewer, "m_horizLineWindow"), "m_pixelData").Length);
            }
        }

        [Fact]
        public void ZoomPanAndAnalysisRoiWorkInImagePixels()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("mono16.tif", reporter))
            {
                var display = Get<PictureBox>(viewer, "pbDisplay");
                RectangleF Full() => Get<RectangleF>(viewer, "fullRect");
                Button(viewer, "tspFit1to2").PerformClick();
                // Fit 1:2 halves fullRect to W / 2 by H / 2, and Fit 1:1 restores W by H.
                Assert.Equal(new RectangleF(0, 0, W / 2, H / 2), Full());
                Button(viewer, "tspFit1to1").PerformClick();
                Assert.Equal(new RectangleF(0, 0, W, H), Full());
                Mouse(display, "OnMouseWheel", 0, 0, MouseButtons.None, 120);
                Assert.True(Full().Width > W);
                Button(viewer, "tspFitWindow").PerformClick();
                // Only one side needs to match the display, within two pixels.
                Assert.True(Math.Abs(Full().Width - display.Width) < 2 || Math.Abs(Full().Height - display.Height) < 2);
                Button(viewer, "tspFit1to1").PerformClick();
                Drag(display, new Point(50, 50), new Point(80, 70));
                // At 1:1, the drag from (50, 50) to (80, 70) moves the picture by (30, 20).
                Assert.Equal(new RectangleF(30, 20, W, H), Full());
                Button(viewer, "tspFit1to1").PerformClick();

                Button(viewer, "tsbHistogram").PerformClick();
                Button(viewer, "tsbAnalysisROI").PerformClick();
                // An analysis-ROI drag from (10, 10) to (50, 30) covers 40 by 20 = 800 pixels, the
                // histogram's total, and the ROI button unchecks after one drag.
                Drag(display, new Point(10, 10), new Point(50, 30));
                Assert.False(Button(viewer, "tsbAnalysisROI").Checked);
                var counts = Get<int[][]>(Get<ThorCamHistogram>(viewer, "thorCamHistogram"), "histogramData")[0];
                Assert.Equal(40 * 20, counts.Sum());
                // Twenty of those 800 pixels must hold the value found at (10, 10).
                Assert.Equal(20, counts[Value(10, 10, 0)]);

                // The reticle is drawn over the picture; a right click clears the ROI.
                Button(viewer, "tsbReticle").PerformClick();
                Assert.True(Button(viewer, "tsbReticle").Checked);
                // A right click clears the ROI, so the histogram counts all W * H pixels again.
                Mouse(display, "OnMouseDown", 5, 5, MouseButtons.Right);
                Mouse(display, "OnMouseUp", 5, 5, MouseButtons.Right);
                Assert.Equal(W * H, Get<int[][]>(Get<ThorCamHistogram>(viewer, "thorCamHistogram"), "histogramData")[0].Sum());
            }
        }

        [Fact]
        public void AnnotationsOfEveryKindDrawAndUndo()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("rgb8.tif", reporter))
            {
                var display = Get<PictureBox>(viewer, "pbDisplay");
                var annotations = Get<List<AnnotationObject>>(viewer, "annotations");
                Button(viewer, "tspFit1to1").PerformClick();
                var kinds = new Dictionary<string, AnnotationType>
                {
                    ["tsbDrawFreehandLine"] = AnnotationType.FREE_LINE, ["tsbDrawLine"] = AnnotationType.LINE, ["tsbDrawRectangle"] = AnnotationType.RECTANGLE,
                    ["tsbDrawCircle"] = AnnotationType.CIRCLE, ["tsbDrawText"] = AnnotationType.TEXT, ["tsbDrawMeasureLine"] = AnnotationType.MEASURE_LINE,
                    ["tsbDrawTimeStamp"] = AnnotationType.TIME_STAMP,
                };
                foreach (var kind in kinds)
                {
                    Button(viewer, kind.Key).PerformClick();
                    // The text and time-stamp tools ask for text through a form, which is answered
                    // before the drag: with hello for text and with null for the time stamp.
                    if (kind.Value == AnnotationType.TEXT || kind.Value == AnnotationType.TIME_STAMP)
                    {
                        AnswerTextForm(kind.Value == AnnotationType.TEXT ? "hello" : null);
                    }
                    // Each drag starts 25 pixels lower for every annotation already drawn; the
                    // second one, a line, goes from (20, 45) to (120, 55).
                    Drag(display, new Point(20, 20 + 25 * annotations.Count), new Point(120, 30 + 25 * annotations.Count));
                    Assert.Equal(kind.Value, annotations.Last().AType);
                    // The tool's button stays checked after drawing.
                    Assert.True(Button(viewer, kind.Key).Checked);
                }
                Assert.Equal("hello", Get<string>(annotations[4], "text"));
                // The time stamp's text must start with four digits, a dash, two digits, a dash,
                // two digits and a space.
                Assert.Matches(@"^\d{4}-\d\d-\d\d ", Get<string>(annotations[6], "text"));

                // Drawn into the image: the yellow line lies over pixels of the picture.
                Get<ToolStripButton>(viewer, "tsbDrawLine").PerformClick();
                // The line tool's button was clicked again just before; Refresh repaints so the
                // buffer bitmap is current when it is read.
                display.Refresh();
                // (70, 50) is the midpoint of the line from (20, 45) to (120, 55), and that pixel
                // must be yellow in the buffer.
                Assert.Equal(Color.Yellow.ToArgb(), Get<Bitmap>(viewer, "bufferBitmap").GetPixel(70, 50).ToArgb());

                Button(viewer, "tsbClearAnnotations").PerformClick();
                // Clear removes the newest annotation, taking seven down to six, and checks the
                // tool of the one it removed: the time stamp first, then the measure line.
                Assert.Equal(6, annotations.Count);
                Assert.True(Button(viewer, "tsbDrawTimeStamp").Checked);
                Button(viewer, "tsbClearAnnotations").PerformClick();
                Assert.True(Button(viewer, "tsbDrawMeasureLine").Checked);
            }
        }

        [Fact]
        public void SaveAsWritesEachFormatAndRefusesTheOpenFile()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("multi.tif", reporter))
            {
                Button(viewer, "tsbLastPage").PerformClick();
                // Each name is paired with filter index i + 1 of the save dialog, from 1 to 7, and
                // is deleted first so that its existence afterwards comes from this save.
                string[] names = { "s16.tif", "s16lzw.tif", "annotated.tif", "s8lzw.tif", "s.jpg", "s.png", "s.bmp" };
                for (int i = 0; i < names.Length; i++)
                {
                    System.IO.File.Delete(File(names[i]));
                    AnswerSaveDialog(File(names[i]), i + 1);
                    Button(viewer, "tsbSaveImage").PerformClick();
                    Assert.True(System.IO.File.Exists(File(names[i])), names[i]);
                }

                foreach (var (name, bits) in new[] { ("s16.tif", 16), ("s16lzw.tif", 16), ("s8lzw.tif", 8) })
                {
                    using (var saved = Open<TELDEVIATiffLoader>(name, reporter))
                    {
                        // Each saved TIFF is a single page that keeps the last page's frame 105
                        // and its time stamp.
                        Assert.Equal("Page = 1/1  Frame = 105  Relative Time Stamp = 200000000 ns", Status(saved, "tsslFrameNumber"));
                        var info = Get<ImageWritingCameraParameters>(saved, "imageWritingCameraInfo");
                        // Binning, exposure and image version carry over; the bit depth is 12 for
                        // the 16-bit files and 8 for the 8-bit one.
                        Assert.Equal((2, 5000, 3, bits == 16 ? 12 : 8), (info.BinX, info.ExposureTime_us, info.ImageVersion, info.BitDepth));
                        // rawData is indexed [row, column], so [3, 7] is x 7, y 3. The 8-bit file
                        // holds the value scaled by 255 / 4095, within one step.
                        Assert.InRange(Get<ushort[,]>(saved, "rawData")[3, 7] - (bits == 16 ? Value(7, 3, 4) : Value(7, 3, 4) * 255 / 4095), -1, 1);
                    }
                }
                var loader = TiffLoaderFactory.CreateTiffLoader();
                // The annotated TIFF opens with the TIFF loader and holds 8 bits per channel.
                Assert.True(loader.Open(File("annotated.tif")));
                Assert.Equal(8, loader.BitsPerChannel());
                loader.Close();
                foreach (var name in new[] { "s.jpg", "s.png", "s.bmp" })
                {
                    // Disposing each bitmap releases its file.
                    using (var image = new Bitmap(File(name)))
                    {
                        Assert.Equal(new Size(W, H), image.Size);
                    }
                }

                // Saving over the file the viewer has open is refused with a message.
                AnswerSaveDialog(File("multi.tif"), 1);
                Button(viewer, "tsbSaveImage").PerformClick();
                Assert.Contains(reporter.Messages, m => m.Item1.StartsWith("Unable to overwrite open image"));
                // The one-element array lets using dispose the Tiff handle inside Select; the file
                // still has all 5 directories, so it was left untouched.
                Assert.Equal(5, new BitMiracle.LibTiff.Classic.Tiff[] { BitMiracle.LibTiff.Classic.Tiff.Open(File("multi.tif"), "r") }.Select(t => { using (t) return t.NumberOfDirectories(); }).Single());
            }
        }

        [Fact]
        public void TiffInfoListsTheAcquisitionTags()
        {
            using (var viewer = Open<TELDEVIATiffLoader>("multi.tif", reporter))
            {
                // Moves to page 2 first, so its tags are the ones listed, including frame 102.
                Button(viewer, "tsbForward1Page").PerformClick();
                Button(viewer, "tsbTiffInfo").PerformClick();
                var info = Get<TiffInfoDialog>(viewer, "m_tiffInfoDialog");
                Assert.True(info.Visible);
                // The dialog's only ListView is turned into a map from each row's name to its
                // second column.
                var rows = All(info).OfType<ListView>().Single().Items.Cast<ListViewItem>().ToDictionary(r => r.Text, r => r.SubItems[1].Text);
                Assert.Equal(("12", "2", "5000", "20000000", "102", "3"), (rows["Bit Depth"], rows["Binning X"], rows["Exposure Time (us)"], rows["Pixel Clock (Hz)"], rows["Frame Number"], rows["Image Version"]));
                // No Sensor Type row is listed for this file.
                Assert.DoesNotContain("Sensor Type", rows.Keys);
                // A second click hides the dialog again.
                Button(viewer, "tsbTiffInfo").PerformClick();
                Assert.False(info.Visible);
            }
            using (var viewer = Open<TELDEVIATiffLoader>("rgb8.tif", reporter))
            {
                Button(viewer, "tsbTiffInfo").PerformClick();
                // The colour file lists only its bit depth.
                Assert.Equal(new[] { "Bit Depth" }, All(Get<TiffInfoDialog>(viewer, "m_tiffInfoDialog")).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(r => r.Text));
            }
        }
    }
}
