/*
 * Builds the processed label from a definition label. The public constructor copies the text,
 * font, colors, border, padding and alignment, and turns the definition's style enums into the
 * instance enums by casting. The DataType factory uses the private constructor, and the listed
 * members then supply the values. Visitors enter and leave a label with no children, and ToString
 * gives its text.
 */
namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;
    using Infragistics.Reports.Instance.Property;

    /// <summary>
    /// A processed label: its text evaluated and its style taken from the definition (bindings may change both).
    /// </summary>
    public class Label : ReportItem
    {
        /// <summary>
        /// Lists the members serialized for a label; the factory calls the private constructor,
        /// which passes null as the related item.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Label", DataTypeKind.Entity, typeof(Label), typeof(ReportItem), null, t => new Label(), DataMembers.Of("Text", "FontFamily", "FontSize", "FontWeight", "FontStyle", "TextDecoration", "Foreground", "Background", "BorderColor", "BorderThickness", "Padding", "HorizontalTextAlignment", "VerticalTextAlignment"), null);

        private Label()
            : base(null)
        {
        }

        /// <summary>
        /// relatedLabel is read without a null check, unlike in the image constructor, so passing
        /// null throws here.
        /// </summary>
        public Label(Reports.Label relatedLabel)
            : base(relatedLabel)
        {
            // The enums of the definition and of the instance list their members in the same order.
            this.Text = relatedLabel.Text;
            this.FontFamily = relatedLabel.FontFamily;
            this.FontSize = relatedLabel.FontSize;
            // A cast maps by underlying number: a definition weight with value 1 becomes
            // FontWeight.Bold, the instance member at position 1.
            this.FontWeight = (FontWeight)relatedLabel.FontWeight;
            this.FontStyle = (FontStyle)relatedLabel.FontStyle;
            this.TextDecoration = (TextDecoration)relatedLabel.TextDecoration;
            this.Foreground = relatedLabel.Foreground;
            this.Background = relatedLabel.Background;
            this.BorderColor = relatedLabel.BorderColor;
            this.BorderThickness = relatedLabel.BorderThickness;
            this.Padding = relatedLabel.Padding;
            // TextAlign has four members, so a definition alignment numbered 3 becomes Justify. A
            // number with no instance member stays as an unnamed enum value instead of failing.
            this.HorizontalTextAlignment = (TextAlign)relatedLabel.HorizontalTextAlignment;
            this.VerticalTextAlignment = (VerticalAlign)relatedLabel.VerticalTextAlignment;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public Reports.Label RelatedLabel
        {
            // Null for a label made by the private constructor.
            get { return (Reports.Label)this.RelatedReportItem; }
        }

        public string Text { get; set; }

        public string FontFamily { get; set; }

        public Measure FontSize { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }

        public TextDecoration TextDecoration { get; set; }

        public Color Foreground { get; set; }

        public Color Background { get; set; }

        public Color BorderColor { get; set; }

        public Thickness BorderThickness { get; set; }

        public Thickness Padding { get; set; }

        public TextAlign HorizontalTextAlignment { get; set; }

        public VerticalAlign VerticalTextAlignment { get; set; }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            visitor.VisitLeave(this);
        }

        public override string ToString()
        {
            // Returns null when Text was never set, as after deserialization without a Text value.
            return this.Text;
        }
    }
}
