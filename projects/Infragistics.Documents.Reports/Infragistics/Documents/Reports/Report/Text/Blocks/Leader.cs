using System;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  /// <summary>
  /// A leader in a line: one character repeated over the width the layout gives it.
  /// </summary>
  class Leader : Unit
  {
    private char _char;
    private float _charWidth;
    private float _fixedWidth;

    public Leader(Style style, Hyperlink hyperlink, char ch, float charWidth)
      : base(style, hyperlink)
    {
      _char = ch;
      _charWidth = charWidth;
    }

    public override UnitType Type
    {
      get { return UnitType.Leader; }
    }

    public char Char { get { return _char; } }

    public float CharWidth { get { return _charWidth; } }

    /// <summary>
    /// The leader's nominal width; setting it also sets the width the layout starts from.
    /// </summary>
    public float FixedWidth
    {
      get { return _fixedWidth; }
      set { _fixedWidth = value; _width = value; }
    }
  }
}
