/*
 * Backs one application-level project tab. The header, tooltip and dirty marker come from the
 * Project and from the document tab view models held in Documents. When built with services, the
 * tab subscribes to document-closed, active-project-changed and project-saved events in OnBind.
 * OnUnbind drops those subscriptions, unbinds every document and releases the tab controls. A
 * document close goes from OnDocumentTabClosing through a confirmation by the shell services to
 * AfterConfirmCloseDocumentAction. Closing the last document of a new or loose-file project closes
 * the tab too. A rename passes through ValidateHeader, which arms the Header setter to forward the
 * new name to the services.
 */
namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Infragistics.Prototypes.Documents.Views.CodeProject;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Ide;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Services.Events;
    using Infragistics.Prototypes.Shell.Controls;
    using Infragistics.UX.Logging;

    public class ProjectTabViewModel : ViewModelBase, ITabControlDataContext, IEditableHeader
    {
        #region Private Fields

        private readonly IShellServices _services;
        private ApplicationTabsViewModel _applicationTabsViewModel;
        private string _header;
        private ExtendedTabItem _tabItem;
        /// <summary>
        /// Document whose close is waiting for confirmation, shared between OnDocumentTabClosing
        /// and AfterConfirmCloseDocumentAction; only one pending document close is tracked at a
        /// time.
        /// </summary>
        private DocumentTabViewModel _closingDocumentTabViewModel;
        /// <summary>
        /// Document that CloseAllProjectItems keeps open; AfterConfirmCloseProjectItemsAction reads
        /// it when the services report the outcome, then clears it.
        /// </summary>
        private DocumentTabViewModel _excluedDocumentViewModel;
        private bool _isRenaming;
        /// <summary>
        /// Set by ValidateHeader when a name passes; the next Header assignment renames the project
        /// through the services and clears it again, so the flag is one-shot.
        /// </summary>
        private bool _isUpdatingHeader;

        #endregion // Private Fields

        #region Constructors

        /// <summary>
        /// Tab backed by a project: Bind is called and both commands are wired, each passing this
        /// instance to its handler.
        /// </summary>
        public ProjectTabViewModel(Project project, IShellServices services, Action<ProjectTabViewModel> onClose, ApplicationTabsViewModel applicationTabsViewModel)
        {
            this.Project = project;
            this._services = services;
            this._applicationTabsViewModel = applicationTabsViewModel;
            this.Bind();
            this.CloseCommand = new RelayCommand(() => onClose(this));
            this.ClickCommand = new RelayCommand(() => OnClick(this));
            this.Documents = new ObservableCollection<DocumentTabViewModel>();
        }

        /// <summary>
        /// Header-only tab with no project and no services, so Header returns the given text and
        /// the methods that check Project or services for null do nothing.
        /// </summary>
        public ProjectTabViewModel(string header, Action<ProjectTabViewModel> onClose, ApplicationTabsViewModel applicationTabsViewModel)
        {
            this._applicationTabsViewModel = applicationTabsViewModel;
            this._header = header;
            this.CloseCommand = new RelayCommand(() => onClose(this));
            this.Documents = new ObservableCollection<DocumentTabViewModel>();
        }

        #endregion // Constructors

        #region Public Properties

        public ObservableCollection<DocumentTabViewModel> Documents { get; private set; }

        public string Header
        {
            get
            {
                // When a project is present its name is reported, not the stored text.
                if (this.Project != null)
                {
                    return this.Project.Name;
                }

                return this._header;
            }

            set
            {
                this._header = value;
                // Only a value that has just passed ValidateHeader triggers a rename; an
                // assignment without validation only stores the text and raises the notifications.
                if (this._isUpdatingHeader)
                {
                    this.Services.RenameProject(this.Project, this._header);
                    this._isUpdatingHeader = false;
                }

                // All three properties depend on the header or dirty state, so they are raised
                // together; UpdateHeader raises the same set.
                this.RaisePropertyChanged("Header");
                this.RaisePropertyChanged("HeaderTooltip");
                this.RaisePropertyChanged("DirtyFlag");
            }
        }

        public string DirtyFlag
        {
            get
            {
                // Example: two documents, one whose open item has IsModified true, yields the
                // dirty marker; no documents and a project that is not new yields an empty string.
                // Documents without an open item never count.
                bool isDirty = (this.Documents.Count > 0 && this.Documents.Any(document => document.OpenItem != null && (document.OpenItem.IsModified || document.OpenItem.IsNew))) || (this.Project != null && this.Project.IsNew);

                if (!isDirty)
                {
                    return string.Empty;
                }

                return SR.AppTabs_DirtyFlag;
            }
        }

        [LocalizationRequired(false)]
        public string HeaderTooltip
        {
            get
            {
                if (this.Project != null)
                {
                    // Loose-file and new projects show just the project file name, other projects
                    // show the file's tooltip; the dirty marker follows a space, which remains as
                    // a trailing space when the marker is empty.
                    if (this.Project.IsForLooseFiles)
                    {
                        return this.Project.ProjectFile.Name + " " + DirtyFlag;
                    }

                    if (this.Project.IsNew)
                    {
                        return this.Project.ProjectFile.Name + " " + DirtyFlag;
                    }

                    return this.Project.ProjectFile.Tooltip + " " + DirtyFlag;
                }

                return string.Empty;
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
                this.RaisePropertyChanged("IsRenaming");
            }
        }

        public ExtendedTabItem TabItem
        {
            get
            {
                return _tabItem;
            }
            set
            {
                _tabItem = value;
                if (this._tabItem != null)
                {
                    // Assigning a tab item selects it at once.
                    _tabItem.IsSelected = true;
                }
            }
        }

        public ExtendedTabControl ParentTabControl { get; set; }

        public bool IsActive
        {
            get
            {
                return false;
            }
        }

        public bool IsRenamable
        {
            get
            {
                // Only saved projects that are not loose-file containers can be renamed; this
                // reads Project, so the header-only tab must not be asked.
                return !this.Project.IsForLooseFiles && !this.Project.IsNew;
            }
        }

        public RelayCommand CloseCommand { get; set; }

        public RelayCommand ClickCommand { get; set; }

        #endregion // Public Properties

        #region Internal Properties

        internal ApplicationTabsViewModel ApplicationTabsViewModel
        {
            get
            {
                return _applicationTabsViewModel;
            }
        }

        internal IShellServices Services
        {
            get
            {
                return this._services;
            }
        }

        /// <summary>
        /// Set when CloseProject starts so a second request does not reach the services while the
        /// first is pending; this class never resets it.
        /// </summary>
        internal bool IsClosing { get; set; }

        #endregion // Internal Properties

        #region Public Methods

        public void Activate()
        {
            if (this.Project != null)
            {
                var projectDocument = this.Documents.FirstOrDefault(d => d.TabItem != null && d.TabItem.IsSelected);

                // The selected document wins unless its tab control is showing the home content;
                // then the project file itself is activated.
                if (projectDocument != null && !projectDocument.ParentTabControl.IsHomeContentActive)
                {
                    this._services.Activate(projectDocument.OpenItem);
                    return;
                }

                this._services.Activate(this.Project.ProjectFile);
            }
        }

        public bool Deactivate()
        {
            return false;
        }

        public void OnActiveProjectChanged(ActiveProjectChangedEventArgs activeProjectChangedEventArgs)
        {
            // Compares project files rather than project objects, and selects through TabItem,
            // which must already be assigned.
            if (activeProjectChangedEventArgs.Project != null && activeProjectChangedEventArgs.Project.ProjectFile == this.Project.ProjectFile)
            {
                this.TabItem.IsSelected = true;
            }
        }

        public void OnDocumentClosed(DocumentActionEventArgs documentActionEventArgs)
        {
            // The closed item may belong to another project; FindDocument then returns null and
            // CloseDocument only runs its empty-collection check.
            this.CloseDocument(documentActionEventArgs.Document);
            this.UpdateHeader();
        }

        public void OnProjectSaved(ProjectActionEventArgs e)
        {
            // Saving can change the new and modified flags, so header, tooltip and dirty marker
            // are refreshed.
            this.UpdateHeader();
        }

        public void CloseAll()
        {
            this._applicationTabsViewModel.CloseProjects(null);
        }

        public void CloseAllButThis()
        {
            this._applicationTabsViewModel.CloseProjects(this);
        }

        public void Rename()
        {
            // The tab is selected first and edit mode is entered on a later dispatcher pass, after
            // the selection has been handled.
            this._tabItem.IsSelected = true;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this.IsRenaming = true;
            });
        }

        public string ValidateHeader(string text)
        {
            // Returns an empty string for a valid name and a message otherwise. Example: "" gives
            // the required-name message, a name failing IsValidFileName gives the not-valid
            // message.
            if (string.IsNullOrEmpty(text))
            {
                return SR.AppTabs_ProjectNameRequired;
            }

            if (!text.IsValidFileName())
            {
                return SR.AppTabs_ProjectNameNotValid(text);
            }

            // A passing name arms the rename, so the caller is expected to assign Header next.
            this._isUpdatingHeader = true;
            return string.Empty;
        }

        public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
        {
            // Reference comparison; close events for other projects are ignored.
            if (this.Project != projectActionEventArgs.Project)
            {
                return;
            }

            this._applicationTabsViewModel.CloseProjectTab(this);
        }
        #endregion // Public Methods

        #region Internal Methods

        internal void AddDocument(string header)
        {
            // Header-only document with no open item, so closing it skips the confirmation step in
            // OnDocumentTabClosing.
            this.Documents.Add(new DocumentTabViewModel(header, this.OnDocumentTabClosing));
        }

        internal void AddDocument(OpenItem openItem)
        {
            var documentTabViewModel = new DocumentTabViewModel(openItem, this._services, this.OnDocumentTabClosing, this);
            // The document is bound here; OnUnbind and OnDocumentTabClosing later remove its saved
            // and closed handlers.
            documentTabViewModel.Bind();
            this.Documents.Add(documentTabViewModel);
        }

        internal void CloseAllProjectItems(DocumentTabViewModel documentToExclude = null)
        {
            if (this.Project != null && this._services != null)
            {
                // The excluded document is remembered for the callback, and only modified items
                // are sent to the services for confirmation.
                this._excluedDocumentViewModel = documentToExclude;
                this._services.CloseItems(this.Project, this.Documents.Where(x => x != documentToExclude).Select(x => x.OpenItem).Where(x => x.IsModified), this.AfterConfirmCloseProjectItemsAction);
            }
        }

        internal void SaveAllProjectItems()
        {
            if (this.Project != null && this._services != null)
            {
                // The save result is ignored through an empty callback.
                this._services.SaveProject(this.Project, (x) => { });
            }
        }

        internal void CloseChildren(DocumentTabViewModel itemToExclude = null)
        {
            // Runs from the end because each close command can remove its document, which would
            // shift the later indexes of a forward loop.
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
            // Reference match; null when the item has no tab here.
            return this.Documents.FirstOrDefault(x => x.OpenItem == item);
        }

        internal void CloseProject(Action<SaveResult> afterConfirmCloseAction)
        {
            if (this.Project != null && this._services != null && !this.IsClosing)
            {
                this.IsClosing = true;
                this._services.CloseProject(this.Project, afterConfirmCloseAction);
            }
        }

        internal void UpdateHeader()
        {
            this.RaisePropertyChanged("Header");
            this.RaisePropertyChanged("HeaderTooltip");
            this.RaisePropertyChanged("DirtyFlag");
        }

        #endregion // Internal Methods

        #region Protected Methods

        protected override void OnBind()
        {
            this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(this.OnDocumentClosed);
            this._services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Subscribe(this.OnActiveProjectChanged);
            this._services.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(this.OnProjectSaved);
        }

        protected override void OnUnbind()
        {
            if (this._services != null)
            {
                this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(this.OnDocumentClosed);
                this._services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Unsubscribe(this.OnActiveProjectChanged);
                this._services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(this.OnProjectSaved);
            }
            // Iterates over a copy because the loop removes from Documents.
            var documents = this.Documents.ToList();
            foreach (var document in documents)
            {
                if (this._services != null)
                {
                    // Each document's saved and closed handlers are dropped before it is removed
                    // and unbound.
                    this._services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(document.OnDocumentSaved);
                    this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(document.OnDocumentClosed);
                }
                this.Documents.Remove(document);
                document.Unbind();
            }

            // The nested tab control in this tab's content is released and detached.
            ExtendedTabControl newTabControl = this.TabItem.Content as ExtendedTabControl;
            if (newTabControl != null)
            {
                newTabControl.UnbindHomePage();
                newTabControl.UnbindContent();
                newTabControl.ClearRecentlyUsedTabs();
                this.TabItem.Content = null;
            }

            // if the closing project was the last opened one, release the parent tab control and clear its recently used tabs
            if (this._applicationTabsViewModel.Count == 0)
            {
                this.ParentTabControl.UnbindContent();
                this.ParentTabControl.ClearRecentlyUsedTabs();
                this.ParentTabControl = null;
            }

            // References are cleared so the unbound view model holds no project, tab, commands or
            // parent view model.
            this.Project = null;
            this.TabItem = null;
            this.CloseCommand = null;
            this.ClickCommand = null;
            this._excluedDocumentViewModel = null;
            this._applicationTabsViewModel = null;
        }

        #endregion // Protected Methods

        #region Private Methods

        private void OnDocumentTabClosing(DocumentTabViewModel documentTab)
        {
            // Documents with an open item need confirmation through the services; header-only ones
            // close at once as if saved.
            if (documentTab.OpenItem != null)
            {
                this._closingDocumentTabViewModel = documentTab;

                // The document's save and close subscriptions are dropped before the close is
                // confirmed, and subscribed again if the user cancels.
                this._services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(this._closingDocumentTabViewModel.OnDocumentSaved);
                // The handlers are dropped before the confirmation and subscribed again in
                // AfterConfirmCloseDocumentAction if the user cancels.
                this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(this._closingDocumentTabViewModel.OnDocumentClosed);
                this._services.CloseItem(documentTab.OpenItem, this.AfterConfirmCloseDocumentAction);
            }
            else
            {
                CloseDocument(documentTab, SaveResult.Saved);
            }
        }

        private void AfterConfirmCloseDocumentAction(SaveResult saveResult)
        {
            // On cancel the document stays open and its handlers are restored.
            if (saveResult.IsCanceled)
            {
                if (this._closingDocumentTabViewModel != null)
                {
                    this._services.EventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(this._closingDocumentTabViewModel.OnDocumentSaved);
                    this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(this._closingDocumentTabViewModel.OnDocumentClosed);
                }
                return;
            }

            // The pending document is removed and unbound, and the field is cleared for the next
            // close.
            this.CloseDocument(this._closingDocumentTabViewModel, saveResult);
            if (this._closingDocumentTabViewModel != null)
            {
                this._closingDocumentTabViewModel.Unbind();
                this._closingDocumentTabViewModel = null;
            }
        }

        private void CloseDocument(OpenItem item)
        {
            // Closed events carry an open item, so the matching tab is found and removed with no
            // confirmation step.
            this.CloseDocument(this.FindDocument(item), SaveResult.Saved);
        }

        private void CloseDocument(DocumentTabViewModel document, SaveResult saveResult)
        {
            // A canceled result leaves the document and the project tab untouched.
            if (saveResult.IsCanceled)
            {
                return;
            }

            if(document != null)
            {
                this.Documents.Remove(document);
                document.Unbind();
            }
            
            // When the last document of a new project or of loose files is closed, the whole project is closed too
            if (this.Documents.Count == 0 && this.Project != null)
            {
                // Example: a loose-file tab holding one document; closing it leaves zero documents
                // and the tab's own close command runs.
                if (this.Project.IsNew || this.Project.IsForLooseFiles)
                {
                    this.CloseCommand.Execute(this);
                }
            }
        }

        private void AfterConfirmCloseProjectItemsAction(SaveResult saveResult)
        {
            if (saveResult.IsCanceled)
            {
                return;
            }

            // After confirmation every document except the remembered one is closed through its
            // own close command.
            this.CloseChildren(_excluedDocumentViewModel);
            _excluedDocumentViewModel = null;
        }

        private void OnClick(ProjectTabViewModel projectTabViewModel)
        {
            // Clicking the tab of the already active project, unless it holds loose files, shows
            // the home page.
            if (projectTabViewModel != null && projectTabViewModel.Project == this._services.ActiveProject && !projectTabViewModel.Project.IsForLooseFiles)
            {
                projectTabViewModel.ShowHomePage();
            }
        }

        private void ShowHomePage()
        {
            // The home page is reached through the first document's tab control; a tab with no
            // documents does nothing.
            DocumentTabViewModel document = this.Documents.FirstOrDefault();
            if (document != null)
            {
                document.ParentTabControl.ShowHomePage();
            }
        }

        #endregion // Private Methods
    }
}
