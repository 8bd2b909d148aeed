namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section printed at the bottom of every page.
    /// </summary>
    public class PageFooterSection : PageSection
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "PageFooterSection", DataTypeKind.Entity, typeof(PageFooterSection), typeof(PageSection), null, t => new PageFooterSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
