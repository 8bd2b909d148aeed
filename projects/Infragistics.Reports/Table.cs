namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A table of a report definition: a data region whose rows repeat over the records of its data source.
    /// </summary>
    public class Table : Tabular, IDataRegion
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Table", DataTypeKind.Entity, typeof(Table), typeof(Tabular), null, t => new Table(), DataMembers.Of("EvenRowBackgroundStyle", "OddRowBackgroundStyle", "EvenRowForegroundStyle", "OddRowForegroundStyle"), null);

        public static readonly DataProperty EvenRowBackgroundStyleProperty = DataProperty.Create(DataTypeInstance, "EvenRowBackgroundStyle", typeof(Color), default(Color), DataPropertyFlags.None);
        public static readonly DataProperty OddRowBackgroundStyleProperty = DataProperty.Create(DataTypeInstance, "OddRowBackgroundStyle", typeof(Color), default(Color), DataPropertyFlags.None);
        public static readonly DataProperty EvenRowForegroundStyleProperty = DataProperty.Create(DataTypeInstance, "EvenRowForegroundStyle", typeof(Color), default(Color), DataPropertyFlags.None);
        public static readonly DataProperty OddRowForegroundStyleProperty = DataProperty.Create(DataTypeInstance, "OddRowForegroundStyle", typeof(Color), default(Color), DataPropertyFlags.None);

        private DataCollection<Filter> _filters;
        private DataCollection<SortExpression> _sortExpressions;

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string DataSourceName { get; set; }

        public bool InvoiceMode { get; set; }

        /// <summary>
        /// Gets or sets the colours of the even and odd records' cells that don't set their own.
        /// </summary>
        public Color EvenRowBackgroundStyle { get; set; }

        public Color OddRowBackgroundStyle { get; set; }

        public Color EvenRowForegroundStyle { get; set; }

        public Color OddRowForegroundStyle { get; set; }

        /// <summary>
        /// Gets or sets the width of the lines between the cells.
        /// </summary>
        public Measure GridLinesThickness { get; set; }

        public Thickness BorderThickness { get; set; }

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
