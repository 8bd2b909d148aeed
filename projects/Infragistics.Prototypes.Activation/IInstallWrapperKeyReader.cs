namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Defines methods that medium install wrapper should implement to read user details from installation media
    /// </summary>
    public interface IInstallWrapperKeyReader
    {
        /// <summary>
        /// Reads the product key, trial period key, and extended key from installation media
        /// </summary>
        /// <returns>
        /// Array strings representing the product key, trial period key, and extended key
        /// </returns>
        string[] ReadKeys();
    }
}
