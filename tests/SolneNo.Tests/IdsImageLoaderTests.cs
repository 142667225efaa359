/*
 * Exercises the image viewer end to end on image files. Each test opens a file through the shared
 * Kit helpers and presses toolbar buttons or sends mouse events to the display. It then compares
 * status labels, private fields read by name and saved files against fixed pixel values. The
 * expected values for photo.png, multi.tif and rgbmulti.tif are written into the assertions.
 * grey.png is built by its own test. One RecordingReporter per test instance takes the viewer's
 * messages.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.SolneNo;
using Xunit;
using static SolneNo.Tests.Kit;

namespace SolneNo.Tests
{
    public class IdsImageLoaderTests
    {
        private readonly RecordingReporter reporter = new RecordingReporter();

        [Fact]
        public void ShowsColourPixelsOfAnImage()
        {
            using (var viewer = Open<IDSImageLoader>("photo.png", reporter))
            {
                // Fit 1:1 first, so the mouse position on the display is the image pixel that the
                // status bar reports back as X = 100 Y = 50.
                Button(viewer, "tspFit1to1").PerformClick();
                Mouse(Get<PictureBox>(viewer, "pbDisplay"), "OnMouseMove", 100, 50);
                Assert.Equal("X = 100  Y = 50", Status(viewer, "tsslMousePosition"));
                Assert.Equal(new[] { "R = 79", "G = 128", "B = 40" }, new[] { 1, 2, 3 }.Select(i => Status(viewer, "tsslIntensityValue" + i)));
                // A single image has no pages, so the page-forward button stays hidden.
                Assert.False(Button(viewer, "tsbForward1Page").Visible);
            }
        }

        [Fact]
        public void MultiPageMonoTiffPagesAndTakesPseudocolour()
        {
            using (var viewer = Open<IDSImageLoader>("multi.tif", reporter))
            {
                // multi.tif is mono, so the status bar shows one intensity "I =" instead of R, G
                // and B.
                Assert.False(Get<bool>(viewer, "isColor"));
                Button(viewer, "tspFit1to1").PerformClick();
                var display = Get<PictureBox>(viewer, "pbDisplay");
                Mouse(display, "OnMouseMove", 100, 50);
                // The expected reading is Value's sample shifted right by four bits; a sample of
                // 4096 would read I = 256.
                Assert.Equal("I = " + (Value(100, 50, 0) >> 4), Status(viewer, "tsslIntensityValue1"));

                Button(viewer, "tsbForward1Page").PerformClick();
                Button(viewer, "tsbLastPage").PerformClick();
                // Forward and then Last leaves the viewer on page index 4, the last page.
                Assert.Equal(4, Get<int>(viewer, "currentPage"));
                Button(viewer, "tsbFirstPage").PerformClick();
                Button(viewer, "tsbPlay").PerformClick();
                // Playing from the first page must reach the last page within about 1.2 s of
                // pumped messages. It must then uncheck Play, so playback stops at the end and
                // does not wrap.
                Pump(1200);
                Assert.Equal(4, Get<int>(viewer, "currentPage"));
                Assert.False(Button(viewer, "tsbPlay").Checked);

                // Grey data is profiled and peeked as three equal samples a pixel.
                Button(viewer, "tsbLineHoriz").PerformClick();
                var row = Get<ushort[]>(Get<LineProfileWindow>(viewer, "m_horizontalLineWindow"), "m_pixelData");
                Assert.Equal(W * 3, row.Length);
                // row[0] matches page 4's sample at the left end of the middle row, so the profile
                // follows the page being shown.
                Assert.Equal(Value(0, H / 2, 4) >> 4, row[0]);
                Assert.Equal(LineProfileWindow.DataStructure.RGB_GRAY_24Bit, Get<PixelPeekDialog>(viewer, "peek").DataFormat);

                // Pseudocolour applies at once, though the display range is unchanged.
                var settings = Get<DisplaySettings>(viewer, "m_displaySettings");
                Assert.True(Get<GroupBox>(settings, "gbPseudocolor").Enabled);
                // Entry 1 of the pseudocolour list is expected to be the ramp checked below.
                Get<ComboBox>(settings, "cbPseudocolor").SelectedIndex = 1;
                Color pixel = Get<Bitmap>(viewer, "displayBitmap").GetPixel(100, 0);
                // rawData holds three samples a pixel, so index 300 is pixel x = 100 of row 0, the
                // pixel read from the bitmap.
                int grey = Get<ushort[]>(viewer, "rawData")[300];
                // Expected ramp from grey g: R = min(255, 3g), G = 3g - 255 clamped to 0..255, B =
                // max(0, 3g - 510). For g = 100 this gives (255, 45, 0).
                Assert.Equal(Color.FromArgb(System.Math.Min(255, grey * 3), System.Math.Max(0, System.Math.Min(255, grey * 3 - 255)), System.Math.Max(0, grey * 3 - 510)), pixel);

                // Another page keeps the pseudocolour and the display range.
                Get<NumericUpDown>(settings, "nudMaximumIntensity").Value = 127;
                Button(viewer, "tsbBack1Page").PerformClick();
                // A maximum of 127 stretches raw values by 255/127. Raw 80 gives level 160 and an
                // expected G of about 3 * 160 - 255 = 225, with red at 255 and blue at 0.
                int level = Get<ushort[]>(viewer, "rawData")[0] * 255 / 127;
                pixel = Get<Bitmap>(viewer, "displayBitmap").GetPixel(0, 0);
                Assert.Equal((255, 0), (pixel.R, pixel.B));
                // G may be off by 3 either way, which allows for rounding in the stretch and the
                // ramp.
                Assert.InRange(pixel.G, level * 3 - 255 - 3, level * 3 - 255 + 3);
            }
        }

        [Fact]
        public void MultiPageColourTiffShowsColour()
        {
            using (var viewer = Open<IDSImageLoader>("rgbmulti.tif", reporter))
            {
                // rgbmulti.tif has two pages and is shown in colour.
                Assert.Equal(2, Get<int>(viewer, "numPages"));
                Assert.True(Get<bool>(viewer, "isColor"));
                Assert.Equal(Color.FromArgb(79, 53, 77), Get<Bitmap>(viewer, "displayBitmap").GetPixel(100, 50));
            }
        }

        [Fact]
        public void GreyImageHistogramsEveryPixelAndSavesAsLzwTiff()
        {
            using (var bitmap = new Bitmap(256, 10))
            {
                // Builds a 256 x 10 ramp: column x has grey value x in every row, so each value
                // from 0 to 255 occurs ten times.
                for (int i = 0; i < 2560; i++)
                {
                    bitmap.SetPixel(i % 256, i / 256, Color.FromArgb(i % 256, i % 256, i % 256));
                }
                bitmap.Save(File("grey.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            using (var viewer = Open<IDSImageLoader>("grey.png", reporter))
            {
                Button(viewer, "tsbHistogram").PerformClick();
                Pump(200);
                var histogram = Get<ThorCamHistogram>(viewer, "m_thorCamHistogram");
                // The mean of 0..255 is 127.5 and the maximum is 255, so the histogram has counted
                // every pixel.
                Assert.Equal(("127.500", "255"), (Get<Label>(histogram, "lblMeanBlue").Text, Get<Label>(histogram, "lblMaximumBlue").Text));

                // Deleting first means the file read back below can only be the one this save
                // writes.
                System.IO.File.Delete(File("grey.tif"));
                AnswerSaveDialog(File("grey.tif"), 2);
                Button(viewer, "tsbSaveImage").PerformClick();
                using (var saved = new Bitmap(File("grey.tif")))
                {
                    // Column 200 has grey 200, so the TIFF keeps the source values unchanged.
                    Assert.Equal(Color.FromArgb(200, 200, 200), saved.GetPixel(200, 5));
                }
            }
        }

        [Fact]
        public void SavesLzwTiffAndPng()
        {
            using (var viewer = Open<IDSImageLoader>("photo.png", reporter))
            {
                // Filter entries 2 and 4 with .tif and .png names. Both must keep the pixel (79,
                // 128, 40) that the first test reads at the same place.
                foreach (var (name, filter) in new[] { ("ids.tif", 2), ("ids.png", 4) })
                {
                    System.IO.File.Delete(File(name));
                    AnswerSaveDialog(File(name), filter);
                    Button(viewer, "tsbSaveImage").PerformClick();
                    using (var saved = new Bitmap(File(name)))
                    {
                        Assert.Equal(Color.FromArgb(79, 128, 40), saved.GetPixel(100, 50));
                    }
                }
            }
        }
    }
}
