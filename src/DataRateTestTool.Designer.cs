namespace Thorlabs.TELDEVIA.SolneNo
{
    partial class DataRateTestTool
    {
        #region methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataRateTestTool));
            this.panelMain = new System.Windows.Forms.Panel();
            this.pbDataRateFeedback = new System.Windows.Forms.PictureBox();
            this.tbUserTips = new System.Windows.Forms.TextBox();
            this.lblProgress = new System.Windows.Forms.Label();
            this.progressBarTesting = new System.Windows.Forms.ProgressBar();
            this.btnUseResult = new System.Windows.Forms.Button();
            this.btnCommunicationTestToggle = new System.Windows.Forms.Button();
            this.timerBandwidthSample = new System.Windows.Forms.Timer(this.components);
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDataRateFeedback)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelMain.Controls.Add(this.pbDataRateFeedback);
            this.panelMain.Controls.Add(this.tbUserTips);
            this.panelMain.Controls.Add(this.lblProgress);
            this.panelMain.Controls.Add(this.progressBarTesting);
            this.panelMain.Controls.Add(this.btnUseResult);
            this.panelMain.Controls.Add(this.btnCommunicationTestToggle);
            this.panelMain.Location = new System.Drawing.Point(13, 13);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(443, 339);
            this.panelMain.TabIndex = 0;
            // 
            // pbDataRateFeedback
            // 
            this.pbDataRateFeedback.BackColor = System.Drawing.Color.White;
            this.pbDataRateFeedback.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbDataRateFeedback.Location = new System.Drawing.Point(15, 171);
            this.pbDataRateFeedback.Name = "pbDataRateFeedback";
            this.pbDataRateFeedback.Size = new System.Drawing.Size(216, 58);
            this.pbDataRateFeedback.TabIndex = 15;
            this.pbDataRateFeedback.TabStop = false;
            this.pbDataRateFeedback.Paint += new System.Windows.Forms.PaintEventHandler(this.pbDataRateFeedback_Paint);
            // 
            // tbUserTips
            // 
            this.tbUserTips.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tbUserTips.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbUserTips.Location = new System.Drawing.Point(15, 15);
            this.tbUserTips.Multiline = true;
            this.tbUserTips.Name = "tbUserTips";
            this.tbUserTips.ReadOnly = true;
            this.tbUserTips.Size = new System.Drawing.Size(410, 140);
            this.tbUserTips.TabIndex = 14;
            this.tbUserTips.Text = resources.GetString("tbUserTips.Text");
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(13, 301);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(51, 13);
            this.lblProgress.TabIndex = 13;
            this.lblProgress.Text = "Progress:";
            // 
            // progressBarTesting
            // 
            this.progressBarTesting.Location = new System.Drawing.Point(149, 296);
            this.progressBarTesting.Name = "progressBarTesting";
            this.progressBarTesting.Size = new System.Drawing.Size(276, 23);
            this.progressBarTesting.Step = 1;
            this.progressBarTesting.TabIndex = 12;
            // 
            // btnUseResult
            // 
            this.btnUseResult.Location = new System.Drawing.Point(275, 202);
            this.btnUseResult.Name = "btnUseResult";
            this.btnUseResult.Size = new System.Drawing.Size(150, 37);
            this.btnUseResult.TabIndex = 4;
            this.btnUseResult.Text = "Use Result";
            this.btnUseResult.UseVisualStyleBackColor = true;
            this.btnUseResult.Click += new System.EventHandler(this.btnUseResult_Click);
            // 
            // btnCommunicationTestToggle
            // 
            this.btnCommunicationTestToggle.Location = new System.Drawing.Point(275, 161);
            this.btnCommunicationTestToggle.Name = "btnCommunicationTestToggle";
            this.btnCommunicationTestToggle.Size = new System.Drawing.Size(150, 37);
            this.btnCommunicationTestToggle.TabIndex = 3;
            this.btnCommunicationTestToggle.Text = "Start Test";
            this.btnCommunicationTestToggle.UseVisualStyleBackColor = true;
            this.btnCommunicationTestToggle.Click += new System.EventHandler(this.btnCommunicationTestToggle_Click);
            // 
            // timerBandwidthSample
            // 
            this.timerBandwidthSample.Interval = 200;
            // 
            // DataRateTestTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(468, 364);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataRateTestTool";
            this.Text = "Data Rate Test Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataRateTestTool_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.DataRateTestTool_VisibleChanged);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDataRateFeedback)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region fields

        private System.Windows.Forms.Button btnCommunicationTestToggle;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button btnUseResult;
        private System.Windows.Forms.Timer timerBandwidthSample;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar progressBarTesting;
        private System.Windows.Forms.TextBox tbUserTips;
        private System.Windows.Forms.PictureBox pbDataRateFeedback;

        #endregion
    }
}
