using System;

namespace Infragistics.Documents.Reports.Report
{
  /// <summary>
  /// An unnamed container whose content is laid out one element after another; a chain is
  /// saved and loaded as its own element.
  /// </summary>
  internal class Chain : Container, IChain
  {
    public Chain(Report report)
      : base(report, null)
    {
    }

    public override void Process(Visitor visitor)
    {
      visitor.Process(this);
      foreach (Element element in _content)
        element.Process(visitor);
      visitor.Exit(this);
    }

    public override ElementType Type
    {
      get { return ElementType.Chain; }
    }
  }
}
