using System;
using Infragistics.Prototypes.Services.Update;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Checks for and applies updates; the callbacks receive the integer status of the update check service.
    /// </summary>
    public interface IUpdateServices
    {
        string CurrentVersion { get; }

        IUpdateCheckServices UpdateCheckServices { get; }

        bool HasMaintenanceUpdate { get; }

        void CheckForUpdates(Action<int> callback, bool invokedFromStartup);

        void ApplyUpdate();

        void ApplyUpdateAndRelaunch();

        void ShellClosing();
    }
}
