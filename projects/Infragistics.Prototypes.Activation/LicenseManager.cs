/*
 * Decides the licensing state from stored installation data, and changes that data when a trial
 * starts, a key is registered or a trial is extended. Reads go through a reader that
 * LicensingVersionDetector picks for the current major version. All writes go to the detector's
 * single writer, so a written value may be read back through a different store. Initialize must
 * run first: it sets the version that every reader lookup depends on, latches the expired flag
 * and, from major version 3 on, carries a key or trial over. Keys are compared in normalized form,
 * without hyphens or surrounding white space.
 */
using System;
using System.Linq;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Activation
{
    public class LicenseManager : ILicenseManager
    {
        private readonly ITimeService _timeService;
        private readonly LicensingVersionDetector _licensingVersionDetector;
        /// <summary>
        /// Contacts the extension service for trial keys; its result comes back through a callback
        /// that ExtendTrial handles.
        /// </summary>
        private readonly ITrialExtender _trialExtender;
        private readonly ILog _log;
        /// <summary>
        /// Source of keys found at install time. It may be null, in which case migration skips its
        /// install-key step.
        /// </summary>
        private readonly IInstallWrapperKeyReader _installWrapperReader;

        public LicenseManager(
            ITimeService timeService,
            LicensingVersionDetector licensingVersionDetector,
            ITrialExtender trialExtender,
            ILog log,
            IInstallWrapperKeyReader installWrapperReader)
        {
            _timeService = timeService;
            _licensingVersionDetector = licensingVersionDetector;
            _trialExtender = trialExtender;
            _log = log;
            _installWrapperReader = installWrapperReader;
        }

        /// <summary>
        /// A valid stored key takes precedence: once IsLicensed is true, the product is no longer
        /// in its trial period even while the trial dates are still running.
        /// </summary>
        public bool InTrialPeriod
        {
            get
            {
                return IsStorageEnabled && !IsFree && IsTrialStarted && !IsLicensed && !IsTrialAndIsExpired;
            }
        }

        /// <summary>
        /// Initialize reads this flag, so it must be set before Initialize to skip the expiry latch
        /// and migration. While true, InTrialPeriod is false.
        /// </summary>
        public bool IsFree
        {
            get;
            set;
        }

        public bool IsDevelopmentVersion
        {
            get;
            set;
        }

        public bool IsTimeBombVersion
        {
            get;
            set;
        }

        public bool IsTrialStartedOrLicensed
        {
            get
            {
                return IsTrialStarted || IsLicensed;
            }
        }

        /// <summary>
        /// Unlike IsTrialStarted, this checks only the key's prefix. It ignores whether storage is
        /// enabled and whether the key is a regular trial key.
        /// </summary>
        public bool IsTrialStartedWithTrialKey
        {
            get
            {
                return IsIndigoTrialKeyValid(InstallationKeyReader.ProductKey);
            }
        }

        /// <summary>
        /// A regular-trial-key flag wins over the key text. Otherwise a stored key whose normalized
        /// form starts with T counts as a started trial.
        /// </summary>
        public bool IsTrialStarted
        {
            get
            {
                if (IsStorageEnabled == false)
                {
                    return false;
                }

                if (InstallationKeyReader.IsRegularTrialKey)
                {
                    return true;
                }

                return IsIndigoTrialKeyValid(InstallationKeyReader.ProductKey);
            }
        }
        /// <summary>
        /// Counts calendar days by comparing date parts only. Installing at 23:00 and checking at
        /// 01:00 two calendar days later gives 2. The result is 0 when no date is stored, and
        /// negative when the clock is set before the installation date.
        /// </summary>
        public int PassedTrialDays
        {
            get
            {
                if (InstallationKeyReader.InstallationDate != null)
                {
                    var curr = _timeService.CurrentTime;
                    return (curr.Date - InstallationKeyReader.InstallationDate.Value.Date).Days;
                }

                return 0;
            }
        }

        /// <summary>
        /// Clamped at zero: with 30 total days and 35 passed the result is 0, not -5. With the
        /// clock set 2 days before installation, the result is 32, which exceeds TotalTrialDays.
        /// </summary>
        public int PendingTrialDays
        {
            get
            {
                return Math.Max(this.TotalTrialDays - this.PassedTrialDays, 0);
            }
        }

        public int TotalTrialDays
        {
            get
            {
                return InstallationKeyReader.TrialDays;
            }
        }

        public DateTime? InstallationDate
        {
            get
            {
                return InstallationKeyReader.InstallationDate;
            }
            // The product key is captured before Reset and written back after it, so the key
            // survives the Reset. The log line reads the date back through the version-specific
            // reader, not the writer.
            set
            {
                string key = InstallationKeyReader.ProductKey;
                InstallationKeyWriter.Reset();
                InstallationKeyWriter.ProductKey = key;
                InstallationKeyWriter.InstallationDate = value;
                _log.Info("LicenseManager: Installation Date Set: {0:yyyy-MM-dd H:mm:ss}", InstallationKeyReader.InstallationDate);            
            }
        }

        /// <summary>
        /// A trial that never started is never expired. A latched WasExpired flag decides without
        /// looking at dates. Otherwise tampering, an elapsed trial and an installation date later
        /// than today each count. They are checked in that order with short-circuiting, so at most
        /// one of the two date checks writes a log line.
        /// </summary>
        public bool IsTrialAndIsExpired
        {
            get
            {
                if (IsTrialStarted == false)
                {
                    return false;
                }

                if (IsStorageEnabled == false || InstallationKeyReader.WasExpired)
                {
                    return true;
                }

                if (InstallationKeyReader.IsTampered || TrialPeriodEnded || WasDateMovedBack)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Checks the stored key as read, without normalizing it, and only against the current
        /// major version.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                if (IsStorageEnabled == false)
                {
                    return false;
                }

                string key = InstallationKeyReader.ProductKey;

                return UltraProductInfo.IsIndigoKeyValid(key, CurrentIndigoVersion.Major);
            }
        }

        public bool IsStorageEnabled
        {
            get
            {
                return InstallationKeyReader.IsStorageEnabled;
            }
        }

        /// <summary>
        /// An unlicensed, started trial gets a fixed trial name. Otherwise the name comes from the
        /// stored key, even when that key is not valid for the current version.
        /// </summary>
        public string FriendlyProductNameOnCurrentKey
        {
            get
            {
                if (IsLicensed == false && IsTrialStarted)
                {
                    return "Indigo Studio Trial";
                }

                string key = InstallationKeyReader.ProductKey;

                return UltraProductInfo.GetProductFriendlyName(key);
            }
        }

        public ProductLanguage ProductLanguajeOnCurrentKey
        {
            get 
            {
                string key = InstallationKeyReader.ProductKey;

                return UltraProductInfo.GetProductLanguage(key);
            }
        }

        public Version CurrentIndigoVersion
        {
            get
            {
                return this._currentIndigoVersion;
            }
        }

        /// <summary>
        /// Compares date parts only, so a clock set to an earlier time on the installation day does
        /// not count. Each true result is logged.
        /// </summary>
        private bool WasDateMovedBack
        {
            get
            {
                bool moved = InstallationKeyReader.InstallationDate != null && InstallationKeyReader.InstallationDate.Value.Date > _timeService.CurrentTime.Date;
                if (moved)
                {
                    _log.Info("LicenseManager: Date Moved Back, Started {0:yyyy-MM-dd H:mm:ss} Today {1:yyyy-MM-dd H:mm:ss}", InstallationKeyReader.InstallationDate, _timeService.CurrentTime.Date);
                }
                return moved;
            }
        }

        /// <summary>
        /// Logs on every read that finds the trial over, so repeated reads of IsTrialAndIsExpired
        /// write repeated log lines.
        /// </summary>
        private bool TrialPeriodEnded
        {
            get
            {
                bool ended = IsTrialEnded(InstallationKeyReader);
                if (ended)
                {
                    _log.Info("LicenseManager: Trial Ended, Started {0:yyyy-MM-dd H:mm:ss}", InstallationKeyReader.InstallationDate);
                }
                return ended;
            }
        }

        /// <summary>
        /// Resolved anew on every access from the current major version. It therefore needs
        /// Initialize to have set CurrentIndigoVersion first.
        /// </summary>
        private IInstallationKeyReader InstallationKeyReader
        {
            get
            {
                return GetReader(CurrentIndigoVersion.Major);
            }
        }

        /// <summary>
        /// The same writer serves every version, while the reader varies with the version.
        /// </summary>
        private IInstallationKeyWriter InstallationKeyWriter
        {
            get 
            {
                return _licensingVersionDetector.Writer;
            }
        }

        private Version _currentIndigoVersion;

        /// <summary>
        /// The steps run in order. The version is stored first because every later lookup needs it.
        /// The expired flag is then latched from the current store, before migration can write new
        /// dates or keys. A free product or disabled storage skips both the latch and the
        /// migration.
        /// </summary>
        public void Initialize(Version currentIndigoVersion)
        {
            _currentIndigoVersion = currentIndigoVersion;
            if (IsFree == false && IsStorageEnabled)
            {
                UpdateWasExpired();
                this.MigrateLicenseToNewMejorVersionIfNeeded();
            }
        }

        public void Reset()
        {
            this.InstallationKeyWriter.WasExpired = false;
            this.InstallationKeyWriter.Reset();
            _log.Info("LicenseManager: Reset Called");
        }

        public void ClearContent()
        {
            this.InstallationKeyWriter.ClearContent();
            _log.Info("LicenseManager: Clear Content Called");
        }

        public void TamperContent()
        {
            this.InstallationKeyWriter.TamperContent();
            _log.Info("LicenseManager: Tamper Content Called");
        }

        /// <summary>
        /// Stores the current time, including the time of day, as the installation date.
        /// PassedTrialDays and IsTrialEnded then count the trial from its date part.
        /// </summary>
        public void StartTrial()
        {
            _log.Info("LicenseManager: Trial Started {0:yyyy-MM-dd H:mm:ss}", _timeService.CurrentTime);
            InstallationKeyWriter.InstallationDate = _timeService.CurrentTime;
        }

        /// <summary>
        /// Null and empty keys are rejected before normalization, which would otherwise call Trim
        /// on them. A key whose normalized form starts with T is accepted on that prefix alone. Any
        /// other key must validate for the current major version.
        /// </summary>
        public bool IsIndigoKeyValid(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            return IsIndigoTrialKeyValid(key) || UltraProductInfo.IsIndigoKeyValid(this.NormalizeKey(key), this.CurrentIndigoVersion.Major);
        }

        /// <summary>
        /// Only a major version higher than the current one qualifies. On success, the key is
        /// written with the current time as its installation date. A false result means nothing was
        /// written.
        /// </summary>
        public bool TryUpgradeKeyForTargetVersion(string key, int indigoMajorVersion)
        {
            if (indigoMajorVersion > CurrentIndigoVersion.Major && UltraProductInfo.IsIndigoKeyValid(this.NormalizeKey(key), indigoMajorVersion))
            {
                this.WriteKeyOnValidRegistration(key);
                return true;
            }

            return false;
        }

        /// <summary>
        /// An unlicensed, running trial answers true for any target version. Otherwise the stored
        /// key, as read, is checked against the target.
        /// </summary>
        public bool CanCurrentKeyActivateTargetVersion(int indigoMajorVersion)
        {
            if (IsLicensed == false && IsTrialStarted)
            {
                return true;
            }

            string key = InstallationKeyReader.ProductKey;

            return UltraProductInfo.IsIndigoKeyValid(key, indigoMajorVersion);
        }

        /// <summary>
        /// Case-insensitive prefix test after normalization, so ' t-12 ' becomes 't12' and passes.
        /// </summary>
        public bool IsIndigoTrialKeyValid(string key)
        {
            return this.NormalizeKey(key).StartsWith("T", StringComparison.OrdinalIgnoreCase);
        }

        public void RegisterWithKey(string key)
        {
            this.RegisterWithKey(key, s => { });
        }

        /// <summary>
        /// The callback receives an empty string on success and a resource message otherwise. For a
        /// regular key, it runs synchronously after the key is written. For a trial key, it runs
        /// from inside the trial extender's callback, whenever that delivers its result.
        /// </summary>
        public void RegisterWithKey(string key, Action<string> callback)
        {
            if (this.IsIndigoKeyValid(key))
            {
                if (IsIndigoTrialKeyValid(key))
                {
                    this.ExtendTrial(key, callback);
                }
                else
                {
                    this.WriteKeyOnValidRegistration(key);
                    callback(string.Empty);
                }
            }
            else
            {
                _log.Info("LicenseManager: Registered Invalid Key");
                callback(SR.Licensing_KeyNotValid);
            }
        }

        /// <summary>
        /// Stores the normalized key and sets the installation date to now, so a newly registered
        /// key is dated from the moment of registration.
        /// </summary>
        private void WriteKeyOnValidRegistration(string key)
        {
            this.InstallationKeyWriter.InstallationDate = this._timeService.CurrentTime;
            this.InstallationKeyWriter.ProductKey = this.NormalizeKey(key);
            _log.Info("LicenseManager: Valid Key");
        }

        /// <summary>
        /// Only the success code stores anything; every other known code just reports its message.
        /// An unknown code throws inside the extender's callback, so the caller's callback is never
        /// invoked.
        /// </summary>
        private void ExtendTrial(string key, Action<string> callback)
        {
            _trialExtender.ExtendTrial(key, result =>
            {
                switch (result.ResultCode)
                {
                    case TrialExtenderResult.ResultCodeOk:
                        this.StoreExtendedTrial(key, result.ExpirationDate);
                        _log.Info("LicenseManager: Registering Trial Key");
                        callback(string.Empty);
                        break;

                    case TrialExtenderResult.ResultCodeExpired:
                        callback(SR.Licensing_ExtensionKeyTrialExpired);
                        break;

                    case TrialExtenderResult.ResultCodeNotFound:
                        callback(SR.Licensing_ExtensionKeyNotFound);
                        break;

                    case TrialExtenderResult.ResultCodeMaxUsageReached:
                        callback(SR.Licensing_ExtensionKeyMaxUsageReached);
                        break;

                    case TrialExtenderResult.ResultCodeDisabled:
                        callback(SR.Licensing_ExtensionKeyDisabled);
                        break;

                    case TrialExtenderResult.ResultCodeServiceUnvailable:
                        callback(SR.Licensing_ExtensionKeyServiceUnavailable);
                        break;
                    default:
                        throw new InvalidOperationException("Result code " + result.ResultCode + " invalid");
                }
            });
        }

        /// <summary>
        /// TrialDays is set so that the trial ends on the expiration date. It is the whole number
        /// of days from today's midnight to the expiration, truncated by the cast, and IsTrialEnded
        /// adds it to the installation date's date part. Example: an expiration 45.6 days after
        /// today's midnight stores 45, ending the trial 45 calendar days from today. Clearing
        /// WasExpired lets a previously expired trial run again.
        /// </summary>
        private void StoreExtendedTrial(string key, DateTime expirationDate)
        {
            this.InstallationKeyWriter.ProductKey = key;
            this.InstallationKeyWriter.InstallationDate = this._timeService.CurrentTime;
            this.InstallationKeyWriter.WasExpired = false;
            this.InstallationKeyWriter.TrialDays =
                (short)expirationDate.Subtract(_timeService.CurrentTime.Date).TotalDays;
        }

        /// <summary>
        /// The trial ends on, not after, the day reached by adding TrialDays to the installation
        /// date. Installed on day 0 with 30 days, it is over on day 30, when PendingTrialDays also
        /// reaches 0. A store without an installation date never counts as ended.
        /// </summary>
        private bool IsTrialEnded(IInstallationKeyReader reader)
        {
            if (reader.InstallationDate != null)
            {
                DateTime instalationDate = reader.InstallationDate.Value.Date;
                return instalationDate.AddDays(reader.TrialDays) <= this._timeService.CurrentTime.Date;
            }

            return false;
        }

        /// <summary>
        /// Removes every hyphen and the white space at both ends, so ' ABCD-EFGH ' becomes
        /// 'ABCDEFGH'. Spaces inside the key are kept.
        /// </summary>
        private string NormalizeKey(string key)
        {
            return key.Trim().Replace("-", string.Empty).Trim();
        }

        /// <summary>
        /// Latches expiry into storage so it outlives the conditions that caused it. Installed on
        /// day 0 with 30 days and run on day 31, the flag is set. If the clock is later put back to
        /// day 5, neither date check fires, but IsTrialAndIsExpired still reports expired through
        /// WasExpired. Nothing is written when the flag is already set.
        /// </summary>
        private void UpdateWasExpired()
        {
            if (IsStorageEnabled == false || IsTrialStarted == false || InstallationKeyReader.WasExpired == true)
            {
                return;
            }

            if (InstallationKeyReader.IsTampered || TrialPeriodEnded || WasDateMovedBack)
            {
                InstallationKeyWriter.WasExpired = true;
            }
        }

        private IInstallationKeyReader GetReader(int targetIndigoMajorVersion)
        {
            return _licensingVersionDetector.GetReader(targetIndigoMajorVersion);
        }

        /// <summary>
        /// Runs only from major version 3 on. First, when the current store holds no key valid for
        /// this version, the first install-time key that validates after normalization is
        /// registered, and migration ends. Otherwise, if this version has no installation date yet,
        /// the previous major version's store decides the outcome. A key valid for this version is
        /// registered. A live regular trial starts a trial from today. A live trial key keeps its
        /// old end date, but no less than 30 days from today.
        /// </summary>
        private void MigrateLicenseToNewMejorVersionIfNeeded()
        {
            int currentMajorVersion = CurrentIndigoVersion.Major;
            if(currentMajorVersion <= 2)
            {
                return;
            }
            
            IInstallationKeyReader reader = this.InstallationKeyReader;
            
            string[] keys = _installWrapperReader != null ? _installWrapperReader.ReadKeys() : null;
            if (keys != null &&
                keys.Length > 0 &&
                UltraProductInfo.IsIndigoKeyValid(reader.ProductKey, currentMajorVersion) == false)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    string candidateKey = this.NormalizeKey(keys[i]);
                    if (UltraProductInfo.IsIndigoKeyValid(candidateKey, currentMajorVersion))
                    {
                        this.WriteKeyOnValidRegistration(candidateKey);
                        return;
                    }
                }
            }

            // A store that already has an installation date is left alone. An existing trial or
            // registration for this version is therefore never replaced by the previous version's
            // data.
            if (reader.InstallationDate == null)
            {
                IInstallationKeyReader lastReader = this.GetReader(currentMajorVersion - 1);

                if (lastReader.InstallationDate != null)
                {
                    string key = lastReader.ProductKey;
                    bool isLicensed = UltraProductInfo.IsIndigoKeyValid(key, this.CurrentIndigoVersion.Major);
                    if (isLicensed)
                    {
                        this.WriteKeyOnValidRegistration(key);
                        return;
                    }

                    // A previous regular trial that was still running starts again from today
                    // instead of keeping its remaining days. An expired or ended one carries
                    // nothing over.
                    if (lastReader.IsRegularTrialKey)
                    {
                        if (!lastReader.WasExpired && !this.IsTrialEnded(lastReader))
                        {
                            StartTrial();
                        }
                    }
                    else if (this.IsIndigoTrialKeyValid(key) && !lastReader.WasExpired && !this.IsTrialEnded(lastReader))
                    {
                        // Example: the previous trial key was dated day 0 with 45 days, and today
                        // is day 20. Its end, day 45, is before today plus 30, which is day 50, so
                        // day 50 is used and 30 trial days are stored. With 60 days, the end stays
                        // at day 60 and 40 days are stored.
                        DateTime newExpiration = lastReader.InstallationDate.Value.Date.AddDays(lastReader.TrialDays);
                        DateTime newTrialEnd = _timeService.CurrentTime.Date.AddDays(30);
                        if (newExpiration < newTrialEnd)
                        {
                            newExpiration = newTrialEnd;
                        }
                        this.StoreExtendedTrial(key, newExpiration);
                    }
                }
            }
        }
    }
}
