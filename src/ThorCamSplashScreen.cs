/*
 * Shows a borderless, screen-centred splash form with an image and a version label. Once the form
 * is shown, the label is moved onto the picture box and given the version text passed to the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public class ThorCamSplashScreen : Form
    {
        private IContainer components;
        private PictureBox pbSplashScreenImage;
        private Label lblThorCamInformation;

        public  string ThorCamVer { get; }

        public ThorCamSplashScreen(string thorCamVer)
        {
            ThorCamVer = thorCamVer;
            InitializeComponent();
        }

        private void ThorCamSplashScreen_Shown(object sender, EventArgs e)
        {
            // The label is reparented so that its transparent background shows the image beneath
            // it. Going through screen coordinates keeps the label at the same visual spot after
            // its parent changes from the form to the picture box.
            Point pointInScreenSpace = this.PointToScreen(lblThorCamInformation.Location);
            Point pointInPbSpace = pbSplashScreenImage.PointToClient(pointInScreenSpace);
            this.lblThorCamInformation.Parent = this.pbSplashScreenImage;
            this.lblThorCamInformation.Location = pointInPbSpace;
            this.lblThorCamInformation.BackColor = Color.Transparent;

            lblThorCamInformation.Text = "Version: " + ThorCamVer;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ThorCamSplashScreen));
            this.pbSplashScreenImage = new PictureBox();
            this.lblThorCamInformation = new Label();
            ((ISupportInitialize)this.pbSplashScreenImage).BeginInit();
            this.SuspendLayout();
            // 
            // pbSplashScreenImage
            // 
            this.pbSplashScreenImage.Image = Properties.Resources.ThorCam_SplashScreen;
            this.pbSplashScreenImage.Location = new Point(0, 0);
            this.pbSplashScreenImage.Margin = new Padding(4, 4, 4, 4);
            this.pbSplashScreenImage.Name = "pbSplashScreenImage";
            this.pbSplashScreenImage.Size = new Size(601, 342);
            this.pbSplashScreenImage.TabIndex = 0;
            this.pbSplashScreenImage.TabStop = false;
            // 
            // lblThorCamInformation
            // 
            this.lblThorCamInformation.AutoSize = true;
            this.lblThorCamInformation.BackColor = SystemColors.Control;
            this.lblThorCamInformation.ForeColor = Color.White;
            this.lblThorCamInformation.Location = new Point(29, 59);
            this.lblThorCamInformation.Margin = new Padding(4, 0, 4, 0);
            this.lblThorCamInformation.Name = "lblThorCamInformation";
            this.lblThorCamInformation.Size = new Size(0, 17);
            this.lblThorCamInformation.TabIndex = 1;
            // 
            // ThorCamSplashScreen
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.InactiveBorder;
            this.ClientSize = new Size(599, 340);
            this.Controls.Add(this.lblThorCamInformation);
            this.Controls.Add(this.pbSplashScreenImage);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "ThorCamSplashScreen";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ThorCamSplashScreen";
            this.Shown += new EventHandler(this.ThorCamSplashScreen_Shown);
            ((ISupportInitialize)this.pbSplashScreenImage).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
