/*
 * Implements ILicenseStore as a single string value under a fixed key in HKEY_CURRENT_USER. The
 * bytes are stored as Base64 text and decoded on read. Writes create the key and the value first
 * if they are missing. Any read failure gives an empty array, which FileInstallationKeyStorage
 * reads as no installation date.
 */
using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class RegistryLicenseStore : ILicenseStore
    {
        private const Registry.ROOT_KEY RootRegistryKey = Registry.ROOT_KEY.HKEY_CURRENT_USER;
        private const string RegistryKey = @"Software\Infragistics\Indigo";
        private const string RegistryValue = "_"; //Just a random name that is hardly going to be confused with client registry settings
        private const string RegistryEmptyContent = "";
        private readonly Registry _registry = new Registry();

        public bool Exists
        {
            get
            {
                // Checks the named value, not the key, so an existing key without the value counts
                // as absent.
                return _registry.ValueExists(RootRegistryKey, RegistryKey, RegistryValue);
            }
        }

        public bool IsEnabled
        {
            get { return true; }
        }

        public void Delete()
        {
            _registry.DeleteValue(RootRegistryKey, RegistryKey, RegistryValue);
        }

        public void WriteAllBytes(byte[] bytes)
        {
            EnsureKeyExists();

            _registry.WriteString(RootRegistryKey, RegistryKey, RegistryValue, new string(GetBytesInBase64(bytes)));
        }

        public byte[] ReadAllBytes()
        {
            try
            {
                var text = _registry.ReadString(RootRegistryKey, RegistryKey, RegistryValue);
                var charArray = text.ToCharArray();
                // An empty string decodes to an empty array, so a value just created by
                // EnsureKeyExists reads as no content.
                return System.Convert.FromBase64CharArray(charArray, 0, charArray.Length);
            }
            catch (Exception)
            {
                // A missing value, a read error or invalid Base64 all give an empty array instead
                // of an exception.
                return new byte[] {};
            }
        }

        private static char[] GetBytesInBase64(byte[] bytes)
        {
            var arrayLength = GetBaseArrayLength(bytes);
            var result = new char[arrayLength];

            // The output array must hold the whole encoding; its size comes from
            // GetBaseArrayLength.
            System.Convert.ToBase64CharArray(bytes, 0, bytes.Length, result, 0);

            return result;
        }


        private void EnsureKeyExists()
        {
            if (!Exists)
            {
                // The key is created before the value, because the value cannot be written under a
                // key that does not exist.
                if (!_registry.KeyExists(RootRegistryKey, RegistryKey))
                {
                    _registry.CreateKey(RootRegistryKey, RegistryKey);
                }

                if (!_registry.ValueExists(RootRegistryKey, RegistryKey, RegistryValue))
                {
                    _registry.WriteString(RootRegistryKey, RegistryKey, RegistryValue, RegistryEmptyContent);
                }
            }
        }

        private static Int64 GetBaseArrayLength(byte[] bytes)
        {
            // Scales the input length by four thirds and rounds up to a multiple of four. For a
            // 59-byte record, 59 times 1.333 is 78.67, which truncates to 78 and rounds up to 80,
            // matching 20 groups of 4 Base64 characters.
            long result = (long)(bytes.Length * 1.3333333333333333);
            if (result % 4 != 0) result += 4 - (result % 4);

            return result;
        }
    }
}
