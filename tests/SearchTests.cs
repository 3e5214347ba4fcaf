/*
 * Runs full-text searches through SearchForm against one shared catalog, built on first use, whose
 * single media is a small tree of holiday videos, music and a top-level file. The Search helper
 * fills the search box and the two check boxes, then runs _doSearch. It checks that the returned
 * count equals the grid rows and turns each row into directory|file, with the scanned folder
 * replaced by ~ so results compare without temporary paths.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace mcat.Tests
{
	public class SearchTests : ProgramTest
	{
		/// <summary>
		/// Shared by every test in the class and set together by Catalog; the form stays open for
		/// the later tests.
		/// </summary>
		static string _folder;
		static MainForm _form;

		static MainForm Catalog ()
		{
			if (_form == null) {
				_form = OpenMainForm (NewCatalog ());
				_folder = MakeFolder ("Holiday Videos/beach.mp4", "v", "Holiday Videos/party.avi", "v",
					"Music/beach_song.mp3", "a", "top.txt", "t");
				AddMedia (_form, _folder, "Summer");
			}
			return _form;
		}

		static string[] Search (string expr, bool onlyDirs = false, bool listDirs = false)
		{
			SearchForm sf = new SearchForm ();
			sf.Connection = Connection (Catalog ());
			sf.Show ();
			Get<TextBox> (sf, "txtSearch").Text = expr;
			Get<CheckBox> (sf, "chkSearchOnlyDirs").Checked = onlyDirs;
			Get<CheckBox> (sf, "chkListOnlyDirs").Checked = listDirs;
			long found = (long)Call (sf, "_doSearch");
			DataGridView grid = Get<DataGridView> (sf, "dgvResults");
			Assert.Equal (found, grid.Rows.Count);
			string[] rows = grid.Rows.Cast<DataGridViewRow> ()
				.Select (r => r.Cells ["dir_path"].Value.ToString ().Replace (_folder, "~") + "|" + r.Cells ["file_path"].Value).ToArray ();
			sf.Close ();
			return rows;
		}

		[Fact]
		public void WordsOrPrefixesAndPhrasesFindFilesAndFolders ()
		{
			Catalog ();
			string videos = "~" + Path.DirectorySeparatorChar + "Holiday Videos";
			string music = "~" + Path.DirectorySeparatorChar + "Music";
			Assert.Equal (new[] { videos + "|beach.mp4", music + "|beach_song.mp3" }, Search ("beach").OrderBy (r => r));
			Assert.Equal (3, Search ("beach or party").Length);
			// A prefix and a quoted phrase both match only the folder name, not the files inside
			// it.
			Assert.Equal (new[] { videos + "|" }, Search ("holi*"));
			Assert.Equal (new[] { videos + "|" }, Search ("\"holiday videos\""));
			Assert.Empty (Search ("nothing"));
		}

		[Fact]
		public void OptionsSearchDirectoriesOnlyAndListEachHoldingDirectoryOnce ()
		{
			Catalog ();
			string videos = "~" + Path.DirectorySeparatorChar + "Holiday Videos";
			string music = "~" + Path.DirectorySeparatorChar + "Music";
			// With directories only, "beach" finds nothing because no folder has that word, while
			// "holiday or beach" finds just the videos folder.
			Assert.Empty (Search ("beach", onlyDirs: true));
			Assert.Equal (new[] { videos + "|" }, Search ("holiday or beach", onlyDirs: true));
			// Listing directories turns hits in both folders into one row per holding folder;
			// top.txt lies in the scanned folder itself, so its row reads "~|top.txt".
			Assert.Equal (new[] { videos + "|", music + "|" }, Search ("beach or party or videos", listDirs: true));
			Assert.Equal (new[] { "~|top.txt" }, Search ("top", listDirs: true));
		}

		[Fact]
		public void ARejectedExpressionIsReportedAndTheNextSearchRuns ()
		{
			SearchForm sf = new SearchForm ();
			sf.Connection = Connection (Catalog ());
			sf.Show ();
			Get<TextBox> (sf, "txtSearch").Text = "party AND";
			string caption = null;
			WhenShown<Form> (f => f.GetType ().Name == "MessageBoxForm", f => { caption = f.Text; f.Close (); });
			// "party AND" is rejected: _doSearch returns -1, shows an error box and clears the
			// wait cursor, and a later search still works.
			Assert.Equal (-1L, Call (sf, "_doSearch"));
			Assert.Equal ("Error", caption);
			Assert.False (sf.UseWaitCursor);
			sf.Close ();
			Assert.Single (Search ("party"));
		}

		[Fact]
		public void LastSearchIsRemembered ()
		{
			Search ("beach or party", onlyDirs: true);
			SearchForm sf = new SearchForm ();
			sf.Connection = Connection (Catalog ());
			sf.Show ();
			// The remembered expression comes back with OR in upper case, together with the check
			// boxes from that search.
			Assert.Equal ("beach OR party", Get<TextBox> (sf, "txtSearch").Text);
			Assert.True (Get<CheckBox> (sf, "chkSearchOnlyDirs").Checked);
			Assert.False (Get<CheckBox> (sf, "chkListOnlyDirs").Checked);
			sf.Close ();
		}

		[Fact]
		public void GoToSelectedOpensTheTreeDownToTheEntry ()
		{
			MainForm form = Catalog ();
			// cmdSearch shows SearchForm modally, so the search, the row choice and
			// btnSelect_Click all run from inside its loop; the main tree must then select
			// party.avi.
			WhenShown<SearchForm> (f => true, f => {
				Get<TextBox> (f, "txtSearch").Text = "party";
				Get<CheckBox> (f, "chkSearchOnlyDirs").Checked = false;
				Get<CheckBox> (f, "chkListOnlyDirs").Checked = false;
				Call (f, "_doSearch");
				Get<DataGridView> (f, "dgvResults").Rows [0].Selected = true;
				Call (f, "btnSelect_Click", null, EventArgs.Empty);
			});
			Call (form, "cmdSearch", null, EventArgs.Empty);
			ScanEntry selected = (ScanEntry)Get<TreeListView> (form, "tvFiles").SelectedObject;
			Assert.Equal (Path.Combine (_folder, "Holiday Videos", "party.avi"), selected.FileInfo.Path);

			// Once the way to the entry is read, no reader holds the catalog against other programs.
			using (SQLiteConnection other = new SQLiteConnection ("Data Source=" + form.Database + ";Default Timeout=1")) {
				other.Open ();
				using (DbCommand cmd = other.CreateCommand ()) {
					// The one-second timeout makes a lock still held by a leftover reader fail
					// this statement quickly and so fail the test.
					cmd.CommandText = "BEGIN EXCLUSIVE; ROLLBACK;";
					cmd.ExecuteNonQuery ();
				}
			}
		}
	}
}
