/*
 * Checks that changes made in the camera settings dialog reach the camera or the live window. Each
 * test opens a window through Run, opens the dialog from the toolbar, sets its controls and then
 * reads camera properties or the window's private fields. The helpers come from
 * TeldeviaLiveWindowTests through a using static import, and each value change is followed by a
 * pumped Wait before anything is read. The data-rate tests hand Kit.WhenFormOpens a predicate and
 * an action for the DataRateTestTool, then press the dialog button that opens it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.SolneNo;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;
using Xunit;
using static SolneNo.Tests.TeldeviaLiveWindowTests;

namespace SolneNo.Tests
{
    public class TeldeviaSettingsTests
    {
        /// <summary>
        /// Opens the dialog with the toolbar button, pumps for 400 ms, then reads the dialog from
        /// the window's field.
        /// </summary>
        private static TELDEVIACameraSettingsDialog OpenSettings(TELDEVIALiveWindow window)
        {
            Click(window, "tsbSettings");
            Wait(400);
            return Get<TELDEVIACameraSettingsDialog>(window, "teldeviaCameraSettingsDialog1");
        }

        [Fact]
        public void ExposureGainBlackLevelAndFramesPerTriggerReachTheCamera()
        {
            Run("mono", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                ITLCamera camera = Shared(window).TLCamera;
                // The exposure box is in milliseconds and the camera works in microseconds, so 25
                // ms reads back as 25000.
                Get<NumericUpDown>(settings, "nudExposure_ms").Value = 25;
                Get<NumericUpDown>(settings, "nudBlackLevel").Value = 7;
                // Uses whichever gain box the dialog holds: when the first field is null, the ??
                // falls back to the discrete-decibel box.
                NumericUpDown gain = Get<NumericUpDown>(settings, "nudGainIndexOnCCDOrDecibelsOnCSExceptCS135OrNull") ?? Get<NumericUpDown>(settings, "nudGainDiscreteDecibelsOrNull");
                gain.Value = 6;
                Get<NumericUpDown>(settings, "nudFramesPerTriggerEx").Value = 2;
                // Stops pumping once all three settings show on the camera, or after two seconds.
                Wait(2000, () => camera.ExposureTime_us == 25000 && camera.BlackLevel == 7 && camera.Gain != 0);

                Assert.Equal(25000u, camera.ExposureTime_us);
                Assert.Equal(7u, camera.BlackLevel);
                // The gain is compared in decibels to zero decimal places, so any reading that
                // rounds to 6 passes.
                Assert.Equal(6.0, camera.ConvertGainToDecibels(camera.Gain), 0);

                Click(window, "tsbLiveCapture");
                Wait(3000, () => Shared(window).LastFrameNumber >= 2);
                Wait(500);
                // After frame 2, the extra 500 ms brings no third frame, which shows that two
                // frames per trigger took effect.
                Assert.Equal(2u, Shared(window).LastFrameNumber);
                Click(window, "tsbLiveCapture");
            });
        }

        [Fact]
        public void RoiAndBinningChangeTheFrameSize()
        {
            Run("mono", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                // An ROI of 200 by 100 with 2 by 2 binning must give a frame of 100 by 50.
                Get<NumericUpDown>(settings, "nudROI_Width").Value = 200;
                Get<NumericUpDown>(settings, "nudROI_Height").Value = 100;
                Get<NumericUpDown>(settings, "nudBinX").Value = 2;
                Get<NumericUpDown>(settings, "nudBinY").Value = 2;
                Wait(300);
                Click(window, "tsbSnapshot");
                Wait(3000, () => Shared(window).ImageInfo_orNull != null);

                Assert.Equal(100, Shared(window).ImageInfo_orNull.RawImageData.Width);
                Assert.Equal(50, Shared(window).ImageInfo_orNull.RawImageData.Height);

                // Waits up to three seconds for the full-frame button to be enabled before its
                // handler is called.
                Wait(3000, () => Get<Button>(settings, "btnROI_FullFrame").Enabled);
                // The button sits on the ROI tab; the handler is what a click on it runs.
                Call(settings, "btnROI_FullFrame_Click", settings, EventArgs.Empty);
                Wait(300);
                // Full frame sets both ROI boxes to their maximums.
                Assert.Equal(Get<NumericUpDown>(settings, "nudROI_Width").Maximum, Get<NumericUpDown>(settings, "nudROI_Width").Value);
                Assert.Equal(Get<NumericUpDown>(settings, "nudROI_Height").Maximum, Get<NumericUpDown>(settings, "nudROI_Height").Value);
            });
        }

        [Fact]
        public void HardwareTriggerModeAndPolarityReachTheCamera()
        {
            Run("mono", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                // Selects standard hardware triggering with on-low polarity; frames must still
                // count up during live capture in this mode.
                Get<RadioButton>(settings, "rbHardwareTriggerStandard").Checked = true;
                Get<RadioButton>(settings, "rbHardwareTriggerPolarityOnLow").Checked = true;
                Wait(300);
                Click(window, "tsbLiveCapture");
                Wait(3000, () => Shared(window).LastFrameNumber >= 2);

                Assert.Equal(OperationMode.HardwareTriggered, Shared(window).TLCamera.OperationMode);
                Assert.Equal(TriggerPolarity.OnLow, Shared(window).TLCamera.TriggerPolarity);
                Assert.True(Shared(window).LastFrameNumber >= 2);
                Click(window, "tsbLiveCapture");
            });
        }

        [Fact]
        public void DataRateTestToolClosedByItsCloseBoxLeavesTheWindowsUsableAndOpensAgain()
        {
            Run("ccd", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                ITLCamera camera = Shared(window).TLCamera;
                // 10.5 ms is 10500 µs, and the wait ends once the camera shows that value.
                Get<NumericUpDown>(settings, "nudExposure_ms").Value = 10.5m;
                Wait(2000, () => camera.ExposureTime_us == 10500);
                // Exposure, taps and data rate are captured together so the loop can show that
                // running the test tool changes none of them.
                var before = (10500u, camera.Taps, camera.DataRate);
                int opened = 0;
                // The tool is opened twice to show that it opens again after being closed.
                for (int time = 1; time <= 2; time++)
                {
                    // Close sends the tool the message of its close box, here while a test runs.
                    Kit.WhenFormOpens(f => f is DataRateTestTool, tool => { opened++; Get<Button>(tool, "btnCommunicationTestToggle").PerformClick(); Kit.Pump(1000); tool.Close(); });
                    Get<Button>(settings, "btnDataRateTest").PerformClick();
                    // By the time the press returns, the handler has run, which the count shows.
                    Assert.Equal(time, opened);
                    // Both the dialog and the live window must be enabled again after the tool
                    // closes.
                    Assert.True(settings.Enabled && window.Enabled);
                    Assert.Equal(before, (camera.ExposureTime_us, camera.Taps, camera.DataRate));
                }
            });
        }

        [Fact]
        public void DataRateTestSuggestsTheFasterSettingAboveHalfwayBetweenTheThresholds()
        {
            Run("ccd", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                // The tool is closed as soon as it opens; only its thresholds and its suggestion
                // method are used afterwards.
                Kit.WhenFormOpens(f => f is DataRateTestTool, tool => tool.Close());
                Get<Button>(settings, "btnDataRateTest").PerformClick();
                DataRateTestTool tool = Get<DataRateTestTool>(settings, "dataRateTestTool");
                // The suggestion enum is a private nested type, so its members are obtained by
                // name and passed as boxed values.
                Type suggestion = typeof(DataRateTestTool).GetNestedType("SuggestionEnum", BindingFlags.NonPublic);
                ulong lower = Get<ulong>(tool, "m_TAP1_20MHz_Threshold_BYTES"), upper = Get<ulong>(tool, "m_TAP1_40MHz_Threshold_BYTES");
                foreach (var average in new[] { Tuple.Create(0.4, "TAP1_20MHz"), Tuple.Create(0.6, "TAP1_40MHz") })
                {
                    // The average lies 40 % or 60 % of the way from the lower threshold to the
                    // upper. With thresholds 100 and 200 that gives 140, expecting TAP1_20MHz, or
                    // 160, expecting TAP1_40MHz. The upper threshold is passed before the lower,
                    // and the 40 MHz member before the 20 MHz one.
                    Call(tool, "SetSuggestionInformation", lower + average.Item1 * (upper - lower), upper, lower, Enum.Parse(suggestion, "TAP1_40MHz"), Enum.Parse(suggestion, "TAP1_20MHz"));
                    Assert.Equal(average.Item2, Get<object>(tool, "m_suggestedSettings").ToString());
                }
            });
        }

        [Fact]
        public void AutoexposureIsAllowedInQuadView()
        {
            Run("polarized", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                // Index 4 is QuadView.
                Get<ComboBox>(settings, "comboBoxPolarizationImageType").SelectedIndex = 4;
                CheckBox autoExposure = Get<CheckBox>(settings, "cbAutoExposure");
                autoExposure.Checked = true;
                Wait(300);
                Assert.True(autoExposure.Enabled && autoExposure.Checked);
                // The conflict picture stays hidden, so autoexposure raises no conflict in
                // QuadView.
                Assert.False(Get<PictureBox>(settings, "pbAutoexposureConflictImage").Visible);
            });
        }

        [Fact]
        public void ColourImageTypeAndManualGainsReachTheColourPipeline()
        {
            Run("bayer", window =>
            {
                TELDEVIACameraSettingsDialog settings = OpenSettings(window);
                ComboBox imageType = Get<ComboBox>(settings, "cbColorImageType");
                // The colour tab is selected so the combo's width is read while it is shown.
                Get<TabControl>(settings, "tabControlSettings").SelectedTab = Get<TabPage>(settings, "tabPageColor");
                Wait(200);
                // The combo must be wider than the text Linear sRGB drawn in its own font; its
                // bounds serve as the failure message.
                Assert.True(imageType.Width > TextRenderer.MeasureText("Linear sRGB", imageType.Font).Width, imageType.Bounds.ToString());
                // Index 1 selects linear RGB, index 2 forces unprocessed display, and index 0
                // returns to sRGB.
                imageType.SelectedIndex = 1;
                Wait(300);
                Assert.Equal(ColorSpace.LinearRGB, Get<ColorSpace>(window, "color_transform"));
                imageType.SelectedIndex = 2;
                Wait(300);
                Assert.True(Get<bool>(window, "isForcedUnprocessed"));
                imageType.SelectedIndex = 0;
                Wait(300);
                Assert.Equal(ColorSpace.sRGB, Get<ColorSpace>(window, "color_transform"));

                Get<NumericUpDown>(settings, "nudRedGain").Value = 2;
                Wait(200);
                // The track bar holds the gain times 100, so a gain of 2 reads 200.
                Assert.Equal(200, Get<TrackBar>(settings, "trackBarRedGain").Value);
            });
        }
    }
}
