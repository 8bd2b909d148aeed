namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section printed at the top of every page.
    /// </summary>
    public class PageHeaderSection : PageSection
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "PageHeaderSection", DataTypeKind.Entity, typeof(PageHeaderSection), typeof(PageSection), null, t => new PageHeaderSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
