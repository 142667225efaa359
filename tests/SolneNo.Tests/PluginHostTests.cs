/*
 * Drives the example plugin inside two live windows, one from TeldeviaLiveWindowTests and one from
 * IdsLiveWindowTests, and checks what each plugin request does to the host. Each scenario opens
 * the plugin's FrameInfoForm from the tsbPlugins menu, presses its buttons and reads its frame
 * label through Press and FrameShown. Where frames are involved, the tests wait on that label
 * rather than on fixed delays. Video, overlay, stop and snapshot run in that order, so the tests
 * can check that stopping clears the overlay bitmap before a snapshot restarts numbering. A third
 * test sends PluginEvents requests straight to the window, with no plugin form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.SolneNo;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using uc480.Defines;
using Xunit;
using static SolneNo.Tests.TeldeviaLiveWindowTests;

namespace SolneNo.Tests
{
    public class PluginHostTests
    {
        /// <summary>
        /// Finds the one Button anywhere in the form's control tree with exactly this text and
        /// clicks it. Single throws if the text matches no button or several, so a renamed or
        /// duplicated button fails the test here.
        /// </summary>
        private static void Press(Form form, string text) => StartTests.AllControls(form).OfType<Button>().Single(b => b.Text == text).PerformClick();

        /// <summary>
        /// Reads the number after the "Frame: " prefix of the first Label in the tree, so "Frame:
        /// 42" gives 42. Text that does not parse gives -1, which keeps the Wait conditions below
        /// false.
        /// </summary>
        private static int FrameShown(Form form) => int.TryParse(StartTests.AllControls(form).OfType<Label>().First().Text.Substring("Frame: ".Length), out int frame) ? frame : -1;

        [Fact]
        public void ExamplePluginFromTheMenuFollowsFramesAndRunsSnapshotVideoAndOverlayUntilTheWindowCloses()
        {
            var reporter = new Reporter();
            TELDEVIALiveWindow window = Open("mono", reporter);
            // Message count taken before any plugin action, so the end of the test can show that
            // the plugin run added no reports besides the window's closing messages.
            int messages = reporter.Messages.Count;
            Form form = null;
            try
            {
                var menu = Get<ToolStripDropDownButton>(window, "tsbPlugins");
                Assert.True(menu.Visible);
                // The menu's own click path (PerformClick raises no ItemClicked under Mono).
                ToolStripItem item = menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Frame info");
                Call(menu.DropDown, "OnItemClicked", new ToolStripItemClickedEventArgs(item));
                Wait(300);
                // The plugin window is found among the forms owned by the live window, so it must
                // have been given the live window as its owner.
                form = window.OwnedForms.Single(f => f.Name == "FrameInfoForm");
                Assert.True(form.Visible);

                Press(form, "Start video");
                // Waits for a first numbered frame and then for three more, which shows that the
                // label keeps following frames and does not stop at the first one.
                Wait(5000, () => FrameShown(form) > 0);
                int first = FrameShown(form);
                Wait(5000, () => FrameShown(form) > first + 2);
                // The plugin's start request is carried out by the host's own live capture button,
                // which is why that button's Checked state is asserted.
                Assert.True(Get<ToolStripButton>(window, "tsbLiveCapture").Checked);
                Assert.InRange(FrameShown(form), first + 3, int.MaxValue);

                Press(form, "Overlay");
                Wait(300);
                var picture = Get<PictureBox>(window, "pbDisplay");
                using (var shot = new Bitmap(picture.Width, picture.Height))
                {
                    picture.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    // Passes if any pixel in row 2 of the rendered picture box is exactly lime,
                    // the color the example plugin's overlay draws.
                    Assert.Contains(Enumerable.Range(0, shot.Width), x => shot.GetPixel(x, 2).ToArgb() == Color.Lime.ToArgb());
                }

                Press(form, "Stop video");
                Wait(500);
                Assert.False(Shared(window).TLCamera.IsArmed);
                // Stopping video also drops the overlay bitmap the plugin sent.
                Assert.Null(Get<Bitmap>(window, "pluginGeneratedBitmap"));

                Press(form, "Snapshot");
                // The snapshot is a new acquisition: both the host's last frame number and the
                // plugin label must come back to 1 instead of continuing from the video's count.
                Wait(3000, () => Shared(window).LastFrameNumber == 1 && FrameShown(form) == 1);
                Assert.Equal(1, FrameShown(form));
            }
            finally
            {
                window.Close();
                Wait(100);
            }
            // The plugin form is owned by the live window, so closing the window disposes it too.
            Assert.True(form.IsDisposed);
            // The closed window no longer answers requests made to it.
            PluginEvents.Plugin_EnableHost(window, true);
            Wait(100);
            Assert.Equal(messages, reporter.Messages.Count(m => !m.StartsWith("TELDEVIALiveWindow closing")));
        }

        [Fact]
        public void ExamplePluginOnTheUc480WindowFollowsLiveFramesAndRunsSnapshotVideoAndOverlayUntilTheWindowCloses()
        {
            using (var ids = new IdsLiveWindowTests.Ids(SensorColorMode.Bayer))
            {
                var menu = ids.Field<ToolStripDropDownButton>("tsbPlugins");
                // On this window the menu item's own PerformClick opens the plugin, with no call
                // into the drop-down's protected click handler.
                menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Frame info").PerformClick();
                Wait(300);
                Form form = ids.Window.OwnedForms.Single(f => f.Name == "FrameInfoForm");
                Assert.True(form.Visible);

                Press(form, "Start video");
                Wait(5000, () => FrameShown(form) > 0);
                int first = FrameShown(form);
                Wait(5000, () => FrameShown(form) > first + 2);
                Assert.True(ids.IsAcquiring);
                Assert.InRange(FrameShown(form), first + 3, int.MaxValue);

                Press(form, "Overlay");
                Wait(300);
                var picture = ids.Field<PictureBox>("pbDisplay");
                using (var shot = new Bitmap(picture.Width, picture.Height))
                {
                    picture.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    // Checks the middle row, Height / 2, for at least one lime overlay pixel.
                    Assert.Contains(Enumerable.Range(0, shot.Width), x => shot.GetPixel(x, shot.Height / 2).ToArgb() == Color.Lime.ToArgb());
                }

                Press(form, "Stop video");
                Wait(500);
                Assert.False(ids.IsAcquiring);
                Press(form, "Snapshot");
                // The snapshot must deliver one frame, shown as 1 in the plugin label, and must
                // leave acquisition off afterwards.
                ids.WaitForFrames(1);
                Wait(1000, () => FrameShown(form) == 1);
                Assert.Equal(1, FrameShown(form));
                Assert.False(ids.IsAcquiring);

                ids.Window.Close();
                Wait(100);
                Assert.True(form.IsDisposed);
                // The window's reporter must have recorded no errors during the whole plugin run.
                Assert.Empty(ids.Reporter.Errors);
            }
        }

        [Fact]
        public void StopRequestsEndLiveCaptureAndRecordingWithoutStartingThemAgain()
        {
            // A unique empty folder, so the single file asserted at the end can only be the
            // recording started here.
            string folder = Path.Combine(Path.GetTempPath(), "SolneNoPluginHost" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Run("mono", window =>
            {
                Click(window, "tsbLiveCapture");
                Wait(3000, () => Shared(window).LastFrameNumber >= 2);
                // This stop-recording request is sent while only live capture runs, and it still
                // has to end live capture and disarm the camera.
                PluginEvents.Plugin_StopRecording(window);
                Wait(500);
                Assert.False(Get<ToolStripButton>(window, "tsbLiveCapture").Checked);
                Assert.False(Shared(window).TLCamera.IsArmed);

                PluginEvents.Plugin_StartRecording(window, Path.Combine(folder, "plugin.tif"));
                // A recording started by the plugin request shows in the host's create movie
                // button. Three more frames are then awaited so the recording has content before
                // it stops.
                Wait(3000, () => Get<ToolStripButton>(window, "tsbCreateMovie").Checked);
                uint first = Shared(window).LastFrameNumber;
                Wait(5000, () => Shared(window).LastFrameNumber >= first + 3);
                // Stop video ends the recording as well: after the 500 ms wait the camera must not
                // be re-armed and the folder must hold exactly one file.
                PluginEvents.Plugin_StopVideo(window);
                Wait(500);
                Assert.False(Get<ToolStripButton>(window, "tsbCreateMovie").Checked);
                Assert.False(Shared(window).TLCamera.IsArmed);
                Assert.Single(Directory.GetFiles(folder));
            });
        }
    }
}
