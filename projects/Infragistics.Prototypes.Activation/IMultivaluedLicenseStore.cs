namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Encapsulates multivalued storage space where key details could be read from and saved.
    /// </summary>
    public interface IMultivaluedLicenseStore
    {
        /// <summary>
        /// Gets a boolean value indicating if storage is enabled.
        /// </summary>
        /// <value>
        /// A boolean indicating if storage is enabled.
        /// </value>
        bool IsEnabled { get; }

        /// <summary>
        /// Writes a collection of bytes to entry of the storage device.
        /// </summary>
        /// <param name="entryId">The storage's entry id where the content is stored.</param>
        /// <param name="bytes">The collection of bytes to store.</param>
        void WriteAllBytes(int entryId, byte[] bytes);

        /// <summary>
        /// Reads the entry.
        /// </summary>
        /// <param name="entryId">The storage's entry id where the content is stored.</param>
        byte[] ReadAllBytes(int entryId);

        /// <summary>
        /// Deletes the specified entry from the storage.
        /// </summary>
        /// <param name="entryId">The storage's entry id where the content is stored.</param>
        void Delete(int entryId);

        /// <summary>
        /// Determines whether the specified registry key entry identifier exists.
        /// </summary>
        /// <param name="entryId">The registry key entry identifier.</param>
        bool Exists(int entryId);
    }
}
