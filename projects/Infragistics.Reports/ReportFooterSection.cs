/*
 * Declares the report footer section type for the data model, with its own descriptor and a
 * factory for empty sections. It adds nothing to ReportSection.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section printed once after the report body.
    /// </summary>
    public class ReportFooterSection : ReportSection
    {
        /// <summary>
        /// new hides ReportSection's descriptor, so this class reports its own name.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ReportFooterSection", DataTypeKind.Entity, typeof(ReportFooterSection), typeof(ReportSection), null, t => new ReportFooterSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
