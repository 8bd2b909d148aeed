namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A column definition of a table: its number and width.
    /// </summary>
    public class TabularColumn : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "TabularColumn", DataTypeKind.Entity, typeof(TabularColumn), typeof(DataObject), null, t => new TabularColumn(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public int ColumnNumber { get; set; }

        public Measure Width { get; set; }
    }
}
