/*
 * Checks how catalog files are judged and opened. A catalog built by the shared helper needs no
 * migration and opens with no media, and its tag list holds only the all-tags entry. A plain text
 * file and catalogs whose version table reads 2 or 4 each get their own status. Opening the text
 * file shows an error box and leaves the form on the catalog it already had.
 */
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace mcat.Tests
{
	public class CatalogTests : ProgramTest
	{
		[Fact]
		public void NewCatalogIsCurrentAndOpensEmpty ()
		{
			string catalog = NewCatalog ();
			Assert.Equal (MigrationStatus.NotNeeded, new MigrationHelper ().GetMigrationStatus (catalog));

			MainForm form = OpenMainForm (catalog);
			Assert.Equal (catalog, form.Database);
			Assert.Equal (0, MediaGrid (form).Rows.Count);
			Assert.Equal (new object[] { "<All>" }, Get<ComboBox> (form, "cboTags").Items.Cast<object> ());
			form.Close ();
		}

		static string CatalogOfVersion (string version)
		{
			// Builds a minimal SQLite file holding only a dbver table with one row, which is
			// enough for the migration check to read a version; the test expects "2" to be too old
			// and "4" to be too new.
			string file = NewPath ("v" + version + ".cat");
			using (SQLiteConnection conn = new SQLiteConnection ("Data Source=" + file)) {
				conn.Open ();
				new SQLiteCommand ("CREATE TABLE dbver (version TEXT); INSERT INTO dbver VALUES ('" + version + "');", conn).ExecuteNonQuery ();
			}
			return file;
		}

		[Fact]
		public void OpenRefusesOtherFilesAndKeepsTheOpenCatalog ()
		{
			string text = NewPath ("notes.cat");
			File.WriteAllText (text, "this is not a database, just some words in a file that is long enough");
			MigrationHelper migrator = new MigrationHelper ();
			Assert.Equal (MigrationStatus.NotACatalog, migrator.GetMigrationStatus (text));
			Assert.Equal (MigrationStatus.CantUpgradeBecauseTooOld, migrator.GetMigrationStatus (CatalogOfVersion ("2")));
			Assert.Equal (MigrationStatus.CantUpgradeBecauseNewer, migrator.GetMigrationStatus (CatalogOfVersion ("4")));

			string catalog = NewCatalog ();
			MainForm form = OpenMainForm (catalog);
			string caption = null;
			// The answer must be registered before the call, because _openCatalogFile shows its
			// box modally and does not return until that box is closed from inside its loop.
			WhenShown<Form> (f => f.GetType ().Name == "MessageBoxForm", f => { caption = f.Text; f.Close (); });
			Call (form, "_openCatalogFile", text);
			Assert.Equal ("Error", caption);
			Assert.Equal (catalog, form.Database);
			form.Close ();
		}
	}
}
