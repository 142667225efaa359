/*
 * Keeps the camera settings dialog's hot pixel correction controls in step with the camera, and
 * answers whether auto exposure applies to the current camera and polarization image type.
 * UpdateHotPixelCorrection reads the camera's enable flag, threshold range and threshold, then
 * shows the threshold on an inverted track bar and as a percentage.
 */
using System;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public partial class TELDEVIACameraSettingsDialog : Form
    {
        #region Private Methods

        private void UpdateHotPixelCorrection()
        {
            cbHotPixelCorrection.Checked = TLCamera.IsHotPixelCorrectionEnabled;

            hotPixelCorrectionThresholdRange = new Range<uint>(TLCamera.HotPixelCorrectionThresholdRange.Minimum, TLCamera.HotPixelCorrectionThresholdRange.Maximum);

            // The numeric box shows a percentage from 0 to 100 in steps of 0.1, not the raw
            // threshold.
            nudHotPixelCorrectionThreshold.Minimum = 0;
            nudHotPixelCorrectionThreshold.Maximum = 100;
            nudHotPixelCorrectionThreshold.Increment = (decimal)0.1;

            // This check runs before any cast, so a uint above int.MaxValue cannot wrap to a
            // negative track bar value.
            if (hotPixelCorrectionThresholdRange.Minimum > int.MaxValue || hotPixelCorrectionThresholdRange.Maximum > int.MaxValue || TLCamera.HotPixelCorrectionThreshold > int.MaxValue) // to be sure, that we can safely cast it to int
            {
                throw new InvalidOperationException("Minimum / Maximum value > int.MaxValue.");
            }

            tbHotPixelCorrectionThreshold.Minimum = (int)hotPixelCorrectionThresholdRange.Minimum;
            tbHotPixelCorrectionThreshold.Maximum = (int)hotPixelCorrectionThresholdRange.Maximum;

            var threshold = (int)TLCamera.HotPixelCorrectionThreshold;

            // Inverting puts low thresholds at the right end of the bar; for example, range 0 to
            // 1000 with threshold 200 gives position 800.
            tbHotPixelCorrectionThreshold.Value = tbHotPixelCorrectionThreshold.Minimum + tbHotPixelCorrectionThreshold.Maximum - threshold; // inverted
            // With the same numbers, 100 * (1000 - 200) / 1000 = 80, so a higher percentage means
            // a lower threshold.
            nudHotPixelCorrectionThreshold.Value = (decimal)(100.0 * ((long)hotPixelCorrectionThresholdRange.Maximum - threshold) / (hotPixelCorrectionThresholdRange.Maximum - hotPixelCorrectionThresholdRange.Minimum));

            // The threshold controls follow the enable state read from the camera.
            EnableHotPixelCorrectionThreshold(cbHotPixelCorrection.Checked);
        }


        private void UpdateROIAspectRatio()
        {
            ratioWidthToHeight = nudROI_Width.Value / nudROI_Height.Value;
        }

        private bool IsPolarImageTypeValidForAutoExposure()
        {
            // The selected index is read as the enum value, so the combo box's item order must
            // match the enum.
            if ((ComboBoxPolarizationImageType)comboBoxPolarizationImageType.SelectedIndex == ComboBoxPolarizationImageType.Angle0 ||
                         (ComboBoxPolarizationImageType)comboBoxPolarizationImageType.SelectedIndex == ComboBoxPolarizationImageType.Unprocessed ||
                         (ComboBoxPolarizationImageType)comboBoxPolarizationImageType.SelectedIndex == ComboBoxPolarizationImageType.MosaicFourAnglesRaw)
            {
                return true;
            }
            return false;
        }

        private bool IsCameraTypeSupportedForAutoExposure()
        {
            // Only TLCamera1 instances are excluded; every other camera type reports support.
            if (TLCamera is Thorlabs.TELDEVIA.TLCamera.TLCamera1)
            {
                return false;
            }
            return true;
        }


        #endregion // Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
