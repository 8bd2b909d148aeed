/*
 * Drives an export dialog that turns project screens and storyboards into PNG images, a single
 * PDF, or the project files with their assets. The constructor builds one ProjectFileViewModel per
 * eligible document from the caller's selection, wires their property changes so CanExecuteExport
 * is re-raised, and picks a default folder and file name. Changing ExportType rebuilds or clears
 * screen states through UpdateViewStates, which remembers ticked states while in Files mode.
 * OnExport collects the selection, predicts the output names, asks the services to confirm
 * overwrites, then calls the matching export service and closes. Close unbinds before running the
 * close action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.IClientServices;
using Infragistics.Prototypes.Shell.Controls.FolderPicker;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class ProjectHomeExportViewModel : ViewModelBase
    {
        private const string ZipFileExtension = ".zip";
        private const string PdfFileExtension = ".pdf";

        private readonly Project _project;
        private readonly IShellServices _services;
        /// <summary>
        /// Caller's selection keyed by document: a null or empty id list means the whole document
        /// was chosen, otherwise only the listed state ids.
        /// </summary>
        private readonly IDictionary<DocRef, IEnumerable<string>> _selectedFiles;
        /// <summary>
        /// Every document the dialog may read; OnExport also loads content from it for related
        /// views outside the selection.
        /// </summary>
        private readonly IList<ProjectFileViewModel> _allDocuments;

        private readonly bool _exportAll;
        private readonly Action _closeAction;

        private string _exportFolderName;
        private List<ProjectFileViewModel> _projectFiles;
        private bool _zipContents;
        private string _fileName;
        private bool _includeAnnotations;
        /// <summary>
        /// Screen states ticked when the dialog last switched into Files mode, keyed by document;
        /// read when switching back to Png or Pdf.
        /// </summary>
        private Dictionary<DocRef, IEnumerable<string>> _lastViewsSelection;
        /// <summary>
        /// Png is the starting mode, so UpdateViewStates reads _lastViewsSelection only after a
        /// switch into Files has filled it.
        /// </summary>
        private ExportTypes _exportType = ExportTypes.Png;

        #region Nested Types

        public enum ExportTypes
        {
            Pdf,
            Png,
            Files
        }

        #endregion

        public ProjectHomeExportViewModel(Project project, IDictionary<DocRef, IEnumerable<string>> selectedFiles, bool exportAll, Action closeAction, IShellServices services, IList<ProjectFileViewModel> allDocuments)
        {
            ExportCommand = new RelayCommand(OnExport);
            PickFolderCommand = new DelegateCommand(OnPickFolder);
            SaveProjectCommand = new DelegateCommand(OnSaveProject);

            this._project = project;
            _closeAction = closeAction;
            this._services = services;
            _selectedFiles = selectedFiles;
            _allDocuments = allDocuments;
            this._exportAll = exportAll;

            // Files load first because SetDefaultFileNames picks its default name from how many
            // files were loaded.
            LoadProjectFiles(services);
            
            // Writes the backing fields directly, raising no change notifications for folder or
            // name.
            SetDefaultFileNames();
            RaisePropertyChanged("ExportAll");
            RaisePropertyChanged("ExportDialogTitle");
            RaisePropertyChanged("ExportFileAndAssetsRadioText");
            // Registered after the default name exists; ValidateFileName reads the current folder,
            // name and extension on each run.
            AddValidation("FileName", ValidateFileName);
            Bind();
        }
        
        public bool IsPdfExportEnabled
        {
            get { return Features.SupportsPdfExporting(); }
        }

        public bool HaveScreens
        {
            get { return ProjectViews.Count > 0; }
        }

        public bool HaveStoryboards
        {
            get { return ProjectStoryboards.Count > 0; }
        }

        public string ExportFolderName
        {
            get { return _exportFolderName; }
            set
            {
                // Folder, name and zip choice all feed CanExecuteExport, so each of their setters
                // re-raises it.
                _exportFolderName = value;
                RaisePropertyChanged("ExportFolderName");
                RaisePropertyChanged("CanExecuteExport");
            }
        }

        public bool ZipContents
        {
            get
            {
                return _zipContents;
            }
            set
            {
                _zipContents = value;
                // Zipping makes one output file, which brings the file name under validation in
                // CanExecuteExport.
                RaisePropertyChanged("CanExecuteExport");
                RaisePropertyChanged("ZipContents");
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged("CanExecuteExport");
                RaisePropertyChanged("FileName");
            }
        }

        public bool IncludeAnnotations
        {
            get { return _includeAnnotations; }
            set
            {
                _includeAnnotations = value;
                RaisePropertyChanged("IncludeAnnotations");
            }
        }

        public string ExportDialogTitle
        {
            get
            {
                return ExportAll ? SR.ExportProject_Title(_project.Name) : SR.ExportSelected_Title;
            }
        }

        public string ExportFileAndAssetsRadioText
        {
            get { return ExportAll ? SR.ExportProject_EverythingExportRadio : SR.ExportProject_FileAssetsExportRadio; }
        }
        
        public string ScreensCaption
        {
            get
            {
                // Upper-cased facet label followed by the count in parentheses; three screens give
                // the label then " (3)".
                return SR.ProjectHome_ScreensFacet.ToUpperInvariant() + " (" + ProjectViews.Count + ")";
            }
        }

        public string StoryboardsCaption
        {
            get
            {
                return SR.ProjectHome_StoryboardsFacet.ToUpperInvariant() + " (" + ProjectStoryboards.Count + ")";
            }
        }

        public ExportTypes ExportType
        {
            get { return _exportType; }
            set
            {

                // The previous mode is kept because UpdateViewStates acts on the transition: Files
                // to Png rebuilds states, while Png to Pdf leaves them alone.
                var lastValue = _exportType;
                _exportType = value;

                // Runs before the notifications, so dependent properties are re-read against the
                // updated states.
                UpdateViewStates(lastValue);

                RaisePropertyChanged("ExportButtonTitle");
                RaisePropertyChanged("ExportButtonSecondLine");
                RaisePropertyChanged("CanExecuteExport");
                RaisePropertyChanged("IsPdfExport");
                RaisePropertyChanged("MustSaveProject");
                RaisePropertyChanged("FileExtension");
                RaisePropertyChanged("DoesExportSupportAnnotationToggle");
            }
        }

        public string FileExtension
        {
            // Zip is used for every mode other than PDF, including Png; the name only matters when
            // WillCreateSingleExportFile holds.
            get { return IsPdfExport ? PdfFileExtension : ZipFileExtension; }
        }

        public bool DoesExportSupportAnnotationToggle
        {
            get { return _exportType == ExportTypes.Png || _exportType == ExportTypes.Pdf; }
        }

        public bool IsPdfExport
        {
            get { return _exportType == ExportTypes.Pdf; }
        }

        public string ExportButtonTitle
        {
            get
            {
                switch (_exportType)
                {
                    case ExportTypes.Png:
                        return SR.ExportProject_ButtonFirstLine;
                    case ExportTypes.Pdf:
                        return SR.ExportPdfProject_ButtonFirstLine;
                    default:
                        return SR.ExportFileAssetsProject_ButtonFirstLine;
                }
            }
        }

        public string ExportButtonSecondLine
        {
            get
            {
                return SR.ExportProject_ButtonSecondLine;
            }
        }

        public bool ExportAll
        {
            get { return _exportAll; }
        }

        public List<ProjectFileViewModel> ProjectFiles
        {
            get { return _projectFiles; }
        }

        public List<ProjectFileViewModel> ProjectViews
        {
            get
            {
                // Each call filters again and returns a new list, so counts and captions follow
                // the current ProjectFiles.
                return _projectFiles.Where(f => f.IsScreen).ToList();
            }
        }

        public List<ProjectFileViewModel> ProjectStoryboards
        {
            get
            {
                return ProjectFiles.Where(f => f.IsStoryboard).ToList();
            }
        }

        public bool CanExecuteExport
        {
            get
            {
                if (!string.IsNullOrEmpty(ExportFolderName))
                {
                    // A file counts as chosen when it is ticked itself or any of its states are.
                    if (ProjectFiles.Any(f => f.IsSelected || f.States.Any(s => s.IsSelected)))
                    {
                        // Name validation only applies when one output file is produced, a zip or
                        // a PDF; loose PNG images or unzipped files ignore FileName.
                        if (!WillCreateSingleExportFile || ValidateFileName().IsOk)
                        {
                            // Files mode also needs a saved project. Example: folder set, one
                            // state ticked, zip off, Png mode gives true; the same in Files mode
                            // on a new project gives false while MustSaveProject is true.
                            return ExportType != ExportTypes.Files || !_project.IsNew;
                        }
                    }
                }
                return false;
            }
        }

        public bool MustSaveProject
        {
            get { return ExportType == ExportTypes.Files && _project.IsNew; }
        }

        public RelayCommand ExportCommand { get; set; }
        public DelegateCommand PickFolderCommand { get; set; }
        public DelegateCommand SaveProjectCommand { get; set; }

        private bool WillCreateSingleExportFile
        {
            get
            {
                // PDF output is always one file, whether or not zipping is ticked.
                return _zipContents || ExportType == ExportTypes.Pdf;
            }
        }
        
        public void OnProjectSaved(ProjectActionEventArgs obj)
        {
            // The save may have cleared the project's new flag, so the view re-reads
            // MustSaveProject.
            RaisePropertyChanged("MustSaveProject");
        }
        
        public bool HasViewsSelected()
        {
            // True when some screen is ticked or has at least one ticked state; storyboards are
            // ignored.
            return ProjectFiles.Any(pf => pf.IsScreen && (pf.IsSelected || pf.States.Any(s => s.IsSelected)));
        }

        protected override void OnBind()
        {
            _services.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
        }

        protected override void OnUnbind()
        {
            _services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(OnProjectSaved);
        }

        private void SetDefaultFileNames()
        {
            var project = _services.EnvironmentServices.ActiveProject;
            // A new project has no file on disk, so the desktop is used; otherwise the folder
            // holding the active project's file.
            _exportFolderName = project.IsNew ? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) : Path.GetDirectoryName(project.ProjectFile.FullName);
            // With no files loaded neither branch runs and _fileName stays unset.
            if (ExportAll || ProjectFiles.Count > 1)
            {
                _fileName = project.Name;
            }
            else if (ProjectFiles.Count == 1)
            {
                _fileName = ProjectFiles[0].File.NameWithoutExtension;
            }
        }

        private void OnPickFolder()
        {
            // The picker opens at My Documents for a new project, else at the project file's
            // parent folder.
            FolderPickerDialog.Show(SR.FolderPicker_PickFolderToExportTo,
                _project.IsNew ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : _project.ProjectFile.ParentFolder.ToString(),
                _services.EventAggregator, 
                x =>
                    {
                        // A cancelled or empty pick changes nothing; a folder failing the length
                        // or write check shows a warning and leaves ExportFolderName as it was.
                        if (x.IsOk && x.Folder != null)
                        {
                            if (!FileExtensions.IsValidFolderNameLength(x.Folder))
                            {
                                _services.NotificationServices.WarningPopup(SR.ExportErrorPathTooLong);
                            }
                            else if (!FileExtensions.IsWritablePath(x.Folder))
                            {
                                _services.NotificationServices.WarningPopup(SR.ExportError_WritePermissions);
                            }
                            else
                            {
                                // Set through the property so CanExecuteExport is re-raised.
                                ExportFolderName = x.Folder;
                            }
                        }
                    });
        }

        private void OnSaveProject()
        {
            // The save callback is empty; the dialog closes straight after the save is started.
            _services.SaveProject(_project, x => { });
            Close();
        }

        private void Close()
        {         
            // Unbind comes before the close action so the dialog stops reacting to events once
            // closing begins.
            Unbind();
            _closeAction();
        }

        private void UpdateViewStates(ExportTypes lastValue)
        {          
            // The snapshot is taken once, before any screen's states are cleared, so every
            // screen's ticked states are kept.
            if (_exportType == ExportTypes.Files)
            {
                _lastViewsSelection = GetCurrentViewsSelection();
            }
            // Only screens are touched; storyboards had their states cleared at load and keep
            // none.
            foreach (var projectFileViewModel in ProjectViews)
            {
                // Switching between Png and Pdf needs no work; states are rebuilt only when coming
                // from Files, which cleared them.
                if (_exportType == ExportTypes.Png || _exportType == ExportTypes.Pdf)
                {
                    if (lastValue == ExportTypes.Files)
                    {
                        // States are rebuilt only if still empty, and only for content that loads
                        // as a View.
                        if (projectFileViewModel.States.Count == 0)
                        {
                            var frame = projectFileViewModel.GetContent() as Model.Views.View;

                            if (frame != null)
                            {
                                projectFileViewModel.UpdateScreenStates(projectFileViewModel.File);

                                foreach (ProjectFileStateViewModel s in projectFileViewModel.States)
                                {
                                    // Removing before adding keeps a single subscription even if a
                                    // state was already wired.
                                    s.PropertyChanged -= FilePropertyChanged;
                                    s.PropertyChanged += FilePropertyChanged;
                                }

                            }
                        }
                        // An unticked screen gets back the states it had ticked before Files mode.
                        if (!projectFileViewModel.IsSelected)
                        {
                            if (_lastViewsSelection.ContainsKey(projectFileViewModel.File.Content))
                            {
                                // Restores the remembered state choices; with none remembered,
                                // the states keep their current selection.
                                projectFileViewModel.States.Where(s => _lastViewsSelection[projectFileViewModel.File.Content].Contains(s.StateId)).ForEach(s => s.IsSelected = true);
                            }
                        }
                        else
                        {
                            // A ticked screen exports whole, so every rebuilt state is ticked.
                            projectFileViewModel.States.ForEach(s => s.IsSelected = true);
                        }
                    }
                }
                else if (_exportType == ExportTypes.Files)
                {
                    // The snapshot was taken before the loop, before any states were cleared.
                    projectFileViewModel.States.Clear();
                }
            }
        }

        private Dictionary<DocRef, IEnumerable<string>> GetCurrentViewsSelection()
        {
            var selection = new Dictionary<DocRef, IEnumerable<string>>();
            // Only screens with at least one ticked state get an entry.
            ProjectViews.ForEach(pi =>
                {
                    if (pi.States.Any(s => s.IsSelected))
                    {
                        // ToList copies the ids now; a lazy query would read the states after
                        // UpdateViewStates clears them and yield nothing.
                        selection.Add(pi.File.Content, pi.States.Where(s => s.IsSelected).Select(s => s.StateId).ToList());
                    }
                });
            return selection;
        }

        private ValidateResult ValidateFileName()
        {
            // Checks folder, name and extension together, so a long folder path can fail a short
            // name.
            var result = FileExtensions.IsValidFileNameEnum(_exportFolderName, _fileName, FileExtension);
            if (result != FileValidationResult.OK)
            {
                // Each failure maps to its own message; results without a case here reach the Ok
                // below.
                switch(result)
                {
                    case FileValidationResult.Empty:
                        return ValidateResult.Fail(SR.ExportErrorZipNameEmpty);
                    case FileValidationResult.ReservedWord:
                        return ValidateResult.Fail(SR.ExportErrorZipNameWordsNotValid(FileExtensions.PrintReservedWords(" ")));
                    case FileValidationResult.InvalidChars:
                        return ValidateResult.Fail(SR.ExportErrorFileNameCharsNotValid(FileExtensions.PrintReservedChars(" ")));
                    case FileValidationResult.FilePathTooLong:
                        return ValidateResult.Fail(SR.ExportErrorZipFileNameOrPathTooLong);
                }
            }
            return ValidateResult.Ok();
        }

        private void LoadProjectFiles(IShellServices services)
        {
            // Reuses the list when it exists so the reference exposed by ProjectFiles stays the
            // same.
            if (_projectFiles == null)
            {
                _projectFiles = new List<ProjectFileViewModel>();
            }
            else
            {
                _projectFiles.Clear();
            }

            foreach (var fileViewModel in _allDocuments)
            {
                // Only documents named in the caller's selection pass, unless everything is
                // exported.
                bool openFilter = _selectedFiles.ContainsKey(fileViewModel.File.Content);
                if (_exportAll || openFilter)
                {
                    if (fileViewModel.IsScreen || fileViewModel.IsStoryboard)
                    {
                        // The file itself is ticked when exporting all or when its id list is null
                        // or empty; the leading _exportAll check keeps the indexer from being read
                        // for documents missing from _selectedFiles.
                        var projectFileViewModel = new ProjectFileViewModel(fileViewModel.File, _project, services, false, false)
                        {
                            OpensFile = false,
                            IsShowStates = true,
                            IsSelected = _exportAll || (_selectedFiles[fileViewModel.File.Content] == null ||
                                !_selectedFiles[fileViewModel.File.Content].Any()),
                            UseThumbnailCacheForStoryboards = false,
                            UseOldThumbnailsIfAvailableForStoryboards = true
                        };
                        // Bound before the states are read below, since States[0] is taken right
                        // after.
                        projectFileViewModel.Bind();

                        if (projectFileViewModel.IsStoryboard)
                        {
                            // Storyboards keep their first state as the default and show no state
                            // list, so they export as whole files; this needs at least one state
                            // after Bind.
                            projectFileViewModel.DefaultStateViewModel = projectFileViewModel.States[0];
                            projectFileViewModel.States.Clear();
                        }

                        foreach (var stateViewModel in projectFileViewModel.States)
                        {
                            // Removing before adding keeps one subscription per state.
                            stateViewModel.PropertyChanged -= FilePropertyChanged;
                            stateViewModel.PropertyChanged += FilePropertyChanged;

                            // A state is ticked when exporting all or when the document's list
                            // names it. Example: list {"a"} for a screen with states a and b ticks
                            // only a and leaves the file unticked.
                            if (_exportAll || (_selectedFiles[fileViewModel.File.Content] != null &&
                                _selectedFiles[fileViewModel.File.Content].Any() &&
                                _selectedFiles[fileViewModel.File.Content].Contains(stateViewModel.StateId)))
                            {
                                stateViewModel.IsSelected = true;
                            }
                        }

                        // File-level ticks also re-raise CanExecuteExport through the same
                        // handler.
                        projectFileViewModel.PropertyChanged -= FilePropertyChanged;
                        projectFileViewModel.PropertyChanged += FilePropertyChanged;
                        _projectFiles.Add(projectFileViewModel);
                    }
                }
            }

            // Raised after the list is complete so the view reads the full set and its derived
            // counts once.
            RaisePropertyChanged("ProjectFiles");
            RaisePropertyChanged("ProjectViews");
            RaisePropertyChanged("ProjectStoryboards");
            RaisePropertyChanged("HaveScreens");
            RaisePropertyChanged("HaveStoryboards");
        }

        void FilePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on a file or state re-evaluates whether export is possible.
            RaisePropertyChanged("CanExecuteExport");            
        }

        private void OnExport()
        {
            // Maps each chosen document to (state id, state name) pairs.
            var selectedItems = GetSelectedItems();

            // Keeps only state ids (Item1); the names (Item2) are still used for PNG file names in
            // GetFileNames.
            var itemsToExport =
                selectedItems.ToDictionary(s => s.Key, s => s.Value.Select(i => i.Item1));

            // Content is loaded for every document, not just the chosen ones, so GetFileNames can
            // reach related views outside the selection; documents without content drop out.
            var files =
                _allDocuments.Select(vm => new { vm.File, Content = vm.GetContent() }).Where(c => c.Content != null).ToList();
            
            // Content of the chosen documents only, found by their document key.
            IEnumerable<DataObject> objectsToExport = files.Where(t => itemsToExport.ContainsKey(t.File.Content)).Select(t => t.Content);

            // Predicts output names for the overwrite check; one zip or PDF name replaces all
            // others when a single file is made.
            var filenames = GetFileNames(_project.ProjectFile.ParentFolder.ToString(), selectedItems, WillCreateSingleExportFile ? _fileName + FileExtension : string.Empty,
                objectsToExport, files.ToDictionary(t => t.File.Content, t => t.Content)).ToList();

            if (!ValidateFilesLength(filenames))
            {
                _services.NotificationServices.WarningPopup(SR.ExportErrorZipFileNameOrPathTooLong);
            }

            // The third argument runs the export; the fourth shows a confirmation dialog and calls
            // the export callback only when the user accepts.
            _services.ConfirmFilesOverwritten(
                ExportFolderName, 
                filenames,
                () =>
                {
                    if (_exportType == ExportTypes.Png)
                    {
                        // An empty name sends the images out as loose files instead of one zip.
                        _services.ExportAsImage(_project, itemsToExport, IncludeAnnotations, ExportFolderName, WillCreateSingleExportFile ? _fileName + FileExtension : string.Empty);
                        AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AExportAsImage, itemsToExport.Count);
                    }
                    else if (_exportType == ExportTypes.Pdf)
                    {
                        // PDF always produces one file, named from FileName plus .pdf.
                        _services.ExportAsPdf(_project, itemsToExport, IncludeAnnotations, ExportFolderName, FileName + FileExtension);
                        AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AExportAsPdf, itemsToExport.Count);
                    }
                    else if (_exportType == ExportTypes.Files)
                    {
                        // Files mode passes only the document keys, since whole documents are
                        // copied with their assets.
                        _services.ExportFileAndAssets(_project, selectedItems.Keys, ExportFolderName, WillCreateSingleExportFile ? _fileName + FileExtension : string.Empty);
                        AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AExportAsFile, selectedItems.Count);
                    }

                    // Detaches the file handlers before closing, so later changes on the files no
                    // longer raise CanExecuteExport.
                    UnBindFiles();
                    Close();                    
                }, 
                (callback, overwrittenFiles) => OverwriteConfirmationDialog.Show(OverwriteConfirmationDialog.OvewriteConfirmationMessageType.Export, result => 
                {
                    if (result.IsOk)
                    {
                        callback();
                    }
                  }, _exportFolderName) );
        }

        private bool ValidateFilesLength(IEnumerable<string> fileNames)
        {
            // For a zip only the archive path is checked; otherwise each predicted name under the
            // export folder. FileInfo's constructor throws on paths it rejects, such as malformed
            // or overlong ones, and any such exception counts as failure.
            if (ZipContents)
            {
                try
                {
                    var file = new FileInfo(ExportFolderName + FileExtensions.Separator + FileName);
                    return true;
                }
                catch (Exception)
                {
                    return false;                    
                }                
            }
            else
            {
                foreach (var filename in fileNames)
                {
                    try
                    {
                        var file = new FileInfo(ExportFolderName + FileExtensions.Separator + filename);
                    }
                    catch (Exception)
                    {
                        return false;                    
                    }    
                }
                return true;                
            }
        }

        private IEnumerable<string> GetFileNames(string rootFolder, Dictionary<DocRef, IEnumerable<Tuple<string, string>>> selectedItems, string zipFileName, IEnumerable<DataObject> objectsToExport, Dictionary<DocRef, DataObject> allObjects)
        {
            // A zip or PDF name means only that one file can be overwritten.
            if (!string.IsNullOrEmpty(zipFileName))
            {
                return new List<string> { zipFileName };
            }
            var result = new List<string>();
            if (_exportType == ExportTypes.Png)
            {
                // The full list of chosen documents is passed to every GetExportFileName call.
                var allFiles = selectedItems.Keys.ToList();
                foreach (var item in selectedItems)
                {
                    // include each state
                    if (item.Value.Any())
                    {
                        // One name per state, built from the document and the state name (Item2);
                        // a document with no states gets a single name.
                        result.AddRange(item.Value.Select(tuple => Infragistics.Prototypes.Services.Impl.ExportServices.GetExportFileName(item.Key, allFiles, 0, tuple.Item2)));
                    }
                    else
                    {
                        result.Add(ExportServices.GetExportFileName(item.Key, allFiles));
                    }
                }

            }
            else
            {
                // Reached in Files mode without zipping, since PDF always arrives with a name and
                // returns above. Sources of chosen documents come first, then related content and
                // views of each exported object.
                result = selectedItems.Select(pair => pair.Key.Source).ToList();
                if(objectsToExport != null)
                {
                    foreach (var documentViewModel in objectsToExport)
                    {
                        IEnumerable<string> rContentStore;
                        IEnumerable<DocRef> rViewsStore;

                        Infragistics.Prototypes.Services.Impl.ExportServices.GetRelatedContent(_project, documentViewModel, out rContentStore, out rViewsStore, _services.EnvironmentServices);
                        // Content paths are made relative by removing the project folder, matching
                        // the form of document sources.
                        result.AddRange(rContentStore.Select(f => f.Replace(rootFolder, string.Empty)));
                        result.AddRange(rViewsStore.Select(f => f.Source));
                        // ToList copies the views first, because the GetRelatedContent call below
                        // overwrites rViewsStore.
                        foreach(var r in rViewsStore.ToList())
                        {
                            // Related views outside the selection add their own related content
                            // one level deep; views they reference are not followed further.
                            if(!selectedItems.ContainsKey(r) && allObjects.ContainsKey(r))
                            {
                                var related = allObjects[r];
                                Infragistics.Prototypes.Services.Impl.ExportServices.GetRelatedContent(_project, related, out rContentStore, out rViewsStore, _services.EnvironmentServices);
                                result.AddRange(rContentStore.Select(f => f.Replace(rootFolder, string.Empty)));
                            }
                        }
                    }
                }
            }

            // Distinct drops names reached through several documents, such as an asset two screens
            // share.
            return result.Distinct();
        }

        private void UnBindFiles()
        {
            ProjectFiles.ForEach(f => f.PropertyChanged -= FilePropertyChanged);
        }

        private Dictionary<DocRef, IEnumerable<Tuple<string, string>>> GetSelectedItems()
        {
            // Example: a ticked screen with states a and b yields both; an unticked screen with
            // only b ticked yields b; a ticked storyboard yields an empty list; an unticked
            // storyboard is left out.
            var selectedItems = new Dictionary<DocRef, IEnumerable<Tuple<string, string>>>();
            foreach (var projectItem in ProjectFiles)
            {
                if (projectItem.IsSelected)
                {
                    var states = new List<Tuple<string, string>>();
                    // Storyboards have no states here, so a ticked storyboard maps to an empty
                    // list.
                    if (projectItem.IsScreen)
                    {
                        states.AddRange(projectItem.States.Select(state => new Tuple<string, string>(state.StateId, state.StateName)));
                    }
                    selectedItems.Add(projectItem.File.Content, states);
                }
                else if (projectItem.IsScreen)
                {
                    var selectedStates = projectItem.States
                        .Where(s => s.IsSelected)
                        .Select(st => new Tuple<string, string>(st.StateId, st.StateName)).ToList();
                    // Unticked screens with no ticked state are left out entirely.
                    if (selectedStates.Any())
                    {
                        selectedItems.Add(projectItem.File.Content, selectedStates);
                    }
                }
            }
            return selectedItems;
        }
    }
}
