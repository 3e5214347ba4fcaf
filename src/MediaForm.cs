/*
 * Edits one media's fields in a modal dialog. The constructor lays out label and field pairs
 * through InitializeComponent and fills the type list from the MEDIA_TYPES configuration entry;
 * the caller sets the Media properties, calls ShowDialog and reads them back when the result is
 * OK. The two buttons close the dialog with their DialogResult, and Enter and Esc trigger them
 * through AcceptButton and CancelButton, except that Enter inside the notes box stays in the box.
 * Every value goes in and comes out as raw text, with no parsing or checking here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mcat
{
	/// <summary>
	/// Modal dialog to enter or edit a media: type, title, storage, storage index, tags (one
	/// comma-separated string) and notes. Each property reads and writes its control directly, so
	/// values set before ShowDialog are shown and the typed values are read back after OK.
	/// </summary>
	public class MediaForm : Form
	{
		/// <summary>
		/// Nothing in InitializeComponent assigns this, so it stays null and Dispose skips it;
		/// base.Dispose releases the controls through Controls.
		/// </summary>
		private IContainer components;
		private Label lblType;
		private ComboBox cboType;
		private Label lblTitle;
		private TextBox txtTitle;
		private Label lblStorage;
		private TextBox txtStorage;
		private Label lblStorageIndex;
		private TextBox txtStorageIndex;
		private Label lblTags;
		private TextBox txtTags;
		private Label lblNotes;
		private TextBox txtNotes;
		private Button btnOK;
		private Button btnCancel;

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.lblType = new Label ();
			this.cboType = new ComboBox ();
			this.lblTitle = new Label ();
			this.txtTitle = new TextBox ();
			this.lblStorage = new Label ();
			this.txtStorage = new TextBox ();
			this.lblStorageIndex = new Label ();
			this.txtStorageIndex = new TextBox ();
			this.lblTags = new Label ();
			this.txtTags = new TextBox ();
			this.lblNotes = new Label ();
			this.txtNotes = new TextBox ();
			this.btnOK = new Button ();
			this.btnCancel = new Button ();
			this.SuspendLayout ();
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new Point (12, 15);
			this.lblType.Name = "lblType";
			this.lblType.Size = new Size (34, 13);
			// Each label's TabIndex is one below its field's, so the & mnemonic in the label text
			// (Alt+T here) moves focus to cboType; renumbering must keep every pair adjacent.
			this.lblType.TabIndex = 0;
			this.lblType.Text = "&Type:";
			// 
			// cboType
			// 
			// DropDown rather than DropDownList, so a type that is not among the configured
			// options can still be shown and typed.
			this.cboType.DropDownStyle = ComboBoxStyle.DropDown;
			// Every field starts at x 96, to the right of the widest label: Storage index starts
			// at x 12 with width 76 and ends at 88.
			this.cboType.Location = new Point (96, 12);
			this.cboType.Name = "cboType";
			this.cboType.Size = new Size (256, 21);
			this.cboType.TabIndex = 1;
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new Point (12, 42);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size (30, 13);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "T&itle:";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new Point (96, 39);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new Size (256, 20);
			this.txtTitle.TabIndex = 3;
			// 
			// lblStorage
			// 
			this.lblStorage.AutoSize = true;
			this.lblStorage.Location = new Point (12, 68);
			this.lblStorage.Name = "lblStorage";
			this.lblStorage.Size = new Size (47, 13);
			this.lblStorage.TabIndex = 4;
			this.lblStorage.Text = "&Storage:";
			// 
			// txtStorage
			// 
			this.txtStorage.Location = new Point (96, 65);
			this.txtStorage.Name = "txtStorage";
			this.txtStorage.Size = new Size (256, 20);
			this.txtStorage.TabIndex = 5;
			// 
			// lblStorageIndex
			// 
			this.lblStorageIndex.AutoSize = true;
			this.lblStorageIndex.Location = new Point (12, 94);
			this.lblStorageIndex.Name = "lblStorageIndex";
			this.lblStorageIndex.Size = new Size (76, 13);
			this.lblStorageIndex.TabIndex = 6;
			this.lblStorageIndex.Text = "Storage in&dex:";
			// 
			// txtStorageIndex
			// 
			this.txtStorageIndex.Location = new Point (96, 91);
			this.txtStorageIndex.Name = "txtStorageIndex";
			this.txtStorageIndex.Size = new Size (120, 20);
			this.txtStorageIndex.TabIndex = 7;
			// 
			// lblTags
			// 
			this.lblTags.AutoSize = true;
			this.lblTags.Location = new Point (12, 120);
			this.lblTags.Name = "lblTags";
			this.lblTags.Size = new Size (34, 13);
			this.lblTags.TabIndex = 8;
			this.lblTags.Text = "T&ags:";
			// 
			// txtTags
			// 
			this.txtTags.Location = new Point (96, 117);
			this.txtTags.Name = "txtTags";
			this.txtTags.Size = new Size (256, 20);
			this.txtTags.TabIndex = 9;
			// 
			// lblNotes
			// 
			this.lblNotes.AutoSize = true;
			this.lblNotes.Location = new Point (12, 146);
			this.lblNotes.Name = "lblNotes";
			this.lblNotes.Size = new Size (38, 13);
			this.lblNotes.TabIndex = 10;
			this.lblNotes.Text = "&Notes:";
			// 
			// txtNotes
			// 
			// Enter starts a new line in the notes instead of pressing OK.
			this.txtNotes.AcceptsReturn = true;
			this.txtNotes.Location = new Point (96, 143);
			// Multiline is what lets AcceptsReturn and the vertical scroll bar take effect; a
			// single-line box ignores both.
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.ScrollBars = ScrollBars.Vertical;
			// A height of 90 runs the notes from y 143 to 233, leaving 12 pixels above the buttons
			// at y 245.
			this.txtNotes.Size = new Size (256, 90);
			this.txtNotes.TabIndex = 11;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			// The buttons' right edge, 277 + 75 = 352, lines up with the fields' right edge, 96 +
			// 256 = 352.
			this.btnOK.Location = new Point (196, 245);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size (75, 23);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point (277, 245);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size (75, 23);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// MediaForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF (6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			// The width 364 is the 352 right edge plus a 12-pixel margin; the height 280 is the
			// buttons' bottom, 245 + 23 = 268, plus 12.
			this.ClientSize = new Size (364, 280);
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.txtNotes);
			this.Controls.Add (this.lblNotes);
			this.Controls.Add (this.txtTags);
			this.Controls.Add (this.lblTags);
			this.Controls.Add (this.txtStorageIndex);
			this.Controls.Add (this.lblStorageIndex);
			this.Controls.Add (this.txtStorage);
			this.Controls.Add (this.lblStorage);
			this.Controls.Add (this.txtTitle);
			this.Controls.Add (this.lblTitle);
			this.Controls.Add (this.cboType);
			this.Controls.Add (this.lblType);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MediaForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Media";
			this.ResumeLayout (false);
			this.PerformLayout ();
		}

		public MediaForm ()
		{
			InitializeComponent ();
			// The options are filled here, before the caller sets MediaType, so filling them
			// cannot overwrite the type the caller chose.
			ConfigEntry cfg = Configuration.Instance.GetConfig (KnownConfigParameters.MEDIA_TYPES.Parameter);
			// When GetConfig gives null, the list stays empty and the type can only be typed in.
			if (null != cfg) {
				// Each option value becomes one list item; the option keys are neither shown nor
				// stored.
				foreach (string mediaType in cfg.Options.Values) {
					cboType.Items.Add (mediaType);
				}
			}
		}

		public string MediaType {
			// Returns the box text, which may be typed freely and need not match any option; it is
			// empty when nothing was chosen or typed.
			get { return cboType.Text; }
			set { cboType.Text = value; }
		}

		public string MediaTitle {
			get { return txtTitle.Text; }
			set { txtTitle.Text = value; }
		}

		public string MediaNotes {
			get { return txtNotes.Text; }
			set { txtNotes.Text = value; }
		}

		public string MediaStorage {
			get { return txtStorage.Text; }
			set { txtStorage.Text = value; }
		}

		/// <summary>
		/// A caller that needs a number must parse this text itself and handle an empty box.
		/// </summary>
		public string MediaStorageIndex {
			get { return txtStorageIndex.Text; }
			set { txtStorageIndex.Text = value; }
		}

		/// <summary>
		/// Tags as one comma-separated string, for example "movies, family".
		/// </summary>
		public string MediaTags {
			// The text is returned exactly as typed; splitting at commas and trimming are left to
			// the caller.
			get { return txtTags.Text; }
			set { txtTags.Text = value; }
		}
	}
}
