/*
 * Carries one scan progress report: the path just reported, how many entries were reported so far
 * and the expected total, which Percentage turns into a whole percent.
 */
using System;

namespace mcat
{
  /// <since>2009-10-12</since>
  public class EntryScannedEventArgs:EventArgs
  {
    int _current = 0, _total = 0;
    string _path = "";

    public EntryScannedEventArgs(string path, int current, int total) {
      _path=path;
      _current=current;
      _total=total;
    }

    public string Path
    {
      get { return _path; }
      set { _path = value; }
    }

    public int Current
    {
      get { return _current; }
      set { _current = value; }
    }

    public int Total
    {
      get { return _total; }
      set { _total = value; }
    }

    public int Percentage
    {
      get
      {
        if (_total != 0)
        {
          // Floors the ratio, so 1 of 3 gives 33; a zero total yields 0 instead of dividing.
          return (int)Math.Floor(100.0 * _current / _total);
        }
        else
        {
          return 0;
        }
      }
    }
  }
}
