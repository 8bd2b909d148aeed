/*
 * Registers a data object that holds one grouping key as expression text. The descriptor's factory
 * creates empty instances.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A key that a group gathers records by.
    /// </summary>
    public class GroupExpression : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "GroupExpression", DataTypeKind.Entity, typeof(GroupExpression), typeof(DataObject), null, t => new GroupExpression(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Kept as unparsed text.
        /// </summary>
        public string Expression { get; set; }
    }
}
