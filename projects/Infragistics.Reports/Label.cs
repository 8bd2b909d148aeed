/*
 * Describes a text element of a report definition: its text, font, colors, border, padding and
 * alignment. The data type registers only Text, Foreground and Background as data members, and the
 * constructor gives a new label 10-point Arial, opaque black text and border, and a transparent
 * white background.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;
    using Infragistics.Reports.Interfaces.Render;

    /// <summary>
    /// A text of a report definition, with its font, colors, borders and alignment.
    /// </summary>
    public class Label : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Label", DataTypeKind.Entity, typeof(Label), typeof(ReportItem), null, t => new Label(), DataMembers.Of("Text", "Foreground", "Background"), null);

        /// <summary>
        /// These defaults match the colors the constructor assigns, so a change to one should be
        /// made in both places.
        /// </summary>
        public static readonly DataProperty ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", typeof(Color), new Color("#FF000000"), DataPropertyFlags.None);
        public static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", typeof(Color), new Color("#00FFFFFF"), DataPropertyFlags.None);

        public Label()
        {
            // Starting Text empty rather than null lets code that reads it skip a null check.
            this.Text = string.Empty;
            this.FontFamily = "Arial";
            this.FontSize = new Measure(10, Unit.Points);
            this.Foreground = new Color("#FF000000");
            this.Background = new Color("#00FFFFFF");
            this.BorderColor = new Color("#FF000000");
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Text { get; set; }

        /// <summary>
        /// Gets or sets whether the label grows downwards to show all its text.
        /// </summary>
        public bool CanGrow { get; set; }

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

        /// <summary>
        /// The constructor sets neither alignment, so they default to Left and Top, the first
        /// members of their enums.
        /// </summary>
        public TextAlign HorizontalTextAlignment { get; set; }

        public VerticalAlign VerticalTextAlignment { get; set; }
    }
}
