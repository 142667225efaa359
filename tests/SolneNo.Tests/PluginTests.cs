/*
 * Tests plugin loading and the example plugin's own window without any camera.
 * Program.CreatePlugins runs on a temporary folder that holds the built ExamplePlugin.dll and a
 * text file named Broken.dll. The loaded plugin is then driven through the static PluginEvents
 * hooks with a stub Host and a RecordingReporter. Handlers subscribed to those static events are
 * removed in finally, because they would otherwise outlive the test and record requests from other
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.SolneNo;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Xunit;

namespace SolneNo.Tests
{
    public class PluginTests
    {
        // A new plugin folder with the example plugin (built beside the tests) and a file that is no assembly.
        private static string NewPluginFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SolneNoPlugins" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExamplePlugin.dll"), Path.Combine(folder, "ExamplePlugin.dll"));
            File.WriteAllText(Path.Combine(folder, "Broken.dll"), "not an assembly");
            return folder;
        }

        [Fact]
        public void StartCreatesTheExamplePluginFromThePluginFolderAndSkipsABadAssembly()
        {
            string folder = NewPluginFolder();
            var reporter = new RecordingReporter();

            // Loading the same folder twice shows that each call builds new plugin instances
            // instead of reusing the first ones.
            List<PluginWithParameters> first = Program.CreatePlugins(reporter, folder);
            List<PluginWithParameters> second = Program.CreatePlugins(reporter, folder);

            Assert.Equal("Frame info", first.Single().plugin.PluginName());
            Assert.Null(first.Single().pluginParameters);
            Assert.NotSame(first.Single().plugin, second.Single().plugin);
            // This is checked after both calls, so the unreadable Broken.dll must have produced
            // exactly one message in total.
            Assert.Contains("Broken.dll", reporter.Messages.Single());
            // A folder that does not exist yields an empty list, not an exception.
            Assert.Empty(Program.CreatePlugins(reporter, Path.Combine(folder, "missing")));
        }

        [Fact]
        public void ExampleWindowShowsTheHostsFramesSendsItsRequestsAndClosesWithItsHost()
        {
            var host = new Host();
            IThorCamPlugin_v1 plugin = Program.CreatePlugins(new RecordingReporter(), NewPluginFolder()).Single().plugin;
            // The plugin is bound to this host instance, and the label assertions below expect
            // updates sent for any other host object to be ignored.
            plugin.Initialize(host, Color.Red);
            var hostWindow = new Form();
            Form form = plugin.CreateGUI();
            // Ownership ties the plugin window's lifetime to hostWindow, and the close near the
            // end relies on this.
            form.Owner = hostWindow;
            var requests = new List<string>();
            Bitmap overlay = null;
            Action<IPluginHost_v1> snapshot = h => requests.Add("snapshot"), start = h => requests.Add("start"), stop = h => requests.Add("stop");
            // Also checks that the overlay request names the host the plugin was initialized with.
            Action<IPluginHost_v1, Bitmap> overlayRequest = (h, b) => { Assert.Same(host, h); overlay = b; };
            PluginEvents.Host_PerformSnapshotEvent += snapshot;
            PluginEvents.Host_StartVideoEvent += start;
            PluginEvents.Host_StopVideoEvent += stop;
            PluginEvents.Host_OverlayFromPluginEvent += overlayRequest;
            try
            {
                hostWindow.Show();
                form.Show();
                // A blank 200 by 100 image sets the size that the label reports and that the
                // overlay bitmap takes.
                PluginEvents.Host_UpdateData(host, new ImageData(new ushort[200 * 100], 200, 100, 1, 12));
                PluginEvents.Host_UpdateBitmap(host, null, 42);
                // This update comes from a different Host instance, and its frame 7 must not
                // replace frame 42 in the label.
                PluginEvents.Host_UpdateBitmap(new Host(), null, 7);
                // Lets queued window messages run so the labels show the updates before they are
                // read.
                Application.DoEvents();
                List<string> labels = StartTests.AllControls(form).OfType<Label>().Select(l => l.Text).ToList();
                // The form must hold exactly two labels in control-tree order, and reading 42
                // rather than 7 proves the other host's update was dropped.
                Assert.Equal(new[] { "Frame: 42", "Image: 200 x 100" }, labels);

                foreach (string text in new[] { "Snapshot", "Start video", "Stop video", "Overlay" })
                {
                    StartTests.AllControls(form).OfType<Button>().Single(b => b.Text == text).PerformClick();
                }
                // Overlay does not appear in this list because it arrives through its own event,
                // which is checked below.
                Assert.Equal(new[] { "snapshot", "start", "stop" }, requests);
                Assert.Equal(new Size(200, 100), overlay.Size);
                // The overlay matches the image size, is lime at (1, 50) and fully transparent at
                // (100, 50), so only the drawn part covers the frame.
                Assert.Equal(Color.Lime.ToArgb(), overlay.GetPixel(1, 50).ToArgb());
                Assert.Equal(0, overlay.GetPixel(100, 50).A);

                hostWindow.Close();
                Assert.True(form.IsDisposed);
                // An update sent after the form is disposed must not reach it, and afterwards no
                // plugin may still be listening for image data.
                PluginEvents.Host_UpdateBitmap(host, null, 43);
                Assert.False(PluginEvents.Host_PluginsListeningToUpdateData());
            }
            finally
            {
                PluginEvents.Host_PerformSnapshotEvent -= snapshot;
                PluginEvents.Host_StartVideoEvent -= start;
                PluginEvents.Host_StopVideoEvent -= stop;
                PluginEvents.Host_OverlayFromPluginEvent -= overlayRequest;
                form.Dispose();
                hostWindow.Dispose();
            }
        }

        /// <summary>
        /// Minimal host identity, passed to Initialize and to the update and overlay events.
        /// </summary>
        private class Host : IPluginHost_v1
        {
            public string HostName() => "Test camera";

            public PluginHostType HostType() => PluginHostType.LiveWindow;
        }

        /// <summary>
        /// Keeps only the message text of each report and drops details and type hints, so
        /// assertions can match on text alone.
        /// </summary>
        private class RecordingReporter : IMessageReporter
        {
            public readonly List<string> Messages = new List<string>();

            public void ReportMessage(string message) => Messages.Add(message);

            public void ReportMessage(string message, string details) => Messages.Add(message);

            public void ReportMessage(string message, string details, MessageTypeHint hint) => Messages.Add(message);
        }
    }
}
