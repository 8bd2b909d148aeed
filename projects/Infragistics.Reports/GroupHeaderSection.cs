namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section printed before the records of every group.
    /// </summary>
    public class GroupHeaderSection : GroupSection
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "GroupHeaderSection", DataTypeKind.Entity, typeof(GroupHeaderSection), typeof(GroupSection), null, t => new GroupHeaderSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
