/*
 * Reads the schema version of a SQLite catalog file and upgrades the file in place through a chain
 * of single-step migrations. GetDBVersion finds the version: 0 when there is no dbver table, -1
 * when that table is empty, -2 on any error. GetMigrationStatus compares it with MIN_VERSION and
 * CUR_VERSION. Migrate runs both checks and then the steps that migChain lists for the starting
 * version. Each step opens its own connection, so the steps share nothing but the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Data.Common;
using System.Reflection;
using System.Data.SQLite;

namespace mcat
{
	public class
	MigrationHelper
	{
		private delegate void
		Migrator (string filename);

		/// <summary>
		/// Keyed by starting version, each array lists its steps in ascending order because every
		/// step expects the schema the previous one left; key 1, for example, runs 1→2 and then
		/// 2→3.
		/// </summary>
		private Dictionary<int, Migrator[]> migChain = new Dictionary<int, Migrator[]> ();

		/// <summary>
		/// With both limits at 3, GetMigrationStatus gives NotNeeded for version 3,
		/// CantUpgradeBecauseTooOld for 0 to 2 and CantUpgradeBecauseNewer for 4 and above.
		/// </summary>
		public static readonly int MIN_VERSION = 3;
		public static readonly int CUR_VERSION = 3;

		public MigrationHelper ()
		{
			migChain.Add (0, new Migrator[]{ migrate_from_0_to_1, migrate_from_1_to_2, migrate_from_2_to_3 });
			migChain.Add (1, new Migrator[]{ migrate_from_1_to_2, migrate_from_2_to_3 });
			migChain.Add (2, new Migrator[]{ migrate_from_2_to_3 });
		}

		public Version CurrentAppVersion {
			get {
				return Assembly.GetExecutingAssembly ().GetName ().Version;
			}
		}

		public int
		GetDBVersion (string filename)
		{
			int ver = 0;

			DbConnection dbConn = SQLiteFactory.Instance.CreateConnection ();
			try {
				// FailIfMissing makes Open throw for a missing file instead of creating an empty
				// database, so a missing file yields -2 rather than version 0.
				dbConn.ConnectionString = "FailIfMissing=True;Data Source=" + filename;
				dbConn.Open ();

                DbCommand cmd = dbConn.CreateCommand();
				cmd.Connection = dbConn;

				cmd.CommandText = "PRAGMA table_info(dbver);";
				DbDataReader rdr = cmd.ExecuteReader ();

				bool dbHasDbver = rdr.HasRows;
				rdr.Close ();

				if (!dbHasDbver) {
					// no dbver table, database is for v0
					ver = 0;
				} else {
					cmd.CommandText = "select version from dbver;";
					rdr = cmd.ExecuteReader ();
					// Only the first row counts; a value that is not a number makes int.Parse
					// throw, and the catch turns that into -2.
					if (rdr.Read ())
						ver = int.Parse (rdr.GetString (0));
					else
						ver = -1;
					rdr.Close ();
				}

				cmd.Dispose ();

				dbConn.Dispose ();
			} catch (Exception ex) {
				ver = -2;
				Trace.WriteLine (ex);
				dbConn.Dispose ();
			}

			return ver;
		}

		public MigrationStatus GetMigrationStatus (string filename)
		{
			int ver = GetDBVersion (filename);
			if (ver < 0)
				return MigrationStatus.NotACatalog;
			if (ver < MIN_VERSION)
				return MigrationStatus.CantUpgradeBecauseTooOld;
			if (ver == CUR_VERSION)
				return MigrationStatus.NotNeeded;

			return MigrationStatus.CantUpgradeBecauseNewer;
		}

		public void
		Migrate (string filename)
		{
			int ver = GetDBVersion (filename);
			if (ver < 0)
				throw new Exception (string.Format ("Migration failed (dbver = {0})", ver));

			if (MigrationStatus.ShouldUpgrade != GetMigrationStatus (filename))
				throw new Exception ("Upgrade not needed or not possible.");

			// An exception from one step propagates and skips the steps after it.
			for (int i = 0; i < migChain [ver].Length; i++)
				migChain [ver] [i] (filename);
		}

		private void
		migrate_from_0_to_1 (string filename)
		{
			// Doubling single quotes lets the path sit inside the quoted ATTACH literal, e.g.
			// a'b.db becomes a''b.db.
			string escFilename = filename.Replace ("'", "''");
			Trace.WriteLine (string.Format ("Migrating {0} from v0 to v1", filename));
			DbConnection dbConn = SQLiteFactory.Instance.CreateConnection ();
			try {
				// The in-memory database exists only while this connection is open; the {db}
				// placeholder steers the shared create and drop scripts to main. or prev.
				dbConn.ConnectionString = "Data Source=:memory:";
				dbConn.Open ();

                DbCommand cmd = dbConn.CreateCommand();
				cmd.CommandText = Migrations.create_db_1.Replace ("{db}", "main.");
				cmd.ExecuteNonQuery ();

				cmd.CommandText = string.Format ("ATTACH DATABASE '{0}' AS prev;", escFilename);
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.prev_to_mem_0_to_1;
				cmd.ExecuteNonQuery ();
				// The old tables in prev are dropped only after prev_to_mem has run, and
				// mem_to_new runs only once the new tables exist there, so the order of these
				// scripts matters.
				cmd.CommandText = Migrations.drop_db_0.Replace ("{db}", "prev.");
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.create_db_1.Replace ("{db}", "prev.");
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.mem_to_new_0_to_1;
				cmd.ExecuteNonQuery ();

				dbConn.Close ();
			} catch (Exception ex) {
				Trace.WriteLine (ex);
				throw;
			}
		}

		private void
		migrate_from_1_to_2 (string filename)
		{
			string escFilename = filename.Replace ("'", "''");
			Trace.WriteLine (string.Format ("Migrating {0} from v1 to v2", filename));
			DbConnection dbConn = SQLiteFactory.Instance.CreateConnection ();
			try {
				dbConn.ConnectionString = "Data Source=:memory:";
				dbConn.Open ();

                DbCommand cmd = dbConn.CreateCommand();
				cmd.CommandText = Migrations.create_db_2.Replace ("{db}", "main.");
				cmd.ExecuteNonQuery ();

				cmd.CommandText = string.Format ("ATTACH DATABASE '{0}' AS prev;", escFilename);
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.prev_to_mem_1_to_2;
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.drop_db_1.Replace ("{db}", "prev.");
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.create_db_2.Replace ("{db}", "prev.");
				cmd.ExecuteNonQuery ();
				cmd.CommandText = Migrations.mem_to_new_1_to_2;
				cmd.ExecuteNonQuery ();

				dbConn.Close ();
			} catch (Exception ex) {
				Trace.WriteLine (ex);
				throw;
			}
		}

		private void migrate_from_2_to_3 (string filename)
		{
		}		
	}


}
