using System;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public partial class TELDEVIACameraSettingsDialog : Form
    {
        /// <summary>
        /// Customer-programmable delegate for defining what should happen when
        /// Color Parameters are changed on the ThorCam View layer.
        /// </summary>
        public delegate void ColorParametersChangedHandler();

        /// <summary>
        /// Customer-programmable delegate for defining what should happen when
        /// User requests Image Type Change on the ThorCam View layer. 
        /// Forced as Unprocessed if the Color Processing SDK is not available.
        /// </summary>
        public delegate void ColorImageTypeChangedHandler
        (
            Thorlabs.TELDEVIA.ThorCamInterfaces.ColorSpace colorTransformType,
            bool isForcedUnprocessed
        );

        /// <summary>
        /// Customer-programmable delegate for defining what should happen when
        /// User requests Image Type Change on the ThorCam View layer. 
        /// Forced as Unprocessed if the Polarization Processing SDK is not available.
        /// </summary>
        public delegate void PolarizedImageTypeChangedHandler
        (
            Thorlabs.TELDEVIA.ThorCamInterfaces.PolarizationTransformType polarTransform,
            bool isForcedUnprocessed
        );

        #region Delegates exposed for Camera Output Size widget

        /// <summary>
        /// Customer-programmable delegate for defining what should happen when the
        /// image dimensions change.
        /// </summary>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        public delegate void ImageDimensionsChangedHandler(uint width, uint height);

        #endregion

        #region Delegates exposed for the EEP widget.

        /// <summary>
        /// Receives a warning message from the EEP widget.
        /// </summary>
        public delegate void EEPWarningHandler(string warning);

        #endregion
        public delegate void SoftwareWhiteBalanceRequestHandler
        (
            string whiteBalanceAlgorithmID
        );
        public delegate void ClickBalanceRequestHandler
        (
            bool isClickBalanceEnabled
        );

        /// <summary>
        /// Carries the three gains and the owning dialog so that ApplyGains can run later against
        /// the dialog's controls.
        /// </summary>
        private sealed class WhiteBalanceGainsClosure
        {
            public double redGain;
            public TELDEVIACameraSettingsDialog dialog;

            public double greenGain;

            public double blueGain;

            public WhiteBalanceGainsClosure()
            {
            }

            internal void ApplyGains()
            {
                // Every gain must fit its control for the direct path. A single gain over its
                // maximum sends all three through the capping branch.
                if ((decimal)this.redGain <= this.dialog.nudRedGain.Maximum && (decimal)this.greenGain <= this.dialog.nudGreenGain.Maximum && (decimal)this.blueGain <= this.dialog.nudBlueGain.Maximum)
                {
                    // Stores the gain in the dialog's field and shows the same value in the
                    // control.
                    this.dialog.nudRedGain.Value = (decimal)(this.dialog.whiteBalanceGainRed = this.redGain);
                    this.dialog.nudGreenGain.Value = (decimal)(this.dialog.whiteBalanceGainGreen = this.greenGain);
                    this.dialog.nudBlueGain.Value = (decimal)(this.dialog.whiteBalanceGainBlue = this.blueGain);
                }
                else
                {
                    // Raised while the capped values are written so that value-change handling can
                    // tell these writes apart from auto white balance. It is cleared again before
                    // the stored gains are set.
                    this.dialog.isIgnoreForAutoWhiteBalance = true;
                    // Caps each gain at its control's maximum, because a NumericUpDown rejects a
                    // Value above Maximum. For example, a gain of 5.2 against a maximum of 4
                    // displays as 4.
                    this.dialog.nudRedGain.Value = ((decimal)this.redGain < this.dialog.nudRedGain.Maximum) ? (decimal)this.redGain : this.dialog.nudRedGain.Maximum;
                    this.dialog.nudGreenGain.Value = ((decimal)this.greenGain < this.dialog.nudGreenGain.Maximum) ? (decimal)this.greenGain : this.dialog.nudGreenGain.Maximum;
                    this.dialog.nudBlueGain.Value = ((decimal)this.blueGain < this.dialog.nudBlueGain.Maximum) ? (decimal)this.blueGain : this.dialog.nudBlueGain.Maximum;
                    this.dialog.isIgnoreForAutoWhiteBalance = false;
                    this.dialog.whiteBalanceGainRed = this.redGain;
                    this.dialog.whiteBalanceGainGreen = this.greenGain;
                    this.dialog.whiteBalanceGainBlue = this.blueGain;
                    // Only runs when some gain exceeds its control's maximum. The display shows
                    // capped values, but the uncapped gains stored above are what this request is
                    // built from. An item text other than the standard RGB label selects linear
                    // RGB, and a false result is surfaced as an exception.
                    if (!this.dialog.RequestCustomColorBalanceViaWhiteBalance(((this.dialog.cbColorImageType.Items[this.dialog.cbColorImageType.SelectedIndex].ToString() == TELDEVIACameraSettingsDialog.imageTypeTextStandardRGB) ? ColorSpace.StandardRGB : ColorSpace.LinearRGB), false))
                        throw new InvalidOperationException("RequestCustomColorBalanceViaWhiteBalance error.");
                }
            }
        }
    }
}
