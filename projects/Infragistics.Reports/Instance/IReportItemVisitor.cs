namespace Infragistics.Reports.Instance
{
    /// <summary>
    /// Walks the items of a processed report (exporters, post-processors): entered before an item's children and left
    /// after them.
    /// </summary>
    public interface IReportItemVisitor
    {
        ICancelationProvider CancelationProvider { get; set; }

        void VisitEnter();

        void VisitLeave();

        void VisitEnter(Fragment reportItem);

        void VisitLeave(Fragment reportItem);

        void VisitEnter(Page reportItem);

        void VisitLeave(Page reportItem);

        void VisitEnter(Section reportItem);

        void VisitLeave(Section reportItem);

        void VisitEnter(Label reportItem);

        void VisitLeave(Label reportItem);

        void VisitEnter(Table reportItem);

        void VisitLeave(Table reportItem);

        void VisitEnter(TableRecord reportItem);

        void VisitLeave(TableRecord reportItem);

        void VisitEnter(TableRecordField reportItem);

        void VisitLeave(TableRecordField reportItem);

        void VisitEnter(Image reportItem);

        void VisitLeave(Image reportItem);

        void VisitEnter(HorizontalLine reportItem);

        void VisitLeave(HorizontalLine reportItem);

        void VisitEnter(Chart reportItem);

        void VisitLeave(Chart reportItem);
    }

    /// <summary>
    /// A visitor that knows how many pages the report has.
    /// </summary>
    public interface IReportItemVisitorWithTotalPages : IReportItemVisitor
    {
        int TotalPages { get; set; }
    }

    /// <summary>
    /// Leads a visitor through an item and the items it holds.
    /// </summary>
    public interface IVisited
    {
        void Accept(ReportItem reportItem);
    }

    /// <summary>
    /// Leads its visitor through an item and the items it holds, until the visitor's cancelation provider says stop.
    /// </summary>
    public class VisitedBase : IVisited
    {
        private readonly IReportItemVisitor _visitor;

        public VisitedBase(IReportItemVisitor visitor)
        {
            this._visitor = visitor;
        }

        public void Accept(ReportItem reportItem)
        {
            if (reportItem != null && (this._visitor.CancelationProvider == null || !this._visitor.CancelationProvider.Canceled))
            {
                reportItem.Accept(this._visitor, this);
            }
        }
    }
}
