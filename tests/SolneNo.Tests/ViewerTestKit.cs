/*
 * Supports tests of the image-viewer forms. RecordingReporter keeps each reported message with its
 * hint, so tests can check messages without message boxes appearing. Kit's static constructor
 * writes five test images into one temp folder before any member of Kit is first used. Open then
 * loads one of those files through Program.OpenImageViewers. Reflection helpers read private
 * fields and raise protected mouse handlers. WhenFormOpens polls the open forms from a timer, so
 * an answer must be queued before the call that opens the modal dialog it answers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.SolneNo;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace SolneNo.Tests
{
    /// <summary>
    /// Collects what a window reports instead of showing message boxes.
    /// </summary>
    public class RecordingReporter : IMessageReporter
    {
        /// <summary>
        /// Each entry pairs the message with its hint; the shorter overloads supply Information as
        /// the hint.
        /// </summary>
        public readonly List<Tuple<string, MessageTypeHint>> Messages = new List<Tuple<string, MessageTypeHint>>();

        public void ReportMessage(string message) => ReportMessage(message, null, MessageTypeHint.Information);

        public void ReportMessage(string message, string details) => ReportMessage(message, details, MessageTypeHint.Information);

        /// <summary>
        /// The details text is not stored, so tests can assert only on message and hint.
        /// </summary>
        public void ReportMessage(string message, string details, MessageTypeHint hint) => Messages.Add(Tuple.Create(message, hint));
    }

    /// <summary>
    /// Test images (written once into a temp folder) and ways to drive forms: private members,
    /// mouse events, and answers to the modal dialogs the handlers open.
    /// </summary>
    public static class Kit
    {
        /// <summary>
        /// Value, the RGB ramps and the bitmap loop divide by W - 1 and H - 1, so both sizes must
        /// stay above 1.
        /// </summary>
        public const int W = 320, H = 240;
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "SolneNoViewerTests");

        /// <summary>
        /// Runs once per test process and rewrites every file each time, replacing any left by an
        /// earlier run.
        /// </summary>
        static Kit()
        {
            Directory.CreateDirectory(Dir);
            var writer = TiffWriterFactory.CreateTiffFileWriter();
            // Page 0 of the Value pattern, stored as 16-bit samples although no value exceeds
            // 4095.
            writer.WriteSingleImage(new ImageWriteConfiguration { ImageWritePath = File("mono16.tif"), Width = W, Height = H, BitsPerChannel = 16, ChannelCount = 1, RawSingleChannelData1D = Mono(0) }, null);
            var rgb = new ushort[W * H * 3];
            for (int i = 0; i < W * H; i++)
            {
                // Red rises along x and green along y, with blue fixed at 77; for i = W + 159, x =
                // 159 gives red 159 * 255 / 319 = 127, and y = 1 gives green 1.
                rgb[3 * i] = (ushort)(i % W * 255 / (W - 1));
                rgb[3 * i + 1] = (ushort)(i / W * 255 / (H - 1));
                rgb[3 * i + 2] = 77;
            }
            writer.WriteSingleImage(new ImageWriteConfiguration { ImageWritePath = File("rgb8.tif"), Width = W, Height = H, BitsPerChannel = 8, ChannelCount = 3, RawMultiChannelData = rgb }, null);
            // Both pages get the same data; the StopWrite below completes this file before
            // multi.tif is started.
            for (int page = 0; page < 2; page++)
            {
                writer.AddWrite(new ImageWriteConfiguration { ImageWritePath = File("rgbmulti.tif"), Width = W, Height = H, BitsPerChannel = 8, ChannelCount = 3, RawMultiChannelData = rgb }, null);
            }
            writer.StopWrite(null);
            // ROI matches the image size, so the camera data written with each page describes the
            // full frame.
            var camera = new ImageWritingCameraParameters { BitDepth = 12, ImageVersion = 3, BinX = 2, BinY = 2, ExposureTime_us = 5000, PixelClock_Hz = 20000000, TapsIndex = 1, ROIPixelsX = W, ROIPixelsY = H };
            for (int page = 0; page < 5; page++)
            {
                // Five 12-bit pages use Value with page 0 to 4, frame numbers 101 to 105, and time
                // stamps rising by 50000000 per page.
                var info = new ImageInformation(new ImageData(Mono(page), W, H, 1, 12), new Rectangle(0, 0, W, H), false, false, (uint)(101 + page), PolarizationTransformType.NotApplicable, (ulong)page * 50000000);
                writer.AddWrite(ThorCamUtilities.GenerateImageWriteConfiguration(File("multi.tif"), info, camera, IMAGE_COMPRESSION_ALG.NONE, 16), null);
            }
            writer.StopWrite(null);
            using (var bitmap = new Bitmap(W, H, PixelFormat.Format24bppRgb))
            {
                for (int y = 0; y < H; y++)
                {
                    for (int x = 0; x < W; x++)
                    {
                        // Red ramps from 0 to 255 across x, while green 128 and blue 40 are fixed,
                        // giving an ordinary PNG with no TIFF metadata.
                        bitmap.SetPixel(x, y, Color.FromArgb(x * 255 / (W - 1), 128, 40));
                    }
                }
                bitmap.Save(File("photo.png"), ImageFormat.Png);
            }
        }

        public static string File(string name) => Path.Combine(Dir, name);

        /// <summary>
        /// 12-bit ramp along X plus 500 on every other 40-pixel square, shifted by 300 a page.
        /// </summary>
        public static ushort Value(int x, int y, int page) => (ushort)((x * 4095 / (W - 1) + page * 300 + ((x / 40 + y / 40) % 2 == 0 ? 0 : 500)) % 4096);

        /// <summary>
        /// Row-major order: index i maps to x = i % W and y = i / W.
        /// </summary>
        private static ushort[] Mono(int page)
        {
            var data = new ushort[W * H];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Value(i % W, i / W, page);
            }
            return data;
        }

        /// <summary>
        /// Walks up the base types so private fields declared in a base class are found; throws
        /// MissingFieldException when no level has the field, and an invalid cast when T does not
        /// match.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(o);
                }
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Searches only non-public fields declared on the runtime type itself, so a base-class or
        /// public field gives a null FieldInfo and a NullReferenceException.
        /// </summary>
        public static void Set(object o, string name, object value) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

        public static ToolStripButton Button(Form form, string name) => Get<ToolStripButton>(form, name);

        public static string Status(Form form, string name) => Get<ToolStripStatusLabel>(form, name).Text;

        /// <summary>
        /// Raises a mouse event (OnMouseDown, OnMouseMove, OnMouseUp, OnMouseWheel) on a control.
        /// </summary>
        public static void Mouse(Control control, string onEvent, int x, int y, MouseButtons button = MouseButtons.Left, int delta = 0)
        {
            // The protected handler is looked up on Control and invoked virtually, so overrides in
            // the control run; the click count is 1, and delta matters only for OnMouseWheel.
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
            // Lets messages posted by the handler, such as repaints, run before the test goes on.
            Pump();
        }

        /// <summary>
        /// One move at the integer midpoint lies between start and end; from (10,10) to (15,20) it
        /// moves through (12,15).
        /// </summary>
        public static void Drag(Control control, Point from, Point to, MouseButtons button = MouseButtons.Left)
        {
            Mouse(control, "OnMouseDown", from.X, from.Y, button);
            Mouse(control, "OnMouseMove", (from.X + to.X) / 2, (from.Y + to.Y) / 2, button);
            Mouse(control, "OnMouseMove", to.X, to.Y, button);
            Mouse(control, "OnMouseUp", to.X, to.Y, button);
        }

        /// <summary>
        /// The do-while always runs DoEvents at least once, so 0 gives exactly one pass.
        /// </summary>
        public static void Pump(int milliseconds = 0)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
            }
            while (DateTime.Now < until);
        }

        /// <summary>
        /// Acts on the next open form that matches, from a timer that also ticks inside modal loops.
        /// </summary>
        public static void WhenFormOpens(Func<Form, bool> match, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI message loop, which a modal dialog keeps
            // running, so the handler still fires while ShowDialog blocks.
            var timer = new Timer { Interval = 30 };
            timer.Tick += (sender, e) =>
            {
                // The last visible match is taken, which is the most recently opened one; the
                // timer stops at the first hit, so each call answers one form.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Depth-first, with each control listed before its children.
        /// </summary>
        public static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Answers the next save dialog with a file name and a 1-based filter.
        /// </summary>
        public static void AnswerSaveDialog(string path, int filterIndex) => WhenFormOpens(f => f.Text == "Save As", form =>
        {
            var combos = All(form).OfType<ComboBox>().ToList();
            // The 1-based filter index becomes a 0-based SelectedIndex; the filter box is the
            // first drop-down-list combo and the file-name box the first editable one.
            combos.First(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filterIndex - 1;
            combos.First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            // An existing file brings up an overwrite prompt, so its answer is queued before Save
            // is clicked.
            if (System.IO.File.Exists(path))
            {
                WhenFormOpens(f => f.GetType().Name == "MessageBoxForm", box => All(box).OfType<System.Windows.Forms.Button>().First(b => b.Text == "OK").PerformClick());
            }
            All(form).OfType<System.Windows.Forms.Button>().First(b => b.Text == "Save").PerformClick();
        });

        /// <summary>
        /// Types the text of the next text or time-stamp annotation and presses OK.
        /// </summary>
        public static void AnswerTextForm(string text) => WhenFormOpens(f => f.Text == "Annotation Text" || f.Text == "Time Stamp", form =>
        {
            if (text != null)
            {
                // Single throws unless the form has exactly one text box; with null text, the
                // form's preset text is accepted unchanged.
                All(form).OfType<TextBox>().Single().Text = text;
            }
            form.AcceptButton.PerformClick();
        });

        public static T Open<T>(string file, RecordingReporter reporter) where T : Form
        {
            // IDSImageLoader needs the "--ids" flag; Single requires exactly one viewer, and
            // Pump(150) gives it time to load and paint.
            var form = (T)Program.OpenImageViewers(typeof(T) == typeof(IDSImageLoader) ? new[] { "--ids", File(file) } : new[] { File(file) }, reporter).Single();
            form.Show();
            Pump(150);
            return form;
        }
    }
}
