using System;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// A named value the report's callback supplies when the text is laid out.
  /// </summary>
  class MergeCode : Atom
  {
    private string _name;

    public MergeCode(string name, Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
      _name = name;
    }

    public override AtomType Type
    {
      get { return AtomType.MergeCode; }
    }

    public string Name
    {
      get { return _name; }
    }
  }
}
