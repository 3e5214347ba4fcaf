/*
 * Keeps one process-wide connection to the SQLite file config.db and reads and writes setting
 * entries, their option lists and recently used entries using SQL text from SQLCode. The first
 * access to Instance opens the file and creates the schema when the config table is missing; later
 * calls reuse that connection. If opening fails the connection stays null, writes do nothing and
 * GetConfig returns null. Each write runs in a transaction that is rolled back on error, and no
 * error reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

namespace mcat
{
    public sealed class Configuration
    {
        static readonly object syncRoot = new object( );
        /// <summary>
        /// volatile makes the unlocked null check in Instance see a fully built object published by
        /// another thread.
        /// </summary>
        static volatile Configuration instance;

        private DbConnection _dbConn;
        private Configuration( )
        {
            try {
                _dbConn = SQLiteFactory.Instance.CreateConnection( );
                // FailIfMissing=False lets SQLite create config.db, resolved against the current
                // directory, when it is absent; Synchronous=Full favours durability over write
                // speed.
                _dbConn.ConnectionString = "Page Size=4096;Synchronous=Full;FailIfMissing=False;Data Source=config.db";
                _dbConn.Open( );
                DbCommand cmd = _dbConn.CreateCommand( );
                cmd.Connection = _dbConn;
                cmd.CommandText = "PRAGMA table_info(config)";
                DbDataReader tables = cmd.ExecuteReader( );
                bool existsConfigDB = tables.HasRows;
                tables.Close( );
                if ( !existsConfigDB ) {
                    cmd.CommandText = SQLCode.create_config_db;
                    cmd.ExecuteNonQuery( );
                }
            } catch ( Exception ) {
                _dbConn = null;
            }
        }

        public static Configuration Instance {
            get {
                // Double-checked locking: the second check inside the lock stops two threads that
                // both saw null from opening two connections.
                if ( instance == null )
                    lock ( syncRoot )
                        if ( instance == null )
                            instance = new Configuration( );

                return instance;
            }
        }

        public ConfigEntry GetConfig( string parameter )
        {
            // Null comes back both when the database is unavailable and, via the catch below, when
            // any query or conversion fails, so callers cannot tell these apart.
            if ( _dbConn == null || ConnectionState.Open != _dbConn.State )
                return null;
            try {
                ConfigEntry ce = new ConfigEntry( );

                ce.Parameter = parameter;

                DbCommand cmd = _dbConn.CreateCommand( );
                cmd.Connection = _dbConn;
                cmd.CommandText = SQLCode.query_config_get_entry;
                DbParameter param = cmd.CreateParameter( );
                param.DbType = DbType.String;
                param.ParameterName = "@parameter";
                param.Value = parameter;
                cmd.Parameters.Add( param );
                DbDataReader reader = cmd.ExecuteReader( );
                // With no matching row the entry keeps null values and HasDefault false; with
                // several rows the last one read wins.
                while ( reader.Read( ) ) {
                    ce.ActualValue = reader["actual_value"] as string;
                    ce.DefaultValue = reader["default_value"] as string;
                    ce.HasDefault = (bool)reader["has_default"];
                }
                reader.Close( );

                // The command keeps its @parameter binding, so the options query is filtered by
                // the same parameter name.
                cmd.CommandText = SQLCode.query_config_get_options;
                reader = cmd.ExecuteReader( );
                while ( reader.Read( ) ) {
                    // SortedList.Add throws on a repeated option_order, which the catch turns into
                    // a null result.
                    ce.Options.Add( (int)reader["option_order"], reader["option_value"].ToString( ) );
                }
                reader.Close( );
                cmd.Dispose( );

                return ce;
            } catch {
            }

            return null;
        }

        public void SaveConfig( ConfigEntry ce )
        {
            if ( _dbConn == null || ConnectionState.Open != _dbConn.State )
                return;

            // Delete then insert in one transaction replaces the entry and its options together; a
            // failure at any step rolls all of it back.
            DbTransaction trx = _dbConn.BeginTransaction( );
            try {
                DbCommand cmd = _dbConn.CreateCommand( );
                cmd.Connection = _dbConn;
                cmd.CommandText = SQLCode.delete_config_entry;
                DbParameter param = cmd.CreateParameter( );
                param.DbType = DbType.String;
                param.ParameterName = "@parameter";
                param.Value = ce.Parameter;
                cmd.Parameters.Add( param );
                cmd.ExecuteNonQuery( );

                cmd.CommandText = SQLCode.insert_config_entry;
                param = cmd.CreateParameter( );
                param.DbType = DbType.String;
                param.ParameterName = "@actual_value";
                // This reads the getter, so an entry with no stored value and default "200" is
                // written with actual_value "200".
                param.Value = ce.ActualValue;
                cmd.Parameters.Add( param );
                param = cmd.CreateParameter( );
                param.DbType = DbType.String;
                param.ParameterName = "@default_value";
                param.Value = ce.DefaultValue;
                cmd.Parameters.Add( param );
                param = cmd.CreateParameter( );
                param.DbType = DbType.Boolean;
                param.ParameterName = "@has_default";
                param.Value = ce.HasDefault;
                cmd.Parameters.Add( param );
                cmd.ExecuteNonQuery( );
                // The options statement binds a different set of names, so the list is emptied and
                // @parameter is added again below.
                cmd.Parameters.Clear( );

                cmd.CommandText = SQLCode.insert_config_option;
                param = cmd.CreateParameter( );
                param.DbType = DbType.String;
                param.ParameterName = "@parameter";
                param.Value = ce.Parameter;
                cmd.Parameters.Add( param );
                param = cmd.CreateParameter( );
                param.DbType = DbType.String;
                param.ParameterName = "@option_value";
                cmd.Parameters.Add( param );
                param = cmd.CreateParameter( );
                param.DbType = DbType.Int32;
                param.ParameterName = "@option_order";
                cmd.Parameters.Add( param );
                // SortedList enumerates by key, so options added with keys 3, 1, 2 are inserted as
                // 1, 2, 3.
                foreach ( KeyValuePair<int, string> kvp in ce.Options ) {
                    cmd.Parameters["@option_order"].Value = kvp.Key;
                    cmd.Parameters["@option_value"].Value = kvp.Value;
                    cmd.ExecuteNonQuery( );
                }
                trx.Commit( );
            } catch {
                trx.Rollback( );
            }
        }

        /// <summary>
        /// Inserts a single recently used entry in its own transaction; a failure is rolled back
        /// and swallowed.
        /// </summary>
        public void SaveMRU( string mruEntry )
        {
            if ( _dbConn == null || ConnectionState.Open != _dbConn.State )
                return;

            DbTransaction trx = _dbConn.BeginTransaction( );
            try {
                DbCommand cmd = _dbConn.CreateCommand( );
                cmd.CommandText = SQLCode.insert_config_mru;
                DbParameter param = cmd.CreateParameter( );
                param.ParameterName = "@mru_entry";
                param.DbType = DbType.String;
                param.Value = mruEntry;
                cmd.Parameters.Add( param );
                cmd.ExecuteNonQuery( );
                cmd.Dispose( );
                trx.Commit( );
            } catch {
                trx.Rollback( );
            }
        }
    }
}
