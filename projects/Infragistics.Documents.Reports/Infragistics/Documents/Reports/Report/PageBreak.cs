/*
 * Represents a forced page break in the element tree. In normal mode, measuring it asks the caller
 * to start a new page. In any other mode it reports success. Either way it sets its state to End.
 */
using System;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;

namespace Infragistics.Documents.Reports.Report
{
    internal class PageBreak : Element
    {
        public PageBreak(Report report)
            : base(report)
        {
        }

        public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
        {
            this._state = MeasureState.End;
            if (mode == MeasureMode.Normal)
                return MeasureResult.PageBreak;
            return MeasureResult.Ok;
        }

        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            visitor.Exit(this);
        }

        public override ElementType Type
        {
            get { return ElementType.PageBreak; }
        }
    }
}
