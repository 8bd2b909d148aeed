/*
 * Models one node of a project tree, and the node wraps either a file or a folder. Each node keeps
 * its children in a sorted observable collection and copies the folder children into a separate
 * SubFolders list through a collection-changed handler. Selection spreads down through folders
 * only while the owning tree view model reports a bulk selection change. The recursive queries
 * walk Children to gather selected files, all files or selected folders. A rename snapshots the
 * name with StartRename, passes through the Name setter, which refuses a name a sibling already
 * uses, and can be undone with RollbackName.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ProjectTreeItemViewModel : ViewModelBase
    {
        private File _file;
        private readonly SortedObservableCollection<ProjectTreeItemViewModel> _children;
        private readonly ProjectTreeViewModel _projectTreeViewModel;
        private readonly ObservableCollection<ProjectTreeItemViewModel> _subFolders;
        private readonly IShellServices _services;
        private bool _isSelected;
        private ProjectFileViewModel _projectFileViewModel;
        private string _previousName;

        /// <summary>
        /// A file is included only when its direct parent is a selected folder. Any other node
        /// recurses into its children whatever its own selection is, so a file under an unselected
        /// folder that sits inside a selected folder is still returned.
        /// </summary>
        public IEnumerable<ProjectFileViewModel> GetSelectedFiles()
        {
            var selectedFiles = new List<ProjectFileViewModel>();
            // A file node with no parent does not add itself and falls through to the else branch,
            // so it contributes only what its own Children yield.
            if (IsFile && Parent != null && Parent.IsFolderSelected)
            {
                selectedFiles.Add(_projectFileViewModel);
            }
            else
            {
                foreach (var child in Children)
                {
                    selectedFiles.AddRange(child.GetSelectedFiles());
                }
            }

            return selectedFiles;
        }

        /// <summary>
        /// Uses the same walk as GetSelectedFiles but ignores selection, so every file node that
        /// has a parent is returned.
        /// </summary>
        public IEnumerable<ProjectFileViewModel> GetAllFiles()
        {
            var selectedFiles = new List<ProjectFileViewModel>();
            if (IsFile && Parent != null)
            {
                selectedFiles.Add(_projectFileViewModel);
            }
            else
            {
                foreach (var child in Children)
                {
                    selectedFiles.AddRange(child.GetAllFiles());
                }
            }

            return selectedFiles;
        }

        /// <summary>
        /// The recursion stops at the first unselected node or file node, so a selected folder
        /// beneath an unselected folder is never reached. Each folder is listed before its
        /// descendants.
        /// </summary>
        public IEnumerable<Folder> GetSelectedFolders()
        {
            var selectedFolders = new List<Folder>();
            if (IsFolder && IsSelected)
            {
                selectedFolders.Add(Folder);
                foreach (var child in Children)
                {
                    selectedFolders.AddRange(child.GetSelectedFolders());
                }
            }

            return selectedFolders;
        }

        /// <summary>
        /// New nodes start selected. Children are kept ordered by ProjectTreeItemComparer, and the
        /// CollectionChanged subscription keeps _subFolders in step with them.
        /// </summary>
        public ProjectTreeItemViewModel(ProjectTreeItemViewModel parent, IShellServices services, ProjectTreeViewModel projectTreeViewModel)
        {
            this.Parent = parent;
            this._projectTreeViewModel = projectTreeViewModel;
            this._children = new SortedObservableCollection<ProjectTreeItemViewModel>(new ProjectTreeItemComparer());
            this._children.CollectionChanged += this.OnChildrenCollectionChanged;
            this._subFolders = new ObservableCollection<ProjectTreeItemViewModel>();
            this._services = services;
            this._isSelected = true;
        }

        [LocalizationRequired(false)]
        public string Name
        {
            get
            {
                // A file's name is its base name joined to its extension, so "Page" and ".ext"
                // give "Page.ext". A folder with a parent shows NameWithoutExtension, and a
                // parentless folder shows its full Name. A node with neither a file nor a folder
                // shows an empty string once it is loaded and a loading placeholder before that.
                if (this.File != null)
                {
                    return string.Format("{0}{1}", File.NameWithoutExtension, File.Extension);
                }

                if (this.Folder != null)
                {
                    if (this.Parent != null)
                    {
                        return this.Folder.NameWithoutExtension;
                    }
                    
                    return this.Folder.Name;
                }

                return this.IsLoaded ? string.Empty : "...loading";
            }
            // Only folders react to the setter. The root is renamed unconditionally. A
            // user-created folder takes the new name only if no sibling has it, compared
            // case-insensitively. The node itself is in the parent's Children, so entering its
            // current name counts as taken and reverts to the StartRename snapshot. Other folders
            // keep their name, but the change notification still fires so the view re-reads it.
            set
            {
                if (Folder != null)
                {
                    if (this.IsRoot)
                    {
                        this.Folder.Name = value;
                    }
                    else if (this.IsUserCreated)
                    {
                        if (!this.Parent.IsExistingFolderName(value))
                        {
                            this.Folder.Name = value;
                        }
                        else if (!string.IsNullOrEmpty(this._previousName))
                        {
                            this.Folder.Name = this._previousName;
                        }
                    }
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        public SortedObservableCollection<ProjectTreeItemViewModel> Children
        {
            get { return this._children; }
        }

        /// <summary>
        /// This may not be set at times when items are being lazy-loaded, component is new, etc
        /// </summary>
        public File File
        {
            get 
            { 
                return this._file; 
            }

            // Every assignment builds and binds a fresh ProjectFileViewModel for the value. This
            // requires _projectTreeViewModel to be set, because its Project is read here.
            set
            {
                this._file = value;

                this._projectFileViewModel = new ProjectFileViewModel(_file, _projectTreeViewModel.Project, _services, true, true);
                this._projectFileViewModel.Bind();
            }
        }

        public Folder Folder { get; set; }

        internal string FullName
        {
            get
            {
                if (this.File != null)
                {
                    return File.FullName;
                }

                if (this.Folder != null)
                {
                    return Folder.FullName;
                }
                return string.Empty;
            }
        }

        [LocalizationRequired(false)]
        public Folder AddNewSubfolder()
        {
            var folderName = SR.ProjectTree_NewFolderPrefix;
            var counter = 0;
            while (this.IsExistingFolderName(counter == 0 ? folderName : String.Concat(folderName, " ", counter)))
            {
                counter++;
            }

            folderName = (counter == 0 ? folderName : String.Concat(folderName, " ", counter));
            var folder = new Folder() { Name = folderName };
            var folderTreeItem = new ProjectTreeItemViewModel(this, this._services, this._projectTreeViewModel)
            {
                Folder = folder,
                IsUserCreated = true
            };

            folderTreeItem.Bind();
            this.Children.Add(folderTreeItem);
            this.Folder.Files.Add(folder);
            return folder;
        }

        internal bool IsRoot { get; set; }

        public bool IsLoaded { get; set; }

        public bool IsFile
        {
            get
            {
                return this.File != null;
            }
        }

        /// <summary>
        /// This is simply the negation of IsFile, so a placeholder node with neither a file nor a
        /// folder counts as a folder.
        /// </summary>
        public bool IsFolder
        {
            get
            {
                return !this.IsFile;
            }
        }

        internal bool IsUserCreated { get; set; }

        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            // The value cascades to all children only while the tree view model flags a bulk
            // change. Otherwise a folder's selection leaves its children untouched. Notification
            // is raised after the cascade.
            set
            {
                this._isSelected = value;

                if (this.IsFolder && this._projectTreeViewModel.IsChangingAllFoldersSelection)
                {
                    foreach (var childTreeItem in this.Children)
                    {
                        childTreeItem.IsSelected = this._isSelected;
                    }
                }

                RaisePropertyChanged("IsSelected");
            }
        }

        internal ProjectTreeItemViewModel Parent { get; set; }

        public bool HasSubFolders
        {
            get { return this.SubFolders.Count > 0; }
        }

        public ObservableCollection<ProjectTreeItemViewModel> SubFolders
        {
            get { return this._subFolders; }
        }

        [LocalizationRequired(false)]
        internal string DumpToString(string prefix = "")
        {
            var result = Environment.NewLine + string.Format(CultureInfo.CurrentCulture, "{0} + {1} ", prefix, this.Name);
            foreach (var child in this.Children)
            {
                if (Children.IndexOf(child) == Children.Count - 1)
                {
                    result += child.DumpToString(prefix + "    ");
                }
                else
                {
                    result += child.DumpToString(prefix + "   |");
                }
            }

            return result;
        }

        /// <summary>
        /// Sets every folder in the subtree explicitly, so it does not depend on the IsSelected
        /// cascade. File children are set here only if that cascade is active.
        /// </summary>
        internal void ToggleAllFoldersSelection(bool selected)
        {
            this.IsSelected = selected;
            foreach (var childTreeItem in this.Children)
            {
                if (childTreeItem.IsFolder)
                {
                    childTreeItem.ToggleAllFoldersSelection(selected);
                }
            }
        }

        /// <summary>
        /// Records the current name. InvalidRename is true while the name is still equal to this
        /// snapshot.
        /// </summary>
        internal void StartRename()
        {
            this._previousName = this.Name;
        }

        internal bool InvalidRename
        {
            get
            {
                return this._previousName == this.Name;
            }
        }

        /// <summary>
        /// Goes through the Name setter, so the same root, user-created and duplicate rules apply.
        /// Clearing the snapshot afterwards stops a later duplicate rename from reverting to it.
        /// </summary>
        internal void RollbackName()
        {
            this.Name = this._previousName;
            this._previousName = string.Empty;
        }

        /// <summary>
        /// Releases this node's file view model, then unbinds each child recursively, then empties
        /// Children, which also drains SubFolders through the change handler.
        /// </summary>
        protected override void OnUnbind()
        {
            if (this._projectFileViewModel != null)
            {
                this._projectFileViewModel.Unbind();
            }

            foreach (var child in this._children)
            {
                child.Unbind();
            }

            this._children.Clear();
        }

        private bool IsFolderSelected
        {
            get
            {
                return this.IsFolder && this.IsSelected;
            }
        }

        /// <summary>
        /// Compares names case-insensitively with ToLowerInvariant, so "Folder" and "folder" clash.
        /// </summary>
        private bool IsExistingFolderName(string newFolderName)
        {
            return (this.Children != null) && this.Children.FirstOrDefault(x => x.Name.ToLowerInvariant() == newFolderName.ToLowerInvariant()) != null;
        }

        /// <summary>
        /// Only the first item of an Add or Remove event is examined, and other actions such as
        /// Reset are ignored. Whether a child is a folder is judged at the moment it is added or
        /// removed.
        /// </summary>
        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var newItem = e.NewItems[0] as ProjectTreeItemViewModel;
                if ((newItem != null) && newItem.IsFolder && !_subFolders.Contains(newItem))
                {
                    this._subFolders.Add(newItem);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var oldItem = e.OldItems[0] as ProjectTreeItemViewModel;
                if (oldItem != null && oldItem.IsFolder)
                {
                    this._subFolders.Remove(oldItem);
                }
            }
        }
    }
}
