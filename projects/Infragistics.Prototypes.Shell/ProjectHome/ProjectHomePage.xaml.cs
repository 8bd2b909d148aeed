/*
 * Code-behind for the project home page. It creates a ProjectHomepageViewModel, hands each child
 * control its own sub-view-model as DataContext, and uses three radio buttons to switch between a
 * files/details container and a navigation-flow container. ProjectTabViewModel must be set before
 * Initialize runs and before the page loads, because both dereference it. Unbind detaches the
 * handlers and child bindings set up by the constructor and Initialize. The sort choice is
 * restored from the environment services on Loaded and written back on selection changes, and
 * changes to the filtered file collection are debounced through a one-shot timer that marshals
 * work back to the UI thread.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Interaction logic for ProjectHomePage.xaml
    /// </summary>
    public partial class ProjectHomePage : UserControl
    {
        /// <summary>
        /// Used only by the size-changed handler, which logs failures instead of letting them
        /// propagate.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectHomePage));

        /// <summary>
        /// Key passed to GetContextMenuItem to find the folder-opening entry when the project
        /// context menu opens.
        /// </summary>
        private const string OpenFolderItem = "openfolder";

        /// <summary>
        /// Backing field for IsActive, used to detect the transition from inactive to active.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// Null until screen-state visibility is set while screens are being filtered; it holds
        /// that last choice so it can be restored when screen filtering is turned back on.
        /// </summary>
        private bool? _previousShowScreenStates;
        /// <summary>
        /// One-shot debounce timer for collection changes; each new change disposes it and replaces
        /// it.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Stops the sort selection from being saved while LoadProjectHomeSortType is still setting
        /// SelectedIndex, because SelectionChanged fires before this flag becomes true.
        /// </summary>
        private bool _isProjectHomeSortTypeLoaded;

        #region Initialization Parameters

        /// <summary>
        /// Must be assigned before Initialize and before Loaded, since Initialize, Unbind and
        /// LoadProjectHomeSortType all read its Services without a null check.
        /// </summary>
        public Prototypes.Shell.ApplicationTabs.ProjectTabViewModel ProjectTabViewModel { get; set; }

        #endregion

        #region Constructors

        public ProjectHomePage()
        {
            // Must run first because every named element used below is created here.
            InitializeComponent();

            this.ProjectHomepageViewModel = new ProjectHomepageViewModel();

            this.ProjectHomepageViewModel.PropertyChanged += OnProjectHomePageViewModelPropertyChanged;

            base.DataContext = this.ProjectHomepageViewModel;

            this.SizeChanged += OnProjectHomeSizeChanged;
            this.Loaded += OnProjectHomePageLoaded;
            this.Unloaded += OnProjectHomePageUnloaded;

            // Each facet, the search box, sort options, toolbar, tree and file list is bound to
            // its own part of the page view model, not to the page DataContext.
            ScreensFacet.DataContext = this.ProjectHomepageViewModel.ScreensFacetViewModel;
            StoryboardsFacet.DataContext = this.ProjectHomepageViewModel.StoryboardsFacetViewModel;
            CustomControlFacet.DataContext = this.ProjectHomepageViewModel.ScreenPartsFacetViewModel;

            SearchTextBox.DataContext = this.ProjectHomepageViewModel.SearchViewModel;

            SortOptions.DataContext = this.ProjectHomepageViewModel.SortOptionsViewModel;

            ProjectHomeToolBar.DataContext = this.ProjectHomepageViewModel.ProjectHomeToolBarViewModel;
            ProjectTree.DataContext = this.ProjectHomepageViewModel.ProjectTreeViewModel;
            ProjectFiles.DataContext = this.ProjectHomepageViewModel.ProjectHomeFilesViewModel;

            this.ProjectFiles.FilesSelectionChanged += OnFilesSelectionChanged;
            // Collection changes are not handled immediately; they restart a 100 ms timer in
            // OnProjectFilesCollectionChanged.
            this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles.CollectionChanged += OnProjectFilesCollectionChanged;

            FilesRadio.Checked += OnRadioButtonChecked;
            DetailsRadio.Checked += OnRadioButtonChecked;
            NavigationFlowRado.Checked += OnRadioButtonChecked;

            // Without screen parts, the facet row keeps a minimum of 120, which is subtracted from
            // the tree row's available height in UpdateProjectHomeItemsSize.
            if ( !Features.SupportsScreenParts() )
            {
                this.FacetsRow.MinHeight = 120;
            }

            this.ProjectFiles.FilesWithoutStates.VerticalScrollChanged += FilesWithoutStatesOnVerticalScrollChanged;
        }

        #endregion

        #region Public Properties

        #region IsActive

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // The view model receives every assignment, even a repeated value; the flow is
                // redrawn only on a change from false to true while the flow radio button is
                // checked.
                this.ProjectHomepageViewModel.IsActive = value;
                if (_isActive != value)
                {
                    _isActive = value;
                    if (_isActive)
                    {
                        // IsChecked is a nullable bool, so it is unwrapped before testing.
                        if ( NavigationFlowRado.IsChecked.HasValue )
                        {
                            if ( NavigationFlowRado.IsChecked.Value )
                            {
                                ShowNavigationFlowContainer(true);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        public ProjectHomepageViewModel ProjectHomepageViewModel { get; set; }

        /// <summary>
        /// Always returns true whatever the element's real visibility, and hides the inherited
        /// UIElement.IsVisible when accessed through this type.
        /// </summary>
        public bool IsVisible
        {
            get { return true; }
        }

        #endregion

        #region Methods

        #region Public Methods

        #region Initialize

        public void Initialize()
        {
            // Requires ProjectTabViewModel to be set; IsActive is passed so the tree starts in the
            // page's current active state.
            this.ProjectHomepageViewModel.InitProjectTree( ProjectTabViewModel, IsActive );
            this.ProjectHomeToolBar.Prepare( ProjectTabViewModel.Services );
            // Lets the flow view redraw after a project refresh; the same handler is unsubscribed
            // at the end of Unbind.
            this.ProjectTabViewModel.Services.EventAggregator.GetEvent<RefreshEndedEvent>().Subscribe( OnRefreshEnded );
        }

        #endregion

        #region Unbind

        /// <summary>
        /// Removes the page's own event handlers first, then unbinds the children and the view
        /// model, and only then clears the DataContexts and disposes any pending timer.
        /// </summary>
        public void Unbind()
        {
            this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles.CollectionChanged -= OnProjectFilesCollectionChanged;
            this.ProjectFiles.FilesSelectionChanged -= OnFilesSelectionChanged;
            this.ProjectHomepageViewModel.PropertyChanged -= OnProjectHomePageViewModelPropertyChanged;
            this.SizeChanged -= OnProjectHomeSizeChanged;
            this.Loaded -= OnProjectHomePageLoaded;
            this.Unloaded -= OnProjectHomePageUnloaded;

            this.ProjectHomeToolBar.Unbind();
            this.ProjectFiles.Unbind();
            ScreensFacet.Unbind();
            StoryboardsFacet.Unbind();
            CustomControlFacet.Unbind();
            SearchTextBox.Unbind();
            ProjectTree.Unbind();

            this.ProjectHomepageViewModel.Unbind();

            SortOptions.DataContext = null;
            base.DataContext = null;

            FilesRadio.Checked -= OnRadioButtonChecked;
            DetailsRadio.Checked -= OnRadioButtonChecked;
            NavigationFlowRado.Checked -= OnRadioButtonChecked;

            if(_timer != null) _timer.Dispose();
            
            ProjectTabViewModel.Services.EventAggregator.GetEvent<RefreshEndedEvent>().Unsubscribe( OnRefreshEnded );
        }

        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// Shows interaction states; the choice is remembered only if screens are currently being
        /// filtered.
        /// </summary>
        public void OnShowScreenStates(object sender, RoutedEventArgs e)
        {
            ShowScreenInteractionStates(true);
        }

        /// <summary>
        /// Selects all three facets, turning every facet filter back on.
        /// </summary>
        public void OnShowAllFacets(object sender, RoutedEventArgs e)
        {
            ScreensFacet.ViewModel.IsSelected = true;
            StoryboardsFacet.ViewModel.IsSelected = true;
            CustomControlFacet.ViewModel.IsSelected = true;
        }

            /// <summary>
        /// Find the filters and reset them (clear alll filters)
        /// </summary>
        /// <param name="sender">the clear filters button</param>
        /// <param name="e">event arguments</param>
        public void OnClearAllFilters(object sender, RoutedEventArgs e)
        {
            ClearAllFilters();
        }

        /// <summary>
        /// Resets the tree, the facets and the search text. It switches back to the files container
        /// only when files or details is selected, so a visible navigation flow stays in place.
        /// </summary>
        public void ClearAllFilters()
        {
            // only the project files displays the clear all filters button
            if (FilesRadio.IsChecked == true || DetailsRadio.IsChecked == true)
            {
                ShowProjectFilesContainer();
            }
            ProjectTree.ShowAllFolderItems();
            ScreensFacet.ViewModel.IsSelected = true;
            StoryboardsFacet.ViewModel.IsSelected = true;
            CustomControlFacet.ViewModel.IsSelected = true;
            ProjectHomepageViewModel.SearchViewModel.Text = string.Empty;
        }

        #endregion

        #region Private Methods
        

        #region Unloading

        /// <summary>
        /// Resetting the flag means the restore on the next Loaded is not saved back as a user
        /// choice.
        /// </summary>
        private void OnProjectHomePageUnloaded( object sender, RoutedEventArgs e )
        {
            _isProjectHomeSortTypeLoaded = false;
        }

        #endregion

        #region Loading

        private void OnProjectHomePageLoaded( object sender, RoutedEventArgs e )
        {
            LoadProjectHomeSortType();
        }

        /// <summary>
        /// Maps the stored ProjectHomeSortType to a SortType: RecentlyChanged maps to
        /// ByRecentlyChanged and any other value maps to ByName. Single throws unless exactly one
        /// item in SortCollection has that option.
        /// </summary>
        private void LoadProjectHomeSortType()
        {
            var services = this.ProjectTabViewModel.Services.EnvironmentServices;
            var projectHomeSortType = services.GetProjectHomeSortType( services.ActiveProject );
            this.SortOptions.SelectedIndex =
                this.ProjectHomepageViewModel.SortOptionsViewModel.SortCollection.IndexOf(
                    this.ProjectHomepageViewModel.SortOptionsViewModel.SortCollection.Single(
                        soi =>
                        soi.SortOption == (projectHomeSortType == ProjectHomeSortType.RecentlyChanged ? SortType.ByRecentlyChanged : SortType.ByName) ) );
            _isProjectHomeSortTypeLoaded = true;
        }

        #endregion

        #region SortOptions

        private void SortOptionsSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            SaveProjectHomeSortType();
        }

        private void SaveProjectHomeSortType()
        {
            // Nothing is saved before loading finishes or when the selection is cleared.
            if ( _isProjectHomeSortTypeLoaded && this.SortOptions.SelectedItem != null )
            {
                // Reads the environment services through the files view model rather than through
                // ProjectTabViewModel.
                var services = this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.Services.EnvironmentServices;
                var sortType = ( ( SortOptionItemViewModel )this.SortOptions.SelectedItem ).SortOption;
                services.SetProjectHomeSortType( services.ActiveProject, sortType == SortType.ByRecentlyChanged
                ? ProjectHomeSortType.RecentlyChanged : ProjectHomeSortType.Name);
            }
        }

        #endregion

        #region ProjectHomeItemsHandling

        #region Load

        /// <summary>
        /// Layout failures here are logged and swallowed, so a resize never throws out of the
        /// event.
        /// </summary>
        private void OnProjectHomeSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                this.UpdateProjectHomeItemsSize();

            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Failed to update project home size");
            }
        }

        private void UpdateProjectHomeItemsSize()
        {
            // The state items are resized before the tree height is recalculated.
            this.ProjectFiles.ResizeStates();

            //Calculate the space where project home container search and project tree controls are sitting
            var heighCalculated =
                DetailContainer.ActualHeight
                - this.FacetsRow.MinHeight
                - ToolbarRow.ActualHeight
                - this.DetailsHeader.ActualHeight
                + this.FacetsGrid.Margin.Top;

            // Clamps to 1 when the result is zero or negative, for example before layout, when
            // ActualHeight is still 0.
            this.TreeRow.MaxHeight = heighCalculated > 0 ? heighCalculated : 1;
        }

        #endregion

        private void OnFilesSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Assumes the sender is the file ListBox; only ProjectFileViewModel items are passed
            // to the toolbar.
            var listBoxFiles = (ListBox)sender;

            var selectedProjectFiles = listBoxFiles.SelectedItems.OfType<ProjectFileViewModel>().ToArray();
            this.ProjectHomeToolBar.UpdateActions( selectedProjectFiles );
            // The toolbar column widens to 500 while any file is selected and drops back to 444
            // when none is.
            this.ProjectHomeToolBarColumn.MinWidth = selectedProjectFiles.Any() ? 500 : 444;
        }

        private void OnProjectHomePageViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Bit of a hack. There isn't a single input event raised for clear filters, which would be
            // 'ClearAllFilters' on the view model, so we have to check for any filtering property that
            // is enabled to ensure the project files is shown. Unfortunately, we have to add to this 
            // list as we add filters.
            if (FilesRadio.IsChecked == true || DetailsRadio.IsChecked == true)
            {
                ShowProjectFilesContainer();
            }

            // Turning screen filtering off hides the states; turning it back on restores the
            // remembered choice, if one was recorded.
            if (e.PropertyName == "IsFilteringScreens")
            {
                if (!this.ProjectHomepageViewModel.IsFilteringScreens)
                {
                    // Because filtering is already off at this point, this call does not overwrite
                    // the remembered choice.
                    ShowScreenInteractionStates( false );
                }
                else
                {
                    if (_previousShowScreenStates != null)
                    {
                        ShowScreenInteractionStates(_previousShowScreenStates.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Records the choice only while screens are being filtered, then applies it and resizes
        /// the state items.
        /// </summary>
        private void ShowScreenInteractionStates(bool visible)
        {
            if (this.ProjectHomepageViewModel.IsFilteringScreens)
            {
                _previousShowScreenStates = visible;
            }
            this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.IsShowStates = visible;
            this.ProjectFiles.ResizeStates();
        }

        /// <summary>
        /// Debounces bursts of changes: each change cancels the pending timer and schedules one new
        /// callback after 100 ms, so a burst triggers a single update. The callback runs on a
        /// thread-pool thread, which is why the work is wrapped in RunOnUi.
        /// </summary>
        private void OnProjectFilesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_timer != null)
            {
                _timer.Dispose();
            }
            _timer = new Timer(o =>
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    if (FilesRadio.IsChecked == true || DetailsRadio.IsChecked == true)
                    {
                        if (this.ProjectFiles != null)
                        {
                            this.ProjectFiles.ResizeStates();
                        }
                    }
                    else if (NavigationFlowRado.IsChecked == true )
                    {
                        ShowNavigationFlowContainer();
                    }
                }, false );
                if ( _timer != null )
                    _timer.Dispose();
            }, null, 100, Timeout.Infinite);
        }
        


        /// <summary>
        /// Recomputes the tree height before showing the details container and sort controls, and
        /// hides the flow container and its title.
        /// </summary>
        private void ShowProjectFilesContainer()
        {
            UpdateProjectHomeItemsSize();
            this.DetailsContainer.Visibility = Visibility.Visible;
            this.NavigationFlowDetailsContainer.Visibility = Visibility.Collapsed;

            this.SortBy.Visibility = Visibility.Visible;
            this.NavFlowTitle.Visibility = Visibility.Collapsed;

            this.DetailsTitle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Exits if the files view model is absent. The query takes only screens and screen parts
        /// and is lazy, so Any and DrawFlow each enumerate the current filtered collection.
        /// </summary>
        private void ShowNavigationFlowContainer( bool reload =false )
        {
            if (this.ProjectHomepageViewModel.ProjectHomeFilesViewModel == null)
                return;
            var files = ( from f in this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles
                          where ( f.IsScreen || f.IsScreenPart )
                          select f.File );

            this.DetailsContainer.Visibility = Visibility.Collapsed;
            this.NavigationFlowDetailsContainer.Visibility = Visibility.Visible;

            this.SortBy.Visibility = Visibility.Collapsed;
            this.NavFlowTitle.Visibility = Visibility.Visible;
            this.DetailsTitle.Visibility = Visibility.Collapsed;

            // With nothing to draw, the flow is hidden. The clear-filter links appear only when a
            // filter is applied, since the empty result then comes from filtering.
            if (files.Any() )
            {
                NavFlowClearFilterLinks.Visibility = Visibility.Collapsed;
                this.NavigationFlow.Visibility = System.Windows.Visibility.Visible;
                this.ProjectHomepageViewModel.NavigationFlowBoundViewModel.DrawFlow( files,reload );
            }
            else
            {
                this.NavigationFlow.Visibility = System.Windows.Visibility.Collapsed;
                NavFlowClearFilterLinks.Visibility = this.ProjectHomepageViewModel.IsNoFilterApplied
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }
        }

        /// <summary>
        /// Checked fires only when a button becomes checked. Choosing the flow redraws it with
        /// reload true; either other button shows the files container.
        /// </summary>
        private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            if (sender == NavigationFlowRado)
            {
                AnalyticsTracker.Track(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShowProjectFlow);
                ShowNavigationFlowContainer(true);
            }
            else
            {
                AnalyticsTracker.Track(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShowProjectFiles);
                ShowProjectFilesContainer();
            }
        }

        /// <summary>
        /// Opens the folder of the project file through the OpenFolder extension on its full path.
        /// </summary>
        private void OnProjectContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            var viewModel = this.DataContext as ProjectHomepageViewModel;
            viewModel.Project.ProjectFile.FullName.OpenFolder();
        }

        /// <summary>
        /// The folder entry is disabled for a project that is still new, and its caption depends on
        /// whether the platform is a Mac.
        /// </summary>
        private void OnProjectContextMenuOpening(object sender, OpeningEventArgs e)
        {
            var viewModel = this.DataContext as ProjectHomepageViewModel;
            var menu = sender as XamContextMenu;
            if (menu != null)
            {
                var item = menu.GetContextMenuItem(OpenFolderItem);

                if (item != null)
                {
                    item.IsEnabled = !viewModel.Project.IsNew;
                    item.Header = EnvironmentHelper.IsMac ? SR.ContextMenuShowProjectFolderInFinder : SR.ContextMenuOpenProjectFolder;
                }
            }
        }

        #endregion

        /// <summary>
        /// Starts the Show storyboard when the list is scrolled to the end or has no scrollbar, and
        /// the Hide storyboard otherwise.
        /// </summary>
        private void FilesWithoutStatesOnVerticalScrollChanged(object sender, ExtendedListBox.ScrollEventArgs e)
        {
            if (e.AtEnd || !e.HasScroll)
            {
                this.Show.Begin();
            }
            else
            {
                this.Hide.Begin();
            }
        }

        private void OnRefreshClick( object sender, RoutedEventArgs e )
        {
            this.ProjectHomepageViewModel.RefreshProject();
        }

        /// <summary>
        /// Redraws with reload only when the flow view is selected; the files view needs nothing
        /// here.
        /// </summary>
        private void OnRefreshEnded( EventArgs obj )
        {
            // Bit of a hack
            // Since the hierarchical flow does not display folders, refreshing project home causes no 
            // visual changes. This happens mostly when no flow is displayed other than the project flow
            // which only includes screens
            // We can replace the entire project home screen here, but seems like a lot of extra work for
            // no gain, so in here, we will call ShowNavigationFlowContainer if the user is visualizing the project flow.
            if ( NavigationFlowRado.IsChecked == true )
            {
                ShowNavigationFlowContainer( true )  ;
            }
        }

        

        #endregion

        #endregion

    }
}
