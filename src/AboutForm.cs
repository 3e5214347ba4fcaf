/*
 * Shows a fixed-size About dialog built entirely in code. The constructor lays out a name, a
 * description, a version label and an OK button through InitializeComponent, then replaces the
 * version label's placeholder text with a string from MigrationHelper.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mcat
{
	/// <summary>
	/// Modal dialog showing the program's name and the assembly version.
	/// </summary>
	public class AboutForm : Form
	{
		/// <summary>
		/// Nothing in InitializeComponent assigns this, so it stays null and Dispose skips it;
		/// base.Dispose releases the labels and the button through Controls.
		/// </summary>
		private IContainer components;
		private Label lblName;
		private Label lblDescription;
		private Label lblVersion;
		private Button btnOK;

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.lblName = new Label ();
			this.lblDescription = new Label ();
			this.lblVersion = new Label ();
			this.btnOK = new Button ();
			// Layout is suspended while every control is set up and resumed once at the end, so
			// the form lays out in a single pass instead of after each property.
			this.SuspendLayout ();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Font = new Font ("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblName.Location = new Point (12, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size (56, 24);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "mcat";
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new Point (14, 44);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new Size (76, 13);
			this.lblDescription.TabIndex = 1;
			this.lblDescription.Text = "Media catalog";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new Point (14, 64);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new Size (45, 13);
			this.lblVersion.TabIndex = 2;
			this.lblVersion.Text = "Version";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point (177, 92);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size (75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// AboutForm
			// 
			// Enter and Esc both close the dialog.
			this.AcceptButton = this.btnOK;
			// With AutoScaleMode.Font, the form scales every position and size by the ratio of the
			// current font's size to this 6 by 13 design size.
			this.AutoScaleDimensions = new SizeF (6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size (264, 127);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.lblVersion);
			this.Controls.Add (this.lblDescription);
			this.Controls.Add (this.lblName);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About mcat";
			this.ResumeLayout (false);
			this.PerformLayout ();
		}

		public AboutForm ()
		{
			InitializeComponent ();
			// This must follow InitializeComponent, which creates lblVersion. AutoSize lets the
			// label widen to fit the longer text.
			lblVersion.Text = "Version " + new MigrationHelper ().CurrentAppVersion;
		}
	}
}
