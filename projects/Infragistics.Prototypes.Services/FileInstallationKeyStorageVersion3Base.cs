/*
 * Holds the version-3 record layout shared by the version-3 reader and writer. Each record is 62
 * bytes in one entry of a multivalued store, and the entry is chosen by the major version given to
 * the constructor. WriteLicense serialises a LicenseData into fixed offsets and ReadLicense parses
 * them back, both handling the whole record at once. The installation date is guarded by a SHA-256
 * hash of its UTC long-date text, which subclasses compare against the stored hash.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public abstract class FileInstallationKeyStorageVersion3Base
    {
        private const int VersionSize = sizeof(byte);
        private const int WasExpiredSerializedSize = 1;
        private const int DateTimeSerializedSize = 8;
        private const int ProductKeySerializedSize = 18;
        private const int TrialDaysSize = sizeof(short);
        private const int HashedDateSize = 32;

        private const int VersionIndex = 0;
        /// <summary>
        /// The offsets follow from the sizes: expired flag at 1, date at 2, key at 10, trial days
        /// at 28 and hash at 30.
        /// </summary>
        private const int WasExpiredIndex = VersionIndex + VersionSize;
        private const int InstallationDateIndex = WasExpiredIndex + WasExpiredSerializedSize;
        private const int ProductKeyIndex = InstallationDateIndex + DateTimeSerializedSize;
        private const int TrialDaysIndex = ProductKeyIndex + ProductKeySerializedSize;
        private const int InstallationDateHashIndex = TrialDaysIndex + TrialDaysSize;

        protected FileInstallationKeyStorageVersion3Base(IMultivaluedLicenseStore store, int indigoMajorVersion)
        {
            Store = store;
            IndigoMajorVersion = indigoMajorVersion;
        }

        public byte Version
        {
            get { return 3; }
        }

        protected IMultivaluedLicenseStore Store { get; private set; }
        protected int IndigoMajorVersion { get; private set; }

        protected int StoredKeyExpectedLength
        {
            // 1 + 1 + 8 + 18 + 2 + 32 = 62 bytes.
            get { return VersionSize + WasExpiredSerializedSize + DateTimeSerializedSize + ProductKeySerializedSize + TrialDaysSize + HashedDateSize; }
        }

        protected string GetTrialKeyValue()
        {
            // 18 spaces, one per key byte. Stored keys shorter than 18 bytes read back with '\0'
            // padding and never equal it.
            return new String(' ', ProductKeySerializedSize);
        }

        protected void WriteLicense(LicenseData data)
        {
            // Zero-filled, so unused key bytes stay zero. The key must be non-null and encode to
            // at most 18 UTF-8 bytes, or the copy throws.
            var buffer = new byte[StoredKeyExpectedLength];
            buffer[0] = data.Version;
            buffer[1] = (byte)(data.WasExpired ? 1 : 0);
            BitConverter.GetBytes(data.InstallationDate.ToFileTime()).CopyTo(buffer, 2);
            Encoding.UTF8.GetBytes(data.ProductKey).CopyTo(buffer, ProductKeyIndex);
            BitConverter.GetBytes(data.TrialDays).CopyTo(buffer, TrialDaysIndex);
            // The hash is computed from the date just stored, so a freshly written record never
            // reads as tampered.
            GetHashedDate(data.InstallationDate).CopyTo(buffer, InstallationDateHashIndex);

            Store.WriteAllBytes(IndigoMajorVersion, buffer);
        }

        protected LicenseData ReadLicense()
        {
            // Assumes the entry holds at least the fixed layout; shorter content makes the
            // indexing or BitConverter calls throw.
            var content = Store.ReadAllBytes(IndigoMajorVersion);

            LicenseData data;
            data.Version = content[VersionIndex];
            data.WasExpired = content[WasExpiredIndex] == 1;
            data.InstallationDate = DateTime.FromFileTime(BitConverter.ToInt64(content, InstallationDateIndex));
            data.ProductKey = Encoding.UTF8.GetString(content, ProductKeyIndex, ProductKeySerializedSize);
            data.TrialDays = BitConverter.ToInt16(content, TrialDaysIndex);
            // Takes every byte from offset 30 on, so extra trailing bytes would become part of the
            // hash and fail the comparison.
            data.InstallationDateHash = content.Skip(InstallationDateHashIndex).ToArray();
            return data;
        }

        protected byte[] GetHashedDate(DateTime dateTime)
        {
            using (var hasher = new SHA256Managed())
            {
                return hasher.ComputeHash(Encoding.UTF8.GetBytes(DateToString(dateTime)));
            }
        }

        private string DateToString(DateTime dateTime)
        {
            // Only the calendar day in UTC is hashed, so all times on the same UTC day share a
            // hash.
            return dateTime.ToUniversalTime().ToString("D", CultureInfo.InvariantCulture);
        }

        protected struct LicenseData
        {
            public byte Version;
            public bool WasExpired;
            public DateTime InstallationDate;
            public string ProductKey;
            public short TrialDays;

            /// <summary>
            /// The stored hash, which readers compare against GetHashedDate of InstallationDate.
            /// </summary>
            public byte[] InstallationDateHash;
        }
    }
}
