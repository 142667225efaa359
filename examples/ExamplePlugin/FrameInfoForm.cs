using System;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace SolneNo.Examples
{
    /// <summary>
    /// The example plugin's window: the host's frame number and image size, and buttons that send
    /// the plugin requests to the host. It listens to the host while its handle exists.
    /// </summary>
    public class FrameInfoForm : Form
    {
        private readonly IPluginHost_v1 host;
        private readonly Label frameLabel = new Label { AutoSize = true, Text = "Frame: -" };
        private readonly Label sizeLabel = new Label { AutoSize = true, Text = "Image: -" };
        private Size imageSize = new Size(640, 480);

        public FrameInfoForm(IPluginHost_v1 host)
        {
            this.host = host;
            Name = "FrameInfoForm";
            Text = "Frame info - " + host.HostName();
            ClientSize = new Size(340, 64);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.Add(frameLabel);
            panel.Controls.Add(sizeLabel);
            panel.SetFlowBreak(sizeLabel, true);
            AddButton(panel, "Snapshot", () => PluginEvents.Plugin_PerformSnapshot(host));
            AddButton(panel, "Start video", () => PluginEvents.Plugin_StartVideo(host));
            AddButton(panel, "Stop video", () => PluginEvents.Plugin_StopVideo(host));
            AddButton(panel, "Overlay", () => PluginEvents.Plugin_OverlayBitmap(host, CreateOverlay()));
            Controls.Add(panel);
        }

        /// <summary>
        /// A transparent bitmap of the image size with a frame around its edge (a new one each
        /// time: the host owns and disposes it).
        /// </summary>
        public Bitmap CreateOverlay()
        {
            var overlay = new Bitmap(imageSize.Width, imageSize.Height);
            int width = Math.Max(4, Math.Min(imageSize.Width, imageSize.Height) / 50);
            using (Graphics g = Graphics.FromImage(overlay))
            using (var pen = new Pen(Color.Lime, width))
            {
                g.DrawRectangle(pen, width / 2, width / 2, imageSize.Width - width, imageSize.Height - width);
            }
            return overlay;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The hosts own their plugin windows; this one closes with its host.
            if (Owner != null)
            {
                Owner.FormClosed += (sender, args) => Close();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            PluginEvents.Plugin_UpdateFrameEvent += OnFrame;
            PluginEvents.Plugin_UpdateBitmapEvent += OnBitmap;
            PluginEvents.Plugin_UpdateDataEvent += OnData;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            PluginEvents.Plugin_UpdateFrameEvent -= OnFrame;
            PluginEvents.Plugin_UpdateBitmapEvent -= OnBitmap;
            PluginEvents.Plugin_UpdateDataEvent -= OnData;
            base.OnHandleDestroyed(e);
        }

        private void AddButton(FlowLayoutPanel panel, string text, Action request)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) => request();
            panel.Controls.Add(button);
        }

        private void OnFrame(IPluginHost_v1 sender, uint frameNumber)
        {
            if (sender == host)
            {
                BeginInvoke(new Action(() => frameLabel.Text = "Frame: " + frameNumber));
            }
        }

        private void OnBitmap(IPluginHost_v1 sender, Bitmap bitmap, uint frameNumber)
        {
            OnFrame(sender, frameNumber);
        }

        private void OnData(IPluginHost_v1 sender, ImageData data)
        {
            if (sender == host)
            {
                imageSize = new Size(data.Width, data.Height);
                BeginInvoke(new Action(() => sizeLabel.Text = "Image: " + data.Width + " x " + data.Height));
            }
        }
    }
}
