namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A section repeated on every page: the page header or footer.
    /// </summary>
    public class PageSection : Section
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "PageSection", DataTypeKind.Entity, typeof(PageSection), typeof(Section), null, t => new PageSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
