/*
 * Keeps installation key values in memory only, with storage reported as always enabled and
 * tampering never reported. Reset, ClearContent, TamperContent and SetValues do nothing, so values
 * change only through the property setters.
 */
using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class MockInstallationKeyStorage : IInstallationKeyStorage
    {
        private DateTime? _installedDate;

        public string ProductKey { get; set; }

        public bool WasExpired { get; set; }

        public bool IsTampered
        {
            get { return false; }
        }

        public bool IsTrialStarted
        {
            // A date equal to DateTime.MinValue counts as not started, the same as null.
            get { return _installedDate != null && _installedDate > DateTime.MinValue; }            
        }

        public DateTime? InstallationDate
        {
            get
            {
                return _installedDate;
            }
            set
            {
                _installedDate = value;
            }
        }
        public bool IsStorageEnabled
        {
            get { return true; }
        }

        public void Reset()
        {
        }

        public void ClearContent()
        {
        }

        public void TamperContent()
        {
        }

        /// <summary>
        /// Ignores all arguments, so none of the properties change after this call.
        /// </summary>
        public void SetValues(bool wasExpired, DateTime? installationDate, string productKey)
        {
            
        }
    }
}
