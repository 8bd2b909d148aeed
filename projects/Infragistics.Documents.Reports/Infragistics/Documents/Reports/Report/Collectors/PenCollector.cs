namespace Infragistics.Documents.Reports.Report.Collectors
{
  using System.Collections.Generic;

  using Infragistics.Documents.Reports.Graphics;

  /// <summary>
  /// Visitor that numbers each distinct pen the rules use, so the XML writer can save it once and
  /// refer to it; pens it has not collected are written in place.
  /// </summary>
  internal class PenCollector : Visitor
  {
    private Dictionary<Pen, int> _pens = new Dictionary<Pen, int>();

    public Dictionary<Pen, int> Pens { get { return _pens; } }

    public override void Process(Rule rule)
    {
      if (rule.Pen != null && !_pens.ContainsKey(rule.Pen))
        _pens.Add(rule.Pen, _pens.Count + 1);
    }
  }
}
