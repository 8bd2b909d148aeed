namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A condition that the records of a data region or group must meet.
    /// </summary>
    public class Filter : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Filter", DataTypeKind.Entity, typeof(Filter), typeof(DataObject), null, t => new Filter(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string FilterExpression { get; set; }
    }
}
