/*
 * Keeps the project tree view model in step with the project's folder model. Handlers on every
 * folder's Files collection record added and removed non-image files in two pending sets under a
 * lock. An add cancels a pending remove of the same file and a remove cancels a pending add. One
 * flush is then queued on the UI thread. The flush takes the top-level entries of each set,
 * inserts the added ones under their parent's tree item, removes the tree items of the removed
 * ones and raises a single change. Project events for the tracked project rename the root or, on
 * close, unbind everything.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ProjectTreeSynchronizer
    {
        private ProjectTreeViewModel _projectTreeViewModel;
        /// <summary>
        /// These pending sets are guarded by _syncRoot and drained by FlushAddedRemoved.
        /// </summary>
        private readonly HashSet<File> _added;
        private readonly HashSet<File> _removed;
        private readonly object _syncRoot = new object();
        private Project _project;
        private IShellServices _shellServices;
        /// <summary>
        /// This is true from the moment a flush is queued until that flush starts, so a burst of
        /// changes produces only one queued UI callback.
        /// </summary>
        private bool _queuedFlushAddedRemoved;

        public ProjectTreeSynchronizer(IShellServices shellServices, ProjectTreeViewModel projectTreeViewModel, Project project)
        {
            this._project = project;
            this._shellServices = shellServices;

            this._projectTreeViewModel = projectTreeViewModel;
            this._added = new HashSet<File>();
            this._removed = new HashSet<File>();

            // Attaches handlers recursively across the whole existing folder tree, so changes at
            // any depth are seen.
            if (this._project != null)
            {
                this.AddFolderHandlers(this._project);
            }

            if (this._shellServices != null)
            {
                this._shellServices.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(this.OnProjectClosed);
                this._shellServices.EventAggregator.GetEvent<ProjectRenamedEvent>().Subscribe(this.OnProjectRenamed);
                this._shellServices.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(this.OnProjectSaved);
            }
        }

        public void OnProjectSaved(ProjectActionEventArgs projectActionEventArgs)
        {
            // The aggregator delivers events for every project, so only events whose project is
            // this exact instance (reference equality) are handled. Save and rename both refresh
            // the root caption.
            if (projectActionEventArgs.Project != this._project)
            {
                return;
            }

            this._projectTreeViewModel.RenameRoot(projectActionEventArgs.Project.Name);
        }

        public void OnProjectRenamed(ProjectActionEventArgs projectActionEventArgs)
        {
            if (projectActionEventArgs.Project != this._project)
            {
                return;
            }

            this._projectTreeViewModel.RenameRoot(projectActionEventArgs.Project.Name);
        }

        public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
        {
            if (projectActionEventArgs.Project != this._project)
            {
                return;
            }

            this.Unbind();
        }

        /// <summary>
        /// The tree view model is unbound and dropped only if it is still bound; otherwise the
        /// reference is kept. Services and project are set to null after release, so a second call
        /// skips their cleanup.
        /// </summary>
        public void Unbind()
        {
            if (this._projectTreeViewModel != null)
            {
                if (this._projectTreeViewModel.IsBound)
                {
                    this._projectTreeViewModel.Unbind();
                    this._projectTreeViewModel = null;
                }
            }

            if (this._shellServices != null)
            {
                this._shellServices.EventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(this.OnProjectClosed);
                this._shellServices.EventAggregator.GetEvent<ProjectRenamedEvent>().Unsubscribe(this.OnProjectRenamed);
                this._shellServices.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(this.OnProjectSaved);

                this._shellServices = null;
            }

            if (this._project != null)
            {
                RemoveFolderHandlers(this._project);
                this._project = null;
            }
        }

        void AddFolderHandlers(IFolder folder)
        {
            folder.Files.CollectionChanged += this.OnFilesCollectionChanged;

            foreach (var child in folder.Files)
            {
                var childAsFolder = child as Folder;
                if (childAsFolder != null)
                {
                    AddFolderHandlers(childAsFolder);
                }
            }
        }

        void RemoveFolderHandlers(IFolder folder)
        {
            folder.Files.CollectionChanged -= this.OnFilesCollectionChanged;

            foreach (var child in folder.Files)
            {
                var childAsFolder = child as Folder;
                if (childAsFolder != null)
                {
                    RemoveFolderHandlers(childAsFolder);
                }
            }
        }

        /// <summary>
        /// This can run on whatever thread raises the change, so all work on the pending sets
        /// happens under the lock. The additions of an event are processed before its removals.
        /// </summary>
        void OnFilesCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            lock (this._syncRoot)
            {
            if (e.NewItems != null && e.NewItems.Length > 0)
            {
                for (int i = 0; i < e.NewItems.Length; i++)
                {
                    File added = e.NewItems[i] as File;

                    if (added != null)
                    {
                        // Exclude images from being added to the project tree.
                        if (File.IsImage(added.Name))
                        {
                            continue;
                        }

                        // An add cancels a pending remove of the same file, so a move within one
                        // batch leaves no net change. Folder handlers are attached when the file is
                        // newly pending, or reattached when its pending remove is cancelled.
                        if (this._removed.Remove(added) || this._added.Add(added))
                        {
                            var folder = added as IFolder;
                            if (folder != null)
                            {
                                this.AddFolderHandlers(folder);
                            }
                        }
                    }
                }
            }

            if (e.OldItems != null && e.OldItems.Length > 0)
            {
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    File removed = e.OldItems[i] as File;

                    if (removed != null)
                    {
                        // Images are not part of the project tree.
                        if (File.IsImage(removed.Name))
                        {
                            continue;
                        }

                        // A remove cancels a pending add of the same file. For example, a file
                        // that is added and then removed before a flush ends up in neither set.
                        // Otherwise the file is recorded, and its folder handlers are detached
                        // only when it is newly pending.
                        if (!this._added.Remove(removed))
                        {
                            if (this._removed.Add(removed))
                            {   
                                var folder = removed as IFolder;
                                if (folder != null)
                                {
                                    this.RemoveFolderHandlers(folder);
                                }
                            }
                        }
                    }
                }
            }

            QueueFlushAddedRemoved();
            }
        }

        /// <summary>
        /// This is called with _syncRoot held. The UI callback clears the flag before flushing, so
        /// changes that arrive during a flush queue another pass instead of being dropped.
        /// </summary>
        void QueueFlushAddedRemoved()
        {
            if (this._queuedFlushAddedRemoved)
            {
                return;
            }

            this._queuedFlushAddedRemoved = true;
            UIElementExtensions.RunOnUi(() =>
                {
                    lock (this._syncRoot)
                    {
                        this._queuedFlushAddedRemoved = false;
                    }
                    this.FlushAddedRemoved();
                }, true);
        }

        /// <summary>
        /// The sets are snapshotted under the lock and the tree is updated outside it, so
        /// collection handlers can keep recording in the meantime. Additions are applied before
        /// removals. Removing an item from its parent's Children also updates the parent's
        /// SubFolders, and Unbind then releases the item's own subtree. RaiseChange fires once per
        /// flush, and only when the flush has something to apply.
        /// </summary>
        void FlushAddedRemoved()
        {
            List<File> addedFiles;
            List<File> removedFiles;
            lock (this._syncRoot)
            {
                addedFiles = GetTopLevelFilesAndClear(this._added);
                removedFiles = GetTopLevelFilesAndClear(this._removed);
            }

            if (this._projectTreeViewModel != null)
            {
                if (removedFiles.Count > 0 || addedFiles.Count > 0)
                {
                    foreach (var file in addedFiles)
                    {
                        this.AddToViewModel(file);
                    }

                    foreach (var file in removedFiles)
                    {
                        var correspondingTreeItem = this._projectTreeViewModel.FindCorrespondingTreeItem(file);
                        if (correspondingTreeItem != null)
                        {
                            correspondingTreeItem.Parent.Children.Remove(correspondingTreeItem);
                            correspondingTreeItem.Unbind();
                        }
                    }

                    this._projectTreeViewModel.RaiseChange();
                }
            }
        }

        /// <summary>
        /// If the item has no tree node and its parent has none either, it is skipped. If it
        /// already has a node and is a folder, the method recurses into its children so that
        /// descendants trimmed from the pending set by GetTopLevelFilesAndClear still get nodes.
        /// </summary>
        void AddToViewModel(File file)
        {
            var fileTreeItem = this._projectTreeViewModel.FindCorrespondingTreeItem(file);

            if (fileTreeItem == null)
            {
                var parentFileTreeItem = this._projectTreeViewModel.FindCorrespondingTreeItem(file.ParentFolder);
                if (parentFileTreeItem != null)
                {
                    var folder = file as Folder;
                    if (folder != null)
                    {
                        parentFileTreeItem.Children.AddFolder(parentFileTreeItem, folder, this._shellServices, this._projectTreeViewModel, true);
                    }
                    else
                    {
                        parentFileTreeItem.Children.AddFile(parentFileTreeItem, file, this._shellServices, this._projectTreeViewModel);
                    }
                }
            }
            else
            {
                var folder = file as Folder;
                if (folder != null)
                {
                    foreach (var child in folder.Files)
                    {
                        this.AddToViewModel(child);
                    }
                }
            }
        }

        /// <summary>
        /// Drops any entry whose chain of File ancestors contains another entry, because handling
        /// the ancestor covers it. For example, {A, A/B, A/B/c, D} yields {A, D}, and A/B/c is
        /// caught through A even after A/B has been dropped. The loop iterates a copy because it
        /// removes from the set, and the set is cleared before returning.
        /// </summary>
        List<File> GetTopLevelFilesAndClear(HashSet<File> files)
        {
            foreach (var file in files.ToList())
            {
                File parent = file.Parent as File;
                while (parent != null)
                {
                    if (files.Contains(parent))
                    {
                        files.Remove(file);
                        break;
                    }
                    parent = parent.Parent as File;
                }
            }
            var result = files.ToList();
            files.Clear();
            return result;
        }
    }
}
