/*
 * Reads a version-3 license record from one entry of a multivalued store and exposes its fields as
 * properties. The entry is chosen by the major version passed to the constructor. Every getter
 * goes through TryReadLicense, which rereads and parses the whole record on each call and falls
 * back to trial defaults when the entry does not exist. MatchesVersion checks that the entry has
 * the exact version-3 length and version byte.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class FileInstallationKeyStorageReader3 : FileInstallationKeyStorageVersion3Base, IInstallationKeyReader
    {
        public FileInstallationKeyStorageReader3(IMultivaluedLicenseStore store, int indigoMajorVersion)
            : base(store, indigoMajorVersion)
        {
        }

        public string ProductKey
        {
            get
            {
                // When no entry exists, the trial key of 18 spaces is returned instead.
                var license = TryReadLicense();

                return license.HasValue
                    ? license.Value.ProductKey
                    : GetTrialKeyValue();
            }
        }
        public bool IsRegularTrialKey
        {
            // The entry must exist, so a missing entry never counts as a regular trial key, even
            // though ProductKey then returns the same trial value.
            get { return Store.Exists(IndigoMajorVersion) && this.ProductKey == GetTrialKeyValue(); }
        }
        public bool WasExpired
        {
            get
            {
                var license = TryReadLicense();
                return license.HasValue
                    ? license.Value.WasExpired
                    : false;
            }
        }
        public bool IsTampered
        {
            get
            {
                var license = TryReadLicense();
                return license.HasValue
                    ? !GetHashedDate(license.Value.InstallationDate).SequenceEqual(license.Value.InstallationDateHash)
                    : false;
            }
        }
        public bool IsStorageEnabled
        {
            get { return this.Store.IsEnabled; }
        }
        public DateTime? InstallationDate
        {
            get
            {
                var license = TryReadLicense();

                return license.HasValue
                    ? (DateTime?)license.Value.InstallationDate
                    : null;
            }
        }
        public short TrialDays
        {
            get
            {
                var license = TryReadLicense();

                return license.HasValue
                    ? license.Value.TrialDays
                    : (short)30;
            }
        }

        public bool MatchesVersion(int indigoMajorVersion)
        {
            if (indigoMajorVersion != IndigoMajorVersion)
            {
                return false;
            }

            if (!Store.IsEnabled)
            {
                return false;
            }

            if (Store.Exists(IndigoMajorVersion))
            {
                var fileContent = Store.ReadAllBytes(IndigoMajorVersion);
                var length = fileContent.Length;
                // Both checks are needed: a version-2 record also has 62 bytes and differs only in
                // its first byte, 2 instead of 3.
                return length == StoredKeyExpectedLength && fileContent[0] == Version;
            }
            return false;
        }

        private LicenseData? TryReadLicense()
        {
            // ReadLicense indexes fixed offsets, so an existing entry shorter than the expected
            // length makes it throw; MatchesVersion is the check for a well-formed entry.
            return Store.Exists(IndigoMajorVersion)
                ? ReadLicense()
                : (LicenseData?)null;
        }
    }
}
