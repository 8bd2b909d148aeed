namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides the available image formats for export
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>
        /// The BMP
        /// </summary>
        Bmp,
        
        /// <summary>
        /// The PNG
        /// </summary>
        Png,

        /// <summary>
        /// The jpg image format.
        /// </summary>
        Jpg,
    }
}
