/*
 * Persists a trial license record through an ILicenseStore as one fixed-layout byte block: an
 * expired flag at byte 0, the installation time as an Int64 file time in bytes 1 to 8, the product
 * key as UTF-8 in bytes 9 to 26, and a SHA-256 hash of the date's text from byte 27. Every write
 * goes through WriteBytes, which rebuilds the whole block from the in-memory expired flag and
 * product key plus a given time. Reads parse the store again on each call, so the date and key
 * getters always reflect the stored block. Setters for the flag, key and date all rewrite the full
 * record.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class FileInstallationKeyStorage : IInstallationKeyStorage
    {
        /// <summary>
        /// Offsets come from these sizes, so the date starts at offset 1 and the key at offset 9.
        /// With the 32-byte hash, a full record is 59 bytes.
        /// </summary>
        private const int DateTimeSerializedSize = sizeof(Int64);
        private const int WasExpiredSerializedSize = sizeof(byte);
        /// <summary>
        /// The key slot is fixed. A key that encodes to fewer than 18 bytes leaves trailing zero
        /// bytes, and those come back inside the string from GetProductKey.
        /// </summary>
        private const int ProductKeySerializedSize = 18;

        private readonly ILicenseStore _licenseStore;
        /// <summary>
        /// In-memory copies that WriteBytes serializes; they are only loaded from the store in the
        /// constructor and Reset.
        /// </summary>
        private bool _wasExpired;
        private string _productKey;


        public FileInstallationKeyStorage(ILicenseStore store, bool delete=false)
        {
            _licenseStore = store;
            if (_licenseStore.IsEnabled)
            {
                // Deleting before the values are loaded makes the in-memory copies start from the
                // empty state rather than from the old record.
                if (delete && _licenseStore.Exists)
                    _licenseStore.Delete();


                // When the store is disabled this never runs and _productKey stays null, so a
                // later write would fail because Encoding.UTF8.GetBytes rejects null.
                _productKey = ProductKey;
                RetrieveWasExpired();
            }
        }

        public bool WasExpired
        {
            get 
            { 
                return _wasExpired; 
            }
            set
            {
                _wasExpired = value;
                // Without a stored date nothing is written, so the new flag lives only in memory
                // until the next write.
                if (InstallationDate != null)
                    WriteBytes(InstallationDate.Value);
            }
        }

        /// <summary>
        /// The storage does not report tampering, so this always returns false.
        /// </summary>
        public bool IsTampered
        {
            get { return !_licenseStore.Exists && false; }
        }

        /// <summary>
        /// Returns false when the storage is not enabled.
        /// </summary>
        public bool IsTrialStarted
        {
            get 
            {
                if (!_licenseStore.IsEnabled)
                    return false;
                
                return InstallationDate != null; 
            }
        }

        /// <summary>
        /// Returns placeholder product key string if something's wrong
        /// </summary>
        public string ProductKey
        {
            get
            {
                if (!_licenseStore.Exists)
                {
                    // A missing store yields 18 spaces, the width of the key slot.
                    return new String(' ', ProductKeySerializedSize);
                }
                return GetProductKey();
            }
            set
            {
                _productKey = value;
                // Setting a key when no date is stored writes today's date, which makes
                // IsTrialStarted true from then on.
                if (InstallationDate == null)
                    WriteBytes(DateTime.Today);
                else
                    WriteBytes(InstallationDate.Value);
            }
        }

        /// <summary>
        /// Returns null when file doesn't exists
        /// </summary>
        public DateTime? InstallationDate
        {
            get
            {
                if (_licenseStore.Exists)
                {
                    var content = _licenseStore.ReadAllBytes();

                    try
                    {
                        const int dateStartPosition = WasExpiredSerializedSize;

                        // BitConverter.ToInt64 throws when the content is shorter than 9 bytes,
                        // for example after ClearContent or TamperContent, and the catch turns
                        // that into null.
                        return DateTime.FromFileTime( BitConverter.ToInt64( content, dateStartPosition ) );
                    }
                    catch
                    {
                        // nothing to do; file is empty or telling us we don't have permission to read it
                    }
                }

                return null;
            }
            set
            {
                if (value != null)
                    WriteBytes(value.Value);
            }
        }

        /// <summary>
        /// Actual storage is used so Paths can be used to store the settings.
        /// </summary>
        public bool IsStorageEnabled
        {
            get { return _licenseStore.IsEnabled; }
        }

        private bool IsAlreadyInstalled
        {
            get { return _licenseStore.Exists; }
        }

        public void Delete()
        {
            _licenseStore.Delete();
        }

        public void Reset()
        {
            if (IsAlreadyInstalled)
            {
                Delete();
                //Have to sync the copies in memory with the values that have been deleted
                //so the value saved by user is not used

                _productKey = ProductKey;
                // After the delete, ProductKey returns the 18-space placeholder, and the flag is
                // cleared to match.
                _wasExpired = false;
            }
        }

        public void ClearContent()
        {
            // An empty record still exists, so IsAlreadyInstalled stays true, yet InstallationDate
            // reads null and RetrieveWasExpired leaves the flag unchanged.
            _licenseStore.WriteAllBytes(new byte[]{});
        }

        public void TamperContent()
        {
            // Five bytes are too short for a date, so InstallationDate then returns null, and byte
            // 0 reads as not expired.
            _licenseStore.WriteAllBytes(new byte[] { 0x00, 0x01, 0x00, 0x01, 0x00 });
        }


        public void SetValues(bool wasExpired, DateTime? installationDate, string productKey)
        {
            // The flag is set on the field so nothing is written yet. The date is written next
            // with the old key, and setting the key then rewrites the record using that stored
            // date. Reversing the last two would stamp today's date whenever no date was stored
            // yet.
            _wasExpired = wasExpired;
            InstallationDate = installationDate;
            ProductKey = productKey;
        }

        /// <summary>
        /// This function removes the Hashed date and nulls to return only the product key
        /// </summary>
        /// <returns></returns>
        public string GetProductKey()
        {
            // Skips the flag and date bytes and takes at most 18, so a short record gives a
            // shorter or empty string.
            var productKey = _licenseStore.ReadAllBytes()
                                .Skip( WasExpiredSerializedSize + DateTimeSerializedSize )
                                .Take( ProductKeySerializedSize ).ToArray();
            return Encoding.UTF8.GetString(productKey, 0, productKey.Length);
        }

        private void RetrieveWasExpired()
        {
            if (_licenseStore.Exists)
            {
                var content = _licenseStore.ReadAllBytes();

                // Only a stored value of exactly 1 marks the trial as expired; empty content keeps
                // the current in-memory value.
                if (content.Length > 0)
                {
                    _wasExpired = content[0] == 1;
                }
            }
        }

        private void WriteBytes(DateTime time)
        {
            var hashedDate = GetHashedDate(time);
            // The array is sized for every slot, so a key shorter than 18 bytes leaves zeros
            // between the key and the hash.
            var bytes = new byte[hashedDate.Length + DateTimeSerializedSize + WasExpiredSerializedSize + ProductKeySerializedSize];

            bytes[0] = (byte)(WasExpired ? 1 : 0);
            BitConverter.GetBytes(time.ToFileTime()).CopyTo(bytes, WasExpiredSerializedSize);
            Encoding.UTF8.GetBytes(_productKey).CopyTo(bytes, WasExpiredSerializedSize + DateTimeSerializedSize);
            hashedDate.CopyTo(bytes, WasExpiredSerializedSize + DateTimeSerializedSize + ProductKeySerializedSize);

            _licenseStore.WriteAllBytes(bytes);
        }

        private string DateToString(DateTime dateTime)
        {
            // The date is converted to UTC before the long-date pattern is applied, so a local
            // time near midnight can hash as the neighbouring day.
            return dateTime.ToUniversalTime().ToString("D", CultureInfo.InvariantCulture);
        }

        private byte[] GetHashedDate(DateTime dateTime)
        {
            // The hasher is disposed after each call. Only the date text is hashed, not the flag
            // or the key.
            using (var sha = new SHA256Managed())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(DateToString(dateTime)));
            }
        }
    }
}
