namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The part of a table a row definition belongs to.
    /// </summary>
    public enum RowType
    {
        TableHeader,
        Details,
        Groups,
        TableFooter
    }

    /// <summary>
    /// A row definition of a table: its number, height and, in a grouped table, the group it repeats with.
    /// </summary>
    public abstract class TabularRow : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "TabularRow", DataTypeKind.Entity, typeof(TabularRow), typeof(DataObject), null, null, null, null);

        protected TabularRow()
        {
            this.GroupName = string.Empty;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public int RowNumber { get; set; }

        public Measure Height { get; set; }

        /// <summary>
        /// Gets or sets the name of the group of the table's rows definition the row belongs to; empty for the table's own rows.
        /// </summary>
        public string GroupName { get; set; }

        public abstract RowType Type { get; }
    }
}
