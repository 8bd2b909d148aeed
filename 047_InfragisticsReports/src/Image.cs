namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// An image of a report definition, read from its source URI.
    /// </summary>
    public class Image : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Image", DataTypeKind.Entity, typeof(Image), typeof(ReportItem), null, t => new Image(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Source { get; set; }
    }
}
