namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed image.
    /// </summary>
    public class Image : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Image", DataTypeKind.Entity, typeof(Image), typeof(ReportItem), null, null, null, null);

        public Image(Reports.Image relatedImage)
            : base(relatedImage)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public Reports.Image RelatedImage
        {
            get { return (Reports.Image)this.RelatedReportItem; }
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            visitor.VisitLeave(this);
        }
    }
}
