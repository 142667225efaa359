namespace Thorlabs.TELDEVIA.SolneNo
{
    partial class LineProfileWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbProfileGraph = new System.Windows.Forms.PictureBox();
            this.lblMinimumIntensity = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.lblIntensityCaret = new System.Windows.Forms.Label();
            this.lblPixelCaret = new System.Windows.Forms.Label();
            this.lblMaximumIntensity = new System.Windows.Forms.Label();
            this.lblIntensityAxis = new System.Windows.Forms.Label();
            this.lblPixelAxis = new System.Windows.Forms.Label();
            this.lblMaxPixel = new System.Windows.Forms.Label();
            this.lblMinPixel = new System.Windows.Forms.Label();
            this.btnResetPixelAxis = new System.Windows.Forms.Button();
            this.btnResetIntensityAxis = new System.Windows.Forms.Button();
            this.btnResetBothAxis = new System.Windows.Forms.Button();
            this.cbDrawRedColorChannel = new System.Windows.Forms.CheckBox();
            this.cbDrawGreenColorChannel = new System.Windows.Forms.CheckBox();
            this.cbDrawBlueColorChannel = new System.Windows.Forms.CheckBox();
            this.panelColorSelection = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbProfileGraph)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelColorSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbProfileGraph
            // 
            this.pbProfileGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbProfileGraph.BackColor = System.Drawing.Color.White;
            this.pbProfileGraph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbProfileGraph.Location = new System.Drawing.Point(98, 12);
            this.pbProfileGraph.Name = "pbProfileGraph";
            this.pbProfileGraph.Size = new System.Drawing.Size(630, 211);
            this.pbProfileGraph.TabIndex = 0;
            this.pbProfileGraph.TabStop = false;
            this.pbProfileGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pbProfileGraph_Paint);
            this.pbProfileGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbProfileGraph_MouseDown);
            this.pbProfileGraph.MouseEnter += new System.EventHandler(this.pbProfileGraph_MouseEnter);
            this.pbProfileGraph.MouseLeave += new System.EventHandler(this.pbProfileGraph_MouseLeave);
            this.pbProfileGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbProfileGraph_MouseMove);
            this.pbProfileGraph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbProfileGraph_MouseUp);
            this.pbProfileGraph.Resize += new System.EventHandler(this.pbProfileGraph_Resize);
            // 
            // lblMinimumIntensity
            // 
            this.lblMinimumIntensity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMinimumIntensity.AutoSize = true;
            this.lblMinimumIntensity.Location = new System.Drawing.Point(8, 216);
            this.lblMinimumIntensity.Name = "lblMinimumIntensity";
            this.lblMinimumIntensity.Size = new System.Drawing.Size(13, 13);
            this.lblMinimumIntensity.TabIndex = 1;
            this.lblMinimumIntensity.Text = "0";
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.lblIntensityCaret);
            this.panelMain.Controls.Add(this.lblPixelCaret);
            this.panelMain.Controls.Add(this.lblMaximumIntensity);
            this.panelMain.Controls.Add(this.lblIntensityAxis);
            this.panelMain.Controls.Add(this.lblPixelAxis);
            this.panelMain.Controls.Add(this.lblMaxPixel);
            this.panelMain.Controls.Add(this.lblMinPixel);
            this.panelMain.Controls.Add(this.pbProfileGraph);
            this.panelMain.Controls.Add(this.lblMinimumIntensity);
            this.panelMain.Location = new System.Drawing.Point(12, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(793, 262);
            this.panelMain.TabIndex = 3;
            // 
            // lblIntensityCaret
            // 
            this.lblIntensityCaret.AutoSize = true;
            this.lblIntensityCaret.Location = new System.Drawing.Point(52, 109);
            this.lblIntensityCaret.Name = "lblIntensityCaret";
            this.lblIntensityCaret.Size = new System.Drawing.Size(97, 13);
            this.lblIntensityCaret.TabIndex = 9;
            this.lblIntensityCaret.Text = "HiddenInPlainSight";
            // 
            // lblPixelCaret
            // 
            this.lblPixelCaret.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblPixelCaret.AutoSize = true;
            this.lblPixelCaret.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            this.lblPixelCaret.Location = new System.Drawing.Point(345, 226);
            this.lblPixelCaret.Name = "lblPixelCaret";
            this.lblPixelCaret.Size = new System.Drawing.Size(137, 15);
            this.lblPixelCaret.TabIndex = 8;
            this.lblPixelCaret.Text = "No Image Data Available";
            // 
            // lblMaximumIntensity
            // 
            this.lblMaximumIntensity.AutoSize = true;
            this.lblMaximumIntensity.Location = new System.Drawing.Point(8, 6);
            this.lblMaximumIntensity.Name = "lblMaximumIntensity";
            this.lblMaximumIntensity.Size = new System.Drawing.Size(37, 13);
            this.lblMaximumIntensity.TabIndex = 7;
            this.lblMaximumIntensity.Text = "16384";
            // 
            // lblIntensityAxis
            // 
            this.lblIntensityAxis.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblIntensityAxis.AutoSize = true;
            this.lblIntensityAxis.Location = new System.Drawing.Point(734, 109);
            this.lblIntensityAxis.Name = "lblIntensityAxis";
            this.lblIntensityAxis.Size = new System.Drawing.Size(46, 13);
            this.lblIntensityAxis.TabIndex = 6;
            this.lblIntensityAxis.Text = "Intensity";
            // 
            // lblPixelAxis
            // 
            this.lblPixelAxis.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblPixelAxis.AutoSize = true;
            this.lblPixelAxis.Location = new System.Drawing.Point(379, 242);
            this.lblPixelAxis.Name = "lblPixelAxis";
            this.lblPixelAxis.Size = new System.Drawing.Size(69, 13);
            this.lblPixelAxis.TabIndex = 5;
            this.lblPixelAxis.Text = "Pixel Number";
            // 
            // lblMaxPixel
            // 
            this.lblMaxPixel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxPixel.AutoSize = true;
            this.lblMaxPixel.Location = new System.Drawing.Point(727, 242);
            this.lblMaxPixel.Name = "lblMaxPixel";
            this.lblMaxPixel.Size = new System.Drawing.Size(31, 13);
            this.lblMaxPixel.TabIndex = 4;
            this.lblMaxPixel.Text = "9999";
            // 
            // lblMinPixel
            // 
            this.lblMinPixel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMinPixel.AutoSize = true;
            this.lblMinPixel.Location = new System.Drawing.Point(94, 242);
            this.lblMinPixel.Name = "lblMinPixel";
            this.lblMinPixel.Size = new System.Drawing.Size(13, 13);
            this.lblMinPixel.TabIndex = 3;
            this.lblMinPixel.Text = "0";
            // 
            // btnResetPixelAxis
            // 
            this.btnResetPixelAxis.Location = new System.Drawing.Point(116, 286);
            this.btnResetPixelAxis.Name = "btnResetPixelAxis";
            this.btnResetPixelAxis.Size = new System.Drawing.Size(119, 23);
            this.btnResetPixelAxis.TabIndex = 4;
            this.btnResetPixelAxis.Text = "Reset Pixel Axis";
            this.btnResetPixelAxis.UseVisualStyleBackColor = true;
            this.btnResetPixelAxis.Click += new System.EventHandler(this.btnResetPixelAxis_Click);
            // 
            // btnResetIntensityAxis
            // 
            this.btnResetIntensityAxis.Location = new System.Drawing.Point(241, 286);
            this.btnResetIntensityAxis.Name = "btnResetIntensityAxis";
            this.btnResetIntensityAxis.Size = new System.Drawing.Size(119, 23);
            this.btnResetIntensityAxis.TabIndex = 5;
            this.btnResetIntensityAxis.Text = "Reset Intensity Axis";
            this.btnResetIntensityAxis.UseVisualStyleBackColor = true;
            this.btnResetIntensityAxis.Click += new System.EventHandler(this.btnResetIntensityAxis_Click);
            // 
            // btnResetBothAxis
            // 
            this.btnResetBothAxis.Location = new System.Drawing.Point(366, 286);
            this.btnResetBothAxis.Name = "btnResetBothAxis";
            this.btnResetBothAxis.Size = new System.Drawing.Size(119, 23);
            this.btnResetBothAxis.TabIndex = 6;
            this.btnResetBothAxis.Text = "Reset Both Axis";
            this.btnResetBothAxis.UseVisualStyleBackColor = true;
            this.btnResetBothAxis.Click += new System.EventHandler(this.btnResetBothAxis_Click);
            // 
            // cbDrawRedColorChannel
            // 
            this.cbDrawRedColorChannel.AutoSize = true;
            this.cbDrawRedColorChannel.Location = new System.Drawing.Point(15, 9);
            this.cbDrawRedColorChannel.Name = "cbDrawRedColorChannel";
            this.cbDrawRedColorChannel.Size = new System.Drawing.Size(46, 17);
            this.cbDrawRedColorChannel.TabIndex = 0;
            this.cbDrawRedColorChannel.Text = "Red";
            this.cbDrawRedColorChannel.UseVisualStyleBackColor = true;
            this.cbDrawRedColorChannel.CheckedChanged += new System.EventHandler(this.cbDrawRedColorChannel_CheckedChanged);
            // 
            // cbDrawGreenColorChannel
            // 
            this.cbDrawGreenColorChannel.AutoSize = true;
            this.cbDrawGreenColorChannel.Location = new System.Drawing.Point(68, 9);
            this.cbDrawGreenColorChannel.Name = "cbDrawGreenColorChannel";
            this.cbDrawGreenColorChannel.Size = new System.Drawing.Size(55, 17);
            this.cbDrawGreenColorChannel.TabIndex = 1;
            this.cbDrawGreenColorChannel.Text = "Green";
            this.cbDrawGreenColorChannel.UseVisualStyleBackColor = true;
            this.cbDrawGreenColorChannel.CheckedChanged += new System.EventHandler(this.cbDrawGreenColorChannel_CheckedChanged);
            // 
            // cbDrawBlueColorChannel
            // 
            this.cbDrawBlueColorChannel.AutoSize = true;
            this.cbDrawBlueColorChannel.Location = new System.Drawing.Point(129, 9);
            this.cbDrawBlueColorChannel.Name = "cbDrawBlueColorChannel";
            this.cbDrawBlueColorChannel.Size = new System.Drawing.Size(47, 17);
            this.cbDrawBlueColorChannel.TabIndex = 2;
            this.cbDrawBlueColorChannel.Text = "Blue";
            this.cbDrawBlueColorChannel.UseVisualStyleBackColor = true;
            this.cbDrawBlueColorChannel.CheckedChanged += new System.EventHandler(this.cbDrawBlueColorChannel_CheckedChanged);
            // 
            // panelColorSelection
            // 
            this.panelColorSelection.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.panelColorSelection.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.panelColorSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelColorSelection.Controls.Add(this.cbDrawRedColorChannel);
            this.panelColorSelection.Controls.Add(this.cbDrawGreenColorChannel);
            this.panelColorSelection.Controls.Add(this.cbDrawBlueColorChannel);
            this.panelColorSelection.Location = new System.Drawing.Point(509, 279);
            this.panelColorSelection.Name = "panelColorSelection";
            this.panelColorSelection.Size = new System.Drawing.Size(185, 36);
            this.panelColorSelection.TabIndex = 8;
            // 
            // LineProfileWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(817, 321);
            this.Controls.Add(this.panelColorSelection);
            this.Controls.Add(this.btnResetBothAxis);
            this.Controls.Add(this.btnResetIntensityAxis);
            this.Controls.Add(this.btnResetPixelAxis);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LineProfileWindow";
            this.Text = "LineProfileWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LineProfileWindow_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.LineProfileWindow_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pbProfileGraph)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelColorSelection.ResumeLayout(false);
            this.panelColorSelection.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbProfileGraph;
        private System.Windows.Forms.Label lblMinimumIntensity;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label lblMaxPixel;
        private System.Windows.Forms.Label lblMinPixel;
        private System.Windows.Forms.Label lblPixelAxis;
        private System.Windows.Forms.Label lblIntensityAxis;
        private System.Windows.Forms.Label lblMaximumIntensity;
        private System.Windows.Forms.Label lblPixelCaret;
        private System.Windows.Forms.Label lblIntensityCaret;
        private System.Windows.Forms.Button btnResetPixelAxis;
        private System.Windows.Forms.Button btnResetIntensityAxis;
        private System.Windows.Forms.Button btnResetBothAxis;
        private System.Windows.Forms.CheckBox cbDrawRedColorChannel;
        private System.Windows.Forms.CheckBox cbDrawBlueColorChannel;
        private System.Windows.Forms.CheckBox cbDrawGreenColorChannel;
        private System.Windows.Forms.Panel panelColorSelection;
    }
}
