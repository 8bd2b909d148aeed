/*
 * Backs an export dialog that sends a project's screens, screen parts and storyboards out as PNG
 * images, a PDF, or project files with their assets. The constructor turns the incoming document
 * list into checkable entries with per-state checkboxes and sets a default folder and file name,
 * in that order. Selection changes, the folder and the file name feed CanExecuteExport through
 * property-change events. Switching the export type snapshots or restores state selections.
 * OnExport gathers the checked items, works out which output names will be written, asks about
 * overwrites, calls the matching export service, and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
/// <summary>
/// View model for the export dialog; it owns the ProjectFileViewModel entries it creates and
/// subscribes to their change events so the export button's enabled state stays current.
/// </summary>
public class ProjectHomeExportViewModel : ViewModelBase
{
        #region Private members

		/// <summary>
		/// Used when several outputs are packed into one archive; FileExtension picks between this
		/// and the PDF extension.
		/// </summary>
		private const string ZipFileExtension = ".zip";
		private const string PdfFileExtension = ".pdf";

        private readonly Project _project;
        private readonly IShellServices _services;
        /// <summary>
        /// Maps each preselected document to the state IDs chosen for it; a null or empty value
        /// means the whole document was chosen.
        /// </summary>
        private readonly IDictionary<DocRef, IEnumerable<string>> _selectedFiles;
        /// <summary>
        /// Every document the dialog can consider; with _exportAll set, all screens, screen parts
        /// and storyboards in it are included.
        /// </summary>
        private readonly IList<ProjectFileViewModel> _allDocuments;
        private readonly bool _exportAll;
        private readonly Action _closeAction;

        private string _exportFolderName;
        private List<ProjectFileViewModel> _projectFiles;
        private List<ProjectFileViewModel> _invalidFiles;
        private bool _zipContents;
        private string _fileName;
        private bool _includeAnnotations;
        /// <summary>
        /// Snapshot of per-view state selections taken when switching to Files export, so the state
        /// checkboxes can be restored on switching back to Png or Pdf.
        /// </summary>
        private Dictionary<DocRef, IEnumerable<string>> _lastViewsSelection;
        private IFolderPickerDialog _folderPickerDialog;
        /// <summary>
        /// Png is the starting type; UpdateViewStates only runs when the ExportType setter is used,
        /// so no snapshot exists until then.
        /// </summary>
        private ExportTypes _exportType = ExportTypes.Png;

        #endregion //Private members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ProjectHomeExportViewModel" /> class.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="selectedFiles">The selected files.</param>
        /// <param name="exportAll">if set to <c>true</c> [export all].</param>
        /// <param name="closeAction">The close action.</param>
        public ProjectHomeExportViewModel(Project project, IDictionary<DocRef, IEnumerable<string>> selectedFiles, bool exportAll, Action closeAction, IShellServices services, IList<ProjectFileViewModel> allDocuments)
        {
            // Commands are created first so that they exist before any binding set up later in the
            // constructor.
            ExportCommand = new AsyncDelegateCommand(OnExport);
            PickFolderCommand = new DelegateCommand(OnPickFolder);
            SaveProjectCommand = new DelegateCommand(OnSaveProject);

            _project = project;
            _closeAction = closeAction;
            _services = services;
            _selectedFiles = selectedFiles;
            _allDocuments = allDocuments;
            _exportAll = exportAll;
            _folderPickerDialog = services.FolderPicker;
            _projectFiles = new List<ProjectFileViewModel>();
            _invalidFiles = new List<ProjectFileViewModel>();

            // LoadProjectFiles must run before SetDefaultFileNames, which reads ProjectFiles.Count
            // to choose the default file name.
            LoadProjectFiles(services);            
            SetDefaultFileNames();

            RaisePropertyChanged("ExportAll");
            RaisePropertyChanged("ExportDialogTitle");
            RaisePropertyChanged("ExportFileAndAssetsRadioText");
            // Registers ValidateFileName as the rule for FileName; the same rule is also checked
            // inside CanExecuteExport when one output file will be produced.
            AddValidation("FileName", ValidateFileName);
            // Binding is done last, once all state is ready; OnBind subscribes to the
            // project-saved event.
            Bind();
        }

        #endregion //Constructor

        #region Public Properties

		/// <summary>
		/// Gets a value indicating whether this instance is PDF export enabled.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is PDF export enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsPdfExportEnabled
		{
			get { return Features.SupportsPdfExporting(); }
		}

        /// <summary>
        /// Gets a value indicating whether this instance has views to export.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has views to export; otherwise, <c>false</c>.
        /// </value>
        public bool HaveScreens
        {
            // ProjectViews builds a new filtered list on every read, so this count reflects the
            // current ProjectFiles.
            get { return ProjectViews.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has storyboards to export.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has storyboards to export; otherwise, <c>false</c>.
        /// </value>
        public bool HaveStoryboards
        {
            get { return ProjectStoryboards.Count > 0; }
        }

        /// <summary>
        /// Gets or sets the name of the export folder.
        /// </summary>
        /// <value>
        /// The name of the export folder.
        /// </value>
        public string ExportFolderName
        {
            get { return _exportFolderName; }
            set
            {
                // Raises CanExecuteExport as well, because an empty folder name disables export.
                _exportFolderName = value;
                RaisePropertyChanged("ExportFolderName");
                RaisePropertyChanged("CanExecuteExport");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [zip contents].
        /// </summary>
        /// <value>
        /// <c>true</c> if [zip contents]; otherwise, <c>false</c>.
        /// </value>
        public bool ZipContents
        {
            get { return _zipContents; }
            set
            {
                // Zipping switches export to a single output file, which brings file-name
                // validation into CanExecuteExport.
                _zipContents = value;
                RaisePropertyChanged("CanExecuteExport");
                RaisePropertyChanged("ZipContents");
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                // Changing the name can make ValidateFileName pass or fail, so the export button
                // state is raised too.
                _fileName = value;
                RaisePropertyChanged("CanExecuteExport");
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Determines if the comments should be included in the output.
        /// </summary>
        public bool IncludeAnnotations
        {
            get { return _includeAnnotations; }
            set
            {
                _includeAnnotations = value;
                RaisePropertyChanged("IncludeAnnotations");
            }
        }

        /// <summary>
        /// Gets the export dialog title.
        /// </summary>
        /// <value>
        /// The export dialog title.
        /// </value>
        public string ExportDialogTitle
        {
            get
            {
                if (!ExportAll)
                {
                    return SR.ExportSelected_Title;
                }

                return SR.ExportProject_Title(_project.Name);
            }
        }

        /// <summary>
        /// Gets the export file and assets radio text.
        /// </summary>
        /// <value>
        /// The export file and assets radio text.
        /// </value>
        public string ExportFileAndAssetsRadioText
        {
            get
            {
                if (!ExportAll)
                {
                    return SR.ExportProject_FileAssetsExportRadio;
                }

                return SR.ExportProject_EverythingExportRadio;
            }
        }

        /// <summary>
        /// Gets the screens caption.
        /// </summary>
        /// <value>
        /// The screens caption.
        /// </value>
        public string ScreensCaption
        {
            // Builds, for example, "SCREENS (3)" from the localized facet text and the current
            // view count.
            get { return SR.ProjectHome_ScreensFacet.ToUpperInvariant() + " (" + ProjectViews.Count + ")"; }
        }

        /// <summary>
        /// Gets the invalid files caption.
        /// </summary>
        /// <value>
        /// The invalid files caption.
        /// </value>
        public string InvalidFilesCaption
        {
            // Unlike the other captions, this label text is not taken from the SR resources.
            get { return "INVALID FILES (" + InvalidFiles.Count + ")"; }
        }

        /// <summary>
        /// Gets the storyboards caption.
        /// </summary>
        /// <value>
        /// The storyboards caption.
        /// </value>
        public string StoryboardsCaption
        {
            get { return SR.ProjectHome_StoryboardsFacet.ToUpperInvariant() + " (" + ProjectStoryboards.Count + ")"; }
        }

        /// <summary>
        /// Gets or sets the type of the export.
        /// </summary>
        /// <value>
        /// The type of the export.
        /// </value>
        public ExportTypes ExportType
        {
            get { return _exportType; }
            set
            {
                // The previous type is kept because UpdateViewStates acts differently when leaving
                // Files export.
                var lastValue = _exportType;
                _exportType = value;
                // States are rebuilt or cleared before any notification, so bindings that read the
                // new values see the updated state lists.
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

        /// <summary>
        /// Gets file extension depending of the export type.
        /// </summary>
        /// <value>
        /// The file extension.
        /// </value>
        public string FileExtension
        {
            get
            {
                // Every type other than Pdf maps to the archive extension, including Png and
                // Files.
                return IsPdfExport ? PdfFileExtension : ZipFileExtension;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance does export support annotation toggle.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance does export support annotation toggle; otherwise, <c>false</c>.
        /// </value>
        public bool DoesExportSupportAnnotationToggle
        {
            // Annotations can only be toggled for image and PDF output, not for Files export.
            get { return _exportType == ExportTypes.Png || _exportType == ExportTypes.Pdf; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is PDF export.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is PDF export; otherwise, <c>false</c>.
        /// </value>
        public bool IsPdfExport
        {
            get { return _exportType == ExportTypes.Pdf; }
        }

        /// <summary>
        /// Gets the export button title.
        /// </summary>
        /// <value>
        /// The export button title.
        /// </value>
        public string ExportButtonTitle
        {
            get
            {
                // Png and Pdf have their own titles; any other type, such as Files, falls through
                // to the file-and-assets title.
                switch (_exportType)
                {
                    case ExportTypes.Png:
                        return SR.ExportProject_ButtonFirstLine;
                    case ExportTypes.Pdf:
                        return SR.ExportPdfProject_ButtonFirstLine;
                }

                return SR.ExportFileAssetsProject_ButtonFirstLine;
            }
        }

        /// <summary>
        /// Gets the export button second line.
        /// </summary>
        /// <value>
        /// The export button second line.
        /// </value>
        public string ExportButtonSecondLine
        {
            get { return SR.ExportProject_ButtonSecondLine; }
        }

        /// <summary>
        /// Gets a value indicating whether [export all].
        /// </summary>
        /// <value>
        /// <c>true</c> if [export all]; otherwise, <c>false</c>.
        /// </value>
        public bool ExportAll
        {
            get { return _exportAll; }
        }

        /// <summary>
        /// Gets the project files documents.
        /// </summary>
        /// <value>
        /// The project files documents.
        /// </value>
        public List<ProjectFileViewModel> ProjectFiles
        {
            get { return _projectFiles; }
        }

        /// <summary>
        /// Gets invalid files.
        /// </summary>
        /// <value>
        /// The invalid files.
        /// </value>
        public List<ProjectFileViewModel> InvalidFiles
        {
            get { return _invalidFiles; }
        }

        /// <summary>
        /// Gets the project views documents.
        /// </summary>
        /// <value>
        /// The project views documents.
        /// </value>
        public List<ProjectFileViewModel> ProjectViews
        {
            // Screens and screen parts count as views; storyboards are listed separately in
            // ProjectStoryboards.
            get { return ProjectFiles.Where(f => f.IsScreen || f.IsScreenPart).ToList(); }
        }

        /// <summary>
        /// Gets the project storyboards documents.
        /// </summary>
        /// <value>
        /// The project storyboards documents.
        /// </value>
        public List<ProjectFileViewModel> ProjectStoryboards
        {
            get { return ProjectFiles.Where(f => f.IsStoryboard).ToList(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can execute export.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can execute export; otherwise, <c>false</c>.
        /// </value>
        public bool CanExecuteExport
        {
            get
            {
                // Four conditions must all hold: a folder is set; at least one file or one of its
                // states is checked; the file name validates when a single output file will be
                // made; and Files export is not used on a project that has never been saved. For
                // example, Files export on a new project yields false, and MustSaveProject turns
                // true.
                return !string.IsNullOrEmpty(ExportFolderName)
                    && ProjectFiles.Any(f => f.IsSelected || f.States.Any(s => s.IsSelected))
                    && (!WillCreateSingleExportFile || ValidateFileName().IsOk)
                    && (ExportType != ExportTypes.Files || !_project.IsNew);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [must save project].
        /// </summary>
        /// <value>
        /// <c>true</c> if [must save project]; otherwise, <c>false</c>.
        /// </value>
        public bool MustSaveProject
        {
            // True only for Files export of a project that has never been saved; OnProjectSaved
            // raises this property again after a save.
            get { return ExportType == ExportTypes.Files && _project.IsNew; }
        }

		private bool WillCreateSingleExportFile
		{
			// PDF always produces a single file; the other types do so only when zipping is on.
			get { return _zipContents || ExportType == ExportTypes.Pdf; }
		}

        /// <summary>
        /// Gets or sets the export command.
        /// </summary>
        /// <value>
        /// The export command.
        /// </value>
        public DelegateCommand ExportCommand { get; set; }

        /// <summary>
        /// Gets or sets the pick folder command.
        /// </summary>
        /// <value>
        /// The pick folder command.
        /// </value>
        public DelegateCommand PickFolderCommand { get; set; }

        /// <summary>
        /// Gets or sets the save project command.
        /// </summary>
        /// <value>
        /// The save project command.
        /// </value>
        public DelegateCommand SaveProjectCommand { get; set; }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Called when [project saved].
        /// </summary>
        /// <param name="obj">The arguments.</param>
        public void OnProjectSaved(ProjectActionEventArgs obj)
        {
            // Called through the project-saved subscription so the UI re-reads MustSaveProject
            // after _project.IsNew may have changed.
            RaisePropertyChanged("MustSaveProject");
        }

        /// <summary>
        /// Determines whether this instance has Views selected.
        /// </summary>
        public bool HasViewsSelected()
        {
            // Counts a view as selected if the whole file is checked or any one of its states is
            // checked; storyboards are ignored here.
            return ProjectFiles.Any(
                pf => (pf.IsScreen || pf.IsScreenPart)
                && (pf.IsSelected || pf.States.Any(s => s.IsSelected)));
        }

        #endregion //Public Methods

        #region Protected Methods

        /// <summary>
        /// Called when [bind].
        /// </summary>
        protected override void OnBind()
        {
            // Paired with OnUnbind; Close calls Unbind before running the close action.
            _services.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
        }

        /// <summary>
        /// Called when [unbind].
        /// </summary>
        protected override void OnUnbind()
        {
            _services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(OnProjectSaved);
        }

        #endregion //Protected Methods

        #region Private Methods

        private void SetDefaultFileNames()
        {
			// Reads the environment's active project instead of _project. A new project defaults
			// to the desktop; a saved one defaults to the folder of its project file.
			var project = _services.EnvironmentServices.ActiveProject;
			// Assigns the fields directly, so no property-change events are raised; this runs
			// during construction.
			this._exportFolderName = project.IsNew ? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) : Path.GetDirectoryName(project.ProjectFile.FullName);            
            // Several files, or export of everything, take the project name. A single file takes
            // its own name without extension, so exporting only "Login.screen" suggests "Login".
            // With no files, _fileName stays null.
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
            // The dialog starts in My Documents for a new project and in the project file's parent
            // folder otherwise.
            _folderPickerDialog.Show(
                SR.FolderPicker_PickFolderToExportTo,
                _project.IsNew ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : _project.ProjectFile.ParentFolder.ToString(),
                _services.EventAggregator,
                x =>
                {
                    // A cancelled or empty pick leaves ExportFolderName unchanged.
                    if (x.IsOk && x.Folder != null)
                    {
                        // Too-long and non-writable folders are rejected with a warning, and the
                        // previous folder is kept.
                        if (!FileExtensions.IsValidFolderNameLength(x.Folder))
                        {
                            _services.NotificationServices.WarningPopup(SR.ExportErrorPathTooLong);
                            return;
                        }

                        if (!FileExtensions.IsWritablePath(x.Folder))
                        {
                            _services.NotificationServices.WarningPopup(SR.ExportError_WritePermissions);
                            return;
                        }

                        // Assigned through the property so CanExecuteExport is raised again.
                        ExportFolderName = x.Folder;
                    }
                },
                false);            
        }

        private void OnSaveProject()
        {
            // The save callback does nothing, and the dialog closes right after the save call
            // returns.
            _services.SaveProject(_project, x => { });
            Close();
        }

        private void Close()
        {
            // Unbinding first removes the project-saved subscription before the owner's close
            // action runs.
            Unbind();
            _closeAction.Invoke();
        }
        
        private void UpdateViewStates(ExportTypes lastValue)
        {
            // The snapshot is taken while the view states still exist, because the Files branch
            // below clears them.
            if (_exportType == ExportTypes.Files)
            {
                _lastViewsSelection = GetCurrentViewsSelection();
            }

            foreach (var projectFileViewModel in ProjectViews)
            {
                // Only a switch from Files back to Png or Pdf rebuilds and reselects states; a
                // switch between Png and Pdf leaves them as they are.
                if ((_exportType == ExportTypes.Png || _exportType == ExportTypes.Pdf) && lastValue == ExportTypes.Files)
                {
                    // States are rebuilt only for views whose lists were cleared, and only when
                    // the content loads as a View.
                    if (projectFileViewModel.States.Count == 0)
                    {
                        var screen = projectFileViewModel.GetContent() as View;
						if (screen != null)
						{
                            projectFileViewModel.UpdateScreenStates(projectFileViewModel.File);
                            foreach (var state in projectFileViewModel.States)
                            {
                                // Removing the handler before adding it keeps each state
                                // subscribed once, however often the states are rebuilt.
                                state.PropertyChanged -= FilePropertyChanged;
                                state.PropertyChanged += FilePropertyChanged;
                            }
						}						
                    }

                    // A view checked as a whole gets all its states checked. Otherwise the states
                    // recorded in the snapshot are rechecked by state ID.
                    if (projectFileViewModel.IsSelected)
                    {
						projectFileViewModel.States.ForEach(s => s.IsSelected = true);
                    }
                    else if (_lastViewsSelection.ContainsKey(projectFileViewModel.File.Content))
                    {
                        projectFileViewModel.States.Where(s => _lastViewsSelection[projectFileViewModel.File.Content].Contains(s.StateId)).ForEach(s => s.IsSelected = true);
                    }
                }
                else if (_exportType == ExportTypes.Files)
                {
                    // Files export works on whole documents, so per-state checkboxes are removed
                    // from views.
                    projectFileViewModel.States.Clear();
                }
            }
        }

        private Dictionary<DocRef, IEnumerable<string>> GetCurrentViewsSelection()
        {
            // Keys are document references; only views with at least one checked state are
            // recorded. For example, states A, B and C with only B checked record [B's ID].
            var selection = new Dictionary<DocRef, IEnumerable<string>>();
            ProjectViews.ForEach(pi =>
            {
                if (pi.States.Any(s => s.IsSelected))
                {
                    selection.Add(pi.File.Content, pi.States.Where(s => s.IsSelected).Select(s => s.StateId).ToList());
                }
            });

            return selection;
        }

		private ValidateResult ValidateFileName()
		{
            // The folder, name and extension are checked together, so a long folder can make an
            // otherwise valid name fail the length rule.
            var validationResult = FileExtensions.IsValidFileNameEnum(_exportFolderName, _fileName, FileExtension);
            switch (validationResult)
			{ 
                case FileValidationResult.EmptyFilename:
					return ValidateResult.Fail(SR.ExportErrorZipNameEmpty);
                case FileValidationResult.InvalidCharacters:
                    // The message lists the reserved characters or words, separated by spaces.
                    return ValidateResult.Fail(SR.ExportErrorFileNameCharsNotValid(FileExtensions.PrintReservedChars(" ")));
                case FileValidationResult.ReservedWords:
                    return ValidateResult.Fail(SR.ExportErrorZipNameWordsNotValid(FileExtensions.PrintReservedWords(" ")));
                case FileValidationResult.PathAndFileNameTooLong:
                    return ValidateResult.Fail(SR.ExportErrorZipFileNameOrPathTooLong);
			}

			// Any result not handled above counts as valid.
			return ValidateResult.Ok();
		}

		private void LoadProjectFiles(IShellServices services)
		{
			// Both lists are cleared first, so a repeated call does not duplicate entries.
			_projectFiles.Clear();
			_invalidFiles.Clear();
			foreach (var document in _allDocuments)
			{
				// Documents in the selection dictionary are included, and with _exportAll every
				// document is included.
				var includeInExport = _selectedFiles.ContainsKey(document.File.Content) || _exportAll;
				if (includeInExport)
				{
					// Other document kinds are skipped even when selected.
					if (document.IsScreen || document.IsScreenPart || document.IsStoryboard)
					{
						// A file starts fully checked when exporting everything or when its
						// selection value is null or empty. Because the || stops early, the
						// dictionary indexer is not read for unselected documents under
						// _exportAll.
						var projectFile = new ProjectFileViewModel(document.File, _project, services) { OpensFile = false, IsShowStates = true, IsSelected = _exportAll || _selectedFiles[document.File.Content] == null || !_selectedFiles[document.File.Content].Any(), UseThumbnailCacheForStoryboards = false, UseOldThumbnailsIfAvailableForStoryboards = true, PanelId = PanelId.PreviousProject  };
						// Binding the new entry is what fills its States list, which is read right
						// after.
						projectFile.Bind();
                        // A storyboard keeps its first state as the default, and its state list is
                        // emptied, so storyboards have no per-state checkboxes.
                        if (projectFile.IsStoryboard && projectFile.States.Count > 0)
                        {
                            projectFile.DefaultStateViewModel = projectFile.States[0];
                            projectFile.States.Clear();
                        }

						foreach (var state in projectFile.States)
						{
							state.PropertyChanged -= FilePropertyChanged;
							state.PropertyChanged += FilePropertyChanged;
							// A state is checked when exporting everything or when its ID is in
							// the non-empty preselected list for this document. For example,
							// preselected IDs {s2} with states s1 and s2 check only s2.
							if (_exportAll || _selectedFiles[document.File.Content] != null && _selectedFiles[document.File.Content].Any() && _selectedFiles[document.File.Content].Contains(state.StateId))
							{
								state.IsSelected = true;
							}
						}

						projectFile.PropertyChanged -= FilePropertyChanged;
						projectFile.PropertyChanged += FilePropertyChanged;
                        // Entries with no default state are listed as invalid and never enter
                        // ProjectFiles, so they are never exported.
                        if (projectFile.DefaultStateViewModel == null)
                        {
                            _invalidFiles.Add(projectFile);
                        }
                        else
                        {
                            _projectFiles.Add(projectFile);
                        }
					}

				}
            }

            // Raises every property derived from the lists, since ProjectViews, ProjectStoryboards
            // and the Have flags are computed from them.
            RaisePropertyChanged("ProjectFiles");
            RaisePropertyChanged("ProjectViews");
            RaisePropertyChanged("ProjectStoryboards");
            RaisePropertyChanged("HaveScreens");
            RaisePropertyChanged("HaveStoryboards");
        }

        private void FilePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on a file or state entry may change whether export is allowed.
            RaisePropertyChanged("CanExecuteExport");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Intended for demo application.")]
			private async Task OnExport()
			{
				// Each selected item is a document mapped to (StateId, StateName) pairs. The
				// services receive only the IDs, and the names are used for output file names.
				var selectedItems = GetSelectedItems();
				var itemsToExport = selectedItems.ToDictionary(
				pair => pair.Key,
				pair =>  pair.Value.Select(i => i.Item1 ));				

				// Documents whose content cannot be loaded are dropped before related content is
				// looked up.
				var documents = _allDocuments.Select(vm => new { File = vm.File, Content = vm.GetContent() })
					.Where(t => t.Content != null)
					.ToList();

				var dataObjects = documents
					.Where(t => itemsToExport.ContainsKey(t.File.Content))
					.Select(t => t.Content);

                // Builds the list of names the export is expected to write, used for the length
                // check and for overwrite confirmation. In single-file mode it holds only the
                // archive or PDF name.
                var fileNames = GetFileNames(
					_project.ProjectFile.ParentFolder.ToString(),
                    selectedItems,
					WillCreateSingleExportFile ? _fileName + FileExtension : string.Empty,
					dataObjects,
                    documents.ToDictionary(t => t.File.Content, t => t.Content)
                ).ToList();

				if (!ValidateFilesLength(fileNames))
				{
					_services.NotificationServices.WarningPopup(SR.ExportErrorZipFileNameOrPathTooLong);
				}

				// The confirmation callback receives the dialog's OK result. Export goes ahead
				// only when the service reports true.
				bool validated = await _services.ConfirmFilesOverwritten(ExportFolderName, fileNames,
					(callback, files) =>
					{
						OverwriteConfirmationDialog.Show(
							OverwriteConfirmationDialog.OvewriteConfirmationMessageType.Export,
							(result, ignoreOnExport) => { callback.Invoke(result.IsOk); }, ExportFolderName);
					},
					false
				    );

				if (validated)
				{
					if (_exportType == ExportTypes.Png)
					{
                        _services.ExportAsImage(_project, itemsToExport, IncludeAnnotations, ExportFolderName, WillCreateSingleExportFile ? _fileName + FileExtension : string.Empty);
                        AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AExportAsImage, itemsToExport.Count);
					}
                    else if (_exportType == ExportTypes.Pdf)
                    {
                        // PDF always passes the file name, since WillCreateSingleExportFile is
                        // always true for Pdf.
                        _services.ExportAsPdf(_project, itemsToExport, IncludeAnnotations, ExportFolderName, _fileName + FileExtension);
                        AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AExportAsPdf, itemsToExport.Count);
                    }
                    else if (_exportType == ExportTypes.Files)
                    {
						// Files export passes only the selected documents; state selections do not
						// apply.
						_services.ExportFileAndAssets(_project, selectedItems.Keys, ExportFolderName, WillCreateSingleExportFile ? _fileName + FileExtension : string.Empty);
						AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AExportAsFile, selectedItems.Count);
					}

				    // File-level handlers are detached before closing; handlers attached to
				    // individual states are not removed here.
				    UnBindFiles();
					Close();
				}
			}

        private bool ValidateFilesLength(IEnumerable<string> fileNames)
        {
			// In zip mode only the folder and FileName, without extension, are tested, and the
			// individual names are not.
			if (ZipContents)
			{
				try
				{
					// The test relies on the FileInfo constructor throwing for a path it rejects.
					// Any exception counts as too long or invalid.
					var file = new FileInfo(ExportFolderName + FileExtensions.Separator + FileName);
					return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            foreach (var fileName in fileNames)
            {
                try
                {
                    var file = new FileInfo(ExportFolderName + FileExtensions.Separator + fileName);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        private IEnumerable<string> GetFileNames(string rootFolder, Dictionary<DocRef, IEnumerable<Tuple<string, string>>> selectedItems, string zipFileName, IEnumerable<DataObject> objectsToExport, Dictionary<DocRef, DataObject> allObjects)
        {
            // Removes every occurrence of the root folder. For example, root "C:\P" turns
            // "C:\P\img\a.png" into "\img\a.png".
            Func<string, string> makeRelativePath = s => s.Replace(rootFolder, string.Empty);

            // A single output file means only that one name can clash with existing files.
            if (!string.IsNullOrEmpty(zipFileName))
            {
                return new List<string> { zipFileName };
            }

            var fileNames = new List<string>();

            if (_exportType == ExportTypes.Png)
            {
                // All selected documents are passed with each request, so ExportServices can name
                // each output in the context of the whole selection.
                List<DocRef> allFiles = selectedItems.Keys.ToList();
                foreach (var item in selectedItems)
                {
                    // Screens get one image name per selected state, built from the state name.
                    // Items with no states, such as storyboards, get one name.
                    if (item.Value.Any())
                    {
                        fileNames.AddRange(item.Value.Select(
                            tuple => ExportServices.GetExportFileName(item.Key, allFiles, 0, tuple.Item2)));
                    }
                    else
                    {
                        fileNames.Add(ExportServices.GetExportFileName(item.Key, allFiles, 0));
                    }
                }
            }
            else
            {
                // This branch serves Files export without zipping, since Pdf always has a
                // single-file name. It starts with each selected document's source path.
                fileNames = selectedItems.Select(pair => pair.Key.Source).ToList();

                if (objectsToExport != null)
                {
                    foreach (var dataObject in objectsToExport)
                    {
                        IEnumerable<string> mentions;
                        IEnumerable<DocRef> files;
                        // Collects the files a document mentions and the documents it references,
                        // so assets that are written along with it are checked for overwrites too.
                        ExportServices.GetRelatedContent(_project, dataObject, out mentions, out files, _services.EnvironmentServices);
                        fileNames.AddRange(mentions.Select(makeRelativePath));
                        fileNames.AddRange(files.Select(f => f.Source));

                        // ToList fixes the set before the loop, because the GetRelatedContent call
                        // inside reassigns files.
                        foreach (var file in files.ToList())
                        {
                            // Referenced documents that are not selected but whose content is
                            // loaded add their mentions as well, going one level deep only.
                            if (!selectedItems.ContainsKey(file) && allObjects.ContainsKey(file))
                            {
                                var fileObject = allObjects[file];
                                ExportServices.GetRelatedContent(_project, fileObject, out mentions, out files, _services.EnvironmentServices);
                                fileNames.AddRange(mentions.Select(makeRelativePath));
                            }
                        }
                    }
                }
            }

            // Duplicates are removed, because several documents can share an asset.
            return fileNames.Distinct();
        }

        private void UnBindFiles()
        {
            ProjectFiles.ForEach(f => f.PropertyChanged -= FilePropertyChanged);
        }

        private Dictionary<DocRef, IEnumerable<Tuple<string, string>>> GetSelectedItems()
        {
            // Each key is a document; each value is the states to export.
            Dictionary<DocRef, IEnumerable<Tuple<string, string>>> items = new Dictionary<DocRef, IEnumerable<Tuple<string, string>>>();
            foreach (var file in ProjectFiles)
            {
                // A fully checked screen exports all its states. A fully checked storyboard gets
                // an empty list because its states were cleared on load.
                if (file.IsSelected)
                {
                    List<Tuple<string, string>> selectedFileStates = new List<Tuple<string, string>>();
                    if (file.IsScreen || file.IsScreenPart)
                    {
                        selectedFileStates.AddRange(file.States.Select(state => new Tuple<string, string>(state.StateId, state.StateName)));
                    }
                    items.Add(file.File.Content, selectedFileStates);
                }
                else if (file.IsScreen || file.IsScreenPart)
                {
                    var selectedStates = file.States.Where(s => s.IsSelected).Select(st => new Tuple<string, string>(st.StateId, st.StateName)).ToList();
                    if (selectedStates.Any())
                    {
                        items.Add(file.File.Content, selectedStates);
                    }
                }
            }

            return items;
        }

        #endregion //Private Methods

        /// <summary>
        /// The kinds of export.
        /// </summary>
        public enum ExportTypes
        {
            /// <summary>
            /// Explicit numeric values fix each member's integer value.
            /// </summary>
            Pdf = 0,
            Png = 1,
            Files = 2,
        }
    }
}
