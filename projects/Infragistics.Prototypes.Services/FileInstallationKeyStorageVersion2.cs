/*
 * Stores and reads a version-2 license record, a 62-byte buffer in a single-valued store. The
 * layout is version byte 2 at 0, expired flag at 1, installation file time at 2–9, UTF-8 product
 * key at 10–27, trial days at 28–29 and a SHA-256 hash of the installation date at 30–61. Getters
 * reparse the stored bytes on every call. Setters update a writer field and rewrite the full
 * buffer, so the other writer fields must hold current values. InitializeWriter seeds those fields
 * from the reader for major version 2 and keeps the resolver, so it must run before the WasExpired
 * setter.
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
    public class FileInstallationKeyStorageVersion2 : IInstallationKeyReader, IInstallationKeyWriter
    {
        internal const int VersionSize = 1;
        internal const int WasExpiredSerializedSize = 1;
        internal const int DateTimeSerializedSize = 8;
        internal const int ProductKeySerializedSize = 18;
        internal const int TrialDaysSize = sizeof(short);
        internal const int HashedDateSize = 32;

        private const int SupportedIndigoMajorVersion = 2;
    
        private readonly ILicenseStore _licenseStore;
        /// <summary>
        /// Set only by InitializeWriter; the WasExpired setter dereferences it.
        /// </summary>
        private IInstallationKeyReaderResolver _currentVersionReader;
        private bool _writersWasExpired;
        private string _writersProductKey;
        private short _writersTrialDays;
        
        public FileInstallationKeyStorageVersion2(ILicenseStore store, bool delete = false)
        {
            _licenseStore = store;
            // Default trial length until InitializeWriter, SetValues or the TrialDays setter
            // replaces it.
            _writersTrialDays = 30;

            if (_licenseStore.IsEnabled)
            {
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

                    // was expired flag is the second element
                    if (buffer.Length > 0)
                    {
                        return buffer[1] == 1;
                    }
                    return false;
                }
                return false;
            }
            set
            {
                _writersWasExpired = value;
                // The date comes from whichever reader the resolver returns for major version 2,
                // not from this instance's own getter; with no date nothing is written.
                var date = _currentVersionReader.GetReader(SupportedIndigoMajorVersion).InstallationDate;
                if (date != null)
                {
                    WriteBytes(date.Value);
                }
            }
        }

        public bool IsTampered
        {
            get 
            {
                if (!_licenseStore.Exists) return false;
                if (InstallationDate != null)
                {
                    // Skipping 2 + 8 + 18 + 2 = 30 bytes reaches the stored hash, which is
                    // compared with a fresh hash of the parsed date.
                    return !GetHashedDate(InstallationDate.Value).SequenceEqual(_licenseStore.ReadAllBytes().Skip(TrialDaysSize + 
                        DateTimeSerializedSize +
                        ProductKeySerializedSize + 
                        VersionSize + WasExpiredSerializedSize).ToArray());
                }

                // A record whose date cannot be parsed counts as tampered.
                return true;
            }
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
                // Rewrites using the stored date, or today when no date can be read.
                WriteBytes(InstallationDate != null ? InstallationDate.Value : DateTime.Today);
            }
        }

        public bool IsRegularTrialKey
        {
            get { return _licenseStore.Exists && GetProductKey().SequenceEqual(GetTrialKeyValue()); }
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
                        // Reads eight bytes at offset 2. Failures from a short buffer or an
                        // out-of-range file time are caught and give null.
                        return DateTime.FromFileTime(BitConverter.ToInt64(buffer, VersionSize + WasExpiredSerializedSize));
                    }
                    catch
                    {
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    WriteBytes(value.Value);
                }
            }
        }

        public short TrialDays
        {
            get 
            {
                if (_licenseStore.Exists)
                {
                    // Skips 1 + 1 + 8 + 18 = 28 bytes to reach the two trial-day bytes.
                    return BitConverter.ToInt16(_licenseStore.ReadAllBytes().Skip(VersionSize +
                        WasExpiredSerializedSize +
                        DateTimeSerializedSize +
                        ProductKeySerializedSize).Take(TrialDaysSize).ToArray(), 0);
                }
                // No record means the default 30-day trial.
                return 30;
            }
            set 
            {
                _writersTrialDays = value;
                // Like the ProductKey setter, keeps the stored date, so changing the trial length
                // does not move the installation date.
                WriteBytes(InstallationDate != null ? InstallationDate.Value : DateTime.Today);
            }
        }

        public bool IsStorageEnabled
        {
            get
            {
                return _licenseStore.IsEnabled;
            }
        }

        public byte Version
        {
            get { return 2; }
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
                var fileContent = _licenseStore.ReadAllBytes();
                var length = fileContent.Length;
                // Requires 1 + 1 + 8 + 18 + 2 + 32 = 62 bytes and a first byte of 2. Version-3
                // records have the same length, so only the version byte tells them apart.
                return length == (VersionSize + WasExpiredSerializedSize + DateTimeSerializedSize + ProductKeySerializedSize + TrialDaysSize + HashedDateSize) &&
                    fileContent[0] == Version;
            }
            return false;
        }

        public void InitializeWriter(IInstallationKeyReaderResolver currentVersionReader)
        {
            _currentVersionReader = currentVersionReader;
            // Copies the reader's current values so the next partial write keeps them; with
            // storage disabled the defaults stay.
            var reader = _currentVersionReader.GetReader(SupportedIndigoMajorVersion);
            if (reader.IsStorageEnabled)
            {
                _writersProductKey = reader.ProductKey;
                _writersWasExpired = reader.WasExpired;
                _writersTrialDays = reader.TrialDays;
            }
        }

        public void Reset()
        {
            if (_licenseStore.Exists)
            {
                _licenseStore.Delete();
                _writersTrialDays = 30;
                // This runs after Delete, so ProductKey returns the trial key of 18 spaces.
                _writersProductKey = ProductKey;
                _writersWasExpired = false;
            }
        }

        public void ClearContent()
        {
            // Leaves the record existing but empty: WasExpired then reads false, InstallationDate
            // null and IsTampered true.
            _licenseStore.WriteAllBytes(new byte[0]);
        }

        public void TamperContent()
        {
            // Five bytes match no record length, so MatchesVersion is false, and IsTampered
            // reports true because the date cannot be parsed.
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
            _writersTrialDays = trialDays;
            _writersProductKey = productKey;
            // The date setter does the write, so a null date stores nothing.
            InstallationDate = installationDate;
        }

        public string GetProductKey()
        {
            var productKey = _licenseStore.ReadAllBytes().Skip(VersionSize + WasExpiredSerializedSize + DateTimeSerializedSize).Take(ProductKeySerializedSize).ToArray();
            return Encoding.UTF8.GetString(productKey, 0, productKey.Length);
        }

        private void WriteBytes(DateTime time)
        {
            var value = GetHashedDate(time);
            // A zero-filled 62-byte buffer. The key must encode to at most 18 UTF-8 bytes or
            // CopyTo throws, and a shorter key keeps zero padding.
            var buffer = new byte[value.Length + VersionSize + WasExpiredSerializedSize + DateTimeSerializedSize + TrialDaysSize + ProductKeySerializedSize];
            buffer[0] = Version;
            buffer[1] = (byte)(_writersWasExpired ? 1 : 0);
            BitConverter.GetBytes(time.ToFileTime()).CopyTo(buffer, 2);
            Encoding.UTF8.GetBytes(_writersProductKey).CopyTo(buffer, 10);
            // Offset 28 is 10 + 18, straight after the key field.
            BitConverter.GetBytes(_writersTrialDays).CopyTo(buffer, 28);
            value.CopyTo(buffer, VersionSize + WasExpiredSerializedSize + DateTimeSerializedSize + TrialDaysSize + ProductKeySerializedSize);
            _licenseStore.WriteAllBytes(buffer);
        }

        private string DateToString(DateTime dateTime)
        {
            // Only the UTC long-date text is hashed, so the time of day does not change the hash.
            return dateTime.ToUniversalTime().ToString("D", CultureInfo.InvariantCulture);
        }

        private byte[] GetHashedDate(DateTime dateTime)
        {
            using (var hasher = new SHA256Managed())
            {
                return hasher.ComputeHash(Encoding.UTF8.GetBytes(DateToString(dateTime)));
            }

        }

        private string GetTrialKeyValue()
        {
            return new string(' ', ProductKeySerializedSize);
        }
    }
}
