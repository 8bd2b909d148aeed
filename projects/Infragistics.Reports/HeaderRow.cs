/*
 * Declares the table's header row for the data model, with its own descriptor, a factory for empty
 * instances and TableHeader as its row kind.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The table's header row, printed before its records.
    /// </summary>
    public class HeaderRow : TabularRow
    {
        /// <summary>
        /// new hides TabularRow's descriptor, so GetDataType can return this row's own descriptor.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "HeaderRow", DataTypeKind.Entity, typeof(HeaderRow), typeof(TabularRow), null, t => new HeaderRow(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public override RowType Type
        {
            get { return RowType.TableHeader; }
        }
    }
}
