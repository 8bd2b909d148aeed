namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A section of the report body: the report header and footer, the details and the group headers and footers.
    /// </summary>
    public class ReportSection : Section
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ReportSection", DataTypeKind.Entity, typeof(ReportSection), typeof(Section), null, t => new ReportSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets whether the section starts on a new page.
        /// </summary>
        public bool InsertPageBreakBefore { get; set; }

        /// <summary>
        /// Gets or sets whether the section ends its page.
        /// </summary>
        public bool InsertPageBreakAfter { get; set; }
    }
}
