namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A section that belongs to a group of the report (by name; empty for the report itself).
    /// </summary>
    public class GroupSection : ReportSection
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "GroupSection", DataTypeKind.Entity, typeof(GroupSection), typeof(ReportSection), null, t => new GroupSection(), DataMembers.Of("GroupName"), null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public GroupSection()
        {
            this.GroupName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the group the section belongs to.
        /// </summary>
        public string GroupName { get; set; }
    }
}
