using System;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  /// <summary>
  /// One laid-out line of a text: its units and targets, its indent, and how much of its width
  /// the units before the trailing separators take.
  /// </summary>
  class Line : Block
  {
    private UnitCollection _units = new UnitCollection();
    private TargetCollection _targets = new TargetCollection();
    private float _indent;
    private float _activeWidth;
    private int _activeCount;
    private int _lastTabIndex = -1;
    private bool _wrapped;

    public UnitCollection Units { get { return _units; } }

    public TargetCollection Targets { get { return _targets; } }

    public float Indent
    {
      get { return _indent; }
      set { _indent = value; }
    }

    public float ActiveWidth
    {
      get { return _activeWidth; }
      set { _activeWidth = value; }
    }

    public int ActiveCount
    {
      get { return _activeCount; }
      set { _activeCount = value; }
    }

    /// <summary>
    /// Index of the unit before which the last tab stands, or -1 when the line has no tab.
    /// </summary>
    public int LastTabIndex
    {
      get { return _lastTabIndex; }
      set { _lastTabIndex = value; }
    }

    /// <summary>
    /// True when the line ends because the next unit did not fit, not at an end of line.
    /// </summary>
    public bool Wrapped
    {
      get { return _wrapped; }
      set { _wrapped = value; }
    }
  }
}
