using System;
using Infragistics.UX.Logging;
namespace Infragistics.Prototypes.Activation
{
  public class LicenseManager : ILicenseManager
  {
    /// <summary>
    /// Length of the trial in calendar days.
    /// </summary>
    private const int TrialDays = 30;

    private readonly ITimeService _timeService;
    private readonly IInstallationKeyStorage _installationKeyStorage;
    private readonly ILog _log;

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseManager"/> class.
    /// </summary>
    public LicenseManager(ITimeService timeService, IInstallationKeyStorage installationKeyStorage, ILog log)
    {
      _timeService = timeService;
      _installationKeyStorage = installationKeyStorage;
      _log = log;
    }

    /// <summary>
    /// Gets a value indicating whether trial was started and is not expired.
    /// </summary>
    public bool InTrialPeriod
    {
      // A free build is never in a trial, and a valid key ends the trial state.
      get { return IsStorageEnabled && !IsFree && IsTrialStarted && !IsTrialExpired && !IsLicensed; }
    }

    /// <summary>
    /// Gets value indicating whether the component library is free.
    /// </summary>
    public bool IsFree
    {
      // Set from outside; Module reads it once to choose Lite or Pro features.
      get;set;
    }

    public bool IsDevelopmentVersion
    {
      get;set;
    }

    /// <summary>
    /// Gets a value indicating whether trial has been started or the product is licensed.
    /// </summary>
    public bool IsTrialStartedOrLicensed
    {
      get { return IsTrialStarted || IsLicensed; }
    }

    /// <summary>
    /// Gets a value indicating whether the trial is started.
    /// </summary>
    public bool IsTrialStarted
    {
      // A disabled storage reports no trial, whatever the stores hold.
      get { return IsStorageEnabled && _installationKeyStorage.IsTrialStarted; }
    }

    /// <summary>
    /// Gets the number of days passed since the trial started.
    /// </summary>
    public int PassedTrialDays
    {
      get
      {
        if (_installationKeyStorage.InstallationDate != null)
        {
          var d = _timeService.CurrentTime;
          // Compares dates only, so times of day are ignored. For example, a trial started 1 May
          // 23:59 shows 1 day passed on 2 May 00:01. The result is negative if the clock is set
          // before the start.
          return (d.Date - _installationKeyStorage.InstallationDate.Value.Date).Days;
        }
        return 0;
      }
    }

    public int PendingTrialDays
    {
      // Floored at zero. For example, 30 - 31 gives 0; a clock moved back (negative passed days)
      // gives more than 30.
      get { return Math.Max(TotalTrialDays - PassedTrialDays, 0); }
    }

    public int TotalTrialDays
    {
      get { return TrialDays; }
    }

