/*
 * Wraps Microsoft.Win32 registry access behind a three-value root enum. Every public method maps
 * the enum to a base key through Open, opens or creates the subkey named by the key path, does one
 * read, write or delete, and disposes the subkey before returning. Reads and deletes treat a
 * missing subkey as absent instead of failing, while writes create the whole path.
 */
using Microsoft.Win32;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Reads and writes string values of the system registry under one of its roots; the licence stores keep their keys here.
    /// </summary>
    public class Registry
    {
        /// <summary>
        /// Open gives HKEY_CLASSES_ROOT and HKEY_LOCAL_MACHINE their own roots; HKEY_CURRENT_USER
        /// and any other value fall through to the current user's root.
        /// </summary>
        public enum ROOT_KEY
        {
            HKEY_CLASSES_ROOT,
            HKEY_CURRENT_USER,
            HKEY_LOCAL_MACHINE
        }

        public bool KeyExists(ROOT_KEY root, string key)
        {
            using (var k = Open(root).OpenSubKey(key))
            {
                return k != null;
            }
        }

        public void CreateKey(ROOT_KEY root, string key)
        {
            // CreateSubKey also opens a key that already exists, so calling this twice is
            // harmless; the handle is disposed at once because only the key's existence matters.
            Open(root).CreateSubKey(key).Dispose();
        }

        public bool ValueExists(ROOT_KEY root, string key, string name)
        {
            using (var k = Open(root).OpenSubKey(key))
            {
                return k != null && k.GetValue(name) != null;
            }
        }

        public string ReadString(ROOT_KEY root, string key, string name)
        {
            using (var k = Open(root).OpenSubKey(key))
            {
                // The cast requires a string value: a value stored with another registry type,
                // such as a DWORD, throws InvalidCastException here. A missing value gives null.
                return k == null ? null : (string)k.GetValue(name);
            }
        }

        public void WriteString(ROOT_KEY root, string key, string name, string value)
        {
            using (var k = Open(root).CreateSubKey(key))
            {
                k.SetValue(name, value);
            }
        }

        public void DeleteValue(ROOT_KEY root, string key, string name)
        {
            // Opened writable because deleting a value needs write access; the false argument
            // makes DeleteValue return quietly when the value is missing.
            using (var k = Open(root).OpenSubKey(key, true))
            {
                if (k != null) k.DeleteValue(name, false);
            }
        }

        /// <summary>
        /// The base keys are the static root instances, so callers dispose only the subkeys they
        /// open from them.
        /// </summary>
        private static RegistryKey Open(ROOT_KEY root)
        {
            switch (root)
            {
                case ROOT_KEY.HKEY_CLASSES_ROOT: return Microsoft.Win32.Registry.ClassesRoot;
                case ROOT_KEY.HKEY_LOCAL_MACHINE: return Microsoft.Win32.Registry.LocalMachine;
                default: return Microsoft.Win32.Registry.CurrentUser;
            }
        }
    }
}
