using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamCore;
using uc480.Defines;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Settings of the uc480 live window: image type, trigger, scaler read-backs, long-term exposure,
    /// frames received and the reset of all camera settings.
    /// </summary>
    public sealed class IDSSettingsDialog : Form
    {
        /// <summary>
        /// The live window whose camera settings this dialog reads and changes.
        /// </summary>
        private readonly IDSLiveWindow host;
        private readonly IDSLiveWindowLockableSharedData sharedData;
        private readonly IMessageReporter messageReporter;
        private readonly GroupBox gbImageType = new GroupBox { Text = "Image type", Location = new Point(8, 8), Size = new Size(290, 100) };
        private readonly RadioButton rb8Bit = new RadioButton { Text = "8 bit", Location = new Point(10, 20), AutoSize = true };
        private readonly RadioButton rb10Bit = new RadioButton { Text = "10 bit monochrome", Location = new Point(10, 44), AutoSize = true };
        private readonly RadioButton rb12Bit = new RadioButton { Text = "12 bit monochrome", Location = new Point(10, 68), AutoSize = true };
        private readonly ComboBox cbTriggerMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 10), Width = 170 };
        /// <summary>
        /// Timeout range in milliseconds: 1 ms up to 3,600,000 ms, which is one hour.
        /// </summary>
        private readonly NumericUpDown nudTriggerTimeout = new NumericUpDown { Location = new Point(110, 40), Width = 100, Minimum = 1, Maximum = 3600000 };
        private readonly Label lblLongTerm = new Label { Location = new Point(10, 110), Size = new Size(280, 40) };
        private readonly Label lblScaler = new Label { Location = new Point(10, 10), Size = new Size(280, 110) };
        private readonly Label lblFramesReceived = new Label { Location = new Point(10, 120), AutoSize = true, Text = "Frames received: 0" };
        private bool isLongTermEnabled;

        public IDSSettingsDialog(IDSLiveWindow host, IDSLiveWindowLockableSharedData sharedData, IMessageReporter messageReporter)
        {
            this.host = host;
            this.sharedData = sharedData;
            this.messageReporter = messageReporter;
            Text = "Camera Settings";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(320, 230);

            gbImageType.Controls.AddRange(new Control[] { rb8Bit, rb10Bit, rb12Bit });
            foreach (RadioButton radioButton in new[] { rb8Bit, rb10Bit, rb12Bit })
            {
                radioButton.Click += (sender, args) => ChangeImageType();
            }
            var btnReset = new Button { Text = "Reset all camera settings", Location = new Point(8, 150), Width = 200 };
            btnReset.Click += (sender, args) => ResetCameraSettings();
            var imageTab = new TabPage("Image");
            imageTab.Controls.AddRange(new Control[] { gbImageType, lblFramesReceived, btnReset });

            // Distinct drops enum names that share a value, so no mode is listed twice; Off is
            // never offered here.
            foreach (TriggerMode mode in Enum.GetValues(typeof(TriggerMode)).Cast<TriggerMode>().Distinct().Where(m => m != TriggerMode.Off))
            {
                cbTriggerMode.Items.Add(mode);
            }
            var btnApplyTrigger = new Button { Text = "Apply", Location = new Point(110, 72), Width = 80 };
            // The timeout is passed as whole milliseconds, already kept within the control's
            // range.
            btnApplyTrigger.Click += (sender, args) =>
                host.SetHostTriggerParameters((int) nudTriggerTimeout.Value, (TriggerMode) cbTriggerMode.SelectedItem);
            var triggerTab = new TabPage("Trigger");
            triggerTab.Controls.AddRange(new Control[]
            {
                new Label { Text = "Trigger mode", Location = new Point(10, 13), AutoSize = true }, cbTriggerMode,
                new Label { Text = "Timeout (ms)", Location = new Point(10, 43), AutoSize = true }, nudTriggerTimeout,
                btnApplyTrigger, lblLongTerm
            });

            var btnRefresh = new Button { Text = "Refresh", Location = new Point(10, 125), Width = 80 };
            btnRefresh.Click += (sender, args) => Init_Tabs();
            var scalerTab = new TabPage("Scaler");
            scalerTab.Controls.AddRange(new Control[] { lblScaler, btnRefresh });

            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.AddRange(new[] { imageTab, triggerTab, scalerTab });
            Controls.Add(tabs);
            // Reads the values again each time the dialog is shown, so changes made while it was
            // hidden appear.
            VisibleChanged += (sender, args) =>
            {
                if (Visible)
                {
                    Init_Tabs();
                }
            };
            // Fills the tabs once before the first show.
            Init_Tabs();
        }

        /// <summary>
        /// True while a trigger mode is armed; the long-term exposure range applies then.
        /// </summary>
        public bool IsLongTermEnabled
        {
            get => isLongTermEnabled;
            set
            {
                isLongTermEnabled = value;
                UpdateLongTermLabel();
            }
        }

        /// <summary>
        /// Turns the whole image type group on or off, covering all three choices at once.
        /// </summary>
        public void EnableImageTypeSettings(bool enabled)
        {
            gbImageType.Enabled = enabled;
        }

        /// <summary>
        /// Reads the image type, trigger and scaler values back from the camera and the window.
        /// </summary>
        public void Init_Tabs()
        {
            host.GetHostTriggerParameters(out int timeoutMS, out TriggerMode triggerMode);
            // NumericUpDown.Value throws outside Minimum..Maximum, so the timeout is clamped
            // first: 0 becomes 1, 5,000,000 becomes 3,600,000.
            nudTriggerTimeout.Value = Math.Max(nudTriggerTimeout.Minimum, Math.Min(nudTriggerTimeout.Maximum, timeoutMS));
            cbTriggerMode.SelectedItem = triggerMode;

            // The camera is shared with the live window and is read only under this lock. A null
            // camera returns here and leaves the image type, scaler and long-term texts unchanged.
            lock (sharedData)
            {
                uc480.Camera camera = sharedData.camera;
                if (camera == null)
                {
                    return;
                }

                camera.PixelFormat.Get(out ColorMode colorMode);
                camera.Information.GetSensorInfo(out uc480.Types.SensorInfo sensorInfo);
                bool isColorSensor = sensorInfo.SensorColorMode != SensorColorMode.Monochrome;
                rb8Bit.Text = isColorSensor ? "8 bit colour" : "8 bit monochrome";
                // Any mode other than Mono12 counts as 8 bit. Mono12 is split by the window's
                // relevant bits: 10 means 10 bit, any other value means 12 bit.
                rb8Bit.Checked = colorMode != ColorMode.Mono12;
                rb10Bit.Checked = colorMode == ColorMode.Mono12 && host.RelevantBits == 10;
                rb12Bit.Checked = colorMode == ColorMode.Mono12 && host.RelevantBits != 10;

                camera.Size.AOI.Get(out Rectangle aoi);
                camera.Size.Binning.Get(out BinningMode binning);
                camera.Size.Subsampling.Get(out SubsamplingMode subsampling);
                // Only the scaler status is checked; a failure shows as not supported rather than
                // as an error.
                Status scalerStatus = camera.Size.SensorScaler.Get(out SensorScalerMode scalerMode, out double scaleFactor);
                // The factor is shown with up to two decimals: 1.5 shows as "1.5", 2.0 as "2".
                lblScaler.Text = $"Area of interest: X = {aoi.X}, Y = {aoi.Y}, {aoi.Width} x {aoi.Height}\n" +
                                 $"Sensor: {sensorInfo.MaxSize.Width} x {sensorInfo.MaxSize.Height}\n" +
                                 $"Binning: {binning}\nSubsampling: {subsampling}\n" +
                                 (scalerStatus == Status.Success ? $"Sensor scaler: {scalerMode}, factor {scaleFactor:0.##}" : "Sensor scaler: not supported");
            }

            UpdateLongTermLabel();
        }

        public void UpdateNumberOfFrames(ulong numberOfFrames, bool isRecordingDialogClosed)
        {
            lblFramesReceived.Text = "Frames received: " + numberOfFrames + (isRecordingDialogClosed ? string.Empty : " (recording dialog open)");
        }

        private void UpdateLongTermLabel()
        {
            lblLongTerm.Enabled = isLongTermEnabled;
            // The range is shown with up to three decimals, for example "0.5 to 2000 ms".
            lblLongTerm.Text = "Long-term exposure (trigger modes): " +
                               (isLongTermEnabled ? $"{sharedData.triggerRangeEXP.Minimum:0.###} to {sharedData.triggerRangeEXP.Maximum:0.###} ms" : "off");
        }

        /// <summary>
        /// Click runs after the radio button has checked itself, so Checked already shows the new
        /// choice. Both 10 and 12 bit use Mono12 and differ only in the bit count given to the
        /// window.
        /// </summary>
        private void ChangeImageType()
        {
            ColorMode mode = rb8Bit.Checked ? ColorMode.BGR8Packed : ColorMode.Mono12;
            int bits = rb8Bit.Checked ? 8 : rb10Bit.Checked ? 10 : 12;
            try
            {
                host.SetCameraColorMode(mode, bits);
                lock (sharedData)
                {
                    // New image memory is allocated only after the format was accepted. A failed
                    // Set or Allocate is reported with its status, and neither is retried.
                    Status status = sharedData.camera.PixelFormat.Set(mode);
                    if (status == Status.Success)
                    {
                        status = sharedData.camera.Memory.Allocate();
                    }
                    if (status != Status.Success)
                    {
                        messageReporter.ReportMessage("Error changing the image type: " + IDSReturnCodes.GetPublicMessage(status),
                            IDSReturnCodes.GetPrivateMessage(status), MessageTypeHint.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported, not rethrown, so a failed change leaves the dialog
                // open.
                messageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
            }
        }

        private void ResetCameraSettings()
        {
            // Only an explicit OK resets; Cancel or closing the box leaves every setting
            // unchanged.
            if (MessageBox.Show(this, "Reset all camera settings to their defaults? The live window reopens.", "Reset",
                    MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            try
            {
                host.ResetAllCameraSettings();
            }
            catch (Exception ex)
            {
                messageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.Error);
            }
        }
    }
}
