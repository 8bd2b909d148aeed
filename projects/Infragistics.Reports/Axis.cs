namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// An axis of a chart; Label names the field its categories are labelled with.
    /// </summary>
    public class Axis : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Axis", DataTypeKind.Entity, typeof(Axis), typeof(DataObject), null, t => new Axis(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Label { get; set; }
    }
}
