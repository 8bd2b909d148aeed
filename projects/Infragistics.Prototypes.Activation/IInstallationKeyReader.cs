using System;

namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Defines the methods needed to read user specify values from a storage space (registry key, file, etc.)
    /// </summary>
    /// <remarks>
    /// Designed to represent an operation target installation (installer, setup, deployment, etc.)
    /// </remarks>
    public interface IInstallationKeyReader
    {
        /// <summary>
        /// Gets the plain text representation of the trial or registration key existing in the storage.
        /// </summary>
        /// <value>
        /// A string containing the plain text representation of 
        /// trial or registration key existing in the storage
        /// </value>
        string ProductKey { get; }

        /// <summary>
        /// Gets a boolean that indicates if a valid license previously existed.
        /// </summary>
        /// <value>
        /// Specifies whether a valid license existed in the storage
        /// </value>
        /// <remarks>
        /// It helps to nail down the expired trial activation path instead of falling to time 
        /// bombed or evaluation path.
        /// </remarks>
        bool WasExpired { get; }

        /// <summary>
        /// Gets a boolean that indicates if tampering was detected.
        /// </summary>
        /// <value>
        /// Specifies whether tampering was detected.
        /// </value>
        /// <remarks>
        /// It helps to nail down the desired trial activation path.
        /// </remarks>
        bool IsTampered { get; }

        /// <summary>
        /// Gets a value indicating if the key is a regular trial key.
        /// </summary>
        /// <value>
        /// A value indicating if the key is a regular trial key.
        /// </value>
        bool IsRegularTrialKey { get; }

        /// <summary>
        /// Gets a boolean indicating if storage is enabled.
        /// </summary>
        /// <value>
        /// A boolean that indicates if storage is enabled.
        /// </value>
        bool IsStorageEnabled { get; }

        /// <summary>
        /// Gets the installation date value stored in the storage.
        /// </summary>
        /// <value>
        /// Installation date value stored the storage.
        /// </value>
        /// <remarks>
        /// Remember installation date is only written into the storage by the user installer.
        /// It is the baseline from which the trial days are determined.
        /// </remarks>
        DateTime? InstallationDate { get; }

        /// <summary>
        /// Gets the number of trial days.
        /// </summary>
        /// <value>
        /// The number of trial days.
        /// </value>
        /// <remarks>
        /// Remember the number of trial days is only written into the storage by the user installer.
        /// This value is used to determine if a trial has passed or not since we know installation date 
        /// from the storage.
        /// </remarks>
        short TrialDays { get; }

        /// <summary>
        /// Determines if the reader can operate with a version.
        /// </summary>
        /// <param name="indigoMajorVersion">The Indigo version to match to.</param>
        /// <returns>A boolean indicating whether the reader can operate with the specified version</returns>
        bool MatchesVersion(int indigoMajorVersion);
    }
}
