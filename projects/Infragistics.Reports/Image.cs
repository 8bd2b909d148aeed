/*
 * Defines the image item of a report definition: its source, background, sizing and border. A
 * DataType and a Background data property register it with the data model so the definition can be
 * serialized.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// An image of a report definition, read from its source URI.
    /// </summary>
    public class Image : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Image", DataTypeKind.Entity, typeof(Image), typeof(ReportItem), null, t => new Image(), DataMembers.Of("Background"), null);

        public static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", typeof(Color), new Color("#00FFFFFF"), DataPropertyFlags.None);

        public Image()
        {
            // Sets the same color that BackgroundProperty declares as its default, so a new image
            // starts with the declared default value.
            this.Background = new Color("#00FFFFFF");
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Source { get; set; }

        public Color Background { get; set; }

        public ImageSizing Sizing { get; set; }

        public Color BorderColor { get; set; }

        public Thickness BorderThickness { get; set; }
    }
}
