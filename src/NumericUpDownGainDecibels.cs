/*
 * Shows a gain chosen by index: Value indexes a caller-supplied array of decibel values, and the
 * edit text shows that entry followed by " dB". Each wheel event moves Value by one Increment
 * toward the wheel direction, only while Value plus or minus one stays within Minimum and Maximum.
 */
using System.Windows.Forms;
using Thorlabs.TELDEVIA.Core;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public class NumericUpDownGainDecibels : NumericUpDown
    {
        private readonly double[] gainDB;

        public NumericUpDownGainDecibels(double[] gainDB)
        {
            Verify.IsNotNull(gainDB, "gainDB");
            Verify.IsTrue(gainDB.Length != 0, "Expected at least one gain value.");
            this.gainDB = gainDB;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e is HandledMouseEventArgs handledArgs)
            {
                handledArgs.Handled = true;
            }

            if (e.Delta > 0)
            {
                if (Value + 1 <= Maximum)
                {
                    Value += Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if (Value - 1 >= Minimum)
                {
                    Value -= Increment;
                }
            }
        }

        protected override void UpdateEditText()
        {
            // Value is truncated to an index, so Minimum and Maximum must stay inside the array;
            // Value 2 with a table of 0, 6, 12 shows "12 dB".
            Text = gainDB[(int) Value].ToString() + " dB";
        }

        protected override void ValidateEditText() {}
    }
}
