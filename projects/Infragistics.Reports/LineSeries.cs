namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A series drawn as a line through the values it names.
    /// </summary>
    public class LineSeries : Series
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "LineSeries", DataTypeKind.Entity, typeof(LineSeries), typeof(Series), null, t => new LineSeries(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string ValueMemberPath { get; set; }
    }
}
