/*
 * Carries the outcome of a trial extension request. ResultCode holds one of the six constants,
 * which LicenseManager maps to an empty success message or to an error message, and throws for any
 * other value. ExpirationDate is read only when the code is ResultCodeOk.
 */
using System;

namespace Infragistics.Prototypes.Activation
{
    public class TrialExtenderResult
    {
        public const int ResultCodeOk = 0;
        public const int ResultCodeExpired = 1;
        public const int ResultCodeNotFound = 2;
        public const int ResultCodeMaxUsageReached = 3;
        public const int ResultCodeDisabled = 4;
        public const int ResultCodeServiceUnvailable = 5;

        public DateTime ExpirationDate
        {
            get;
            set;
        }

        public int ResultCode
        {
            get;
            set;
        }

        public int UsageCount
        {
            get;
            set;
        }

        public int MaxAllowedUsage
        {
            get;
            set;
        }

        public bool Enabled
        {
            get;
            set;
        }
    }
}
