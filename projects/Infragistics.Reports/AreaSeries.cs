namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A series drawn as the area under a line through the values it names.
    /// </summary>
    public class AreaSeries : Series
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "AreaSeries", DataTypeKind.Entity, typeof(AreaSeries), typeof(Series), null, t => new AreaSeries(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string ValueMemberPath { get; set; }
    }
}
