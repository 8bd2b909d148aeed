/*
 * Keeps one FileSystemWatcher per folder path and turns its create, delete and rename events into
 * ChangeFile values. These go through the private FileChanged event, which
 * GetChangedFilesObservable wraps. Changes arrive only while some observer is subscribed. Content
 * edits are not forwarded, because no Changed handler is attached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;

namespace Infragistics.Prototypes.Services.FileSystem
{
    /// <summary>
    /// Watches folders (and their subfolders) with FileSystemWatcher and hands the changes on as an
    /// observable. Folders that do not exist are ignored; a watcher error raises ErrorWhileMonitoring.
    /// </summary>
    public class RxFileSystemMonitor : IFileSystemMonitor
    {
        private readonly Dictionary<string, FileSystemWatcher> _watchers = new Dictionary<string, FileSystemWatcher>();

        public int MonitorEveryMilliseconds { get; set; }

        public event EventHandler ErrorWhileMonitoring;

        private event EventHandler<ChangeFileEventArgs> FileChanged;

        public IObservable<ChangeFile> GetChangedFilesObservable()
        {
            // Each subscription adds its own handler to FileChanged and removes it when disposed,
            // so every observer receives every change.
            return Observable
                .FromEventPattern<EventHandler<ChangeFileEventArgs>, ChangeFileEventArgs>(
                    h => FileChanged += h,
                    h => FileChanged -= h)
                .Select(ep => ep.EventArgs.ChangeFile);
        }

        public void AddFolderToMonitor(string folder)
        {
            // The dictionary uses the default ordinal comparer, so paths that differ in spelling
            // or case count as different folders. An exact duplicate, or a path that does not
            // exist, returns without doing anything.
            if (!Directory.Exists(folder) || _watchers.ContainsKey(folder))
                return;

            var watcher = new FileSystemWatcher(folder) { IncludeSubdirectories = true };
            watcher.Created += (s, e) => Raise(ChangeType.Add, e.FullPath, null);
            watcher.Deleted += (s, e) => Raise(ChangeType.Delete, e.FullPath, null);
            // OldName comes from the watcher and is relative to the watched folder, while FullPath
            // is the new full path.
            watcher.Renamed += (s, e) => Raise(ChangeType.Rename, e.FullPath, e.OldName);
            watcher.Error += (s, e) =>
            {
                var handler = ErrorWhileMonitoring;
                if (handler != null) handler(this, EventArgs.Empty);
            };
            // Events are enabled only after all handlers are attached, so no change can arrive
            // before they are in place.
            watcher.EnableRaisingEvents = true;
            _watchers.Add(folder, watcher);
        }

        public void RemoveFolderToMonitor(string folder)
        {
            FileSystemWatcher watcher;
            if (!_watchers.TryGetValue(folder, out watcher))
                return;

            _watchers.Remove(folder);
            // Disposing the watcher stops its events. The entry is removed first, so the same
            // folder can be added again.
            watcher.Dispose();
        }

        private void Raise(ChangeType changeType, string path, string oldName)
        {
            // Reading the event into a local first keeps the null check and the call on the same
            // handler, even if an observer unsubscribes in between.
            var handler = FileChanged;
            if (handler != null)
            {
                handler(this, new ChangeFileEventArgs
                {
                    ChangeFile = new ChangeFile { ChangeType = changeType, FileInfo = new FileInfo(path), OldName = oldName }
                });
            }
        }
    }
}
