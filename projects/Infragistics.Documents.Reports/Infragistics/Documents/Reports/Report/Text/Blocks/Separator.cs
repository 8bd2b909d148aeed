using System;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  /// <summary>
  /// The kind of a separator unit.
  /// </summary>
  interface ISeparator
  {
    SeparatorType Type { get; }
  }

  /// <summary>
  /// A unit between words: a space, a tab or an end of line.
  /// </summary>
  abstract class Separator : Unit, ISeparator
  {
    protected Separator(Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
    }

    public override UnitType Type
    {
      get { return UnitType.Separator; }
    }

    protected abstract SeparatorType SeparatorType { get; }

    SeparatorType ISeparator.Type
    {
      get { return this.SeparatorType; }
    }
  }

  class SpaceSeparator : Separator
  {
    public SpaceSeparator(Style style, Hyperlink hyperlink) : base(style, hyperlink) { }

    protected override SeparatorType SeparatorType { get { return SeparatorType.Space; } }
  }

  class EOLSeparator : Separator
  {
    public EOLSeparator(Style style, Hyperlink hyperlink) : base(style, hyperlink) { }

    protected override SeparatorType SeparatorType { get { return SeparatorType.EOL; } }
  }

  /// <summary>
  /// A tab: its width runs to the next tab stop, drawn with the stop's leader.
  /// </summary>
  class TabSeparator : Separator
  {
    private LeaderFormat _leader;

    public TabSeparator(Style style, Hyperlink hyperlink) : base(style, hyperlink) { }

    protected override SeparatorType SeparatorType { get { return SeparatorType.Tab; } }

    public LeaderFormat Leader
    {
      get { return _leader; }
      set { _leader = value; }
    }
  }
}
