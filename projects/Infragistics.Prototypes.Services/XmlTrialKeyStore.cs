/*
 * Answers key lookups and usage increments from an in-memory list of TrialKeyData, matched by
 * exact key. The parameterless constructor fills the list with built-in sample keys, and another
 * takes a prepared list. GetKeyInfo copies a key's fields into a TrialExtenderResult marked Ok or
 * returns KeyNotFound, and IncreaseUsageCount changes the stored entry in place.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Keeps the data (usage, etc) of the trial extension keys
    /// </summary>
    public class XmlTrialKeyStore : ITrialKeyStore
    {
        /// <summary>
        /// Same codes as the matching constants in TrialExtender.
        /// </summary>
        private const int ResultOk = 0;
        private const int ResultKeyNotFound = 2;

        private readonly Stream _stream;
        private List<TrialKeyData> _document;

        public XmlTrialKeyStore()
        {
            LoadTestKeys();
        }

        public XmlTrialKeyStore(List<TrialKeyData> document)
        {
            _document = document;
        }

        public XmlTrialKeyStore(Stream stream)
        {
            _stream = stream;
        }

        public TrialExtenderResult GetKeyInfo(string extensionKey)
        {
            TrialKeyData keyElement = GetKeyElement(extensionKey);
            if (keyElement != null)
            {
                // The UsageCount here is the count before any increment; TrialExtender replaces it
                // with the value that IncreaseUsageCount returns.
                var result = new TrialExtenderResult
                    {
                        UsageCount = keyElement.UsageCount,
                        ExpirationDate = keyElement.ExpirationDate,
                        MaxAllowedUsage = keyElement.MaxAllowedUsage,
                        Enabled = keyElement.Enabled,
                        ResultCode = ResultOk
                    };
                return result;
            }

            return new TrialExtenderResult {ResultCode = ResultKeyNotFound};
        }

        public int IncreaseUsageCount(string extensionKey)
        {
            TrialKeyData keyElement = GetKeyElement(extensionKey);
            if (keyElement != null)
            {
                // Changes the TrialKeyData object held in the list, so the next GetKeyInfo sees
                // the new count.
                keyElement.UsageCount += 1;
                Save();
                return keyElement.UsageCount;
            }

            // An unknown key returns 0 and changes nothing.
            return 0;
        }

        private TrialKeyData GetKeyElement(string extensionKey)
        {
            // Uses case-sensitive, ordinal string equality; if a key appears more than once, only
            // the first match is read or updated.
            var keyElements = _document
                .Where(tk => tk.Key == extensionKey);
            return keyElements.FirstOrDefault();
        }

        private void LoadTestKeys()
        {
            // The sample keys differ in their enabled flag and expiry, each allows five uses, and
            // each starts with a usage count of 0.
            _document = new List<TrialKeyData>
              {
                  new TrialKeyData { Key = "A", Enabled = true, ExpirationDate = new System.DateTime(2012, 12, 1), MaxAllowedUsage = 5 },
                  new TrialKeyData { Key = "B", Enabled = true, ExpirationDate = new System.DateTime(2026, 12, 1), MaxAllowedUsage = 5 },
                  new TrialKeyData { Key = "X", Enabled = false, ExpirationDate = new System.DateTime(2013, 12, 1), MaxAllowedUsage = 5 },
              };
        }

        private void Save()
        {
            if (_stream == null)
                return;
        }
    }
}
