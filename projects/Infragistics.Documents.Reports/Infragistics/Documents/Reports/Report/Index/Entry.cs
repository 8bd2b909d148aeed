/*
 * Models an index entry as a path, caption and level, with its own list of report targets, and
 * orders entries with EntryComparer. The comparer walks both paths one character at a time. It
 * ignores case only on the first character and ranks ':' ahead of every other character. When one
 * path is a prefix of the other, the shorter one comes first.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Targets;

namespace Infragistics.Documents.Reports.Report.Index
{
  //****************************************************** Model ******************************************************

  class Entry
  {
    #region Fields
    string _path;
    string _caption;
    int _level;
    ReportTargetCollection _targets;
    #endregion

    #region Constructors
    public Entry(string path, string caption, int level)
    {
      _path = path;
      _caption = caption;
      _level = level;
      _targets = new ReportTargetCollection();
    }
    #endregion

    #region Properties
    public string Caption { get { return _caption; } }
    public int Level { get { return _level; } }
    public string Path { get { return _path; } }
    public ReportTargetCollection Targets { get { return _targets; } }
    #endregion
  }

  //*************************************************** Implementation ***************************************************

  class EntryComparer : IComparer<Entry>
  {
    #region Methods
    public int Compare(Entry a, Entry b)
    {
      int index = 0;
      int aLength = a.Path.Length;
      int bLength = b.Path.Length;

      while (index < aLength && index < bLength)
      {
        char aChar = a.Path[index];
        char bChar = b.Path[index];
          
        if (index == 0)
        {
          aChar = Char.ToUpper(aChar);
          bChar = Char.ToUpper(bChar);
        }
        
        // Example: "b:x" against "ba" matches at index 0, then ':' meets 'a' and returns -1. Past
        // index 0 case counts by character code, so "aB" sorts before "ab".
        if (aChar != bChar) 
        {
          if ((aChar < bChar || aChar == ':') && bChar != ':')
            return -1;

          return 1;
        }
        index++;
      }

      // Reached when every compared character matched: "Apple" and "apples" agree over five
      // characters, so the shorter "Apple" sorts first.
      if (aLength == bLength)
        return 0;
      else if (aLength < bLength)
        return -1;

      return 1;
    }
    #endregion
  }
}
