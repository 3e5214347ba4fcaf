// A stand-in for the BrightIdeasSoftware ObjectListView TreeListView, written from this program's
// calls (MainForm's file tree and its designer code). It is not the real library: it has only the
// members mcat uses, and no other feature of ObjectListView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
	public delegate bool CanExpandGetterDelegate (object model);
	public delegate IEnumerable ChildrenGetterDelegate (object model);
	public delegate object ImageGetterDelegate (object rowObject);

	/// <summary>
	/// A virtual, owner-drawn details list showing a tree of models: one row for each visible model,
	/// children indented under their parent. Children come from ChildrenGetter, asked once per model
	/// until ClearCachedInfo or ClearObjects, so the same child objects come back each time.
	/// </summary>
	public class TreeListView : ListView, ISupportInitialize
	{
		private const int Indent = 16;

		private class Row
		{
			public object Model;
			public int Level;
		}

		private List<object> _roots = new List<object> ();
		private Dictionary<object, List<object>> _children = new Dictionary<object, List<object>> ();
		private HashSet<object> _expanded = new HashSet<object> ();
		private List<Row> _rows = new List<Row> ();
		private object _lastSelected;
		private bool _quiet;
		private bool _checkPending;
		private bool _fitting;

		public TreeListView ()
		{
			this.View = View.Details;
			this.VirtualMode = true;
			this.OwnerDraw = true;
			this.FullRowSelect = true;
		}

		/// <summary>Raised when the selected row's model changes; SelectedObject gives the new one.</summary>
		public event EventHandler SelectionChanged;

		/// <summary>Only kept for the designer code; the shown columns are those in Columns.</summary>
		public List<OLVColumn> AllColumns { get; } = new List<OLVColumn> ();

		/// <summary>Only kept for the designer code: like ObjectListView without alternating colours, rows are not striped.</summary>
		public Color AlternateRowBackColor { get; set; }

		public CanExpandGetterDelegate CanExpandGetter { get; set; }
		public ChildrenGetterDelegate ChildrenGetter { get; set; }

		/// <summary>The top models, in order.</summary>
		public IEnumerable Objects {
			get { return _roots.ToArray (); }
		}

		/// <summary>The model of the selected row, or null.</summary>
		public object SelectedObject {
			get {
				if (SelectedIndices.Count == 0)
					return null;
				Row row = _rowAt (SelectedIndices [0]);
				return row == null ? null : row.Model;
			}
		}

		public void BeginInit ()
		{
		}

		public void EndInit ()
		{
			_fillFreeSpace ();
		}

		/// <summary>Shows these models as the top rows, all collapsed; null just clears.</summary>
		public void SetObjects (IEnumerable models)
		{
			_roots.Clear ();
			_children.Clear ();
			_expanded.Clear ();
			if (models != null) {
				foreach (object model in models)
					_roots.Add (model);
			}
			_rebuild ();
		}

		/// <summary>Adds these models after the top rows.</summary>
		public void AddObjects (ICollection models)
		{
			if (models == null)
				return;
			foreach (object model in models)
				_roots.Add (model);
			_rebuild ();
		}

		public void ClearObjects ()
		{
			SetObjects (null);
		}

		/// <summary>Forgets the children got so far; ChildrenGetter is asked again when they are next needed.</summary>
		public void ClearCachedInfo ()
		{
			_children.Clear ();
		}

		/// <summary>Shows the children of this model, if CanExpandGetter says it has some.</summary>
		public void Expand (object model)
		{
			if (model == null || _expanded.Contains (model) || !_canExpand (model))
				return;
			_expanded.Add (model);
			_rebuild ();
		}

		/// <summary>Selects the row of this model (and no other); nothing is selected if it has no visible row.</summary>
		public void SelectObject (object model, bool setFocus)
		{
			int index = _indexOf (model);
			_quiet = true;
			try {
				SelectedIndices.Clear ();
				if (index >= 0) {
					SelectedIndices.Add (index);
					FocusedItem = Items [index];
				}
			} finally {
				_quiet = false;
			}
			if (setFocus)
				Focus ();
			Invalidate ();
			_checkSelection ();
		}

		/// <summary>Scrolls the row of this model into view.</summary>
		public void EnsureModelVisible (object model)
		{
			int index = _indexOf (model);
			if (index >= 0)
				EnsureVisible (index);
		}

		private Row _rowAt (int index)
		{
			return (index >= 0 && index < _rows.Count) ? _rows [index] : null;
		}

		private int _indexOf (object model)
		{
			if (model == null)
				return -1;
			for (int i = 0; i < _rows.Count; i++) {
				if (Equals (_rows [i].Model, model))
					return i;
			}
			return -1;
		}

		private bool _canExpand (object model)
		{
			return CanExpandGetter != null && CanExpandGetter (model);
		}

		private List<object> _getChildren (object model)
		{
			List<object> children;
			if (!_children.TryGetValue (model, out children)) {
				children = new List<object> ();
				IEnumerable got = ChildrenGetter == null ? null : ChildrenGetter (model);
				if (got != null) {
					foreach (object child in got)
						children.Add (child);
				}
				_children [model] = children;
			}
			return children;
		}

		private void _addRows (List<Row> rows, object model, int level)
		{
			rows.Add (new Row { Model = model, Level = level });
			if (_expanded.Contains (model) && _canExpand (model)) {
				foreach (object child in _getChildren (model))
					_addRows (rows, child, level + 1);
			}
		}

		// Rebuilds the visible rows, keeping the selected model selected if it is still shown.
		private void _rebuild ()
		{
			object selected = SelectedObject;
			List<Row> rows = new List<Row> ();
			foreach (object model in _roots)
				_addRows (rows, model, 0);

			_quiet = true;
			try {
				SelectedIndices.Clear ();
				_rows = rows;
				VirtualListSize = rows.Count;
				int index = _indexOf (selected);
				if (index >= 0) {
					SelectedIndices.Add (index);
					FocusedItem = Items [index];
				}
			} finally {
				_quiet = false;
			}
			_fillFreeSpace ();
			Invalidate ();
			_checkSelection ();
		}

		private void _toggle (int index)
		{
			Row row = _rowAt (index);
			if (row == null || !_canExpand (row.Model))
				return;
			if (_expanded.Contains (row.Model))
				_expanded.Remove (row.Model);
			else
				_expanded.Add (row.Model);
			_rebuild ();
		}

		private void _checkSelection ()
		{
			object selected = SelectedObject;
			if (selected == _lastSelected)
				return;
			_lastSelected = selected;
			if (SelectionChanged != null)
				SelectionChanged (this, EventArgs.Empty);
		}

		// Widens the first FillsFreeSpace column over the width the other columns leave.
		private void _fillFreeSpace ()
		{
			if (_fitting)
				return;
			OLVColumn filler = null;
			int used = 0;
			foreach (ColumnHeader column in Columns) {
				OLVColumn olvColumn = column as OLVColumn;
				if (filler == null && olvColumn != null && olvColumn.FillsFreeSpace)
					filler = olvColumn;
				else
					used += column.Width;
			}
			if (filler == null)
				return;
			// Mono counts the vertical scroll bar in the client width, Windows does not: when the
			// rows need one, its width is left free either way (the header counts as a row).
			int free = ClientSize.Width;
			if (VirtualListSize > 0) {
				int rowHeight = GetItemRect (0).Height;
				if ((VirtualListSize + 1) * rowHeight + 4 > ClientSize.Height)
					free = Math.Min (free, Width - 4 - SystemInformation.VerticalScrollBarWidth);
			}
			int width = Math.Max (free - used, 50);
			if (filler.Width != width) {
				_fitting = true;
				try {
					filler.Width = width;
				} finally {
					_fitting = false;
				}
			}
		}

		private static object _aspect (object model, OLVColumn column)
		{
			if (model == null || column == null || string.IsNullOrEmpty (column.AspectName))
				return null;
			PropertyInfo property = model.GetType ().GetProperty (column.AspectName);
			return property == null ? null : property.GetValue (model, null);
		}

		private string _cellText (object model, int columnIndex)
		{
			OLVColumn column = columnIndex < Columns.Count ? Columns [columnIndex] as OLVColumn : null;
			if (column == null || column.Renderer != null)
				return "";
			object value = _aspect (model, column);
			return value == null ? "" : value.ToString ();
		}

		// Returns the row whose expand sign is at this point, or -1.
		private int _expanderAt (Point p)
		{
			ListViewItem item = GetItemAt (p.X, p.Y);
			Row row = item == null ? null : _rowAt (item.Index);
			if (row == null || !_canExpand (row.Model))
				return -1;
			int left = GetItemRect (item.Index).Left + row.Level * Indent;
			return (p.X >= left && p.X < left + Indent) ? item.Index : -1;
		}

		protected override void OnRetrieveVirtualItem (RetrieveVirtualItemEventArgs e)
		{
			Row row = _rowAt (e.ItemIndex);
			ListViewItem item = new ListViewItem (row == null ? "" : _cellText (row.Model, 0));
			for (int i = 1; i < Columns.Count; i++)
				item.SubItems.Add (row == null ? "" : _cellText (row.Model, i));
			e.Item = item;
		}

		// A click may first clear the selection and then select a row: the check waits until both
		// are done, so SelectionChanged is raised once, for the row.
		private void _checkSelectionLater ()
		{
			if (_quiet || _checkPending)
				return;
			if (!IsHandleCreated) {
				_checkSelection ();
				return;
			}
			_checkPending = true;
			BeginInvoke ((MethodInvoker)delegate {
				_checkPending = false;
				_checkSelection ();
			});
		}

		protected override void OnSelectedIndexChanged (EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			_checkSelectionLater ();
		}

		protected override void OnVirtualItemsSelectionRangeChanged (ListViewVirtualItemsSelectionRangeChangedEventArgs e)
		{
			base.OnVirtualItemsSelectionRangeChanged (e);
			_checkSelectionLater ();
		}

		protected override void OnMouseDown (MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.Clicks == 1) {
				int index = _expanderAt (e.Location);
				if (index >= 0)
					_toggle (index);
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseDoubleClick (MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && _expanderAt (e.Location) < 0) {
				ListViewItem item = GetItemAt (e.X, e.Y);
				if (item != null)
					_toggle (item.Index);
			}
			base.OnMouseDoubleClick (e);
		}

		protected override void OnKeyDown (KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Right || e.KeyCode == Keys.Left) && e.Modifiers == Keys.None && SelectedIndices.Count > 0) {
				int index = SelectedIndices [0];
				Row row = _rowAt (index);
				if (row != null && _expanded.Contains (row.Model) == (e.KeyCode == Keys.Left))
					_toggle (index);
				e.Handled = true;
				return;
			}
			base.OnKeyDown (e);
		}

		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			_fillFreeSpace ();
		}

		protected override void OnColumnWidthChanged (ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged (e);
			_fillFreeSpace ();
		}

		protected override void OnDrawColumnHeader (DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader (e);
		}

		protected override void OnDrawItem (DrawListViewItemEventArgs e)
		{
			// The cells are drawn by OnDrawSubItem.
			e.DrawDefault = false;
		}

		protected override void OnDrawSubItem (DrawListViewSubItemEventArgs e)
		{
			e.DrawDefault = false;
			Row row = _rowAt (e.ItemIndex);
			if (row == null)
				return;
			Graphics g = e.Graphics;
			OLVColumn column = Columns [e.ColumnIndex] as OLVColumn;
			Rectangle bounds = e.Bounds;
			// The first cell's bounds may cover the whole row.
			if (e.ColumnIndex == 0)
				bounds.Width = Columns [0].Width;

			bool selected = SelectedIndices.Contains (e.ItemIndex);
			Color fore = selected ? SystemColors.HighlightText : ForeColor;
			using (SolidBrush back = new SolidBrush (selected ? SystemColors.Highlight : BackColor))
				g.FillRectangle (back, bounds);

			GraphicsState state = g.Save ();
			g.SetClip (bounds, CombineMode.Intersect);
			int x = bounds.X + 2;
			if (e.ColumnIndex == 0) {
				x = bounds.X + row.Level * Indent;
				if (_canExpand (row.Model))
					_drawExpander (g, new Rectangle (x, bounds.Y, Indent, bounds.Height), _expanded.Contains (row.Model), fore);
				x += Indent;
				if (column != null && column.ImageGetter != null && SmallImageList != null) {
					int image = SmallImageList.Images.IndexOfKey (column.ImageGetter (row.Model) as string);
					if (image >= 0 && image < SmallImageList.Images.Count)
						SmallImageList.Draw (g, x, bounds.Y + (bounds.Height - SmallImageList.ImageSize.Height) / 2, image);
					x += SmallImageList.ImageSize.Width + 2;
				}
			}

			if (column != null && column.Renderer != null) {
				Image image = column.Renderer.GetImage (_aspect (row.Model, column));
				if (image != null)
					g.DrawImage (image, x, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			} else {
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
				Rectangle text = new Rectangle (x, bounds.Y, bounds.Right - x - 2, bounds.Height);
				TextRenderer.DrawText (g, _cellText (row.Model, e.ColumnIndex), Font, text, fore, flags);
			}
			g.Restore (state);
		}

		// Draws a boxed plus (collapsed) or minus (expanded) in the middle of this cell.
		private static void _drawExpander (Graphics g, Rectangle cell, bool expanded, Color color)
		{
			int size = 8;
			int left = cell.X + (cell.Width - size) / 2;
			int top = cell.Y + (cell.Height - size) / 2;
			using (Pen pen = new Pen (color)) {
				g.DrawRectangle (pen, left, top, size, size);
				g.DrawLine (pen, left + 2, top + size / 2, left + size - 2, top + size / 2);
				if (!expanded)
					g.DrawLine (pen, left + size / 2, top + 2, left + size / 2, top + size - 2);
			}
		}
	}

	/// <summary>A tree list column: its cells show the model's property named by AspectName.</summary>
	public class OLVColumn : ColumnHeader
	{
		public string AspectName { get; set; }

		/// <summary>The column widens to fill the width the other columns leave.</summary>
		public bool FillsFreeSpace { get; set; }

		/// <summary>Only kept for the designer code: cells are never edited.</summary>
		public bool IsEditable { get; set; }

		/// <summary>For the first column: gives the key of the row's image in SmallImageList.</summary>
		public ImageGetterDelegate ImageGetter { get; set; }

		/// <summary>When set, the cells show the mapped image of their value instead of text.</summary>
		public MappedImageRenderer Renderer { get; set; }
	}

	/// <summary>Maps cell values to images.</summary>
	public class MappedImageRenderer
	{
		private object[] _keysAndImages;

		/// <summary>Takes value, image pairs, e.g. { true, image, false, null }; a null image draws nothing.</summary>
		public MappedImageRenderer (object[] keysAndImages)
		{
			_keysAndImages = keysAndImages ?? new object[0];
		}

		/// <summary>The image mapped to this value, or null.</summary>
		internal Image GetImage (object value)
		{
			for (int i = 0; i + 1 < _keysAndImages.Length; i += 2) {
				if (Equals (_keysAndImages [i], value))
					return _keysAndImages [i + 1] as Image;
			}
			return null;
		}
	}
}
