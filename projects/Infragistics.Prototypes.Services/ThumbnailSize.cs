namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Thumbnail size categories. Values are implicit, starting at Small = 0.
    /// </summary>
    public enum ThumbnailSize
    {
        /// <summary>
        /// Smallest thumbnail category.
        /// </summary>
        Small,
        Medium,
        /// <summary>
        /// The content's own size rather than a scaled one.
        /// </summary>
        Natural,
        // Names that other callers (the states' navigation rows, the navigation flow's screens) give Medium.
        Large = Medium,
        Normal = Medium
    }
}
