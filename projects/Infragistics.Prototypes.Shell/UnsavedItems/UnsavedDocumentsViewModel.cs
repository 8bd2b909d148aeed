/*
 * Drives a dialog that lists a project's unsaved open documents and lets the user save, discard or
 * cancel them. The full constructor keeps only modified or new items and wraps each one in a bound
 * item view model. It groups them by device and highlights the first one. The Project setter
 * derives Folder, Name and IsFolderSet, and the folder picker can later replace them. Save runs a
 * fixed chain of validations and then raises Done with one file action for the project and one for
 * every listed document; a failed check raises NotDone instead. DiscardAll and Cancel raise Done
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public class UnsavedDocumentsViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Base folder for a new project; the Project setter appends the project name to it.
        /// </summary>
        private readonly string _defaultSaveFolder;
        /// <summary>
        /// Every open item of the project, used only to detect name clashes with documents that are
        /// not part of this dialog.
        /// </summary>
        private readonly IEnumerable<Model.Ide.OpenItem> _allProjectOpenItems;
        /// <summary>
        /// Maps a document type to the prefix shown in the "already in use" message.
        /// </summary>
        private readonly Func<DocumentType, string> _documentPrefixResolver;
        private readonly ProjectTreeViewModel _projectTreeViewModel;
        private readonly IShellServices _shellServices;
        private System.Windows.Media.ImageSource _currentThumbnailImage;
        private Project _project;
        private string _folder;
        private bool _invokedFromCloseAction;
        private bool _closingEnvironment;
        private bool _isFolderSet;
        private string _name;

        #endregion

        #region Ctor

        /// <summary>
        /// Creates only the collection and the browse command, so _shellServices stays null and
        /// OnBind skips its event subscription when this constructor is used alone.
        /// </summary>
        public UnsavedDocumentsViewModel()
        {
            UnsavedItems = new ObservableCollection<UnsavedDocumentItemViewModel>();
            BrowseCommand = new RelayCommand(OnBrowseFolder);
        }

        public UnsavedDocumentsViewModel(IShellServices services, IThumbnailServices thumbnailServices,
                                         IFolderPickerDialog folderPickerDialog,
                                         Func<DocumentType, string> documentPrefixResolver, Project project,
                                         IEnumerable<Model.Ide.OpenItem> unsavedItems,
                                         IEnumerable<Model.Ide.OpenItem> allProjectOpenItems, string defaultSaveFolder,
                                         ProjectTreeViewModel projectTreeViewModel, bool invokedFromCloseAction,
                                         bool closingEnvironment, bool invokedFromSaveAsAction)
            : this()
        {
            _shellServices = services;
            _defaultSaveFolder = defaultSaveFolder;
            _allProjectOpenItems = allProjectOpenItems;
            _documentPrefixResolver = documentPrefixResolver;
            _projectTreeViewModel = projectTreeViewModel;
            _folderPickerDialog = folderPickerDialog;
            // The two flags are set before Project because the Project setter reads them to
            // compute IsFolderSet; _defaultSaveFolder is also needed there for new projects.
            ClosingEnvironment = closingEnvironment;
            InvokedFromCloseAction = invokedFromCloseAction;
            InvokedFromSaveAsAction = invokedFromSaveAsAction;
            // UnsavedItems is still empty here, so the Folder update inside this setter notifies
            // no items.
            Project = project;
            _projectTreeViewModel.Refresh(_shellServices, project, false, true);

            if (unsavedItems != null)
            {
                foreach (var item in unsavedItems)
                {
                    // Items that are neither modified nor new are dropped, so UnsavedItems may end
                    // up smaller than the input or empty.
                    if (item.IsModified || item.IsNew)
                    {
                        var unsavedDocumentItemViewModel = new UnsavedDocumentItemViewModel(thumbnailServices, services,
                                                                                            item, this);

                        // Each item is bound here and unbound in OnUnbind.
                        unsavedDocumentItemViewModel.Bind();

                        UnsavedItems.Add(unsavedDocumentItemViewModel);
                    }
                }
            }

            // With no items, BuildUnsavedDevices never runs, so UnsavedDevices stays null and no
            // thumbnail is set.
            if (UnsavedItems.Count > 0)
            {
                BuildUnsavedDevices(UnsavedItems);
                CurrentThumbnailImage = UnsavedItems[0].ThumbnailImage;
                // Highlighting the first item only marks it hovered when there is more than one
                // item.
                Highlight(UnsavedItems[0]);
            }
        }
        #endregion

        public ProjectTreeViewModel ProjectTreeViewModel
        {
            get { return _projectTreeViewModel; }
        }

        #region Public methods

        public RelayCommand BrowseCommand { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;

                RaisePropertyChanged("Name");
            }
        }


        /// <summary>
        /// Setting Folder tells every item that its parent folder changed and recomputes Name from
        /// the last path segment.
        /// </summary>
        public string Folder
        {
            get { return _folder; }
            set
            {
                _folder = value;

                foreach (var item in UnsavedItems)
                {
                    item.ParentFolderUpdated();
                }

                // Name becomes the text after the last separator; for a folder "root<sep>Demo"
                // that is "Demo". If there is no separator, LastIndexOf gives -1, so the start is
                // 0 and the whole string is used.
                Name = Folder.Substring(Folder.LastIndexOf(FileExtensions.Separator, StringComparison.Ordinal) + 1, Folder.Length - Folder.LastIndexOf(FileExtensions.Separator, StringComparison.Ordinal) - 1);

                RaisePropertyChanged("Folder");
            }
        }

        /// <summary>
        /// Discarding everything is offered only when the dialog was opened by a close action or by
        /// the environment shutting down.
        /// </summary>
        public bool CanDiscardAll
        {
            get { return _invokedFromCloseAction || ClosingEnvironment; }
        }

        /// <summary>
        /// Saving is allowed with no project. Otherwise the folder must be usable: either this is
        /// an existing non-loose project or a folder was set. Also, unless the project is new or
        /// holds loose files, at least one document must remain undiscarded. For example, a new
        /// project whose folder is not set yet gives false.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return Project == null ||
                       ((!Project.IsNew && !Project.IsForLooseFiles || IsFolderSet) &&
                        (Project.IsNew || Project.IsForLooseFiles || UnsavedItems.Any(x => !x.IsDiscarded)));
            }
        }

        /// <summary>
        /// With a project and at most one item, the single "Discard" label is shown; every other
        /// case shows "Discard all".
        /// </summary>
        public string DiscardAllLabel
        {
            get
            {
                return Project != null
                           ? UnsavedItems.Count <= 1 ? SR.UnsavedDialog_Discard : SR.UnsavedDialog_DiscardAll
                           : SR.UnsavedDialog_DiscardAll;
            }
        }

        public System.Windows.Media.ImageSource CurrentThumbnailImage
        {
            get
            {
                return _currentThumbnailImage;
            }
            internal set
            {
                _currentThumbnailImage = value;

                RaisePropertyChanged("CurrentThumbnailImage");
            }
        }

        /// <summary>
        /// CanSave, each item's IsEnabled and FolderUnsetTitle depend on this flag, so all of them
        /// are notified along with it.
        /// </summary>
        public bool IsFolderSet
        {
            get { return _isFolderSet; }
            set
            {
                _isFolderSet = value;

                RaisePropertyChanged("IsFolderSet");
                RaisePropertyChanged("CanSave");
                foreach (var item in UnsavedItems)
                {
                    item.RaisePropertyChanged("IsEnabled");
                }

                RaisePropertyChanged("FolderUnsetTitle");
            }
        }

        /// <summary>
        /// Loose-file projects not being closed get the "save as" title; all other cases get the
        /// new-project title.
        /// </summary>
        public string FolderUnsetTitle
        {
            get
            {
                return Project.IsForLooseFiles && !_invokedFromCloseAction
                           ? SR.UnsavedDialog_SaveAsTitle
                           : SR.UnsavedDialog_ProjectNewTitle;
            }
        }

        /// <summary>
        /// Items grouped by device display name; filled once by BuildUnsavedDevices and shrunk by
        /// DiscardDocument.
        /// </summary>
        public ObservableCollection<UnsavedDevice> UnsavedDevices { get; private set; }

        public ObservableCollection<UnsavedDocumentItemViewModel> UnsavedItems { get; private set; }

        /// <summary>
        /// Holds the outcome of the most recent validation run in Save; it is left untouched when
        /// every item is discarded.
        /// </summary>
        public SaveValidationResult ValidateResult { get; private set; }
        #endregion

        internal IEnumerable<UnsavedDocumentItemViewModel> UnsavedNotDiscardedItems
        {
            get { return UnsavedItems.Where(x => !x.IsDiscarded); }
        }

         internal IEnumerable<UnsavedDocumentItemViewModel> UnsavedDiscardedItems
        {
            get { return UnsavedItems.Where(x => x.IsDiscarded); }
        }

        internal bool InvokedFromCloseAction
        {
            get { return _invokedFromCloseAction; }
            set
            {
                _invokedFromCloseAction = value;

                RaisePropertyChanged("CanDiscardAll");
            }
        }


        internal bool InvokedFromSaveAsAction { get; set; }

        internal bool ClosingEnvironment
        {
            get { return _closingEnvironment; }
            set
            {
                _closingEnvironment = value;

                RaisePropertyChanged("CanDiscardAll");
            }
        }

        internal Project Project
        {
            get { return _project; }
            set
            {
                _project = value;

                // A new project goes under the default save folder in a subfolder named after it;
                // an existing one uses the parent folder of its project file.
                Folder = _project.IsNew
                             ? _defaultSaveFolder + FileExtensions.Separator + _project.Name
                             : _project.ProjectFile.ParentFolder.ToString();

                // The folder counts as already chosen for an existing non-loose project. A
                // loose-file project counts only when closing. A new non-loose project starts
                // unset, so the user must pick a folder before CanSave becomes true.
                IsFolderSet = !_project.IsForLooseFiles && !_project.IsNew ||
                              _project.IsForLooseFiles &&
                              (_invokedFromCloseAction || ClosingEnvironment);

                if (Project != null)
                {
                    // This overrides the Name derived by the Folder setter with the project's own
                    // name, except for new non-loose projects, which keep the last folder segment.
                    if (Project.IsForLooseFiles || !Project.IsNew)
                    {
                        Name = Project.Name;
                    }
                }

                RaisePropertyChanged("CanDiscardAll");
            }
        }

        #region Event handling

        public event EventHandler<UnsavedDocumentsResultEventArgs> Done;
        public event EventHandler<UnsavedDocumentsResultEventArgs> NotDone;

        public event EventHandler<EventArgs> FolderPickerDone;

        /// <summary>
        /// Raised when validation or the user's answer to the overwrite prompt rejects the save;
        /// Cancel, by contrast, raises Done.
        /// </summary>
        public void OnNotDone(UnsavedDocumentsResultEventArgs e)
        {
            if (NotDone != null)
                NotDone(this, e);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Keeps the displayed project name in step with renames while the view model is bound.
        /// </summary>
        public void OnProjectRenamed(ProjectActionEventArgs projectActionEventArgs)
        {
            Name = projectActionEventArgs.Project.Name;
        }

        /// <summary>
        /// Validation runs first and its callback decides the outcome. With a Yes answer, Done
        /// receives the project action and one action per item. Discarded items are included too,
        /// with their Discard flag set, so the Done handler can drop them. With any other answer,
        /// NotDone is raised.
        /// </summary>
        internal void Save()
        {
            ValidateUnsavedItems(
                result =>
                    {
                        if (result.IsYes)
                        {
                            ICollection<UnsavedDocumentResultAction> documentResults =
                                new Collection<UnsavedDocumentResultAction>();

                            var fullSavePath = Folder;

                            var unsavedProjectDocumentResultAction = new UnsavedProjectResultAction
                                                                         {
                                                                             FullSavePath = Folder,
                                                                             Name = Name
                                                                         };
                            // The project file is created at Folder, named by Name, with the
                            // project's file extension.
                            unsavedProjectDocumentResultAction.File =
                                Model.Files.File.Create(fullSavePath, 
                                    string.Empty, unsavedProjectDocumentResultAction.Name, Project.FileExtension);

                            foreach (var item in UnsavedItems)
                            {

                                // For loose files saved from a close action, RelativePath holds an
                                // absolute folder (the syntax check requires that), so it is
                                // passed as the base with only the separator as the relative part.
                                // Every other case places the file under the chosen folder at the
                                // item's relative path.
                                var newFile = _invokedFromCloseAction
                                                  ? Model.Files.File.Create(                       
                                                        Project.IsForLooseFiles
                                                        ? item.RelativePath
                                                        : fullSavePath, Project.IsForLooseFiles ? FileExtensions.Separator : item.RelativePath, item.Name, item.Item.File.Extension)
                                                  : Model.Files.File.Create(                       
                                                        fullSavePath, item.RelativePath, item.Name, item.Item.File.Extension);

                                // The new file's content is set to a repository reference built
                                // for that file.
                                newFile.Content = _shellServices.EnvironmentServices.RepositoryServices.BuildReference(newFile);

                                var documentResult = new UnsavedDocumentResultAction
                                                         {
                                                             Discard = item.IsDiscarded,
                                                             Item = item.Item,
                                                             FullSavePath = item.FullPath,
                                                             File = newFile,
                                                             Name = item.Name
                                                         };

                                documentResults.Add(documentResult);
                            }
                            if (Done != null)
                                Done(this, UnsavedDocumentsResultEventArgs.Save(unsavedProjectDocumentResultAction,
                                                                                documentResults));
                        }
                        else
                        {
                            OnNotDone(UnsavedDocumentsResultEventArgs.Cancel);
                        }
                    });
        }

        /// <summary>
        /// All items are marked discarded before the result list is built, so every action carries
        /// Discard = true. No File or save path is set, because nothing is written.
        /// </summary>
        internal void DiscardAll()
        {
            foreach (var item in UnsavedItems)
            {
                item.IsDiscarded = true;
            }

            ICollection<UnsavedDocumentResultAction> documentResults = new Collection<UnsavedDocumentResultAction>();

            foreach (var item in UnsavedItems)
            {
                var documentResult = new UnsavedDocumentResultAction
                                         {
                                             Discard = item.IsDiscarded,
                                             Item = item.Item,
                                             Name = item.Name
                                         };

                documentResults.Add(documentResult);
            }
            if (Done != null)
                Done(this, UnsavedDocumentsResultEventArgs.DiscardAll(documentResults));
        }

        /// <summary>
        /// User cancellation goes through Done with the Cancel result, not through NotDone.
        /// </summary>
        internal void Cancel()
        {
            if (Done != null)
                Done(this, UnsavedDocumentsResultEventArgs.Cancel);
        }

        /// <summary>
        /// Exactly one item is marked hovered when several are listed; with a single item none is,
        /// since the condition needs a count above one.
        /// </summary>
        internal void Highlight(UnsavedDocumentItemViewModel unsavedItem)
        {
            foreach (var item in UnsavedItems)
            {
                item.IsHovered = UnsavedItems.Count > 1 && item == unsavedItem;
            }
        }

        /// <summary>
        /// The check reads IsDiscarded, so the given item counts as discarded only if its flag is
        /// set before this call. When every item is discarded, Save runs right away; validation
        /// then short-circuits to Yes and Done is raised before the item is removed from its device
        /// group.
        /// </summary>
        internal void DiscardDocument(UnsavedDocumentItemViewModel unsavedDocumentItemViewModel)
        {
            if (UnsavedItems.All(x => x.IsDiscarded))
            {
                Save();
            }

            var unsavedDevice = UnsavedDevices.FirstOrDefault(x => x.UnsavedItems.Contains(unsavedDocumentItemViewModel));

            if (unsavedDevice != null)
            {
                unsavedDevice.UnsavedItems.Remove(unsavedDocumentItemViewModel);

                // A device group left with no items is removed so the list does not show an empty
                // heading.
                if (unsavedDevice.UnsavedItems.Count == 0)
                {
                    UnsavedDevices.Remove(unsavedDevice);
                }
            }
        }

        #endregion

        #region Protected methods

        protected override void OnBind()
        {
            base.OnBind();

            if (_shellServices != null)
            {
                _shellServices.EventAggregator.GetEvent<ProjectRenamedEvent>().Subscribe(OnProjectRenamed);
            }
        }

        /// <summary>
        /// Unsubscribes before tearing down the items. Then it unbinds each item (each was bound in
        /// the constructor) and clears the list, so the view model holds no items after unbinding.
        /// </summary>
        protected override void OnUnbind()
        {
            if (_shellServices != null)
            {
                _shellServices.EventAggregator.GetEvent<ProjectRenamedEvent>().Unsubscribe(OnProjectRenamed);
            }

            foreach (var item in UnsavedItems)
            {
                item.Unbind();
            }

            UnsavedItems.Clear();

            base.OnUnbind();
        }

        #endregion

        #region Private methods

        private readonly IFolderPickerDialog _folderPickerDialog;

        [LocalizationRequired(false)]
        private void OnBrowseFolder()
        {
            // Opens the picker at the current Folder; its result arrives in OnFolderSelected.
            _folderPickerDialog.Show(SR.FolderPicker_PickProjectFolder, Folder, _shellServices.EventAggregator,
                                     OnFolderSelected, false);
        }

        #region Folder picker folder selection

        [LocalizationRequired(false)]
        private void OnFolderSelected(FolderPickerResultEventArgs result)
        {
            if (result.IsOk)
            {
                // Asks whether the picked folder already lies inside some project.
                var currentFolderContainingProject =
                    _shellServices.GetParentProject(new Folder {Name = result.Folder});

                // With no enclosing project, the picked folder is used as is and the tree's root
                // node is renamed to it.
                if (currentFolderContainingProject == null)
                {
                    Folder = result.Folder;
                    IsFolderSet = true;

                    _projectTreeViewModel[0].Name = result.Folder;
                }
                else
                {
                    // With an enclosing project, the folder snaps to that project's root and the
                    // name to its name, so documents are saved into that project.
                    IsFolderSet = true;
                    Folder = currentFolderContainingProject.ProjectFile.RootFolder.FullName;
                    Name = currentFolderContainingProject.Name;
                }

                foreach (var item in UnsavedNotDiscardedItems)
                {
                    // Changing the folder per item stays enabled only when no other project
                    // encloses the pick, or when the enclosing project is this same one, compared
                    // by project file full name.
                    item.IsChangeFolderEnabled = (currentFolderContainingProject == null || currentFolderContainingProject.ProjectFile.FullName == Project.ProjectFile.FullName);

                    if (currentFolderContainingProject != null && currentFolderContainingProject.ProjectFile.FullName != Project.ProjectFile.FullName)
                    {
                        // When another project encloses the pick, each item's relative path is
                        // prefixed with the pick's path relative to that project's root. Nothing
                        // is prefixed when that relative path is the separator, meaning the pick
                        // is the root itself.
                        var newFileRelativePath = FileExtensions.MakeRelativePath(currentFolderContainingProject.ProjectFile.RootFolder.FullName, result.Folder);
                        if (newFileRelativePath != FileExtensions.Separator)
                        {
                            item.RelativePath = newFileRelativePath + item.RelativePath;
                        }
                    }
                }
            }
            
            // This runs on every result, including a cancelled pick, so the tree selection is
            // always cleared and FolderPickerDone is always raised.
            _projectTreeViewModel.UnselectAllFolders(false);

            if (FolderPickerDone != null)
            {
                FolderPickerDone(this, EventArgs.Empty);
            }
        }

        #endregion

        
        #region Validations

        /// <summary>
        /// Checks run in a fixed order: path, project name length, document names, duplicates
        /// within the dialog, clashes with other open items, then existing files on disk. The first
        /// failure sets ValidateResult, shows its own warning, answers No and stops, so only one
        /// problem is reported per attempt.
        /// </summary>
        private void ValidateUnsavedItems(Action<NotificationResultEventArgs> callback)
        {
            // When every item is discarded, nothing will be written, so all checks are skipped and
            // the answer is Yes.
            var renameAllDocuments = UnsavedItems != null && UnsavedItems.Count > 0 &&
                                     UnsavedItems.FirstOrDefault(x => !x.IsDiscarded) == null;

            if (renameAllDocuments)
            {
                callback(NotificationResultEventArgs.Yes);
                return;
            }

            if (!ValidateProjectPath())
            {
                ValidateResult = SaveValidationResult.PathTooLong;
                callback(NotificationResultEventArgs.No);
                return;
            }

            if (!ValidateProjectName())
            {
                ValidateResult = SaveValidationResult.ProjectNameTooLong;
                callback(NotificationResultEventArgs.No);
                return;
            }

            if (!ValidateProjectFilesSyntax())
            {
                ValidateResult = SaveValidationResult.DocumentNameNotValid;
                callback(NotificationResultEventArgs.No);
                return;
            }

            if (!ValidateRepeatedProjectFilesNames())
            {
                ValidateResult = SaveValidationResult.DocumentNameRepeated;
                callback(NotificationResultEventArgs.No);
                return;
            }

            if (!ValidateOpenProjectFiles())
            {
                ValidateResult = SaveValidationResult.DocumentNameAlreadyInUse;
                callback(NotificationResultEventArgs.No);
                return;
            }

            // ValidateResult is set to Succeeded before the disk check, so a No from the overwrite
            // prompt still leaves it at Succeeded.
            ValidateResult = SaveValidationResult.Succeeded;

            ValidateExistingProjectFiles(callback);
        }

        /// <summary>
        /// Walks only undiscarded items and returns false at the first bad one, after a warning
        /// naming it. An item must have a non-empty, valid name, and its name plus extension
        /// appended to Folder must pass the length check. Its relative path must also suit the
        /// project kind.
        /// </summary>
        private bool ValidateProjectFilesSyntax()
        {
            foreach (var itemViewModel in UnsavedNotDiscardedItems)
                {
                    if (string.IsNullOrEmpty(itemViewModel.Name))
                    {
                        _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_DocumentsNameRequired);
                        return false;
                    }

                    if (!FileExtensions.IsValidFileName(itemViewModel.Name))
                    {
                        _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentNameNotValid(itemViewModel.Name));
                        return false;
                    }

                    string currentPath = Folder + FileExtensions.Separator + itemViewModel.Name + itemViewModel.Item.File.Extension;

                    if (!FileExtensions.IsValidFileLength(currentPath))
                    {
                        _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentNameExceedsAllowedLength(itemViewModel.Name));
                        return false;
                    }

                    // For loose files, RelativePath must be a non-empty valid absolute path or
                    // exactly the separator; any other value fails.
                    if (itemViewModel.Item.Project.IsForLooseFiles)
                    {
                        if (!string.IsNullOrEmpty(itemViewModel.RelativePath) && FileExtensions.IsValidAbsolutePath(itemViewModel.RelativePath) || itemViewModel.RelativePath == FileExtensions.Separator)
                        {
                            continue;
                        }

                        _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentPathNotValid(itemViewModel.Name, itemViewModel.RelativePath));
                        return false;
                    }

                    // For project files, an empty or invalid relative path fails unless it equals
                    // the separator, which stands for the project root.
                    if (string.IsNullOrEmpty(itemViewModel.RelativePath) || !FileExtensions.IsValidRelativePath(itemViewModel.RelativePath))
                    {
                        if (itemViewModel.RelativePath != FileExtensions.Separator)
                        {
                            _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentPathNotValid(itemViewModel.Name, itemViewModel.RelativePath));
                            return false;
                        }
                    }
                }

            return true;
        }

        /// <summary>
        /// Only new items are checked against the disk; each one whose target file exists is listed
        /// by relative path and name, one per line. If any exist, the user's Yes/No/Cancel answer
        /// is passed to the callback, and Save continues only on Yes. If none exist, the answer is
        /// Yes.
        /// </summary>
        private void ValidateExistingProjectFiles(Action<NotificationResultEventArgs> callback)
        {
            var existingItems = string.Empty;

            foreach (var itemViewModel in UnsavedNotDiscardedItems)
            {
                if (itemViewModel.Item.IsNew)
                {
                    var fullPath = itemViewModel.FullPathWithSeparator + itemViewModel.Name + itemViewModel.Item.File.Extension;
                    if (System.IO.File.Exists(fullPath))
                    {
                        existingItems += string.IsNullOrEmpty(existingItems) ? itemViewModel.RelativePathWithSeparator + itemViewModel.Name : Environment.NewLine + itemViewModel.RelativePathWithSeparator + itemViewModel.Name;
                    }
                }
            }

            if (!string.IsNullOrEmpty(existingItems))
            {
                _shellServices.NotificationServices.Show(NotificationType.YesNoCancel,
                                                          SR.UnsavedDialog_ErrorFilesAlreadyExist + 
                                                          Environment.NewLine + Environment.NewLine +
                                                          existingItems, callback);
            }
            else
            {
                callback(NotificationResultEventArgs.Yes);
            }
        }

        /// <summary>
        /// Fails when an undiscarded item would take the same target as another open item of the
        /// project. Other new items are compared by relative path exactly. Saved items are compared
        /// by full path after lower-casing, so "A.x" and "a.x" clash.
        /// </summary>
        private bool ValidateOpenProjectFiles()
        {
            var errorString = string.Empty;

            if (_allProjectOpenItems != null && _allProjectOpenItems.Any())
            {
                foreach (var unsavedItem in UnsavedNotDiscardedItems)
                {
                    var unsavedItemPath = unsavedItem.FullPathWithSeparator;

                    var existingItem = _allProjectOpenItems.FirstOrDefault(x => x != unsavedItem.Item && (
                                                                                                             ( x.IsNew && x.File.RelativePath == unsavedItem.RelativePathWithSeparator + unsavedItem.Name + unsavedItem.Item.File.Extension) ||
                                                                                                             ( !x.IsNew && x.File.FullName.ToLowerSafe() == (unsavedItemPath + unsavedItem.Name + unsavedItem.Item.File.Extension).ToLowerSafe())));

                    // A clash with an item that is being discarded in this dialog is ignored,
                    // since that item will not stay open.
                    if (existingItem != null 
                        && !UnsavedDiscardedItems.Any(x => x.Item == existingItem))
                    {
                        // Each clash adds one line, giving the document-type prefix, the item's
                        // relative path and name, and the other item's name (if new) or full path.
                        var documentPrefix = _documentPrefixResolver(unsavedItem.Item.DocumentType);
                        errorString +=
                            Environment.NewLine +
                            SR.UnsavedDialog_ErrorDocumentInUse(documentPrefix, unsavedItem.RelativePath,
                                                     unsavedItem.Name, existingItem.IsNew ? existingItem.Name : existingItem.File.FullName)
                            ;
                    }
                }
            }

            if (!string.IsNullOrEmpty(errorString))
            {
                _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentsAlreadyInUse + Environment.NewLine + errorString);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds undiscarded items whose relative path, name and extension repeat once lower-cased,
        /// and lists each path once. The HashSet key leaves out the extension and keeps case. So
        /// the same name with two extensions is listed once, while names differing only in case are
        /// listed separately.
        /// </summary>
        private bool ValidateRepeatedProjectFilesNames()
        {
            var existingItems = new HashSet<string>();
            var errorText = string.Empty;

            foreach (var unsavedItem in UnsavedNotDiscardedItems.OrderBy(x => x.RelativePath + x.Name + x.Item.File.Extension).WhereRepeated(r => (r.RelativePathWithSeparator + r.Name + r.Item.File.Extension).ToLowerSafe()))
            {
                var newItemPath = unsavedItem.RelativePathWithSeparator + unsavedItem.Name;

                if (!existingItems.Contains(newItemPath))
                {
                    existingItems.Add(newItemPath);
                    errorText += string.IsNullOrEmpty(newItemPath)
                                     ? newItemPath
                                     : Environment.NewLine + newItemPath;
                }
            }

            if (!string.IsNullOrEmpty(errorText))
            {
                _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorEachProjectFileMustHaveADifferentName(errorText));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only non-loose projects are checked. Their folder must be a non-empty valid absolute
        /// path and writable; both failures show the same message with the folder.
        /// </summary>
        private bool ValidateProjectPath()
        {
            if (!Project.IsForLooseFiles)
            {
                if (string.IsNullOrEmpty(Folder) || !FileExtensions.IsValidAbsolutePath(Folder))
                {
                    _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorProjectPathNotValid(Folder));
                    return false;
                }

                if (!FileExtensions.IsWritablePath(Folder))
                {
                    _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorProjectPathNotValid(Folder));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The project file path built from Folder, Name and the project extension must pass the
        /// length check; this applies to every project kind. The warning names only the folder.
        /// </summary>
        private bool ValidateProjectName()
        {
            var fullFileName = Path.Combine(Folder, Name + Project.FileExtension);
            if (!FileExtensions.IsValidFileLength(fullFileName))
            {
                _shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorProjectPathNotValid(Folder));
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Groups items by device display name in first-seen order, taking each group's Device from
        /// its first item. Items on devices A, B, A give two groups: A with two items and B with
        /// one.
        /// </summary>
        private void BuildUnsavedDevices(IEnumerable<UnsavedDocumentItemViewModel> unsavedItems)
        {
            UnsavedDevices = new ObservableCollection<UnsavedDevice>();

            foreach (var unsavedItem in unsavedItems)
            {
                var existingDevice = UnsavedDevices.FirstOrDefault(x => x.DeviceDisplayName == unsavedItem.DeviceDisplayName);

                if (existingDevice == null)
                {
                    var newUnsavedDevice = new UnsavedDevice
                    {
                        Device = unsavedItem.Device,
                        DeviceDisplayName = unsavedItem.DeviceDisplayName,
                        UnsavedItems =
                            new ObservableCollection<UnsavedDocumentItemViewModel>
                                {
                                    unsavedItem
                                }
                    };

                    existingDevice = newUnsavedDevice;
                    UnsavedDevices.Add(existingDevice);
                }
                else
                {
                    existingDevice.UnsavedItems.Add(unsavedItem);
                }
            }
        }

        #endregion
    }
}
