/*
 * Runs a tally-counter window that counts clicks only while active. Turning IsActive on zeroes the
 * count, asks the plugin host to clear its counter points, and shows the window; turning it off
 * hides it. AddClick is ignored while inactive. Closing the window from its title bar is cancelled
 * while active, so the form is only hidden and can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
	public class ClickCounterDialog : Form
	{
		private int count;

		bool isActive;

		public ClickCounterDialog()
		{
			InitializeComponent();
		}

		public bool IsActive
		{
			get { return isActive; }
			set
			{
				isActive = value;
				if (isActive)
				{
					// The reset handler is reused with null arguments, so each activation clears
					// both the local tally and the host's points.
					bnReset_Click( null, null );
					Show();
				}
				else
				{
					Hide();
				}
			}
		}

		public void AddClick()
		{
			if (isActive)
			{
				++count;
				UpdateLabel();
			}
		}

		private void bnClose_Click( object sender, EventArgs e )
		{
			IsActive = false;
		}

		private void bnReset_Click( object sender, EventArgs e )
		{
			count = 0;
			UpdateLabel();

			PluginEvents.Plugin_ResetClickCounterPoints( (IPluginHost_v1)(object)Owner);
		}

		private void ClickCounterDialog_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Cancel only when active, turning a close into a hide; a close while already inactive
			// goes ahead.
			e.Cancel = IsActive;

			IsActive = false;
			PluginEvents.Plugin_RepaintDisplay((IPluginHost_v1)(object)Owner);
		}

		private void UpdateLabel()
		{
			lbCount.Text = count.ToString();
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private Label lbCount;
		private Button bnReset;
		private Button bnClose;
		private Label label2;
		private Panel panel1;

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			label1 = new Label();
			lbCount = new Label();
			bnReset = new Button();
			bnClose = new Button();
			label2 = new Label();
			panel1 = new Panel();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			label1.Location = new Point( 24, 26 );
			label1.Name = "label1";
			label1.Size = new Size( 153, 25 );
			label1.TabIndex = 0;
			label1.Text = "Current Tally : ";
			// 
			// lbCount
			// 
			lbCount.AutoSize = true;
			lbCount.Font = new System.Drawing.Font( "Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			lbCount.Location = new Point( 172, 26 );
			lbCount.Name = "lbCount";
			lbCount.Size = new Size( 24, 25 );
			lbCount.TabIndex = 1;
			lbCount.Text = "0";
			// 
			// bnReset
			// 
			bnReset.Location = new Point( 44, 110 );
			bnReset.Name = "bnReset";
			bnReset.Size = new Size( 75, 23 );
			bnReset.TabIndex = 2;
			bnReset.Text = "Reset";
			bnReset.UseVisualStyleBackColor = true;
			bnReset.Click += bnReset_Click;
			// 
			// bnClose
			// 
			bnClose.Location = new Point( 134, 110 );
			bnClose.Name = "bnClose";
			bnClose.Size = new Size( 75, 23 );
			bnClose.TabIndex = 3;
			bnClose.Text = "Close";
			bnClose.UseVisualStyleBackColor = true;
			bnClose.Click += bnClose_Click;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point( 26, 76 );
			label2.Name = "label2";
			label2.Size = new Size( 183, 13 );
			label2.TabIndex = 4;
			label2.Text = "Note : Shift-Left Click image to count.";
			// 
			// panel1
			// 
			panel1.BackColor = SystemColors.Control;
			panel1.BorderStyle = BorderStyle.FixedSingle;
			panel1.Controls.Add( bnClose );
			panel1.Controls.Add( label2 );
			panel1.Controls.Add( label1 );
			panel1.Controls.Add( lbCount );
			panel1.Controls.Add( bnReset );
			panel1.Location = new Point( 12, 12 );
			panel1.Name = "panel1";
			panel1.Size = new Size( 241, 160 );
			panel1.TabIndex = 5;
			// 
			// ClickCounterDialog
			// 
			AutoScaleDimensions = new SizeF( 6F, 13F );
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size( 265, 182 );
			Controls.Add( panel1 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ClickCounterDialog";
			Text = "Tally Counter";
			FormClosing += ClickCounterDialog_FormClosing;
			panel1.ResumeLayout( false );
			panel1.PerformLayout();
			ResumeLayout( false );
		}
		#endregion
	}
}
