namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Gets access to storage space where key details could be read from and saved.
    /// </summary>
    /// <remarks>
    /// Designed to be replaceable with mocks during testing.
    /// </remarks>
    public interface ILicenseStore
    {
        /// <summary>
        /// Gets a value indicating if there is a key/license stored in the location.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the package exists or not.
        /// </value>
        bool Exists { get; }

        /// <summary>
        /// Gets a boolean value indicating if storage is enabled.
        /// </summary>
        /// <value>
        /// A boolean indicating if storage is enabled.
        /// </value>
        bool IsEnabled { get; }

        /// <summary>
        /// Writes a collection of bytes to the storage device.
        /// </summary>
        /// <param name="bytes">The collection of bytes to store.</param>
        void WriteAllBytes(byte[] bytes);

        /// <summary>
        /// Reads the bytes stored in the storage device.
        /// </summary>
        /// <returns>The stored collection of bytes.</returns>
        byte[] ReadAllBytes();

        /// <summary>
        /// Deletes the store.
        /// </summary>
        void Delete();
    }
}
