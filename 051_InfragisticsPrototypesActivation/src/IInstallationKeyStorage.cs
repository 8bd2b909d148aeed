using System;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// One persisted record of trial and license state: product key, expiry flag and installation
  /// date.
  /// </summary>
  public interface IInstallationKeyStorage
  {    
    /// <summary>
    /// Gets the product license key.
    /// </summary>
    string ProductKey { get; set; }

    /// <summary>
    /// Gets a value indicating whether [trial expired].
    /// </summary>
    bool WasExpired { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance is tampered.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is tampered; otherwise, <c>false</c>.
    /// </value>
    bool IsTampered { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is trial started.
    /// </summary>
    bool IsTrialStarted { get; }

    /// <summary>
    /// Gets a bool value indicationg whether a storage is enabled.
    /// </summary>
    bool IsStorageEnabled { get; }

    /// <summary>
    /// Null means no trial has been recorded; LicenseManager treats a set value as the trial start.
    /// </summary>
    DateTime? InstallationDate { get; set; }

    /// <summary>
    /// Only the key survives a LicenseManager.InstallationDate change, which re-sets the key after
    /// calling this.
    /// </summary>
    void Reset();

    void ClearContent();

    void TamperContent();

    /// <summary>
    /// Writes all three values together, which MirroredKeyStorage uses to copy one store into the
    /// other.
    /// </summary>
    void SetValues(bool wasExpired, DateTime? installationDate, string productKey);
  }

  /// <summary>
  /// Defines a license manager.
  /// </summary>
  public interface ILicenseManager
  {
    /// <summary>
    /// Gets value indicating whether the component library is free.
    /// </summary>
    bool IsFree { get; }

    /// <summary>
    /// Gets value indicating whether the current version is development version
    /// </summary>
    bool IsDevelopmentVersion { get; }

    /// <summary>
    /// Gets a value indicating whether trial has been started or the product is licensed.
    /// </summary>
    bool IsTrialStartedOrLicensed { get; }

    /// <summary>
    /// Gets a value indicating whether the trial is started.
    /// </summary>
    bool IsTrialStarted { get; }

    /// <summary>
    /// Gets a value indicating whether the trial is expired.
    /// </summary>
    bool IsTrialExpired { get; }

    /// <summary>
    /// Gets a value indicating whether the product is licensed.
    /// </summary>
    bool IsLicensed { get; }

    /// <summary>
    /// Gets the number of days passed since the trial started.
    /// </summary>
    int PassedTrialDays { get; }

    /// <summary>
    /// Days left in the trial, floored at zero.
    /// </summary>
    int PendingTrialDays { get; }

    /// <summary>
    /// Gets a value indicating whether trial was started and is not expired.
    /// </summary>
    bool InTrialPeriod { get; }

    /// <summary>
    /// Setting this through LicenseManager resets the storage but keeps the product key.
    /// </summary>
    DateTime? InstallationDate { get; set; }

    /// <summary>
    /// False means IsTrialExpired is true and IsLicensed and IsTrialStarted are false.
    /// </summary>
    bool IsStorageEnabled { get; }

    /// <summary>
    /// Starts the trial.
    /// </summary>
    void StartTrial();

    /// <summary>
    /// Invalid keys are only logged; nothing is stored.
    /// </summary>
    void RegisterWithKey(string key);

    void Reset();

    void TamperContent();

    void ClearContent();

    /// <summary>
    /// Determines whether [is indigo key valid] [the specified key].
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>
    /// 	<c>true</c> if [is indigo key valid] [the specified key]; otherwise, <c>false</c>.
    /// </returns>
    bool IsIndigoKeyValid(string key);
  }
  
  /// <summary>
  /// A store of license content.
  /// </summary>
  public interface ILicenseStore
  {
    /// <summary>
    /// Gets a value indicating whether the license exists.
    /// </summary>
    bool Exists { get; }

    /// <summary>
    /// Gets the value indicating whether this store storage is enabled.
    /// (Some licensing scenarios deal with isolated storage that can be disabled in the current security context).
    /// </summary>
    bool IsEnabled { get; }

    /// <summary>
    /// Overwrites the underlying file if exists with the specified content.
    /// </summary>
    /// <param name="bytes">The bytes.</param>
    void WriteAllBytes(byte[] bytes);

    /// <summary>
    /// Reads all bytes of the underlying file if exists.
    /// </summary>
    byte[] ReadAllBytes();

    /// <summary>
    /// Deletes the underlying files if exists.
    /// </summary>
    void Delete();
  }
}
