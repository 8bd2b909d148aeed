using System;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// The number of the page the text lands on.
  /// </summary>
  class PageNumber : Atom
  {
    private PageNumberFormat _format;

    public PageNumber(PageNumberFormat format, Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
      _format = format;
    }

    public override AtomType Type
    {
      get { return AtomType.PageNumber; }
    }

    public PageNumberFormat Format
    {
      get { return _format; }
    }
  }
}
