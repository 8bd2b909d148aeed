namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Gets access to <see cref="IInstallationKeyReader"/> instances.
    /// </summary>
    public interface IInstallationKeyReaderResolver
    {
        /// <summary>
        /// Gets the installation key reader for the specified license.
        /// </summary>
        /// <param name="indigoMajorVersion">The key version that will be needed by the reader.</param>
        /// <returns>An <see cref="IInstallationKeyReader" /> that can read the specified version.</returns>
        IInstallationKeyReader GetReader(int indigoMajorVersion);
    }
}
