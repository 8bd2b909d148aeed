/*
 * Presents one project file (screen, screen part or storyboard) as a tile with a collection of
 * state thumbnails, a start-screen flag and an inline rename flow. OnBind subscribes to
 * start-screen changes and to document saved, opened, closed and renamed events, then builds the
 * states through UpdateStates. OnUnbind undoes every subscription, unbinds and clears the states
 * and resets the stored modification time. UpdateStates rebuilds only when forced or when the
 * file's modification time has changed, and picks a builder by extension. Renaming needs
 * ValidateHeader to accept the name before the Header setter renames through the services and
 * clears the rename flags on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;
using ThumbnailSize = Infragistics.Prototypes.Services.ThumbnailSize;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class ProjectFileViewModel : ViewModelBase, IEditableHeader
    {
        #region Fields

        /// <summary>
        /// The wrapped file; every extension check, thumbnail lookup and rename goes through it.
        /// </summary>
        private readonly File _file;
        private readonly IShellServices _services;
        /// <summary>
        /// Null when the constructor gets setProjectHome false, so SetHomeCommand and the states
        /// built from it then carry a null command.
        /// </summary>
        private readonly DelegateCommand _setHomeCommand;
        private readonly Project _project;
        private readonly bool _canSetProjectHome;

        /// <summary>
        /// Filled on the first successful DocumentType read and reused afterwards; an unknown
        /// extension is never cached.
        /// </summary>
        private DocumentType? _documentType;
        private bool _isSelected;
        /// <summary>
        /// Modification time the current States were built for; UpdateStates compares against it to
        /// skip rebuilds that would change nothing.
        /// </summary>
        private DateTime _recentlyChangedTime;
        private bool _showModificationDateOnHeader;
        private string _highlightedText;
        private bool _isPrototypeStartPoint;
        private bool _isMouseOver;
        private bool _showsNotShared;
        private bool _willBeShared;
        private bool _isRenaming;
        /// <summary>
        /// Set only by ValidateHeader once a name passes all of its checks, and cleared when a
        /// rename finishes; the Header setter renames only while it is true.
        /// </summary>
        private bool _isUpdatingHeader;
        private bool _isShowStates;
        /// <summary>
        /// True from the start of a rename until its finish action runs, whether or not the rename
        /// succeeded.
        /// </summary>
        private bool _isFixingInteractions;

        private ProjectFileStateViewModel _defaultStateViewModel;

        private bool _opensFile = true;
        private bool _isRenamable = true;

        #endregion Fields

        /// <summary>
        /// Passing setProjectHome as false leaves the set-home command null; isInHomePage decides
        /// whether the recovered flag can ever be true.
        /// </summary>
        public ProjectFileViewModel(File file, Project project, IShellServices services, bool isInHomePage, bool setProjectHome = true)
        {
            _file = file;
            _services = services;
            _project = project;
            IsInHomePage = isInHomePage;

            // The collection must exist before any state is built, and its change handler keeps
            // HomeState notifications in step with it.
            States = new ObservableCollection<ProjectFileStateViewModel>();
            States.CollectionChanged += OnStatesCollectionChanged;

            // Runs after IsInHomePage is assigned because the flag reads it.
            this.UpdateRecoveryFlag();

            this.OpenStateCommand = new DelegateCommand<ProjectFileStateViewModel>(this.OnOpenStateCommand);

            this._canSetProjectHome = setProjectHome;

            if (this._canSetProjectHome)
            {
                this._setHomeCommand = new DelegateCommand(this.OnSetHomeCommand);
            }

            this.MouseEnterCommand = new DelegateCommand(OnMouseEnter);
            this.MouseLeaveCommand = new DelegateCommand(OnMouseLeave);

            // New tiles start out marked to be shared.
            this.WillBeShared = true;
            this.UseThumbnailCacheForStoryboards = true;
        }

        #region Properties

        public DelegateCommand<ProjectFileViewModel> SelectFileCommand { get; set; }

        public DelegateCommand<ProjectFileStateViewModel> SelectStateCommand { get; set; }

        public DelegateCommand<ProjectFileStateViewModel> OpenStateCommand { get; set; }

        public DelegateCommand MouseEnterCommand { get; set; }

        public DelegateCommand MouseLeaveCommand { get; set; }

        /// <summary>
        /// Resolves the document type from the file extension through the document type services
        /// and caches it; for an extension the services do not know it throws, and it throws again
        /// on every read.
        /// </summary>
        public DocumentType DocumentType
        {
            get
            {
                if (_documentType.HasValue)
                {
                    return _documentType.Value;
                }

                DocumentType documentType;

                if (_services.DocumentTypeServices.GetDocumentType(_file.Extension, out documentType))
                {
                    _documentType = documentType;
                    return documentType;
                }

                throw DataContract.RaiseInvalidOperationException("Unknown document type for extension: {0}", _file.Extension);
            }
        }

        public Project Project
        {
            get
            {
                return this._project;
            }
        }

        public ProjectFileStateViewModel DefaultStateViewModel
        {
            get { return _defaultStateViewModel; }
            set { SetValue(ref _defaultStateViewModel, value, "DefaultStateViewModel"); }
        }

        public DelegateCommand SetHomeCommand
        {
            get { return _setHomeCommand; }
        }

        public DateTime RecentlyChangedLocalTime
        {
            get { return _recentlyChangedTime.ToLocalTime(); }
        }

        /// <summary>
        /// Changing it also notifies RecentlyChangedLocalTime, because that value is derived from
        /// this one.
        /// </summary>
        public DateTime RecentlyChangedTime
        {
            get { return _recentlyChangedTime; }
            set
            {
                if (SetValue(ref _recentlyChangedTime, value, "RecentlyChangedTime"))
                {
                    RaisePropertyChanged("RecentlyChangedLocalTime");
                }
            }
        }

        public bool CanSetProjectHome
        {
            get { return _canSetProjectHome; }
        }

        public bool OpensFile
        {
            get { return _opensFile; }
            set { SetValue(ref _opensFile, value, "OpensFile"); }
        }

        public bool ShowsNotShared
        {
            get
            {
                return _showsNotShared;
            }
            set
            {
                SetValue(ref _showsNotShared, value, "ShowsNotShared");
            }
        }

        public bool WillBeShared
        {
            get
            {
                return _willBeShared;
            }
            set
            {
                SetValue(ref _willBeShared, value, "WillBeShared");
            }
        }

        public bool IsPrototypeStartPoint
        {
            get { return _isPrototypeStartPoint; }
            set { SetValue(ref _isPrototypeStartPoint, value, "IsPrototypeStartPoint"); }
        }

        public File File
        {
            get { return _file; }
        }

        /// <summary>
        /// Written only by UpdateRecoveryFlag, which raises its change notification by hand.
        /// </summary>
        public bool IsRecovered
        {
            get;
            private set;
        }

        public string FileName
        {
            get { return File.NameWithoutExtension; }
        }

        /// <summary>
        /// A recovered file shows the auto-recover tooltip, a new file shows nothing, and any other
        /// file shows its path without the name.
        /// </summary>
        public string FileTooltip
        {
            get
            {
                if (File.IsRecovered)
                {
                    return SR.AutoRecover_Tooltip;
                }

                return File.IsNew ? string.Empty : File.FullPathNoName;
            }
        }

        public bool IsShowStates
        {
            get { return _isShowStates; }
            set
            {
                // A real change forces a rebuild, switching a screen between one root thumbnail
                // and one thumbnail per scene.
                if (SetValue(ref _isShowStates, value, "IsShowStates"))
                {
                    this.UpdateStates(true);
                }
            }
        }

        public string Header
        {
            get
            {
                return File.NameWithoutExtension;
            }
            // Does nothing unless a rename is in progress, the name really differs and
            // ValidateHeader has accepted it; otherwise the typed value is dropped and the getter
            // keeps returning the old name.
            set
            {
                if (this.IsRenaming && File.NameWithoutExtension != value && this._isUpdatingHeader) 
                {
                    // Runs on the UI thread because it is called from rename callbacks; raising
                    // Header makes the edit box show the actual name, which is still the old one
                    // if the rename failed.
                    Action finishRenameAction = () =>
                    {
                        UIElementExtensions.RunOnUi(
                            () =>
                            {
                                IsRenaming = false;
                                this._isUpdatingHeader = false;
                                this.IsFixingInteractions = false;
                                this.RaisePropertyChanged("Header");
                                this.RaisePropertyChanged("HeaderTooltip");
                                this.RaisePropertyChanged("DirtyFlag");
                            }, false);
                    };

                    // Open documents are matched to this file by content reference; an open one is
                    // renamed through its open item.
                    OpenItem item = this._services.EnvironmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == this.File.Content);
                    this.IsFixingInteractions = true;
                    if (item != null)
                    {
                        // The new file name is the typed text followed by the extension registered
                        // for the open item's document type.
                        this._services.Rename(item, value + this._services.GetFileExtension(item.DocumentType).Extension, (renameResult) =>
                        {
                            if (renameResult.Succeeded)
                            {
                                // The local name is updated only on success, so a failed rename
                                // leaves the old name showing once the finish action raises
                                // Header.
                                this.File.NameWithoutExtension = value;
                            }

                            finishRenameAction();
                        }, false);
                    }
                    else
                    {
                        // A closed file is opened detached only to get its content for the rename,
                        // without going through the open-document path used above.
                        this._services.Open(this.File, RepositoryOptions.Detached, (c) =>
                        {
                            // If the detached open fails, no rename is attempted and the rename
                            // state is finished directly.
                            if (c.Succeeded)
                            {
                                this._services.Rename(this.File, c.Data, value + this._services.GetFileExtension(this.DocumentType).Extension, (renameResult) =>
                                {
                                    if (renameResult.Succeeded)
                                    {
                                        this.File.NameWithoutExtension = value;
                                    }

                                    finishRenameAction();
                                });
                            }
                            else
                            {
                                finishRenameAction();
                            }
                        });
                    }
                }
            }
        }

        [LocalizationRequired(false)]
        public string StatesCount
        {
            get
            {
                if (!IsScreen)
                {
                    return string.Empty;
                }

                return " (" + this.States.Count + ")";
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetValue(ref _isSelected, value, "IsSelected"); }
        }

        public bool IsRenaming
        {
            get { return _isRenaming; }
            set { SetValue(ref _isRenaming, value, "IsRenaming"); }
        }

        public bool IsFixingInteractions
        {
            get { return _isFixingInteractions; }
            set { SetValue(ref _isFixingInteractions, value, "IsFixingInteractions"); }
        }

        public bool IsRenamable
        {
            get
            {
                return _isRenamable;
            }
            set
            {
                SetValue(ref _isRenamable, value, "IsRenamable");
            }
        }

        public string HighlightedText
        {
            get { return _highlightedText; }
            set { SetValue(ref _highlightedText, value, "HighlightedText"); }
        }

        public bool IsMouseOver
        {
            get { return _isMouseOver; }
            set { SetValue(ref _isMouseOver, value, "IsMouseOver"); }
        }

        public ObservableCollection<ProjectFileStateViewModel> States { get; private set; }

        /// <summary>
        /// The first state, or null while States is empty; OnStatesCollectionChanged notifies it
        /// whenever the collection changes.
        /// </summary>
        public ProjectFileStateViewModel HomeState
        {
            get
            {
                if (States == null || States.Count == 0)
                {
                    return null;
                }

                return States[0];
            }
        }

        public bool ShowModificationDateOnHeader
        {
            get { return _showModificationDateOnHeader; }
            set { SetValue(ref _showModificationDateOnHeader, value, "ShowModificationDateOnHeader"); }
        }

        /// <summary>
        /// Ordinal, case-sensitive suffix test; ".screenpart" does not end with ".screen", so a
        /// file is at most one of screen, screen part or storyboard.
        /// </summary>
        public bool IsScreen { get { return File.Extension.EndsWith(".screen", StringComparison.Ordinal); } }

        public bool IsScreenPart { get { return File.Extension.EndsWith(".screenpart", StringComparison.Ordinal); } }

        public bool IsStoryboard { get { return File.Extension.EndsWith(".story", StringComparison.Ordinal); } }

        /// <summary>
        /// Read each time a storyboard thumbnail is fetched, so a change still applies to states
        /// already built.
        /// </summary>
        public bool UseThumbnailCacheForStoryboards { get; set; }

        public bool UseOldThumbnailsIfAvailableForStoryboards { get; set; }
        
        internal int Index { get; set; }

        internal bool IsInHomePage { get; set; }

        #endregion Properties

        /// <summary>
        /// Blocks the calling thread until the open finishes; any failure, including one raised by
        /// the task, returns null instead of throwing.
        /// </summary>
        public DataObject GetContent()
        {
            try
            {
                var task = this._services.EnvironmentServices.OpenAsync(this.File, RepositoryOptions.KeepCurrent);
                task.Wait();
                return task.Result;
            }
            catch
            {
                return null;
            }
        }
        
        public void Duplicate()
        {
            this._services.Duplicate(this.File);
        }

        public void Run()
        {
            this._services.Run(this.File);
        }

        /// <summary>
        /// Only queues the flag change on the dispatcher, so IsRenaming is still false when this
        /// method returns.
        /// </summary>
        public void Rename()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    this.IsRenaming = true;
                });
        }

        /// <summary>
        /// An empty return means the name is accepted, anything else is the message to show. While
        /// unbound it returns empty without setting _isUpdatingHeader, so the Header setter then
        /// does not rename.
        /// </summary>
        public string ValidateHeader(string text)
        {
            if (!IsBound)
            {
                return string.Empty;
            }

            string newFilePrefix = this._services.GetFileExtension(this.DocumentType).NewFilePrefix;

            if (string.IsNullOrEmpty(text))
            {
                return SR.AppTabs_DocNameRequired(newFilePrefix);
            }

            if (!text.IsValidFileName())
            {
                return SR.AppTabs_DocNameNotValid(text);
            }

            string parentPath = this.File.Content.ToString().TrimEnd((File.Name + File.Extension).ToCharArray());

            DocRef newDocRef = new DocRef(parentPath + text + File.Extension);

            // The name is taken if another open document already has the new content reference.
            if (this._services.EnvironmentServices.OpenDocuments.Any(x => x.File != File && x.File.Content == newDocRef))
            {
                return SR.AppTabs_DocNameAlreadyInUse(newFilePrefix, text);
            }

            // It is also taken if the project holds a different file at that reference; finding
            // this same file does not count as a clash.
            File fileWithSameName = this._project.GetFile(newDocRef);

            if (fileWithSameName != null && fileWithSameName != File)
            {
                return SR.AppTabs_DocNameAlreadyInUse(newFilePrefix, text);
            }

            // Every check has passed, so the next Header set may rename.
            this._isUpdatingHeader = true;
            return string.Empty;
        }

        /// <summary>
        /// States are rebuilt when forced or when the local modification time differs from the last
        /// build, for example after a save moves it forward. The start-point flag is recomputed for
        /// screens only, and a file of any other type ends up with an empty collection.
        /// </summary>
        internal void UpdateStates(bool force = false)
        {
            DateTime recentlyChanged = this._services.GetLocalModificationTime(this.File);

            if (force || this.RecentlyChangedTime != recentlyChanged)
            {
                this.RecentlyChangedTime = recentlyChanged;
                // Cleared with the states, because the builders set it again only when they find a
                // default.
                this.DefaultStateViewModel = null;
                this.States.Clear();

                if (this.IsScreen)
                {
                    if (this._project != null)
                    {
                        this.IsPrototypeStartPoint = this._project.StartScreens.Any((f) => f == this.File.Content);
                    }
                    
                    if (this.IsShowStates)
                    {
                        this.UpdateScreenStates(this.File);
                    }
                    else
                    {
                        this.UpdateScreenRootState(this.File);
                    }
                    
                }
                else if (this.IsScreenPart)
                {
                    this.UpdateScreenRootState(this.File);
                }
                else if (this.IsStoryboard)
                {
                    this.UpdateStoryboardStates(this.File);
                }

                // Raised after every builder has run, so bindings see the finished collection and
                // its count.
                this.RaisePropertyChanged("States");
                this.RaisePropertyChanged("Header");
                this.RaisePropertyChanged("StatesCount");
            }
        }

        /// <summary>
        /// Derives one width, height and margin from totalWidth and applies them to each current
        /// state; states built later keep the 180 by 135 size they were constructed with until this
        /// runs again.
        /// </summary>
        internal void UpdateStatesSizes(double totalWidth)
        {
            double stateWidth, stateHeight;
            Thickness thumbnailMargin;

            totalWidth.CalculateSizes(out stateWidth, out stateHeight, out thumbnailMargin);

            foreach (var state in this.States)
            {
                state.StateWidth = stateWidth;
                state.StateHeight = stateHeight;
                state.StateMargin = thumbnailMargin;
            }
        }

        /// <summary>
        /// Blocks until the delete callback sets the event and returns the success it reported; the
        /// initial true is always overwritten before the wait ends.
        /// </summary>
        internal bool Delete()
        {
            bool result = true;
            using (var waitHandler = new ManualResetEvent(false))
            {
                this._services.Delete(this.File, (x) =>
                {
                    result = x.Succeeded;
                    waitHandler.Set();
                });
                waitHandler.WaitOne();
            }

            return result;
        }

        internal void UpdateScreenStates(File file)
        {
            // Loads the content synchronously; if loading fails or the content is not a View, no
            // states are added.
            var view = this.GetContent() as View;
            if (view != null)
            {
                var viewId = file.Content;
                if (viewId != null)
                {
                    // Checked once per build, so whether thumbnails update the disk cache stays
                    // fixed until the next rebuild.
                    bool isOpen = this._services.EnvironmentServices.IsOpen(file);
                    foreach (Scene state in view.Scenes)
                    {
                        var stateThumb = new ProjectFileStateViewModel(file, state.Id, state.Title, () => this._services.GetThumbnail(viewId, new ViewThumbnailRenderOptions(state.Id, size: ThumbnailSize.Medium) { UpdateDiskCache = isOpen == false  }), 180, 135, ProjectHomeExtensions.DesiredThumbnailMargin, state.IsRootScene)
                        {
                            SetHomeCommand = this.SetHomeCommand,
                            OpenStateCommand = this.OpenStateCommand,
                            SelectStateCommand = this.SelectStateCommand,
                            ProjectFileViewModel = this
                        };

                        // The default scene is found by reference comparison with each scene.
                        if (view.DefaultScene == state)
                        {
                            this.DefaultStateViewModel = stateThumb;
                        }

                        this.States.Add(stateThumb);
                    }
                }
            }
        }

        protected override void OnBind()
        {
            base.OnBind();

            // Only screens can be start screens, and OnUnbind removes the handler under the same
            // condition.
            if (this._project != null && this.IsScreen)
            {
                this._project.StartScreens.CollectionChanged += this.StartScreensCollectionChanged;
            }

            if (this._services != null)
            {
                // These subscriptions live only between OnBind and OnUnbind; OnUnbind removes the
                // same four handlers.
                this._services.EventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(this.OnDocumentSaved);
                this._services.EventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(this.OnDocumentOpened);
                this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(this.OnDocumentClosed);
                this._services.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(this.OnDocumentRenamed);
            }

            // Not forced, so states are built only when the file's modification time differs from
            // the one they were last built for, which an unbind forgets along with the states.
            this.UpdateStates(false);
        }

        protected override void OnUnbind()
        {
            if (this._project != null && this.IsScreen)
            {
                this._project.StartScreens.CollectionChanged -= this.StartScreensCollectionChanged;
            }

            if (this._services != null)
            {
                this._services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(this.OnDocumentSaved);
                this._services.EventAggregator.GetEvent<DocumentOpenedEvent>().Unsubscribe(this.OnDocumentOpened);
                this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(this.OnDocumentClosed);
                this._services.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(this.OnDocumentRenamed);
            }

            // States are unbound before they are cleared so none stays attached after this view
            // model is unbound.
            foreach (ProjectFileStateViewModel state in this.States)
            {
                state.Unbind();
            }

            this.States.Clear();
            this._recentlyChangedTime = default(DateTime);
        }

        /// <summary>
        /// Builds a single state with an empty scene id, marked root and made the default, used for
        /// screens when scenes are hidden and for screen parts; a file without a content reference
        /// gets no state.
        /// </summary>
        private void UpdateScreenRootState(File file)
        {
            var viewId = file.Content;
            if (viewId != null)
            {
                bool isOpen = this._services.EnvironmentServices.IsOpen(file);
                var state = new ProjectFileStateViewModel(file, string.Empty, string.Empty, () => this._services.GetThumbnail(viewId, new ViewThumbnailRenderOptions(string.Empty, size: ThumbnailSize.Medium) { UpdateDiskCache = isOpen == false }), 180, 135, ProjectHomeExtensions.DesiredThumbnailMargin, true)
                    {
                        SetHomeCommand = this.SetHomeCommand,
                        OpenStateCommand = this.OpenStateCommand,
                        SelectStateCommand = this.SelectStateCommand,
                        ProjectFileViewModel = this
                    };

                this.DefaultStateViewModel = state;
                this.States.Add(state);
            }
        }

        /// <summary>
        /// Without a project it ignores renames. Otherwise it rebuilds states if the renamed file
        /// is this one, then replaces the old start-screen reference with the renamed file.
        /// </summary>
        private void OnDocumentRenamed(DocumentRenamedEventArgs documentRenamedEventArgs)
        {
            if (this._project == null)
            {
                return;
            }

            if (documentRenamedEventArgs.Document.File.FullName == this.File.FullName)
            {
                this.UpdateStates(false);
            }

            // Start screens are matched on the old name's source, since that entry still points to
            // the old location.
            DocRef oldRef = this._project.StartScreens.FirstOrDefault(ss => ss.Source == documentRenamedEventArgs.OldName.Source);

            if (oldRef == null)
            {
                return;
            }

            // Update if the document that was renamed was the start point as well
            this._project.StartScreens.Remove(oldRef);
            this._services.EnvironmentServices.AddStartScreen(documentRenamedEventArgs.Document.File, this._project);
        }

        /// <summary>
        /// Runs for any saved document, not only this file, refreshing the recovery flag and the
        /// name bindings.
        /// </summary>
        private void OnDocumentSaved(DocumentActionEventArgs documentActionEventArgs)
        {
            this.UpdateRecoveryFlag();

            this.RaisePropertyChanged("FileTooltip");
            this.RaisePropertyChanged("FileName");
        }

        private void OnDocumentOpened(DocumentOpenedEventArgs documentOpenedEventArgs)
        {
            if (documentOpenedEventArgs.Document.File.AreEqualFullNames(this.File))
            {
                this.UpdateStates(false);
            }
        }

        /// <summary>
        /// Only closes of this file matter; matching uses full names.
        /// </summary>
        private void OnDocumentClosed(DocumentClosedEventArgs documentClosedEventArgs)
        {
            OpenItem openItem = documentClosedEventArgs.Document;

            if (openItem.File.AreEqualFullNames(this.File))
            {
                this.UpdateRecoveryFlag();

                // When changes to a Flow document were discarded, its cached thumbnails are
                // cleared before the states are rebuilt.
                if (openItem.DocumentType == DocumentType.Flow && documentClosedEventArgs.ChangesDiscarded)
                {
                    this._services.ClearThumbnails(openItem.ContentReference);
                }

                this.UpdateStates(false);
            }
        }

        /// <summary>
        /// The added and removed checks are independent, so a change that lists this file in both
        /// ends with the flag false.
        /// </summary>
        private void StartScreensCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            // Did we add it?
            if (e.NewItems.OfType<DocRef>().Contains(this.File.Content))
            {
                this.IsPrototypeStartPoint = true;
            }

            // Did we remove it?
            if (e.OldItems.OfType<DocRef>().Contains(this.File.Content))
            {
                this.IsPrototypeStartPoint = false;
            }
        }

        private void OnStatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("HomeState");
        }

        /// <summary>
        /// Builds one non-root state with a 180 by 135 thumbnail; it has no back-reference to this
        /// view model and DefaultStateViewModel stays null.
        /// </summary>
        private void UpdateStoryboardStates(File file)
        {
            bool isOpen = this._services.EnvironmentServices.IsOpen(file);
            Func<ImageSource> getThumbnail = () => this._services.GetThumbnail(file.Content, new ThumbnailRenderOptions(180, 135) { UpdateDiskCache = (isOpen == false), UseCache = this.UseThumbnailCacheForStoryboards, UseOldThumbnailIfAvailable = this.UseOldThumbnailsIfAvailableForStoryboards });
            var state = new ProjectFileStateViewModel(file, null, null, getThumbnail, 180, 135, ProjectHomeExtensions.DesiredThumbnailMargin, false)
                {
                    SetHomeCommand = this.SetHomeCommand,
                    OpenStateCommand = this.OpenStateCommand,
                    SelectStateCommand = this.SelectStateCommand
                };

            this.States.Add(state);
        }

        private void OnMouseEnter()
        {
            this.IsMouseOver = true;
        }

        private void OnMouseLeave()
        {
            this.IsMouseOver = false;
        }

        /// <summary>
        /// Clears every start screen first. If this file is still flagged as the start point at
        /// that moment, the project is left with none; otherwise this file is added, and on failure
        /// a warning shows and the previous list is restored.
        /// </summary>
        private void OnSetHomeCommand()
        {
            List<DocRef> oldRefs = this._project.StartScreens.ToList();
            this._project.StartScreens.Clear();
            
            if (this.IsPrototypeStartPoint)
            {
                return;
            }

            DocumentType docType = this.DocumentType;

            if (!this._services.EnvironmentServices.AddStartScreen(this.File, this._project))
            {
                this._services.NotificationServices.WarningPopup(SR.Error_UnableToSetHomePage(this._services.GetFileExtension(docType).NewFilePrefix, File.NameWithoutExtension));
                this._project.StartScreens.AddRange(oldRefs);
            }
        }

        /// <summary>
        /// Does nothing when OpensFile is false. Otherwise it opens and activates the state's
        /// parent file, and warns with a separate message when the file no longer exists.
        /// </summary>
        private void OnOpenStateCommand(ProjectFileStateViewModel obj)
        {
            if (!this.OpensFile)
            {
                return;
            }

            this._services.OpenAndActivate(obj.ParentFile, (result) =>
            {
                if (!result.Succeeded)
                {
                    if (result.Is(ServiceError.DocumentDoesNotExist))
                    {
                        this._services.NotificationServices.WarningPopup(SR.ProjectHome_FileCannotBeFound(obj.ParentFile.FullName));
                    }
                    else
                    {
                        this._services.NotificationServices.WarningPopup(SR.ProjectHome_UnableToOpenFile(obj.ParentFile.FullName));
                    }
                }
            });
        }

        /// <summary>
        /// A file counts as recovered only on the home page, only when the file is set and only
        /// when the file itself is marked recovered.
        /// </summary>
        private void UpdateRecoveryFlag()
        {
            this.IsRecovered = this.IsInHomePage && this._file != null && this._file.IsRecovered;
            this.RaisePropertyChanged("IsRecovered");
        }
    }
}
