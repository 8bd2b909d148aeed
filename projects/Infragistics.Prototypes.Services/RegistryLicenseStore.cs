/*
 * Keeps a license blob as a Base64 string in one registry value under a per-application key below
 * HKEY_CURRENT_USER\Software, through the Registry wrapper. A write first makes sure the key and
 * value exist, then encodes into a char buffer of precomputed length. A read decodes that string
 * back into bytes. The value name defaults to "_" unless the constructor is given another.
 */
using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class RegistryLicenseStore : ILicenseStore
    {
        private const Registry.ROOT_KEY RootRegistryKey = Registry.ROOT_KEY.HKEY_CURRENT_USER;
        private readonly string _registryKey;
        private readonly string _registryValue;
        private const string V2RegistryValue = "_";
        private readonly Registry _registry = new Registry();

        public RegistryLicenseStore(string applicationName, string registryValue = V2RegistryValue)
        {
            _registryValue = registryValue;
            _registryKey = @"Software\Infragistics\" + applicationName;
        }

        #region Implementation of ILicenseStore

        public bool Exists
        {
            get { return _registry.ValueExists(RootRegistryKey, _registryKey, _registryValue); }
        }

        public bool IsEnabled
        {
            // Always reports enabled; nothing checks whether the registry can be reached.
            get { return true; }
        }

        public void Delete()
        {
            _registry.DeleteValue(RootRegistryKey, _registryKey, _registryValue);
        }

        public void WriteAllBytes(byte[] bytes)
        {
            EnsureKeyExists();
            // WriteString replaces whatever EnsureKeyExists put there, including the empty
            // placeholder.
            _registry.WriteString(RootRegistryKey, _registryKey, _registryValue, new string(GetBytesInBase64(bytes)));
        }

        public byte[] ReadAllBytes()
        {
            try
            {
                char[] chars = _registry.ReadString(RootRegistryKey, _registryKey, _registryValue).ToCharArray();
                return Convert.FromBase64CharArray(chars, 0, chars.Length);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        private const string RegistryEmptyContent = "";

        /// <summary>
        /// Convert.ToBase64CharArray writes into the array it is given, so the array must already
        /// have the exact encoded length.
        /// </summary>
        private static char[] GetBytesInBase64(byte[] bytes)
        {
            var lengthOfResultInBase64 = GetBaseArrayLength(bytes);

            var result = new char[lengthOfResultInBase64];
            Convert.ToBase64CharArray(bytes, 0, bytes.Length, result, 0);
            return result;
        }

        private void EnsureKeyExists()
        {
            // Returns at once if the value already exists. Otherwise it creates the key when
            // needed, then stores an empty string so the value exists before the real write.
            if (Exists) return;
            if(!_registry.KeyExists(RootRegistryKey, _registryKey))
            {
                _registry.CreateKey(RootRegistryKey, _registryKey);
            }
            if (!_registry.ValueExists(RootRegistryKey, _registryKey, _registryValue))
            {
                _registry.WriteString(RootRegistryKey, _registryKey, _registryValue, RegistryEmptyContent);
            }
        }

        /// <summary>
        /// Computes the padded Base64 length by rounding 4/3 of the byte count up to a multiple of
        /// 4. For 5 bytes, 6.67 truncates to 6, and 6 % 4 = 2 adds 2 to give 8. For 1 byte, 1
        /// becomes 4; for 3 bytes it stays 4; for 0 bytes it is 0.
        /// </summary>
        private static long GetBaseArrayLength(byte[] bytes)
        {
            //in base 64 each 3 byte will mean 4 char.
            var lengthOfResultInBase64 = (long)(4 / 3.0 * bytes.Length);
            //the result length should be multiple of 4
            if (lengthOfResultInBase64 % 4 != 0)
            {
                lengthOfResultInBase64 += 4 - lengthOfResultInBase64 % 4;
            }
            return lengthOfResultInBase64;
        }

        #endregion
    }
}
