/*
 * Holds a processed horizontal line that points back at its definition line. Visiting it enters
 * and leaves with no children.
 */
namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed horizontal line.
    /// </summary>
    public class HorizontalLine : ReportItem
    {
        /// <summary>
        /// The factory builds the item with no definition, so RelatedHorizontalLine is null for
        /// such instances.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "HorizontalLine", DataTypeKind.Entity, typeof(HorizontalLine), typeof(ReportItem), null, t => new HorizontalLine(null), null, null);

        public HorizontalLine(Reports.HorizontalLine relatedHorizontalLine)
            : base(relatedHorizontalLine)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public Reports.HorizontalLine RelatedHorizontalLine
        {
            // Throws InvalidCastException when the related item is some other definition type.
            get { return (Reports.HorizontalLine)this.RelatedReportItem; }
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            visitor.VisitLeave(this);
        }
    }
}
