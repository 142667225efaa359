/*
 * Runs a timed bandwidth test on the connected camera and suggests a tap count and readout speed
 * based on the measured transfer rate. Showing or hiding the window caches the camera's exposure,
 * taps and data rate, along with six byte thresholds, one per setting pair. Starting a test pushes
 * test settings to the camera, starts video and starts a 125 ms timer; each tick records a sample
 * and re-runs the analysis until 10000 ms of samples have accumulated. Ending a test, whether by
 * button, timer, hiding or closing, stops the timer and writes the cached settings back to the
 * camera. Accepting the suggestion overwrites the cache and raises an event so the host can
 * refresh.
 */
namespace Thorlabs.TELDEVIA.SolneNo
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Core;
    using CoreInterfaces;
    using ThorCamInterfaces;
    using TLCamera;
    using TLCameraInterfaces;

    public partial class DataRateTestTool : Form
    {
        #region Structs
        /// <summary>
        /// One timer reading: the camera's bandwidth in bytes per second, paired with the
        /// cumulative test time in milliseconds at which it was taken.
        /// </summary>
        private struct BandwidthDataSample
        {
            #region Constructors

            public BandwidthDataSample(Double bandwidth, UInt32 moment)
            {
                this.m_bandwidth = bandwidth;
                this.m_moment = moment;
            }

            #endregion

            #region Fields

            /// <summary>
            /// Value returned by GetBandwidth_bytesPerSecond on the tick that created this sample.
            /// </summary>
            public readonly Double m_bandwidth;
            /// <summary>
            /// Running total of m_testTimeConsumed after the tick's increment, so the first sample
            /// is taken at 125 and the next at 250.
            /// </summary>
            public readonly UInt32 m_moment;

            #endregion
        }
        #endregion

        #region Enums
        /// <summary>
        /// Six tap-count and readout-speed pairs that the analysis can suggest, plus a state
        /// meaning a test is in progress; the paint handler shows that state as "Test Running".
        /// </summary>
        private enum SuggestionEnum
        {
            TAP1_20MHz,
            TAP1_40MHz,

            TAP2_20MHz,
            TAP2_40MHz,

            TAP4_20MHz,
            TAP4_40MHz,

            NO_SUGGESTION_AVAILABLE
        }

        #endregion

        #region fields
        /// <summary>
        /// Cleared at each test start and appended once per tick, so it only holds samples from the
        /// current run.
        /// </summary>
        private readonly List<BandwidthDataSample> m_bandwidthSampleData = new List<BandwidthDataSample>();
        /// <summary>
        /// Highest tap index reported by the camera; it is cast to Taps when a test starts, so
        /// ReadCameraParameters must run before a test.
        /// </summary>
        private UInt32 m_maxTapIndex;
        /// <summary>
        /// Byte-rate thresholds per setting pair. They stay at UInt64.MaxValue until read or when a
        /// read fails, and no average can exceed that, so no branch that compares against them is
        /// taken.
        /// </summary>
        private UInt64 m_TAP1_20MHz_Threshold_BYTES = UInt64.MaxValue;
        private UInt64 m_TAP1_40MHz_Threshold_BYTES = UInt64.MaxValue;
        private UInt64 m_TAP2_20MHz_Threshold_BYTES = UInt64.MaxValue;
        private UInt64 m_TAP2_40MHz_Threshold_BYTES = UInt64.MaxValue;
        private UInt64 m_TAP4_20MHz_Threshold_BYTES = UInt64.MaxValue;
        private UInt64 m_TAP4_40MHz_Threshold_BYTES = UInt64.MaxValue;
        /// <summary>
        /// Result shown by the paint handler and applied by the Use Result button.
        /// </summary>
        private SuggestionEnum m_suggestedSettings;
        /// <summary>
        /// Test length in milliseconds; InitializeSupport sets it to 10000.
        /// </summary>
        private UInt32 m_testTimeAllowed;
        /// <summary>
        /// Milliseconds elapsed in the current test, advanced by the timer interval on each tick.
        /// </summary>
        private UInt32 m_testTimeConsumed;
        /// <summary>
        /// True while a test runs; ChangeTestMode flips it after the toggle button has acted on its
        /// old value.
        /// </summary>
        private Boolean m_testToggle;
        #endregion

        #region delegates
        public delegate void RequestCameraParameterRefreshHandler(Object sender);
        #endregion

        #region Events
        /// <summary>
        /// Raised after the user accepts a suggestion and the cache has been updated; the
        /// null-conditional invoke makes it harmless when nothing is subscribed.
        /// </summary>
        public event RequestCameraParameterRefreshHandler RequestCameraParameterRefresh;
        #endregion

        #region constructors
        /// <summary>
        /// Arguments are checked before any control is built. InitializeSupport then stores the
        /// camera and live window that every handler reads.
        /// </summary>
        public DataRateTestTool(TELDEVIALiveWindow liveWindow, ITLCamera camera, IMessageReporter messageReporter)
        {
            Verify.IsNotNull(liveWindow, "liveWindow");
            Verify.IsNotNull(camera, "camera");
            Verify.IsNotNull(messageReporter, "messageReporter");

            this.MessageReporter = messageReporter;
            this.InitializeComponent();
            this.InitializeSupport(liveWindow, camera);
        }
        #endregion

        #region properties
        /// <summary>
        /// Pre-test exposure in milliseconds; RestorePreTestCameraParameters converts it back to
        /// microseconds.
        /// </summary>
        public Double CACHEDEXPOSUREMILLISECS { get; private set; }
        /// <summary>
        /// DataRate value stored as a number; the Use Result button writes 0 or 1 here.
        /// </summary>
        public UInt32 CACHEDREADSPEEDINDEX { get; private set; }
        public Taps CACHEDTAPS { get; private set; }

        public ITLCamera Camera { get; private set; }
        public TELDEVIALiveWindow LIVEWINDOWPARENT { get; private set; }
        public IMessageReporter MessageReporter { get; }

        #endregion

        #region methods
        /// <summary>
        /// Writes the cached exposure, taps and data rate back to the camera. The values come
        /// either from ReadCameraParameters or from an accepted suggestion, which therefore reaches
        /// the camera only when this method next runs.
        /// </summary>
        public void RestorePreTestCameraParameters()
        {
            try
            {
                // With the camera gone there is nothing to restore, so sampling is halted and the
                // window hidden.
                if (!this.LIVEWINDOWPARENT.IsCameraConnected)
                {
                    this.timerBandwidthSample.Tick -= this.timerBandwidthSample_Tick;
                    this.timerBandwidthSample.Stop();

                    this.Hide();

                    return;
                }

                // The cache holds fractional milliseconds, so 1500 µs is cached as 1.5 ms and
                // restored as 1500 µs.
                this.Camera.ExposureTime_us = (UInt32) Math.Round(this.CACHEDEXPOSUREMILLISECS * 1000);
                this.Camera.Taps = this.CACHEDTAPS;
                this.Camera.DataRate = (DataRate) this.CACHEDREADSPEEDINDEX;
                
                ((TLCamera1) this.Camera).FreeAllPendingImages();
            }
            catch (Exception e)
            {
                // Hiding alone: PreventTesting would restore again and fail the same way.
                this.Hide();
                this.MessageReporter.ReportMessage("Error restoring camera parameters.", e.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Averages the samples with a nonzero time and walks the thresholds from highest setting
        /// to lowest; the first threshold the average exceeds selects a pair of neighbouring
        /// settings. Example: thresholds TAP1_40 200 and TAP2_20 300 with an average of 250 pass
        /// only the TAP1_40 test, and the midpoint 250 is not exceeded, so TAP1_40MHz is chosen.
        /// </summary>
        private void AnalyzeSampleData()
        {
            try
            {
                Double selectiveByteAverage = 0;
                Double selectiveByteCount = 0;
                UInt32 selectiveSampleCount = 0;

                // Accumulates into the enclosing locals, so each call recomputes the average over
                // the whole list.
                void generateAverage()
                {
                    foreach (BandwidthDataSample s in this.m_bandwidthSampleData)
                    {
                        if (s.m_moment > 0)
                        {
                            selectiveByteCount += s.m_bandwidth;
                            selectiveSampleCount++;
                        }
                    }

                    selectiveByteAverage = selectiveByteCount / selectiveSampleCount;
                }

                generateAverage();

                // The branch order matters: each test only runs after every higher threshold has
                // failed.
                if (selectiveByteAverage > this.m_TAP4_20MHz_Threshold_BYTES)
                {
                    this.SetSuggestionInformation(
                        selectiveByteAverage,
                        this.m_TAP4_40MHz_Threshold_BYTES,
                        this.m_TAP4_20MHz_Threshold_BYTES,
                        SuggestionEnum.TAP4_40MHz,
                        SuggestionEnum.TAP4_20MHz);
                }
                else if (selectiveByteAverage > this.m_TAP2_40MHz_Threshold_BYTES)
                {
                    this.SetSuggestionInformation(
                        selectiveByteAverage,
                        this.m_TAP4_20MHz_Threshold_BYTES,
                        this.m_TAP2_40MHz_Threshold_BYTES,
                        SuggestionEnum.TAP4_20MHz,
                        SuggestionEnum.TAP2_40MHz);
                }
                else if (selectiveByteAverage > this.m_TAP2_20MHz_Threshold_BYTES)
                {
                    this.SetSuggestionInformation(
                        selectiveByteAverage,
                        this.m_TAP2_40MHz_Threshold_BYTES,
                        this.m_TAP2_20MHz_Threshold_BYTES,
                        SuggestionEnum.TAP2_40MHz,
                        SuggestionEnum.TAP2_20MHz);
                }
                else if (selectiveByteAverage > this.m_TAP1_40MHz_Threshold_BYTES)
                {
                    this.SetSuggestionInformation(
                        selectiveByteAverage,
                        this.m_TAP2_20MHz_Threshold_BYTES,
                        this.m_TAP1_40MHz_Threshold_BYTES,
                        SuggestionEnum.TAP2_20MHz,
                        SuggestionEnum.TAP1_40MHz);
                }
                else if (selectiveByteAverage > this.m_TAP1_20MHz_Threshold_BYTES)
                {
                    this.SetSuggestionInformation(
                        selectiveByteAverage,
                        this.m_TAP1_40MHz_Threshold_BYTES,
                        this.m_TAP1_20MHz_Threshold_BYTES,
                        SuggestionEnum.TAP1_40MHz,
                        SuggestionEnum.TAP1_20MHz);
                }
                else
                {
                    // Falls back to the slowest setting when the average exceeds no threshold,
                    // including when every threshold is still UInt64.MaxValue.
                    this.m_suggestedSettings = SuggestionEnum.TAP1_20MHz;
                }
            }
            catch (Exception e)
            {
                this.MessageReporter.ReportMessage("Error analyzing bandwidth data.", e.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Acts on the flag before ChangeTestMode flips it, so false starts a test and true stops
        /// one.
        /// </summary>
        private void btnCommunicationTestToggle_Click(Object sender, EventArgs e)
        {
            if (!this.m_testToggle)
            {
                this.ExecuteCommunicationTest();
            }
            else
            {
                this.TerminateCommunicationTest();
            }

            this.ChangeTestMode();
        }

        /// <summary>
        /// On confirmation, maps the suggestion to a Taps value and read-speed index 1 for 40 MHz
        /// or 0 for 20 MHz. Any other suggestion, including NO_SUGGESTION_AVAILABLE, falls back to
        /// one tap at index 0.
        /// </summary>
        private void btnUseResult_Click(Object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(this, "Number of taps and readout speed will be set to the maximum camera data rate your system can reliably deliver.\n\nUse the suggested settings?", "Use Communication Suggestions", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    switch (this.m_suggestedSettings)
                    {
                        case SuggestionEnum.TAP4_40MHz:
                            this.CACHEDTAPS = Taps.Taps4;
                            this.CACHEDREADSPEEDINDEX = 1;
                            break;

                        case SuggestionEnum.TAP4_20MHz:
                            this.CACHEDTAPS = Taps.Taps4;
                            this.CACHEDREADSPEEDINDEX = 0;
                            break;

                        case SuggestionEnum.TAP2_40MHz:
                            this.CACHEDTAPS = Taps.Taps2;
                            this.CACHEDREADSPEEDINDEX = 1;
                            break;

                        case SuggestionEnum.TAP2_20MHz:
                            this.CACHEDTAPS = Taps.Taps2;
                            this.CACHEDREADSPEEDINDEX = 0;
                            break;

                        case SuggestionEnum.TAP1_40MHz:
                            this.CACHEDTAPS = Taps.Taps1;
                            this.CACHEDREADSPEEDINDEX = 1;
                            break;

                        case SuggestionEnum.TAP1_20MHz:
                            this.CACHEDTAPS = Taps.Taps1;
                            this.CACHEDREADSPEEDINDEX = 0;
                            break;

                        default:
                            this.CACHEDTAPS = Taps.Taps1;
                            this.CACHEDREADSPEEDINDEX = 0;
                            break;
                    }

                    // Only the cache changes here; the host is told to refresh, and the camera
                    // receives the values the next time RestorePreTestCameraParameters runs.
                    this.RequestCameraParameterRefresh?.Invoke(this);
                }
            }
            catch (Exception ex)
            {
                this.MessageReporter.ReportMessage("Error using suggested communication settings.", ex.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Flips the running flag and updates the button caption. Use Result is disabled while the
        /// test runs so a half-finished suggestion cannot be applied.
        /// </summary>
        private void ChangeTestMode()
        {
            this.m_testToggle = !this.m_testToggle;

            this.btnCommunicationTestToggle.Text = (!this.m_testToggle) ? "Start Test" : "Stop Test";
            this.btnUseResult.Enabled = !this.m_testToggle;

            // Entering the running state clears the suggestion so the feedback box shows "Test
            // Running"; both branches repaint the box.
            if (this.m_testToggle)
            {
                this.m_suggestedSettings = SuggestionEnum.NO_SUGGESTION_AVAILABLE;
                this.pbDataRateFeedback.Invalidate();
            }
            else
            {
                this.pbDataRateFeedback.Invalidate();
            }
        }

        /// <summary>
        /// Closing ends any test and resets the flag, caption and progress bar. A test that was
        /// still running leaves TAP1_20MHz as the suggestion.
        /// </summary>
        private void DataRateTestTool_FormClosing(Object sender, FormClosingEventArgs e)
        {
            if (!this.Visible)
            {
                // When the form is already hidden, the cache is refreshed from the camera before
                // termination writes it back.
                this.ReadCameraParameters();
            }

            this.TerminateCommunicationTest();

            if (this.m_testToggle)
            {
                this.m_suggestedSettings = SuggestionEnum.TAP1_20MHz;
            }

            this.m_testToggle = false;

            this.btnCommunicationTestToggle.Text = "Start Test";

            this.progressBarTesting.Value = 0;
        }

        /// <summary>
        /// Re-syncs the window's state each time it is shown or hidden. If the camera is
        /// disconnected, only the sampling timer is stopped.
        /// </summary>
        private void DataRateTestTool_VisibleChanged(Object sender, EventArgs e)
        {
            if (!this.LIVEWINDOWPARENT.IsCameraConnected)
            {
                this.timerBandwidthSample.Tick -= this.timerBandwidthSample_Tick;
                this.timerBandwidthSample.Stop();

                return;
            }

            if (this.Visible)
            {
                // A test flagged as running when the window appears is ended and the flag cleared,
                // without re-reading the camera.
                if (this.m_testToggle)
                {
                    this.TerminateCommunicationTest();
                    this.ChangeTestMode();
                    this.progressBarTesting.Value = 0;
                }
                else
                {
                    this.ReadCameraParameters();
                }
            }
            else
            {
                // The test is ended first, so a running test's settings are not cached.
                this.TerminateCommunicationTest();
                this.ReadCameraParameters();

                if (this.m_testToggle)
                {
                    this.ChangeTestMode();
                }
            }
        }

        /// <summary>
        /// Clears the previous run's samples, switches the camera to test settings, then starts
        /// video and sampling. Any exception is reported and the test is not started.
        /// </summary>
        private void ExecuteCommunicationTest()
        {
            void setupTestDataStorage()
            {
                this.m_testTimeConsumed = 0;
                this.m_bandwidthSampleData.Clear();
            }

            void launchCommunicationTest()
            {
                this.progressBarTesting.Value = 0;

                PluginEvents.Plugin_StartVideo(this.LIVEWINDOWPARENT);
                // TerminateCommunicationTest removes this handler, so each start/stop pair leaves
                // a single subscription.
                this.timerBandwidthSample.Tick += this.timerBandwidthSample_Tick;
                this.timerBandwidthSample.Start();
            }

            try
            {
                setupTestDataStorage();
                this.SetCameraTestParameters();
                launchCommunicationTest();
            }
            catch (Exception e)
            {
                this.MessageReporter.ReportMessage("Error executing communication bandwidth test.", e.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Stores the camera and parent before anything reads them and sets the test limits. Use
        /// Result starts disabled because no test has run yet.
        /// </summary>
        private void InitializeSupport(TELDEVIALiveWindow liveWindow, ITLCamera camera)
        {
            this.Camera = camera;
            this.LIVEWINDOWPARENT = liveWindow;

            this.BackColor = this.LIVEWINDOWPARENT.BackColor;

            this.btnUseResult.Enabled = false;

            // 10000 ms at the 125 ms interval set below gives 80 ticks per test.
            this.m_testTimeAllowed = 10000;
            this.m_testTimeConsumed = 0;

            // Replaces the 200 ms interval set in InitializeComponent.
            this.timerBandwidthSample.Interval = 125;
        }

        /// <summary>
        /// Draws the current suggestion text centred in the feedback box using a 16-point font from
        /// the tips box's family.
        /// </summary>
        private void pbDataRateFeedback_Paint(Object sender, PaintEventArgs e)
        {
            String feedbackText;

            switch (this.m_suggestedSettings)
            {
                case SuggestionEnum.TAP4_40MHz:
                    feedbackText = "4Taps, 40MHz";
                    break;

                case SuggestionEnum.TAP4_20MHz:
                    feedbackText = "4Taps, 20MHz";
                    break;

                case SuggestionEnum.TAP2_40MHz:
                    feedbackText = "2Taps, 40MHz";
                    break;

                case SuggestionEnum.TAP2_20MHz:
                    feedbackText = "2Taps, 20MHz";
                    break;

                case SuggestionEnum.TAP1_40MHz:
                    feedbackText = "1Tap, 40MHz";
                    break;

                case SuggestionEnum.TAP1_20MHz:
                    feedbackText = "1Tap, 20MHz";
                    break;

                case SuggestionEnum.NO_SUGGESTION_AVAILABLE:
                    feedbackText = "Test Running";
                    break;

                default:
                    feedbackText = "1Tap, 20MHz";
                    break;
            }

            Graphics g = e.Graphics;
            // A new font is created on every paint and disposed in the finally block.
            Font f = new Font(this.tbUserTips.Font.FontFamily, 16);

            try
            {
                Size textSize = TextRenderer.MeasureText(feedbackText, f);
                Int32 cx = textSize.Width;
                Int32 cy = textSize.Height;

                // Centres the measured text. Example: a 216 by 58 box and 120 by 30 text give X =
                // 108 - 60 = 48 and Y = 29 - 15 = 14.
                Point position = new Point
                                 {
                                     X = (Int32) (this.pbDataRateFeedback.Width / 2F - (cx / 2F)),
                                     Y = (Int32) (this.pbDataRateFeedback.Height / 2F - (cy / 2F))
                                 };

                TextRenderer.DrawText(g, feedbackText, f, position, Color.Black);
            }
            finally
            {
                f?.Dispose();
            }
        }

        /// <summary>
        /// Ends any test, which restores the camera, then hides the window so no test can be
        /// started.
        /// </summary>
        private void PreventTesting()
        {
            this.TerminateCommunicationTest();

            this.Hide();
        }

        /// <summary>
        /// Caches the camera's current settings and reads the six thresholds through the private
        /// parameter interface. Any exception stops testing and is reported.
        /// </summary>
        private void ReadCameraParameters()
        {
            try
            {
                this.CACHEDEXPOSUREMILLISECS = this.Camera.ExposureTime_us / 1000.0;
                this.CACHEDTAPS = this.Camera.Taps;
                this.m_maxTapIndex = (UInt32) ((TLCamera1) this.Camera).GetMaximumSupportedTapsIndex();
                this.CACHEDREADSPEEDINDEX = (UInt32) this.Camera.DataRate;

                // One-element buffer reused for every read; it receives the value through the ref
                // argument.
                UInt64[] threshold = { UInt64.MaxValue };

                // Returns the read value. If the read fails, reports the failing parameter id,
                // stops testing and returns UInt64.MaxValue, which no average can exceed.
                UInt64 readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID threshold_id)
                {
                    if (((TLCamera1) this.Camera)._GetPrivateParameter_ulong(threshold_id, ref threshold))
                    {
                        return threshold[0];
                    }

                    this.MessageReporter.ReportMessage("Error reading communication threshold value.", $"Threshold: {threshold_id}", MessageTypeHint.Error);
                    this.PreventTesting();

                    return UInt64.MaxValue;
                }

                this.m_TAP1_20MHz_Threshold_BYTES = readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID.TELDEVIA_THRESHOLD_TAP1_20MHZ);
                this.m_TAP1_40MHz_Threshold_BYTES = readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID.TELDEVIA_THRESHOLD_TAP1_40MHZ);

                this.m_TAP2_20MHz_Threshold_BYTES = readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID.TELDEVIA_THRESHOLD_TAP2_20MHZ);
                this.m_TAP2_40MHz_Threshold_BYTES = readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID.TELDEVIA_THRESHOLD_TAP2_40MHZ);

                this.m_TAP4_20MHz_Threshold_BYTES = readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID.TELDEVIA_THRESHOLD_TAP4_20MHZ);
                this.m_TAP4_40MHz_Threshold_BYTES = readCommunicationThresholdValue(TELDEVIA_PRIVATE_PARAM_ID.TELDEVIA_THRESHOLD_TAP4_40MHZ);
            }
            catch (Exception e)
            {
                this.PreventTesting();
                this.MessageReporter.ReportMessage("Error reading camera parameters", e.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Puts the camera into its most demanding mode: zero exposure, the highest supported tap
        /// index and the last DataRate member. Pending images are then freed.
        /// </summary>
        private void SetCameraTestParameters()
        {
            try
            {
                this.Camera.ExposureTime_us = 0;
                this.Camera.Taps = (Taps) this.m_maxTapIndex;

                // Enum.GetValues returns members sorted by their underlying value, so the last
                // element is the one with the highest value.
                Array dataRateList = Enum.GetValues(typeof(DataRate));
                this.Camera.DataRate = (DataRate) dataRateList.GetValue(dataRateList.Length - 1);

                ((TLCamera1) this.Camera).FreeAllPendingImages();
            }
            catch (Exception e)
            {
                this.PreventTesting();
                this.MessageReporter.ReportMessage("Error reading camera parameters.", e.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Picks the upper suggestion when the average exceeds the point halfway between the two
        /// bounds. The bounds are added as doubles, so the sum cannot overflow. Example: upper 400,
        /// lower 200 gives a check value of 300, so an average of 250 picks the lower suggestion.
        /// </summary>
        private void SetSuggestionInformation(Double valueToAnalyze, UInt64 upperBound, UInt64 lowerBound, SuggestionEnum upperBoundSuggestion, SuggestionEnum lowerBoundSuggestion)
        {
            Double averageCheck = ((Double) upperBound + lowerBound) / 2.0;

            this.m_suggestedSettings = (valueToAnalyze > averageCheck) ? upperBoundSuggestion : lowerBoundSuggestion;
        }

        /// <summary>
        /// Detaches and stops the sampling timer, resets the progress bar and restores the cached
        /// settings. Video is stopped only while the window is visible.
        /// </summary>
        private void TerminateCommunicationTest()
        {
            try
            {
                this.timerBandwidthSample.Tick -= this.timerBandwidthSample_Tick;
                this.timerBandwidthSample.Stop();

                this.progressBarTesting.Value = 0;

                if (this.Visible)
                {
                    PluginEvents.Plugin_StopVideo(this.LIVEWINDOWPARENT);
                }

                // Runs whether or not a test was active, so every caller writes the cache back to
                // the camera.
                this.RestorePreTestCameraParameters();
            }
            catch (Exception e)
            {
                this.MessageReporter.ReportMessage("Error terminating communication bandwidth test.", e.Message, MessageTypeHint.Error);
            }
        }

        /// <summary>
        /// Each tick adds the interval to the elapsed time, records the camera's bandwidth and
        /// re-analyses all samples, so the suggestion is updated while the test runs. The test ends
        /// once the elapsed time reaches the allowed time.
        /// </summary>
        private void timerBandwidthSample_Tick(Object sender, EventArgs e)
        {
            try
            {
                // A disconnected camera stops sampling without ending the test state or restoring
                // settings.
                if (!this.LIVEWINDOWPARENT.IsCameraConnected)
                {
                    this.timerBandwidthSample.Tick -= this.timerBandwidthSample_Tick;
                    this.timerBandwidthSample.Stop();

                    return;
                }

                this.m_testTimeConsumed += (UInt32) this.timerBandwidthSample.Interval;
                this.m_bandwidthSampleData.Add(new BandwidthDataSample(((TLCameraBase) this.Camera).GetBandwidth_bytesPerSecond(), this.m_testTimeConsumed));

                // Analysis runs before the end check, so the final tick's sample is included in
                // the result.
                this.AnalyzeSampleData();

                // At 125 ms per tick this is reached on the 80th tick (80 × 125 = 10000).
                if (this.m_testTimeConsumed >= this.m_testTimeAllowed)
                {
                    this.TerminateCommunicationTest();
                    this.ChangeTestMode();
                }

                // Percentage of the allowed time. Example: 5000 of 10000 ms gives 50. On the last
                // tick this line runs after termination has reset the bar, so the bar ends at 100.
                this.progressBarTesting.Value = (Int32) ((this.m_testTimeConsumed / (Single) this.m_testTimeAllowed) * 100);
            }
            catch (Exception ex)
            {
                this.MessageReporter.ReportMessage("Error getting bandwidth data.", ex.Message, MessageTypeHint.Error);
            }
        }

        #endregion
    }
}
