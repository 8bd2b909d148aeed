using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Controls
{
	/// <summary>
	/// <see cref="ProjectTreeSynchronizer"/> is used to synchronize between a <see cref="Project"/> and it's <see cref="ProjectTreeViewModel"/>.
	/// </summary>
	/// <remarks>
	/// Because we don't want to deal with synchronizing the entire tree model with the viewmodel, we instead adjust changes in the files collection. In the parent file's files collection, changes
	/// are adjusted. We then notify the viewmodel accordingly so it can adjust as well.
	/// 
	///  However this only works if the file/folder was added/removed from the folder.files collection. For instance when deleting a file, we should remove it from the folder.files collection,
	///  because if we remove from the parent folder, the project is no longer in sync since the file is still in the tree.
	/// 
	/// Additions and Removals are queued up since we don't want to slow the core thread so we instead marshal the information over to the ui thread.
	/// </remarks>
	public class ProjectTreeSynchronizer
	{
		#region Members

		/// <summary>
		/// Changes are collected in these two sets and pushed to the tree view model in a batch. A
		/// file is never in both sets: adding a file cancels its pending removal, and removing it
		/// cancels its pending add.
		/// </summary>
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectTreeSynchronizer));
		private readonly HashSet<File> _added;
		private readonly HashSet<File> _removed;
		private readonly object _syncRoot = new object();

		private ProjectTreeViewModel _projectTreeViewModel;
		private IShellServices _shellServices;
		private Project _project;
        private bool _queuedFlushAddedRemoved;
        private bool _homeOperationInProgress;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Hooks CollectionChanged on the project and, recursively, on every folder under it. It
		/// also subscribes to project and home-operation events. A null project or null shell
		/// services skips that part.
		/// </summary>
		public ProjectTreeSynchronizer(IShellServices shellServices, ProjectTreeViewModel projectTreeViewModel, Project project)
		{
			_project = project;
			_shellServices = shellServices;
			_projectTreeViewModel = projectTreeViewModel;
			_added = new HashSet<File>();
			_removed = new HashSet<File>();

			if (_project != null)
			{
				AddFolderHandlers(_project);
			}

			if (_shellServices != null)
			{
				_shellServices.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(OnProjectClosed);
				_shellServices.EventAggregator.GetEvent<ProjectRenamedEvent>().Subscribe(OnProjectRenamed);
				_shellServices.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
                _shellServices.EventAggregator.GetEvent<HomeOperationStartedEvent>().Subscribe(OnHomeOperationStarted);
                _shellServices.EventAggregator.GetEvent<HomeOperationEndedEvent>().Subscribe(OnHomeOperationEnded);
			}
		}

        /// <summary>
        /// While a home operation runs, changes still accumulate in the sets but no flush is queued
        /// (see QueueFlushAddedRemoved).
        /// </summary>
        public void OnHomeOperationStarted(EventArgs obj)
        {
            _homeOperationInProgress = true;
        }

        public void OnHomeOperationEnded(EventArgs obj)
        {
            _homeOperationInProgress = false;
            // Everything collected during the home operation is flushed in one pass here.
            UIElementExtensions.RunOnUi(this.FlushAddedRemoved, false);
        }

        public void OnProjectSaved(ProjectActionEventArgs projectActionEventArgs)
		{
			// These events are raised for any project, so events for other projects are ignored.
			if (projectActionEventArgs.Project != _project)
				return;

			_projectTreeViewModel.UpdateRootFolder(projectActionEventArgs.Project);
		}

		public void OnProjectRenamed(ProjectActionEventArgs projectActionEventArgs)
		{
			if (projectActionEventArgs.Project != _project)
				return;

			_projectTreeViewModel.UpdateRootFolder(projectActionEventArgs.Project);
		}

		public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
		{
			if (projectActionEventArgs.Project != _project)
				return;

			this.Unbind();
		}

		#endregion //Constructor

		#region Public Methods

		/// <summary>
		/// Unbinds from project and project tree viewmodel.
		/// </summary>
		public void Unbind()
		{
			// The view model reference is dropped only when it was still bound.
			if (_projectTreeViewModel != null && _projectTreeViewModel.IsBound)
			{
				_projectTreeViewModel.Unbind();
				_projectTreeViewModel = null;
			}

			if (_shellServices != null)
			{
				_shellServices.EventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(OnProjectClosed);
				_shellServices.EventAggregator.GetEvent<ProjectRenamedEvent>().Unsubscribe(OnProjectRenamed);
				_shellServices.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(OnProjectSaved);

				_shellServices = null;
			}

			if (_project != null)
			{
				RemoveFolderHandlers(_project);
				_project = null;
			}
		}

		#endregion //Public Methods

		#region Private Methods

		#region Events

		/// <summary>
		/// Recursively adds a tree handlers. Used to hook up all the files in a particular folder.
		/// </summary>
		/// <param name="folder">The folder to hook.</param>
		private void AddFolderHandlers(IFolder folder)
		{
			// Each folder's own Files collection is hooked, so changes at any depth reach
			// OnFilesCollectionChanged.
			folder.Files.CollectionChanged += OnFilesCollectionChanged;

			foreach (File file in folder.Files)
			{
				Folder childFolder = file as Folder;
				if (childFolder != null)
				{
					AddFolderHandlers(childFolder);
				}
			}
		}

		/// <summary>
		/// Recursively removes all tree handlers. Used to unhook all files in a particular folder.
		/// </summary>
		/// <param name="folder">The folder to unhook.</param>
		private void RemoveFolderHandlers(IFolder folder)
		{
			folder.Files.CollectionChanged -= OnFilesCollectionChanged;

			foreach (File file in folder.Files)
			{
				Folder childFolder = file as Folder;
				if (childFolder != null)
				{
					RemoveFolderHandlers(childFolder);
				}
			}
		}

		/// <summary>
		/// Only folders and document files are tracked. Removing and then re-adding the same file
		/// before a flush leaves both sets without it, so the tree is not touched for that file. A
		/// file already pending in the same direction is a duplicate and does nothing. Folder
		/// handlers are attached or detached only when an entry actually changed.
		/// </summary>
		private void OnFilesCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			lock (_syncRoot)
			{
			if(e.NewItems != null && e.NewItems.Length > 0)
			{
				for(int i = 0; i < e.NewItems.Length; i++)
				{
					File file = e.NewItems[i] as File;
					IFolder folder = file as IFolder;
					if(file != null)
					{
						if(folder != null || _shellServices.IsDocumentFile(file.Name))
						{
							if (_removed.Remove(file) || _added.Add(file))
							{
								if (folder != null)
								{
									AddFolderHandlers(folder);
								}
							}
						}
					}
				}
			}

			if(e.OldItems != null && e.OldItems.Length > 0)
			{
				for (int i = 0; i < e.OldItems.Length; i++)
				{
					File file = e.OldItems[i] as File;
					IFolder folder = file as IFolder;
					if(file != null)
					{
						if(folder != null || _shellServices.IsDocumentFile(file.Name))
						{
							if (_added.Remove(file) || _removed.Add(file))
							{
								if (folder != null)
								{
									RemoveFolderHandlers(folder);
								}
							}
						}
					}
				}
			}

			// Queued even when no item was tracked. Repeated calls collapse into one pending
			// flush.
			QueueFlushAddedRemoved();
			}
		}

		#endregion //Events

		#region Synchronization Information

		/// <summary>
		/// Queues Flushing the added/removed collections. Multiple calls to this will result in one queued operation.
		/// </summary>
		private void QueueFlushAddedRemoved()
		{
            if (this._homeOperationInProgress)
            {
                return;
            }

			// Only one flush is pending at a time.
			if (_queuedFlushAddedRemoved)
				return;

			_queuedFlushAddedRemoved = true;
			UIElementExtensions.RunOnUi(() =>
			{
				// The flag is cleared before flushing, so changes raised during the flush queue a
				// new one instead of being lost.
				lock (_syncRoot)
				{
					_queuedFlushAddedRemoved = false;
				}
				FlushAddedRemoved();
			}, true);
		}

		/// <summary>
		/// Synchronizes the two collections.
		/// </summary>
		/// <remarks>
		/// The filtering of the files/folders isn't enough because even if we are getting the topmost failed (so we don't need to add the same information twice to the viewmodel) when files/folders are removed,
		/// the order of the file could cause files to be hit more than once.
		/// </remarks>
		private void FlushAddedRemoved()
		{
			// Both sets are reduced to their topmost entries and emptied before the view model is
			// touched.
			List<File> projectTreeAdded;
			List<File> projectTreeRemoved;
			lock (_syncRoot)
			{
				projectTreeAdded = GetTopLevelFilesAndClear(_added);
				projectTreeRemoved = GetTopLevelFilesAndClear(_removed);
			}

			if (_projectTreeViewModel != null)
			{
				if (projectTreeRemoved.Count > 0 || projectTreeAdded.Count > 0)
				{
					// Removals are applied before additions. Files with no matching tree item are
					// skipped.
					foreach (File file in projectTreeRemoved)
					{
						ProjectTreeItemViewModel folderTreeItem = _projectTreeViewModel.FindCorrespondingTreeItem(file);
						if (folderTreeItem != null)
						{
							_projectTreeViewModel.RemoveChild(folderTreeItem.Parent, folderTreeItem);
							// The item is detached from its parent first, then unbound.
							folderTreeItem.Unbind();
						}
					}

					foreach (File file in projectTreeAdded)
					{
						AddToViewModel(file);
					}

					// Need to make sure that the SortCollection are correct, so just manually raises a change here.
					_projectTreeViewModel.RaiseChange();
					_projectTreeViewModel.UpdateFlatCollection(projectTreeRemoved, projectTreeAdded);
				}
			}

			// RefreshEndedEvent is published after every flush, even when nothing changed or the
			// view model is gone.
			UIElementExtensions.RunOnUi(() =>
			{
				if (_shellServices != null)
				{
					_shellServices.EventAggregator.GetEvent<RefreshEndedEvent>().Publish();
				}
			}, false);
		}

		/// <summary>
		/// Adds a file to the viewmodel by locating its parent in the viewmodel.
		/// </summary>
		/// <param name="file"> The file to add.</param>
		private void AddToViewModel(File file)
		{
			// A file that already has a tree item is not added again. Instead, a folder's children
			// are walked so nested files missing from the tree get added, and an existing file's
			// states are refreshed. A file whose parent has no tree item is dropped.
			ProjectTreeItemViewModel info = _projectTreeViewModel.FindCorrespondingTreeItem(file);
			if (info == null)
			{
				ProjectTreeItemViewModel parent = _projectTreeViewModel.FindCorrespondingTreeItem(file.ParentFolder);
				if (parent != null)
				{
					var folder = file as Folder;
					if (folder != null)
					{
						parent.Children.AddFolder(parent, folder, _shellServices, _projectTreeViewModel);
					}
					else
					{
						parent.Children.AddFile(parent, file, _shellServices, _projectTreeViewModel);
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
						AddToViewModel(child);
					}
				}

				if (info._projectFileViewModel != null)
				{
					info._projectFileViewModel.UpdateStates();
				}
			}
		}

		/// <summary>
		/// Cleans up a passed in collection so that it doesn't contain any children files.
		/// </summary>
		/// <param name="files">The collection to clean up.</param>
		/// <returns>The cleaned up collection.</returns>
		private List<File> GetTopLevelFilesAndClear(HashSet<File> files)
		{
			// Iterates over a copy because entries are removed from the set inside the loop. A
			// file is dropped when any ancestor is also in the set, because adding or removing the
			// ancestor covers its subtree. Example: {A, A/B, A/B/c} returns [A]. The returned
			// order follows the set and is not defined.
			foreach (File file in files.ToList())
			{
				for (File parent = file.Parent as File; parent != null; parent = parent.Parent as File)
				{
					if (files.Contains(parent))
					{
						files.Remove(file);
						break;
					}
				}
			}

			var toReturn = files.ToList();
			files.Clear();
			return toReturn;
		}

		#endregion //Synchronization Information

		#endregion //Private Methods
	}
}
