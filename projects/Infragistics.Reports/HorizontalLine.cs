/*
 * Defines a horizontal line item of a report definition, with its color, style and thickness, and
 * registers it with the data model.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A horizontal line of a report definition.
    /// </summary>
    public class HorizontalLine : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "HorizontalLine", DataTypeKind.Entity, typeof(HorizontalLine), typeof(ReportItem), null, t => new HorizontalLine(), null, null);

        public HorizontalLine()
        {
            // New lines start with the color #FF000000 and a thickness of 1 pixel, while LineStyle
            // keeps its enum default.
            this.LineColor = new Color("#FF000000");
            this.LineThickness = new Measure(1, Unit.Pixels);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public Color LineColor { get; set; }

        public LineStyle LineStyle { get; set; }

        public Measure LineThickness { get; set; }
    }
}
