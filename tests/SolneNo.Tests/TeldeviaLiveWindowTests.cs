/*
 * Drives the live camera window end to end. Each test picks a camera kind through the SDK's
 * environment variable and opens the one camera discovered. It wraps that camera in a shown live
 * window, then clicks toolbar items, sets dialog controls and calls private handlers by
 * reflection. Wait pumps both the Windows Forms queue and Program.PumpDispatcher, so each action
 * is followed by a pumped wait before its effects are read. Results come back through Get, mostly
 * from the window's lockable shared data, its private fields and its status-strip texts. Run owns
 * the window's lifetime and closes it after each job, even one that fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.SolneNo;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCamera.Discovery;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Xunit;

namespace SolneNo.Tests
{
    /// <summary>
    /// Its internal static helpers are imported by TeldeviaSettingsTests through a using static
    /// directive, so a change to their signatures affects both classes.
    /// </summary>
    public class TeldeviaLiveWindowTests
    {
        // Opens the camera of the given kind as the start does, with a small ROI so frames come fast.
        internal static TELDEVIALiveWindow Open(string kind, IMessageReporter reporter = null)
        {
            // The variable is set before discovery runs; Single then throws unless discovery
            // returns exactly one camera, so a kind that yields none or several fails here.
            Environment.SetEnvironmentVariable(TLCameraSDK.EnvironmentVariable, kind);
            ITLCamera camera = TLCameraSDK.OpenCamera(TLCameraSDK.DiscoverAvailableCameras().Single());
            // Later assertions depend on these sizes: a 240 by 160 display bitmap, and 160 by 240
            // once the picture is rotated by 90 degrees.
            camera.ROIAndBin = new ROIAndBin { ROIWidth_pixels = 240, ROIHeight_pixels = 160, BinX = 1, BinY = 1 };
            // Without a reporter, a fresh Reporter collects the messages, so the window never
            // receives a null one.
            TELDEVIALiveWindow window = Program.OpenTeldeviaLiveWindow(camera, reporter ?? new Reporter());
            window.Show();
            // A 300 ms pump with no condition lets the newly shown window handle its queued
            // messages before the job starts.
            Wait(300);
            return window;
        }

        /// <summary>
        /// Returns once the time is up or the condition holds, whichever comes first. It never
        /// throws on timeout, so each caller asserts afterwards. The condition is checked before
        /// each 10 ms round, so a condition that is already true returns at once; with no condition
        /// the full time is pumped. Example: Wait(5000, () =&gt; frame &gt;= 4) returns as soon as
        /// the fourth frame is counted, or after about five seconds.
        /// </summary>
        internal static void Wait(int milliseconds, Func<bool> until = null)
        {
            var stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < milliseconds && (until == null || !until()))
            {
                // Both queues are pumped each round, so work posted through either one runs on
                // this thread while the test waits.
                Application.DoEvents();
                Program.PumpDispatcher();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Walks from the runtime type up through its base types, because a private member declared
        /// on a base class is not returned for the derived type. At each level a field wins over a
        /// property of the same name. If no level has either, MissingMemberException names the
        /// member. The cast throws if the value is of another type, and a null value cannot be read
        /// as a value type T.
        /// </summary>
        internal static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
                PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (property != null)
                {
                    return (T)property.GetValue(owner);
                }
            }
            throw new MissingMemberException(name);
        }

        /// <summary>
        /// Unlike Get, this looks only at the runtime type, not its base types, and it discards the
        /// return value. GetMethod throws AmbiguousMatchException when the type has more than one
        /// method of that name, and a missing method ends in a NullReferenceException.
        /// </summary>
        internal static void Call(object owner, string method, params object[] arguments)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, arguments);
        }

        /// <summary>
        /// Raises the item's click as the toolbar would, without any mouse input.
        /// </summary>
        internal static void Click(object owner, string item) => Get<ToolStripItem>(owner, item).PerformClick();

        /// <summary>
        /// Returns the window's shared-data object itself; tests lock on that same object before
        /// reading the display bitmap.
        /// </summary>
        internal static TELDEVIALiveWindowLockableSharedData Shared(TELDEVIALiveWindow window) => Get<TELDEVIALiveWindowLockableSharedData>(window, "liveWindowLockableSharedData");

        /// <summary>
        /// Calls the window's own picture-box handler directly, for example pbDisplay_MouseWheel,
        /// with the picture box as sender and a one-click event at (x, y). A delta of 120 is one
        /// wheel notch.
        /// </summary>
        internal static void Mouse(TELDEVIALiveWindow window, string handler, int x, int y, MouseButtons button = MouseButtons.Left, int delta = 0)
        {
            Call(window, "pbDisplay_" + handler, Get<PictureBox>(window, "pbDisplay"), new MouseEventArgs(button, 1, x, y, delta));
        }

        /// <summary>
        /// Reads the text of a status-strip or toolbar item found by its field name.
        /// </summary>
        private static string Text(TELDEVIALiveWindow window, string label) => Get<ToolStripItem>(window, label).Text;

        // Runs a job on a newly opened window of the camera kind and closes the window after it.
        internal static void Run(string kind, Action<TELDEVIALiveWindow> job, IMessageReporter reporter = null)
        {
            // The window is opened outside the try, so a failed open leaves nothing to close.
            TELDEVIALiveWindow window = Open(kind, reporter);
            try
            {
                job(window);
            }
            finally
            {
                // Runs in finally, so a failing assertion inside the job still closes the window;
                // the 100 ms pump lets the close be handled before the next test opens a camera.
                window.Close();
                Wait(100);
            }
        }

        [Fact]
        public void LiveCaptureShowsFramesWithStatusAndCounterAndStops()
        {
            // The first click on the live-capture button starts capture and the second stops it.
            // The wait ends at frame 4, so several frames have replaced the display by then.
            Run("mono", window =>
            {
                Click(window, "tsbLiveCapture");
                Wait(5000, () => Shared(window).LastFrameNumber >= 4);
                // A move with no button pressed at (60, 60) makes the window fill its intensity
                // labels for that point.
                Mouse(window, "MouseMove", 60, 60, MouseButtons.None);
                Wait(200);

                Assert.True(Shared(window).TLCamera.IsArmed);
                // Each frame replaces the display bitmap under the shared-data lock.
                lock (Shared(window))
                {
                    Assert.NotNull(Shared(window).DisplayBitmapOrNull);
                    Assert.Equal(new Size(240, 160), Shared(window).DisplayBitmapOrNull.Size);
                }
                // Rate and frame share one label, separated by two spaces, for example "FPS = 12.5
                // Frame = 7".
                Assert.Matches(@"^FPS = [\d.]+  Frame = \d+", Text(window, "tsslFrameGroup"));
                // The pattern [1-9]\d* rules out a zero reading, so the point under the mouse must
                // be lit.
                Assert.Matches(@"^Intensity = [1-9]\d*$", Text(window, "tsslIntensityValue1"));
                Assert.True(Get<ToolStripItem>(window, "tsslFrameGroup").Visible);
                Assert.True(Get<ToolStripItem>(window, "tsslImageRotation").Visible);

                Click(window, "tsbLiveCapture");
                Wait(300);
                // After the second click and 300 ms of pumping, the camera must read disarmed.
                Assert.False(Shared(window).TLCamera.IsArmed);
            });
        }

        [Fact]
        public void SnapshotTakesOneFrameAndDisarmsTheCamera()
        {
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                // The wait ends once an image has arrived and the camera is no longer armed.
                Wait(3000, () => Shared(window).ImageInfo_orNull != null && !Shared(window).TLCamera.IsArmed);
                // The extra 300 ms gives any further frame time to arrive, so a frame number of
                // exactly 1 shows that only one was taken.
                Wait(300);

                Assert.False(Shared(window).TLCamera.IsArmed);
                Assert.Equal(1u, Shared(window).LastFrameNumber);
                Assert.EndsWith("Frame = 1", Text(window, "tsslFrameGroup"));
            });
        }

        [Fact]
        public void BayerCameraGivesColourPictureAndRgbStatus()
        {
            Run("bayer", window =>
            {
                Click(window, "tsbSnapshot");
                Wait(4000, () => Shared(window).ImageInfo_orNull != null);
                Mouse(window, "MouseMove", 60, 60, MouseButtons.None);

                ImageData data = Shared(window).ImageInfo_orNull.RawImageData;
                // Three channels in the raw data show that the colour path was taken rather than
                // the mono one.
                Assert.Equal(3, data.Channels);
                Assert.Matches(@"^R = \d+$", Text(window, "tsslIntensityValue1"));
                Assert.Matches(@"^B = \d+$", Text(window, "tsslIntensityValue3"));
                Bitmap picture = Shared(window).DisplayBitmapOrNull;
                // Samples 100 points along the line (2i, i), from (0, 0) to (198, 99), all inside
                // the 240 by 160 bitmap. The check passes if any point differs by more than 20
                // between red and green or between green and blue, so a grey picture fails.
                Assert.Contains(Enumerable.Range(0, 100), i =>
                {
                    Color c = picture.GetPixel(i * 2, i);
                    return Math.Abs(c.R - c.G) > 20 || Math.Abs(c.G - c.B) > 20;
            });

                // The peek's cells are wider for 16-bit colour values, and only as many columns
                // as fit in its box are drawn.
                Click(window, "tsbPixelPeek");
                PixelPeekDialog peek = Get<PixelPeekDialog>(window, "m_peekWindow");
                PictureBox cells = Get<PictureBox>(peek, "pbDisplay");
                // Drawing the box into a throwaway bitmap paints it before its cell width and
                // column count are read.
                cells.DrawToBitmap(new Bitmap(cells.Width, cells.Height), cells.ClientRectangle);
                Assert.Equal(200, Get<int>(peek, "rectWidth"));
                // For example, in a box 500 pixels wide, 2 columns give 400 and pass, while 3 give
                // 600 and fail.
                Assert.InRange(Get<int>(peek, "gridCols") * 200, 1, cells.Width);
            });
        }

        [Fact]
        public void PolarizedCameraShowsEachImageTypeOfTheSettingsDialog()
        {
            Run("polarized", window =>
            {
                Click(window, "tsbSettings");
                Wait(500);
                TELDEVIACameraSettingsDialog settings = Get<TELDEVIACameraSettingsDialog>(window, "teldeviaCameraSettingsDialog1");
                ComboBox imageType = Get<ComboBox>(settings, "comboBoxPolarizationImageType");
                // The fourth entry is labelled Unprocessed, but the expected list below pairs
                // index 3 with SeparateAngles.
                Assert.Equal(new[] { "Intensity", "DoLP", "Azimuth", "Unprocessed", "QuadView" }, imageType.Items.Cast<string>());

                var expected = new[] { PolarizationTransformType.Intensity, PolarizationTransformType.DoLP, PolarizationTransformType.Azimuth, PolarizationTransformType.SeparateAngles, PolarizationTransformType.QuadView };
                // Index 3 is left out of the loop because it forces unprocessed display, which is
                // checked separately at the end. The loop finishes back on Intensity at index 0.
                foreach (int index in new[] { 1, 2, 4, 0 })
                {
                    imageType.SelectedIndex = index;
                    Wait(200);
                    Click(window, "tsbSnapshot");
                    // A snapshot follows each change so the new frame carries the chosen type; the
                    // wait ends as soon as the window reports that type.
                    Wait(3000, () => Get<PolarizationTransformType>(window, "currentImagePolarizationTransformType") == expected[index]);
                    Assert.Equal(expected[index], Get<PolarizationTransformType>(window, "currentImagePolarizationTransformType"));
                    Assert.False(Get<bool>(window, "isForcedUnprocessed"));
                    Wait(200);
                    Mouse(window, "MouseMove", 60, 60, MouseButtons.None);
                    // Labels are indexed by combo position: QuadView reads out as Intensity, and
                    // the empty entry for index 3 is never used in this loop.
                    Assert.StartsWith(new[] { "Intensity", "DoLP", "Azimuth", "", "Intensity" }[index] + " = ", Text(window, "tsslIntensityValue1"));
                }

                Click(window, "tsbDisplaySettings");
                Wait(300);
                // Intensity and DoLP share the 0..100 % scale, so the display range set by the user stays.
                NumericUpDown maximum = Get<NumericUpDown>(Get<DisplaySettings>(window, "displaySettings"), "nudMaximumIntensity");
                maximum.Value = 50;
                imageType.SelectedIndex = 1;
                Wait(500);
                Assert.Equal(50, maximum.Value);
                Get<CheckBox>(Get<DisplaySettings>(window, "displaySettings"), "checkBoxFullScaleIndicators").Checked = true;
                Wait(300);
                // Ticking the full-scale-indicator box in the display settings sets the window's
                // request flag.
                Assert.True(Get<bool>(window, "isRequestingFullScaleIndicators"));

                imageType.SelectedIndex = 3;
                Wait(300);
                // Unlike the four types in the loop, Unprocessed makes the window force
                // unprocessed display.
                Assert.True(Get<bool>(window, "isForcedUnprocessed"));
            });
        }

        [Fact]
        public void ZoomPanFitRotateAndFlipChangeTheView()
        {
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).DisplayBitmapOrNull != null);

                // Fit 1:1 and Fit 1:2 leave viewRect's width at 1 and 2, so the width is compared
                // here as a zoom factor rather than in pixels.
                Click(window, "tspFit1to1");
                Assert.Equal(1f, Get<RectangleF>(window, "viewRect").Width);
                Click(window, "tspFit1to2");
                Assert.Equal(2f, Get<RectangleF>(window, "viewRect").Width);
                // One wheel notch at (50, 50) zooms, which shows up as a width below 2.
                Mouse(window, "MouseWheel", 50, 50, MouseButtons.None, 120);
                Assert.True(Get<RectangleF>(window, "viewRect").Width < 2f);
                RectangleF zoomed = Get<RectangleF>(window, "viewRect");
                // Dragging from (60, 60) to (40, 50) pans the view; only viewRect's location is
                // checked, not its size.
                Mouse(window, "MouseDown", 60, 60);
                Mouse(window, "MouseMove", 40, 50);
                Mouse(window, "MouseUp", 40, 50);
                Assert.NotEqual(zoomed.Location, Get<RectangleF>(window, "viewRect").Location);

                Click(window, "tsbRotate90Clockwise");
                Click(window, "tsbFlipHorizontal");
                // A new snapshot makes the rotation and flip apply to a fresh frame. The wait ends
                // when the raw frame is 160 wide, and the display must then be 160 by 240.
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).ImageInfo_orNull?.RawImageData.Width == 160);
                Assert.Equal(new Size(160, 240), Shared(window).DisplayBitmapOrNull.Size);
                Assert.Equal("Rotation = 90", Text(window, "tsslImageRotation"));
                Assert.True(Get<bool>(window, "m_flipImageHorizontal"));
                Click(window, "tsbRotate90CounterClockwise");
                // Counter-clockwise undoes the clockwise step, taking the stored angle from 90
                // back to 0.
                Assert.Equal(0, Get<int>(window, "m_rotationDegrees"));
            });
        }

        [Fact]
        public void CtrlCCopiesThePicture()
        {
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).DisplayBitmapOrNull != null);
                // Putting text on the clipboard first means a picture left there earlier cannot
                // make the check pass.
                Clipboard.SetText("nothing");
                // The key message and the Ctrl+C key data go straight to ProcessCmdKey, bypassing
                // the keyboard.
                var message = Message.Create(window.Handle, 0x100, (IntPtr)(int)Keys.C, IntPtr.Zero);
                object[] arguments = { message, Keys.Control | Keys.C };
                // Invoke spreads the array over the method's two parameters, the message first.
                Call(window, "ProcessCmdKey", arguments);
                Assert.True(Clipboard.ContainsImage());
            });
        }

        [Fact]
        public void EveryAnnotationToolDrawsOnTheLivePictureAndClearUndoesTheLast()
        {
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).DisplayBitmapOrNull != null);
                Wait(200);
                // Every tool draws the same drag from (30, 30) to (80, 60), and the list keeps the
                // annotations in drawing order.
                var tools = new[] { "tsbDrawFreehandLine", "tsbDrawLine", "tsbDrawMeasureLine", "tsbDrawRectangle", "tsbDrawCircle" };
                foreach (string tool in tools)
                {
                    Click(window, tool);
                    Mouse(window, "MouseDown", 30, 30);
                    Mouse(window, "MouseMove", 80, 60);
                    Mouse(window, "MouseUp", 80, 60);
                }
                List<AnnotationObject> annotations = Get<List<AnnotationObject>>(window, "annotationObjects");
                Assert.Equal("FREE_LINE LINE MEASURE_LINE RECTANGLE CIRCLE", string.Join(" ", annotations.Select(a => a.AType)));
                Bitmap annotated = (Bitmap)typeof(TELDEVIALiveWindow).GetMethod("GetAnnotatedBitmap", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null);
                // Passes if any of the 600 pixels in the top-left 30 by 20 block of the annotated
                // copy differs from the display bitmap.
                Assert.Contains(Enumerable.Range(0, 30 * 20), i => Shared(window).DisplayBitmapOrNull.GetPixel(i % 30, i / 30) != annotated.GetPixel(i % 30, i / 30));

                Click(window, "tsbClearAnnotations");
                // Clear removes only the newest annotation, taking five down to four, and leaves
                // the mode on ROI_CIRCLE.
                Assert.Equal(4, annotations.Count);
                Assert.Equal(AnnotationMode.ROI_CIRCLE, Get<AnnotationMode>(window, "AnnotateMode"));
            });
        }

        [Fact]
        public void ToolWindowsOpenFromTheToolbarAndGetTheLiveData()
        {
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).ImageInfo_orNull != null);
                // Maps each toolbar item to the field holding the window it opens.
                var tools = new Dictionary<string, string>
                {
                    { "tsbHistogram", "formThorCamHistogram" }, { "tsbLineHoriz", "lineProfileWindowHorizontal" },
                    { "tsbLineVert", "lineProfileWindowVertical" }, { "tsbPixelPeek", "m_peekWindow" }, { "tsbDisplaySettings", "displaySettings" },
                };
                foreach (var tool in tools)
                {
                    // Each window starts hidden and becomes visible after its click; the field
                    // name is the assertion message, so a failure names the window.
                    Assert.False(Get<Form>(window, tool.Value).Visible, tool.Value);
                    Click(window, tool.Key);
                    Wait(100);
                    Assert.True(Get<Form>(window, tool.Value).Visible, tool.Value);
                }

                Click(window, "tsbClickerCounter");
                // For the click counter, its IsActive flag is checked rather than its visibility.
                Assert.True(Get<ClickCounterDialog>(window, "clickCounterDialog").IsActive);

                Click(window, "tsbAnalysisROI");
                // The analysis ROI button stays checked after one click.
                Assert.True(Get<ToolStripButton>(window, "tsbAnalysisROI").Checked);
            });
        }

        [Fact]
        public void DisplaySettingsSetRangeAutoScaleAndPseudocolour()
        {
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).DisplayBitmapOrNull != null);
                Click(window, "tsbDisplaySettings");
                Wait(300);
                DisplaySettings display = Get<DisplaySettings>(window, "displaySettings");
                // The value set in the dialog's maximum box must appear as the window's display
                // maximum after a 200 ms pump.
                Get<NumericUpDown>(display, "nudMaximumIntensity").Value = 2000;
                Wait(200);
                Assert.Equal(2000, Get<double>(window, "displayMaximumIntensity"));

                // Auto-scale takes effect on a new frame, so a snapshot follows and the wait ends
                // when the maximum moves away from 2000.
                Get<Button>(display, "bnAutoScale").PerformClick();
                Click(window, "tsbSnapshot");
                Wait(3000, () => Get<double>(window, "displayMaximumIntensity") != 2000);
                Assert.NotEqual(2000, Get<double>(window, "displayMaximumIntensity"));
                Get<CheckBox>(display, "checkBoxEnableContinuousAutoScale").Checked = true;
                // Ticking continuous auto-scale sets the window's request flag at once, without
                // any pumping.
                Assert.True(Get<bool>(window, "m_autoContrastRequested"));

                ComboBox pseudocolour = Get<ComboBox>(display, "cbPseudocolor");
                // Choosing the last pseudocolour entry turns pseudocolour on in the window.
                pseudocolour.SelectedIndex = pseudocolour.Items.Count - 1;
                Assert.True(Get<PseudocolorMethod>(window, "pseudocolorMethod").isUsingPseudocolor);
            });
        }

        [Fact]
        public void SaveNoticeIsClearedByTheFlashTimer()
        {
            Run("mono", window =>
            {
                // With false as the third argument, the connection notice reads SAVE SUCCEEDED!.
                Call(window, "AnnounceSaveInformation", "Last Image Saved: ", "/tmp/x.tif", false);
                Assert.Equal("SAVE SUCCEEDED!", Text(window, "tsslConnectionNotification"));
                // Calling the timer's tick handler directly clears the notice without waiting for
                // the timer's interval.
                Call(window, "timerSaveNotificationFlash_Tick", window, EventArgs.Empty);
                Assert.Equal(string.Empty, Text(window, "tsslConnectionNotification"));
            });
        }

        internal class Reporter : IMessageReporter
        {
            /// <summary>
            /// Messages are kept in call order; the overload that takes a hint stores only the
            /// message and details.
            /// </summary>
            public readonly List<string> Messages = new List<string>();

            public void ReportMessage(string message) => Messages.Add(message);

            public void ReportMessage(string message, string details) => Messages.Add(message + " " + details);

            public void ReportMessage(string message, string details, MessageTypeHint hint) => Messages.Add(message + " " + details);
        }
    }
}
