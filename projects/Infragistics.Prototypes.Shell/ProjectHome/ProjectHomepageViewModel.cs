/*
 * Drives the project home page. The constructor builds the tree, file list, three facet, search,
 * sort, toolbar and navigation flow child view models, and OnBind hooks the tree and search
 * events. InitProjectTree must then be called with a project tab: it takes the tab's services,
 * subscribes to delete, undo, save and refresh events, loads the tree and sets Project. Until then
 * _services is null, and RefreshProject and OnUnbind dereference it. Tree changes, facet changes
 * and search results all flow into ProjectHomeFilesViewModel, and each path then raises
 * IsNoFilterApplied and IsFilteringScreens by hand. Delete and refresh events set the notice flags
 * that IsNotShowingNotifications combines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Documents.Views.NavigationFlow;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;

using Infragistics.Prototypes.Shell.ApplicationTabs;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;


namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class ProjectHomepageViewModel : ViewModelBase
    {
        #region Members

        /// <summary>
        /// Becomes true after the first InitProjectTree call, even one made with a null tab, so any
        /// later call does nothing.
        /// </summary>
        private bool _isProjectTreeSet;
        private Project _project;
        private bool _isActive;
        private bool _isFinishedDeleting, _showScreenPartsFacet;
        private int _deletedCount;
        private IShellServices _services;
        /// <summary>
        /// _wasRefreshing records that a refresh began. Turning IsRefreshing off then sets
        /// IsFinishedRefreshing only after a true-to-false transition, not on the constructor's
        /// initial false.
        /// </summary>
        private bool _isRefreshing, _isFinishedRefreshing, _wasRefreshing;
        /// <summary>
        /// Collects repository and document results from RefreshStartedEvent, which clears it,
        /// through RefreshEndedEvent. It feeds the success notice and the details dialog.
        /// </summary>
        private RefreshResult _refreshResult;
        private bool _anyRefreshedDocuments;
        
        #endregion

        public ProjectHomepageViewModel()
        {
            // UpdatesFileSystem is turned on for the home page tree.
            this.ProjectTreeViewModel = new ProjectTreeViewModel {UpdatesFileSystem = true};
            this.ProjectHomeFilesViewModel = new ProjectHomeFilesViewModel(this);
            this.ScreensFacetViewModel = new ProjectHomeFacetViewModel(this, FacetType.Screen);
            this.StoryboardsFacetViewModel = new ProjectHomeFacetViewModel(this, FacetType.Storyboard);
            this.ScreenPartsFacetViewModel = new ProjectHomeFacetViewModel(this, FacetType.ScreenPart);
            // Search and sort get the files view model directly, so their work reaches the file
            // list without going through this class.
            this.SearchViewModel = new ProjectHomeSearchViewModel(this.ProjectHomeFilesViewModel);
            this.SortOptionsViewModel = new SortOptionsViewModel(this.ProjectHomeFilesViewModel);
            this.ProjectHomeToolBarViewModel = new ProjectHomeToolBarViewModel(this);
            this.NavigationFlowBoundViewModel = new NavigationFlowBoundViewModel();

            this.OpenArchiveFolderCommand = new RelayCommand(OnOpenArchiveFolder);
            this.UndoDeleteCommand = new RelayCommand(this.OnUndoDelete);
            this.ShowRefreshDetailsCommand = new RelayCommand(OnShowRefreshDetails);

            // Bind runs after every child exists, because OnBind attaches to the tree and search
            // view models and binds the toolbar.
            Bind();
            // This is a default. InitProjectTree recomputes it from feature support and the
            // project's files.
            ShowScreenPartsFacet = true;
            RaisePropertyChanged("IsNoFilterApplied");
            // _wasRefreshing is still false here, so this assignment leaves IsFinishedRefreshing
            // unchanged and only raises IsRefreshing.
            this.IsRefreshing = false;
        }

        #region Properties


        public ProjectTreeViewModel ProjectTreeViewModel { get; private set; }
        
        /// <summary>
        /// The Search Box ViewModel.
        /// </summary>
        public ProjectHomeSearchViewModel SearchViewModel { get; private set; }

        /// <summary>
        /// ViewModel of all files presented in ProjectHome
        /// </summary>
        public ProjectHomeFilesViewModel ProjectHomeFilesViewModel { get; private set; }

        /// <summary>
        /// ViewModel for the Screens Facet
        /// </summary>
        public ProjectHomeFacetViewModel ScreensFacetViewModel { get; private set; }

        /// <summary>
        /// ViewModel for the Storyboards Facet
        /// </summary>
        public ProjectHomeFacetViewModel StoryboardsFacetViewModel { get; private set; }

        /// <summary>
        /// ViewModel for the Screen Parts Facet
        /// </summary>
        public ProjectHomeFacetViewModel ScreenPartsFacetViewModel { get; private set; }

        public SortOptionsViewModel SortOptionsViewModel { get; private set; }

        public ProjectHomeToolBarViewModel ProjectHomeToolBarViewModel { get; set; }

        

        public NavigationFlowBoundViewModel NavigationFlowBoundViewModel { get; private set; }

        public RelayCommand OpenArchiveFolderCommand { get; set; }
        public RelayCommand UndoDeleteCommand { get; set; }

        public RelayCommand ShowRefreshDetailsCommand { get; set; }
        #region Project

        public bool ShowScreenPartsFacet
        {
            get { return _showScreenPartsFacet; }
            set
            {
                _showScreenPartsFacet = value;
                RaisePropertyChanged("ShowScreenPartsFacet");
            }
        }

        /// <summary>
        /// Setting the project also notifies the names whose values derive from it, so views
        /// refresh the empty and existing state together.
        /// </summary>
        public Project Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
                RaisePropertyChanged("Project");
                RaisePropertyChanged("ProjectName");
                RaisePropertyChanged("IsEmptyProject");
                RaisePropertyChanged("IsExistingProject");
            }
        }
        #endregion
        /// <summary>
        /// True only when every folder shows, all three facets are selected and the search text is
        /// null or empty. Because it depends on child state, it is raised by hand from many places.
        /// </summary>
        public bool IsNoFilterApplied { get
        {
            return ProjectTreeViewModel.AreAllItemsShowing && ScreensFacetViewModel.IsSelected && StoryboardsFacetViewModel.IsSelected && ScreenPartsFacetViewModel.IsSelected && string.IsNullOrEmpty(this.SearchViewModel.Text);
            } }

        public Dictionary<DocRef, IEnumerable<string>> SelectedFiles
        {
            // Falls back to a new empty dictionary once OnUnbind has nulled the files view model.
            get { return (this.ProjectHomeFilesViewModel == null) ? new Dictionary<DocRef, IEnumerable<string>>() : this.ProjectHomeFilesViewModel.SelectedFiles; }
        }

        public bool IsEmptyProject
        {
            // A null project counts as empty.
            get { return Project == null || Project.IsEmpty; }
        }

        public bool IsExistingProject
        {
            get
            {
                return Project != null && !Project.IsNew;
            }
        }

        public bool IsFilteringScreens
        {
            get
            {
                // True when the Screens facet is selected, and also when no facet is selected. For
                // example, all three off gives true, while Screens off and Storyboards on gives
                // false.
                return this.ScreensFacetViewModel.IsSelected || (!this.ScreensFacetViewModel.IsSelected && !this.StoryboardsFacetViewModel.IsSelected && !this.ScreenPartsFacetViewModel.IsSelected);
            }
        }

        /// <summary>
        /// Controls the visibility of the UndoDeletePanel.
        /// </summary>
        public bool IsFinishedDeleting
        {
            get { return _isFinishedDeleting; }
            set
            {
                SetValue(ref _isFinishedDeleting, value, "IsFinishedDeleting");
                RaisePropertyChanged("IsNotShowingNotifications");
            }
        }

        public bool IsFinishedRefreshing
        {
            get { return _isFinishedRefreshing; }
            set
            {
                SetValue(ref _isFinishedRefreshing, value, "IsFinishedRefreshing");
                RaisePropertyChanged("IsNotShowingNotifications");
            }
        }

        /// <summary>
        /// Both notice flag setters raise this, so the view hides other content while either the
        /// undo delete panel or the refresh notice shows.
        /// </summary>
        public bool IsNotShowingNotifications
        {
            get { return !this.IsFinishedDeleting && !this.IsFinishedRefreshing; }
        }

        public int DeletedCount
        {
            get { return _deletedCount; }
            set { SetValue(ref _deletedCount, value, "DeletedCount"); }
        }

        /// <summary>
        /// Keeps the filtered files whose File.Content equals any key of SelectedFiles. The
        /// SelectedFiles getter is read again for each candidate file.
        /// </summary>
        public IEnumerable<ProjectFileViewModel> SelectedItems
        {
            get
            {
                return this.ProjectHomeFilesViewModel.FilteredProjectFiles
                    .Where(fvm =>
                               this.SelectedFiles.Any(
                                       selectedFile =>
                                       fvm.File.Content == selectedFile.Key));
            }
        }
        public IEnumerable<ProjectFileViewModel> AllDocuments
        {
            get { return this.ProjectTreeViewModel.GetAllDocuments(); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // File states and the current search are redone only when SetValue returns true
                // and the page is now active, so deactivating does no work.
                if (SetValue(ref _isActive, value, "IsActive") && this.IsActive)
                {
                    UpdateFilesStates();
                }
            }
        }

        internal ProjectTabViewModel ProjectTabViewModel { get; set; }

        /// <summary>
        /// Going true hides any finished notice and arms _wasRefreshing. Going false after a true
        /// shows the notice only if _refreshResult exists and Succeeded. For example, true then
        /// false with a failed result leaves IsFinishedRefreshing false.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                if (_isRefreshing)
                {
                    _wasRefreshing = true;
                    IsFinishedRefreshing = false;
                }
                else if (_wasRefreshing)
                {
                    IsFinishedRefreshing = _refreshResult != null && _refreshResult.Succeeded;
                    _wasRefreshing = false;
                }

                RaisePropertyChanged("IsRefreshing");
            }
        }

        public bool AnyRefreshedDocuments
        {
            get { return _anyRefreshedDocuments; }
            set
            {
                _anyRefreshedDocuments = value;
                RaisePropertyChanged("AnyRefreshedDocuments");
            }
        }

        #endregion

        public ProjectFileViewModel GetStartScreenViewModel()
        {
            // Returns the first screen whose content source equals the source of any of
            // Project.StartScreens, or null if none matches. Project must be set.
            return AllDocuments.FirstOrDefault(fvm => fvm.IsScreen && Project.StartScreens.Any(ss => ss.Source.Equals(fvm.File.Content.Source)));
        }

        #region Methods

        /// <summary>
        /// _services is stored first because the private overload and every event handler read it.
        /// Project is assigned only after the tree loads, and it must be set before
        /// ShowScreenPartsFacet reads its files.
        /// </summary>
        internal void InitProjectTree(ProjectTabViewModel projectTabViewModel, bool updateStates)
        {
            if (!this._isProjectTreeSet && projectTabViewModel != null)
            {
                this._services = projectTabViewModel.Services;

                this._services.EventAggregator.GetEvent<DeleteStartedEvent>().Subscribe(this.OnDeleteStartedEvent);
                this._services.EventAggregator.GetEvent<DeleteEndedEvent>().Subscribe(this.OnDeleteEndedEvent);
                this._services.EventAggregator.GetEvent<UndoDeleteEvent>().Subscribe(this.OnUndoDeleteEvent);
                this._services.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(this.OnProjectSavedEvent);
                _services.EventAggregator.GetEvent<RefreshStartedEvent>().Subscribe(OnRefreshStartedEvent);
                _services.EventAggregator.GetEvent<RefreshRepositoryEndedEvent>().Subscribe(OnRefreshRepositoryEndedEvent);
                _services.EventAggregator.GetEvent<RefreshEndedEvent>().Subscribe(OnRefreshEndedEvent);

                // The private overload refreshes the tree, passes the services to the file list
                // and navigation flow, then rebuilds the results.
                InitProjectTree(projectTabViewModel.Services, projectTabViewModel.Project, updateStates);

                this.ProjectTabViewModel = projectTabViewModel;
                Project = projectTabViewModel.Project;
                // The screen parts facet stays visible when the feature is supported or the
                // project already holds screen part files.
                ShowScreenPartsFacet = Features.SupportsScreenParts() || Project.GetAllFiles().Any(f => f.IsScreenPart);
            }
            this._isProjectTreeSet = true;
        }

        internal void UpdateFilesStates()
        {
            this.ProjectHomeFilesViewModel.UpdateStates();
            // Rerunning the search with the current text reapplies it after the states change.
            // This calls the files view model directly, so SearchResultChanged is not raised.
            this.ProjectHomeFilesViewModel.Search(this.SearchViewModel.Text);
        }

        internal void UpdateFilters(FacetType facetType, bool isSelected, bool applyFilter = false)
        {
            // The filter is always recorded, but results are recomputed only when applyFilter is
            // true. With false, the list keeps its old results until a later RefreshSearchResults.
            this.ProjectHomeFilesViewModel.UpdateFilter(facetType, isSelected);
            if (applyFilter)
            {
                this.ProjectHomeFilesViewModel.RefreshSearchResults();
            }

            RaisePropertyChanged("IsFilteringScreens");
            RaisePropertyChanged("IsNoFilterApplied");
        }

        /// <summary>
        /// Starts the environment refresh, then sets IsRefreshing, which hides the old notice and
        /// arms _wasRefreshing. It also clears earlier refresh markers in the tree and the file
        /// list. The results arrive later through the refresh events handled below.
        /// </summary>
        internal void RefreshProject()
        {
            AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.ARefreshProject);

            _services.EnvironmentServices.RefreshActiveProject();

            IsRefreshing = true;
            ProjectTreeViewModel.ClearRefreshNotifications();
            ProjectHomeFilesViewModel.ClearRefreshNotifications();
        }

        #endregion

        #region ViewModelBase Implementation

        protected override void OnBind()
        {
            this.ProjectHomeToolBarViewModel.Bind();

            this.ProjectTreeViewModel.ProjectTreeChanged += OnProjectTreeChanged;
            this.ProjectTreeViewModel.AllFoldersSelectionChanged += this.OnAllFoldersSelectionChanged;
            this.SearchViewModel.SearchResultChanged += this.OnSearchResultChanged;
        }

        /// <summary>
        /// Detaches the handlers and unbinds each child before nulling it; the unbind calls need
        /// the references. After this, only null-guarded members such as SelectedFiles and
        /// OnRefreshEndedEvent still run safely against the missing children.
        /// </summary>
        protected override void OnUnbind()
        {
            this.ProjectTreeViewModel.ProjectTreeChanged -= OnProjectTreeChanged;
            this.ProjectTreeViewModel.AllFoldersSelectionChanged -= this.OnAllFoldersSelectionChanged;
            this.SearchViewModel.SearchResultChanged -= this.OnSearchResultChanged;

            this.ProjectTreeViewModel.Unbind();
            this.ProjectHomeFilesViewModel.Unbind();
            this.ScreensFacetViewModel.Unbind();
            this.StoryboardsFacetViewModel.Unbind();
            this.ScreenPartsFacetViewModel.Unbind();
            this.SearchViewModel.Unbind();
            this.SortOptionsViewModel.Unbind();
            this.ProjectHomeToolBarViewModel.Unbind();

            // Only the three delete-related subscriptions are removed here; the save and refresh
            // handlers keep their subscriptions.
            this._services.EventAggregator.GetEvent<DeleteStartedEvent>().Unsubscribe(this.OnDeleteStartedEvent);
            this._services.EventAggregator.GetEvent<DeleteEndedEvent>().Unsubscribe(this.OnDeleteEndedEvent);
            this._services.EventAggregator.GetEvent<UndoDeleteEvent>().Unsubscribe(this.OnUndoDeleteEvent);

            this.Project = null;
            this.ProjectTreeViewModel = null;
            this.ProjectHomeFilesViewModel = null;
            this.ScreensFacetViewModel = null;
            this.StoryboardsFacetViewModel = null;
            this.ScreenPartsFacetViewModel = null;
            this.SearchViewModel = null;
            this.SortOptionsViewModel = null;
            this.ProjectHomeToolBarViewModel = null;
        }

        #endregion

        #region Private Methods

        private void InitProjectTree(IShellServices services, Project project, bool updateStates)
        {
            // Loads the tree with the given services and project; the two boolean arguments are
            // passed as true and false.
            this.ProjectTreeViewModel.Refresh(services, project, true, false);
            this.ProjectHomeFilesViewModel.Services = services;
            this.NavigationFlowBoundViewModel.Services = services;
            ResetResults(updateStates);
        }

        /// <summary>
        /// Reloads the file list from the documents selected in the tree, passing updateStates
        /// through. It then refreshes the filter flags and facets.
        /// </summary>
        private void ResetResults(bool updateStates)
        {
            this.ProjectHomeFilesViewModel.ResetResults(this.ProjectTreeViewModel.GetSelectedDocuments(), updateStates);
            RaisePropertyChanged("IsNoFilterApplied");
            RaisePropertyChanged("IsFilteringScreens");

            UpdateFacets();
            // SearchResultChanged event is not raised if the Search-string does not change.
            // This can happen in the following cases:
            //  1) The ProjectTree changes because you select All Folders after filtering
            //  2) You collapse all folders with an existing search or file type filter
            if (IsActive)
            {
                this.ProjectHomeFilesViewModel.RefreshSearchResults();
            }
        }

        /// <summary>
        /// A tree change always asks the file list to update states, and it may change whether the
        /// project counts as empty.
        /// </summary>
        private void OnProjectTreeChanged(object sender, EventArgs e)
        {
            ResetResults(true);
            RaisePropertyChanged("IsEmptyProject");
        }

        /// <summary>
        /// Choosing all folders affects only the AreAllItemsShowing part of IsNoFilterApplied.
        /// </summary>
        private void OnAllFoldersSelectionChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("IsNoFilterApplied");
        }


        /// <summary>
        /// Refreshes each facet's status and raises the two flags that depend on facet selection.
        /// </summary>
        private void UpdateFacets()
        {
            ScreensFacetViewModel.RefreshStatus(false);
            StoryboardsFacetViewModel.RefreshStatus(false);
            ScreenPartsFacetViewModel.RefreshStatus(false);
            RaisePropertyChanged("IsNoFilterApplied");
            RaisePropertyChanged("IsFilteringScreens");
        }

        #endregion

        /// <summary>
        /// This runs only when the search text really changed. Facets update first, then the
        /// visible list is rebuilt from the new search.
        /// </summary>
        private void OnSearchResultChanged(object sender, SearchResultChangedEventArgs e)
        {
            UpdateFacets();
            RaisePropertyChanged("IsNoFilterApplied");
            this.ProjectHomeFilesViewModel.RefreshSearchResults();
        }

        /// <summary>
        /// Restoring deleted files comes first. If the undo service lists any, they are restored
        /// and the list is cleared on the UI thread once the restore task finishes. Only when the
        /// list is empty is the tree's DeletedFolder restored. Before InitProjectTree this does
        /// nothing.
        /// </summary>
        private void OnUndoDelete()
        {
            if (this._services != null)
            {
                List<Tuple<string, string>> deletedFiles =
                    this._services.EnvironmentServices.FileUndoService.GetDeletedFiles(
                        this._services.EnvironmentServices.ActiveProject);

                if (deletedFiles.Count > 0)
                {
                     this._services.UndoDelete(deletedFiles).ContinueWith((x) =>
                       UIElementExtensions.RunOnUi(() => _services.EnvironmentServices.FileUndoService.ClearDeletedFiles(_services.EnvironmentServices.ActiveProject)));
                }
                else if (this.ProjectTreeViewModel.DeletedFolder != null)
                {
                    this._services.UndoDeleteFolder(this.ProjectTreeViewModel.DeletedFolder);
                }
            }

        }

        private void OnOpenArchiveFolder()
        {
            // Requires Project to be set; it opens the project's recent archive folder path.
            this.Project.ArchiveRecentFolderPath.OpenFolder();
        }

        #region EventAggregator

        private void OnDeleteEndedEvent(DeleteEndedEventArgs eventArgs)
        {
            // Events for other projects are ignored, by reference comparison with the project of
            // this page.
            if (this._project == eventArgs.Project)
            {
                Action deleteEndedAction = () =>
                {
                   
                    this.DeletedCount = eventArgs.DeleteCount;
                    // Folder deletes show the undo panel straight away and clear the undo service's
                    // deleted-file list, so its undo restores the folder. File deletes show it only
                    // if that list holds files.
                    if (eventArgs.DeleteType == DeleteType.Folders)
                    {
                        this.IsFinishedDeleting = true;

                        this._services.EnvironmentServices.FileUndoService.ClearDeletedFiles(_services.EnvironmentServices.ActiveProject);
                    }
                    else
                    {
                        // A file delete drops any pending folder undo, so OnUndoDelete cannot fall
                        // back to a stale folder.
                        this.ProjectTreeViewModel.DeletedFolder = null;

                        List<Tuple<string, string>> fileList =
                  this._services.EnvironmentServices.FileUndoService.GetDeletedFiles(
                      this._services.EnvironmentServices.ActiveProject);
                        this.IsFinishedDeleting = fileList.Any();
                    }
                };

                // The flag and service updates run through RunOnUi rather than inline in the
                // handler.
                deleteEndedAction.RunOnUi();
            }
        }

        private void OnUndoDeleteEvent(UndoDeleteEventArgs eventArgs)
        {
            if (this._project == eventArgs.Project)
            {
                // After an undo the panel hides and both undo sources, the file list and the
                // deleted folder, are cleared, so a second undo finds nothing to restore.
                Action undoDeleteAction = () =>
                {
                    this.IsFinishedDeleting = false;
                    this._services.EnvironmentServices.FileUndoService.ClearDeletedFiles(_services.EnvironmentServices.ActiveProject);
                    this.ProjectTreeViewModel.DeletedFolder = null;
                };
                undoDeleteAction.RunOnUi();
            }
        }

        private void OnDeleteStartedEvent(DeleteStartedEventArgs eventArgs)
        {
            if (this._project == eventArgs.Project)
            {
                // A new delete hides the previous undo panel until DeleteEndedEvent decides
                // whether to show it again.
                Action deleteStartAction = () => { this.IsFinishedDeleting = false; };
                deleteStartAction.RunOnUi();
            }
        }

        /// <summary>
        /// Saving can turn a new project into an existing one, so only that flag is re-raised.
        /// </summary>
        private void OnProjectSavedEvent(ProjectActionEventArgs obj)
        { RaisePropertyChanged("IsExistingProject");
        }

        private void OnRefreshStartedEvent(EventArgs obj)
        {
            // The refresh handlers skip events unless the environment's active project is this
            // page's project.
            if (_services.EnvironmentServices.ActiveProject != Project) return;
            // Dropping the previous result makes the merges of this refresh start fresh.
            _refreshResult = null;
        }

        private void OnRefreshRepositoryEndedEvent(RefreshResult result)
        {
            if (_services.EnvironmentServices.ActiveProject != Project) return;

            // Several repository results may arrive during one refresh. The first becomes the
            // result and later ones are merged into it.
            if (_refreshResult != null)
                _refreshResult.Merge(result);
            else
                _refreshResult = result;

            AnyRefreshedDocuments = _refreshResult.RefreshedDocuments.Any();
        }

        private void OnRefreshEndedEvent(EventArgs obj)
        {
            // The null check covers refresh events that arrive after OnUnbind has cleared the
            // children, since this subscription is kept.
            if (ProjectHomeFilesViewModel == null || _services.EnvironmentServices.ActiveProject != Project) return;

            // Adds the file list's own refreshed documents. If no repository result came, an empty
            // result is created first so the merge has a target.
            if (_refreshResult != null)
                _refreshResult.Merge(ProjectHomeFilesViewModel.GetRefreshedDocs());
            else
            {
                _refreshResult = new RefreshResult();
                _refreshResult.Merge(ProjectHomeFilesViewModel.GetRefreshedDocs());
            }

            AnyRefreshedDocuments = _refreshResult.RefreshedDocuments.Any();
        }

        private void OnShowRefreshDetails()
        {
            // The dialog opens only when documents were refreshed, with an empty callback; the
            // notice is dismissed either way.
            if (AnyRefreshedDocuments)
                RefreshDetailsDialog.Show(r => {}, _refreshResult.RefreshedDocuments);

            IsFinishedRefreshing = false;
        }
        #endregion
    }
}
