/*
 * Declares the settings the program knows by name, each a ConfigEntry with its key and default
 * string but no stored value. Each Parameter string is the key that Configuration.GetConfig and
 * SaveConfig use for the row. All values are strings, so numeric positions and sizes must be
 * parsed by whoever reads them.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data.Common;

namespace mcat
{
    public class KnownConfigParameters
    {
        private static Dictionary<string, ConfigEntry> _entries = new Dictionary<string, ConfigEntry>( );

        /// <summary>
        /// readonly fixes only the reference: setting ActualValue or changing Options on one of
        /// these shared objects changes it for every reader in the process.
        /// </summary>
        public static readonly ConfigEntry SPLITTER_POS_MEDIA = new ConfigEntry {
            Parameter = "SPLITTER_POS_MEDIA",
            DefaultValue = "200",
            HasDefault = true
        };
        public static readonly ConfigEntry SPLITTER_POS_LIST = new ConfigEntry {
            Parameter = "SPLITTER_POS_LIST",
            DefaultValue = "250",
            HasDefault = true
        };
        public static readonly ConfigEntry SPLITTER_POS_DETAILS = new ConfigEntry {
            Parameter = "SPLITTER_POS_DETAILS",
            DefaultValue = "30",
            HasDefault = true
        };
        public static readonly ConfigEntry MAIN_FORM_TOP = new ConfigEntry {
            Parameter = "MAIN_FORM_TOP",
            DefaultValue = "50",
            HasDefault = true
        };
        public static readonly ConfigEntry MAIN_FORM_LEFT = new ConfigEntry {
            Parameter = "MAIN_FORM_LEFT",
            DefaultValue = "100",
            HasDefault = true
        };
        public static readonly ConfigEntry MAIN_FORM_WIDTH = new ConfigEntry {
            Parameter = "MAIN_FORM_WIDTH",
            DefaultValue = "650",
            HasDefault = true
        };
        public static readonly ConfigEntry MAIN_FORM_HEIGHT = new ConfigEntry {
            Parameter = "MAIN_FORM_HEIGHT",
            DefaultValue = "500",
            HasDefault = true
        };
        /// <summary>
        /// The default "Normal" is a word rather than a number, so it needs different parsing from
        /// the position and size entries.
        /// </summary>
        public static readonly ConfigEntry MAIN_FORM_WINDOW_STATE = new ConfigEntry {
            Parameter = "MAIN_FORM_WINDOW_STATE",
            DefaultValue = "Normal",
            HasDefault = true
        };
        public static readonly ConfigEntry LAST_SEARCH_TERM = new ConfigEntry {
            Parameter = "LAST_SEARCH_TERM",
            DefaultValue = "",
            HasDefault = true
        };
        /// <summary>
        /// Flag-like settings default to the strings "0" or "1" rather than booleans, since every
        /// value is held as a string.
        /// </summary>
        public static readonly ConfigEntry SEARCH_ONLY_DIRS = new ConfigEntry {
            Parameter = "SEARCH_ONLY_DIRS",
            DefaultValue = "0",
            HasDefault = true
        };
        public static readonly ConfigEntry LIST_ONLY_DIRS = new ConfigEntry {
            Parameter = "LIST_ONLY_DIRS",
            DefaultValue = "0",
            HasDefault = true
        };
        public static readonly ConfigEntry LAST_MEDIA_TYPE = new ConfigEntry {
            Parameter = "LAST_MEDIA_TYPE",
            DefaultValue = "DVD",
            HasDefault = true
        };
        public static readonly ConfigEntry LAST_MEDIA_STORAGE = new ConfigEntry {
            Parameter = "LAST_MEDIA_STORAGE",
            DefaultValue = "",
            HasDefault = true
        };
        public static readonly ConfigEntry LAST_MEDIA_INDEX = new ConfigEntry {
            Parameter = "LAST_MEDIA_INDEX",
            DefaultValue = "",
            HasDefault = true
        };
        public static readonly ConfigEntry SCAN_GETDETAILS = new ConfigEntry {
            Parameter = "SCAN_GETDETAILS",
            DefaultValue = "1",
            HasDefault = true
        };
        /// <summary>
        /// The only entry with HasDefault false; ActualValue still falls back to its DefaultValue
        /// while nothing is stored, because the getter ignores HasDefault.
        /// </summary>
        public static readonly ConfigEntry MEDIA_TYPES = new ConfigEntry( ) {
            Parameter = "MEDIA_TYPES",
            DefaultValue = "",
            HasDefault = false
        };
    }
}
