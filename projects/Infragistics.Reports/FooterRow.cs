/*
 * Declares the table's footer row type for the data model. It registers its own descriptor with a
 * factory that builds empty instances and reports its row kind as TableFooter.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The table's footer row, printed after its records.
    /// </summary>
    public class FooterRow : TabularRow
    {
        /// <summary>
        /// new hides TabularRow's descriptor, so this class registers its own name and CLR type,
        /// with TabularRow as its base.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "FooterRow", DataTypeKind.Entity, typeof(FooterRow), typeof(TabularRow), null, t => new FooterRow(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public override RowType Type
        {
            get { return RowType.TableFooter; }
        }
    }
}
