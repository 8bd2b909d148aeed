/*
 * Stores and reads a version-1 license record in a single-valued license store. The record is a
 * 59-byte buffer with no version byte: expired flag at 0, installation file time at 1–8, UTF-8
 * product key at 9–26 and a SHA-256 hash of the installation date at 27–58. Getters parse the
 * stored bytes on each call. Setters keep the new value in a writer field and rewrite the whole
 * buffer through WriteBytes, so the other writer fields must already hold current values.
 * InitializeWriter fills those fields from the reader resolved for major version 2 and should run
 * before any single-property setter.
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
    public class FileInstallationKeyStorageVersion1 : IInstallationKeyReader, IInstallationKeyWriter
    {
        /// <summary>
        /// Sizes of the four fields; their sum, 1 + 8 + 18 + 32 = 59, is the record length
        /// MatchesVersion expects.
        /// </summary>
        internal const int HashedDateSize = 32;
        internal const int DateTimeSerializedSize = 8;
        internal const int WasExpiredSerializedSize = 1;
        internal const int ProductKeySerializedSize = 18;
        private const int SupportedIndigoMajorVersion = 2;

        private readonly ILicenseStore _licenseStore;
        /// <summary>
        /// Values held for the next WriteBytes; the getters never read them back, they always parse
        /// the store.
        /// </summary>
        private bool _writersWasExpired;
        private string _writersProductKey;

        public FileInstallationKeyStorageVersion1(ILicenseStore store, bool delete = false)
        {
            _licenseStore = store;

            if (_licenseStore.IsEnabled)
            {
                // Deletion only happens when storage is enabled and the record exists.
                if (delete && _licenseStore.Exists) _licenseStore.Delete();
            }
        }

        public bool WasExpired
        {
            get
            {
                if (_licenseStore.Exists)
                {
                    var buffer = _licenseStore.ReadAllBytes();

                    if (buffer.Length > 0)
                    {
                        // Byte 0 holds the expired flag; any value other than 1 reads as false.
                        return buffer[0] == 1;
                    }
                    return false;
                }
                return false;
            }
            set
            {
                _writersWasExpired = value;
                // Without a stored installation date nothing is written, so the flag stays in the
                // field until a later write.
                if (InstallationDate != null)
                {
                    WriteBytes(InstallationDate.Value);
                }
            }
        }

        public bool IsTampered
        {
            get
            {
                if (!_licenseStore.Exists) return false;
                return false;
            }
        }

        public bool IsRegularTrialKey
        {
            // The trial value is 18 spaces. A stored key shorter than 18 bytes reads back with
            // trailing '\0' characters from the zero-filled buffer, so it does not match.
            get { return _licenseStore.Exists && GetProductKey().SequenceEqual(GetTrialKeyValue()); }
        }

        public string ProductKey
        {
            get
            {
                if (!_licenseStore.Exists)
                {
                    return GetTrialKeyValue();
                }

                return GetProductKey();
            }

            set
            {
                _writersProductKey = value;
                // A key set before any record exists makes today the installation date.
                WriteBytes(InstallationDate != null ? InstallationDate.Value : DateTime.Today);
            }
        }

        public DateTime? InstallationDate
        {
            get
            {
                if (_licenseStore.Exists)
                {
                    var buffer = _licenseStore.ReadAllBytes();
                    try
                    {
                        // The file time starts after the one-byte flag. A buffer too short for
                        // eight bytes, or a value FromFileTime rejects, ends in the catch and
                        // yields null.
                        return DateTime.FromFileTime(BitConverter.ToInt64(buffer, sizeof(byte)));
                    }
                    catch { }
                }
                return null;
            }
            set
            {
                // Setting null writes nothing and leaves the stored record as it is.
                if (value != null)
                {
                    WriteBytes(value.Value);
                }
            }
        }

        public int Version
        {
            get { return 1; }
        }

        public short TrialDays
        {
            get
            {
                return 30;
            }
            set
            {
                // The version-1 layout has no trial-days field, so the getter always reports 30.
                throw new InvalidOperationException("Cannot set the trial date period with v1 licensing");
            }
        }

        public bool IsStorageEnabled
        {
            get
            {
                return _licenseStore.IsEnabled;
            }
        }

        public bool MatchesVersion(int indigoMajorVersion)
        {
            if (indigoMajorVersion != SupportedIndigoMajorVersion)
            {
                return false;
            }

            if (!_licenseStore.IsEnabled)
            {
                return false;
            }

            if (_licenseStore.Exists)
            {
                var length = _licenseStore.ReadAllBytes().Length;
                // The length is the only test, since a version-1 record carries no version byte.
                return length == (DateTimeSerializedSize + WasExpiredSerializedSize + ProductKeySerializedSize + HashedDateSize);
            }
            return false;
        }

        public void InitializeWriter(IInstallationKeyReaderResolver currentVersionReader)
        {
            // The resolver decides which reader answers for major version 2; its values seed the
            // writer fields so that later partial writes keep them.
            var reader = currentVersionReader.GetReader(SupportedIndigoMajorVersion);
            if (reader.IsStorageEnabled)
            {
                _writersProductKey = reader.ProductKey;
                _writersWasExpired = reader.WasExpired;
            }
        }

        public void Reset()
        {
            if (_licenseStore.Exists)
            {
                _licenseStore.Delete();
                // This runs after Delete, so ProductKey finds no record and returns the trial key
                // of 18 spaces.
                _writersProductKey = ProductKey;
                _writersWasExpired = false;
            }
        }

        public void ClearContent()
        {
            // An empty record still exists, so readers parse it instead of falling back to trial
            // defaults, and MatchesVersion returns false for it.
            _licenseStore.WriteAllBytes(new byte[0]);
        }

        public void TamperContent()
        {
            // Writes five bytes, a length no record layout has, so MatchesVersion rejects the
            // content while the record still exists.
            _licenseStore.WriteAllBytes(new byte[]
            {
                0x0, 
                0x1, 
                0x0, 
                0x1, 
                0x0
            });
        }

        public void SetValues(bool wasExpired, DateTime? installationDate, string productKey, short trialDays)
        {
            _writersWasExpired = wasExpired;
            _writersProductKey = productKey;
            // trialDays is ignored. The values reach the store only through this setter, so a null
            // date leaves them unwritten.
            InstallationDate = installationDate;
        }

        public string GetProductKey()
        {
            // Skips the flag and the eight date bytes to take the 18 key bytes.
            var productKey = _licenseStore.ReadAllBytes().Skip(sizeof(byte) + DateTimeSerializedSize).Take(ProductKeySerializedSize).ToArray();
            return Encoding.UTF8.GetString(productKey, 0, productKey.Length);
        }

        private void WriteBytes(DateTime time)
        {
            var value = GetHashedDate(time);
            // Allocates 32 + 8 + 1 + 18 = 59 zero-filled bytes. The key must encode to at most 18
            // UTF-8 bytes or CopyTo throws, and a shorter key leaves zero padding.
            var buffer = new byte[value.Length + DateTimeSerializedSize + WasExpiredSerializedSize + ProductKeySerializedSize];
            buffer[0] = (byte)(_writersWasExpired ? 1 : 0);
            // ToFileTime stores the time as UTC file-time ticks at offset 1, where the
            // InstallationDate getter reads them.
            BitConverter.GetBytes(time.ToFileTime()).CopyTo(buffer, 1);
            Encoding.UTF8.GetBytes(_writersProductKey).CopyTo(buffer, 9);
            value.CopyTo(buffer, DateTimeSerializedSize + WasExpiredSerializedSize + ProductKeySerializedSize);
            _licenseStore.WriteAllBytes(buffer);
        }

        private string DateToString(DateTime dateTime)
        {
            // Only the long-date text of the UTC time is used, so two times on the same UTC day
            // give the same string and the same hash.
            return dateTime.ToUniversalTime().ToString("D", CultureInfo.InvariantCulture);
        }

        private byte[] GetHashedDate(DateTime dateTime)
        {
            using (var hasher = new SHA256Managed())
            {
                // SHA-256 gives exactly the 32 bytes that HashedDateSize reserves.
                return hasher.ComputeHash(Encoding.UTF8.GetBytes(DateToString(dateTime)));
            }

        }

        private string GetTrialKeyValue()
        {
            return new string(' ', ProductKeySerializedSize);
        }
    }
}
