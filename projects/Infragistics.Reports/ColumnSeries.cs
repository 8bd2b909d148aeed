namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A series drawn as columns: one for every record, as high as the value it names.
    /// </summary>
    public class ColumnSeries : Series
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ColumnSeries", DataTypeKind.Entity, typeof(ColumnSeries), typeof(Series), null, t => new ColumnSeries(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string ValueMemberPath { get; set; }
    }
}
