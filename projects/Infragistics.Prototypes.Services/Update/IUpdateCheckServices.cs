using System;
using Infragistics.Prototypes.Updater;

namespace Infragistics.Prototypes.Services.Update
{
    /// <summary>
    /// Runs the chain of update checks, each through the updater assembly it downloads.
    /// </summary>
    public interface IUpdateCheckServices
    {
        event EventHandler UpdateDownloadStarted;

        event EventHandler UpdateDownloadEnded;

        IApplicationUpdater ApplicationUpdater { get; }

        UpdateDownloadStatus LatestUpdateStatus { get; }

        void Initialize(UpdateCheckConfig config, params UpdateCheckInfo[] updateInfo);

        void CheckForUpdates(Action<int> statusChangeCallback, bool invokedFromStartup);
    }
}
