/*
 * Keeps the state of one project tab in the shell: its open document tabs, the header, tooltip and
 * dirty marker for binding, and the close, save, rename and home-page actions. Those actions go to
 * IShellServices, ActiveTabServices and the owning ApplicationTabsViewModel. The project
 * constructor calls Bind, and OnBind subscribes to DocumentClosedEvent and ProjectSavedEvent so
 * that events raised elsewhere remove the matching tab and refresh the header. The second
 * constructor builds a tab that has only a header, with no project or services. Closing a document
 * takes two steps: a confirmation call into the services, then a callback that either restores the
 * tab's subscriptions or removes and unbinds the tab.
 */
#region Using directives

using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Shell.ProjectHome;
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Ide;
using System.Windows.Controls;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

#endregion // Using directives

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
    /// <summary>
    /// Implements IEditableText so the header can be edited in place: EditableText maps onto
    /// Header, and ValidateEditableText decides whether an edit renames the project.
    /// </summary>
    public class ProjectTabViewModel : ViewModelBase, IEditableText
    {
        #region Member Variables

        private readonly IShellServices _services;
        private readonly ActiveTabServices _activeTabServices;
        private string _header;
        /// <summary>
        /// Holds the document tab whose close is waiting for CloseItem's confirmation.
        /// OnDocumentTabClosing sets it and AfterConfirmCloseDocumentAction reads it. The field
        /// holds one tab at a time.
        /// </summary>
        private DocumentTabViewModel _closingDocumentTabViewModel;
        /// <summary>
        /// Holds the tab that CloseAllProjectItems keeps open while CloseItems waits for
        /// confirmation; AfterConfirmCloseProjectItemsAction reads it and then clears it.
        /// </summary>
        private DocumentTabViewModel _excluedDocumentViewModel;
        private bool _isRenaming;
        private bool _isActive;
        private Visibility _scrollVisibility;
        private ApplicationTabsViewModel _applicationTabsViewModel;
        /// <summary>
        /// ValidateEditableText sets this when a new name passes; the next Header set calls
        /// RenameProject and then clears it.
        /// </summary>
        private bool _isUpdatingHeader;
        private bool _isHomeContentActive = false;
        private ProjectHomePage _homePageContent;
        private DocumentTabViewModel _activeDocument;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Builds a tab for a real project. CloseCommand hands this tab to the caller's onClose
        /// callback, and ClickCommand runs OnClick.
        /// </summary>
        public ProjectTabViewModel(Project project, IShellServices services, Action<ProjectTabViewModel> onClose, ActiveTabServices activeTabServices, ApplicationTabsViewModel applicationTabsViewModel)
        {
            this.Project = project;
            _services = services;
            _applicationTabsViewModel = applicationTabsViewModel;
            _activeTabServices = activeTabServices;

            // Called after _services is assigned, because the subscriptions in OnBind read
            // _services.EventAggregator.
            Bind();

            this.CloseCommand = new RelayCommand(
                () =>
                {
                    onClose(this);
                });

            this.ClickCommand = new RelayCommand(
                () =>
                {
                    OnClick(this);
                });

            this.Documents = new ObservableCollection<DocumentTabViewModel>();
        }

        /// <summary>
        /// Builds a tab with only a header: Project, _services and _activeTabServices stay null,
        /// ClickCommand is never set and Bind is not called, so Header returns the given text and
        /// DirtyFlag is empty.
        /// </summary>
        public ProjectTabViewModel(string header, Action<ProjectTabViewModel> onClose, ApplicationTabsViewModel applicationTabsViewModel)
        {
            _applicationTabsViewModel = applicationTabsViewModel;
            _header = header;

            this.CloseCommand = new RelayCommand(
                () =>
                {
                    onClose(this);
                });

            this.Documents = new ObservableCollection<DocumentTabViewModel>();
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// The accessors are empty, so added handlers are dropped and this tab never raises the
        /// event.
        /// </summary>
        public event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed
        {
            add
            {
            }
            remove
            {
            }
        }

        #endregion //Events 

        #region Properties

        public ObservableCollection<DocumentTabViewModel> Documents
        {
            get;
            private set;
        }

        /// <summary>
        /// When a project is set, the getter returns Project.Name and ignores _header, so the shown
        /// header changes only once the project's Name changes.
        /// </summary>
        public string Header
        {
            get
            {
                if (this.Project != null)
                {
                    return this.Project.Name;
                }
                return _header;
            }
            set
            {
                _header = value;

                // Only a validated edit renames the project. For example, a valid name passes
                // ValidateEditableText, which sets the flag; this setter then calls RenameProject
                // once and clears the flag. A set without validation only stores _header.
                if (_isUpdatingHeader)
                {
                    this.Services.RenameProject(this.Project, _header);
                    _isUpdatingHeader = false;
                }

                // The tooltip and the dirty marker depend on the same state, so all three are
                // refreshed together.
                RaisePropertyChanged("Header");
                RaisePropertyChanged("HeaderTooltip");
                RaisePropertyChanged("DirtyFlag");
            }
        }

        public string EditableText
        {
            get
            {
                return this.Header;
            }
            set
            {
                this.Header = value;
                RaisePropertyChanged("EditableText");
            }
        }

        /// <summary>
        /// Returns the localized marker when any document's OpenItem is modified or new; otherwise,
        /// when a project is set, when that project is new. Every other case gives an empty string.
        /// Tabs with no OpenItem never count as dirty.
        /// </summary>
        public string DirtyFlag
        {
            get
            {
                bool isDirty;

                if (this.Documents.Count > 0 && this.Documents.Any((document =>
                    document.OpenItem != null && (document.OpenItem.IsModified || document.OpenItem.IsNew))))
                {
                    isDirty = true;
                }
                else if (this.Project != null)
                {
                    isDirty = this.Project.IsNew;
                }
                else
                {
                    isDirty = false;
                }

                if (!isDirty)
                {
                    return string.Empty;
                }

                return SR.AppTabs_DirtyFlag;
            }
        }

        /// <summary>
        /// Loose-file projects and new projects show the project file name; other projects show
        /// ProjectFile.Tooltip. In each case a space and DirtyFlag follow, so a clean project ends
        /// with a trailing space.
        /// </summary>
        [LocalizationRequired(false)]
        public string HeaderTooltip
        {
            get
            {
                if (this.Project != null)
                {
                    if (this.Project.IsForLooseFiles)
                    {
                        return this.Project.ProjectFile.Name + " " + this.DirtyFlag;
                    }
                    if (this.Project.IsNew)
                    {
                        return this.Project.ProjectFile.Name + " " + this.DirtyFlag;
                    }
                    return this.Project.ProjectFile.Tooltip + " " + this.DirtyFlag;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public Project Project { get; set; }

        public bool IsRenaming
        {
            get
            {
                return _isRenaming;
            }
            set
            {
                _isRenaming = value;
                RaisePropertyChanged("IsRenaming");
            }
        }

        public Visibility ScrollVisibility
        {
            get
            {
                return _scrollVisibility;
            }
            set
            {
                _scrollVisibility = value;
                RaisePropertyChanged("ScrollVisibility");
            }
        }

        /// <summary>
        /// Built on first read by InitializeHomePageContent, which assigns through this setter, so
        /// the first read also raises the HomePageContent change.
        /// </summary>
        public ProjectHomePage HomePageContent
        {
            get
            {
                if (_homePageContent == null)
                {
                    InitializeHomePageContent();
                }
                return _homePageContent;
            }
            set
            {
                _homePageContent = value;
                RaisePropertyChanged("HomePageContent");
            }
        }

        /// <summary>
        /// Setting true creates the home page if it does not exist and calls ActivateHome. Either
        /// value is then copied to the page's IsActive when a page exists. Setting false never
        /// calls ActiveTabServices.
        /// </summary>
        public bool IsHomeContentActive
        {
            get
            {
                return _isHomeContentActive;
            }
            set
            {
                if (value)
                {
                    if (_homePageContent == null)
                    {
                        InitializeHomePageContent();
                    }

                    _activeTabServices.ActivateHome(this);
                }

                if (_homePageContent != null)
                {
                    _homePageContent.IsActive = value;
                }

                _isHomeContentActive = value;
                RaisePropertyChanged("IsHomeContentActive");
            }
        }

        /// <summary>
        /// The setter does not assign directly. It switches only when the value differs and
        /// ActivateDocument returns true. ChangeActiveDocument does the update, and
        /// ActiveTabServices can also reach it through ChangeActiveDocumentAction.
        /// </summary>
        public DocumentTabViewModel ActiveDocument
        {
            get
            {
                return _activeDocument;
            }
            set
            {
                if (_activeDocument != value && _activeTabServices.ActivateDocument(value))
                {
                    ChangeActiveDocument(value);
                }
            }
        }

        /// <summary>
        /// Only a change raises a notification, and only a change to true calls ActivateProject.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    if (value)
                    {
                        _activeTabServices.ActivateProject(this);
                    }

                    RaisePropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Loose-file projects and new projects cannot be renamed.
        /// </summary>
        public bool IsRenamable
        {
            get
            {
                return !this.Project.IsForLooseFiles && !this.Project.IsNew;
            }
        }

        public RelayCommand CloseCommand { get; set; }

        public RelayCommand ClickCommand { get; set; }

        public ApplicationTabsViewModel ApplicationTabsViewModel
        {
            get
            {
                return _applicationTabsViewModel;
            }
        }

        #endregion // Properties

        #region Internal Properties

        internal IShellServices Services
        {
            get
            {
                return _services;
            }
        }

        /// <summary>
        /// CloseProject sets this so that a second close request is ignored; nothing in this class
        /// resets it.
        /// </summary>
        internal bool IsClosing
        {
            get;
            set;
        }

        #endregion // Internal Properties

        #region Methods

        /// <summary>
        /// Handles DocumentClosedEvent, which can come from any project. FindDocument returns null
        /// when this tab has no matching document, and CloseDocument then does nothing; the header
        /// is refreshed either way.
        /// </summary>
        public void OnDocumentClosed(DocumentActionEventArgs documentActionEventArgs)
        {
            CloseDocument(documentActionEventArgs.Document);
            UpdateHeader();
        }

        /// <summary>
        /// Saving changes the modified and new state that the header, tooltip and dirty marker
        /// read, so the three are refreshed.
        /// </summary>
        public void OnProjectSaved(ProjectActionEventArgs e)
        {
            UpdateHeader();
        }

        /// <summary>
        /// Differs from CloseAllButThis only by passing null instead of this tab to CloseProjects.
        /// </summary>
        public void CloseAll()
        {
            _applicationTabsViewModel.CloseProjects(null);
        }

        public void CloseAllButThis()
        {
            _applicationTabsViewModel.CloseProjects(this);
        }

        /// <summary>
        /// Activates the home page first, then sets IsRenaming in a later dispatcher pass, so
        /// renaming starts after that activation has been queued.
        /// </summary>
        public void Rename()
        {
            _activeTabServices.ActivateHome(this);
            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.IsRenaming = true;
            }));
        }

        /// <summary>
        /// Returns an error message, or an empty string when the name is valid. Null or empty text,
        /// and names that fail IsValidFileName, return before the flag is set, so a rejected edit
        /// never reaches RenameProject.
        /// </summary>
        public string ValidateEditableText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return SR.AppTabs_ProjectNameRequired;
            }
            if (!FileExtensions.IsValidFileName(text))
            {
                return SR.AppTabs_ProjectNameNotValid(text);
            }

            // Since the Project.Name should be changed only if the editable text is valid, 
            // a flag is set so when the Header property setter is invoked, the Project.Name will be updated.
            _isUpdatingHeader = true;
            return string.Empty;
        }

        /// <summary>
        /// The reference comparison ignores close events for other projects.
        /// </summary>
        public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
        {
            if (this.Project != projectActionEventArgs.Project)
            {
                return;
            }

            _applicationTabsViewModel.CloseProjectTab(this);
        }

        /// <summary>
        /// Sends only the modified items, minus the kept tab, to CloseItems for confirmation.
        /// Unmodified tabs are closed later, in AfterConfirmCloseProjectItemsAction, through
        /// CloseChildren. Without a project or services, nothing happens.
        /// </summary>
        public void CloseAllProjectItems(DocumentTabViewModel documentToExclude = null)
        {
            if (this.Project != null && _services != null)
            {
                _excluedDocumentViewModel = documentToExclude;

                _services.CloseItems(Project, Documents.Where(x => x != documentToExclude).Select(x => x.OpenItem).Where(x => x.IsModified), AfterConfirmCloseProjectItemsAction);
            }
        }

        /// <summary>
        /// Saves the whole project with an empty completion callback, so nothing here reacts to the
        /// save result.
        /// </summary>
        public void SaveAllProjectItems()
        {
            if (this.Project != null && _services != null)
            {
                _services.SaveProject(this.Project, x => { });
            }
        }

        public void CreateNewView()
        {
            _services.NewView(this.Project);
        }

        public ObservableCollection<DocumentTabViewModel> GetDocuments()
        {
            return this.Documents;
        }

        public Project GetProject()
        {
            return this.Project;
        }

        public void CreateNewScreenpart()
        {
            _services.NewScreenPart(this.Project);
        }

        public void CreateNewFlow()
        {
            _services.NewFlow(this.Project);
        }

        public IShellServices GetServices()
        {
            return _services;
        }

        public void ShowHomePage()
        {
            _activeTabServices.ActivateHome(this);
        }

        #endregion // Methods

        #region Internal Methods

        /// <summary>
        /// Creates a tab with only a header and no OpenItem; when it closes, OnDocumentTabClosing
        /// removes it at once.
        /// </summary>
        internal void AddDocument(string header)
        {
            this.Documents.Add(new DocumentTabViewModel(header, OnDocumentTabClosing));
        }

        /// <summary>
        /// The new tab is bound before it is added to Documents, and its close requests come back
        /// through OnDocumentTabClosing.
        /// </summary>
        internal void AddDocument(OpenItem openItem)
        {
            DocumentTabViewModel documentTabViewModel = new DocumentTabViewModel(openItem, _services, OnDocumentTabClosing, _activeTabServices, this);
            documentTabViewModel.Bind();
            this.Documents.Add(documentTabViewModel);
        }

        /// <summary>
        /// Walks backward because each CloseCommand may remove its tab from Documents during the
        /// loop. With three tabs, the indices 2, 1 and 0 stay valid after each removal.
        /// </summary>
        internal void CloseChildren(DocumentTabViewModel itemToExclude = null)
        {
            for (int i = this.Documents.Count - 1; i >= 0; i--)
            {
                if (this.Documents[i] != itemToExclude)
                {
                    this.Documents[i].CloseCommand.Execute(this.Documents[i]);
                }
            }
        }

        internal DocumentTabViewModel FindDocument(OpenItem item)
        {
            return this.Documents.FirstOrDefault(x => x.OpenItem == item);
        }

        /// <summary>
        /// Needs a project and services. IsClosing is set before the service call, so any repeat
        /// request is dropped. The caller's callback receives the SaveResult.
        /// </summary>
        internal void CloseProject(Action<SaveResult> afterConfirmCloseAction)
        {
            if (this.Project != null && _services != null && !this.IsClosing)
            {
                this.IsClosing = true;
                _services.CloseProject(this.Project, afterConfirmCloseAction);
            }
        }

        /// <summary>
        /// Raises the same three notifications as the Header setter without changing any value, and
        /// passes them to RunOnUi instead of raising them inline.
        /// </summary>
        internal void UpdateHeader()
        {
            ((Action)(() =>
                {
                    RaisePropertyChanged("Header");
                    RaisePropertyChanged("HeaderTooltip");
                    RaisePropertyChanged("DirtyFlag");
                })).RunOnUi(false);
        }

        /// <summary>
        /// A static hook that lets ActiveTabServices call the private ChangeActiveDocument on a
        /// given tab, skipping the ActivateDocument check in the ActiveDocument setter.
        /// </summary>
        internal static void InitializeServices(ActiveTabServices activeTabServices)
        {
            activeTabServices.ChangeActiveDocumentAction = (me, d) =>
            {
                me.ChangeActiveDocument(d);
            };

        }
        #endregion // Internal Methods

        #region Base Class Overrides

        /// <summary>
        /// Uses _services without a null check, so only tabs built by the project constructor can
        /// be bound.
        /// </summary>
        protected override void OnBind()
        {
            _services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
            _services.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
        }

        /// <summary>
        /// Unsubscribes this tab's handlers and then each document's handlers. It then removes and
        /// unbinds every document, unbinds the home page, and drops its references, leaving Header
        /// to fall back to _header.
        /// </summary>
        protected override void OnUnbind()
        {
            if (_services != null)
            {
                _services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosed);
                _services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(OnProjectSaved);
            }

            // A copy is iterated because Documents is changed inside the loop.
            var snapshot = this.Documents.ToList();
            foreach (DocumentTabViewModel document in snapshot)
            {
                if (_services != null)
                {
                    _services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(document.OnDocumentSaved);
                    _services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(document.OnDocumentClosed);
                }
                this.Documents.Remove(document);
                document.Unbind();
            }

            if (_homePageContent != null)
            {
                _homePageContent.Unbind();
            }

            this.Project = null;
            this.CloseCommand = null;
            this.ClickCommand = null;
            _excluedDocumentViewModel = null;
            _applicationTabsViewModel = null;
            _homePageContent = null;
        }

        #endregion //Base Class Overrides

        #region Private Methods

        /// <summary>
        /// Links the page back to this tab before Initialize runs, then stores it through the
        /// setter, which raises the change notification.
        /// </summary>
        private void InitializeHomePageContent()
        {
            ProjectHomePage projectHomePage = new ProjectHomePage
            {
                ProjectTabViewModel = this
            };
            projectHomePage.Initialize();
            this.HomePageContent = projectHomePage;
        }

        /// <summary>
        /// Does nothing while IsActiveDocumentContentEnabled is false. For a tab with an item, its
        /// saved and closed handlers are removed before CloseItem and added back if the result is
        /// canceled; the outcome arrives in AfterConfirmCloseDocumentAction. A tab without an item
        /// is removed at once.
        /// </summary>
        private void OnDocumentTabClosing(DocumentTabViewModel documentTab)
        {
            if (_applicationTabsViewModel.IsActiveDocumentContentEnabled)
            {
                if (documentTab.OpenItem != null)
                {
                    _closingDocumentTabViewModel = documentTab;

                    _services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(_closingDocumentTabViewModel.OnDocumentSaved);
                    _services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(_closingDocumentTabViewModel.OnDocumentClosed);

                    _services.CloseItem(documentTab.OpenItem, AfterConfirmCloseDocumentAction);
                }
                else
                {
                    CloseDocument(documentTab, SaveResult.Saved);
                }
            }
        }

        private void AfterConfirmCloseDocumentAction(SaveResult saveResult)
        {
            // On cancel the tab stays in Documents and its handlers are subscribed again.
            if (saveResult.IsCanceled)
            {
                if (_closingDocumentTabViewModel != null)
                {
                    _services.EventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(_closingDocumentTabViewModel.OnDocumentSaved);
                    _services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(_closingDocumentTabViewModel.OnDocumentClosed);
                }
                return;
            }

            // When the close is not canceled, the tab is removed (with a neighbour activated if it
            // was active), then unbound, and the pending slot is cleared.
            CloseDocument(_closingDocumentTabViewModel, saveResult);

            if (_closingDocumentTabViewModel != null)
            {
                _closingDocumentTabViewModel.Unbind();
                _closingDocumentTabViewModel = null;
            }
        }

        private void CloseDocument(OpenItem item)
        {
            CloseDocument(FindDocument(item), SaveResult.Saved);
        }

        /// <summary>
        /// A canceled result or a null tab leaves Documents unchanged. The index and IsActive are
        /// read before removal, so the replacement can be chosen from the old position.
        /// </summary>
        private void CloseDocument(DocumentTabViewModel document, SaveResult saveResult)
        {
            if (saveResult.IsCanceled)
            {
                return;
            }

            if (document != null)
            {
                var isActive = document.IsActive;
                var documentIndex = this.Documents.IndexOf(document);

                this.Documents.Remove(document);
                document.Unbind();

                if (isActive)
                {
                    SetActiveDocumentAfterClosure(documentIndex);
                }
            }
        }

        /// <summary>
        /// Activates the tab that moved into the closed position, or the one before it when the
        /// last tab was closed. Closing index 2 of 3 leaves 2 tabs, so index 1 is chosen; closing
        /// index 0 of 3 chooses the new index 0. An index of -1 or an empty list activates nothing.
        /// </summary>
        private void SetActiveDocumentAfterClosure(int lastActiveDocumentIndex)
        {
            if (lastActiveDocumentIndex >= 0 && this.Documents.Count > 0)
            {
                if (this.Documents.Count > lastActiveDocumentIndex)
                {
                    this.Documents[lastActiveDocumentIndex].IsActive = true;
                }
                else if (this.Documents.Count > lastActiveDocumentIndex - 1)
                {
                    this.Documents[lastActiveDocumentIndex - 1].IsActive = true;
                }
            }
        }

        /// <summary>
        /// On cancel nothing is closed, and the exclusion stays set until the next
        /// CloseAllProjectItems overwrites it.
        /// </summary>
        private void AfterConfirmCloseProjectItemsAction(SaveResult saveResult)
        {
            if (saveResult.IsCanceled)
            {
                return;
            }
            CloseChildren(_excluedDocumentViewModel);

            _excluedDocumentViewModel = null;
        }

        /// <summary>
        /// A click on the tab of the already active project, when that project is not for loose
        /// files, shows its home page; otherwise a click does nothing here.
        /// </summary>
        private void OnClick(ProjectTabViewModel projectTabViewModel)
        {
            if (projectTabViewModel != null && projectTabViewModel.Project == _services.ActiveProject && !projectTabViewModel.Project.IsForLooseFiles)
            {
                projectTabViewModel.ShowHomePage();
            }
        }

        /// <summary>
        /// Skipped when there is no ApplicationTabsViewModel, for example after OnUnbind clears it.
        /// Otherwise it stores the document, refreshes the shared document content and then raises
        /// the notification.
        /// </summary>
        private void ChangeActiveDocument(DocumentTabViewModel document)
        {
            if (this.ApplicationTabsViewModel != null)
            {
                _activeDocument = document;
                this.ApplicationTabsViewModel.UpdateActiveDocumentContent();
                RaisePropertyChanged("ActiveDocument");
            }
        }

        #endregion //Private Methods
    }
}
