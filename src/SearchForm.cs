/*
 * Provides a modal search dialog over a catalog database connection. The search text and two
 * checkboxes fill the parameters of SQLCode.query_search, and each result row fills a read-only
 * grid. Choosing a row sets MediaID and ItemID, passes ItemPredecessors to
 * ScanEntry.GetPredecessors and closes the dialog with OK. SearchForm_Load restores the last
 * search settings from Configuration, and every search saves them again. Connection has to be set
 * before a search or a selection runs, and the caller reads the properties after the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.Common;

namespace mcat
{
	public class SearchForm : Form
	{
		/// <summary>
		/// Owns toolTip1, so Dispose frees it together with the form.
		/// </summary>
		private IContainer components;
		private Label label1;
		private TextBox txtSearch;
		private CheckBox chkSearchOnlyDirs;
		private CheckBox chkListOnlyDirs;
		private DataGridView dgvResults;
		private Label label2;
		private Button btnCancel;
		private Button btnSelect;
		private Button btnSearch;
		private DataGridViewTextBoxColumn media_storindex;
		private DataGridViewTextBoxColumn media_title;
		private DataGridViewTextBoxColumn dir_path;
		private DataGridViewTextBoxColumn file_path;
		/// <summary>
		/// media_id and item_id are hidden columns that carry the row's Guids for _selectAndClose.
		/// </summary>
		private DataGridViewTextBoxColumn media_id;
		private DataGridViewTextBoxColumn item_id;
		private LinkLabel helpSearch;
		private ToolTip toolTip1;
		private Label lblStatus;

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.components = new Container ();
			this.label1 = new Label ();
			this.txtSearch = new TextBox ();
			this.chkSearchOnlyDirs = new CheckBox ();
			this.chkListOnlyDirs = new CheckBox ();
			this.dgvResults = new DataGridView ();
			this.media_storindex = new DataGridViewTextBoxColumn ();
			this.media_title = new DataGridViewTextBoxColumn ();
			this.dir_path = new DataGridViewTextBoxColumn ();
			this.file_path = new DataGridViewTextBoxColumn ();
			this.media_id = new DataGridViewTextBoxColumn ();
			this.item_id = new DataGridViewTextBoxColumn ();
			this.label2 = new Label ();
			this.btnCancel = new Button ();
			this.btnSelect = new Button ();
			this.btnSearch = new Button ();
			this.helpSearch = new LinkLabel ();
			this.toolTip1 = new ToolTip (this.components);
			this.lblStatus = new Label ();
			((ISupportInitialize)this.dgvResults).BeginInit ();
			this.SuspendLayout ();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point (13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new Size (59, 13);
			this.label1.TabIndex = 0;
			// The & marks Alt+F; a label's access key moves focus to the next control in tab
			// order, here txtSearch.
			this.label1.Text = "Search &for:";
			// 
			// txtSearch
			// 
			this.txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtSearch.Location = new Point (78, 10);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new Size (413, 20);
			this.txtSearch.TabIndex = 1;
			// Pressing Enter in the box runs a search through txtSearch_KeyUp.
			this.txtSearch.KeyUp += new KeyEventHandler (this.txtSearch_KeyUp);
			this.txtSearch.Enter += new EventHandler (this.txtSearch_Enter);
			// 
			// chkSearchOnlyDirs
			// 
			this.chkSearchOnlyDirs.AutoSize = true;
			this.chkSearchOnlyDirs.Location = new Point (16, 49);
			this.chkSearchOnlyDirs.Name = "chkSearchOnlyDirs";
			this.chkSearchOnlyDirs.Size = new Size (159, 17);
			this.chkSearchOnlyDirs.TabIndex = 3;
			this.chkSearchOnlyDirs.Text = "Search only &directory entries";
			this.chkSearchOnlyDirs.UseVisualStyleBackColor = true;
			// 
			// chkListOnlyDirs
			// 
			this.chkListOnlyDirs.AutoSize = true;
			this.chkListOnlyDirs.Location = new Point (16, 72);
			this.chkListOnlyDirs.Name = "chkListOnlyDirs";
			this.chkListOnlyDirs.Size = new Size (162, 17);
			this.chkListOnlyDirs.TabIndex = 4;
			this.chkListOnlyDirs.Text = "&List only directories as results";
			this.chkListOnlyDirs.UseVisualStyleBackColor = true;
			// 
			// dgvResults
			// 
			this.dgvResults.AllowUserToAddRows = false;
			this.dgvResults.AllowUserToDeleteRows = false;
			this.dgvResults.AllowUserToResizeRows = false;
			this.dgvResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dgvResults.BackgroundColor = SystemColors.Window;
			this.dgvResults.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.dgvResults.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvResults.Columns.AddRange (new DataGridViewColumn[] {
				this.media_storindex,
				this.media_title,
				this.dir_path,
				this.file_path,
				this.media_id,
				this.item_id
			});
			// Together with ReadOnly this keeps users from editing cells; rows are filled only by
			// _doSearch.
			this.dgvResults.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.dgvResults.Location = new Point (12, 133);
			// With FullRowSelect this keeps at most one row selected, which _selectAndClose reads
			// as SelectedRows[0].
			this.dgvResults.MultiSelect = false;
			this.dgvResults.Name = "dgvResults";
			this.dgvResults.ReadOnly = true;
			this.dgvResults.RowHeadersVisible = false;
			this.dgvResults.RowTemplate.Height = 18;
			this.dgvResults.RowTemplate.ReadOnly = true;
			this.dgvResults.RowTemplate.Resizable = DataGridViewTriState.False;
			this.dgvResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvResults.Size = new Size (560, 290);
			// With StandardTab the Tab key leaves the grid instead of moving from cell to cell.
			this.dgvResults.StandardTab = true;
			this.dgvResults.TabIndex = 6;
			// A double-click follows the same selection path as the button.
			this.dgvResults.DoubleClick += new EventHandler (this.btnSelect_Click);
			this.dgvResults.SelectionChanged += new EventHandler (this.dgvResults_SelectionChanged);
			this.dgvResults.KeyUp += new KeyEventHandler (this.dgvResults_KeyUp);
			// 
			// media_storindex
			// 
			this.media_storindex.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.media_storindex.HeaderText = "Index";
			this.media_storindex.Name = "media_storindex";
			this.media_storindex.ReadOnly = true;
			this.media_storindex.Width = 59;
			// 
			// media_title
			// 
			this.media_title.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.media_title.HeaderText = "Media";
			this.media_title.Name = "media_title";
			this.media_title.ReadOnly = true;
			this.media_title.Width = 62;
			// 
			// dir_path
			// 
			this.dir_path.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.dir_path.HeaderText = "Directory";
			this.dir_path.Name = "dir_path";
			this.dir_path.ReadOnly = true;
			// 
			// file_path
			// 
			this.file_path.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.file_path.HeaderText = "File";
			this.file_path.Name = "file_path";
			this.file_path.ReadOnly = true;
			// 
			// media_id
			// 
			this.media_id.HeaderText = "media_id";
			this.media_id.Name = "media_id";
			this.media_id.ReadOnly = true;
			this.media_id.Visible = false;
			// 
			// item_id
			// 
			this.item_id.HeaderText = "item_id";
			this.item_id.Name = "item_id";
			this.item_id.ReadOnly = true;
			this.item_id.Visible = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point (13, 117);
			this.label2.Name = "label2";
			this.label2.Size = new Size (45, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "&Results:";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// Together with CancelButton, Esc also closes the dialog with Cancel.
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point (497, 429);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size (75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnSelect
			// 
			this.btnSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnSelect.DialogResult = DialogResult.OK;
			// Starts disabled; dgvResults_SelectionChanged enables it only while a row is
			// selected.
			this.btnSelect.Enabled = false;
			this.btnSelect.Location = new Point (365, 429);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new Size (126, 23);
			this.btnSelect.TabIndex = 7;
			this.btnSelect.Text = "&Go to selected";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new EventHandler (this.btnSelect_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnSearch.Location = new Point (497, 8);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new Size (75, 23);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.Text = "&Search";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new EventHandler (this.btnSearch_Click);
			// 
			// helpSearch
			// 
			this.helpSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.helpSearch.AutoSize = true;
			this.helpSearch.Location = new Point (427, 33);
			this.helpSearch.Name = "helpSearch";
			this.helpSearch.Size = new Size (64, 13);
			this.helpSearch.TabIndex = 10;
			this.helpSearch.TabStop = true;
			this.helpSearch.Text = "Search Tips";
			this.helpSearch.LinkClicked += new LinkLabelLinkClickedEventHandler (this.helpSearch_LinkClicked);
			// 
			// toolTip1
			// 
			this.toolTip1.Active = false;
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
			this.toolTip1.ToolTipTitle = "Search Tips";
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new Point (13, 434);
			this.lblStatus.Name = "lblStatus";
			// Starts with zero width; AutoSize grows it as _doSearch sets status text.
			this.lblStatus.Size = new Size (0, 13);
			this.lblStatus.TabIndex = 12;
			// 
			// SearchForm
			// 
			this.AutoScaleDimensions = new SizeF (6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size (584, 464);
			this.Controls.Add (this.lblStatus);
			this.Controls.Add (this.helpSearch);
			this.Controls.Add (this.btnSearch);
			this.Controls.Add (this.btnSelect);
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.label2);
			this.Controls.Add (this.dgvResults);
			this.Controls.Add (this.chkListOnlyDirs);
			this.Controls.Add (this.chkSearchOnlyDirs);
			this.Controls.Add (this.txtSearch);
			this.Controls.Add (this.label1);
			this.MinimumSize = new Size (300, 250);
			this.Name = "SearchForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Search";
			this.Load += new EventHandler (this.SearchForm_Load);
			((ISupportInitialize)this.dgvResults).EndInit ();
			this.ResumeLayout (false);
			this.PerformLayout ();
		}

		/// <summary>
		/// Holds the Guids handed to ScanEntry.GetPredecessors; ItemPredecessors returns this same
		/// instance rather than a copy.
		/// </summary>
		private Stack<Guid> _itemPredecessors = new Stack<Guid> ();

		public SearchForm ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Used by _doSearch for the query and by _selectAndClose for the predecessor lookup, so it
		/// must be set and open before either runs.
		/// </summary>
		public DbConnection Connection { get; set; }
		public Guid MediaID { get; set; }
		public Guid ItemID { get; set;  }
		public Stack<Guid> ItemPredecessors { get { return _itemPredecessors; } }

		private void btnSearch_Click (object sender, EventArgs e)
		{
			// A result of -1 means _doSearch already showed the error, so only 0 triggers the
			// message.
			if (0 == _doSearch ()) MessageBox.Show (this, "Nothing found.", "Information", MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		private void txtSearch_KeyUp (object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				if (0 == _doSearch ())	MessageBox.Show (this, "Nothing found.", "Information", MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		/// <summary>
		/// Only a lowercase "or" with a space on each side changes: "cat or dog" becomes "cat OR
		/// dog", while "cat Or dog" and a leading "or dog" stay as typed.
		/// </summary>
		private string _formatSearchExpr (string searchExpr)
		{
			return searchExpr.Replace (" or ", " OR ");
		}

		/// <summary>
		/// Returns the number of rows read, or -1 when the query fails and its error was shown; 0
		/// makes the callers show "Nothing found.". The settings are saved before the query runs,
		/// so they are kept even when the query fails.
		/// </summary>
		private long _doSearch ()
		{
			long results = 0;

			// Refresh repaints the label at once, since the query runs on the UI thread and no
			// paint message would be handled before it ends.
			lblStatus.Text = "Searching...";
			lblStatus.Refresh ();
			this.UseWaitCursor = true;

			// The formatted text is what gets saved, so the next Load shows "cat OR dog" even if
			// "cat or dog" was typed.
			string searchExpr = _formatSearchExpr (txtSearch.Text);

			// save GUI controls to configuration: KnownConfigParameters.LAST_SEARCH_TERM, KnownConfigParameters.SEARCH_ONLY_DIRS, KnownConfigParameters.LIST_ONLY_DIRS
			KnownConfigParameters.LAST_SEARCH_TERM.ActualValue = searchExpr;
			Configuration.Instance.SaveConfig (KnownConfigParameters.LAST_SEARCH_TERM);

			// Stored as "1" or "0", the same form SearchForm_Load compares against.
			KnownConfigParameters.SEARCH_ONLY_DIRS.ActualValue = chkSearchOnlyDirs.Checked ? "1" : "0";
			Configuration.Instance.SaveConfig (KnownConfigParameters.SEARCH_ONLY_DIRS);

			KnownConfigParameters.LIST_ONLY_DIRS.ActualValue = chkListOnlyDirs.Checked ? "1" : "0";
			Configuration.Instance.SaveConfig (KnownConfigParameters.LIST_ONLY_DIRS);

			// The grid is cleared before the query, so a failed search leaves it empty.
			dgvResults.Rows.Clear ();

			DbCommand cmd = Connection.CreateCommand ();
			cmd.CommandText = SQLCode.query_search;

			DbParameter param_search_expr = cmd.CreateParameter ();
			param_search_expr.DbType = DbType.String;
			param_search_expr.ParameterName = "@search_expr";
			cmd.Parameters.Add (param_search_expr);

			DbParameter param_opt_list_only_dirs = cmd.CreateParameter ();
			param_opt_list_only_dirs.DbType = DbType.Int32;
			param_opt_list_only_dirs.ParameterName = "@opt_list_only_dirs";
			cmd.Parameters.Add (param_opt_list_only_dirs);

			DbParameter param_opt_search_files = cmd.CreateParameter ();
			param_opt_search_files.DbType = DbType.Int32;
			param_opt_search_files.ParameterName = "@opt_search_files";
			cmd.Parameters.Add (param_opt_search_files);

			param_search_expr.Value = searchExpr;
			param_opt_list_only_dirs.Value = chkListOnlyDirs.Checked ? 1 : 0;
			// The flag is inverted: ticking "Search only directory entries" sends
			// @opt_search_files = 0, unticking sends 1.
			param_opt_search_files.Value = chkSearchOnlyDirs.Checked ? 0 : 1;

			// The File column shows only when both boxes are unticked; ticking either one hides it
			// and dir_path fills the space.
			dgvResults.Columns ["file_path"].Visible = !chkListOnlyDirs.Checked && !chkSearchOnlyDirs.Checked;

			DbDataReader rdr = null;
			// Only DbException is caught here; any other exception still passes through finally,
			// which disposes the reader and command and clears the wait cursor.
			try {
				rdr = cmd.ExecuteReader ();

				// Ordinals are looked up by name once, so the loop does not depend on the column
				// order of the query.
				int col_media_id = rdr.GetOrdinal ("media_id");
				int col_media_mtype = rdr.GetOrdinal ("media_mtype");
				int col_item_id = rdr.GetOrdinal ("item_id");
				int col_media_storindex = rdr.GetOrdinal ("media_storindex");
				int col_media_title = rdr.GetOrdinal ("media_title");
				int col_dir_path = rdr.GetOrdinal ("dir_path");
				int col_file_path = rdr.GetOrdinal ("file_path");

				while (rdr.Read ()) {
					results++;
					// A null id becomes Guid.Empty, so every hidden id cell holds a Guid and the
					// casts in _selectAndClose do not meet null.
					Guid media_id = rdr.IsDBNull (col_media_id) ? Guid.Empty : rdr.GetGuid (col_media_id);
					Guid item_id = rdr.IsDBNull (col_item_id) ? Guid.Empty : rdr.GetGuid (col_item_id);
					String media_mtype = rdr.IsDBNull (col_media_mtype) ? null : rdr.GetString (col_media_mtype);
					String media_storindex = rdr.IsDBNull (col_media_storindex) ? null : rdr.GetString (col_media_storindex);
					String media_title = rdr.IsDBNull (col_media_title) ? null : rdr.GetString (col_media_title);
					String dir_path = rdr.IsDBNull (col_dir_path) ? null : rdr.GetString (col_dir_path);
					String file_path = rdr.IsDBNull (col_file_path) ? null : rdr.GetString (col_file_path);
					// The Directory cell takes dir_path, else the directory part of file_path,
					// else ""; e.g. dir_path null and file_path "music\a\b.mp3" give "music\a" and
					// File "b.mp3".
					dgvResults.Rows.Add (new object[]{
						media_storindex,
						media_title,
						dir_path == null ? (file_path == null ? "" : Path.GetDirectoryName (file_path)) : dir_path,
						file_path == null ? "" : Path.GetFileName (file_path),
						media_id,
						item_id
					});
				}

				lblStatus.Text = string.Format ("Search finished. Found: {0} items.", results);
			} catch (DbException ex) {
				// An expression that the full-text engine rejects, such as "a AND", fails here.
				results = -1;
				lblStatus.Text = "Search failed.";
				MessageBox.Show (this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			} finally {
				// rdr is still null when ExecuteReader itself threw.
				if (rdr != null)
					rdr.Dispose ();
				cmd.Dispose ();
				this.UseWaitCursor = false;
			}

			return results;
		}


		private void dgvResults_SelectionChanged (object sender, EventArgs e)
		{
			// Keeps the Go button usable only while a row is selected.
			btnSelect.Enabled = 0 < dgvResults.SelectedRows.Count;
		}

		private void SearchForm_Load (object sender, EventArgs e)
		{
			// Get GUI state from config
			ConfigEntry cfg = Configuration.Instance.GetConfig (KnownConfigParameters.LAST_SEARCH_TERM.Parameter);
			// A missing entry or a null value falls back to the parameter's DefaultValue.
			txtSearch.Text = (null == cfg || null == cfg.ActualValue) ? KnownConfigParameters.LAST_SEARCH_TERM.DefaultValue : cfg.ActualValue;

			cfg = Configuration.Instance.GetConfig (KnownConfigParameters.SEARCH_ONLY_DIRS.Parameter);
			// A box is ticked only when the stored value is exactly "1"; any other text unticks
			// it.
			chkSearchOnlyDirs.Checked = (null == cfg || null == cfg.ActualValue) ? "1" == KnownConfigParameters.SEARCH_ONLY_DIRS.DefaultValue :
				("1" == cfg.ActualValue);

			cfg = Configuration.Instance.GetConfig (KnownConfigParameters.LIST_ONLY_DIRS.Parameter);
			chkListOnlyDirs.Checked = (null == cfg || null == cfg.ActualValue) ? "1" == KnownConfigParameters.LIST_ONLY_DIRS.DefaultValue :
						("1" == cfg.ActualValue);
		}

		private void btnSelect_Click (object sender, EventArgs e)
		{
			_selectAndClose ();
		}

		/// <summary>
		/// Does nothing when no row is selected, so Enter or a double-click on an empty grid leaves
		/// the dialog open.
		/// </summary>
		private void
		_selectAndClose ()
		{
			if (0 < dgvResults.SelectedRows.Count) {
				MediaID = (Guid)dgvResults.SelectedRows [0].Cells ["media_id"].Value;
				ItemID = (Guid)dgvResults.SelectedRows [0].Cells ["item_id"].Value;
				// The lookup runs before the dialog closes, so ItemPredecessors is ready when
				// ShowDialog returns.
				ScanEntry.GetPredecessors (Connection, ItemID, _itemPredecessors);
				// DialogResult is set before Close, so the caller of ShowDialog receives OK.
				this.DialogResult = DialogResult.OK;
				Close ();
			}
		}

		private void dgvResults_KeyUp (object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) {
				_selectAndClose ();
			}
		}

		private void txtSearch_Enter (object sender, EventArgs e)
		{
		}

		private void helpSearch_LinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
		{
			toolTip1.Active = false;
			// The balloon is placed relative to txtSearch at x 0 and y txtSearch.Height, which is
			// the box's lower-left corner; Show is called once with the tooltip inactive and again
			// after Active is set to true.
			toolTip1.Show (mcat.Help.search_tips, txtSearch, 0, txtSearch.Height);
			toolTip1.Active = true;
			toolTip1.Show (mcat.Help.search_tips, txtSearch, 0, txtSearch.Height);

		}
	}
}
