using System.Windows.Forms;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A numeric up/down control that displays 'Continuous' instead of '0'.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.NumericUpDown" />
    public class NumericUpDownEx : NumericUpDown
    {
        /// <summary>
        /// Displays 'Continuous' when value is 0. Displays value otherwise.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.NumericUpDown.UpdateEditText" />
        protected override void UpdateEditText()
        {
            // Display 'Continuous' for the value '0' - all other values are displayed normally.
            if (Value == 0)
            {
                // Only zero is replaced. Every other value goes through the base formatting, so
                // DecimalPlaces and ThousandsSeparator still apply.
                Text = "Continuous";
            }
            else
            {
                base.UpdateEditText();
            }
        }
    }
}
