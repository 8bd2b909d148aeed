using System;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// One character of a text in its style.
  /// </summary>
  class Char : Atom
  {
    private char _value;

    public Char(char value, Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
      _value = value;
    }

    public override AtomType Type
    {
      get { return AtomType.Char; }
    }

    public char Value
    {
      get { return _value; }
    }
  }
}
