namespace Infragistics.Reports.Engine
{
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Leads a surface through the pages of a processed report one after the other, as one continuous document (the
    /// surfaces without pages of their own: spreadsheets).
    /// </summary>
    internal class NonPagedReportVisitor : ReportVisitorBase
    {
        public NonPagedReportVisitor(IReportProcessor reportProcessor, IDocument document, IReportExporterEventsNotifier exporterEventsNotifier)
            : base(reportProcessor, document, exporterEventsNotifier)
        {
        }

        public override void VisitEnter()
        {
            this.VisitReport(new VisitedBase(this));
        }

        public override void VisitLeave()
        {
        }
    }
}
