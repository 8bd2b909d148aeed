/*
 * Keeps added tab stops plus a default stop repeating every 35 units, and finds the stop that
 * follows a given x position.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Text
{
  public class Tabs
  {
    #region Fields
    Tab _default;
    TabCollection _content;
    #endregion

    #region Constructors
    public Tabs()
    {
      _default = new Tab(35);
      _content = new TabCollection();
    }
    #endregion

    #region Properties
    internal TabCollection Content { get { return _content; } }
    public Tab Default { get { return _default; } }
    #endregion

    #region Methods
    public Tab AddTab(float offset)
    {
      Tab tab = new Tab(offset);
      _content.Add(tab);
      return tab;
    }

    public Tab AddTab(float offset, LeaderFormat leader) 
    {
      if (offset <= 0) throw new ArgumentOutOfRangeException("offset", "(0.0, ...]");
      Tab tab = new Tab(offset, leader);
      _content.Add(tab);
      return tab;
    }

    internal Tab GetTab(float x) 
    {
      // Returns the first added tab beyond x in insertion order. Tabs are not sorted, so with tabs
      // 50 then 20 and x = 10, the result is 50.
      for (int i = 0; i < _content.Count; i++) 
      {
        Tab tab = _content[i];
        if (x < tab.Offset) 
          return tab;
      }

      // Beyond every added tab, the search steps in multiples of the default: with 35 and x = 70,
      // the result is a new Tab at 105.
      float offset = _default.Offset;
      while (x >= offset) 
        offset += _default.Offset;

      return new Tab(offset, _default.Leader);
    }
    #endregion
  }
}
