/*
 * Holds a project's tree as observable view models, with one root item at index 0 that is built
 * from the project's root folder. Refresh loads sub-folders and, optionally, document files into
 * the tree, then rebuilds FlatCollection as a depth-first list of the root and its folders.
 * Delete, move and create requests go to the shell services. Move outcomes come back in task
 * continuations and are raised as events through RunOnUi. LastInteractionType is written by the
 * delete and move operations and read by UpdateFlatCollection. Unbind tears everything down, and
 * Refresh must run again before the service-backed methods can be used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Extensions;


namespace Infragistics.Prototypes.Shell.Controls
{
    /// <summary>
    /// TreeView view model.
    /// </summary>
    public class ProjectTreeViewModel : SortedObservableCollection<ProjectTreeItemViewModel>
    {

        /// <summary>
        /// Assigned by Refresh and set to null by Unbind. The parameterless constructor leaves it
        /// null, so moves, folder creation and disk deletes need a prior Refresh.
        /// </summary>
        private IShellServices _services;
        

        /// <summary>
        /// Created by Refresh only when keepInSync is true. Unbind unbinds it and drops the
        /// reference.
        /// </summary>
        private ProjectTreeSynchronizer _projectTreeSynchronizer;

        #region Events

        /// <summary>
        /// Event that is raised when a folder movement is rejected.
        /// </summary>
        public event EventHandler<ProjectTreeOperationRejectedEventArgs> FolderMovementRejected;

        /// <summary>
        /// Raises the FolderMovementRejected event.
        /// </summary>
        /// <param name="e"> Provides the data for the event.</param>
        public void OnFolderMovementRejected(ProjectTreeOperationRejectedEventArgs e)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null invocation. The other raise
            // methods follow the same pattern.
            var movementRejected = FolderMovementRejected;
            if (movementRejected != null)
            {
                movementRejected(this, e);
            }
        }

        /// <summary>
        /// Event that is raised when a files movement is rejected.
        /// </summary>
        public event EventHandler<ProjectTreeOperationRejectedEventArgs> FilesMovementRejected;

        /// <summary>
        /// Raises the FilesMovementRejected event.
        /// </summary>
        /// <param name="e"> Provides the data for the event.</param>
        public void OnFilesMovementRejected(ProjectTreeOperationRejectedEventArgs e)
        {
            var movementRejected = FilesMovementRejected;
            if (movementRejected != null)
            {
                movementRejected(this, e);
            }
        }

        /// <summary>
        /// Event that is raised when a files movement has ended.
        /// </summary>
        public event EventHandler<ProjectTreeMoveEndedEventArgs> FilesMovementEnded;

        /// <summary>
        /// Lazily yields all direct children first, then each child's descendants in turn. Example:
        /// for root children A and B, where A has A1, the order is A, B, A1. Enumeration reflects
        /// the collections as they are when the sequence is read.
        /// </summary>
        public static IEnumerable<ProjectTreeItemViewModel> GetAllItemChildren(ProjectTreeItemViewModel item)
        {
           return item.Children.Concat(item.Children.SelectMany(GetAllItemChildren)); 
        }

        /// <summary>
        /// Raises the FilesMovementEnded event.
        /// </summary>
        /// <param name="e"> Provides the data for the event.</param>
        public void OnFilesMovementEnded(ProjectTreeMoveEndedEventArgs e)
        {
            var movementEnded = FilesMovementEnded;
            if (movementEnded != null)
            {
                movementEnded(this, e);
            }
        }

        /// <summary>
        /// Event that is raised when a folder is added.
        /// </summary>
        public event EventHandler<ProjectTreeFolderAddedEventArgs> FolderAdded;

        /// <summary>
        /// Raises the FolderAdded event.
        /// </summary>
        /// <param name="e"> Provides the data for the event.</param>
        public void OnFolderAdded(ProjectTreeFolderAddedEventArgs e)
        {
            var added = FolderAdded;
            if (added != null)
            {
                added(this, e);
            }
        }

        /// <summary>
        /// Raised by RaiseChange with null event data, so handlers must not read their EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> ProjectTreeChanged;

        /// <summary>
        /// Raised after SelectAllFolders or UnselectAllFolders has updated AreAllItemsShowing.
        /// </summary>
        public event EventHandler<EventArgs> AllFoldersSelectionChanged;

        #region MoveEnded event

        /// <summary>
        /// Event that is raised when a folder movement is finished.
        /// </summary>
        public event EventHandler<ProjectTreeMoveEndedEventArgs> MoveEnded;

        /// <summary>
        /// Raises the MoveEnded event.
        /// </summary>
        /// <param name="e"> Provides the data for the event.</param>
        public void OnMoveEnded(ProjectTreeMoveEndedEventArgs e)
        {
            var moveEnded = MoveEnded;
            if (moveEnded != null)
            {
                moveEnded(this, e);
            }
        }

        #endregion

        #region RenameEnded event

        /// <summary>
        /// Reuses the move-ended arguments. NotifyRenameEnded puts an invalid rename into
        /// FolderNameAlreadyExists.
        /// </summary>
        public event EventHandler<ProjectTreeMoveEndedEventArgs> RenameEnded;

        /// <summary>
        /// Raises the RenameEnded event.
        /// </summary>
        /// <param name="e"> Provides the data for the event.</param>
        public void OnRenameEnded(ProjectTreeMoveEndedEventArgs e)
        {
            var renameEnded = RenameEnded;
            if (renameEnded != null)
            {
                renameEnded(this, e);
            }
        }

        #endregion

    #endregion

        #region Constructor

        /// <summary>
        /// Builds an empty tree with no project or services, and marks it bound and showing all
        /// items.
        /// </summary>
        public ProjectTreeViewModel()
            : base(new ProjectTreeItemComparer())
        {
            FlatCollection = new ObservableCollection<ProjectTreeItemViewModel>();
            AreAllItemsShowing = true;
            IsBound = true;
            
        }

        /// <summary>
        /// UpdatesFileSystem is still false when Refresh runs here, so the root's Name is taken
        /// from the project root folder. A tree not kept in sync is flagged as the save-dialog
        /// tree.
        /// </summary>
        public ProjectTreeViewModel(Project project, IShellServices services = null, bool loadOnlyFolders = false, bool keepInSync = true)
            : base(new ProjectTreeItemComparer())
        {
            FlatCollection = new ObservableCollection<ProjectTreeItemViewModel>();
            Refresh(services, project, keepInSync, loadOnlyFolders);
            IsInSaveDialog = !keepInSync;
        }

        #endregion

        #region Properties

        /// <summary>
        /// DeleteFolder sets this to Delete and MoveFolder sets it to Move. UpdateFlatCollection
        /// consumes the New value and resets it to None.
        /// </summary>
        public ProjectTreeInteractionType LastInteractionType { get; set; }

        public Project Project { get; set; }

        /// <summary>
        /// When true, DeleteFolder also deletes on disk and Unbind skips cleaning empty,
        /// non-persisted folders. When false, Refresh overrides the root's Name.
        /// </summary>
        public bool UpdatesFileSystem { get; set; }

        /// <summary>
        /// Gets or sets the list of Project Items which are folders. 
        /// </summary>
        public ObservableCollection<ProjectTreeItemViewModel> FlatCollection { get; set; }
        
        /// <summary>
        /// Gets the services.
        /// </summary>
        public IShellServices Services
        {
            get { return _services; }
        }

        public ProjectTreeItemViewModel SelectedItem { get; set; }

        /// <summary>
        /// True only while ToggleAllFoldersSelection is looping over the items.
        /// </summary>
        internal bool IsChangingAllFoldersSelection { get; set; }

        internal bool AreAllItemsShowing { get; set; }

        internal bool IsBound { get; set; }

        /// <summary>
        /// Relative path of the folder most recently removed by DeleteFolder.
        /// </summary>
        internal string DeletedFolder { get; set; }

        /// <summary>
        /// Indicates whether this is the projecttreeviewmodel that is used in the save dialog for the design documents.
        /// </summary>
        internal bool IsInSaveDialog { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Cleanup must run first, because it walks the items that are unbound and cleared below.
        /// </summary>
        public void Unbind()
        {
           
            if (!UpdatesFileSystem)
            {
                
                CleanEmptyAndNonPersistedFolders();
            }

            foreach (var item in this)
            {
                item.Unbind();
            }
            
            IsBound = false;
            Project = null;
            Clear();
            ClearItems();
            if (_projectTreeSynchronizer != null)
            {
                _projectTreeSynchronizer.Unbind();
                _projectTreeSynchronizer = null;
            }

            // With services dropped, Refresh must be called again before any service-backed
            // operation.
            _services = null;
        }

      /// <summary>
      /// Returns all selected screens and screen parts from the tree (including the ones that are in the subfolders).
      /// </summary>
      /// <returns>List of all screens and screen parts from the tree.</returns>
      public IEnumerable<ProjectFileViewModel> GetSelectedDocuments()
        {
           // After Refresh the only top-level item is the root, so this gathers selected files
           // recursively from the whole tree into a new list.
           var selectedFiles = new List<ProjectFileViewModel>();
            foreach (var item in this.Items)
            {
                selectedFiles.AddRange(item.GetSelectedFiles());
            }

            return selectedFiles;
        }

        public IEnumerable<ProjectFileViewModel> GetAllDocuments()
        {
            // Same walk as GetSelectedDocuments, but collects every file whatever its selection
            // state.
            var allFiles = new List<ProjectFileViewModel>();
              foreach (var item in this.Items)
              {
                  allFiles.AddRange(item.GetAllFiles());
              }

              return allFiles;
        }

        /// <summary>
        /// Returns all selected folders from the tree(including the ones that are in the subfolders).
        /// </summary>
        public IEnumerable<Folder> GetSelectedFolders()
        {
            // Collects the Folder models, not the view models, of every selected folder.
            var selectedFolders = new List<Folder>();

            foreach (var item in this.Items)
            {
                selectedFolders.AddRange(item.GetSelectedFolders());
            }

            return selectedFolders;
        }

        /// <summary>
        /// Expects an item with a Parent, so the root cannot be deleted this way. The tree is
        /// updated at once. The disk delete only runs when UpdatesFileSystem is set, and its result
        /// is ignored, so a failure is not reported from here.
        /// </summary>
        public void DeleteFolder(ProjectTreeItemViewModel folderItem)
        {
            LastInteractionType = ProjectTreeInteractionType.Delete;
          ProjectTreeItemViewModel parent = folderItem.Parent;

            parent.Children.Remove(folderItem);

            //We must update the flat collection, too as in the flat collection there are all the folders.
            RemoveSubFoldersFromFlatCollection(folderItem);

            // Removing the last sub-folder leaves nothing to expand, so the expander is
            // recomputed.
            parent.IsExpanderVisible = parent.HasSubFolders;
            DeletedFolder = folderItem.Folder.RelativePath;

            if (UpdatesFileSystem)
            {
                _services.DeleteFolder(folderItem.Folder).ContinueWith(deleteFolderResult => { });
            }
        }

        /// <summary>
        /// Removes the item and all of its descendants. File children are never in FlatCollection,
        /// and Remove on them simply returns false.
        /// </summary>
        public void RemoveSubFoldersFromFlatCollection(ProjectTreeItemViewModel item)
        {
            FlatCollection.Remove(item);

            foreach (var child in item.Children)
            {
                RemoveSubFoldersFromFlatCollection(child);
            }
        }

        /// <summary>
        /// Nothing happens for the root (no Parent), a drop onto itself, a drop onto its current
        /// parent, or a drop onto one of its own descendants. The tree is not edited here; only the
        /// service move is requested.
        /// </summary>
        public void MoveFolder(ProjectTreeItemViewModel droppedItem, ProjectTreeItemViewModel targetItem)
        {
            
            //if it is the same folder or if it is in the same collection do not do anything
            if (droppedItem.Parent != null && droppedItem != targetItem && droppedItem.Parent != targetItem && !IsChildOf(targetItem, droppedItem))
            {
                LastInteractionType = ProjectTreeInteractionType.Move;

                // Only a FolderAlreadyExists result produces a rejection event here. Other
                // outcomes raise nothing from this method.
                _services.Move(new List<MoveFolderPair> {new MoveFolderPair(droppedItem.Folder, targetItem.Folder)}).ContinueWith(moveResult =>
                {
                    //If the folder already existed, we treat it as a rejection.
                    if (moveResult.Result.FolderAlreadyExists)
                    {
                        new Action(() =>

                            OnFolderMovementRejected(new ProjectTreeOperationRejectedEventArgs
                            {
                                MessageText = SR.ProjectManagement_MovingFolders(targetItem.Name),
                                SecondaryMessage = SR.ProjectManagement_MovingFoldersTip(targetItem.Name),
                                OkText = SR.ProjectManagement_Ok,
                                FolderName = targetItem.Name,
                                Files = new List<string> { droppedItem.Name }
                            })).RunOnUi(false);
                    }
                });   
                    
                   
            }
            
        }

        /// <summary>
        /// Every entry in selectedItems must be a ProjectFileViewModel, because the foreach cast
        /// throws for anything else. Each file keeps its name and is placed under the target
        /// folder's path relative to the project root.
        /// </summary>
        public void MoveFilesToFolder(IList selectedItems, ProjectTreeItemViewModel targetFolder)
        {

            var moveFilePairs = new List<MovePair>();

            //For each file - generate source and destination file
            foreach (ProjectFileViewModel item in selectedItems)
            {
                // Leading separators are trimmed because Path.Combine treats a part that starts
                // with a separator as rooted and discards the root folder before it. Example: a
                // relative path of "\Screens" becomes "Screens", giving
                // rootFolder\Screens\fileName.
                var relativeFolderPath = item.Project.ProjectFile.RootFolder.FullName.MakeRelativePath(targetFolder.FullName).TrimStart(FileExtensions.Separator.ToCharArray());
                var destinationFile = File.Create(System.IO.Path.Combine(item.Project.ProjectFile.RootFolder.FullName, relativeFolderPath, item.File.Name));
                // The destination file's content is a reference built by the repository services,
                // and its IsNew flag comes from the environment.
                destinationFile.Content = _services.EnvironmentServices.RepositoryServices.BuildReference(destinationFile);
                destinationFile.IsNew = _services.EnvironmentServices.IsNew(destinationFile);

                var movePair = new MovePair(item.File, destinationFile);
                moveFilePairs.Add(movePair);
                
               
            }

            // The count is captured for the continuation. A rejection is raised only when more
            // than one file was sent and some failed, so a single failed file raises no rejection
            // here.
            var filesToMoveCount = moveFilePairs.Count();
            _services.Move(moveFilePairs).ContinueWith(moveResult =>
            {

                if (moveResult.Result.FailedDocuments.Count > 0 && filesToMoveCount > 1)
                {
                    new Action(() =>
                        OnFilesMovementRejected(new ProjectTreeOperationRejectedEventArgs
                        {
                            MessageText = SR.ProjectManagement_MovingScreens(targetFolder.Name),
                            SecondaryMessage = SR.ProjectManagement_MovingScreensTip(targetFolder.Name),
                            OkText = SR.ProjectManagement_Ok,
                            FolderName = targetFolder.Name,
                            Files = moveResult.Result.FailedDocuments.Select(failedDocument => failedDocument.Item1.Source).ToList()
                        })).RunOnUi(false);
                   

                }

                // Checked independently of the failure branch, so a partial move raises both
                // events. Example: 3 files with 1 failure raise a rejection listing that file's
                // source, then MovementEnded for the target folder.
                if (moveResult.Result.SucceededDocuments.Count > 0)
                {

                    
                        new Action(() =>
                            OnFilesMovementEnded(new ProjectTreeMoveEndedEventArgs
                            {
                                MovedItem = targetFolder
                            })).RunOnUi(false);
                    
                }
            });
        }

        /// <summary>
        /// Only folders have entries in FlatCollection, so the flat list is updated only for
        /// folders.
        /// </summary>
        public void RemoveChild(ProjectTreeItemViewModel parent, ProjectTreeItemViewModel projectTreeItem)
        {
            parent.Children.Remove(projectTreeItem);

            //If the target folder is part of a move, we need to update the FlatCollection of the tree as well, since moved folders
            //are also inserted there.
            if (projectTreeItem.IsFolder)
            {
                RemoveSubFoldersFromFlatCollection(projectTreeItem);
            }

            parent.IsExpanderVisible = parent.HasSubFolders;
        }

        /// <summary>
        /// Only added items that are folders with a valid name are handled, taken in the order of
        /// their string form. Each one must already have a tree item with a parent.
        /// </summary>
        public void UpdateFlatCollection(List<File> removed, List<File> added)
        {
            IEnumerable<File> folderstoAdd = added.Where(f => f.IsFolder && f.Name.IsValidFolderName());

            foreach (var folder in folderstoAdd.OrderBy(item => item.ToString()))
            {
                var addedFolder = this.FindCorrespondingTreeItem(folder);
                var parent = addedFolder.Parent;
                parent.IsExpanded = true;
                parent.IsExpanderVisible = true;

                //Adding and removing files is needed, as the flat collection does not support the selection.

                UpdateFlatCollectionAfterMove(addedFolder, parent);

                // FolderAdded is raised after the folder is placed in FlatCollection. MoveEnded
                // follows unless the folder is new or was added during a refresh.
                OnFolderAdded(new ProjectTreeFolderAddedEventArgs { AddedFolder = addedFolder });
                ShowSubFolders(parent);
                if (!folder.IsNew && !folder.WasAddedInRefresh)
                {
                    OnMoveEnded(new ProjectTreeMoveEndedEventArgs { MovedItem = addedFolder });
                }

                // Resetting to None right away means only the first added folder in a batch enters
                // rename mode.
                if (LastInteractionType == ProjectTreeInteractionType.New)
                {
                    addedFolder.IsRenaming = true;
                    LastInteractionType = ProjectTreeInteractionType.None;
                }
            }
        }

        /// <summary>
        /// Recursively tests whether childFolder sits anywhere below parentFolder, and returns
        /// false for the item itself. Example: for A containing B containing C, IsChildOf(C, A)
        /// checks B, then B's children, finds C and returns true.
        /// </summary>
        public bool IsChildOf(ProjectTreeItemViewModel childFolder, ProjectTreeItemViewModel parentFolder)
        {
           return parentFolder.Children.Any(folder => childFolder == folder || IsChildOf(childFolder, folder));
        }

        public void CreateNewScreenInFolder(ProjectTreeItemViewModel item)
        {
            CreateNewDesignInFolder(DocumentType.Screen, item);
        }

        public void CreateNewScreenpartInFolder(ProjectTreeItemViewModel item)
        {
            CreateNewDesignInFolder(DocumentType.Screenpart, item);
        }

        public void CreateNewStoryboardInFolder(ProjectTreeItemViewModel item) 
        {
            CreateNewDesignInFolder(DocumentType.Storyboard, item);
        }

        /// <summary>
        /// The invalidRename flag reaches handlers as FolderNameAlreadyExists.
        /// </summary>
        internal void NotifyRenameEnded(ProjectTreeItemViewModel item, bool invalidRename = false)
        {
            OnRenameEnded(new ProjectTreeMoveEndedEventArgs { MovedItem = item, FolderNameAlreadyExists = invalidRename });
        }

        /// <summary>
        /// Order matters: old items are cleared, the root is built, bound and added, and then its
        /// children are loaded. FlatCollection is rebuilt last because it walks the loaded
        /// children.
        /// </summary>
        internal void Refresh(IShellServices services, Project project, bool keepInSync = true, bool loadOnlyFolders = false)
        {
            Project = project;
            _services = services;
            Clear();

            var rootFolder = new ProjectTreeItemViewModel(null, services, this)
            {
                Folder = project.ProjectFile.RootFolder,
                IsRoot = true
            };
            if (!UpdatesFileSystem)
            {
                rootFolder.Name = project.ProjectFile.RootFolder.Name;
            }
            rootFolder.Bind();

            Add(rootFolder);

            LoadFrom(rootFolder, rootFolder.Children, project, loadOnlyFolders);
            if (keepInSync)
            {
                _projectTreeSynchronizer = new ProjectTreeSynchronizer(services, this, project);
            }

            FlatCollection.Clear();

            LoadFlatCollection(rootFolder);
        }

        /// <summary>
        /// Dumps the structure to string (for tests)
        /// </summary>
        internal string DumpToString()
        {
            // Concatenates each top-level item's dump, which after Refresh is just the root's.
            string output = string.Empty;
            foreach (var item in Items)
            {
                output += item.DumpToString("");
            }
            return output;
        }

        internal void RaiseChange()
        {
            if (ProjectTreeChanged != null)
            {
                ProjectTreeChanged(this, null);
            }
        }

        /// <summary>
        /// Selects all folders in the project tree.
        /// </summary>
        internal void SelectAllFolders(bool raiseChange = true)
        {
            // AreAllItemsShowing is updated before AllFoldersSelectionChanged fires, so handlers
            // see the new value. Passing raiseChange as false suppresses only ProjectTreeChanged.
            ToggleAllFoldersSelection(true, raiseChange);
            AreAllItemsShowing = true;

            var tempEvent = AllFoldersSelectionChanged;
            if (tempEvent != null)
            {
                tempEvent.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unselects all folders in the project tree.
        /// </summary>
        internal void UnselectAllFolders(bool raiseChange = true)
        {
            // Mirrors SelectAllFolders, clearing every folder's selection and marking the tree as
            // not showing all items.
            ToggleAllFoldersSelection(false, raiseChange);
            AreAllItemsShowing = false;

            var tempEvent = AllFoldersSelectionChanged;
            if (tempEvent != null)
            {
                tempEvent.Invoke(this, EventArgs.Empty);
            }
        }

        internal void UpdateRootFolder(Project project)
        {
            // Replaces the root's folder model and raises a Name change, so bindings re-read the
            // displayed name.
            var rootFolder = this[0];
            if (rootFolder != null)
            {
                rootFolder.Folder = project.ProjectFile.RootFolder;
                rootFolder.RaisePropertyChanged("Name");
            }
        }

        internal void ClearRefreshNotifications()
        {
            // Each top-level item clears its own refresh notification.
            foreach (var item in Items)
            {
                item.ClearRefreshNotification();
            }
        }

        private void CreateNewDesignInFolder(DocumentType documentType, ProjectTreeItemViewModel item)
        {

            // The new document goes into the environment's active project, not into Project. The
            // root maps to a null custom folder.
            _services.NewDocument(_services.EnvironmentServices.ActiveProject, documentType, null, null, customFolder: !item.IsRoot ? item.Folder : null);
            
        }

        /// <summary>
        /// Re-inserts the folder at its position in a fresh depth-first flattening of the root.
        /// Example: if the tree order is Root, A, B, C and B is dropped, B is removed and then
        /// inserted at index 2. Sub-folders are then repositioned the same way.
        /// </summary>
        private void UpdateFlatCollectionAfterMove(ProjectTreeItemViewModel droppedItem, ProjectTreeItemViewModel targetItem)
        {
            FlatCollection.Remove(droppedItem);

            FlatCollection.Insert(Flatten(this[0]).IndexOf(droppedItem), droppedItem);

            foreach (var folder in droppedItem.Children.Where(i => i.IsFolder))
            {
                UpdateFlatCollectionAfterMove(folder, folder.Parent);
            }
        }

        /// <summary>
        /// Depth-first pre-order, root first, folders only. It follows the same order as
        /// LoadFlatCollection.
        /// </summary>
        private static List<ProjectTreeItemViewModel> Flatten(ProjectTreeItemViewModel root)
        {
            var result = new List<ProjectTreeItemViewModel> { root };
            var childFolders = root.Children.Where(c => c.IsFolder);
            foreach (var child in childFolders)
            {
                result.AddRange(Flatten(child));
            }
            return result;
        }

        /// <summary>
        /// The flag is set only for the duration of the loop over folder items. ProjectTreeChanged
        /// is raised once, after the loop.
        /// </summary>
        private void ToggleAllFoldersSelection(bool selected, bool raiseChange = true)
        {
            IsChangingAllFoldersSelection = true;
            foreach (var item in Items)
            {
                if (item.IsFolder)
                {
                    item.ToggleAllFoldersSelection(selected);
                }
            }
            IsChangingAllFoldersSelection = false;

            if (raiseChange)
            {
                RaiseChange();
            }
        }

        /// <summary>
        /// Recursively adds folders and, unless loadOnlyFolders is true, files the services
        /// recognise as documents. A null source folder ends the recursion. A folder is only
        /// recursed into when AddFolder returns an item.
        /// </summary>
        private void LoadFrom(ProjectTreeItemViewModel currentItem, ObservableCollection<ProjectTreeItemViewModel> parentTree,
                              IFolder sourceFolder, bool loadOnlyFolders = false)
        {
            if (sourceFolder == null)
                return;

            foreach (var item in sourceFolder.Files)
            {
                var itemAsFolder = item as Folder;
                if (itemAsFolder != null)
                {
                    // The assets folder is checked on disk and is shown only if it exists and
                    // holds at least one document-extension file at any depth.
                    if (itemAsFolder.Name.ToLowerInvariant() == Project.AssetsFolderName)
                    {
                        //NOTE: We should not show the Assets folder if not files exist.
                        var assetsFolderInfo = new System.IO.DirectoryInfo(itemAsFolder.FullName);
                        if (assetsFolderInfo.Exists && assetsFolderInfo.EnumerateFilesSafe(System.IO.SearchOption.AllDirectories, GetDocumentSearchPattern()).Any())
                        {
                            var newAssetsFolder = parentTree.AddFolder(currentItem, itemAsFolder, _services, this, false);
                            if (newAssetsFolder != null)
                            {
                                LoadFrom(newAssetsFolder, newAssetsFolder.Children, itemAsFolder, loadOnlyFolders);
                            }
                        }
                    }
                    else
                    {
                        var newFolder = parentTree.AddFolder(currentItem, itemAsFolder, _services, this, false);
                        if (newFolder != null)
                        {
                            LoadFrom(newFolder, newFolder.Children, itemAsFolder, loadOnlyFolders);
                        }
                    }
                }
                else if (!loadOnlyFolders && _services.IsDocumentFile(item.Name))
                {
                    parentTree.AddFile(currentItem, item, _services, this);
                }
            }
        }

        private IList<string> GetDocumentSearchPattern()
        {
            // Each document extension becomes a wildcard pattern. Example: ".ext" becomes "*.ext".
            return _services.DocumentTypeServices.DocumentExtensions.Select(e => "*" + e).ToArray();
        }

        /// <summary>
        /// Adds the item and then each folder below it in depth-first pre-order, skipping files.
        /// </summary>
        private void LoadFlatCollection(ProjectTreeItemViewModel projectTreeItemViewModel)
        {
            if (FlatCollection != null)
            {
                FlatCollection.Add(projectTreeItemViewModel);
                foreach (var folder in projectTreeItemViewModel.Children.Where(i => i.IsFolder))
                {
                    LoadFlatCollection(folder);
                }
            }
        }

        /// <summary>
        /// Makes every child visible, but descends only into expanded children, so the contents of
        /// collapsed branches are left unchanged.
        /// </summary>
        private void ShowSubFolders(ProjectTreeItemViewModel parent)
        {
            foreach (var item in parent.Children)
            {
                item.IsVisible = true;

                if (item.IsExpanded)
                {
                    ShowSubFolders(item);
                }
                
            }
        }

        private void CleanEmptyAndNonPersistedFolders()
        {
            // Each top-level item cleans its own sub-tree.
            foreach (var item in Items)
            {
                item.CleanEmptyAndNonPersistedFolders();
            }
        }

        #endregion
    }
}
