/*
 * Exposes many license entries keyed by integer id, each backed by its own SimpleFileLicenseStore
 * whose path is the base file name followed by the id. A store is created on the first use of an
 * id and cached in _stores for the life of this object, so each id keeps one store instance. All
 * four operations delegate to that per-id store.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class MultivaluedSimpleFileLicenseStore : IMultivaluedLicenseStore
    {
        private readonly Dictionary<int, SimpleFileLicenseStore> _stores;
        private readonly string _baseFileName;

        public MultivaluedSimpleFileLicenseStore(string baseFileName)
        {
            _baseFileName = baseFileName;
            _stores = new Dictionary<int, SimpleFileLicenseStore>();
        }

        #region Implementation of IMultivaluedLicenseStore

        public bool IsEnabled
        {
            get
            {
                return IsolatedStorageFile.IsEnabled;
            }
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

        #endregion

        /// <summary>
        /// Creating a SimpleFileLicenseStore may create its parent directory, so even a first
        /// Exists call for a new id can create folders on disk.
        /// </summary>
        private SimpleFileLicenseStore GetOrCreateStore(int entryId)
        {
            SimpleFileLicenseStore result;
            if (_stores.TryGetValue(entryId, out result))
            {
                return result;
            }
            result = new SimpleFileLicenseStore(GetFileNameForEntry(entryId));
            _stores[entryId] = result;
            return result;
        }

        private string GetFileNameForEntry(int entryId)
        {
            // The id is appended without a separator, e.g. base "lic" with id 3 gives "lic3" and
            // id -3 gives "lic-3"; the invariant culture keeps the digits the same in every
            // locale.
            return _baseFileName + entryId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
