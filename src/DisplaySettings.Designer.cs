namespace Thorlabs.TELDEVIA.SolneNo
{
    partial class DisplaySettings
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
            if (disposing && (components != null))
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
            this.gbPseudocolor = new System.Windows.Forms.GroupBox();
            this.cbPseudocolor = new System.Windows.Forms.ComboBox();
            this.gbDisplay = new System.Windows.Forms.GroupBox();
            this.checkBoxUseROI = new System.Windows.Forms.CheckBox();
            this.nudAutoScaleFrameInterval = new System.Windows.Forms.NumericUpDown();
            this.trackBarAutoScaleFrameInterval = new System.Windows.Forms.TrackBar();
            this.checkBoxEnableContinuousAutoScale = new System.Windows.Forms.CheckBox();
            this.bnAutoScale = new System.Windows.Forms.Button();
            this.bnResetDisplayRange = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.nudMaximumIntensity = new System.Windows.Forms.NumericUpDown();
            this.nudMinimumIntensity = new System.Windows.Forms.NumericUpDown();
            this.panelMain = new System.Windows.Forms.Panel();
            this.checkBoxFullScaleIndicators = new System.Windows.Forms.CheckBox();
            this.gbPseudocolor.SuspendLayout();
            this.gbDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoScaleFrameInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAutoScaleFrameInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximumIntensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumIntensity)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPseudocolor
            // 
            this.gbPseudocolor.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gbPseudocolor.Controls.Add(this.cbPseudocolor);
            this.gbPseudocolor.Location = new System.Drawing.Point(224, 8);
            this.gbPseudocolor.Name = "gbPseudocolor";
            this.gbPseudocolor.Size = new System.Drawing.Size(99, 57);
            this.gbPseudocolor.TabIndex = 33;
            this.gbPseudocolor.TabStop = false;
            this.gbPseudocolor.Text = "Pseudocolor";
            // 
            // cbPseudocolor
            // 
            this.cbPseudocolor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPseudocolor.FormattingEnabled = true;
            this.cbPseudocolor.Location = new System.Drawing.Point(9, 20);
            this.cbPseudocolor.Name = "cbPseudocolor";
            this.cbPseudocolor.Size = new System.Drawing.Size(82, 21);
            this.cbPseudocolor.TabIndex = 0;
            this.cbPseudocolor.SelectedIndexChanged += new System.EventHandler(cbPseudocolor_SelectedIndexChanged);
            // 
            // gbDisplay
            // 
            this.gbDisplay.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gbDisplay.Controls.Add(this.checkBoxUseROI);
            this.gbDisplay.Controls.Add(this.nudAutoScaleFrameInterval);
            this.gbDisplay.Controls.Add(this.trackBarAutoScaleFrameInterval);
            this.gbDisplay.Controls.Add(this.checkBoxEnableContinuousAutoScale);
            this.gbDisplay.Controls.Add(this.bnAutoScale);
            this.gbDisplay.Controls.Add(this.bnResetDisplayRange);
            this.gbDisplay.Controls.Add(this.label20);
            this.gbDisplay.Controls.Add(this.label19);
            this.gbDisplay.Controls.Add(this.nudMaximumIntensity);
            this.gbDisplay.Controls.Add(this.nudMinimumIntensity);
            this.gbDisplay.Location = new System.Drawing.Point(16, 8);
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.Size = new System.Drawing.Size(192, 154);
            this.gbDisplay.TabIndex = 32;
            this.gbDisplay.TabStop = false;
            this.gbDisplay.Text = "Display";
            // 
            // checkBoxUseROI
            // 
            this.checkBoxUseROI.AutoSize = true;
            this.checkBoxUseROI.Location = new System.Drawing.Point(10, 121);
            this.checkBoxUseROI.Name = "checkBoxUseROI";
            this.checkBoxUseROI.Size = new System.Drawing.Size(67, 17);
            this.checkBoxUseROI.TabIndex = 28;
            this.checkBoxUseROI.Text = "Use ROI";
            this.checkBoxUseROI.UseVisualStyleBackColor = true;
            this.checkBoxUseROI.CheckedChanged += new System.EventHandler(checkBoxUseROI_CheckedChanged);
            // 
            // nudAutoScaleFrameInterval
            // 
            this.nudAutoScaleFrameInterval.Location = new System.Drawing.Point(135, 142);
            this.nudAutoScaleFrameInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAutoScaleFrameInterval.Name = "nudAutoScaleFrameInterval";
            this.nudAutoScaleFrameInterval.Size = new System.Drawing.Size(45, 20);
            this.nudAutoScaleFrameInterval.TabIndex = 27;
            this.nudAutoScaleFrameInterval.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudAutoScaleFrameInterval.Visible = false;
            this.nudAutoScaleFrameInterval.ValueChanged += new System.EventHandler(nudAutoScaleFrameInterval_ValueChanged);
            // 
            // trackBarAutoScaleFrameInterval
            // 
            this.trackBarAutoScaleFrameInterval.AutoSize = false;
            this.trackBarAutoScaleFrameInterval.Location = new System.Drawing.Point(4, 141);
            this.trackBarAutoScaleFrameInterval.Maximum = 100;
            this.trackBarAutoScaleFrameInterval.Minimum = 1;
            this.trackBarAutoScaleFrameInterval.Name = "trackBarAutoScaleFrameInterval";
            this.trackBarAutoScaleFrameInterval.Size = new System.Drawing.Size(125, 20);
            this.trackBarAutoScaleFrameInterval.TabIndex = 26;
            this.trackBarAutoScaleFrameInterval.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarAutoScaleFrameInterval.Value = 5;
            this.trackBarAutoScaleFrameInterval.Visible = false;
            this.trackBarAutoScaleFrameInterval.Scroll += new System.EventHandler(trackBarAutoScaleFrameInterval_Scroll);
            // 
            // checkBoxEnableContinuousAutoScale
            // 
            this.checkBoxEnableContinuousAutoScale.AutoSize = true;
            this.checkBoxEnableContinuousAutoScale.Location = new System.Drawing.Point(10, 100);
            this.checkBoxEnableContinuousAutoScale.Name = "checkBoxEnableContinuousAutoScale";
            this.checkBoxEnableContinuousAutoScale.Size = new System.Drawing.Size(134, 17);
            this.checkBoxEnableContinuousAutoScale.TabIndex = 25;
            this.checkBoxEnableContinuousAutoScale.Text = "Continuous Auto-Scale";
            this.checkBoxEnableContinuousAutoScale.UseVisualStyleBackColor = true;
            this.checkBoxEnableContinuousAutoScale.CheckedChanged += new System.EventHandler(CheckBoxEnableContinuousAutoScale_CheckedChanged);
            // 
            // bnAutoScale
            // 
            this.bnAutoScale.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bnAutoScale.Location = new System.Drawing.Point(98, 70);
            this.bnAutoScale.Name = "bnAutoScale";
            this.bnAutoScale.Size = new System.Drawing.Size(82, 24);
            this.bnAutoScale.TabIndex = 24;
            this.bnAutoScale.Text = "Auto-Scale";
            this.bnAutoScale.UseVisualStyleBackColor = true;
            this.bnAutoScale.Click += new System.EventHandler(bnAutoScale_Click);
            // 
            // bnResetDisplayRange
            // 
            this.bnResetDisplayRange.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bnResetDisplayRange.Location = new System.Drawing.Point(98, 32);
            this.bnResetDisplayRange.Name = "bnResetDisplayRange";
            this.bnResetDisplayRange.Size = new System.Drawing.Size(82, 24);
            this.bnResetDisplayRange.TabIndex = 8;
            this.bnResetDisplayRange.Text = "Reset";
            this.bnResetDisplayRange.UseVisualStyleBackColor = true;
            this.bnResetDisplayRange.Click += new System.EventHandler(bnResetDisplayRange_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 58);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(69, 13);
            this.label20.TabIndex = 7;
            this.label20.Text = "Max Intensity";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(10, 18);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(66, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Min Intensity";
            // 
            // nudMaximumIntensity
            // 
            this.nudMaximumIntensity.Location = new System.Drawing.Point(10, 74);
            this.nudMaximumIntensity.Name = "nudMaximumIntensity";
            this.nudMaximumIntensity.Size = new System.Drawing.Size(82, 20);
            this.nudMaximumIntensity.TabIndex = 1;
            this.nudMaximumIntensity.ValueChanged += new System.EventHandler(nudMaxIntensity_ValueChanged);
            this.nudMaximumIntensity.Leave += new System.EventHandler(nudMaxIntensity_ValueChanged);
            // 
            // nudMinimumIntensity
            // 
            this.nudMinimumIntensity.Location = new System.Drawing.Point(10, 34);
            this.nudMinimumIntensity.Name = "nudMinimumIntensity";
            this.nudMinimumIntensity.Size = new System.Drawing.Size(82, 20);
            this.nudMinimumIntensity.TabIndex = 0;
            this.nudMinimumIntensity.ValueChanged += new System.EventHandler(nudMinIntensity_ValueChanged);
            this.nudMinimumIntensity.Leave += new System.EventHandler(nudMinIntensity_ValueChanged);
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelMain.Controls.Add(this.checkBoxFullScaleIndicators);
            this.panelMain.Controls.Add(this.gbDisplay);
            this.panelMain.Controls.Add(this.gbPseudocolor);
            this.panelMain.Location = new System.Drawing.Point(12, 13);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(339, 176);
            this.panelMain.TabIndex = 34;
            // 
            // checkBoxFullScaleIndicators
            // 
            this.checkBoxFullScaleIndicators.AutoSize = true;
            this.checkBoxFullScaleIndicators.Location = new System.Drawing.Point(214, 145);
            this.checkBoxFullScaleIndicators.Name = "checkBoxFullScaleIndicators";
            this.checkBoxFullScaleIndicators.Size = new System.Drawing.Size(118, 17);
            this.checkBoxFullScaleIndicators.TabIndex = 34;
            this.checkBoxFullScaleIndicators.Text = "Full-scale indicators";
            this.checkBoxFullScaleIndicators.UseVisualStyleBackColor = true;
            this.checkBoxFullScaleIndicators.CheckedChanged += new System.EventHandler(checkBoxFullScaleIndicators_CheckedChanged);
            // 
            // DisplaySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 202);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplaySettings";
            this.Text = "Display Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(DisplaySettings_FormClosing);
            this.gbPseudocolor.ResumeLayout(false);
            this.gbDisplay.ResumeLayout(false);
            this.gbDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoScaleFrameInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAutoScaleFrameInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximumIntensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumIntensity)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.GroupBox gbPseudocolor;
        private System.Windows.Forms.ComboBox cbPseudocolor;
        private System.Windows.Forms.GroupBox gbDisplay;
        private System.Windows.Forms.CheckBox checkBoxUseROI;
        private System.Windows.Forms.NumericUpDown nudAutoScaleFrameInterval;
        private System.Windows.Forms.TrackBar trackBarAutoScaleFrameInterval;
        private System.Windows.Forms.CheckBox checkBoxEnableContinuousAutoScale;
        private System.Windows.Forms.Button bnAutoScale;
        private System.Windows.Forms.Button bnResetDisplayRange;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown nudMaximumIntensity;
        private System.Windows.Forms.NumericUpDown nudMinimumIntensity;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.CheckBox checkBoxFullScaleIndicators;
    }
}
