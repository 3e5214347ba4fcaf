using System;
using System.Collections.Generic;

namespace mcat
{
  /// <summary>
  /// Parses a file entry's stored details into titled groups of parameter and value pairs.
  /// MediaInfo text is blocks parted by blank lines, each a title line ("General", "Video",
  /// "Audio", ...) followed by "Name     : Value" lines. The scanner's EXIF text is a title line
  /// "EXIF" followed by "Name:Value" lines. Null or empty text gives no groups.
  /// </summary>
  public class MediaInfoData
  {
    /// <summary>
    /// One line of details: the name left of the separator and the text right of it.
    /// </summary>
    public class Entry
    {
      string _parameter;
      string _value;

      public Entry(string parameter, string value)
      {
        _parameter = parameter;
        _value = value;
      }

      public string Parameter
      {
        get { return _parameter; }
      }

      public string Value
      {
        get { return _value; }
        internal set { _value = value; }
      }
    }

    /// <summary>
    /// One block of details, such as "General" or "Audio", with its entries in text order.
    /// </summary>
    public class Group
    {
      string _title;
      Entry[] _entries;

      public Group(string title, Entry[] entries)
      {
        _title = title;
        _entries = entries;
      }

      public string Title
      {
        get { return _title; }
      }

      public Entry[] Entries
      {
        get { return _entries; }
      }
    }

    const string EXIF_TITLE = "EXIF";
    const string MEDIAINFO_SEPARATOR = " : ";

    Group[] _groups;

    public MediaInfoData(string data)
    {
      List<Group> groups = new List<Group>();
      if (!string.IsNullOrEmpty(data))
      {
        string[] lines = data.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        string title = null;
        List<Entry> entries = null;
        bool isExif = false;
        foreach (string line in lines)
        {
          string text = line.Trim();
          if (text.Length == 0)
          {
            // A blank line ends a MediaInfo block. The EXIF text is a single block, so a blank
            // line inside it (an empty or multi-line value) does not start a new group.
            if (title != null && !isExif)
            {
              groups.Add(new Group(title, entries.ToArray()));
              title = null;
              entries = null;
            }
            continue;
          }
          if (title == null)
          {
            title = text;
            entries = new List<Entry>();
            isExif = (title == EXIF_TITLE);
            continue;
          }
          string separator = isExif ? ":" : MEDIAINFO_SEPARATOR;
          int pos = text.IndexOf(separator, StringComparison.Ordinal);
          if (pos < 0 && !isExif)
          {
            // Not in the usual MediaInfo layout; fall back to the first colon.
            separator = ":";
            pos = text.IndexOf(separator, StringComparison.Ordinal);
          }
          if (pos >= 0)
          {
            entries.Add(new Entry(text.Substring(0, pos).Trim(), text.Substring(pos + separator.Length).Trim()));
          }
          else if (isExif && entries.Count > 0)
          {
            // A line without a colon in the EXIF block continues the previous value.
            Entry last = entries[entries.Count - 1];
            last.Value = last.Value.Length == 0 ? text : last.Value + " " + text;
          }
          else
          {
            entries.Add(new Entry(text, ""));
          }
        }
        if (title != null)
        {
          groups.Add(new Group(title, entries.ToArray()));
        }
      }
      _groups = groups.ToArray();
    }

    /// <summary>
    /// The groups in text order; never null.
    /// </summary>
    public Group[] Groups
    {
      get { return _groups; }
    }
  }
}
