/*
 * Maps integer entry ids to separate isolated-storage license files, so each major version can
 * keep its own record. Each id gets one IsolatedStorageLicenseStore, created on first use and
 * cached in a dictionary, and every operation delegates to it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class MultivaluedIsolatedStorageLicenseStore : IMultivaluedLicenseStore
    {
        private readonly Dictionary<int, IsolatedStorageLicenseStore> _stores;
        private readonly string _baseFileName;

        public MultivaluedIsolatedStorageLicenseStore(string baseFileName)
        {
            _baseFileName = baseFileName;
            _stores = new Dictionary<int, IsolatedStorageLicenseStore>();
        }

        public bool IsEnabled
        {
            // Reports whether isolated storage is available at all, independent of any entry.
            get { return IsolatedStorageFile.IsEnabled; }
        }

        public bool Exists(int entryId)
        {
            return GetOrCreateStore(entryId).Exists;
        }

        public void WriteAllBytes(int entryId, byte[] bytes)
        {
            GetOrCreateStore(entryId).WriteAllBytes(bytes);
        }

        public byte[] ReadAllBytes(int entryId)
        {
            return GetOrCreateStore(entryId).ReadAllBytes();
        }

        public void Delete(int entryId)
        {
            GetOrCreateStore(entryId).Delete();
        }

        private IsolatedStorageLicenseStore GetOrCreateStore(int entryId)
        {
            IsolatedStorageLicenseStore store;
            // Reusing the cached store keeps one instance per id for the life of this object.
            if (_stores.TryGetValue(entryId, out store))
            {
                return store;
            }

            store = new IsolatedStorageLicenseStore(GetFileNameForEntry(entryId));
            _stores[entryId] = store;
            return store;
        }

        private string GetFileNameForEntry(int entryId)
        {
            // The id is appended as invariant-culture digits, so base "lic" and id 3 give "lic3"
            // under any culture.
            return _baseFileName + entryId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
