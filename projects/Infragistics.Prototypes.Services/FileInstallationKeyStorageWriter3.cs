/*
 * Writes version-3 license records into one entry of a multivalued store. Every field is kept in a
 * cache, and each setter or SetValues call rewrites the whole 62-byte record. InitializeWriter
 * copies the current values from the reader the resolver returns for the same major version, so a
 * later single-field change keeps the others. Until a key is set it is null, and a write then
 * throws when encoding it. A missing installation date is filled with today at write time.
 */
using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class FileInstallationKeyStorageWriter3 : FileInstallationKeyStorageVersion3Base, IInstallationKeyWriter
    {
        private string _productKey;
        private short _trialDays;
        private bool _wasExpired;
        /// <summary>
        /// Null means no date is known; WriteLicense then stores today's date, so the first write
        /// fixes the installation day.
        /// </summary>
        private DateTime? _installationDate;

        public FileInstallationKeyStorageWriter3(IMultivaluedLicenseStore store, int indigoMajorVersion)
            : base(store, indigoMajorVersion)
        {
        }

        public string ProductKey
        {
            set
            {
                _productKey = value;
                WriteLicense();
            }
        }
        public bool WasExpired
        {
            set
            {
                _wasExpired = value;
                WriteLicense();
            }
        }
        public DateTime? InstallationDate
        {
            set
            {
                _installationDate = value;
                WriteLicense();
            }
        }
        public short TrialDays
        {
            set
            {
                _trialDays = value;
                WriteLicense();
            }
        }

        public void InitializeWriter(IInstallationKeyReaderResolver currentVersionReader)
        {
            var reader = currentVersionReader.GetReader(IndigoMajorVersion);
            if (reader.IsStorageEnabled)
            {
                _productKey = reader.ProductKey;
                _wasExpired = reader.WasExpired;
                _trialDays = reader.TrialDays;
                // If storage is disabled, the cached values stay at their defaults.
                _installationDate = reader.InstallationDate;
            }
        }

        public void SetValues(bool wasExpired, DateTime? installationDate, string productKey, short trialDays)
        {
            _productKey = productKey;
            _wasExpired = wasExpired;
            _trialDays = trialDays;
            _installationDate = installationDate;

            WriteLicense();
        }

        public void Reset()
        {
            // Only an existing entry is deleted and its cache reset; otherwise the cached values
            // are left as they are.
            if (Store.Exists(IndigoMajorVersion))
            {
                Store.Delete(IndigoMajorVersion);
                _trialDays = 30;
                // After a reset the cache holds trial defaults, 30 days and a key of 18 spaces,
                // which the next setter writes out.
                _productKey = GetTrialKeyValue();
                _wasExpired = false;
                _installationDate = null;
            }
        }

        public void ClearContent()
        {
            // The entry then exists but is empty, so the reader's MatchesVersion is false and its
            // property getters throw when parsing.
            Store.WriteAllBytes(IndigoMajorVersion, new byte[0]);
        }

        public void TamperContent()
        {
            // Five bytes are too short for the layout, so MatchesVersion rejects the entry.
            Store.WriteAllBytes(IndigoMajorVersion, new byte[]
            {
                0x0, 
                0x1, 
                0x0, 
                0x1, 
                0x0
            });
        }

        private void WriteLicense()
        {
            WriteLicense(new LicenseData
            {
                ProductKey = _productKey,
                WasExpired = _wasExpired,
                Version = Version,
                TrialDays = _trialDays,
                InstallationDate = _installationDate ?? DateTime.Today,
            });
        }
    }
}
