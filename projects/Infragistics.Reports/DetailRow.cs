namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A row repeated for every record of the table's data.
    /// </summary>
    public class DetailRow : TabularRow
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "DetailRow", DataTypeKind.Entity, typeof(DetailRow), typeof(TabularRow), null, t => new DetailRow(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public override RowType Type
        {
            get { return RowType.Details; }
        }
    }
}
