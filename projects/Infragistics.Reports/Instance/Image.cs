/*
 * Builds the processed copy of a definition image. The constructor copies the background, source,
 * sizing and border from the definition, and the DataType lists these members plus ImageName and
 * ImageBytes for serialization. Visitors enter and leave it with no children in between.
 */
namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed image.
    /// </summary>
    public class Image : ReportItem
    {
        /// <summary>
        /// The factory passes null, so an image created by deserialization skips the copying and
        /// gets its values from the serialized members.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Image", DataTypeKind.Entity, typeof(Image), typeof(ReportItem), null, t => new Image(null), DataMembers.Of("Background", "ImageName", "ImageUrl", "ImageBytes", "Sizing", "BorderColor", "BorderThickness"), null);

        public Image(Reports.Image relatedImage)
            : base(relatedImage)
        {
            if (relatedImage != null)
            {
                this.Background = relatedImage.Background;
                // The definition's Source becomes ImageUrl; ImageName and ImageBytes are left
                // unset here.
                this.ImageUrl = relatedImage.Source;
                this.Sizing = relatedImage.Sizing;
                this.BorderColor = relatedImage.BorderColor;
                this.BorderThickness = relatedImage.BorderThickness;
            }
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public Color Background { get; set; }

        /// <summary>
        /// Gets or sets the name of the report's embedded image to show.
        /// </summary>
        public string ImageName { get; set; }

        public string ImageUrl { get; set; }

        public byte[] ImageBytes { get; set; }

        public ImageSizing Sizing { get; set; }

        public Color BorderColor { get; set; }

        public Thickness BorderThickness { get; set; }

        public Reports.Image RelatedImage
        {
            // Casts the item that was handed to the base constructor; the result is null for an
            // image created with null, as the factory does.
            get { return (Reports.Image)this.RelatedReportItem; }
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            visitor.VisitLeave(this);
        }
    }
}
