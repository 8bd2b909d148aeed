using System;

namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Encapsulates types that write user specify values into a storage (registry key, file, etc.)
    /// </summary>
    /// <remarks>
    /// Designed to represent an operation target installation (installer, setup, deployment, etc.)
    /// </remarks>
    public interface IInstallationKeyWriter
    {
        /// <summary>
        /// Sets the product key.
        /// </summary>
        /// <value>
        /// A string that specifies product key value.
        /// </value>
        string ProductKey { set; }

        /// <summary>
        /// Sets a boolean that indicates if the license expired.
        /// </summary>
        /// <value>
        /// A boolean that indicates if the license expired.
        /// </value>
        bool WasExpired { set; }

        /// <summary>
        /// Sets the value representing the first date this product was used.
        /// </summary>
        /// <value>
        /// A <see cref="DateTime" /> value representing the first date this product was used.
        /// </value>
        DateTime? InstallationDate { set; }

        /// <summary>
        /// Sets the number of trial days
        /// </summary>
        /// <value>
        /// An integer representing the number of trial days for which this product will work
        /// </value>
        short TrialDays { set; }

        /// <summary>
        /// Initializes the writer on the specific installation.
        /// </summary>
        /// <param name="currentVersionReader">An instance of <see cref="IInstallationKeyReaderResolver"/> that resolves 
        /// the readers of the storage location pointing to the current version/operation.</param>
        void InitializeWriter(IInstallationKeyReaderResolver currentVersionReader);

        /// <summary>
        /// Sets multiple values into the storage (registry key, file, etc.)
        /// </summary>
        /// <param name="wasExpired">A boolean indicating if the license expired</param>
        /// <param name="installationDate">A <see cref="DateTime"/> representing the first date this product was used</param>
        /// <param name="productKey">A string representing the product key</param>
        /// <param name="trialDays">The number of trial days for which this product will work</param>
        void SetValues(bool wasExpired, DateTime? installationDate, string productKey, short trialDays);

        /// <summary>
        /// Resets the installation key (datafile or registry).
        /// </summary>
        void Reset();

        /// <summary>
        /// Deletes the installation key (datafile or registry).
        /// </summary>
        void ClearContent();

        /// <summary>
        /// Simulates that the installation key (datafile or registry) is corrupt.
        /// </summary>
        void TamperContent();
    }
}
