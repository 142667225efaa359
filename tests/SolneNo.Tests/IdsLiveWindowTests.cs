/*
 * Drives the live camera window against simulated uc480 cameras. The static constructor asks for
 * one colour and one mono camera through an environment variable. It moves the data and config
 * folders into a temporary folder and clears the camera class's static devices field before any
 * camera is listed. Each test builds an Ids, which picks a camera by sensor type, deletes its
 * stored settings, opens the window as the program does and reads private members through the Get
 * extension. Frames are awaited by zeroing the shared frame counter and pumping messages until it
 * rises. Dispose closes the window and asserts that the camera is free again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.SolneNo;
using uc480.Defines;
using uc480.Types;
using Xunit;

namespace SolneNo.Tests
{
    public class IdsLiveWindowTests
    {
        /// <summary>
        /// One folder per test process, holding the XDG data and config folders and every Ids save
        /// folder.
        /// </summary>
        private static readonly string dataFolder = Path.Combine(Path.GetTempPath(), "SolneNoIds" + Guid.NewGuid().ToString("N"));

        static IdsLiveWindowTests()
        {
            // A colour and a mono camera; settings stores and save folders apart from the user's.
            Environment.SetEnvironmentVariable(uc480.Camera.SimulatedCamerasVariable, "color,mono");
            // Under Mono the local application data folder follows XDG_DATA_HOME and the
            // application data folder follows XDG_CONFIG_HOME. So the window's stored settings go
            // under the temporary folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dataFolder, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dataFolder, "config"));
            // Clears the private static devices field through reflection, before any camera is
            // listed.
            typeof(uc480.Camera).GetField("devices", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void ColourCameraShowsLiveVideoSnapshotsAndBothTriggerModesFromTheStart()
        {
            using (var ids = new Ids(SensorColorMode.Bayer))
            {
                ids.Click("tsbVideo");
                ids.WaitForFrames(3);
                Assert.True(ids.IsAcquiring);
                // The colour camera gives the full 1280 x 1024 sensor with three samples a pixel.
                Assert.Equal(1280 * 1024 * 3, ids.RawData.Length);
                Assert.Equal(new Size(1280, 1024), ids.Shared<Bitmap>("displayBitmap").Size);
                // The frame-rate label must leave "FPS = 0" within 4 s of live video.
                ids.WaitFor(() => !ids.Field<ToolStripStatusLabel>("tsslFrameGroup").Text.StartsWith("FPS = 0"), 4000);

                ids.Click("tsbVideo");
                Assert.False(ids.IsAcquiring);
                // A snapshot taken while stopped delivers a frame and leaves acquisition stopped.
                ids.Snapshot();
                Assert.False(ids.IsAcquiring);

                ids.Click("tsbContinuousTrigger");
                ids.WaitForFrames(2);
                Assert.True(ids.IsAcquiring);
                // Continuous trigger also turns on long-term mode in the settings dialog.
                Assert.True(ids.Field<IDSSettingsDialog>("idsSettingsDialog").IsLongTermEnabled);
                ids.Click("tsbContinuousTrigger");
                Assert.False(ids.IsAcquiring);

                ids.Click("tsbSnapshotTrigger");
                ids.WaitForFrames(1);
                Assert.Empty(ids.Reporter.Errors);
            }
        }

        [Fact]
        public void ChangingTheImageTypeOrTriggerStopsARunningAcquisitionWithoutRestartingIt()
        {
            using (var ids = new Ids(SensorColorMode.Bayer))
            {
                ids.Click("tsbVideo");
                ids.WaitForFrames(1);
                // Calls the private SetCameraColorMode with a bit depth of 12. The running video
                // must stop and its button must uncheck.
                ids.Invoke("SetCameraColorMode", ColorMode.Mono12, 12);
                Assert.False(ids.IsAcquiring);
                Assert.False(ids.Field<ToolStripButton>("tsbVideo").Checked);

                ids.Click("tsbContinuousTrigger");
                ids.Window.SetHostTriggerParameters(500, TriggerMode.HiLo);
                Assert.False(ids.IsAcquiring);
                // The getter hands back exactly the timeout and mode that were set.
                ids.Window.GetHostTriggerParameters(out int timeout, out TriggerMode mode);
                Assert.Equal((500, TriggerMode.HiLo), (timeout, mode));
            }
        }

        [Fact]
        public void MonoCameraSaves16And8BitTiffsThatTheViewerReadsBackAndKeepsItsRawData()
        {
            using (var ids = new Ids(SensorColorMode.Monochrome))
            {
                ids.Snapshot();
                // A copy, so the comparison below can show that saving left the shared raw data
                // unchanged.
                ushort[] raw = (ushort[])ids.RawData.Clone();
                Assert.Equal(1440 * 1080, raw.Length);
                // The mono camera gives one sample a pixel on a 1440 x 1080 sensor. Values go
                // above 8 bits but stay within 12 bits.
                Assert.True(raw.Max() > 255 && raw.Max() <= 4095);

                string path16 = ids.QuickSave(0);
                // Filter entries 0 and 3 give the 16-bit and the 8-bit TIFF, as the bit depths
                // checked below show.
                string path8 = ids.QuickSave(3);
                Assert.Equal(raw, ids.RawData);

                TiffLoader tiff = TiffLoaderFactory.CreateTiffLoader();
                Assert.True(tiff.Open(path16));
                Assert.Equal((1440, 1080, (short)16), (tiff.ImageWidth(), tiff.ImageHeight(), tiff.BitsPerChannel()));
                // The TIFF is indexed [row, column], while raw data is a row-major array, so [500,
                // 700] is raw index 1440 * 500 + 700.
                Assert.Equal(raw[1440 * 500 + 700], tiff.LoadSingleChannelImage()[500, 700]);
                tiff.Close();
                Assert.True(tiff.Open(path8));
                Assert.Equal((short)8, tiff.BitsPerChannel());
                // The 8-bit file scales 0..4095 to 0..255 within 1. A raw value of 2048 gives 2048
                // * 255 / 4095 = 127.
                Assert.Equal(raw[1440 * 500 + 700] * 255 / 4095, tiff.LoadSingleChannelImage()[500, 700], 1.0);
                tiff.Close();

                // The viewer must open the 16-bit file without reporting an error.
                var viewer = new TELDEVIATiffLoader(path16, ids.Reporter);
                viewer.Close();
                Assert.Empty(ids.Reporter.Errors);
            }
        }

        [Fact]
        public void ColourSnapshotSavesInEveryFormatOfItsFilterWithAnnotationsWhereAsked()
        {
            using (var ids = new Ids(SensorColorMode.Bayer))
            {
                ids.Snapshot();
                ids.Click("tsbDrawRectangle");
                ids.Mouse("Down", 100, 100, MouseButtons.Left);
                ids.Mouse("Move", 200, 200, MouseButtons.Left);
                ids.Mouse("Up", 200, 200, MouseButtons.Left);
                // One left drag in rectangle mode adds exactly one annotation.
                Assert.Single(ids.Field<List<AnnotationObject>>("annotationObjects"));

                // Quick-saves entries 0 to 4 of the snapshot filter in turn. The extension of each
                // is checked next.
                string[] paths = Enumerable.Range(0, 5).Select(ids.QuickSave).ToArray();
                Assert.Equal(new[] { ".tif", ".tif", ".png", ".jpg", ".bmp" }, paths.Select(Path.GetExtension));
                TiffLoader tiff = TiffLoaderFactory.CreateTiffLoader();
                Assert.True(tiff.Open(paths[1]));
                ushort[] rgb = tiff.LoadMultiChannelImage();
                tiff.Close();
                // Entry 1 writes the raw multichannel data, equal to rawData.
                Assert.Equal(ids.RawData, rgb);
                Bitmap display = ids.Shared<Bitmap>("displayBitmap");
                using (var png = new Bitmap(paths[2]))
                using (var bmp = new Bitmap(paths[4]))
                {
                    Assert.Equal(new Size(1280, 1024), png.Size);
                    // The PNG and the BMP hold the same full-size image.
                    Assert.Equal(png.GetPixel(400, 300), bmp.GetPixel(400, 300));
                    Func<int, int, bool> asShown = (x, y) => png.GetPixel(x, y).ToArgb() == display.GetPixel(x, y).ToArgb();
                    // The PNG is the shown image with the rectangle drawn in, and only there.
                    Assert.Contains(Enumerable.Range(150, 230), y => Enumerable.Range(150, 230).Any(x => !asShown(x, y)));
                    // Row 800 lies outside the checked rectangle area, and every pixel there must
                    // match the shown bitmap.
                    Assert.All(Enumerable.Range(0, 1280), x => Assert.True(asShown(x, 800)));
                }
                // The status label names the last file saved, the BMP.
                Assert.Contains(paths[4], ids.Field<ToolStripStatusLabel>("tsslLastSavedPath").Text);
            }
        }

        [Fact]
        public void DragCropsTheCameraToTheRoiAndRightClickUncropsZoomAndFitsChangeTheView()
        {
            using (var ids = new Ids(SensorColorMode.Bayer))
            {
                ids.Snapshot();
                ids.Click("tsbCropToROI");
                ids.Mouse("Down", 100, 100, MouseButtons.Left);
                ids.Mouse("Move", 300, 250, MouseButtons.Left);
                ids.Mouse("Up", 300, 250, MouseButtons.Left);
                // The crop is done once the raw buffer is smaller than a full colour frame.
                ids.WaitFor(() => ids.RawData.Length < 1280 * 1024 * 3, 3000);
                ids.Camera.Size.AOI.Get(out Rectangle aoi);
                // The new area of interest is narrower and lower than the sensor, and its width is
                // a multiple of 4.
                Assert.True(aoi.Width < 1280 && aoi.Width % 4 == 0 && aoi.Height < 1024);
                // Crop stays disabled while the camera is cropped.
                Assert.False(ids.Field<ToolStripButton>("tsbCropToROI").Enabled);

                ids.Mouse("Down", 100, 100, MouseButtons.Right);
                ids.Mouse("Up", 100, 100, MouseButtons.Right);
                // A right click restores the full sensor, seen first in the size of the raw buffer
                // and then in the area of interest.
                ids.WaitFor(() => ids.RawData.Length == 1280 * 1024 * 3, 3000);
                ids.Camera.Size.AOI.Get(out aoi);
                Assert.Equal(new Rectangle(0, 0, 1280, 1024), aoi);

                ids.Click("tspFit1to2");
                // Fit 1:2 makes the view rectangle 2 x 2.
                Assert.Equal(new RectangleF(0, 0, 2, 2), ids.Field<RectangleF>("viewRect"));
                ids.Mouse("Wheel", 200, 200, MouseButtons.None, 120);
                // One wheel notch of 120 shrinks the width from 2 to 1.8.
                Assert.Equal(1.8f, ids.Field<RectangleF>("viewRect").Width, 3);
                ids.Click("tspFit1to1");
                Assert.Equal(new RectangleF(0, 0, 1, 1), ids.Field<RectangleF>("viewRect"));
                ids.Click("tspFitWindow");
                // Fit to window sets the width to the image height over the display height. A
                // 512-pixel-high display would give 2.
                Assert.Equal(1024f / ids.Field<PictureBox>("pbDisplay").Height, ids.Field<RectangleF>("viewRect").Width, 3);
                ids.Click("tsbReticle");
                Assert.True(ids.Field<ToolStripButton>("tsbReticle").Checked);
            }
        }

        [Fact]
        public void RecordingStopsAtTheMaxFramesInTiffAndAvi()
        {
            using (var ids = new Ids(SensorColorMode.Bayer))
            {
                // Recordings then go to this test's own folder.
                ids.EnableQuickSave();
                ids.Click("tsbVideo");
                ids.WaitForFrames(1);
                // Recording formats 0 and 2, which the extension check below shows give the TIFF
                // and the AVI.
                foreach (int format in new[] { 0, 2 })
                {
                    ids.Field<SaveConfigurationDialog>("saveConfigurationWindow").Get<ComboBox>("cbRecordingFormat").SelectedIndex = format;
                    ids.Click("tsbCreateMovie");
                    IDSSaveMovieDialog movie = ids.Field<IDSSaveMovieDialog>("idsSaveMovieDialog");
                    movie.Get<CheckBox>("cbMaxFrames").Checked = true;
                    movie.Get<NumericUpDown>("nudMaxFrames").Value = 4;
                    movie.Get<Button>("btnRecordMovie").PerformClick();
                    // Recording stops by itself once the maximum of four frames is reached.
                    ids.WaitFor(() => !movie.RecordingStatus, 5000);
                    Assert.Equal("4", movie.Get<Label>("lblFramesSaved").Text);
                    movie.Close();
                }

                string[] files = Directory.GetFiles(ids.SaveFolder).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { ".avi", ".tif" }, files.Select(Path.GetExtension).OrderBy(e => e));
                TiffLoader tiff = TiffLoaderFactory.CreateTiffLoader();
                Assert.True(tiff.Open(files.Single(f => f.EndsWith(".tif"))));
                Assert.Equal(4, tiff.NumDirectories());
                tiff.Close();
                // The test expects the AVI chunk id "00dc" twice per frame, so four frames give 8.
                Assert.Equal(4 * 2, CountOf(File.ReadAllBytes(files.Single(f => f.EndsWith(".avi"))), "00dc"));
            }
        }

        [Fact]
        public void TimedSeriesWritesItsFramesToTiffAndAvi()
        {
            using (var ids = new Ids(SensorColorMode.Monochrome))
            {
                ids.EnableQuickSave();
                ids.Click("tsbTimedSeries");
                IDSTimedSeries series = ids.Field<IDSTimedSeries>("idsTimedSeries");
                series.Get<NumericUpDown>("nudNumImages").Value = 2;
                // Format 3 gives the TIFF and format 2 the AVI, as the file checks below show.
                foreach (int format in new[] { 3, 2 })
                {
                    ids.Field<SaveConfigurationDialog>("saveConfigurationWindow").Get<ComboBox>("cbRecordingFormat").SelectedIndex = format;
                    Stopwatch clock = Stopwatch.StartNew();
                    series.Get<Button>("btnStart").PerformClick();
                    // The start button is enabled again once the series has finished.
                    ids.WaitFor(() => series.Get<Button>("btnStart").Enabled, 5000);
                    // One frame a snap: the second comes a delay (1 s) after the first, in AVI too.
                    Assert.True(clock.ElapsedMilliseconds >= 1000, format + ": " + clock.ElapsedMilliseconds + " ms");
                }

                string tif = Directory.GetFiles(ids.SaveFolder, "*.tif").Single();
                TiffLoader tiff = TiffLoaderFactory.CreateTiffLoader();
                Assert.True(tiff.Open(tif));
                // Two pages of 16 bits at the full mono width.
                Assert.Equal((2, (short)16, 1440), (tiff.NumDirectories(), tiff.BitsPerChannel(), tiff.ImageWidth()));
                tiff.Close();
                Assert.Equal(2 * 2, CountOf(File.ReadAllBytes(Directory.GetFiles(ids.SaveFolder, "*.avi").Single()), "00dc"));
                Assert.Empty(ids.Reporter.Errors);
            }
        }

        [Fact]
        public void ToolWindowsFollowTheFramesAndTheDisplayRangeAndPseudocolourRedrawTheImage()
        {
            using (var ids = new Ids(SensorColorMode.Monochrome))
            {
                // Moves the window, the camera's pixel format and its memory to 8-bit BGR
                // together. Only then does the mono camera deliver colour-format frames.
                ids.Invoke("SetCameraColorMode", ColorMode.BGR8Packed, 8);
                ids.Camera.PixelFormat.Set(ColorMode.BGR8Packed);
                ids.Camera.Memory.Allocate();
                ids.Snapshot();
                // Opens every tool window on the current frame.
                foreach (string button in new[] { "tsbHistogram", "tsbLineHoriz", "tsbLineVert", "tsbPixelPeek", "tsbClickerCounter", "tsbDisplaySettings", "tsbSettings" })
                {
                    ids.Click(button);
                }
                Assert.True(ids.Field<ThorCamHistogram>("thorCamHistogram").Visible);
                Assert.True(ids.Field<LineProfileWindow>("lineProfileWindowVertical").Visible);
                Assert.True(ids.Field<PixelPeekDialog>("pixelPeekDialog").IsActive);
                Assert.True(ids.Field<ClickCounterDialog>("clickCounterDialog").IsActive);
                // The settings dialog shows the full mono sensor size.
                Assert.Contains("1440 x 1080", ids.Field<IDSSettingsDialog>("idsSettingsDialog").Get<Label>("lblScaler").Text);

                // The same Bitmap object is read before and after, so the range change must redraw
                // it in place.
                Bitmap bitmap = ids.Shared<Bitmap>("displayBitmap");
                Color before = bitmap.GetPixel(700, 500);
                ids.Invoke("DisplaySettings_IntensityRangeChanged", ids.Field<DisplaySettings>("displaySettings"), 0.0, 64.0);
                // Narrowing the range to 0..64 drives this pixel's red to 255.
                Assert.Equal(255, bitmap.GetPixel(700, 500).R);
                // The ramp maps entry i to (i, 0, 255 - i). A grey pixel with equal red and blue
                // must lose that balance.
                ids.Invoke("ChangePseudoColoring", new PseudocolorMethod("ramp", true) { lut = Enumerable.Range(0, 256).Select(i => new[] { i, 0, 255 - i }).ToArray() });
                Application.DoEvents();
                Color pseudo = ids.Shared<Bitmap>("displayBitmap").GetPixel(700, 500);
                Assert.True(pseudo.R != pseudo.B && before.R == before.B);
            }
        }

        [Fact]
        public void PseudocolourDrawsAStillFrameInTheColoursOfTheNextFrame()
        {
            // The display range 0..64 takes the picture to the top of the ramp: red.
            var ramp = new PseudocolorMethod("ramp", true) { lut = Enumerable.Range(0, 256).Select(i => new[] { i, 0, 255 - i }).ToArray() };
            // Runs once with 12-bit mono data and once with 8-bit BGR data.
            foreach (ColorMode mode in new[] { ColorMode.Mono12, ColorMode.BGR8Packed })
            {
                using (var ids = new Ids(SensorColorMode.Monochrome))
                {
                    ids.Invoke("SetCameraColorMode", mode, mode == ColorMode.Mono12 ? 12 : 8);
                    ids.Camera.PixelFormat.Set(mode);
                    ids.Camera.Memory.Allocate();
                    ids.Snapshot();
                    ids.Invoke("DisplaySettings_IntensityRangeChanged", ids.Field<DisplaySettings>("displaySettings"), 0.0, 64.0);
                    ids.Invoke("ChangePseudoColoring", ramp);
                    Application.DoEvents();
                    // The top of the ramp, entry 255, is (255, 0, 0), pure red.
                    Assert.Equal(Color.Red.ToArgb(), ids.Shared<Bitmap>("displayBitmap").GetPixel(700, 500).ToArgb());
                    ids.Snapshot();
                    // A new snapshot must still be drawn with the same range and pseudocolour.
                    Assert.Equal(Color.Red.ToArgb(), ids.Shared<Bitmap>("displayBitmap").GetPixel(700, 500).ToArgb());
                }
            }
        }

        [Fact]
        public void QuickSaveSetupIsKeptWhenTheWindowCloses()
        {
            // A unique prefix, so a value left from an earlier run cannot pass the check.
            string folder, prefix = "kept" + Guid.NewGuid().ToString("N");
            using (var ids = new Ids(SensorColorMode.Monochrome))
            {
                // The folder must exist; FullName gives the same form that the dialog hands back.
                folder = Directory.CreateDirectory(ids.SaveFolder).FullName;
                ids.Click("tsbQuickSaveSetup");
                SaveConfigurationDialog setup = ids.Field<SaveConfigurationDialog>("saveConfigurationWindow");
                setup.Get<TextBox>("tbFolderPath").Text = folder;
                setup.Get<TextBox>("tbImagePrefix").Text = prefix;
                setup.Get<Button>("btnFinalizeSaveConfiguration").PerformClick();
            }
            using (var ids = new Ids(SensorColorMode.Monochrome))
            {
                SaveConfigurationDialog setup = ids.Field<SaveConfigurationDialog>("saveConfigurationWindow");
                // A second window on the same camera reads back the folder and prefix.
                Assert.Equal((folder, prefix), (setup.FOLDERPATH, setup.FILENAME));
            }
        }

        [Fact]
        public void SettingsResetReopensTheWindowOnTheSameCameraAndClosingFreesTheCamera()
        {
            // Not in a using block: the reset disposes this window and opens another. That one
            // must close before Dispose can check that the camera is free.
            var ids = new Ids(SensorColorMode.Bayer);
            ids.Invoke("SetCameraColorMode", ColorMode.Mono12, 12);
            ids.Camera.PixelFormat.Set(ColorMode.Mono12);
            ids.Window.ResetAllCameraSettings();

            Assert.True(ids.Window.IsDisposed);
            IDSLiveWindow reopened = Application.OpenForms.OfType<IDSLiveWindow>().Single(window => window != ids.Window);
            Assert.Equal(ids.Window.CameraSerialNumber, reopened.CameraSerialNumber);
            // The reset brings the reopened window back to BGR8Packed, though Mono12 was set
            // before.
            Assert.Equal(ColorMode.BGR8Packed, (ColorMode)typeof(IDSLiveWindow).GetField("colorMode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reopened));
            // The reopened window still holds the camera.
            Assert.True(ids.InUse);
            reopened.Close();
            ids.Dispose();
        }

        /// <summary>
        /// Counts overlapping matches as well: "aa" occurs twice in "aaa".
        /// </summary>
        private static int CountOf(byte[] data, string text)
        {
            byte[] pattern = System.Text.Encoding.ASCII.GetBytes(text);
            int count = 0;
            for (int i = 0; i + pattern.Length <= data.Length; i++)
            {
                // The first-byte test skips most positions before the slower full comparison.
                if (data[i] == pattern[0] && data.Skip(i).Take(pattern.Length).SequenceEqual(pattern))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// A live window on a simulated camera, opened as the start opens it, and its private parts.
        /// </summary>
        internal sealed class Ids : IDisposable
        {
            public readonly Reporter Reporter = new Reporter();
            public readonly IDSLiveWindow Window;
            /// <summary>
            /// A separate save folder per Ids, under the process's temporary folder.
            /// </summary>
            public readonly string SaveFolder = Path.Combine(dataFolder, Guid.NewGuid().ToString("N"));
            private readonly CameraInformation camera;

            public Ids(SensorColorMode sensor)
            {
                uc480.Camera.GetCameraList(out CameraInformation[] cameras);
                // The first listed camera of the wanted sensor type. First throws if there is
                // none.
                camera = cameras.First(c => c.SensorColorMode == sensor);
                // Each test starts from the camera's defaults, wherever another test class put the data folder.
                File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "uc480-simulated", camera.SerialNumber + ".ini"));
                // Shown and pumped once, so the window has loaded before the test touches it.
                Window = Program.OpenIdsWindow(camera.CameraID, camera.Model, camera.SerialNumber, Reporter);
                Window.Show();
                Application.DoEvents();
            }

            /// <summary>
            /// The camera and the raw data come from the window's LockableSharedData object, not
            /// from the window.
            /// </summary>
            public uc480.Camera Camera => Shared<uc480.Camera>("camera");

            public ushort[] RawData => Shared<ushort[]>("rawData");

            public bool InUse
            {
                get
                {
                    // The list is fetched anew each time, so InUse reflects the moment of the
                    // call.
                    uc480.Camera.GetCameraList(out CameraInformation[] cameras);
                    return cameras.Single(c => c.CameraID == camera.CameraID).InUse;
                }
            }

            public bool IsAcquiring
            {
                get
                {
                    Camera.Acquisition.HasStarted(out bool started);
                    return started;
                }
            }

            public T Field<T>(string name) => Window.Get<T>(name);

            public T Shared<T>(string name) => Field<object>("LockableSharedData").Get<T>(name);

            public void Click(string button) => Field<ToolStripItem>(button).PerformClick();

            public void Snapshot()
            {
                Click("tsbFrame");
                WaitForFrames(1);
            }

            public object Invoke(string method, params object[] args) =>
                typeof(IDSLiveWindow).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Window, args);

            /// <summary>
            /// Calls the private display handler pbDisplay_Mouse plus kind, with a null sender.
            /// </summary>
            public void Mouse(string kind, int x, int y, MouseButtons button, int delta = 0) =>
                Invoke("pbDisplay_Mouse" + kind, null, new MouseEventArgs(button, 1, x, y, delta));

            public void WaitForFrames(int count)
            {
                object shared = Field<object>("LockableSharedData");
                // Zeroes the counter so that only frames arriving after this call count. It is set
                // as 0UL to match its ulong type.
                shared.GetType().GetField("NumberOfFramesReceived").SetValue(shared, 0UL);
                WaitFor(() => shared.Get<ulong>("NumberOfFramesReceived") >= (ulong)count, 5000);
            }

            /// <summary>
            /// Polls every 10 ms and pumps messages between checks. On timeout the assertion fails
            /// with all reported messages.
            /// </summary>
            public void WaitFor(Func<bool> condition, int milliseconds)
            {
                Stopwatch clock = Stopwatch.StartNew();
                while (!condition())
                {
                    Assert.True(clock.ElapsedMilliseconds < milliseconds, "Timed out; messages: " + string.Join("; ", Reporter.Messages));
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // One more pump after the condition holds, for events queued by the last frame.
                Application.DoEvents();
            }

            public void EnableQuickSave()
            {
                Directory.CreateDirectory(SaveFolder);
                SaveConfigurationDialog save = Field<SaveConfigurationDialog>("saveConfigurationWindow");
                typeof(SaveConfigurationDialog).GetProperty("FOLDERPATH").SetValue(save, SaveFolder);
                typeof(SaveConfigurationDialog).GetProperty("QUICKSAVEISENABLED").SetValue(save, true);
            }

            /// <summary>Quick-saves the current image in the given entry of the snapshot filter.</summary>
            public string QuickSave(int format)
            {
                // Quick save is switched on, into SaveFolder, before each save.
                EnableQuickSave();
                Field<SaveConfigurationDialog>("saveConfigurationWindow").Get<ComboBox>("cbSaveFormat").SelectedIndex = format;
                Click("tsbSaveImage");
                // The saved path is the status text without its "Last Image Saved: " prefix.
                return Field<ToolStripStatusLabel>("tsslLastSavedPath").Text.Replace("Last Image Saved: ", string.Empty);
            }

            public void Dispose()
            {
                // The window may already be disposed, as after a settings reset.
                if (!Window.IsDisposed)
                {
                    Window.Close();
                }
                // Closing the window must free the camera.
                Assert.False(InUse);
            }
        }

        internal sealed class Reporter : IMessageReporter
        {
            public readonly List<string> Messages = new List<string>();
            public readonly List<string> Errors = new List<string>();

            public void ReportMessage(string message) => ReportMessage(message, null, MessageTypeHint.Information);

            public void ReportMessage(string message, string details) => ReportMessage(message, details, MessageTypeHint.Information);

            /// <summary>
            /// Every message is kept; Error and above is also kept with its details.
            /// </summary>
            public void ReportMessage(string message, string details, MessageTypeHint hint)
            {
                Messages.Add(message);
                if (hint >= MessageTypeHint.Error)
                {
                    Errors.Add(message + " " + details);
                }
            }
        }
    }

    /// <summary>
    /// Get walks from the object's type up through its base types with DeclaredOnly at each level.
    /// This finds private members declared on a base class too. Fields are tried before properties.
    /// A name found nowhere throws MissingMemberException.
    /// </summary>
    internal static class IdsTestReflection
    {
        /// <summary>A field or property of any visibility, declared on the object's type or a base type.</summary>
        public static T Get<T>(this object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                FieldInfo field = type.GetField(name, flags);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
                PropertyInfo property = type.GetProperty(name, flags);
                if (property != null)
                {
                    return (T)property.GetValue(target);
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }
    }
}
