/*
 * Walks a file or directory tree and builds a matching tree of ScanEntry objects, optionally
 * attaching metadata text to each file. Scan calls itself for every subdirectory and file and adds
 * each child's size to its parent. Progress lives in two fields shared across the recursion: the
 * outermost call resets the counter and sets the total from CountFiles, and each entry raises
 * EntryScanned once its children are done.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MediaInfoLib;
using System.Text.RegularExpressions;
using System.Text;

namespace mcat
{
  /// <since>2009-09-04</since>
  public class MediaScanner
  {
    public event EntryScannedHandler EntryScanned;
    /// <summary>
    /// One metadata reader is reused for every file, so each use must run Open, Inform and Close in
    /// that order before the next file.
    /// </summary>
    MediaInfo _mediainfo;
    /// <summary>
    /// Removes whole lines beginning with "Complete name", "Directory" or "File Name", together
    /// with their line break. Multiline lets ^ match at every line start.
    /// </summary>
    Regex rxCompleteName = new Regex("^Complete name(.*)\n|^Directory(.*)\n|^File Name(.*)\n", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled);
    FileTypes _fileTypes = new FileTypes();
    /// <summary>
    /// Extensions, without the dot, for which EXIF tags are read instead of MediaInfo output.
    /// </summary>
    readonly List<string> _extraInfoImgFormats = new List<string>(new string[] { "jpg", "jpeg", "tiff", "tif" });
    int _current;
    int _total;

    public MediaScanner()
    {
      _mediainfo = new MediaInfo();
      _current = 0;
      _total = 0;
    }

    /// <summary>
    /// Children are reported before their parent, so the event for the starting path comes last.
    /// Nested calls pass false, so the counter and total are not reset midway.
    /// </summary>
    public ScanEntry Scan(string path, Boolean firstCall)
    {
      if (!Directory.Exists(path) && !File.Exists(path))
      {
        return null;
      }
      //Get count of all files within path. The path itself is reported too, so it is counted
      //beside everything below it; a file has nothing below it.
      if (firstCall)
      {
        _current = 0;
        FileCount count = Directory.Exists(path) ? CountFiles(path) : new FileCount();
        // A directory holding two files and one subdirectory with one file counts 3 files and 1
        // directory, so the total is 3 + 1 + 1 = 5.
        _total = count.Files + count.Dirs + 1;
      }
      Boolean isDir = Directory.Exists(path);
      ConfigEntry cfgFileInfo = Configuration.Instance.GetConfig(KnownConfigParameters.SCAN_GETDETAILS.Parameter);
      // A missing setting or unset value falls back to the default. Either way, details are read
      // only when the value is "1".
      Boolean getDetails = (cfgFileInfo == null || cfgFileInfo.ActualValue == null) ? (KnownConfigParameters.SCAN_GETDETAILS.DefaultValue == "1") : (cfgFileInfo.ActualValue == "1");
      Boolean canRead = true;
      if (!isDir)
      {
        FileStream fs = null;
        try
        {
          fs = File.OpenRead(path);
          canRead = fs.CanRead;
          fs.Close();
        }
        catch
        {
          canRead = false;
        }
        finally
        {
          if (fs != null)
          {
            fs.Dispose();
          }
        }
      }
      ScanEntry entry = new ScanEntry();
      entry.FileInfo.Path = path;
      entry.FileInfo.EType = isDir ? "DIR" : "FILE";
      string data = "";
      if (!isDir)
      {
        System.IO.FileInfo fi = new System.IO.FileInfo(path);
        entry.FileInfo.Size = fi.Length;
        if (getDetails)
        {
          if (canRead)
          {
            //Metadata info
            string extension = Path.GetExtension(path).ToLower().Replace(".", "");
            if (_extraInfoImgFormats.Contains(extension))
            {
              ExifUtils.Exif.ExifPropertyCollection eid = ExifUtils.Exif.IO.ExifReader.GetExifData(path);
              StringBuilder sb = new StringBuilder();
              sb.AppendLine("EXIF");
              foreach (ExifUtils.Exif.ExifProperty ep in eid)
              {
                sb.Append(ep.DisplayName);
                sb.Append(":");
                if (ep.Type == ExifUtils.Exif.ExifType.Binary)
                {
                  sb.AppendLine("(binary data)");
                }
                else
                {
                  sb.AppendLine(ep.DisplayValue);
                }
              }
              data = sb.ToString();
            }
            else
            {
              _mediainfo.Open(path);
              data = _mediainfo.Inform();
              _mediainfo.Close();
            }
            if (rxCompleteName.IsMatch(data))
            {
              data = rxCompleteName.Replace(data, "");
            }
            entry.FileInfo.Data = data;
          }
        }
      }
      try
      {
        // Any exception while listing or scanning children silently ends this directory's loop and
        // keeps the children added so far. Subdirectories are added before files.
        if (isDir)
        {
          foreach (string dir in Directory.GetDirectories(path))
          {
            ScanEntry dirEntry = Scan(dir, false);
            // An entry that is gone since it was listed is skipped.
            if (dirEntry == null) continue;
            dirEntry.ParentEntry = entry;
            entry.FileInfo.Size += dirEntry.FileInfo.Size;
            entry.KList.Add(dirEntry);
          }
          foreach (string file in Directory.GetFiles(path))
          {
            ScanEntry fileEntry = Scan(file, false);
            // An entry that is gone since it was listed is skipped.
            if (fileEntry == null) continue;
            fileEntry.ParentEntry = entry;
            entry.FileInfo.Size += fileEntry.FileInfo.Size;
            entry.KList.Add(fileEntry);
          }
          entry.HasKids = 0 < entry.KList.Count;
        }
      }
      catch { }
      _current++;
      if (EntryScanned != null)
      {
        EntryScanned(this, new EntryScannedEventArgs(path, _current, _total));
      }
      return entry;
    }

    public FileCount CountFiles(string path)
    {
      FileCount rslt = new FileCount();
      DirectoryInfo di = new DirectoryInfo(path);
      // Each level is counted on its own, so a directory that cannot be read counts as empty, as
      // Scan records it, instead of stopping the count.
      try
      {
        rslt.Files = di.GetFiles().Length;
        foreach (DirectoryInfo sub in di.GetDirectories())
        {
          FileCount subCount = CountFiles(sub.FullName);
          rslt.Files += subCount.Files;
          // Dirs counts each subdirectory plus everything below it; the starting directory itself
          // is not counted.
          rslt.Dirs += subCount.Dirs + 1;
        }
      }
      catch (UnauthorizedAccessException) { }
      return rslt;
    }
  }
}
