/*
 * Builds a fixed-size tool window whose whole client area is a two-column, details-view list of
 * tag names and values. The constructor does all the work through AddRow: it adds a bit-depth row
 * when parameters exist, the eleven acquisition rows only when BinX is positive, and a
 * polarization row when a transform type was given. Nothing is kept after construction.
 */
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A small window listing the acquisition tags stored with a TIFF image.
    /// </summary>
    public class TiffInfoDialog : Form
    {
        /// <summary>
        /// Both arguments may be null. Null parameters give neither the bit-depth row nor any
        /// acquisition row, and a null polarization type gives no polarization row, so the list can
        /// be empty.
        /// </summary>
        public TiffInfoDialog(ImageWritingCameraParameters parameters, PolarizationTransformType? polarizationTransformType)
        {
            Text = "Image Information";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 260);
            // The column widths add up to 150 + 130 = 280, which fits inside the 300-pixel client
            // width.
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            list.Columns.Add("Tag", 150);
            list.Columns.Add("Value", 130);
            if (parameters != null)
            {
                AddRow(list, "Bit Depth", parameters.BitDepth.ToString());
            }
            // A file without the acquisition tags gives the bit depth alone (binning is left at 0).
            if (parameters?.BinX > 0)
            {
                AddRow(list, "Exposure Time (us)", parameters.ExposureTime_us.ToString());
                AddRow(list, "Pixel Clock (Hz)", parameters.PixelClock_Hz.ToString());
                AddRow(list, "Binning X", parameters.BinX.ToString());
                AddRow(list, "Binning Y", parameters.BinY.ToString());
                AddRow(list, "ROI Origin X", parameters.ROIOriginX.ToString());
                AddRow(list, "ROI Origin Y", parameters.ROIOriginY.ToString());
                AddRow(list, "ROI Width", parameters.ROIPixelsX.ToString());
                AddRow(list, "ROI Height", parameters.ROIPixelsY.ToString());
                AddRow(list, "Taps Index", parameters.TapsIndex.ToString());
                AddRow(list, "Frame Number", parameters.FrameNumber.ToString());
                AddRow(list, "Image Version", parameters.ImageVersion.ToString());
            }
            if (polarizationTransformType.HasValue)
            {
                // Enum.ToString picks one of the names that share a value, so the text shown may
                // be any alias, for example RawImage or Unprocessed for the value 4.
                AddRow(list, "Polarization Image", polarizationTransformType.Value.ToString());
            }
            Controls.Add(list);
        }

        private static void AddRow(ListView list, string tag, string value)
        {
            // The first string becomes the item text under the Tag column and the second its
            // subitem under Value.
            list.Items.Add(new ListViewItem(new[] { tag, value }));
        }
    }
}
