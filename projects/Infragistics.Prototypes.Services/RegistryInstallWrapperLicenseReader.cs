using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Allows the look up of the component keys from the registry.
    /// </summary>
    public class RegistryInstallWrapperLicenseReader : IInstallWrapperKeyReader
    {
        /// <summary>
        /// Reads the per-user hive, so keys stored for other users are not seen.
        /// </summary>
        private const Registry.ROOT_KEY RootRegistryKey = Registry.ROOT_KEY.HKEY_CURRENT_USER;
        private readonly string _registryKey;
        private readonly string _registryValue;
        private readonly Registry _registry = new Registry();

        /// <summary>
        /// Creates a new instance of the registry license reader.
        /// </summary>
        /// <param name="versionName">
        /// The version name. There may be multiple product keys if
        /// the user has multiple instances of the install wrapper.
        /// </param>
        public RegistryInstallWrapperLicenseReader(string versionName)
        {
            // Each version name has its own subkey.
            _registryKey = @"Software\Infragistics\Wrapper\Properties\" + versionName;
            _registryValue = "ProductKey";
        }

        /// <summary>
        /// Gets the component keys from the registry.
        /// </summary>
        /// <returns>The keys.</returns>
        public string[] ReadKeys()
        {
            if (_registry.ValueExists(RootRegistryKey, _registryKey, _registryValue))
            {
                try
                {
                    // A read that fails after the existence check is swallowed and yields null.
                    string keysString = _registry.ReadString(RootRegistryKey, _registryKey, _registryValue);

                    if (string.IsNullOrEmpty(keysString))
                        return null;

                    // Keys are separated by semicolons and empty pieces are kept. For example,
                    // "A;;B" gives ["A","","B"].
                    return keysString.Split(';');
                }
                catch (Exception)
                {
                    // Not much we can do
                }
            }

            // A missing value, an empty value and a failed read all give null.
            return null;
        }
    }
}
