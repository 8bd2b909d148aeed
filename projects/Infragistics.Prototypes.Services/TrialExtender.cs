/*
 * Checks a trial extension key against an ITrialKeyStore and, if it passes, records one more use.
 * The checks run in a fixed order: not found, disabled, usage exceeded, expired. The first one
 * that fails sets the result code and returns without touching the usage count. The callback runs
 * synchronously on the calling thread.
 */
using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class TrialExtender : ITrialExtender
    {
        private const int ResultOk = 0;
        private const int ResultExpired = 1;
        private const int ResultKeyNotFound = 2;
        private const int ResultUsageExceeded = 3;
        private const int ResultDisabled = 4;

        private readonly ITrialKeyStore _trialKeyStore;

        public TrialExtender(ITrialKeyStore trialKeyStore)
        {
            _trialKeyStore = trialKeyStore;
        }

        public void ExtendTrial(string extensionKey, Action<TrialExtenderResult> callback)
        {
            callback(ExtendTrialSync(extensionKey));
        }

        private TrialExtenderResult ExtendTrialSync(string extensionKey)
        {
            TrialExtenderResult result = _trialKeyStore.GetKeyInfo(extensionKey);

            // A missing key returns the store's result as it is, before any field of it is read.
            if (result.ResultCode == ResultKeyNotFound)
            {
                return result;
            }

            if (!result.Enabled)
            {
                result.ResultCode = ResultDisabled;
                return result;
            }
            // With MaxAllowedUsage 5, a UsageCount of 5 is rejected; a count of 4 passes, and the
            // increment below brings it to 5.
            if (result.UsageCount >= result.MaxAllowedUsage)
            {
                result.ResultCode = ResultUsageExceeded;
                return result;
            }
            // Compares against today's date with no time part, so a key whose ExpirationDate is
            // today at midnight is still accepted today.
            if (DateTime.Today > result.ExpirationDate)
            {
                result.ResultCode = ResultExpired;
                return result;
            }

            // Only an Ok code from the store triggers the increment; any other code the store
            // returns passes through unchanged. The result then carries the new count the store
            // reports.
            if (result.ResultCode == ResultOk)
            {
                result.UsageCount = _trialKeyStore.IncreaseUsageCount(extensionKey);
            }

            return result;
        }
    }
}
