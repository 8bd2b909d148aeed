namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section printed after the records of every group.
    /// </summary>
    public class GroupFooterSection : GroupSection
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "GroupFooterSection", DataTypeKind.Entity, typeof(GroupFooterSection), typeof(GroupSection), null, t => new GroupFooterSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
