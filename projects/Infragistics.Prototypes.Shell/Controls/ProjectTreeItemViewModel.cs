/*
 * A node of the project tree wraps either a File, which gets its own bound ProjectFileViewModel,
 * or a Folder, and keeps its children in a sorted collection whose folder entries are mirrored
 * into SubFolders. Renaming runs through StartRename, the EditableText setter, the Name setter
 * (which stages NewFolderName) and RenameCompleted. RenameCompleted either renames through
 * environment services asynchronously and applies the result on the UI thread, or writes the
 * staged name into the model directly. Much of the behaviour branches on the owning tree's
 * UpdatesFileSystem flag, and selection can cascade down the tree while the tree is changing all
 * folder selections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;

// ReSharper disable CheckNamespace

namespace Infragistics.Prototypes.Shell.Controls
{
	public class ProjectTreeItemViewModel : ViewModelBase, IEditableText
	{
		#region Member Variables
		/// <summary>
		/// Kept ordered by ProjectTreeItemComparer; its Add and Remove notifications drive
		/// _subFolders through OnChildrenCollectionChanged.
		/// </summary>
		private readonly SortedObservableCollection<ProjectTreeItemViewModel> _children;
		private readonly ProjectTreeViewModel _projectTreeViewModel;
		private readonly IShellServices _services;
		private readonly ObservableCollection<ProjectTreeItemViewModel> _subFolders;
		private File _file;
		private bool _isSelected;
		private bool _isExpanded = true;
		private bool _isExpanderVisible;
		private bool _wasAddedInRefresh;
		private bool _isVisible = true;
		private bool _isRoot;
		private bool _isRenaming;
		private Folder _folder;
		/// <summary>
		/// Recreated and bound on each File assignment; GetSelectedFiles and GetAllFiles return
		/// this instance.
		/// </summary>
		internal ProjectFileViewModel _projectFileViewModel;
		/// <summary>
		/// Captured by StartRename, compared by InvalidRename and restored by RollbackName.
		/// </summary>
		private string _previousName;
		/// <summary>
		/// Root display name used only when the tree does not update the file system; the Name
		/// setter fills it.
		/// </summary>
		private string _treeItemName;
		#endregion // Member Variables

		#region Constructor
		public ProjectTreeItemViewModel(ProjectTreeItemViewModel parent, IShellServices services,
			ProjectTreeViewModel projectTreeViewModel)
		{
			Parent = parent;
			_projectTreeViewModel = projectTreeViewModel;
			_children = new SortedObservableCollection<ProjectTreeItemViewModel>(new ProjectTreeItemComparer());
			_children.CollectionChanged += OnChildrenCollectionChanged;
			_subFolders = new ObservableCollection<ProjectTreeItemViewModel>();

			_services = services;
			_isSelected = true;
		}
		#endregion // Constructor

		#region IEditableText Members
		public string EditableText
		{
			get { return Name; }

			set
			{
				string oldName = Name;
				// Surrounding whitespace is trimmed, then trailing dots and spaces are stripped,
				// so " Docs.. " becomes "Docs".
				string finalName = value.Trim().TrimEnd('.', ' ');

				Name = finalName;

				// RenameCompleted runs only when the cleaned name differs from the trimmed old
				// one, so re-entering the same name commits nothing.
				if (oldName.Trim() != finalName)
				{
					RenameCompleted();
				}
			}
		}
		#endregion // IEditableText Members

		#region Public Properties
		public bool IsRenamable
		{ get { return _projectTreeViewModel.UpdatesFileSystem ? !IsRoot : IsUserCreated; } }

		public bool IsExpanderVisible
		{
			get { return _isExpanderVisible; }

			set
			{
				_isExpanderVisible = value;
				RaisePropertyChanged("IsExpanderVisible");
			}
		}

		public SortedObservableCollection<ProjectTreeItemViewModel> Children
		{ get { return _children; } }


		public File File
		{
			get { return _file; }

			set
			{
				_file = value;
				// Each assignment builds a fresh view model for the file against the tree's
				// project, docked to the dockable panel, and binds it immediately.
				_projectFileViewModel = new ProjectFileViewModel(_file, _projectTreeViewModel.Project, _services, true, true, true, null, false)
				{
					PanelId = PanelId.Dockable
				};
				_projectFileViewModel.Bind();
			}
		}

		public Folder Folder
		{
			get {return _folder; }
			set
			{
				_folder = value;
				// The new folder's refresh flag is copied onto this item, so folders found by a
				// refresh show as new.
				WasAddedInRefresh = value.WasAddedInRefresh;
				RaisePropertyChanged("Folder");
			}
		}

		public bool HasSubFolders
		{ get { return SubFolders.Count > 0; } }

		public bool IsFile
		{ get { return File != null; } }

		public bool IsFolder
		{ get { return !IsFile; } }

		public bool IsLoaded { get; set; }

		public bool IsSelected
		{
			get { return _isSelected; }

			set
			{
				_isSelected = value;
				// Selecting an item clears its "added in refresh" marker; deselecting leaves it as
				// it is.
				if (_isSelected)
					WasAddedInRefresh = false;

				if (IsFolder)
				{
					// The cascade runs only during an all-folders selection change and reaches
					// every child, files included, recursively through this same setter.
					if (_projectTreeViewModel.IsChangingAllFoldersSelection)
					{
						foreach (ProjectTreeItemViewModel child in Children)
						{
							child.IsSelected = _isSelected;
						}
					}
				}

				RaisePropertyChanged("IsSelected");
			}
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }

			set
			{
				_isExpanded = value;
				RaisePropertyChanged("IsExpanded");
			}
		}

		public bool WasAddedInRefresh
		{
			get
			{
				// The refresh marker is always hidden while the tree is shown inside the save
				// dialog.
				if (_projectTreeViewModel.IsInSaveDialog)
					return false;

				return _wasAddedInRefresh;
			}

			set
			{
				_wasAddedInRefresh = value;
				RaisePropertyChanged("WasAddedInRefresh");
			}
		}

		public bool IsVisible
		{
			get { return _isVisible; }

			set
			{
				_isVisible = value;
				RaisePropertyChanged("IsVisible");
			}
		}
		
        [LocalizationRequired(false)]
		public string Name
		{
			get
			{
				// Precedence: a root with a project, then the file, then the folder; an item with
				// neither shows a loading placeholder until IsLoaded is set.
				if (IsRoot && Project != null)
				{
					return _projectTreeViewModel.UpdatesFileSystem
						? Project.Name
						: _treeItemName;	
				}
				
				if (File != null)
				{
					return File.NameWithoutExtension + File.Extension;
				}
				
				if (Folder != null)
				{
					return Folder.Name;
				}
				
				return IsLoaded ? string.Empty : "...loading";
			}

			set
			{
				if (Folder != null)
				{
					// Without file system updates, a root accepts only a path to an existing
					// directory and shows its last segment, so "C:\Work\Proto" displays "Proto".
					// With updates, the folder is renamed at once, and the check below then finds
					// the names equal.
					if (IsRoot)
					{
						if (_projectTreeViewModel.UpdatesFileSystem == false)
						{
							if (Directory.Exists(value))
							{
                                var info = new DirectoryInfo(value);
                                _treeItemName = info.Name;
							}
						}
						else
						{
							Folder.Name = value;
						}
						RaisePropertyChanged("Name");
					}

					// Non-root renames are only staged in NewFolderName here; Folder.Name changes
					// later in RenameCompleted.
					if (Folder.Name != value)
					{
						if (IsUserCreated || _projectTreeViewModel.UpdatesFileSystem)
							NewFolderName = value;
					}
				}
			}
		}
		                                     
		public ObservableCollection<ProjectTreeItemViewModel> SubFolders
		{ get { return _subFolders; } }

		public bool IsRoot
		{
			get { return _isRoot; }

			set
			{
				_isRoot = value;
				RaisePropertyChanged("IsRoot");
			}
		}

		public bool IsRenaming
		{
			get { return _isRenaming; }

			set
			{
				_isRenaming = value;
				RaisePropertyChanged("IsRenaming");
			}
		}

		public string FullName
		{
			get
			{
				if (File != null)
				{
					// The content's full name is preferred when content is attached.
					return File.Content == null ? File.FullName : File.Content.FullName;
				}

				if (Folder != null)
				{
					return Folder.Content == null ? Folder.FullName : Folder.Content.FullName;
				}

				return string.Empty;
			}
		}
		#endregion // Public Properties

		#region Internal Properties
		internal string NewFolderName { get; set; }

		internal bool IsUserCreated { get; set; }

		internal ProjectTreeItemViewModel Parent { get; set; }

		/// <summary>
		/// True when the name is unchanged since StartRename.
		/// </summary>
		internal bool InvalidRename
		{ get { return _previousName == Name; } }

		internal Project Project
		{
			get { return _projectTreeViewModel.Project; }
		}
		#endregion // Internal Properties

		#region Private Properties
		bool IsFolderSelected
		{
			get { return IsFolder && IsSelected; }
		}
		#endregion // Private Properties

		#region Internal Methods
		[LocalizationRequired(false)]
		public ProjectTreeItemViewModel AddNewSubfolder(bool updatesFileSystem)
		{
			_projectTreeViewModel.LastInteractionType = ProjectTreeInteractionType.New;

			string newFolderName = SR.ProjectTree_NewFolderPrefix;
			int count = 0;
			while (IsExistingFolderName(count == 0 ? newFolderName : newFolderName + " " + count)) count++;
			newFolderName = count == 0 ? newFolderName : newFolderName + " " + count;
			Folder newFolder;
			string relativePath;
			if (updatesFileSystem)
			{
				// GetRelativePath ends with a separator, so the new name is appended directly.
				relativePath = GetRelativePath() + newFolderName;
				newFolder = _services.CreateNewFolder(Project, relativePath);
			}
			else
			{
				// Without file system updates, the folder lives only in the model, flagged
				// IsNotPersisted so CleanEmptyAndNonPersistedFolders can drop it while it stays
				// empty.
				newFolder = new Folder{ Name = newFolderName, IsNotPersisted = true };
				Folder.Files.Add(newFolder);
			}

			var item = new ProjectTreeItemViewModel(this, _services, _projectTreeViewModel)
			{
				Folder = newFolder, 
				IsUserCreated = true,
				IsRenaming = true,
			};
			item.Bind();

			// Folder is already set by the initializer, so the change handler records the item as
			// a subfolder.
			Children.Add(item);

			// In this mode the flat list is patched by hand just after this item, and this item is
			// expanded so the new child's rename editor is visible.
			if (!updatesFileSystem)
			{
				var currentItemIndex = _projectTreeViewModel.FlatCollection.IndexOf(this);
				_projectTreeViewModel.FlatCollection.Insert(currentItemIndex + 1, item);
				item.IsRenaming = true;
				IsExpanderVisible = true;
				IsExpanded = true;
			}

			return item;
		}

		public IEnumerable<ProjectFileViewModel> GetSelectedFiles()
		{
			var results = new List<ProjectFileViewModel>();
			// A file counts only when its parent folder is selected; folders and other items
			// recurse into their children.
			if (IsFile && Parent != null && Parent.IsFolderSelected)
			{
				results.Add(_projectFileViewModel);
			}
			else
			{
				foreach (var child in Children)
				{
					results.AddRange(child.GetSelectedFiles());
				}
			}
			return results;
		}

		public IEnumerable<ProjectFileViewModel> GetAllFiles()
		{
			var results = new List<ProjectFileViewModel>();
			// Collects every file below this item; a file without a parent is left out.
			if (IsFile && Parent != null)
			{
				results.Add(_projectFileViewModel);
			}
			else
			{
				foreach (var child in Children)
				{
					results.AddRange(child.GetAllFiles());
				}
			}
			return results;
		}
        
        public IEnumerable<Folder> GetSelectedFolders()
        {
            var results = new List<Folder>();
            // Recursion stops at an unselected folder, so selected folders beneath it are not
            // returned.
            if (!IsFile)
            {
	            if (IsSelected)
	            {
		            results.Add(Folder);
		            foreach (var child in Children)
		            {
			            results.AddRange(child.GetSelectedFolders());
		            }
	            }
            }

            return results;
        }
		#endregion // Internal Methods

		#region Public Methods

		public void RenameCompleted()
		{
			_projectTreeViewModel.LastInteractionType = ProjectTreeInteractionType.Rename;
			if (_projectTreeViewModel.UpdatesFileSystem)
			{
				// The continuation marshals to the UI thread. A faulted or cancelled task, or an
				// unsuccessful result, ends the rename as invalid; success adopts the returned
				// folder and clears the staged name.
				Task<RenameFolderResult> renameFolder = _services.EnvironmentServices.Rename(Folder, NewFolderName);

				renameFolder.ContinueWith(renameResult =>
				{
					UIElementExtensions.RunOnUi(() =>
					{
						if (renameResult.IsFaulted || renameResult.IsCanceled)
						{
							_projectTreeViewModel.NotifyRenameEnded(this, invalidRename: true);
							return;
						}

						if (renameResult.Result.Succeeded)
						{
							NewFolderName = null;
							Folder = renameResult.Result.Folder;
							RaisePropertyChanged("Name");
						}
						else
							_projectTreeViewModel.NotifyRenameEnded(this, invalidRename: true);
					});
				});
				return;
			}

            // File items have no folder, so only the staged name is cleared for them.
            if (Folder != null)
				Folder.Name = NewFolderName;
		    NewFolderName = null;
		    RaisePropertyChanged("Name");
			_projectTreeViewModel.NotifyRenameEnded(this, invalidRename: false);
		    
		}

		public string ValidateEditableText(string text)
		{
			if (IsBound)
			{
				// Returns an empty string when valid. Checks apply only while bound and only where
				// folder renames are staged (see the Name setter).
				if ((IsUserCreated || _projectTreeViewModel.UpdatesFileSystem))
				{
					// Cleaned exactly as the EditableText setter does, so the text validated is
					// the text stored.
					var folderName = text.Trim().TrimEnd('.', ' ');
					if (!folderName.IsValidFolderName())
					{
						return SR.Error_FolderNameNotSupported;
					}
					if (IsFolderNameAlreadyInUse(folderName))
					{
						return SR.ProjectHome_FolderNameAlreadyInUse(folderName);
					}
				}
			}

			return string.Empty;
		}
		

		public void OnEditableTextAlternativeValidationFailed(EditableTextValidationFailedEventArgs e)
		{
			if (EditableTextAlternativeValidationFailed != null)
				EditableTextAlternativeValidationFailed(this, e);
		}

		public event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed;

		internal bool IsExistingFolderName(string newFolderName)
		{
            if (string.IsNullOrEmpty(newFolderName))
		        return false;

			// The repository is asked first, then the children are compared case-insensitively; an
			// empty name never exists.
			if (_services.EnvironmentServices.RepositoryServices.IsExistingFolder(Folder, newFolderName))
				return true;
			if (Children != null && (Children.FirstOrDefault(x => x.Name.ToLowerInvariant() == newFolderName.ToLowerInvariant()) != null))
				return true;
			return false;
		}
		
		[LocalizationRequired(false)]
		internal string DumpToString(string prefix = "")
		{
			// Produces an indented text tree: each node is "+ Name", the last child is indented
			// with four spaces and the others with "   |".
			var buffer = Environment.NewLine +
				string.Format(CultureInfo.CurrentCulture, "{0} + {1} ", prefix, Name);

			foreach (ProjectTreeItemViewModel child in Children)
			{
				if (Children.IndexOf(child) == Children.Count - 1)
					buffer += child.DumpToString(prefix + "    ");

				else
					buffer += child.DumpToString(prefix + "   |");
			}
			
			return buffer;
		}
		
		internal void ToggleAllFoldersSelection(bool selected)
		{
			// Also goes through the IsSelected setter, which may cascade further; the loop then
			// recurses only into folders.
			IsSelected = selected;
			foreach (ProjectTreeItemViewModel projectTreeItemViewModel in Children)
			{
				if (projectTreeItemViewModel.IsFolder)
				projectTreeItemViewModel.ToggleAllFoldersSelection(selected);
			}
		}

		internal void StartRename()
		{
			_previousName = Name;
		}

		internal void RollbackName()
		{
			// Restored through the Name setter, which stages nothing when the folder name already
			// equals the previous one; the staged name is cleared anyway.
			Name = _previousName;

			NewFolderName = null;
			_previousName = string.Empty;
		}
		
		internal void CleanEmptyAndNonPersistedFolders()
		{
			// An unpersisted folder whose subtree has no files is removed from its parent folder
			// in the model; the check then recurses through SubFolders.
			if (Folder.IsNotPersisted && !Folder.GetAllFiles().Any())
			{
				Folder.ParentFolder.RemoveFolder(Folder);
			}

			foreach (ProjectTreeItemViewModel projectTreeItemViewModel in SubFolders)
			{
				projectTreeItemViewModel.CleanEmptyAndNonPersistedFolders();
			}
		}		
		
		internal void ClearRefreshNotification()
		{
			WasAddedInRefresh = false;
			foreach (ProjectTreeItemViewModel child in Children)
			{
				child.ClearRefreshNotification();
			}
		}
		#endregion // Public Methods

		#region Private Methods
		protected override void OnUnbind()
		{
			if (_projectFileViewModel != null)
				_projectFileViewModel.Unbind();

			foreach (ProjectTreeItemViewModel child in _children)
			{
				child.Unbind();
			}
			_children.Clear();
		}

		void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only the first new item is inspected; File must be set before an item is added,
			// since any item without a file counts as a folder.
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				var added = e.NewItems[0] as ProjectTreeItemViewModel;
				if (added != null && added.IsFolder)
					if (!_subFolders.Contains(added))
						_subFolders.Add(added);
			}

			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				var removed = e.OldItems[0] as ProjectTreeItemViewModel;
				if (removed != null && removed.IsFolder)
					_subFolders.Remove(removed);
			}
		}

		string GetRelativePath()
		{
			// Built from the root down, so folders A/B under the root yield separator, "A",
			// separator, "B", separator.
			return IsRoot
				? FileExtensions.Separator
				: Parent.GetRelativePath() + Folder.Name + FileExtensions.Separator;
		}

		bool IsFolderNameAlreadyInUse(string text)
		{
			if (Parent != null)
			{
				// Compares trimmed, lower-cased sibling names other than this item; the root has
				// no siblings and is never a duplicate.
				return Parent.Children.Any(
					i => i != this && i.Name.Trim().ToLowerInvariant() == text.Trim().ToLowerInvariant());
			}

			return false;
		}

        #endregion // Private Methods
    }
}
