using System;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// The current date and time, formatted when the text is laid out.
  /// </summary>
  class DateTime : Atom
  {
    private string _format;

    public DateTime(string format, Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
      _format = format;
    }

    public override AtomType Type
    {
      get { return AtomType.DateTime; }
    }

    public string Format
    {
      get { return _format; }
    }
  }
}
