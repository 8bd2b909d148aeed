/*
 * Implements IFileSystemMonitor without watching anything: adding and removing folders does
 * nothing, and the error event keeps no subscribers. ChangeFileEventArgs wraps a single ChangeFile
 * for event handlers.
 */
using System;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.FileSystem
{
    public class ChangeFileEventArgs : EventArgs
    {
        public ChangeFile ChangeFile { get; set; }
    }

    public class MemorySystemMonitor : IFileSystemMonitor
    {
        public int MonitorEveryMilliseconds { get; set; }

        public IObservable<ChangeFile> GetChangedFilesObservable()
        {
            return null;
        }

        public void AddFolderToMonitor(string folder)
        {

        }

        public void RemoveFolderToMonitor(string folder)
        {

        }

        public event EventHandler ErrorWhileMonitoring
        {
            add { }
            remove { }
        }
    }
}
