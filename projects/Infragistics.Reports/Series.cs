namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A series of a chart: a data region of its own, over the data source it names.
    /// </summary>
    public class Series : DataObject, IDataRegion
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Series", DataTypeKind.Entity, typeof(Series), typeof(DataObject), null, t => new Series(), null, null);

        private DataCollection<Filter> _filters;
        private DataCollection<SortExpression> _sortExpressions;

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string DataSourceName { get; set; }

        /// <summary>
        /// Gets or sets whether the series reads the current group of the chart's container; set from the chart.
        /// </summary>
        public bool InvoiceMode { get; set; }

        /// <summary>
        /// Gets or sets the chart the series belongs to.
        /// </summary>
        public ReportItem ReportItem { get; set; }

        public DataCollection<Filter> Filters
        {
            get { return this._filters ?? (this._filters = new DataCollection<Filter>()); }
        }

        public DataCollection<SortExpression> SortExpressions
        {
            get { return this._sortExpressions ?? (this._sortExpressions = new DataCollection<SortExpression>()); }
        }
    }
}
