namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The base of every item of a report definition: sections, tables, labels, images, charts, lines.
    /// </summary>
    public abstract class ReportItem : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ReportItem", DataTypeKind.Entity, typeof(ReportItem), typeof(DataObject), null, null, null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the name that identifies the item in the report.
        /// </summary>
        public string Name { get; set; }
    }
}
