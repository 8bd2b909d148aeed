using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// A non-functonal license reader to use if the user doesn't have the
    /// install wrapper.
    /// </summary>
    public class NullInstallWrapperLicenseReader : IInstallWrapperKeyReader
    {
        /// <summary>
        /// Gets the component keys from the license.
        /// </summary>
        /// <returns>The keys.</returns>
        public string[] ReadKeys()
        {
            // Returns null rather than an empty array, matching the registry reader when no keys
            // are found. Callers must check for null.
            return null;
        }
    }
}
