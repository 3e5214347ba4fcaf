/*
 * Covers the media life cycle in the main window against a fresh catalog: adding a scanned folder,
 * reading back its tree, sizes and tags, building the next storage index and showing details for
 * selected entries. It also covers saving notes, editing properties, rescanning, removing,
 * filtering by tag and cancelling a scan. Most tests go through the shared AddMedia helper, which
 * inserts the media, scans it through the progress dialog and refreshes the grid and tag list.
 * Several close and reopen the form so the assertions read what was written to the catalog file,
 * not what stayed in memory.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace mcat.Tests
{
	public class MediaTests : ProgramTest
	{
		static string ScannedFolder ()
		{
			// A Films folder holds a 1536-byte text file and a copy of the test JPEG, and
			// readme.txt of 5 bytes sits at the root; these sizes feed the later size assertions.
			string folder = MakeFolder ("Films/notes.txt", new string ('x', 1536), "readme.txt", "hello");
			File.Copy (Path.Combine (DataDir, "exif.jpg"), Path.Combine (folder, "Films", "photo.jpg"));
			return folder;
		}

		[Fact]
		public void AddedMediaIsListedWithItsTreeSizesAndTags ()
		{
			string catalog = NewCatalog ();
			MainForm form = OpenMainForm (catalog);
			// The tag " films " is given with spaces and is read back as "films", so tags are
			// trimmed before they are stored.
			Guid id = AddMedia (form, ScannedFolder (), "Holidays", "family", " films ");
			form.Close ();

			form = OpenMainForm (catalog);
			DataGridViewRow row = MediaGrid (form).Rows [0];
			// The type passed as "dvd" comes back as "DVD", with the index DVD001 from AddMedia
			// and the media id in the last column.
			Assert.Equal (new object[] { "DVD", "Holidays", "DVD001", id }, row.Cells.Cast<DataGridViewCell> ().Select (c => c.Value));
			Assert.Equal (new object[] { "<All>", "family", "films" }, Get<ComboBox> (form, "cboTags").Items.Cast<object> ());

			ScanEntry[] top = Entries (form, id);
			Assert.Equal (new[] { "Films", "readme.txt" }, top.Select (e => e.Title));
			Assert.Equal ("DIR", top [0].FileInfo.EType);
			Assert.Equal (new[] { "notes.txt", "photo.jpg" }, top [0].Children.Select (e => e.Title).OrderBy (t => t));
			Assert.Equal ("5 bytes", top [1].Size);
			// A folder's size is the sum of its children: the 1536-byte text file plus the length
			// of the copied JPEG.
			Assert.Equal (1536 + new System.IO.FileInfo (Path.Combine (DataDir, "exif.jpg")).Length, top [0].FileInfo.Size);
			// 1536 bytes are shown as "1.50 KB" (1536 / 1024 with two decimals), while the 5-byte
			// readme stays in bytes.
			Assert.Equal ("1.50 KB", top [0].Children.Single (e => e.Title == "notes.txt").Size);
			form.Close ();
		}

		[Fact]
		public void NextIndexFollowsTheLastOne ()
		{
			MainForm form = new MainForm ();
			// The trailing number is increased and zero-padded to its old width, so DVD009 becomes
			// DVD010; A99 becomes A100 as the number outgrows its width, and BOX has no digits and
			// comes back unchanged.
			Assert.Equal ("DVD010", Call (form, "_incrementString", "DVD009"));
			Assert.Equal ("A100", Call (form, "_incrementString", "A99"));
			Assert.Equal ("BOX", Call (form, "_incrementString", "BOX"));
		}

		[Fact]
		public void SelectingEntriesShowsTheirPathDetailsAndFolderSize ()
		{
			MainForm form = OpenMainForm (NewCatalog ());
			string folder = ScannedFolder ();
			AddMedia (form, folder, "Pictures");
			TreeListView tree = Get<TreeListView> (form, "tvFiles");
			ListView details = Get<ListView> (form, "lvMediaInfoDetails");

			ScanEntry films = tree.Objects.Cast<ScanEntry> ().First ();
			// Selecting the folder puts its full path under the scanned folder into the path box,
			// and the first detail row shows the same size text as the entry.
			tree.SelectObject (films, true);
			Assert.Equal (Path.Combine (folder, "Films"), Get<TextBox> (form, "txtFilePath").Text);
			Assert.Equal (films.Size, details.Items [0].SubItems [1].Text);

			tree.Expand (films);
			tree.SelectObject (films.Children.Single (e => e.Title == "photo.jpg"), true);
			// The test JPEG's details come in an EXIF group, and copying all details puts text on
			// the clipboard that starts with that group header.
			Assert.Equal ("EXIF", details.Groups [0].Header);
			Assert.Contains (details.Items.Cast<ListViewItem> (), i => i.Text == "Make" && i.SubItems [1].Text == "TestCam");
			Assert.Contains (details.Items.Cast<ListViewItem> (), i => i.SubItems [1].Text == "Don't Look");
			Call (form, "copyAllTextToClipboardToolStripMenuItem_Click", null, EventArgs.Empty);
			Assert.StartsWith ("EXIF", Clipboard.GetText ());
			form.Close ();
		}

		[Fact]
		public void NotesAreSavedWhenTheBoxIsLeft ()
		{
			string catalog = NewCatalog ();
			MainForm form = OpenMainForm (catalog);
			Guid id = AddMedia (form, ScannedFolder (), "Notes");
			TreeListView tree = Get<TreeListView> (form, "tvFiles");
			tree.SelectObject (tree.Objects.Cast<ScanEntry> ().Last (), true);
			Get<TextBox> (form, "txtNotes").Text = "lent to Ann";
			// The first leave saves the note while nothing else holds the catalog.
			Call (form, "txtNotes_Leave", null, EventArgs.Empty);

			// Another program holds the catalog: the failed save is reported, and the next one is kept.
			string caption = null;
			using (SQLiteConnection other = new SQLiteConnection ("Data Source=" + catalog)) {
				other.Open ();
				using (DbCommand cmd = other.CreateCommand ()) {
					// The exclusive transaction on the second connection keeps the file locked
					// until that connection is disposed at the end of the using block, so only the
					// save attempted inside the block meets the lock.
					cmd.CommandText = "BEGIN EXCLUSIVE";
					cmd.ExecuteNonQuery ();
				}
				Get<TextBox> (form, "txtNotes").Text = "lent to Bob";
				WhenShown<Form> (f => f.GetType ().Name == "MessageBoxForm", f => { caption = f.Text; f.Close (); });
				Call (form, "txtNotes_Leave", null, EventArgs.Empty);
			}
			Assert.Equal ("Error", caption);
			// With the lock gone, leaving the box again must save the text still in it; the
			// reopened catalog below proves that this later value, and not the first one, was
			// stored.
			Call (form, "txtNotes_Leave", null, EventArgs.Empty);
			form.Close ();

			ScanEntry readme = Entries (OpenMainForm (catalog), id).Single (e => e.Title == "readme.txt");
			Assert.Equal ("lent to Bob", readme.Notes);
			Assert.True (readme.HasNotes);
		}

		[Fact]
		public void PropertiesShowTheSavedValuesAndSaveTheEdits ()
		{
			string catalog = NewCatalog ();
			MainForm form = OpenMainForm (catalog);
			AddMedia (form, ScannedFolder (), "Old title", "a", "b");
			MediaForm shown = null;
			// Answered from inside the dialog's loop: it must open preloaded with the saved
			// values, with the type upper-cased and the tags joined as "a, b". New values are then
			// set, and setting DialogResult to OK closes it.
			WhenShown<MediaForm> (f => true, f => {
				shown = f;
				Assert.Equal (new[] { "DVD", "Old title", "notes of Old title", "Shelf", "DVD001", "a, b" },
					new[] { f.MediaType, f.MediaTitle, f.MediaNotes, f.MediaStorage, f.MediaStorageIndex, f.MediaTags });
				f.MediaType = "CD";
				f.MediaTitle = "New title";
				f.MediaStorageIndex = "CD007";
				f.MediaTags = "c, d";
				f.DialogResult = DialogResult.OK;
			});
			Call (form, "_editMediaProperties", MediaGrid (form).Rows [0]);
			Assert.NotNull (shown);
			form.Close ();

			form = OpenMainForm (catalog);
			Assert.Equal (new object[] { "CD", "New title", "CD007" }, MediaGrid (form).Rows [0].Cells.Cast<DataGridViewCell> ().Take (3).Select (c => c.Value));
			// The edited tag text "c, d" is split into two tags that replace a and b.
			Assert.Equal (new object[] { "<All>", "c", "d" }, Get<ComboBox> (form, "cboTags").Items.Cast<object> ());
			form.Close ();
		}

		[Fact]
		public void RescanReplacesTheEntries ()
		{
			MainForm form = OpenMainForm (NewCatalog ());
			Guid id = AddMedia (form, ScannedFolder (), "Disc");
			// Scanning the same media id again with another folder must leave only the new
			// folder's entry.
			Assert.Equal (DialogResult.OK, Scan (form, id, MakeFolder ("new.txt", "n")));
			Assert.Equal (new[] { "new.txt" }, Entries (form, id).Select (e => e.Title));
			form.Close ();
		}

		[Fact]
		public void RemovedMediaLosesItsTagsAndEntries ()
		{
			MainForm form = OpenMainForm (NewCatalog ());
			Guid keep = AddMedia (form, ScannedFolder (), "Keep", "kept");
			Guid gone = AddMedia (form, ScannedFolder (), "Gone", "gone");
			// Only the removed media's entries and tags go: its tag leaves the list while the kept
			// media's entries and tag stay.
			Call (form, "_removeMedia", gone);
			Assert.Empty (Entries (form, gone));
			Assert.NotEmpty (Entries (form, keep));
			Assert.Equal (new object[] { "<All>", "kept" }, Get<ComboBox> (form, "cboTags").Items.Cast<object> ());
			form.Close ();
		}

		[Fact]
		public void TagFilterShowsOnlyTheMediaWithTheTag ()
		{
			MainForm form = OpenMainForm (NewCatalog ());
			AddMedia (form, ScannedFolder (), "One", "kids");
			AddMedia (form, ScannedFolder (), "Two", "films");
			AddMedia (form, ScannedFolder (), "Three", "kids", "films");
			ComboBox tags = Get<ComboBox> (form, "cboTags");
			DataGridView grid = MediaGrid (form);
			tags.SelectedItem = "kids";
			Call (form, "btnFilterMediaByTag_Click", null, EventArgs.Empty);
			// Filtering by "kids" hides the row without that tag and selects the first visible
			// row.
			Assert.Equal (new object[] { "One", "Three" }, grid.Rows.Cast<DataGridViewRow> ().Where (r => r.Visible).Select (r => r.Cells ["ColMediaTitle"].Value));
			Assert.Equal ("One", grid.SelectedRows [0].Cells ["ColMediaTitle"].Value);

			// Index 0 is the all-tags entry, and filtering by it makes every row visible again.
			tags.SelectedIndex = 0;
			Call (form, "btnFilterMediaByTag_Click", null, EventArgs.Empty);
			Assert.All (grid.Rows.Cast<DataGridViewRow> (), r => Assert.True (r.Visible));
			form.Close ();
		}

		[Fact]
		public void CancelStopsTheScanAndKeepsThePreviousEntries ()
		{
			string catalog = NewCatalog ();
			MainForm form = OpenMainForm (catalog);
			Guid id = AddMedia (form, MakeFolder ("old.txt", "o"), "Big");
			// 3000 one-byte files spread over 30 folders (d0 to d29, from i / 100) make the scan
			// long enough to be cancelled while it runs.
			string big = MakeFolder (Enumerable.Range (0, 3000).SelectMany (i => new[] { "d" + i / 100 + "/f" + i + ".txt", "x" }).ToArray ());
			BackgroundWorker worker = null;
			// Waiting until the worker is busy makes the cancel land mid-scan; the dialog then
			// returns Abort.
			WhenShown<ScanningProgressForm> (f => Get<BackgroundWorker> (f, "bgw").IsBusy, f => {
				worker = Get<BackgroundWorker> (f, "bgw");
				Call (f, "btnClose_Click", null, EventArgs.Empty);
			});
			Assert.Equal (DialogResult.Abort, Scan (form, id, big));
			// Pumps messages for up to 600 × 100 ms, 60 seconds, until the worker stops, so it is
			// no longer writing when the form closes and the catalog is reopened.
			for (int i = 0; i < 600 && worker.IsBusy; i++) {
				Application.DoEvents ();
				System.Threading.Thread.Sleep (100);
			}
			form.Close ();

			Assert.Equal (new[] { "old.txt" }, Entries (OpenMainForm (catalog), id).Select (e => e.Title));
		}
	}
}
