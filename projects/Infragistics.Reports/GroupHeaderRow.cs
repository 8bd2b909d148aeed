/*
 * Declares the group header row for the data model, with its own descriptor and a factory for
 * empty instances.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A row printed before the records of every group.
    /// </summary>
    public class GroupHeaderRow : TabularRow
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "GroupHeaderRow", DataTypeKind.Entity, typeof(GroupHeaderRow), typeof(TabularRow), null, t => new GroupHeaderRow(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public override RowType Type
        {
            // Shares RowType.Groups with GroupFooterRow, so the header and footer differ only by
            // their type.
            get { return RowType.Groups; }
        }
    }
}
