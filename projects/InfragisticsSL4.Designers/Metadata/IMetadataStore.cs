namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Represents the contract for <strong>MetadataStore</strong> object as entry point to designer's
    /// metadata system. <strong>MetadataStore</strong> is abstraction of concrete type of metadata and
    /// provides access to typed type collection, styles and other templates for visual object representation.
    /// </summary>
    public interface IMetadataStore
    {
        /// <summary>
        /// Gets the the visual object encapsulating all necessary metadata.
        /// </summary>
        MetadataStore MetadataStore { get; }
    }
}
