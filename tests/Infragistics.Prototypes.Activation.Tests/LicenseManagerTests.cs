/*
 * Runs LicenseManager's trial lifecycle against an in-memory key store and an adjustable clock. It
 * covers the state before the trial starts, the countdown and expiry, staying expired after a
 * restart with the clock set back, and rejecting a key that fails validation. The same ValueStore
 * serves as reader and writer, so whatever the manager writes it reads back.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Activation;
using Infragistics.UX.Logging;
using Xunit;

namespace Infragistics.Prototypes.Activation.Tests
{
    public class LicenseManagerTests
    {
        /// <summary>The values a key store holds (an empty key until one is written); the rules under test are LicenseManager's.</summary>
        private class ValueStore : IInstallationKeyReader, IInstallationKeyWriter
        {
            public string ProductKey { get; set; } = string.Empty;
            public bool WasExpired { get; set; }
            public bool IsTampered { get { return false; } }
            /// <summary>
            /// A trial without a license: an installation date is set and no product key is stored.
            /// </summary>
            public bool IsRegularTrialKey { get { return InstallationDate != null && ProductKey.Length == 0; } }
            public bool IsStorageEnabled { get { return true; } }
            public DateTime? InstallationDate { get; set; }
            public short TrialDays { get; set; }
            public bool MatchesVersion(int indigoMajorVersion) { return true; }
            public void InitializeWriter(IInstallationKeyReaderResolver currentVersionReader) { }
            public void SetValues(bool wasExpired, DateTime? installationDate, string productKey, short trialDays)
            {
                WasExpired = wasExpired; InstallationDate = installationDate; ProductKey = productKey; TrialDays = trialDays;
            }
            /// <summary>
            /// Reset returns to the never-started state with a 30-day trial.
            /// </summary>
            public void Reset() { SetValues(false, null, string.Empty, 30); }
            public void ClearContent() { Reset(); }
            public void TamperContent() { }
        }

        [Fact]
        public void TrialCountsDownExpiresStaysExpiredAndAWrongKeyDoesNotLicense()
        {
            var clock = new TimeService();
            var store = new ValueStore { TrialDays = 30 };
            var detector = new LicensingVersionDetector(new List<IInstallationKeyReader>(), store, store);
            var manager = new LicenseManager(clock, detector, null, new NullLog(), null);
            manager.Initialize(new Version(5, 0));

            Assert.False(manager.IsTrialStartedOrLicensed);
            Assert.False(manager.InTrialPeriod);

            manager.StartTrial();
            clock.AddDays(10);
            Assert.True(manager.InTrialPeriod);
            // Ten days into a 30-day trial leaves 20.
            Assert.Equal(20, manager.PendingTrialDays);

            clock.AddDays(20);
            Assert.True(manager.IsTrialAndIsExpired);
            Assert.False(manager.InTrialPeriod);
            // At day 30 the trial has ended and 0 days remain.
            Assert.Equal(0, manager.PendingTrialDays);

            // The next start latches the expiry: setting the clock back does not reopen the trial.
            manager.Initialize(new Version(5, 0));
            clock.AddDays(-25);
            // After Initialize the store holds WasExpired, so moving the clock back to day 5 still
            // reports an expired trial.
            Assert.True(store.WasExpired);
            Assert.True(manager.IsTrialAndIsExpired);

            string message = null;
            manager.RegisterWithKey("ABCD-1234-EFGH", m => message = m);
            Assert.Equal("Input key is not valid", message);
            Assert.False(manager.IsLicensed);
            // The rejected key is reported through the callback and never written to the store.
            Assert.Empty(store.ProductKey);
        }
    }
}
