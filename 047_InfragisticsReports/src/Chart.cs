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

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public DataCollection<Series> ChartSeries
        {
            get { return this._chartSeries ?? (this._chartSeries = new DataCollection<Series>()); }
        }
    }
}
