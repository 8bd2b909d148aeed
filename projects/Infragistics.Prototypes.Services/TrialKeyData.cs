/*
 * One stored trial extension key: its expiry, the number of uses so far, the usage cap and whether
 * it is enabled.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public class TrialKeyData
    {
        public string Key { get; set; }

        public DateTime ExpirationDate { get; set; }

        public int UsageCount { get; set; }

        public bool Enabled { get; set; }

        public int MaxAllowedUsage { get; set; }
    }
}
