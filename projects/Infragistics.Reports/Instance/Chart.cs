/*
 * Holds a processed chart that points back at its definition and carries its series data. Visiting
 * it enters and leaves the chart without descending into the series.
 */
namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed chart: the data of its series travel with it.
    /// </summary>
    public class Chart : ReportItem
    {
        /// <summary>
        /// The factory passes a null definition, and ChartSeries is the only data member listed.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Chart", DataTypeKind.Entity, typeof(Chart), typeof(ReportItem), null, t => new Chart(null), DataMembers.Of("ChartSeries"), null);

        public Chart(Reports.Chart relatedChart)
            : base(relatedChart)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        private DataCollection<ChartSeries> _chartSeries;

        /// <summary>
        /// Returns null when the chart was built without a definition.
        /// </summary>
        public Reports.Chart RelatedChart
        {
            get { return (Reports.Chart)this.RelatedReportItem; }
        }

        public DataCollection<ChartSeries> ChartSeries
        {
            // Created on first read, so this property never returns null.
            get { return this._chartSeries ?? (this._chartSeries = new DataCollection<ChartSeries>()); }
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            // The series are not visited here, so a visitor reads them from the chart itself.
            visitor.VisitEnter(this);
            visitor.VisitLeave(this);
        }
    }
}
