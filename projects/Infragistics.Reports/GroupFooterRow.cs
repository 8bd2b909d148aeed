/*
 * Declares the group footer row for the data model, with its own descriptor and a factory for
 * empty instances.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A row printed after the records of every group.
    /// </summary>
    public class GroupFooterRow : TabularRow
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "GroupFooterRow", DataTypeKind.Entity, typeof(GroupFooterRow), typeof(TabularRow), null, t => new GroupFooterRow(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public override RowType Type
        {
            // Returns the same RowType as GroupHeaderRow, so only the runtime or data type tells
            // the two apart.
            get { return RowType.Groups; }
        }
    }
}
