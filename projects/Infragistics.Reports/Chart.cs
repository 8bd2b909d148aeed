namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A chart of a report definition: its series each read a data source.
    /// </summary>
    public class Chart : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Chart", DataTypeKind.Entity, typeof(Chart), typeof(ReportItem), null, t => new Chart(), null, null);

        private DataCollection<Series> _chartSeries;
        private DataCollection<Axis> _axes;

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the name of the data source the series read when they name none.
        /// </summary>
        public string DataSourceName { get; set; }

        public DataCollection<Axis> Axes
        {
            get { return this._axes ?? (this._axes = new DataCollection<Axis>()); }
        }

        public DataCollection<Series> ChartSeries
        {
            get { return this._chartSeries ?? (this._chartSeries = new DataCollection<Series>()); }
        }
    }
}
