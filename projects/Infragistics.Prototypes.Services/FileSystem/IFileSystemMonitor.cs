/*
 * Declares a folder watcher with a millisecond check interval that publishes changed files as an
 * observable stream and raises an event when monitoring fails; ChangeType lists add, delete and
 * rename.
 */
namespace Infragistics.Prototypes.Services.FileSystem
{
    using System;

    public interface IFileSystemMonitor
    {
        int MonitorEveryMilliseconds { get; set; }

        IObservable<ChangeFile> GetChangedFilesObservable();
        void AddFolderToMonitor(string folder);
        void RemoveFolderToMonitor(string folder);

        event EventHandler ErrorWhileMonitoring;
    }

    public enum ChangeType
    {
        Add,
        Delete,
        Rename
    }
}
