namespace Infragistics.Documents.Reports.Report.Collectors
{
  using System.Collections.Generic;

  using Infragistics.Documents.Reports.Graphics;
  using Infragistics.Documents.Reports.Report.Text;

  /// <summary>
  /// Visitor that numbers each distinct brush the texts' styles use, so the XML writer can save it
  /// once and refer to it; brushs it has not collected are written in place.
  /// </summary>
  internal class BrushCollector : Visitor
  {
    private Dictionary<Brush, int> _brushes = new Dictionary<Brush, int>();

    public Dictionary<Brush, int> Brushes { get { return _brushes; } }

    public override void Process(Text text)
    {
      ProcessBrush(text.StyleResolved);
      foreach (var atom in text.Atoms)
        ProcessBrush(atom.Style);
    }

    private void Add(Brush brush)
    {
      if (brush != null && !_brushes.ContainsKey(brush))
        _brushes.Add(brush, _brushes.Count + 1);
    }

    private void ProcessBrush(Style style)
    {
      if (style == null) return;
      Add(style.Brush);
      Add(style.Highlight);
    }
  }
}
