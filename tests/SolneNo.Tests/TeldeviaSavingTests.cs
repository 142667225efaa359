/*
 * Checks what the TELDEVIA live window writes to disk: snapshots in every snapshot format,
 * recordings and timed series as TIFF or AVI, a warning when the target folder has been deleted,
 * and save settings kept across a restart. Each test gets its own temporary folder from NewFolder,
 * which also points the per-user settings location there. QuickSave then fills in and confirms the
 * save setup dialog with a prefix unique to the case. Written files are found by that prefix and
 * read back, with LibTiff or a raw read of the AVI header, to count pages or frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BitMiracle.LibTiff.Classic;
using Thorlabs.TELDEVIA.SolneNo;
using Xunit;
using static SolneNo.Tests.TeldeviaLiveWindowTests;

namespace SolneNo.Tests
{
    public class TeldeviaSavingTests
    {
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SolneNoSaves" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The save setup keeps its settings file in the user's data folder: one of its own a test.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return folder;
        }

        // Sets quick save with folder and prefix in the save setup dialog, with the given formats, and presses OK.
        private static SaveConfigurationDialog QuickSave(TELDEVIALiveWindow window, string folder, string prefix, int snapshotFormat, int recordingFormat)
        {
            Click(window, "tsbQuickSaveSetup");
            Wait(100);
            // The dialog is a field of the window and is reused each time the setup opens, which
            // lets the returned object be reopened and read later.
            SaveConfigurationDialog dialog = Get<SaveConfigurationDialog>(window, "m_saveConfigurationWindow");
            Get<CheckBox>(dialog, "checkBoxQuickSave").Checked = true;
            Get<TextBox>(dialog, "tbFolderPath").Text = folder;
            Get<TextBox>(dialog, "tbImagePrefix").Text = prefix;
            Get<ComboBox>(dialog, "cbSaveFormat").SelectedIndex = snapshotFormat;
            Get<ComboBox>(dialog, "cbRecordingFormat").SelectedIndex = recordingFormat;
            Get<Button>(dialog, "btnFinalizeSaveConfiguration").PerformClick();
            Wait(100);
            return dialog;
        }

        private static int TiffPages(string path)
        {
            using (Tiff tiff = Tiff.Open(path, "r"))
            {
                // Each TIFF directory holds one image, so the directory count is the page or frame
                // count.
                return tiff.NumberOfDirectories();
            }
        }

        private static Compression TiffCompression(string path)
        {
            using (Tiff tiff = Tiff.Open(path, "r"))
            {
                // Reads the compression tag of the first directory only.
                return (Compression)tiff.GetField(TiffTag.COMPRESSION)[0].ToInt();
            }
        }

        // The total frame count of the AVI main header.
        private static int AviFrames(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            // ASCII decoding maps each byte to one character, so the index of "avih" in the first
            // 512 bytes is also its byte offset.
            int header = Encoding.ASCII.GetString(data, 0, 512).IndexOf("avih");
            // Skips the 4-byte chunk id, the 4-byte chunk size and four 32-bit header fields to
            // reach the total frame count: 8 + 16 = 24.
            return BitConverter.ToInt32(data, header + 24);
        }

        [Fact]
        public void SaveImageWritesEveryFormatOfTheSnapshotFilter()
        {
            string folder = NewFolder();
            Run("mono", window =>
            {
                Click(window, "tsbSnapshot");
                // Saving needs a captured image first.
                Wait(3000, () => Shared(window).ImageInfo_orNull != null);
                // Expected extension and, for TIFF, bits per sample for snapshot format indexes 0
                // to 5, while the recording format stays at 3.
                var expected = new[] { ".tif 16", ".tif 8", ".tif 8", ".png", ".jpg", ".bmp" };
                for (int format = 0; format < expected.Length; format++)
                {
                    QuickSave(window, folder, "snap" + format, format, 3);
                    // The preview path still shows the {Timestamp} placeholder, while the written
                    // file name replaces it, hence the prefix_* search below.
                    Assert.StartsWith(Path.Combine(folder, "snap" + format + "_{Timestamp}"), Get<string>(window, "m_imageSavePathPreview"));
                    Click(window, "tsbSaveImage");
                    // A new prefix for each format lets Single find only the file written in this
                    // pass.
                    string file = Directory.GetFiles(folder, "snap" + format + "_*").Single();
                    Assert.Equal(expected[format].Split(' ')[0], Path.GetExtension(file));
                    if (file.EndsWith(".tif"))
                    {
                        using (Tiff tiff = Tiff.Open(file, "r"))
                        {
                            Assert.Equal(int.Parse(expected[format].Split(' ')[1]), tiff.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt());
                        }
                    }
                }
                Assert.Equal("SAVE SUCCEEDED!", Get<ToolStripItem>(window, "tsslConnectionNotification").Text);

                // The 16-bit TIFF written with format 0 loads back as a single frame.
                var viewer = new TELDEVIATiffLoader(Directory.GetFiles(folder, "snap0_*").Single(), new Reporter());
                Assert.Equal(1, Get<int>(viewer, "frameNumber"));
                viewer.Dispose();
            });
        }

        [Fact]
        public void RecordingWritesTiffAndAviWithTheFramesCounted()
        {
            string folder = NewFolder();
            var reporter = new Reporter();
            Run("mono", window =>
            {
                // Recording format 3 writes TIFF and format 0 writes AVI, as the extension
                // assertion below requires.
                foreach (int format in new[] { 3, 0 })
                {
                    QuickSave(window, folder, "rec" + format, 0, format);
                    Click(window, "tsbCreateMovie");
                    uint first = Shared(window).LastFrameNumber;
                    // Records until at least four new frames have arrived; the second click then
                    // stops the recording.
                    Wait(5000, () => Shared(window).LastFrameNumber >= first + 4);
                    Click(window, "tsbCreateMovie");
                    Wait(300);
                    Assert.False(Shared(window).TLCamera.IsArmed);
                    string file = Directory.GetFiles(folder, "rec" + format + "_*").Single();
                    int frames = format == 0 ? AviFrames(file) : TiffPages(file);
                    // The count must cover at least the four awaited frames and can never exceed
                    // the number of frames the camera has delivered in total.
                    Assert.InRange(frames, 4, (int)Shared(window).LastFrameNumber);
                    Assert.Equal(format == 0 ? ".avi" : ".tif", Path.GetExtension(file));
                }
            }, reporter);
            Assert.Empty(reporter.Messages.Where(m => m.Contains("error")));
        }

        [Fact]
        public void TimedSeriesWritesTheRequestedFramesToTiffAndAvi()
        {
            string folder = NewFolder();
            Run("mono", window =>
            {
                // Quick save is off at first: the first series, TIFF 16 bit LZW, is named in the save dialog.
                Kit.AnswerSaveDialog(Path.Combine(folder, "dialog.tif"), 3);
                // Per the checks below, format 2 gives LZW-compressed TIFF, 3 uncompressed TIFF
                // and 0 AVI. Quick save is set only from the second case on, so the first file
                // name comes from the answered save dialog.
                foreach (var (name, format) in new[] { ("dialog", 2), ("series2", 2), ("series3", 3), ("series0", 0) })
                {
                    if (name != "dialog")
                    {
                        QuickSave(window, folder, name, 0, format);
                    }
                    Click(window, "tsbTimedSeries");
                    Wait(200);
                    TELDEVIATimedSeries series = Get<TELDEVIATimedSeries>(window, "m_timedSeriesDialog");
                    // Asks for three images with a delay of 1. The series counts as finished once
                    // the Start button is enabled again.
                    Get<NumericUpDown>(series, "nudNumImages").Value = 3;
                    Get<NumericUpDown>(series, "nudTimeDelay").Value = 1;
                    Get<Button>(series, "btnStart").PerformClick();
                    Wait(6000, () => Get<Button>(series, "btnStart").Enabled);
                    string file = Directory.GetFiles(folder, name + "*").Single();
                    Assert.Equal(3, format == 0 ? AviFrames(file) : TiffPages(file));
                    if (format != 0)
                    {
                        Assert.Equal(format == 2 ? Compression.LZW : Compression.NONE, TiffCompression(file));
                    }
                    Click(window, "tsbTimedSeries");
                    Wait(100);
                }
            });
        }

        [Fact]
        public void QuickSaveIntoARemovedFolderTellsTheUser()
        {
            // A subfolder that quick save is pointed at and that is then deleted before the save.
            string folder = Directory.CreateDirectory(Path.Combine(NewFolder(), "gone")).FullName;
            string shown = null;
            Run("mono", window =>
            {
                QuickSave(window, folder, "gone", 0, 3);
                Directory.Delete(folder);
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).ImageInfo_orNull != null);
                // Registered before the click, because the message box opens while the save is
                // being handled. The handler records the caption and text and closes the box so
                // the test can go on.
                Kit.WhenFormOpens(f => f.GetType().Name == "MessageBoxForm", box =>
                {
                    shown = box.Text + ": " + Get<string>(box, "msgbox_text");
                    box.Close();
                });
                Click(window, "tsbSaveImage");
            }, new MessageReporter());
            // Checked after Run returns, using the text captured when the box opened.
            Assert.StartsWith("Warning: Disk full or write-access denied.", shown);
        }

        [Fact]
        public void SaveSetupCancelRestoresTheFormatsAndOkSurvivesARestart()
        {
            string folder = NewFolder();
            Run("mono", window =>
            {
                // Confirmed state: snapshot format 1, recording format 3.
                SaveConfigurationDialog dialog = QuickSave(window, folder, "kept", 1, 3);
                Click(window, "tsbQuickSaveSetup");
                Get<ComboBox>(dialog, "cbSaveFormat").SelectedIndex = 2;
                Get<ComboBox>(dialog, "cbRecordingFormat").SelectedIndex = 1;
                // Cancel must discard the 2 and 1 just chosen and put back the values confirmed
                // with OK.
                Get<Button>(dialog, "btnCancel").PerformClick();

                Assert.Equal(1, Get<ComboBox>(dialog, "cbSaveFormat").SelectedIndex);
                Assert.Equal(3, Get<ComboBox>(dialog, "cbRecordingFormat").SelectedIndex);
                // The recording bit depth and the annotation flag must still read 16 and true
                // after the cancel.
                Assert.Equal(16, dialog.RequestedBitDepth_forRecordingAndTimedSeries);
                Assert.True(dialog.SAVEANNOTATIONS);

                window.Close();
                // A new dialog built from the same filters must read quick save, folder, prefix
                // and extension back from the settings file written on OK.
                var restarted = new SaveConfigurationDialog(Get<string>(window, "m_snapshotSaveFilter"), Get<string>(window, "m_recordingSaveFilter"), new Reporter());
                Assert.True(restarted.QUICKSAVEISENABLED);
                Assert.Equal(folder, restarted.FOLDERPATH);
                Assert.Equal("kept", restarted.FILENAME);
                Assert.Equal(dialog.SNAPSHOTFILEEXTENSION, restarted.SNAPSHOTFILEEXTENSION);
                restarted.Dispose();
            });
        }
    }
}
