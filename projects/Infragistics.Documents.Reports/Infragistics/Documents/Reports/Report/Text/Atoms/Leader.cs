using System;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// A leader that fills the rest of the line up to the next tab stop.
  /// </summary>
  class Leader : Atom
  {
    private LeaderFormat _format;

    public Leader(LeaderFormat format, Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
      _format = format;
    }

    public override AtomType Type
    {
      get { return AtomType.Leader; }
    }

    public LeaderFormat Format
    {
      get { return _format; }
    }
  }
}
