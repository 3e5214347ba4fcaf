using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace mcat.Tests
{
	/// <summary>
	/// Base of every test: config.db is made in a fresh working directory before the program's
	/// Configuration singleton first opens it, and catalogs and scanned folders go beside it.
	/// </summary>
	public abstract class ProgramTest
	{
		protected static readonly string WorkDir;
		protected static readonly string DataDir = Path.Combine (Environment.CurrentDirectory, "data");

		static ProgramTest ()
		{
			WorkDir = Path.Combine (Path.GetTempPath (), "mcat-tests-" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (WorkDir);
			Environment.CurrentDirectory = WorkDir;
		}

		protected static string NewPath (string name)
		{
			return Path.Combine (WorkDir, Guid.NewGuid ().ToString ("N").Substring (0, 8) + "-" + name);
		}

		// What Catalog > New does once its dialog has given a file name.
		protected static string NewCatalog ()
		{
			string file = NewPath ("test.cat");
			using (SQLiteConnection conn = new SQLiteConnection ("Data Source=" + file)) {
				conn.Open ();
				using (DbCommand cmd = conn.CreateCommand ()) {
					cmd.CommandText = Migrations.create_db_3.Replace ("{db}", "main.");
					cmd.ExecuteNonQuery ();
				}
			}
			return file;
		}

		// Makes a folder of files: each pair is a relative path and its content.
		protected static string MakeFolder (params string[] pathsAndContents)
		{
			string root = NewPath ("media");
			for (int i = 0; i < pathsAndContents.Length; i += 2) {
				string file = Path.Combine (root, pathsAndContents [i]);
				Directory.CreateDirectory (Path.GetDirectoryName (file));
				File.WriteAllText (file, pathsAndContents [i + 1]);
			}
			Directory.CreateDirectory (root);
			return root;
		}

		protected static MainForm OpenMainForm (string catalog)
		{
			MainForm form = new MainForm ();
			form.Show ();
			Call (form, "_openCatalogFile", catalog);
			return form;
		}

		protected static DbConnection Connection (MainForm form)
		{
			return Get<DbConnection> (form, "_dbConn");
		}

		protected static DataGridView MediaGrid (MainForm form)
		{
			return Get<DataGridView> (form, "dgvMedia");
		}

		// Media > Add as cmdAddMedia joins it, after its folder and media dialogs.
		protected static Guid AddMedia (MainForm form, string folder, string title, params string[] tags)
		{
			Guid id = Guid.NewGuid ();
			Call (form, "_insertMedia", id, title, "notes of " + title, "dvd", "Shelf", "DVD001", tags);
			Assert.Equal (DialogResult.OK, Scan (form, id, folder));
			Call (form, "_displayCurrentMediaContent");
			Call (form, "_updateTagsList");
			return id;
		}

		protected static DialogResult Scan (MainForm form, Guid mediaID, string folder)
		{
			ScanningProgressForm spf = new ScanningProgressForm ();
			spf.MediaID = mediaID;
			spf.Connection = Connection (form);
			spf.ScanPath = folder;
			return spf.ShowDialog (form);
		}

		protected static ScanEntry[] Entries (MainForm form, Guid parentID)
		{
			return ScanEntry.GetScanEntriesByParentID (Connection (form), parentID) ?? new ScanEntry[0];
		}

		protected static object Call (object target, string method, params object[] args)
		{
			try {
				return target.GetType ().GetMethod (method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke (target, args);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}

		protected static T Get<T> (object target, string field)
		{
			return (T)target.GetType ().GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (target);
		}

		// Answers the next modal form of type T that opens and is ready, as a user would, from
		// inside its loop.
		protected static void WhenShown<T> (Func<T, bool> ready, Action<T> answer) where T : Form
		{
			EventHandler idle = null;
			idle = (s, e) => {
				T form = Application.OpenForms.OfType<T> ().FirstOrDefault (f => f.Visible && ready (f));
				if (form == null)
					return;
				Application.Idle -= idle;
				answer (form);
			};
			Application.Idle += idle;
		}
	}
}
