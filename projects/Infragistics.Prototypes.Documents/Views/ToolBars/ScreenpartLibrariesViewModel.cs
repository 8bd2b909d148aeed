/*
 * Backs the screenpart libraries toolbar section with two name-sorted lists and an optional
 * pending import panel (NewLibrary). The global list holds libraries available in the global
 * folder, and the project list holds libraries already imported into the project. Picking a global
 * entry, or browsing for a file, opens a NewLibraryViewModel. That panel is given Absorb, which
 * imports asynchronously into a target folder and inserts the result, with undo data, into the
 * project list. Both lists are reloaded when the global folder changes, and when the active
 * document changes while the view is active. Transient state (the pending panel and undo flags) is
 * cleared on expander toggles, active document changes and successful imports.
 */
#region Using directives

using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.ScreenpartLibraries;
using System.Runtime.CompilerServices;

#endregion

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ScreenpartLibrariesViewModel : ViewModelBase
    {
        #region Members

        /// <summary>
        /// Raised after a successful import, and after every undo attempt whether or not it
        /// succeeds.
        /// </summary>
        public event EventHandler LibraryChanged;
        /// <summary>
        /// Raised each time Import opens or replaces the pending import panel.
        /// </summary>
        public event EventHandler NewLibrarySectionShown;
        private readonly ViewDesignerServices _services;
        private readonly Project _project;
        private bool _isLibrariesAvailableExpanded;
        private readonly GlobalFolderViewModel _globalFolder;
        private ObservableCollection<GlobalLibraryViewModel> _globalLibraries;
        private ObservableCollection<ProjectLibraryViewModel> _projectLibraries;
        private bool _isExpanded;
        private IShellServices _shellServices;
        /// <summary>
        /// The pending import panel. A non-null value is what IsAddingLibrary reports.
        /// </summary>
        private NewLibraryViewModel _newLibrary;
        /// <summary>
        /// True only while Absorb is awaiting the import service.
        /// </summary>
        private bool _isWaiting;

        #endregion // Members

        #region Constructor

        public ScreenpartLibrariesViewModel(Project project, ViewDesignerServices services, IShellServices shellServices)
        {
            _project = project;
            _services = services;
            _shellServices = shellServices;
            Browse = new RelayCommand(OnBrowse);
            ToggleExpand = new DelegateCommand(OnToggleExpand);
            BrowseCommunity = new RelayCommand(OnBrowseCommunity);

            _globalLibraries = new ObservableCollection<GlobalLibraryViewModel>();
            _projectLibraries = new ObservableCollection<ProjectLibraryViewModel>();

            // The lists are filled before _globalFolder exists. Later global folder changes reload
            // only the global list.
            LoadGlobalLibraries();
            LoadProjectLibraries();

            _globalFolder = new GlobalFolderViewModel(shellServices, services.ScreenpartLibraryServices);

            _globalFolder.GlobalFolderChanged += (o, e) =>
            {
                LoadGlobalLibraries();
            };

            // The available section starts expanded only when there is something to import and
            // nothing is imported yet. For example, 3 global and 0 project libraries gives true,
            // while 3 and 2 gives false, and 0 global gives false.
            IsLibrariesAvailableExpanded = GlobalLibraries.Count > 0 && ProjectLibraries.Count == 0;
        }



        #endregion // Constructor

        #region Public Properties

        public GlobalFolderViewModel GlobalFolder
        {
            get { return _globalFolder; }
        }

        public NewLibraryViewModel NewLibrary
        {
            get { return _newLibrary; }
            // IsAddingLibrary is derived from NewLibrary, so it is notified here too.
            set { SetValue(ref _newLibrary, value, "NewLibrary", "IsAddingLibrary"); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetValue(ref _isWaiting, value, "IsWaiting"); }
        }

        public bool IsAddingLibrary
        {
            get { return NewLibrary != null; } 
        }

        public ObservableCollection<ProjectLibraryViewModel> ProjectLibraries
        {
            get { return _projectLibraries; }
        }

        public ObservableCollection<GlobalLibraryViewModel> GlobalLibraries
        {
            get { return _globalLibraries; }
        }

        /// <summary>
        /// This is derived and not notified automatically. Every method here that changes either
        /// collection raises "HasLibraries" itself.
        /// </summary>
        public bool HasLibraries
        {
            get { return GlobalLibraries.Count > 0 || ProjectLibraries.Count > 0; }
        }

        public ICommand Browse { get; private set; }
        public ICommand BrowseCommunity { get; private set; }
        public ICommand ToggleExpand { get; private set; }

        public bool IsLibrariesAvailableExpanded
        {
            get { return _isLibrariesAvailableExpanded; }
            set { SetValue(ref _isLibrariesAvailableExpanded, value, "IsLibrariesAvailableExpanded"); }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // Transient state is cleared only on a real change, and before the new value is
                // stored. A panel is therefore already gone when the IsExpanded notification
                // fires.
                if (_isExpanded != value)
                {
                    // The expander state is changing, revert transient visuals.
                    ClearTransientState();
                }

                SetValue(ref _isExpanded, value, "IsExpanded");
            }
        }

        #endregion // Public Properties

        #region Private Methods

        protected override void OnBind()
        {
            base.OnBind();

            // The subscription lives only between bind and unbind. OnUnbind removes it before
            // calling the base, mirroring this order.
            _services.EnvironmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>()
                    .Subscribe(OnActiveDocumentChanged);
        }

        protected override void OnUnbind()
        {
            _services.EnvironmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>()
                    .Unsubscribe(OnActiveDocumentChanged);

            base.OnUnbind();
        }

        private static int LibraryComparison(File lib1, File lib2)
        {
            // Compares full names ordinally, ignoring case. For example, "alpha.smi" sorts before
            // "Beta.smi", and the result is positive when lib1 sorts after lib2.
            return string.Compare(lib1.Name, lib2.Name, StringComparison.OrdinalIgnoreCase);
        }

        private void OnToggleExpand()
        {
            IsExpanded = !IsExpanded;
        }
        
        private void OnBrowse()
        {
            // Validation runs before analytics and the file dialog, so an unsaved or loose-file
            // project never shows the dialog.
            if (!ValidateImportAvailable())
            {
                return;
            }

            AnalyticsTracker.Track(AnalyticsTracker.CScreenpartsToolbox,
                AnalyticsTracker.AScreenpartLibraryFileBrowse);

            var chosenSmiFile = _services.ScreenpartLibraryServices.Browse();
            // A null result means nothing was chosen, and nothing happens.
            if (chosenSmiFile != null)
            {
                // A null result means the file could not be opened or copied into the global
                // folder, which produces the warning below.
                File fileInGlobalFolder = _services.ScreenpartLibraryServices.InlcudeInGlobalLookupLocation(chosenSmiFile);
                if (fileInGlobalFolder != null)
                {
                    // Only a returned file that differs from the chosen one is inserted into the
                    // sorted global list.
                    if (fileInGlobalFolder != chosenSmiFile)
                    {
                        InsertIntoGlobalLibraries(fileInGlobalFolder);
                    }

                    // The chosen file's name without extension is passed on as the original file
                    // name for the panel.
                    Import(fileInGlobalFolder, chosenSmiFile.NameWithoutExtension);
                }
                else
                {
                    _shellServices.NotificationServices.WarningPopup(
                        SR.Error_UnableToOpenOrCopyLibraryFile(chosenSmiFile.Name, GlobalFolder.Location));
                }
            } 
        }


        private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs obj)
        {
            // Refresh libraries, in case the project library was saved.
            if (_services.IsViewCurrentlyActive)
            {
                // Reloading rebuilds both lists, so entries lose any undo data they carried.
                LoadGlobalLibraries();
                LoadProjectLibraries();
            }

            // Clear transient state, the view might have moved and such.
            ClearTransientState();
        }

        /// <summary>
        /// Clears transient state such as new libraries to add, or enabled undo commands.
        /// </summary>
        private void ClearTransientState()
        {
            // The old panel is unbound before the reference is dropped.
            if (NewLibrary != null)
            {
                NewLibrary.Unbind();
                NewLibrary = null;
            }

            // Undo for an import stays available only until the next transient clear.
            ProjectLibraries.ForEach(lib => lib.IsUndoEnabled = false);
        }


        /// <summary>
        /// A one-argument call binds to this overload rather than the optional-parameter one, and
        /// it forwards a null original name.
        /// </summary>
        private void Import(File fileInGlobalFolder)
        {
            Import(fileInGlobalFolder, null);
        }

        /// <summary>
        /// Checks a new (unsaved) project first, then a loose-file project. Each failure shows its
        /// warning and returns false.
        /// </summary>
        private bool ValidateImportAvailable()
        {
            if (_project.IsNew)
            {
                _shellServices.NotificationServices.WarningPopup("Please save your project before importing screenpart libraries.");
                return false;
            }

            if (_project.IsForLooseFiles)
            {
                _shellServices.NotificationServices.WarningPopup("Import is not supported on a loose file, please create a project.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation is repeated here because this path is also reached from global library
        /// entries, not only from OnBrowse.
        /// </summary>
        private void Import(File fileInGlobalFolder, string originalFileName = null)
        {
            if (!ValidateImportAvailable())
            {
                return;
            }

            // The expand animation plays only when no panel was showing. Replacing an open panel
            // skips it.
            bool alreadyOpen = NewLibrary != null;

            // The panel receives Absorb and ClearTransientState as its callbacks.
            NewLibrary = new NewLibraryViewModel(_shellServices, _project, fileInGlobalFolder, originalFileName, Absorb, ClearTransientState);
            NewLibrary.Bind();
            NewLibrary.Focus(autoSelect: true);

            if(!alreadyOpen)
                NewLibrary.DoAnimateExpand();

            if (this.NewLibrarySectionShown != null)
            {
                this.NewLibrarySectionShown(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With no undo data, nothing is removed, but LibraryChanged is still raised. On failure,
        /// the entry stays and its undo is switched off so it cannot be retried.
        /// </summary>
        private void UndoImport(ProjectLibraryViewModel projectLibrary)
        {
            IImportScreenpartLibraryUndo undoData = projectLibrary.UndoData;
            if (undoData != null)
            {
                if (undoData.TryUndoImport())
                {
                    ProjectLibraries.Remove(projectLibrary);
                    RaisePropertyChanged("HasLibraries");

                    AnalyticsTracker.Track(
                        AnalyticsTracker.CScreenpartsToolbox,
                        AnalyticsTracker.AScreenpartLibraryImportUndoOk);
                }
                else
                {
                    projectLibrary.IsUndoEnabled = false;

                    AnalyticsTracker.Track(
                        AnalyticsTracker.CScreenpartsToolbox,
                        AnalyticsTracker.AScreenpartLibraryImportUndoError);

                    _shellServices.NotificationServices.WarningPopup(SR.Error_MergeLibraryUndoImport);
                }
            }

            RaiseLibraryChanged();
        }

        private async void Absorb(File fileInGlobalFolder, Folder targetFolder)
        {
            try
            {
                // IsWaiting is reset right after the await and again in finally, so it is cleared
                // even if the import throws.
                IsWaiting = true;

                var importedFilesResult = await _services.ScreenpartLibraryServices.Import(_project,
                                                                                           fileInGlobalFolder,
                                                                                           targetFolder);

                IsWaiting = false;

                if (importedFilesResult.Status == ImportResultStatus.Success)
                {
                    // Clearing first switches off undo on the existing entries. The new entry,
                    // carrying this import's undo data, is added afterwards.
                    ClearTransientState();

                    // sucessfully imported the files
                    InsertIntoProjectLibraries(targetFolder, importedFilesResult.Undo);

                    RaiseLibraryChanged();

                    AnalyticsTracker.Track(AnalyticsTracker.CScreenpartsToolbox, 
                        AnalyticsTracker.AScreenpartLibraryImportOk,
                        importedFilesResult.ImportedFileCount);
                }
                else
                {
                    AnalyticsTracker.TrackWithCustomLabel(
                        AnalyticsTracker.CScreenpartsToolbox,
                        AnalyticsTracker.AScreenpartLibraryImportError,
                        importedFilesResult.Status.ToString());

                    // Statuses not listed below are only tracked and show no popup.
                    switch(importedFilesResult.Status)
                    {
                        // Both version mismatches show the same update message.
                        case ImportResultStatus.DbVersionIncompatible:
                        case ImportResultStatus.ProtocolIncompatible:
                            _shellServices.NotificationServices.WarningPopup(
                                "The library was created with a newer version of Indigo, please update Indigo and try again.");
                            break;
                        case ImportResultStatus.PackEmpty:
                            _shellServices.NotificationServices.WarningPopup(
                                "Can't find any screenparts in the selected library.");
                            break;
                        // All unpack-type failures report the same library file message.
                        case ImportResultStatus.PackMalformed:
                        case ImportResultStatus.PackNotFound:
                        case ImportResultStatus.ApplicationError:
                        case ImportResultStatus.ProjectIsReadonly:
                            _shellServices.NotificationServices.WarningPopup(
                                SR.Error_UnableToUnpackLibraryFile(fileInGlobalFolder.FullName));
                            break;
                        case ImportResultStatus.PreparedLibraryLoadError:
                        case ImportResultStatus.InvalidDore:
                            _shellServices.NotificationServices.WarningPopup(
                                SR.Error_InternalLibraryImport(fileInGlobalFolder.FullName));
                            break;
                        case ImportResultStatus.DestinationProjectConflict:
                            _shellServices.NotificationServices.WarningPopup(
                                SR.Error_MergeLibraryImport(fileInGlobalFolder.FullName, targetFolder.FullName));
                            break;
                    }
                }
            }
            finally
            {
                IsWaiting = false;
            }
        }

        private void RaiseLibraryChanged()
        {
            // No event is raised when nothing is subscribed.
            if (this.LibraryChanged != null)
            {
                this.LibraryChanged(this, EventArgs.Empty);
            }
        }


        private void OnBrowseCommunity()
        {
            AnalyticsTracker.Track(AnalyticsTracker.CScreenpartsToolbox, 
                AnalyticsTracker.AScreenpartLibraryCommunityBrowse);

            _shellServices.BrowseCommunity();
        }

        private void LoadProjectLibraries()
        {
            // The list is rebuilt sorted by NameWithoutExtension. Each entry gets null undo data.
            ProjectLibraries.Clear();

            _project.GetLibraryFolders().OrderBy(folder => folder.NameWithoutExtension)
                                        .ForEach(folder => 
                                            ProjectLibraries.Add(new ProjectLibraryViewModel(folder, UndoImport, null)));

            RaisePropertyChanged("HasLibraries");
        }

        private void LoadGlobalLibraries()
        {
            GlobalLibraries.Clear();

            // Each entry is given Import as its callback.
            _services.ScreenpartLibraryServices.GetAvailableLibraries().OrderBy(lib => lib.NameWithoutExtension)
                                                                     .ForEach(lib =>
                                                                         GlobalLibraries.Add(new GlobalLibraryViewModel(
                                                                                                    lib, this.Import)));

            RaisePropertyChanged("HasLibraries");
        }

        private void InsertIntoGlobalLibraries(File fileInGlobalFolder)
        {
            int lib1Index = 0;
            // A linear scan finds the first entry whose name sorts after the new file. For
            // example, in [Alpha, Delta], inserting "Charlie" compares Alpha (negative), then
            // Delta (positive), and inserts at index 1.
            for (; lib1Index < _globalLibraries.Count; lib1Index++)
            {
                if (LibraryComparison(_globalLibraries[lib1Index].File, fileInGlobalFolder) > 0)
                {
                    _globalLibraries.Insert(lib1Index, new GlobalLibraryViewModel(fileInGlobalFolder, this.Import));
                    break;
                }
            }

            // The index reaches Count only when no entry sorted after the new file, so the file is
            // appended. After an Insert the Count has grown, so this cannot add the file twice.
            if (lib1Index == GlobalLibraries.Count)
            {
                GlobalLibraries.Add(new GlobalLibraryViewModel(fileInGlobalFolder, this.Import));
            }

            RaisePropertyChanged("HasLibraries");
        }

        private void InsertIntoProjectLibraries(Folder libraryFolder, IImportScreenpartLibraryUndo undoData)
        {
            var projectLibraryViewModel = new ProjectLibraryViewModel(libraryFolder, UndoImport, undoData);

            int lib1Index = 0;
            // Same sorted insert as for global libraries. An entry with an equal name compares as
            // zero, so the new entry goes after it.
            for (; lib1Index < _projectLibraries.Count; lib1Index++)
            {
                if (LibraryComparison(_projectLibraries[lib1Index].Folder, libraryFolder) > 0)
                {
                    _projectLibraries.Insert(lib1Index, projectLibraryViewModel);
                    break;
                }
            }

            if (lib1Index == ProjectLibraries.Count)
            {
                ProjectLibraries.Add(projectLibraryViewModel);
            }

            // Highlights the newly inserted entry.
            projectLibraryViewModel.DoHighlight();
            RaisePropertyChanged("HasLibraries");
        }

        #endregion // Private Methods

    }
}
