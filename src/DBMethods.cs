/*
 * Declares a counter for files, directories and processed items, and the outcomes of checking a
 * catalog's schema version.
 */
using System.Data.SQLite;
using System.Data.Common;
using MediaInfoLib;

namespace mcat
{
    public struct FileCount
    {
        public int Files;
        public int Dirs;
        public int Processed;
    }

    public enum MigrationStatus
    {
        NotACatalog,
        NotNeeded,
        CantUpgradeBecauseNewer,
        CantUpgradeBecauseTooOld,
        ShouldUpgrade
    }
}
