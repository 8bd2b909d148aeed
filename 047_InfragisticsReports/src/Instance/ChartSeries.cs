namespace Infragistics.Reports.Instance
{
    using System.Collections;
    using Infragistics.Models.Data;

    /// <summary>
    /// A series of a processed chart with the records it plots.
    /// </summary>
    public class ChartSeries : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "ChartSeries", DataTypeKind.Entity, typeof(ChartSeries), typeof(DataObject), null, t => new ChartSeries(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public IEnumerable DataSource { get; set; }
    }
}
