namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A sort key of a data region or group: an expression and its direction.
    /// </summary>
    public class SortExpression : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "SortExpression", DataTypeKind.Entity, typeof(SortExpression), typeof(DataObject), null, t => new SortExpression(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Expression { get; set; }

        public bool IsDescending { get; set; }
    }
}
