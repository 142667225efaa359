using System;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Lists the acquisition tags of the open TIFF page: bit depth, binning, ROI, exposure, pixel
    /// clock, taps, frame number, version and polarization.
    /// </summary>
    public class TiffInfoDialog : Form
    {
        private readonly ListView listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };

        public TiffInfoDialog(ImageWritingCameraParameters parameters, PolarizationTransformType? polarizationTransformType)
        {
            Text = "TIFF Information";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(300, 250);
            listView.Columns.Add("Tag", 140);
            listView.Columns.Add("Value", 150);
            Controls.Add(listView);
            AddRow("Bit depth", parameters.BitDepth);
            AddRow("Binning X", parameters.BinX);
            AddRow("Binning Y", parameters.BinY);
            AddRow("ROI origin X", parameters.ROIOriginX);
            AddRow("ROI origin Y", parameters.ROIOriginY);
            AddRow("ROI width", parameters.ROIPixelsX);
            AddRow("ROI height", parameters.ROIPixelsY);
            AddRow("Exposure time (µs)", parameters.ExposureTime_us);
            AddRow("Pixel clock (Hz)", parameters.PixelClock_Hz);
            AddRow("Taps", (int)Math.Pow(2, parameters.TapsIndex));
            AddRow("Frame number", parameters.FrameNumber);
            AddRow("Image version", parameters.ImageVersion);
            AddRow("Polarization", polarizationTransformType?.ToString() ?? "None");
        }

        private void AddRow(string tag, object value)
        {
            listView.Items.Add(new ListViewItem(new[] { tag, value.ToString() }));
        }
    }
}
