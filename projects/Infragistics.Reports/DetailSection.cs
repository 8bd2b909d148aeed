namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section repeated for every record of its group.
    /// </summary>
    public class DetailSection : GroupSection
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "DetailSection", DataTypeKind.Entity, typeof(DetailSection), typeof(GroupSection), null, t => new DetailSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
