using System;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Index
{
  /// <summary>
  /// The style and indents of the index entries of one nesting level.
  /// </summary>
  class IndexLevel : IIndexLevel
  {
    Style _style;
    Indents _indents;

    public IndexLevel()
    {
      // A clone, so changes here do not alter the shared default style.
      _style = Text.Text.DefaultStyle.Clone();
      _indents = new Indents();
    }

    public Indents Indents { get { return _indents; } set { if (value == null) throw new ArgumentNullException(); _indents = value; } }
    public Style Style { get { return _style; } set { if (value == null) throw new ArgumentNullException(); _style = value; } }
  }
}
