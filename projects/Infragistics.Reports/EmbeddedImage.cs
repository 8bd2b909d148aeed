namespace Infragistics.Reports
{
    /// <summary>
    /// An image kept in the report definition itself, by name.
    /// </summary>
    public class EmbeddedImage
    {
        public string Name { get; set; }

        public byte[] ImageData { get; set; }
    }

    /// <summary>
    /// A font handed to an exporter with its file, by family name.
    /// </summary>
    public class EmbeddedFont
    {
        public string FontFamily { get; set; }

        public byte[] Data { get; set; }
    }
}
