/*
 * Models catalog entries in two ways. MediaScanner fills KList from the filesystem, while
 * GetScanEntriesByParentID rebuilds entries from database rows, and Children loads them lazily
 * through the connection kept by each row-built entry. FileInfo holds a path, type, size and
 * metadata text, and derives the last path segment used as Title. GetPredecessors walks parent
 * links in the database to collect the ids above an entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Data.Common;
using System.Collections.Generic;
namespace mcat
{
  public class ScanEntry
  {
    Guid _id;
    string _notes;
    ScanEntry _parentEntry;
    /// <summary>
    /// Windows shell function that writes a byte count as a short, readable size into the caller's
    /// buffer.
    /// </summary>
    [DllImport("Shlwapi.dll", CharSet = CharSet.Auto)]
    public static extern Int64 StrFormatByteSize(
    Int64 fileSize,
    [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer,
    int bufferSize);

    /// <summary>
    /// Wraps the native call with a 20-character buffer; the Size property uses it to format
    /// FileInfo.Size.
    /// </summary>
    string StrFormatByteSize(Int64 fileSize)
    {
      StringBuilder sb = new StringBuilder(20);
      StrFormatByteSize(fileSize, sb, 20);
      return sb.ToString();
    }

    FileInfo _fileInfo = new FileInfo();
    List<ExternalInfo> _externalInfos = new List<ExternalInfo>();
    /// <summary>
    /// Holds children attached during a filesystem scan; it is never filled from the database.
    /// </summary>
    List<ScanEntry> _klist = new List<ScanEntry>();
    /// <summary>
    /// Children loaded from the database; null until Children is first read.
    /// </summary>
    List<ScanEntry> _children;
    bool _hasKids;
    /// <summary>
    /// Set only on entries built by GetScanEntriesByParentID; on all other entries it stays null.
    /// </summary>
    DbConnection _db;

    public ScanEntry()
    {
      _id = Guid.NewGuid();
    }

    public Guid ID
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Notes
    {
      get { return _notes; }
      set { _notes = value; }
    }

    public Boolean HasNotes
    {
      get { return (_notes != null && string.Empty != _notes); }
    }

    public FileInfo FileInfo
    {
      get { return _fileInfo; }
      set { _fileInfo = value; }
    }

    public string Size
    {
      get { return StrFormatByteSize(_fileInfo.Size); }
    }

    public List<ExternalInfo> ExternalInfos
    {
      get { return _externalInfos; }
    }

    public ScanEntry ParentEntry
    {
      get { return _parentEntry; }
      set { _parentEntry = value; }
    }

    public List<ScanEntry> Children
    {
      get
      {
        // Loads once and caches the result; no rows gives an empty list. Without an open
        // connection in _db, as with scanned entries, the load throws.
        if (_children == null)
        {
          _children = new List<ScanEntry>();
          ScanEntry[] children = GetScanEntriesByParentID(_db, ID);
          if (children != null)
          {
            _children.AddRange(children);
          }
        }
        return _children;
      }
    }

    public List<ScanEntry> KList
    {
      get { return _klist; }
    }

    public string Title
    {
      get { return _fileInfo.SearchablePath; }
    }

    public Boolean HasKids
    {
      get { return _hasKids; }
      set { _hasKids = value; }
    }

    /// <summary>
    /// Builds one entry per returned row, passing the parent id as an upper-case string. Null
    /// columns become "", "UNKNOWN", false or 0, and the type is upper-cased. Each entry keeps db
    /// so its own Children can load deeper levels. No rows returns null, not an empty array.
    /// </summary>
    public static ScanEntry[] GetScanEntriesByParentID(DbConnection db, Guid parentID)
    {
      if (db == null || db.State != System.Data.ConnectionState.Open)
      {
        throw new System.Exception("Invalid database connection");
      }
      List<ScanEntry> entries = new List<ScanEntry>();
      DbCommand dbc = db.CreateCommand();
      dbc.CommandText = SQLCode.query_get_scan_entries_by_parent_id;
      DbParameter p1 = dbc.CreateParameter();
      p1.DbType = System.Data.DbType.String;
      p1.ParameterName = "@parent_id";
      p1.Value = parentID.ToString().ToUpper();
      dbc.Parameters.Add(p1);

      DbDataReader dr = dbc.ExecuteReader();
      int id_loc = dr.GetOrdinal("id");
      int parent_id_loc = dr.GetOrdinal("parent_id");
      int path_loc = dr.GetOrdinal("path");
      int type_loc = dr.GetOrdinal("etype");
      int sz_loc = dr.GetOrdinal("file_size");
      int fdata_loc = dr.GetOrdinal("fdata");
      int notes_loc = dr.GetOrdinal("notes");
      int has_kids_loc = dr.GetOrdinal("has_kids");

      while (dr.Read())
      {
        Guid id = dr.GetGuid(id_loc);
        Guid parent_id = dr.GetGuid(parent_id_loc);
        string path = dr.IsDBNull(path_loc) ? "" : dr.GetString(path_loc);
        string type = dr.IsDBNull(type_loc) ? "UNKNOWN" : dr.GetString(type_loc).ToUpper();
        string data = dr.IsDBNull(fdata_loc) ? "" : dr.GetString(fdata_loc);
        string notes = dr.IsDBNull(notes_loc) ? "" : dr.GetString(notes_loc);
        Boolean hasKids = !dr.IsDBNull(has_kids_loc) && dr.GetBoolean(has_kids_loc);
        Int64 sz = dr.IsDBNull(sz_loc) ? 0 : dr.GetInt64(sz_loc);
        ScanEntry entry = new ScanEntry();
        entry.ID = id;
        entry.FileInfo.Path = path;
        entry.FileInfo.EType = type;
        entry.FileInfo.Data = data;
        entry.FileInfo.Size = sz;
        entry.Notes = notes;
        entry.HasKids = hasKids;
        entry._db = db;
        entries.Add(entry);
      }
      dr.Close();
      dr.Dispose();
      dbc.Dispose();
      return entries.Count==0 ? null : entries.ToArray();
    }

    /// <summary>
    /// Pushes current, looks up its parent and recurses with that parent. When the query returns no
    /// row for an id, that id is popped and the walk stops. Example: starting at a grandchild, when
    /// only the root has no row, the stack ends with the child on top of the grandchild.
    /// </summary>
    public static void GetPredecessors(DbConnection db, Guid current, Stack<Guid> stack)
    {
      if (db == null || db.State != System.Data.ConnectionState.Open)
      {
        throw new System.Exception("Invalid database connection");
      }
      stack.Push(current);
      DbCommand dbc = db.CreateCommand();
      dbc.CommandText = SQLCode.query_get_parent_scan_entry_id;
      DbParameter p1 = dbc.CreateParameter();
      p1.DbType = System.Data.DbType.String;
      p1.ParameterName = "@id";
      p1.Value = current.ToString().ToUpper();
      dbc.Parameters.Add(p1);

      DbDataReader dr = dbc.ExecuteReader();
      if (!dr.HasRows)
      {
        stack.Pop();
        dr.Close();
        dr.Dispose();
        dbc.Dispose();
        return;
      }
      dr.Read();
      Guid parent = dr.GetGuid(0);
      dr.Close();
      dr.Dispose();
      dbc.Dispose();
      GetPredecessors(db, parent, stack);
    }

    public string DumpIDs()
    {
      StringBuilder sb = new StringBuilder();
      return sb.ToString();
    }
  }

  /// <summary>
  /// Plain data for one entry, shared by scan results and database rows. It has the same name as
  /// System.IO.FileInfo, so MediaScanner writes that class out in full.
  /// </summary>
  public class FileInfo
  {
    string _etype;
    string _path;
    Int64 _size;
    string _data;
    string _searchablePath;

    public string EType
    {
      get { return _etype; }
      set { _etype = value; }
    }

    /// <summary>
    /// Setting the path also stores its last segment as SearchablePath. On Windows,
    /// "C:\music\a.mp3" gives "a.mp3", and a trailing separator gives an empty string. A null path
    /// makes Split throw, and the catch turns that into "".
    /// </summary>
    public string Path
    {
      get { return _path; }
      set
      {
        _path = value;
        try
        {
          string[] splitPath = value.Split(new char[] {System.IO.Path.DirectorySeparatorChar});
          _searchablePath = splitPath[splitPath.Length - 1];
        }
        catch
        {
          _searchablePath = "";
        }
      }
    }

    public Int64 Size
    {
      get { return _size; }
      set { _size = value; }
    }

    public string Data
    {
      get { return _data; }
      set { _data = value; }
    }

    public string SearchablePath
    {
      get { return _searchablePath; }
    }
  }

  /// <summary>
  /// Holds a title, a source and data text; Format is a nested enum, not a field.
  /// </summary>
  public class ExternalInfo
  {
    string _title;
    string _source;
    string _data;

    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    public string Source
    {
      get { return _source; }
      set { _source = value; }
    }

    public string Data
    {
      get { return _data; }
      set { _data = value; }
    }

    public enum Format
    {
      PlainText,
      HTML
    }
  }

}
