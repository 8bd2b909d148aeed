using System;

namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Defines a Contract for all licensing management of windows Forms components. 
    /// </summary>
    /// <remarks>
    /// Designed to be replaceable with mocks during testing.
    /// </remarks>
    public interface ILicenseManager
    {
        /// <summary>
        /// Gets a value indicating if the version already got beyond trial period and it is not licensed with a key.
        /// </summary>
        /// <value>
        /// A value indicating if the version already got beyond trial period and it is not licensed with a key.
        /// </value>
        bool IsFree { get; }

        /// <summary>
        /// Gets a value indicating whether we are in the Development Version of Infragistics.
        /// </summary>
        /// <value>
        /// A boolean value representing if we are in the Development Version of Infragistics.
        /// </value>
        bool IsDevelopmentVersion { get; }

        /// <summary>
        /// Gets a boolean value indicating if the product is trial and if trial is started or the product
        /// is registered.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the trial has been started or not.
        /// </value>
        bool IsTrialStartedOrLicensed { get; }

        /// <summary>
        /// Gets a value indicating whether this product version is a time bomb.
        /// </summary>
        /// <value>
        /// A boolean value representing whether this product version is a time bomb.
        /// </value>
        bool IsTimeBombVersion { get; }

        /// <summary>
        /// Gets a boolean value indicating if the trial has been started.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the trial has been started or not.
        /// </value>
        bool IsTrialStarted { get; }

        /// <summary>
        /// Gets a boolean value indicating if the product is trial and if the trial expired
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the trial has expired or not.
        /// </value>
        bool IsTrialAndIsExpired { get; }

        /// <summary>
        /// Gets a boolean value indicating if the product is licensed
        /// </summary>
        bool IsLicensed { get; }

        /// <summary>
        /// Gets a boolean value indicating if the current product key is a trial key and a trial period was already started.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the current product key is a trial key and a trial period was already started.
        /// </value>
        bool IsTrialStartedWithTrialKey { get; }

        /// <summary>
        /// Gets an integer indicating the number of days that the trial. days have already been consumed.
        /// </summary>
        int PassedTrialDays { get; }

        /// <summary>
        /// Gets an integer indicating the number of pending trial days.
        /// </summary>
        /// <value>
        /// A int value indicating the number of pending trial days.
        /// </value>
        int PendingTrialDays { get; }

        /// <summary>
        /// Gets an integer indicating the number of total trial days.
        /// </summary>
        int TotalTrialDays { get; }

        /// <summary>
        /// Gets a boolean value indicating if the product is in trial or licensed, and hasn't reached the end of the trial yet.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the product is in trial or licensed, and hasn't reached the end of the trial yet.
        /// </value>
        bool InTrialPeriod { get; }

        /// <summary>
        /// Gets or sets the installation date.
        /// </summary>
        /// <value>
        /// A value indicating the installation date, if provided; otherwise, a null value.
        /// </value>
        DateTime? InstallationDate { get; set; }

        /// <summary>
        /// Gets a boolean indicating if storage is enabled.
        /// </summary>
        /// <value>
        /// A boolean indicating if storage is enabled.
        /// </value>
        bool IsStorageEnabled { get; }

        /// <summary>
        /// Gets a string representing the product name associated with the key of the current version
        /// </summary>
        /// <value>
        /// A string representing the product name associated with the key of the current version
        /// </value>
        string FriendlyProductNameOnCurrentKey { get; }

        /// <summary>
        /// Gets an enum value indicating the language for the product used for this version.
        /// </summary>
        /// <value>
        /// An enum value indicating the language for the product used for this version.
        /// </value>
        ProductLanguage ProductLanguajeOnCurrentKey { get; }

        /// <summary>
        /// Gets the current Version that the key belongs to.
        /// </summary>
        /// <value>
        /// A <see cref="Version"/> representing the product version that the key is licensed for.
        /// </value>
        Version CurrentIndigoVersion { get; }

        /// <summary>
        /// Starts a trial on the storage.
        /// </summary>
        void StartTrial();

        /// <summary>
        /// Tests if a key is valid for this current version and if it valid writes this to the storage space (registry or license file)
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="registerWithKey">The register with key.</param>
        /// <remarks>If the key is not a key valid for this version it will throw an exception.</remarks>
        void RegisterWithKey(string key, Action<string> registerWithKey);

        /// <summary>
        /// Tests if the trial period expired and resets it
        /// </summary>
        void Reset();

        /// <summary>
        /// Simulates that the content of the storage is corrupted.
        /// </summary>
        void TamperContent();

        /// <summary>
        /// Clear all the storage.
        /// </summary>
        void ClearContent();

        /// <summary>
        /// Tests if a key is a valid trial key for this version.
        /// </summary>
        /// <param name="key">The key to be tested.</param>
        /// <returns>A boolean indicating if the key is a valid trial key for this version.</returns>
        bool IsIndigoTrialKeyValid(string key);

        /// <summary>
        /// Tests if a key is a valid registration key for this version.
        /// </summary>
        /// <param name="key">The key to be tested.</param>
        /// <returns>A boolean indicating if the key is a valid registration key for this version.</returns>
        bool IsIndigoKeyValid(string key);

        /// <summary>
        /// Tests if the given key is valid, and upgrades it, if is out of date but is still valid to create
        /// successfully designers for <paramref name="indigoMajorVersion"/>.
        /// </summary>
        /// <param name="key">The key to test for validity.</param>
        /// <param name="indigoMajorVersion">The target Indigo version that this key would be used in, e.g. V13.2</param>
        /// <returns>An indication whether the key is valid, and upgradable to a current licensed key.</returns>
        bool TryUpgradeKeyForTargetVersion(string key, int indigoMajorVersion);

        /// <summary>
        /// Determine whether the key files this instance represents can activate designers for a given version
        /// </summary>
        /// <param name="indigoMajorVersion">The target Indigo version that this key would be used in, e.g. V13.2</param>
        /// <returns>A boolean indicating whether this instance's files can activate a given version.</returns>
        bool CanCurrentKeyActivateTargetVersion(int indigoMajorVersion);
    }
}
