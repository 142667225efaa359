/*
 * A small dialog lets the user set the displayed intensity window, pick a pseudocolor lookup
 * table, and toggle continuous auto-scale, ROI-based auto-scale and full-scale indicators, passing
 * most changes to its owner through events. Intensities are stored in raw camera units
 * (0..2^bitDepth − 1) in the actual* fields and shown in the spinners in data-scaled units,
 * display = raw × scale + offset. SetData supplies the offset and scale, and
 * HandleImageBitDepthChanged supplies the raw maximum. Owner input goes raw → spinner through
 * GetScaledDownIntensityValues; user edits go spinner → raw in the ValueChanged handlers, which
 * raise IntensityRangeChanged. Errors inside handlers are reported through the injected
 * IMessageReporter, and a user close only hides the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public partial class DisplaySettings : Form
    {
        /// <summary>
        /// Fixed at construction as the inverse of isSupportingPseudocolor; SetData changes
        /// pseudocolor availability only when this is true.
        /// </summary>
        private readonly bool isColor;
        /// <summary>
        /// Shared with the owner: the combo box handler writes the chosen table name, flag and
        /// loaded table into this object, then passes it along in RequestChangePseudocoloringEvent.
        /// </summary>
        private readonly PseudocolorMethod pseudocolorMethod;
        /// <summary>
        /// Largest raw intensity, 2^bitDepth − 1. It is written only by HandleImageBitDepthChanged
        /// and is the upper end whenever the range is reset.
        /// </summary>
        private decimal actualMaxIntensityMaximum;
        /// <summary>
        /// The ends of the current window in raw units. The spinners show them after scaling, and
        /// IntensityRangeChanged reports these raw values.
        /// </summary>
        private decimal actualMaxIntensityValue;
        private decimal actualMinIntensityValue;
        private uint bitDepth;
        private bool isSupportingPseudocolor;
        /// <summary>
        /// Starts empty, so InitializeSupport still works, offering only "None", when the LUTs
        /// folder cannot be read.
        /// </summary>
        private string[] lutNames = new string[0];
        /// <summary>
        /// Data-scaled maximum and offset, both from SetData. The minimum is also the offset added
        /// to every scaled spinner value and the spinners' lower limit.
        /// </summary>
        private int maxDataScalingValue;
        private int minDataScalingValue;

        #region Constructor(s)

        public DisplaySettings(Form parentForm, bool isSupportingPseudocolor,
            bool isContinuousAutoscaleSupported, bool isUseRoiSupported, IMessageReporter messageReporter,
            PseudocolorMethod pseudocolorMethod, bool isPolarizationCamera, int bitDepth)
        {
            Verify.IsNotNull(parentForm, nameof(parentForm));
            Verify.IsNotNull(messageReporter, nameof(messageReporter));
            Verify.IsNotNull(pseudocolorMethod, nameof(pseudocolorMethod));
            Verify.IsTrue(bitDepth > 0, "Expected a bit depth > zero.");

            this.bitDepth = (uint) bitDepth;
            // Creates the controls touched below, so it must run before any of them.
            InitializeComponent();
            // Must be set before LoadPseudocolorLUTNames, whose catch reports through it.
            MessageReporter = messageReporter;
            LoadPseudocolorLUTNames();
            this.pseudocolorMethod = pseudocolorMethod;
            isColor = !isSupportingPseudocolor;
            this.isSupportingPseudocolor = isSupportingPseudocolor;

            // The polarization test below overwrites this, so indicator visibility ends up
            // following isPolarizationCamera alone.
            if (isColor)
            {
                checkBoxFullScaleIndicators.Enabled = false;
                checkBoxFullScaleIndicators.Visible = false;
            }

            if (isPolarizationCamera)
            {
                checkBoxFullScaleIndicators.Enabled = true;
                checkBoxFullScaleIndicators.Visible = true;
            }
            else
            {
                checkBoxFullScaleIndicators.Enabled = false;
                checkBoxFullScaleIndicators.Visible = false;
            }

            // Before SetData, scale is 1 and the offset is 0, so the spinners show raw values
            // directly.
            ResetRange();

            Verify.IsNotNull(parentForm, nameof(parentForm));
            Verify.IsNotNull(messageReporter, nameof(messageReporter));
            // Needs lutNames and pseudocolorMethod, both set above. Its combo selection runs
            // cbPseudocolor_SelectedIndexChanged before any event handler can be attached.
            InitializeSupport(parentForm, isSupportingPseudocolor, isContinuousAutoscaleSupported, isUseRoiSupported);
        }

        #endregion

        #region Method(s)

        #region Public Method(s)

        /// <summary>
        /// Takes the range found by auto-scaling, in raw units, normalizes it so min &lt; max, and
        /// pushes it to the spinners. Off the UI thread the same steps are queued with BeginInvoke
        /// and the method returns at once, so the out-of-range exception is then thrown on the UI
        /// thread rather than to the caller.
        /// </summary>
        public void HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring(
            double scaledMinimumIntensity, double scaledMaximumIntensity)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    if ((decimal) scaledMaximumIntensity > actualMaxIntensityMaximum)
                        throw new ArgumentOutOfRangeException("The scaled maximum light intensity is out-of-range. MAX ALLOWED: " +
                                                              actualMaxIntensityMaximum);

                    // If either end equals the raw maximum, the window collapses to the top step;
                    // with a raw maximum of 4095 this gives 4094..4095.
                    if ((decimal) scaledMinimumIntensity == actualMaxIntensityMaximum ||
                        (decimal) scaledMaximumIntensity == actualMaxIntensityMaximum)
                    {
                        actualMaxIntensityValue = actualMaxIntensityMaximum;
                        actualMinIntensityValue = actualMaxIntensityValue - 1;
                    }
                    else if (scaledMinimumIntensity > scaledMaximumIntensity)
                    {
                        // Inverted input places min one below max, clamped at 0. For example, min
                        // 300 and max 200 gives 199..200, while min 5 and max 0 gives min −1,
                        // clamped to 0, and max 0 because neither value is positive.
                        scaledMinimumIntensity = scaledMaximumIntensity - 1;
                        actualMinIntensityValue =
                            (decimal) (scaledMinimumIntensity > 0 ? scaledMinimumIntensity : 0);
                        actualMaxIntensityValue = scaledMaximumIntensity > 0 || scaledMinimumIntensity > 0
                            ? (decimal) (scaledMaximumIntensity > scaledMinimumIntensity
                                ? scaledMaximumIntensity
                                : scaledMinimumIntensity + 1)
                            : 0;
                    }
                    else
                    {
                        // Ordered input clamps min at 0 and raises max to min + 1 when they are
                        // equal, so 100..100 becomes 100..101.
                        actualMinIntensityValue =
                            (decimal) (scaledMinimumIntensity > 0 ? scaledMinimumIntensity : 0);
                        actualMaxIntensityValue = (decimal) (scaledMaximumIntensity > scaledMinimumIntensity
                            ? scaledMaximumIntensity
                            : scaledMinimumIntensity + 1);
                    }

                    // Converts the new raw values to spinner values; spinner value changes run
                    // their ValueChanged handlers, which raise IntensityRangeChanged.
                    GetScaledDownIntensityValues();
                }));
                return;
            }

            // Same normalization as the queued branch above, run directly when already on the UI
            // thread.
            if ((decimal) scaledMaximumIntensity > actualMaxIntensityMaximum)
                throw new ArgumentOutOfRangeException("The scaled maximum light intensity is out-of-range. MAX ALLOWED: " +
                                                      actualMaxIntensityMaximum);

            if ((decimal) scaledMinimumIntensity == actualMaxIntensityMaximum ||
                (decimal) scaledMaximumIntensity == actualMaxIntensityMaximum)
            {
                actualMaxIntensityValue = actualMaxIntensityMaximum;
                actualMinIntensityValue = actualMaxIntensityValue - 1;
            }
            else if (scaledMinimumIntensity > scaledMaximumIntensity)
            {
                scaledMinimumIntensity = scaledMaximumIntensity - 1;
                actualMinIntensityValue = (decimal) (scaledMinimumIntensity > 0 ? scaledMinimumIntensity : 0);
                actualMaxIntensityValue = scaledMaximumIntensity > 0 || scaledMinimumIntensity > 0
                    ? (decimal) (scaledMaximumIntensity > scaledMinimumIntensity
                        ? scaledMaximumIntensity
                        : scaledMinimumIntensity + 1)
                    : 0;
            }
            else
            {
                actualMinIntensityValue = (decimal) (scaledMinimumIntensity > 0 ? scaledMinimumIntensity : 0);
                actualMaxIntensityValue = (decimal) (scaledMaximumIntensity > scaledMinimumIntensity
                    ? scaledMaximumIntensity
                    : scaledMinimumIntensity + 1);
            }

            GetScaledDownIntensityValues();
        }

        public void HandleImageBitDepthChanged(uint newBitDepth)
        {
            bitDepth = newBitDepth;
            // 2^n - 1 is the largest raw value, so bit depth 12 gives 4095. The range resets to
            // the full 0..max only when this differs from the current raw maximum. scale is not
            // recomputed here; only SetData changes it.
            var newMaxValue = (decimal) (Math.Pow(2, newBitDepth) - 1);
            if (newMaxValue != actualMaxIntensityMaximum)
            {
                // These limits are unscaled; GetScaledDownIntensityValues below overwrites every
                // limit and value set here with scaled ones.
                actualMaxIntensityValue = actualMaxIntensityMaximum = newMaxValue;
                nudMaximumIntensity.Maximum = actualMaxIntensityValue + minDataScalingValue;
                nudMinimumIntensity.Minimum = minDataScalingValue;
                nudMinimumIntensity.Maximum = actualMaxIntensityMaximum - 1;
                nudMaximumIntensity.Minimum = minDataScalingValue + 1;
                actualMinIntensityValue = 0;
            }

            // Runs even when the maximum is unchanged, so the spinners are refreshed from the
            // stored raw range either way.
            GetScaledDownIntensityValues();
        }

        /// <summary>
        /// InitializeSupport starts the checkbox unchecked, so this is false until the user turns
        /// it on.
        /// </summary>
        public bool IsAutoscaleEnabled =>
            checkBoxEnableContinuousAutoScale.Enabled && checkBoxEnableContinuousAutoScale.Checked;

        /// <summary>
        /// Can differ from the constructor argument after SetData runs for a colour camera.
        /// </summary>
        public bool IsSupportingPseudocolor()
        {
            return isSupportingPseudocolor;
        }

        private void InitializeSupport(Form parentForm, bool supportPseudoColoring, bool isContinuousAutoScaleSupported,
            bool isUseRoiSupported)
        {
            // "None" takes index 0, so a table's combo index is its position in lutNames plus one.
            // The last four characters, the ".lut" extension, are cut from each name.
            cbPseudocolor.Items.Add("None");
            foreach (var luTName in lutNames)
            {
                if (!cbPseudocolor.Items.Contains(luTName.Substring(0, luTName.Length - 4)))
                    cbPseudocolor.Items.Add(luTName.Substring(0, luTName.Length - 4));
            }

            // Array.IndexOf returns −1 for a name that is not found, which maps to index 0,
            // "None".
            cbPseudocolor.SelectedIndex = pseudocolorMethod.isUsingPseudocolor
                ? Array.IndexOf(lutNames, pseudocolorMethod.lutName + ".lut") + 1
                : 0;
            gbPseudocolor.Enabled = supportPseudoColoring;
            BackColor = parentForm.BackColor;
            Owner = parentForm;
            // Unchecking here keeps the frame-interval controls disabled until the user turns
            // continuous auto-scale on.
            checkBoxEnableContinuousAutoScale.Checked = false;
            trackBarAutoScaleFrameInterval.Enabled = checkBoxEnableContinuousAutoScale.Checked;
            nudAutoScaleFrameInterval.Enabled = checkBoxEnableContinuousAutoScale.Checked;
            if (!isContinuousAutoScaleSupported)
                checkBoxEnableContinuousAutoScale.Visible = false;
            if (!isUseRoiSupported)
                checkBoxUseROI.Visible = false;
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// Restores the full range locally, then asks subscribers to auto-scale. Any exception,
        /// including one from a subscriber, is reported rather than thrown.
        /// </summary>
        private void bnAutoScale_Click(object sender, EventArgs e)
        {
            try
            {
                ResetRange();
                AutoscaleResetRangeRequested?.Invoke(this);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        private void bnResetDisplayRange_Click(object sender, EventArgs e)
        {
            // Raises no event of its own; any spinner values changed inside ResetRange raise
            // IntensityRangeChanged through their handlers.
            ResetRange();
        }

        private void cbPseudocolor_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 0 is "None" and clears the table. Any other entry is loaded from its file
                // by name; a load failure is reported by the catch below.
                var lutName = cbPseudocolor.Items[cbPseudocolor.SelectedIndex].ToString();
                if (cbPseudocolor.SelectedIndex == 0)
                {
                    pseudocolorMethod.lutName = "None";
                    pseudocolorMethod.isUsingPseudocolor = false;
                    pseudocolorMethod.lut = null;
                }
                else
                {
                    pseudocolorMethod.lutName = lutName;
                    pseudocolorMethod.isUsingPseudocolor = true;
                    pseudocolorMethod.lut = LoadLUT(lutName);
                }

                RequestChangePseudocoloringEvent?.Invoke(this, pseudocolorMethod);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        private void CheckBoxEnableContinuousAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The frame-interval controls follow the checkbox, then the new state and interval
                // go out in one event.
                trackBarAutoScaleFrameInterval.Enabled = checkBoxEnableContinuousAutoScale.Checked;
                nudAutoScaleFrameInterval.Enabled = checkBoxEnableContinuousAutoScale.Checked;
                SignalContinuousAutoscale();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        private void checkBoxFullScaleIndicators_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                HandleIsFullScaleIndicators?.Invoke(this, checkBoxFullScaleIndicators.Checked);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        private void checkBoxUseROI_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The subscriber is checked with Verify before the direct call, because this event
                // is not invoked with ?. like the others.
                Verify.IsNotNull(AutoscaleUseROIRequested, nameof(AutoscaleUseROIRequested));
                AutoscaleUseROIRequested(this, checkBoxUseROI.Checked);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        private void DisplaySettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close is cancelled and the form hidden, so the instance keeps its state and
            // can be shown again; other close reasons, such as application shutdown, go ahead.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            Hide();
        }

        /// <summary>
        /// Returns the value from the last SetData call, or 0 before any call.
        /// </summary>
        public int GetMaxDataScalingValue()
        {
            return maxDataScalingValue;
        }

        public int GetMinDataScalingValue()
        {
            return minDataScalingValue;
        }

        /// <summary>
        /// Converts the stored raw range to spinner values, rounding min down and max up. For
        /// example, with scale 255/4095 and offset 0, raw 1000..3000 becomes 62.27 → 62 and 186.8 →
        /// 187.
        /// </summary>
        private void GetScaledDownIntensityValues()
        {
            if (maxDataScalingValue != 0)
            {
                // Setting the cross limits and widening the outer limits first lets the new Values
                // be assigned; NumericUpDown throws if a Value falls outside its Minimum..Maximum.
                nudMaximumIntensity.Minimum = minDataScalingValue + 1;
                nudMinimumIntensity.Maximum = maxDataScalingValue - 1;
            }

            nudMaximumIntensity.Maximum =
                Math.Ceiling(actualMaxIntensityMaximum * (decimal) scale + minDataScalingValue);
            nudMinimumIntensity.Minimum = minDataScalingValue;
            nudMinimumIntensity.Value = Math.Floor(actualMinIntensityValue * (decimal) scale + minDataScalingValue);
            nudMaximumIntensity.Value = Math.Ceiling(actualMaxIntensityValue * (decimal) scale + minDataScalingValue);
            // Tightened last so the min spinner stays strictly below the max spinner.
            nudMaximumIntensity.Minimum = nudMinimumIntensity.Value + 1;
            nudMinimumIntensity.Maximum = nudMaximumIntensity.Value - 1;
        }

        /// <summary>
        /// Builds a 256-row table of RGB triples from a .lut file in the LUTs folder beside the
        /// assembly. "None" returns the table without reading any file, and rows for lines with
        /// fewer than three numbers stay null.
        /// </summary>
        private int[][] LoadLUT(string LUTName)
        {
            var lut = new int[256][];
            if (!LUTName.Equals("None"))
            {
                var lutData = File.ReadAllLines(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/LUTs/" + LUTName +
                                                ".lut");
                // The file must have more than 256 lines.
                if (lutData.Length <= 256)
                    throw new Exception(
                        "The lut file selected is not in the correct format. Please see the README.txt in the LUTs folder for lut format and specifications.");

                try
                {
                    for (var i = 0; i < lutData.Length; i++)
                    {
                        // Every non-digit character splits the line, so "12 255 128 0" yields 12,
                        // 255, 128 and 0, and only the last three become R, G and B. A minus sign
                        // is dropped as a separator.
                        var justRGBvals = System.Text.RegularExpressions.Regex.Split(lutData[i].Trim(), @"\D");
                        // Remove any empty component
                        justRGBvals = justRGBvals.Where(item => !string.IsNullOrEmpty(item)).ToArray();
                        var numRGBvals = justRGBvals.Length;
                        if (numRGBvals != 0 && numRGBvals >= 3)
                        {
                            lut[i - 1] = new int[3];
                            lut[i - 1][0] = int.Parse(justRGBvals[numRGBvals - 3]);
                            lut[i - 1][1] = int.Parse(justRGBvals[numRGBvals - 2]);
                            lut[i - 1][2] = int.Parse(justRGBvals[numRGBvals - 1]);
                        }
                    }
                }
                catch (ExceptionBase exception)
                {
                    // Only ExceptionBase is caught here; other errors, such as an int.Parse
                    // overflow, reach the caller's catch.
                    MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                        MessageTypeHint.ExceptionError);
                }
            }

            return lut;
        }

        /// <summary>
        /// Collects file names, extension included, from the LUTs folder beside the assembly. On
        /// any failure the error is reported and lutNames keeps its previous value.
        /// </summary>
        private void LoadPseudocolorLUTNames()
        {
            try
            {
                var executableDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (executableDir == null)
                    throw new GeneralException("Unexpected null executable path.", null);
                // A path starting with file:\ has that six-character prefix removed before the
                // folder is searched.
                if (executableDir.Substring(0, 6) == @"file:\")
                {
                    executableDir = executableDir.Substring(6);
                }

                lutNames = Directory.GetFiles(executableDir + "/LUTs", "*.lut").Select(Path.GetFileName).ToArray();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        private void nudAutoScaleFrameInterval_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the track bar in step with the spinner; both run from 1 to 100.
                trackBarAutoScaleFrameInterval.Value = (int) nudAutoScaleFrameInterval.Value;
                SignalContinuousAutoscale();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        /// <summary>
        /// Also runs on Leave, per the designer wiring. It converts the displayed value back with
        /// raw = (display − offset) / scale, so 187 at scale 255/4095 gives 3003, then reports both
        /// raw ends.
        /// </summary>
        private void nudMaxIntensity_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Cross limits are updated first so the two spinners cannot overlap.
                nudMaximumIntensity.Minimum = nudMinimumIntensity.Value + 1;
                nudMinimumIntensity.Maximum = nudMaximumIntensity.Value - 1;

                // The stored raw value is kept as is only when both the displayed value and the
                // spinner maximum already equal their raw counterparts, as happens with scale 1
                // and no offset.
                if (nudMaximumIntensity.Value != actualMaxIntensityValue ||
                    nudMaximumIntensity.Maximum != actualMaxIntensityMaximum)
                    actualMaxIntensityValue =
                        (nudMaximumIntensity.Value - minDataScalingValue) / (decimal) scale;

                IntensityRangeChanged?.Invoke(this, (double) actualMinIntensityValue, (double) actualMaxIntensityValue);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        /// <summary>
        /// Mirror of the maximum handler, also wired to Leave; it recomputes the raw minimum and
        /// reports both ends.
        /// </summary>
        private void nudMinIntensity_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                nudMaximumIntensity.Minimum = nudMinimumIntensity.Value + 1;
                nudMinimumIntensity.Maximum = nudMaximumIntensity.Value - 1;

                if (nudMinimumIntensity.Value != actualMinIntensityValue ||
                    nudMaximumIntensity.Maximum != actualMaxIntensityMaximum)
                    actualMinIntensityValue =
                        (nudMinimumIntensity.Value - minDataScalingValue) / (decimal) scale;

                IntensityRangeChanged?.Invoke(this, (double) actualMinIntensityValue, (double) actualMaxIntensityValue);
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        /// <summary>
        /// Restores the full raw range 0..maximum. The lower limits and the min value are set
        /// first, then the max spinner's Maximum before its Value, so each value lands inside its
        /// limits.
        /// </summary>
        private void ResetRange()
        {
            nudMinimumIntensity.Minimum = minDataScalingValue;
            nudMaximumIntensity.Minimum = minDataScalingValue + 1;
            // Uses the max spinner's current Maximum, which is the limit from before this reset.
            nudMinimumIntensity.Maximum = nudMaximumIntensity.Maximum - 1;
            nudMinimumIntensity.Value = minDataScalingValue;
            actualMinIntensityValue = 0;
            actualMaxIntensityValue = actualMaxIntensityMaximum;
            nudMaximumIntensity.Maximum = actualMaxIntensityMaximum * (decimal) scale + minDataScalingValue;
            nudMaximumIntensity.Value = actualMaxIntensityValue * (decimal) scale + minDataScalingValue;
        }

        /// <summary>
        /// Applies new data scaling from the owner and resets the window to the full range,
        /// alongside the pseudocolor and polarization options.
        /// </summary>
        public void SetData(int minDataScaleValue, int maxDataScaleValue, bool supportingPseudocolor,
            PolarizationTransformType? polarizationTransform)
        {
            // For colour cameras pseudocolor availability can change on each call. Turning it off
            // selects "None", which runs the combo handler and sends
            // RequestChangePseudocoloringEvent.
            if (isColor)
            {
                gbPseudocolor.Enabled = supportingPseudocolor;
                if (supportingPseudocolor)
                    isSupportingPseudocolor = true;
                else
                {
                    isSupportingPseudocolor = false;
                    cbPseudocolor.SelectedIndex = 0;
                }
            }

            if (polarizationTransform.HasValue)
            {
                // These two transform types uncheck and disable the full-scale indicators box, and
                // any other transform enables it. A null transform leaves the box unchanged, and
                // unchecking a checked box raises HandleIsFullScaleIndicators.
                if (polarizationTransform == PolarizationTransformType.PolarizationToIntensityAsInput_SmallestMinAzimuth ||
                    polarizationTransform == PolarizationTransformType.IntensityToPolarizationAsInput_SmallestMinAzimuth)
                {
                    checkBoxFullScaleIndicators.Checked = false;
                    checkBoxFullScaleIndicators.Enabled = false;
                }
                else
                    checkBoxFullScaleIndicators.Enabled = true;
            }

            maxDataScalingValue = maxDataScaleValue;
            minDataScalingValue = minDataScaleValue;

            // With a data maximum of 255 at bit depth 12, scale is 255/4095 ≈ 0.0623; with a data
            // maximum of 4095, scale is 1.
            if (bitDepth != 0) scale = (double) ((decimal) maxDataScalingValue / (decimal) (Math.Pow(2, bitDepth) - 1));

            ResetRange();
            // After ResetRange the limits are applied again, with the new data maximum bounding
            // the min spinner.
            actualMinIntensityValue = 0;
            actualMaxIntensityValue = actualMaxIntensityMaximum;
            nudMinimumIntensity.Minimum = minDataScalingValue;
            nudMaximumIntensity.Minimum = minDataScalingValue + 1;
            nudMinimumIntensity.Value = minDataScalingValue;
            nudMinimumIntensity.Maximum = maxDataScalingValue - 1;
            nudMaximumIntensity.Maximum =
                (actualMaxIntensityMaximum * (decimal) scale + minDataScalingValue);
            nudMaximumIntensity.Value = actualMaxIntensityValue * (decimal) scale + minDataScalingValue;
        }

        /// <summary>
        /// Starting at 1 makes spinner values equal raw values until SetData runs.
        /// </summary>
        private double scale = 1;

        private void SignalContinuousAutoscale()
        {
            // Sends the checkbox state and the track bar's value as the frame interval; the
            // checkbox and both interval controls call this.
            ContinuousAutoscaleRequested?.Invoke(this, checkBoxEnableContinuousAutoScale.Checked,
                trackBarAutoScaleFrameInterval.Value);
        }

        private void trackBarAutoScaleFrameInterval_Scroll(object sender, EventArgs e)
        {
            try
            {
                // Setting the spinner raises its ValueChanged when the value differs, and that
                // handler also signals, so one scroll step can raise ContinuousAutoscaleRequested
                // twice with the same values.
                nudAutoScaleFrameInterval.Value = trackBarAutoScaleFrameInterval.Value;
                SignalContinuousAutoscale();
            }
            catch (Exception exception)
            {
                MessageReporter.ReportMessage(exception.Message, exception.ToString(),
                    MessageTypeHint.ExceptionError);
            }
        }

        #endregion

        #endregion

        #region Delegate(s)

        public delegate void AutoscaleResetRangeRequestedDelegate(
            DisplaySettings sender);

        public delegate void AutoscaleUseROIRequestedDelegate(
            DisplaySettings sender, bool isUseROIForAutoScaling);

        public delegate void ContinuousAutoscaleRequestedDelegate(
            DisplaySettings sender, bool isAutoScalingOn, int autoScalingFrameInterval);

        public delegate void HandleIsFullScaleIndicatorsDelegate(
            DisplaySettings sender, bool isRequestForFullScaleIndicators);

        public delegate void IntensityRangeChangedDelegate(DisplaySettings sender,
            double minimumIntensity, double maximumIntensity);

        public delegate void RequestChangePseudocoloringHandler(DisplaySettings sender,
            PseudocolorMethod pseudocolorMethod);

        #endregion

        #region Event(s)

        public event AutoscaleResetRangeRequestedDelegate AutoscaleResetRangeRequested;

        public event AutoscaleUseROIRequestedDelegate AutoscaleUseROIRequested;

        public event ContinuousAutoscaleRequestedDelegate ContinuousAutoscaleRequested;

        public event HandleIsFullScaleIndicatorsDelegate HandleIsFullScaleIndicators;

        public event IntensityRangeChangedDelegate IntensityRangeChanged;

        /// <summary>
        /// A public delegate field rather than an event: subscribers attach the same way, but
        /// outside code can also assign or invoke it.
        /// </summary>
        public RequestChangePseudocoloringHandler RequestChangePseudocoloringEvent;

        #endregion

        #region Propert(ies)

        #region Public Propert(ies)

        /// <summary>
        /// Set once in the constructor; every handler reports caught exceptions through it.
        /// </summary>
        public IMessageReporter MessageReporter { get; }

        #endregion

        #endregion
    }
}