    /// <summary>
    /// Gets or sets the installation date.
    /// </summary>
    /// <value>The installation date.</value>
    public DateTime? InstallationDate
    {
      get { return _installationKeyStorage.InstallationDate; }
      set
      {
        var key = _installationKeyStorage.ProductKey;
        // Reset wipes the stored key along with everything else, so the key is saved first and
        // written back.
        _installationKeyStorage.Reset();
        _installationKeyStorage.ProductKey = key;

        _installationKeyStorage.InstallationDate = value;

        _log.Info("LicenseManager: Installation Date Set: {0:yyyy-MM-dd H:mm:ss}", _installationKeyStorage.InstallationDate);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the trial is expired.
    /// </summary>
    public bool IsTrialExpired
    {
      get
      {
        // A disabled storage counts as expired. WasExpired is sticky: once set, later checks
        // return true without testing the dates again.
        if(!IsStorageEnabled || _installationKeyStorage.WasExpired)
          return true;

        // Any one of these latches WasExpired, so putting the clock forward again does not undo
        // expiry.
        if (_installationKeyStorage.IsTampered || TrialPeriodEnded || WasDateMovedBack)
        {
          // This getter writes to storage, so reading IsTrialExpired has a side effect.
          _installationKeyStorage.WasExpired = true;
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the product is licensed.
    /// </summary>
    public bool IsLicensed
    {
      get
      {
        // Licensing needs the storage; without it the product is never licensed.
        if (!IsStorageEnabled)
          return false;

        var productKey = _installationKeyStorage.ProductKey;

        // The stored key is checked as stored, without normalization; RegisterWithKey stores the
        // normalized form.
        return UltraProductInfo.IsIndigoKeyValid(productKey);
      }
    }

    public bool IsStorageEnabled
    {
      get { return _installationKeyStorage.IsStorageEnabled; }
    }

    /// <summary>
    /// True when the start date is later than today, comparing dates only.
    /// </summary>
    private bool WasDateMovedBack
    {
      get
      {
        var result = _installationKeyStorage.InstallationDate != null &&
                      _installationKeyStorage.InstallationDate.Value.Date > _timeService.CurrentTime.Date;

        if(result)
          _log.Info("LicenseManager: Date Moved Back, Started {0:yyyy-MM-dd H:mm:ss} Today {1:yyyy-MM-dd H:mm:ss}",
                    _installationKeyStorage.InstallationDate,
                    _timeService.CurrentTime.Date);

        return result;
      }
    }

    private bool TrialPeriodEnded
    {
      get
      {
        // Ends on the start date plus 30 days. For example, a trial started 1 May expires on 31
        // May.
        var result = _installationKeyStorage.InstallationDate != null &&
                      _installationKeyStorage.InstallationDate.Value.Date.AddDays(TrialDays) <= _timeService.CurrentTime.Date;

        if (result)
          _log.Info("LicenseManager: Trial Ended, Started {0:yyyy-MM-dd H:mm:ss}", _installationKeyStorage.InstallationDate);

        return result;
      }
    }

    /// <summary>
    /// Resets this instance of <see cref="ILicenseManager"/>.
    /// </summary>
    public void Reset()
    {
      // Cleared explicitly before Reset, which on a mirrored storage sets both stores.
      _installationKeyStorage.WasExpired = false;
      _installationKeyStorage.Reset();
      _log.Info("LicenseManager: Reset Called");
    }

    public void ClearContent()
    {
      _installationKeyStorage.ClearContent();
      _log.Info("LicenseManager: Clear Content Called");
    }

    public void TamperContent()
    {
      _installationKeyStorage.TamperContent();
      _log.Info("LicenseManager: Tamper Content Called");
    }

    public void StartTrial()
    {
      _log.Info("LicenseManager: Trial Started {0:yyyy-MM-dd H:mm:ss}", _timeService.CurrentTime);
      // Stores the full time, while RegisterWithKey stores only the date; PassedTrialDays reads
      // only the date part.
      _installationKeyStorage.InstallationDate = _timeService.CurrentTime;
    }

    /// <summary>
    /// Determines whether [is indigo key valid] [the specified key].
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>
    /// 	<c>true</c> if [is indigo key valid] [the specified key]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsIndigoKeyValid(string key)
    {
      if (string.IsNullOrEmpty(key))
        return false;
      // Normalized first, so spaces at the ends and dashes are accepted.
      return UltraProductInfo.IsIndigoKeyValid(NormalizeKey(key));
    }

    public void RegisterWithKey(string key)
    {
      if (IsIndigoKeyValid(key))
      {
        // Registering before any trial records today's date, so InstallationDate is never null for
        // a licensed install.
        if (!_installationKeyStorage.IsTrialStarted)
        {
          _installationKeyStorage.InstallationDate = _timeService.CurrentTime.Date;
        }
        _installationKeyStorage.ProductKey = NormalizeKey(key);
        _log.Info("LicenseManager: Valid Key");
      }
      else 
        _log.Info("LicenseManager: Registered Invalid Key");
    }

    /// <summary>
    /// Trims the ends and removes every dash. Spaces inside the key are kept. For example, " AB-CD
    /// " becomes "ABCD".
    /// </summary>
    private string NormalizeKey(string key)
    {
      // remove all empty spaces
      // remove dashes
      return key.Trim().Replace("-", string.Empty).Trim();
    }
  }
}
