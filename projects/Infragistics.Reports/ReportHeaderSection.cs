/*
 * Declares the report header section type for the data model, with its own descriptor and a
 * factory for empty sections. It adds nothing to ReportSection.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The section printed once before the report body.
    /// </summary>
    public class ReportHeaderSection : ReportSection
    {
        /// <summary>
        /// new hides ReportSection's descriptor, so this class reports its own name.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ReportHeaderSection", DataTypeKind.Entity, typeof(ReportHeaderSection), typeof(ReportSection), null, t => new ReportHeaderSection(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
