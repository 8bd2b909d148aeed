namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A parameter of a data source's query: its name and the expression that gives its value.
    /// </summary>
    public class QueryParameter : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "QueryParameter", DataTypeKind.Entity, typeof(QueryParameter), typeof(DataObject), null, t => new QueryParameter(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
