/*
 * Presents one project file to the project home view and keeps its thumbnail states, header flags,
 * tooltip, rename and start-screen actions in step with the file and the shell services. Binding
 * subscribes to start-screen changes and to document saved, opened, closed and renamed events,
 * then builds States through UpdateStates; unbinding reverses each subscription and drops the
 * states. States come from the file's content: one per scene for screens and screen parts when
 * IsShowStates is on, a single root state otherwise, and one thumbnail state for storyboards.
 * Renaming needs two steps: ValidateEditableText must accept a name while bound before the
 * EditableText setter acts on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome {
    /// <summary>
    /// View model for all project files, including screens, storyboards and other files.
    ///
    /// If you call Bind() in the constructor, which is very common, you also MUST call
    /// Unbind() when you are done with the ProjectFileViewModel, to avoid memory leaks.
    /// </summary>
    public class ProjectFileViewModel : ViewModelBase, IEditableText {
        private readonly File _file;
        private readonly IShellServices _services;
        private readonly Project _project;
        private readonly bool _validateStoryboards;
        /// <summary>
        /// Cache for the DocumentType getter; stays null until the first successful lookup by
        /// extension.
        /// </summary>
        private DocumentType? _documentType;
        private bool _isSelected;
        /// <summary>
        /// Modification time the current States were built for; UpdateStates compares against it to
        /// skip rebuilding, and OnFilePropertyChanged measures external writes against it.
        /// </summary>
        private DateTime _recentlyChangedTime;
        private bool _showModificationDateOnHeader;
        private string _highlightedText;
        private string _openDetailText;
        private bool _isPrototypeStartPoint;
        private bool _isRenaming;
        /// <summary>
        /// Set only by a successful ValidateEditableText while bound and cleared when a rename
        /// finishes; the EditableText setter ignores every value while it is false.
        /// </summary>
        private bool _isUpdatingHeader;
        private bool _isShowStates;
        private double _stateWidth;
        private double _stateHeight;
        private bool _isFixingInteractions;
        private bool _showOpenDetail;
        private bool _showFileOptions;
        /// <summary>
        /// Defaults to true, so clicking a state opens the file unless a caller turns it off.
        /// </summary>
        private bool _opensFile = true;
        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool _isRenamable = true;
        private bool _isCurrentFile;
        private ProjectFileStateViewModel _defaultStateViewModel;
        private IDocumentOpenDetailViewModel _openDetailViewModel;
        /// <summary>
        /// Backing field for WasAddedInRefresh; the constructor seeds it once from the file.
        /// </summary>
        private bool _wasAddedInRefresh;
        private bool _isModifiedExternally;

        /// <summary>
        /// Constructs new instance of project file view model.
        /// </summary>
        public ProjectFileViewModel(File file, Project project, IShellServices services, bool showRecoveredIcon = false, bool showFileOptions = true, bool showOpenDetail = true, Size? fixedThumbSize = null, bool validateStoryboards = false) {
            _file = file;
            _services = services;
            _validateStoryboards = validateStoryboards;
            _project = project;
            ShowRecoveredIcon = showRecoveredIcon;
            States = new ObservableCollection<ProjectFileStateViewModel>();
            States.CollectionChanged += OnStatesCollectionChanged;
            // Without a fixed size the thumbnails default to 315 by 236, the same size
            // UpdateStoryboardStates renders storyboard thumbnails at.
            StateWidth = fixedThumbSize.HasValue ? fixedThumbSize.Value.Width : 315d;
            StateHeight = fixedThumbSize.HasValue ? fixedThumbSize.Value.Height : 236d;
            // Runs before any command exists, so IsRecovered and ShouldShowFileType are right from
            // the first binding.
            UpdateRecoveryFlag();

            OpenStateCommand = new DelegateCommand<FileSelectionViewModel>(OnOpenStateCommand);

            ShowFileOptions = showFileOptions;
            // SetHomeCommand is only created here, so with showFileOptions false it stays null and
            // every state built later receives a null SetHomeCommand.
            if (ShowFileOptions) {
                SetHomeCommand = new DelegateCommand(OnSetHomeCommand);
            }

            ShowOpenDetail = showOpenDetail;
            // Likewise OpenDetailCommand stays null when showOpenDetail is false.
            if (ShowOpenDetail) {
                OpenDetailCommand = new AsyncDelegateCommand(OnOpenDetail);
            }

            UseThumbnailCacheForStoryboards = true;
            OpenDetailText = SR.ProjectHome_ShowStates;

            // Copied once at construction; later changes on the file are not followed, only
            // ClearRefreshNotification and OnDocumentOpened reset it.
            WasAddedInRefresh = File.WasAddedInRefresh;
        }

        /// <summary>
        /// Not raised by this view model.
        /// </summary>
        public event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed {
            // The empty accessors discard every handler, so subscribing and unsubscribing are both
            // no-ops.
            add {
            }
            remove {
            }
        }

        /// <summary>
        /// Gets or sets SelectStateCommand.
        /// </summary>
        public DelegateCommand<FileSelectionViewModel> SelectStateCommand { get; set; }

        /// <summary>
        /// Gets or sets OpenStateCommand.
        /// </summary>
        public DelegateCommand<FileSelectionViewModel> OpenStateCommand { get; set; }

        /// <summary>
        /// Gets or sets OpenDetailCommand.
        /// </summary>
        public DelegateCommand OpenDetailCommand { get; set; }

        /// <summary>
        /// Gets the <see cref="File"/> document type.
        /// </summary>
        public DocumentType DocumentType {
            get {
                // Returns the cached value after the first lookup, so the extension is only
                // resolved once per instance.
                if (_documentType.HasValue) {
                    return _documentType.Value;
                }
                DocumentType documentType;
                if (_services.DocumentTypeServices.GetDocumentType(_file.Extension, out documentType)) {
                    _documentType = documentType;
                    return documentType;
                }

                // Any caller of DocumentType, including IsOpenDetailVisible, ValidateEditableText,
                // the EditableText setter and OnSetHomeCommand, throws here when the extension has
                // no registered type.
                throw DataContract.RaiseInvalidOperationException("Unknown document type for extension: {0}", _file.Extension);
            }
        }

        /// <summary>
        /// Gets or sets PanelId.
        /// </summary>
        public PanelId PanelId { get; set; }

        /// <summary>
        /// Gets the project file belongs in, it can be null if file is not in any project.
        /// </summary>
        public Project Project {
            get {
                return _project;
            }
        }

        /// <summary>
        /// Gets DefaultStateViewModel.
        /// </summary>
        public ProjectFileStateViewModel DefaultStateViewModel {
            get {
                return _defaultStateViewModel;
            }
            set {
                SetValue(ref _defaultStateViewModel, value, "DefaultStateViewModel");
            }
        }

        public bool IsCurrentFile {
            get {
                return _isCurrentFile;
            }
            set {
                SetValue(ref _isCurrentFile, value, "IsCurrentFile");
            }
        }

        /// <summary>
        /// Gets or sets the width of the state thumbnail.
        /// </summary>
        public double StateWidth {
            get {
                return _stateWidth;
            }
            set {
                SetValue(ref _stateWidth, value, "StateWidth");
            }
        }

        /// <summary>
        /// Gets or sets the height of the state thumbnail.
        /// </summary>
        public double StateHeight {
            get {
                return _stateHeight;
            }
            set {
                SetValue(ref _stateHeight, value, "StateHeight");
            }
        }

        public bool WasAddedInRefresh {
            get {
                return _wasAddedInRefresh;
            }
            set {
                // FileTooltip is listed as well because its text depends on this flag.
                SetValue(ref _wasAddedInRefresh, value, "WasAddedInRefresh", "FileTooltip");
            }
        }

        public bool IsModifiedExternally {
            get {
                return _isModifiedExternally;
            }
            set {
                // Also refreshes FileTooltip, whose third branch reads this flag.
                SetValue(ref _isModifiedExternally, value, "IsModifiedExternally", "FileTooltip");
            }
        }

        /// <summary>
        /// The file type is shown in the header unless the file was updated, recovered, etc.
        /// </summary>
        public bool ShouldShowFileType { get { return !WasAddedInRefresh && !IsRecovered && !IsModifiedExternally; } }

        /// <summary>
        /// Gets or sets SetHomeCommand.
        /// </summary>
        public DelegateCommand SetHomeCommand { get; set; }

        /// <summary>
        /// Gets RecentlyChangedLocalTime
        /// </summary>
        public DateTime RecentlyChangedLocalTime { get { return _recentlyChangedTime.ToLocalTime(); } }

        /// <summary>
        /// Gets or sets RecentlyChangedTime
        /// </summary>
        public DateTime RecentlyChangedTime {
            get {
                return _recentlyChangedTime;
            }
            set {
                SetValue(ref _recentlyChangedTime, value, "RecentlyChangedTime", "RecentlyChangedLocalTime");
            }
        }

        /// <summary>
        /// Gets or sets ShowOpenDetail.
        /// </summary>
        public bool ShowOpenDetail {
            get {
                return _showOpenDetail;
            }
            set {
                SetValue(ref _showOpenDetail, value, "ShowOpenDetail");
            }
        }

        /// <summary>
        /// Gets or sets ShowFileOptions.
        /// </summary>
        public bool ShowFileOptions {
            get {
                return _showFileOptions;
            }
            set {
                SetValue(ref _showFileOptions, value, "ShowFileOptions");
            }
        }

        /// <summary>
        /// Gets or sets whether project file view model can open opens file by pressing thumbnail.
        /// </summary>
        public bool OpensFile {
            get {
                return _opensFile;
            }
            set {
                SetValue(ref _opensFile, value, "OpensFile");
            }
        }

        /// <summary>
        /// Gets or sets IsPrototypeStartPoint.
        /// </summary>
        public bool IsPrototypeStartPoint {
            get {
                return _isPrototypeStartPoint;
            }
            set {
                SetValue(ref _isPrototypeStartPoint, value, "IsPrototypeStartPoint");
            }
        }

        /// <summary>
        /// Gets or sets OpenDetailText.
        /// </summary>
        public string OpenDetailText {
            get {
                return _openDetailText;
            }
            set {
                SetValue(ref _openDetailText, value, "OpenDetailText");
            }
        }

        /// <summary>
        /// Gets the underlying file.
        /// </summary>
        public Model.Files.File File {
            get {
                return _file;
            }
        }

        /// <summary>
        /// Gets whether the file was recovered from a crash.
        /// </summary>
        public bool IsRecovered { get; private set; }

        /// <summary>
        /// Gets whether placing parts on the canvas is enabled in this build.
        /// </summary>
        public bool AreScreenPartsSupported { get { return Features.SupportsScreenParts(); } }

        /// <summary>
        /// Gets the file name, no more file extension.
        /// </summary>
        public string FileName {
            get {
                return File.NameWithoutExtension;
            }
        }

        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        public string FileTooltip {
            get {
                // Checks run in priority order: a file that is both recovered and added in a
                // refresh shows the recovery tooltip; a saved file with none of the flags shows
                // its folder path, and a new unsaved file shows an empty string.
                if (File.IsRecovered) {
                    return SR.AutoRecover_Tooltip;
                }

                if (WasAddedInRefresh) {
                    return "File added after refresh";
                }

                if (IsModifiedExternally) {
                    return "File updated after refresh";
                }

                if (!File.IsNew) {
                    return File.FullPathNoName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets whether the given file view model should show its available states.
        /// </summary>
        public bool IsShowStates {
            get {
                return _isShowStates;
            }
            set {
                // Toggling this flag forces a rebuild even when the modification time is
                // unchanged, switching between per-scene states and the single root state.
                if (SetValue(ref _isShowStates, value, "IsShowStates")) {
                    UpdateStates(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Editable text.
        /// </summary>
        public string EditableText {
            get {
                return File.NameWithoutExtension;
            }
            set {
                // Same name, empty text, or no prior successful ValidateEditableText all leave the
                // file untouched.
                if (File.NameWithoutExtension == value || string.IsNullOrEmpty(value) || !_isUpdatingHeader) {
                    return;
                }

                // Shared by every completion path, success or failure, so the renaming and fixing
                // flags always drop and the header bindings re-read the name, on the UI thread.
                Action finishRenameAction = () => UIElementExtensions.RunOnUi(() => {
                    IsRenaming = false;
                    _isUpdatingHeader = false;
                    IsFixingInteractions = false;
                    RaisePropertyChanged("EditableText");
                    RaisePropertyChanged("HeaderTooltip");
                    RaisePropertyChanged("DirtyFlag");
                });

                // An open document is matched by content reference; renaming through it keeps the
                // open tab consistent, while a closed file has to be opened detached first.
                OpenItem openDocument = _services.EnvironmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == File.Content);
                IsFixingInteractions = true;
                if (openDocument != null) {
                    // The new name is the edited text plus the extension the services register for
                    // the open item's document type; File.NameWithoutExtension only changes after
                    // the service reports success.
                    _services.Rename(openDocument, value + _services.GetFileExtension(openDocument.DocumentType).Extension, renameResult => {
                        if (renameResult.Succeeded) {
                            File.NameWithoutExtension = value;
                        }
                        finishRenameAction();
                    }, false);
                } else {
                    // If this detached open fails, no rename is attempted and the rename state is
                    // finished directly.
                    _services.Open(File, RepositoryOptions.Detached, r => {
                        // The loaded data from the detached open is handed to Rename together with
                        // the file.
                        if (r.Succeeded) {
                            _services.Rename(File, r.Data, value + _services.GetFileExtension(DocumentType).Extension, renameResult => {
                                if (renameResult.Succeeded) {
                                    File.NameWithoutExtension = value;
                                }
                                finishRenameAction();
                            });
                        } else {
                            finishRenameAction();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Gets the count of screens or screen parts in the project.
        /// </summary>
        [LocalizationRequired(false)]
        public string StatesCount { get { return IsScreen || IsScreenPart ? " (" + States.Count + ")" : string.Empty; } }

        /// <summary>
        /// Gets or sets IsSelected.
        /// </summary>
        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                SetValue(ref _isSelected, value, "IsSelected");
            }
        }

        /// <summary>
        /// Gets or sets IsRenaming.
        /// </summary>
        public bool IsRenaming {
            get {
                return _isRenaming;
            }
            set {
                SetValue(ref _isRenaming, value, "IsRenaming");
            }
        }

        /// <summary>
        /// Gets or sets the IsFixingInteractions.
        /// </summary>
        public bool IsFixingInteractions {
            get {
                return _isFixingInteractions;
            }
            set {
                SetValue(ref _isFixingInteractions, value, "IsFixingInteractions");
            }
        }

        /// <summary>
        /// Gets or sets the IsRenamable.
        /// </summary>
        public bool IsRenamable {
            get {
                return _isRenamable;
            }
            set {
                SetValue(ref _isRenamable, value, "IsRenamable");
            }
        }

        /// <summary>
        /// Gets or sets HighlightedText.
        /// </summary>
        public string HighlightedText {
            get {
                return _highlightedText;
            }
            set {
                SetValue(ref _highlightedText, value, "HighlightedText");
            }
        }

        /// <summary>
        /// Gets whether Open Detail control is visible (depends upon ShowOpenDetail and whether the document type supports it).
        /// </summary>
        public bool IsOpenDetailVisible {
            get {
                // Reads DocumentType, so it throws for a file whose extension has no registered
                // type.
                return ShowOpenDetail && _services.DocumentTypeServices.GetDocumentServices(DocumentType).IsOpenDetailSupported;
            }
        }

        /// <summary>
        /// Gets states that file has.
        /// </summary>
        public ObservableCollection<ProjectFileStateViewModel> States { get; private set; }

        /// <summary>
        /// Gets the home state of file [currently always first state].
        /// </summary>
        public ProjectFileStateViewModel HomeState {
            get {
                // States is assigned in the constructor, so the null check only matters
                // defensively; an empty collection gives null.
                if (States != null && States.Count > 0) {
                    return States[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets ShowModificationDateOnHeader.
        /// </summary>
        public bool ShowModificationDateOnHeader {
            get {
                return _showModificationDateOnHeader;
            }
            set {
                SetValue(ref _showModificationDateOnHeader, value, "ShowModificationDateOnHeader");
            }
        }

        /// <summary>
        /// Gets whether file is a screen file.
        /// </summary>
        public bool IsScreen {
            get {
                // Ordinal suffix checks keep the types apart: ".screenpart" does not end with
                // ".screen", so a screen part is never also a screen.
                return File.Extension.EndsWith(".screen", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Gets whether file is a screen part.
        /// </summary>
        public bool IsScreenPart {
            get {
                return File.Extension.EndsWith(".screenpart", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Gets whether file is a storyboard file.
        /// </summary>
        public bool IsStoryboard {
            get {
                return File.Extension.EndsWith(".story", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Gets or sets whether to use thumbnail cache for how storyboards are rendered.
        /// </summary>
        public bool UseThumbnailCacheForStoryboards { get; set; }

        public bool UseOldThumbnailsIfAvailableForStoryboards { get; set; }

        /// <summary>
        /// Gets or sets widget for open details.
        /// </summary>
        public IDocumentOpenDetailViewModel OpenDetailViewModel {
            get {
                return _openDetailViewModel;
            }
            set {
                SetValue(ref _openDetailViewModel, value, "OpenDetailViewModel");
            }
        }

        internal int Index { get; set; }

        /// <summary>
        /// Gets whether recovered icon should be shown.
        /// </summary>
        private bool ShowRecoveredIcon { get; set; }

        /// <summary>
        /// Gets the data contract representation of the file.
        /// </summary>
        /// <returns>File content.</returns>
        public DataObject GetContent() {
            try {
                // Wait blocks the caller until the open finishes; any failure, including one
                // wrapped by the task, is swallowed and reported as null.
                Task<DataObject> task = _services.EnvironmentServices.OpenAsync(File, RepositoryOptions.KeepCurrent);
                task.Wait();
                return task.Result;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Duplicates the file.
        /// </summary>
        public void Duplicate() {
            // Delegates to the shell services without touching the view model's own state.
            _services.Duplicate(File);
        }

        /// <summary>
        /// Runs the file.
        /// </summary>
        public void Run() {
            _services.Run(File);
        }

        /// <summary>
        /// Renames the file.
        /// </summary>
        public void Rename() {
            // Only switches the view into edit mode; the rename itself happens when the edited
            // text passes ValidateEditableText and reaches the EditableText setter.
            UIElementExtensions.RunOnUi(() => {
                IsRenaming = true;
            });
        }

        /// <summary>
        /// Returns an empty string for an accepted name and a message otherwise. When unbound every
        /// text is accepted without checks and _isUpdatingHeader stays false, so the following
        /// EditableText set does nothing.
        /// </summary>
        public string ValidateEditableText(string text) {
            if (IsBound) {
                // The prefix is only used inside the messages for empty or clashing names.
                var newFilePrefix = _services.GetFileExtension(DocumentType).NewFilePrefix;
                if (string.IsNullOrEmpty(text)) {
                    return SR.AppTabs_DocNameRequired(newFilePrefix);
                }

                if (!text.IsValidFileName()) {
                    return SR.AppTabs_DocNameNotValid(text);
                }

                // The candidate path is built from File.Content's string form with the current
                // name and extension characters trimmed from its end, then the new text and the
                // existing extension appended.
                string newFileFolder = File.Content.ToString().TrimEnd((File.Name + File.Extension).ToCharArray());
                var newDocRef = new DocRef(newFileFolder + text + File.Extension);
                // Another open document already at the candidate path blocks the name; this file's
                // own open document is excluded.
                if (_services.EnvironmentServices.OpenDocuments.Any(x => x.File != File && x.File.Content == newDocRef)) {
                    return SR.AppTabs_DocNameAlreadyInUse(newFilePrefix, text);
                }

                // A second check covers files in this project that are not open.
                File fileAlreadyInThisProject = _project.GetFile(newDocRef, false);
                if (fileAlreadyInThisProject != null && fileAlreadyInThisProject != File) {
                    return SR.AppTabs_DocNameAlreadyInUse(newFilePrefix, text);
                }

                Project fileProject = File.GetProject();
                // The disk check only applies to a new, unsaved file inside a saved project, where
                // the candidate file could already exist on disk without being part of the
                // project.
                if (fileProject != null && !fileProject.IsNew && File.IsNew && System.IO.File.Exists(newDocRef.FullName)) {
                    return SR.AppTabs_DocNameAlreadyInUseOnDisk(newFilePrefix, text);
                }

                // Arms the EditableText setter; this must happen after all checks pass, so a
                // rejected name can never be applied.
                _isUpdatingHeader = true;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reloads states.
        /// </summary>
        internal void UpdateStates(bool force = false) {
            // A file without content has nothing to render, so its states are left as they are.
            if (File.Content == null)
                return;
            var newModificationTime = _services.GetLocalModificationTime(File);
            // Unforced calls rebuild only when the modification time differs, e.g. a second bind
            // with the same time keeps the existing states. The time is stored before rebuilding
            // so a failure while building does not cause repeated rebuilds for the same time.
            if (force || RecentlyChangedTime != newModificationTime) {
                RecentlyChangedTime = newModificationTime;

                // Cleared first so a rebuild that finds no default scene does not keep the
                // previous default.
                DefaultStateViewModel = null;
                States.Clear();
                if (IsScreen) {
                    if (_project != null) {
                        // Start-point membership is refreshed only for screens; screen parts and
                        // storyboards never set it here.
                        IsPrototypeStartPoint = _project.StartScreens.Any(f => f == File.Content);
                    }

                    if (IsShowStates) {
                        UpdateScreenStates(File);
                    } else {
                        UpdateScreenRootState(File);
                    }
                } else if (IsScreenPart) {
                    if (IsShowStates) {
                        UpdateScreenStates(File);
                    } else {
                        UpdateScreenRootState(File);
                    }
                } else if (IsStoryboard) {
                    UpdateStoryboardStates(File);
                }

                // Raised after all states are in place so bindings see the finished list and
                // count.
                RaisePropertyChanged("States");
                RaisePropertyChanged("Header");
                RaisePropertyChanged("StatesCount");
            }
        }

        /// <summary>
        /// Updates states of screen view model.
        /// </summary>
        internal void UpdateScreenStates(File file) {
            // Loads the content synchronously through GetContent; a failed load or content that is
            // not a View leaves States empty.
            var viewForDisplay = GetContent() as View;
            if (viewForDisplay != null) {
                var docRef = file.Content;
                if (docRef != null) {
                    // Read once per rebuild: an open file's thumbnails are rendered without
                    // updating the disk cache, a closed file's update it.
                    var isOpen = _services.EnvironmentServices.IsOpen(file);
                    foreach (var scene in viewForDisplay.Scenes) {
                        // Copies the loop variables into locals so each state's thumbnail delegate
                        // captures its own scene.
                        var scene1 = scene;
                        var fileClosure = file;
                        // The thumbnail delegate is stored in the state and evaluated later,
                        // rendering the scene by id from the file's content reference.
                        var stateViewModel = new ProjectFileStateViewModel(fileClosure, scene1.Id, scene1.Title, () =>
                            _services.GetThumbnail(docRef, new ViewThumbnailRenderOptions(scene1.Id) { UpdateDiskCache = !isOpen}), scene1.IsRootScene) {
                            SetHomeCommand = SetHomeCommand,
                            OpenStateCommand = OpenStateCommand,
                            SelectStateCommand = SelectStateCommand,
                            ProjectFileViewModel = this
                        };
                        // The scene equal to the view's DefaultScene becomes
                        // DefaultStateViewModel; if none matches it stays null after the clear in
                        // UpdateStates.
                        if (viewForDisplay.DefaultScene == scene1) {
                            DefaultStateViewModel = stateViewModel;
                        }
                        States.Add(stateViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Resets both refresh flags so the file type shows again in the header.
        /// </summary>
        internal void ClearRefreshNotification() {
            WasAddedInRefresh = false;
            IsModifiedExternally = false;
        }

        /// <summary>
        /// Event handler to be called after view model is bound to its view.
        /// </summary>
        protected override void OnBind() {
            base.OnBind();
            // Only screens in a project track start screens; OnUnbind removes the handler under
            // the same condition, so the pair stays balanced.
            if (_project != null && IsScreen) {
                _project.StartScreens.CollectionChanged += StartScreensCollectionChanged;
            }

            if (_services != null) {
                // Every bound instance receives these events for all documents; each handler
                // filters by file itself where it needs to.
                _services.EventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(OnDocumentSaved);
                _services.EventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(OnDocumentOpened);
                _services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
                _services.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
            }

            File.PropertyChanged += OnFilePropertyChanged;
            // Not forced, so states are built only when the file's modification time differs from
            // the one they were last built for, which an unbind forgets along with the states.
            UpdateStates();
        }

        protected override void OnUnbind() {
            // Mirrors OnBind step by step; skipping this would keep the file, project and event
            // aggregator holding on to this instance.
            File.PropertyChanged -= OnFilePropertyChanged;
            if (_project != null && IsScreen) {
                _project.StartScreens.CollectionChanged -= StartScreensCollectionChanged;
            }

            if (_services != null) {
                _services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(OnDocumentSaved);
                _services.EventAggregator.GetEvent<DocumentOpenedEvent>().Unsubscribe(OnDocumentOpened);
                _services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosed);
                _services.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(OnDocumentRenamed);
            }

            // Each state is unbound before the collection is cleared so none keeps its own
            // subscriptions.
            foreach (ProjectFileStateViewModel state in States) {
                state.Unbind();
            }

            States.Clear();
            // Written to the field, not the property, so no change notification is raised; the
            // next bind then sees a differing time and rebuilds.
            _recentlyChangedTime = default(DateTime);
        }

        private void OnFilePropertyChanged(object sender, DataPropertyChangedEventArgs e) {
            // File property changes are marshalled onto the UI thread before touching bound flags.
            UIElementExtensions.RunOnUi(() => {
                if (e.Property.Name == "LastWriteTimeAfterRefresh" && e.NewValue != null) {
                    // Only a write more than half a second away from the time the states were
                    // built for counts as external, e.g. a gap of 0.4 s is ignored while 0.8 s
                    // sets IsModifiedExternally.
                    if (Math.Abs(((DateTime)e.NewValue).ToUniversalTime().Subtract(_recentlyChangedTime.ToUniversalTime()).TotalSeconds) > 0.5) {
                        IsModifiedExternally = true;
                        RaisePropertyChanged("ShouldShowFileType");
                    }
                }
            });
        }

        private async Task OnOpenDetail() {
            // Repeats the support check done by IsOpenDetailVisible, so executing the command on
            // an unsupported type does nothing.
            IDocumentServices documentServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType);
            if (documentServices.IsOpenDetailSupported) {
                // Opened detached, matching the rename path for closed files.
                DataObject documentData = await _services.OpenAsync(File, RepositoryOptions.Detached);
                var document = documentData as IDocument;
                if (document != null) {
                    // Replaces any earlier detail view model; its event handlers are attached
                    // fresh each time.
                    OpenDetailViewModel = documentServices.GetDocumentOpenDetail(PanelId, document);
                    OpenDetailViewModel.Closing += () => OpenDetailViewModel.IsClosing = true;
                    OpenDetailViewModel.Close += () => OpenDetailViewModel = null;
                    // Opening a file from the detail reuses OpenStateCommand, then closes the
                    // detail by clearing the property.
                    OpenDetailViewModel.Opened += (sender, e) => {
                        if (OpenStateCommand != null) {
                            OpenStateCommand.Execute(new FileSelectionViewModel(e.File, e.Arguments));
                        }

                        OpenDetailViewModel = null;
                    };
                }
            }
        }

        private void UpdateScreenRootState(File file) {
            var docRef = file.Content;
            if (docRef != null) {
                var isOpen = _services.EnvironmentServices.IsOpen(file);
                // The single root state uses an empty scene id and title, marks itself as root and
                // becomes the default state.
                ProjectFileStateViewModel stateViewModel = new ProjectFileStateViewModel(file, string.Empty, string.Empty, () => _services.GetThumbnail(docRef, new ViewThumbnailRenderOptions(string.Empty) { UpdateDiskCache = !isOpen }), true) {
                    SetHomeCommand = SetHomeCommand,
                    OpenStateCommand = OpenStateCommand,
                    SelectStateCommand = SelectStateCommand,
                    ProjectFileViewModel = this
                };
                DefaultStateViewModel = stateViewModel;
                States.Add(stateViewModel);
            }
        }

        private void OnDocumentRenamed(DocumentRenamedEventArgs documentRenamedEventArgs) {
            // Without a project there are no start screens to update, and states are not refreshed
            // either.
            if (_project == null) {
                return;
            }

            // States are only refreshed for this file; the start-screen fix-up below runs for any
            // renamed document.
            if (documentRenamedEventArgs.File.FullName == File.FullName) {
                UpdateStates();
            }

            // A start screen still pointing at the old source is swapped for the renamed file,
            // keeping the project's home setting across a rename.
            DocRef oldStartScreen = _project.StartScreens.FirstOrDefault(ss => ss.Source == documentRenamedEventArgs.OldName.Source);
            if (oldStartScreen == null) {
                return;
            }

            _project.StartScreens.Remove(oldStartScreen);
            _services.EnvironmentServices.AddStartScreen(documentRenamedEventArgs.File, _project);
        }

        private void OnDocumentSaved(DocumentActionEventArgs documentActionEventArgs) {
            // Runs for any saved document, not only this file, since the handler does not filter.
            UpdateRecoveryFlag();
            RaisePropertyChanged("FileTooltip");
            RaisePropertyChanged("FileName");
        }

        private void OnDocumentOpened(DocumentOpenedEventArgs documentOpenedEventArgs) {
            if (documentOpenedEventArgs.Document.File.AreEqualFullNames(File)) {
                // Not forced, so states only rebuild if the file changed since they were built.
                UpdateStates();
                WasAddedInRefresh = false;
                IsModifiedExternally = false;
                RaisePropertyChanged("ShouldShowFileType");
            }
        }

        private void OnDocumentClosed(DocumentClosedEventArgs documentClosedEventArgs) {
            OpenItem document = documentClosedEventArgs.Document;
            if (document.File.AreEqualFullNames(File)) {
                UpdateRecoveryFlag();
                // A storyboard closed with discarded changes has its cached thumbnails for that
                // content dropped before the states are rebuilt.
                if (document.DocumentType == DocumentType.Storyboard && documentClosedEventArgs.ChangesDiscarded) {
                    _services.ClearThumbnails(document.ContentReference);
                }

                UpdateStates();
            }
        }

        private void StartScreensCollectionChanged(object sender, DataCollectionChangedEventArgs e) {
            // Checked after the additions, so an event that both adds and removes this file leaves
            // IsPrototypeStartPoint false.
            if (e.NewItems.OfType<DocRef>().Contains(File.Content)) {
                IsPrototypeStartPoint = true;
            }

            if (e.OldItems.OfType<DocRef>().Contains(File.Content)) {
                IsPrototypeStartPoint = false;
            }
        }

        private void OnStatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // HomeState is the first state, so any change to the collection can change it.
            RaisePropertyChanged("HomeState");
        }

        private void UpdateStoryboardStates(File file) {
            // With validation on, a closed storyboard whose content cannot be loaded gets no state
            // at all; open storyboards skip the load.
            if (_validateStoryboards && !_services.EnvironmentServices.IsOpen(file) && GetContent() == null) return;
            var isOpen = _services.EnvironmentServices.IsOpen(file);
            // Unlike screen states, ProjectFileViewModel is not assigned on this state, and the
            // thumbnail size is fixed at 315 by 236 regardless of StateWidth and StateHeight.
            var stateViewModel = new ProjectFileStateViewModel(file, null, null, () =>
                _services.GetThumbnail(file.Content, new ThumbnailRenderOptions(315, 236) { UpdateDiskCache = !isOpen, UseCache = UseThumbnailCacheForStoryboards, UseOldThumbnailIfAvailable = UseOldThumbnailsIfAvailableForStoryboards})) {
                SetHomeCommand = SetHomeCommand,
                OpenStateCommand = OpenStateCommand,
                SelectStateCommand = SelectStateCommand,
            };

            States.Add(stateViewModel);
        }

        private void OnSetHomeCommand() {
            // Kept so the previous start screens can be restored if adding this file fails.
            var previousStartScreens = _project.StartScreens.ToList();
            _project.StartScreens.Clear();

            // The check runs after the clear: when this file is still flagged as a start point,
            // the method returns without adding it, so invoking it on the current home leaves the
            // project with no start screen.
            if (IsPrototypeStartPoint) {
                return;
            }

            DocumentType documentType = DocumentType;
            // On failure the user is warned and the old start screens are put back, so a failed
            // attempt does not wipe the project's home.
            if (!_services.EnvironmentServices.AddStartScreen(File, _project)) {
                _services.NotificationServices.WarningPopup(SR.Error_UnableToSetHomePage(_services.GetFileExtension(documentType).NewFilePrefix, File.NameWithoutExtension));
                _project.StartScreens.AddRange(previousStartScreens);
            }
        }

        private void OnOpenStateCommand(FileSelectionViewModel obj) {
            // When OpensFile is off, clicking a state is ignored.
            if (!OpensFile)
                return;
            
            _services.OpenAndActivate(obj.File, obj.Parameter, new AsyncCallback<DataObject, File>(result => {
                if (!result.Succeeded) {
                    // A file-access error gets a "cannot be found" message; every other failure
                    // gets a generic "unable to open" message; success shows nothing.
                    if (result.Is(ServiceError.FileAccess)) {
                        _services.NotificationServices.WarningPopup(SR.ProjectHome_FileCannotBeFound(obj.File.FullName));
                    } else {
                        _services.NotificationServices.WarningPopup(SR.ProjectHome_UnableToOpenFile(obj.File.FullName));
                    }
                }
            }));
        }

        private void UpdateRecoveryFlag() {
            // The icon only shows when the constructor enabled it and the file reports recovery;
            // FileTooltip, by contrast, reads File.IsRecovered directly.
            IsRecovered = ShowRecoveredIcon && _file != null && _file.IsRecovered;
            RaisePropertyChanged("IsRecovered");
            RaisePropertyChanged("ShouldShowFileType");
        }
    }
}
