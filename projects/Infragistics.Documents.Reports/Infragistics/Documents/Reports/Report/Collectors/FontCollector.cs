namespace Infragistics.Documents.Reports.Report.Collectors
{
  using System.Collections.Generic;

  using Infragistics.Documents.Reports.Graphics;
  using Infragistics.Documents.Reports.Report.Text;

  /// <summary>
  /// Visitor that numbers each distinct font the texts' styles use, so the XML writer can save it
  /// once and refer to it; fonts it has not collected are written in place.
  /// </summary>
  internal class FontCollector : Visitor
  {
    private Dictionary<Font, int> _fonts = new Dictionary<Font, int>();

    public Dictionary<Font, int> Fonts { get { return _fonts; } }

    public override void Process(Text text)
    {
      ProcessFont(text.StyleResolved);
      foreach (var atom in text.Atoms)
        ProcessFont(atom.Style);
    }

    private void Add(Font font)
    {
      if (font != null && !_fonts.ContainsKey(font))
        _fonts.Add(font, _fonts.Count + 1);
    }

    private void ProcessFont(Style style)
    {
      if (style != null) Add(style.Font);
    }
  }
}
