namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The root of a report definition.
    /// </summary>
    public class Report : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Report", DataTypeKind.Entity, typeof(Report), typeof(ReportItem), null, t => new Report(), null, null);

        public Report()
        {
            this.PageSettings = new PageSettings();
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the paper, orientation and margins of the report's pages.
        /// </summary>
        public PageSettings PageSettings { get; set; }
    }
}
