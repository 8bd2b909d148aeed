/*
 * Code-behind for a project home view that creates its page view model, passes the sub-view-models
 * to the facets, search box and sort combo, and wires the event handlers. Setting ParentTabControl
 * loads the project tree and toolbar from the tab's ProjectTabViewModel. IsActive is forwarded to
 * the view model and, when the page becomes active, can redraw the navigation flow. Two radio
 * buttons switch between a file list container and a navigation flow container. Changes to the
 * filtered file collection are debounced by a one-shot 100 ms timer before the states are resized
 * or the flow is redrawn. Unbind removes the handlers added in the constructor, clears data
 * contexts and disposes that timer.
 */
using Infragistics.Prototypes.Documents.Views.NavigationFlow;
using Infragistics.Prototypes.Documents.Views.Screens.ViewModels;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Shell.ApplicationTabs;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Ext = Infragistics.Prototypes.Extensions;

using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Utilities;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Controls;
using System.Threading;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Interaction logic for ProjectHomePage.xaml
    /// </summary>
    public partial class ProjectHomePage : UserControl, IProjectHomePage
    {
        /// <summary>
        /// Shared by every instance; used here only to record exceptions thrown while recomputing
        /// heights on resize.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectHomePage));

        public ProjectHomePage()
        {
            // InitializeComponent has to run first, because every named element used below is null
            // until it does.
            this.InitializeComponent();

            // The view model is created before any DataContext is assigned, since each facet, the
            // search box and the sort combo take one of its sub-view-models.
            this.ProjectHomepageViewModel = new ProjectHomepageViewModel();
            this.ProjectHomepageViewModel.PropertyChanged += OnProjectHomePageViewModelPropertyChanged;

            this.DataContext = this.ProjectHomepageViewModel;

            this.SizeChanged += this.OnProjectHomeSizeChanged;

            this.ScreensFacet.DataContext = this.ProjectHomepageViewModel.ScreensFacetViewModel;
            this.StoryboardsFacet.DataContext = this.ProjectHomepageViewModel.StoryboardsFacetViewModel;
            this.CustomControlFacet.DataContext = this.ProjectHomepageViewModel.ScreenPartsFacetViewModel;
            this.SearchTextBox.DataContext = this.ProjectHomepageViewModel.SearchViewModel;

            this.SortOptions.DataContext = this.ProjectHomepageViewModel.SortOptionsViewModel;
           
            // Lets the toolbar react to selection in the file list; Unbind removes this
            // subscription.
            this.ProjectFiles.FilesSelectionChanged += this.ProjectHomeToolBar.OnFilesSelectionChanged;

            // Each change to the filtered files restarts the debounce timer in
            // OnProjectFilesCollectionChanged.
            this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles.CollectionChanged +=
                OnProjectFilesCollectionChanged;

            this.FilesRadio.Checked += OnRadioButtonChecked;
            this.NavigationFlowRado.Checked += OnRadioButtonChecked;
        }

        /// <summary>
        /// Key passed to GetContextMenuItem to find the open-folder entry when the project context
        /// menu opens.
        /// </summary>
        private const string OpenFolderItem = "openfolder";

        // we use a tab control to manage this view so that we ensure that its contents are properly
        // "unloaded" when the view is cleaned up. This avoids issues with binding when services
        // are unloaded (shared among multiple views)
        private ExtendedTabControl _tabControl;

        /// <summary>
        /// Does its work only when a different tab control is assigned. The project tree and
        /// toolbar are prepared only when that control's DataContext is a ProjectTabViewModel. The
        /// current IsActive value goes to InitProjectTree, so assigning IsActive first changes how
        /// the tree is set up.
        /// </summary>
        public ExtendedTabControl ParentTabControl
        {
            get { return _tabControl; }
            set
            {
                if (_tabControl != value)
                {
                    _tabControl = value;
                    var project = _tabControl.DataContext as ProjectTabViewModel;
                    if (project != null)
                    {
                        this.ProjectHomepageViewModel.InitProjectTree(project, this.IsActive);
                        this.ProjectHomeToolBar.Prepare(project.Services);    
                    }
                }
            }
        }

        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            // The value goes to the view model on every set, even an unchanged one. The local work
            // runs only on a real change.
            set
            {
                this.ProjectHomepageViewModel.IsActive = value;
                if (_isActive != value)
                {
                    _isActive = value;
                    // Only a change from inactive to active, while the navigation flow radio is
                    // checked, redraws the flow with reload set to true.
                    if (_isActive)
                    {
                        if (this.NavigationFlowRado.IsChecked != null && this.NavigationFlowRado.IsChecked.Value)
                        {
                            this.ShowNavigationFlowContainer(true);
                        }
                    }
                }
            }
        }

        public ProjectHomepageViewModel ProjectHomepageViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true while no tab control is attached. Otherwise it returns false when the tab
        /// has no ProjectTabViewModel or project, or when the project is for loose files.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (this.ParentTabControl == null) return true;
                var p = this.ParentTabControl.DataContext as ProjectTabViewModel;
                return p != null && p.Project != null && !p.Project.IsForLooseFiles;
            }
        }

        /// <summary>
        /// Reverses the constructor's wiring: it detaches each handler, unbinds the toolbar, the
        /// list, the facets, the search box, the tree and the view model, and drops the data
        /// contexts.
        /// </summary>
        public void Unbind()
        {
            this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles.CollectionChanged -=
                OnProjectFilesCollectionChanged;

            this.ProjectFiles.FilesSelectionChanged -= this.ProjectHomeToolBar.OnFilesSelectionChanged;

            this.ProjectHomepageViewModel.PropertyChanged -= OnProjectHomePageViewModelPropertyChanged;

            this.SizeChanged -= this.OnProjectHomeSizeChanged;

            this.ProjectHomeToolBar.Unbind();

            this.ProjectFiles.Unbind();
            this.ScreensFacet.Unbind();
            this.StoryboardsFacet.Unbind();
            this.CustomControlFacet.Unbind();
            this.SearchTextBox.Unbind();
            this.ProjectTree.Unbind();
            this.ProjectHomepageViewModel.Unbind();

            // Clearing DataContext makes the context-menu handlers' "as" cast return null
            // afterwards.
            this.SortOptions.DataContext = null;
            this._tabControl = null;
            this.DataContext = null;

            this.FilesRadio.Checked -= OnRadioButtonChecked;
            this.NavigationFlowRado.Checked -= OnRadioButtonChecked;

            // Disposes a debounce timer that may still be pending, so its callback does not touch
            // the page after teardown.
            if (this._timer != null)
            {
                this._timer.Dispose();
            }
        }

        public void OnShowScreenStates(object sender, RoutedEventArgs e)
        {
            this.ShowScreenInteractionStates(true);
        }

        /// <summary>
        /// Deselecting all three facets removes the facet filter only. The search text and the tree
        /// selection are left as they are, unlike in ClearAllFilters.
        /// </summary>
        public void OnShowAllFacets(object sender, RoutedEventArgs e)
        {
            this.ScreensFacet.ViewModel.IsSelected = false;
            this.StoryboardsFacet.ViewModel.IsSelected = false;
            this.CustomControlFacet.ViewModel.IsSelected = false;
        }

        public void OnClearAllFilters(object sender, RoutedEventArgs e)
        {
            this.ClearAllFilters();
        }

        public void ClearAllFilters()
        {
            // Switches back to the file list only if the Files radio is already checked. The
            // navigation flow view stays in place otherwise.
            if (this.FilesRadio.IsChecked != null && this.FilesRadio.IsChecked.Value)
            {
                this.ShowProjectFilesContainer();
            }

            this.ProjectTree.ShowAllFolderItems();

            this.ScreensFacet.ViewModel.IsSelected = false;
            this.StoryboardsFacet.ViewModel.IsSelected = false;
            this.CustomControlFacet.ViewModel.IsSelected = false;
            this.ProjectHomepageViewModel.SearchViewModel.Text = string.Empty;
        }

        /// <summary>
        /// Fits the details area into the space left by the toolbar row, then by the details header
        /// when it is visible or the empty-project message when it is not, then by the separator
        /// and container margins. Example: height 600, toolbar 40, header 30 and margins 10 give
        /// 520.
        /// </summary>
        private void OnProjectHomeSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double separatorVerticalMargin =
                    Math.Abs(ToolbarDetailSeparator.Margin.Top) +
                    Math.Abs(ToolbarDetailSeparator.Margin.Bottom) +
                    Math.Abs(ProjectFilesContainer.Margin.Bottom) +
                    Math.Abs(ProjectFilesContainer.Margin.Top);

                this.DetailsContainer.Height = this.ActualHeight - this.ToolbarRow.ActualHeight -
                    (this.DetailsHeader.Visibility == Visibility.Visible ? this.DetailsHeader.ActualHeight : this.EmptyProjectMesssage.ActualHeight)
                    - separatorVerticalMargin;
                this.ProjectFiles.ResizeStates();

                // A zero or negative result is clamped to 1, so MaxHeight always gets a positive
                // value.
                double height = this.DetailContainer.ActualHeight - this.FacetsRow.MinHeight - this.ToolbarRow.ActualHeight - this.DetailsHeader.ActualHeight + this.FacetsGrid.Margin.Top;
                this.TreeRow.MaxHeight = height > 0 ? height : 1;
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Failed to update project home size");
            }
        }

        /// <summary>
        /// Runs on every view model property change. It re-shows the file list when the Files radio
        /// is checked, whatever property changed.
        /// </summary>
        private void OnProjectHomePageViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.FilesRadio.IsChecked != null && this.FilesRadio.IsChecked.Value)
            {
                this.ShowProjectFilesContainer();
            }

            if (e.PropertyName == "IsFilteringScreens")
            {
                // When the screen filter is turned off, states are hidden. When it is turned back
                // on, the choice remembered while filtering is restored, if one was recorded.
                if (!this.ProjectHomepageViewModel.IsFilteringScreens)
                {
                    this.ShowScreenInteractionStates(false);
                }
                else
                {
                    if (this._previousShowScreenStates != null)
                    {
                        this.ShowScreenInteractionStates(this._previousShowScreenStates.Value);
                    }
                }
            }
        }
        

        /// <summary>
        /// Null until ShowScreenInteractionStates runs while screens are being filtered. It holds
        /// the last visibility chosen under that filter.
        /// </summary>
        private bool? _previousShowScreenStates;

        private void ShowScreenInteractionStates(bool visible)
        {
            // The choice is remembered only while filtering screens. A call made while the filter
            // is off, including the automatic hide, leaves the stored value alone.
            if (this.ProjectHomepageViewModel.IsFilteringScreens)
            {
                this._previousShowScreenStates = visible;
            }

            this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.IsShowStates = visible;

            // ResizeStates is queued on the dispatcher rather than called inline, so it runs after
            // this method returns.
            Deployment.Current.Dispatcher.
                BeginInvoke(delegate
                {
                    this.ProjectFiles.ResizeStates();
                });
        }

        /// <summary>
        /// One-shot debounce timer for file collection changes. It is replaced on each change and
        /// disposed by its own callback or by Unbind.
        /// </summary>
        private Timer _timer;

        internal RowDefinition ToolbarRow;
        internal ProjectHomeToolBar ProjectHomeToolBar;
        internal Grid DetailContainer;
        internal RowDefinition DetailsHeadersRow;
        internal Grid ToolbarDetailSeparator;
        internal Border ProjectTreeHeaderContainer;
        internal Border ProjectTreeContainer;
        internal RowDefinition TreeRow;
        internal RowDefinition SplitterRow;
        internal RowDefinition FacetsRow;
        internal ProjectHomeTree ProjectTree;
        internal Grid FacetsGrid;
        internal ScrollViewer FacetsScroll;
        internal ProjectHomeFacet ScreensFacet;
        internal ProjectHomeFacet StoryboardsFacet;
        internal ProjectHomeFacet CustomControlFacet;
        internal ContentControl EmptyProjectMesssage;
        internal Grid ProjectFilesContainer;
        internal Border DetailsHeader;
        internal RadioButton FilesRadio;
        internal RadioButton NavigationFlowRado;
        internal StackPanel SortBy;
        internal ComboBox SortOptions;
        internal TextBlock NavFlowTitle;
        internal SearchTextBox SearchTextBox;
        internal Grid DetailsContainer;
        internal ProjectHomeFiles ProjectFiles;
        internal HyperlinkButton ClearFilterLinks;
        internal XamMenuItem OpenFolder;
        internal Grid NavigationFlowDetailsContainer;
        internal NavigationFlow NavigationFlow;
        internal HyperlinkButton NavFlowClearFilterLinks;

        private void OnProjectFilesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Disposing the pending timer cancels its callback, so a burst of changes runs the
            // refresh once. Example: three changes 30 ms apart give a single refresh about 100 ms
            // after the last change.
            if (this._timer != null)
            {
                this._timer.Dispose();
            }

            // Due time is 100 ms and the period is Timeout.Infinite, so the callback fires at most
            // once. It runs on a thread-pool thread, which is why the UI work goes through
            // RunOnUi.
            this._timer = new Timer(
                    o =>
                    {
                        UIElementExtensions.RunOnUi(() =>
                        {
                            // Either the file list's states are resized or the navigation flow is
                            // redrawn, depending on which radio is checked. Nothing happens when
                            // neither is checked.
                            if (this.FilesRadio.IsChecked != null && this.FilesRadio.IsChecked.Value)
                            {
                                if (this.ProjectFiles != null)
                                {
                                    this.ProjectFiles.ResizeStates();
                                }
                            }
                            else if (this.NavigationFlowRado.IsChecked != null && this.NavigationFlowRado.IsChecked.Value)
                            {
                                this.ShowNavigationFlowContainer();
                            }
                        }, false);
                        // The callback disposes the timer that ran it. This could be a newer timer
                        // if another change has already replaced the field.
                        if (this._timer != null)
                        {
                            this._timer.Dispose();
                        }
                    },
                    null,
                    100,
                    Timeout.Infinite);
        }

        private void ShowProjectFilesContainer()
        {
            this.DetailsContainer.Visibility = Visibility.Visible;
            this.NavigationFlowDetailsContainer.Visibility = Visibility.Collapsed;
            this.SortBy.Visibility = Visibility.Visible;
            this.NavFlowTitle.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the navigation flow in place of the file list. The flow is drawn from the filtered
        /// files that are screens, and reload is passed through to DrawFlow.
        /// </summary>
        private void ShowNavigationFlowContainer(bool reload = false)
        {
            if (this.ProjectHomepageViewModel.ProjectHomeFilesViewModel == null) return;

            // The query is lazy, so both Any and DrawFlow enumerate the current filtered
            // collection.
            IEnumerable<File> filteredFiles = from f in this.ProjectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles
                                              where f.IsScreen
                                              select f.File;


            this.DetailsContainer.Visibility = Visibility.Collapsed;
            this.NavigationFlowDetailsContainer.Visibility = Visibility.Visible;
            this.SortBy.Visibility = Visibility.Collapsed;
            this.NavFlowTitle.Visibility = Visibility.Visible;

            // With no screens, the flow is hidden. The clear-filter link appears only when a
            // filter is applied, so an empty project shows neither.
            if (filteredFiles.Any())
            {
                this.NavFlowClearFilterLinks.Visibility = Visibility.Collapsed;
                this.NavigationFlow.Visibility = Visibility.Visible;
                this.ProjectHomepageViewModel.NavigationFlowBoundViewModel.DrawFlow(filteredFiles, reload);
            }
            else
            {
                this.NavigationFlow.Visibility = Visibility.Collapsed;
                this.NavFlowClearFilterLinks.Visibility = this.ProjectHomepageViewModel.IsNoFilterApplied ? Visibility.Collapsed : Visibility.Visible;
            }
        }


        /// <summary>
        /// Toggles the container views based on the  NavFlow/ProjectFiles radio button checked state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            // Only the navigation flow radio forces a reloaded redraw. Any other sender shows the
            // file list.
            if (sender == this.NavigationFlowRado)
            {
                this.ShowNavigationFlowContainer(true);
            }
            else
            {
                this.ShowProjectFilesContainer();
            }
        }

        /// <summary>
        /// Called when the user clicks any of the items in the projects context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProjectContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            // Reads the project from the page DataContext and opens the folder for its project
            // file's full path.
            var viewModel = this.DataContext as ProjectHomepageViewModel;
            NativeExtensions.OpenFolder(viewModel.Project.ProjectFile.FullName);
        }

        /// <summary>
        /// Called when user opens the context menu on the projects tree.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProjectContextMenuOpening(object sender, OpeningEventArgs e)
        {
            var viewModel = this.DataContext as ProjectHomepageViewModel;
            XamContextMenu contextMenu = sender as XamContextMenu;

            if (contextMenu != null)
            {
                var openFolderItem = contextMenu.GetContextMenuItem(OpenFolderItem);
                if (openFolderItem != null)
                {
                    // Disabled for a new project. The header text depends on whether the
                    // environment reports Mac.
                    openFolderItem.IsEnabled = !viewModel.Project.IsNew;
                    openFolderItem.Header = Ext.EnvironmentHelper.IsMac ? SR.ContextMenuShowProjectFolderInFinder : SR.ContextMenuOpenProjectFolder;
                }
            }
        }
    }
}
