namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A table of a report definition: a data region whose rows repeat over the records of its data source.
    /// </summary>
    public class Table : ReportItem, IDataRegion
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Table", DataTypeKind.Entity, typeof(Table), typeof(ReportItem), null, t => new Table(), null, null);

        private DataCollection<Filter> _filters;
        private DataCollection<SortExpression> _sortExpressions;

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string DataSourceName { get; set; }

        public bool InvoiceMode { get; set; }

        ReportItem IDataRegion.ReportItem
        {
            get { return this; }
        }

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
