/*
 * Builds the project home page from child view models: a project tree, a file list, three facets,
 * search, sort options, a tool bar and navigation-flow data. InitProjectTree loads the tree once
 * for a project tab and resets the file results. After that, tree changes and search changes flow
 * through ResetResults or UpdateFacets, which refresh the facets, raise the derived filter
 * properties and refresh the search results. OnUnbind detaches the handlers, unbinds the children
 * and drops them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ApplicationTabs;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Documents.Views.NavigationFlow;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
  public class ProjectHomepageViewModel : ViewModelBase
  {
    /// <summary>
    /// This flag is set after the first InitProjectTree call, even one made with a null tab, so
    /// every later call does nothing.
    /// </summary>
    private bool _isProjectTreeSet;
    private Project _project;
    private bool _isActive;

    /// <summary>
    /// The files view model is created before the search and sort view models, which take it as an
    /// argument. Bind runs last because OnBind subscribes to events of the tree and the search view
    /// model.
    /// </summary>
    public ProjectHomepageViewModel()
    {
      this.ProjectTreeViewModel = new ProjectTreeViewModel();
      this.ProjectHomeFilesViewModel = new ProjectHomeFilesViewModel(this);
      this.ScreensFacetViewModel = new ProjectHomeFacetViewModel(this, FacetType.Screen);
      this.StoryboardsFacetViewModel = new ProjectHomeFacetViewModel(this, FacetType.Storyboard);
      this.ScreenPartsFacetViewModel = new ProjectHomeFacetViewModel(this, FacetType.ScreenPart);
      this.SearchViewModel = new ProjectHomeSearchViewModel(this.ProjectHomeFilesViewModel);
      this.SortOptionsViewModel = new SortOptionsViewModel(this.ProjectHomeFilesViewModel);
      this.ProjectHomeToolBarViewModel = new ProjectHomeToolBarViewModel(this);
      this.NavigationFlowBoundViewModel = new NavigationFlowBoundViewModel();

      this.Bind();

      this.RaisePropertyChanged("IsNoFilterApplied");
    }

    public ProjectTreeViewModel ProjectTreeViewModel { get; private set; }

    public ProjectHomeSearchViewModel SearchViewModel { get; private set; }

    public ProjectHomeFilesViewModel ProjectHomeFilesViewModel { get; private set; }

    public ProjectHomeFacetViewModel ScreensFacetViewModel { get; private set; }

    public ProjectHomeFacetViewModel StoryboardsFacetViewModel { get; private set; }

    public ProjectHomeFacetViewModel ScreenPartsFacetViewModel { get; private set; }

    public SortOptionsViewModel SortOptionsViewModel { get; private set; }

    public ProjectHomeToolBarViewModel ProjectHomeToolBarViewModel { get; set; }

    public NavigationFlowBoundViewModel NavigationFlowBoundViewModel { get; private set; }

    /// <summary>
    /// Every set raises notifications, with no equality check, including ProjectName and
    /// IsEmptyProject.
    /// </summary>
    public Project Project
    {
      get { return _project; }
      set
      {
        _project = value;

        this.RaisePropertyChanged("Project");
        this.RaisePropertyChanged("ProjectName");
        this.RaisePropertyChanged("IsEmptyProject");
      }
    }

    /// <summary>
    /// True only when the tree shows all items, the three facets are either all selected or all
    /// cleared, and the search text is null or empty. For example, selecting only Screens returns
    /// false.
    /// </summary>
    public bool IsNoFilterApplied
    {
      get
      {
        if (this.ProjectTreeViewModel.AreAllItemsShowing)
        {
          if ((this.ScreensFacetViewModel.IsSelected && this.StoryboardsFacetViewModel.IsSelected && this.ScreenPartsFacetViewModel.IsSelected) ||
            (!this.ScreensFacetViewModel.IsSelected && !this.StoryboardsFacetViewModel.IsSelected && !this.ScreenPartsFacetViewModel.IsSelected))
          {
            return string.IsNullOrEmpty(this.SearchViewModel.Text);
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Returns a new empty dictionary once the files view model is gone, as it is after OnUnbind.
    /// </summary>
    public Dictionary<DocRef, IEnumerable<string>> SelectedFiles
    {
      get
      {
        return this.ProjectHomeFilesViewModel == null
          ? new Dictionary<DocRef, IEnumerable<string>>()
          : this.ProjectHomeFilesViewModel.SelectedFiles;
      }
    }

    public bool IsEmptyProject
    {
      get { return (this.Project == null) ? true : this.Project.IsEmpty; }
    }

    /// <summary>
    /// Screens count as included when their facet is selected or when no facet is selected;
    /// selecting only Storyboards makes this false.
    /// </summary>
    public bool IsFilteringScreens
    {
      get
      {
        var result = (this.ScreensFacetViewModel.IsSelected
          || (!this.ScreensFacetViewModel.IsSelected
            && !this.StoryboardsFacetViewModel.IsSelected
            && !this.ScreenPartsFacetViewModel.IsSelected));

        return result;
      }
    }

    /// <summary>
    /// Lazy. Each enumeration takes every selected file and looks for the first filtered file that
    /// is a screen and whose content equals that reference. Keys with no such match yield nothing.
    /// </summary>
    public IEnumerable<ProjectFileViewModel> SelectedViews
    {
      get
      {
        var sortedObservableCollection = this.ProjectHomeFilesViewModel.FilteredProjectFiles;

        foreach (var selectedFile in this.SelectedFiles)
        {
          // Selected file KeyValue.Key is Project Document Reference
          var selectedView = sortedObservableCollection.FirstOrDefault((fvm) => fvm.File.Content == selectedFile.Key && fvm.IsScreen);

          if (selectedView != null)
            yield return selectedView;
        }
      }
    }

    /// <summary>
    /// Rebuilt from the tree on every read.
    /// </summary>
    public IEnumerable<ProjectFileViewModel> AllDocuments
    {
      get
      {
        return this.ProjectTreeViewModel.GetAllDocuments();
      }
    }

    /// <summary>
    /// File states are updated only when SetValue reports a change and the new value is true, so
    /// deactivating does no work.
    /// </summary>
    public bool IsActive
    {
      get { return _isActive; }
      set
      {
        if (this.SetValue(ref _isActive, value, "IsActive") && this.IsActive)
        {
          this.UpdateFilesStates();
        }
      }
    }

    internal ProjectTabViewModel ProjectTabViewModel { get; set; }

    /// <summary>
    /// The tree is loaded before ProjectTabViewModel and Project are assigned, so code that runs
    /// during the load still sees the previous values.
    /// </summary>
    internal void InitProjectTree(ProjectTabViewModel projectTabViewModel, bool updateStates)
    {
      if (!this._isProjectTreeSet && projectTabViewModel != null)
      {
        this.InitProjectTree(projectTabViewModel.Services, projectTabViewModel.Project, updateStates);
        this.ProjectTabViewModel = projectTabViewModel;
        this.Project = projectTabViewModel.Project;
      }

      this._isProjectTreeSet = true;
    }

    /// <summary>
    /// The search is run again with the current text so that the results reflect the updated
    /// states.
    /// </summary>
    internal void UpdateFilesStates()
    {
      this.ProjectHomeFilesViewModel.UpdateStates();
      this.ProjectHomeFilesViewModel.Search(this.SearchViewModel.Text);
    }

    /// <summary>
    /// Without applyFilter, the filter changes but the results are not refreshed.
    /// </summary>
    internal void UpdateFilters(FacetType facetType, bool isSelected, bool applyFilter = false)
    {
      this.ProjectHomeFilesViewModel.UpdateFilter(facetType, isSelected);
      if (applyFilter)
      {
        this.ProjectHomeFilesViewModel.RefreshSearchResults();
      }
      this.RaisePropertyChanged("IsFilteringScreens");
      this.RaisePropertyChanged("IsNoFilterApplied");
    }

    protected override void OnBind()
    {
      this.ProjectTreeViewModel.ProjectTreeChanged += this.OnProjectTreeChanged;
      this.ProjectTreeViewModel.AllFoldersSelectionChanged += this.OnAllFoldersSelectionChanged;

      this.SearchViewModel.SearchResultChanged += this.OnSearchResultChanged;
    }

    /// <summary>
    /// Event handlers are detached first, then the children are unbound, and only then are their
    /// references cleared.
    /// </summary>
    protected override void OnUnbind()
    {
      this.ProjectTreeViewModel.ProjectTreeChanged -= this.OnProjectTreeChanged;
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


    /// <summary>
    /// Refresh is called with keepInSync true and loadOnlyFolders false, so the tree stays
    /// synchronized and its root is named after the project.
    /// </summary>
    private void InitProjectTree(IShellServices services, Project project, bool updateStates)
    {
      this.ProjectTreeViewModel.Refresh(services, project, true, false);
      this.ProjectHomeFilesViewModel.Services = services;
      this.NavigationFlowBoundViewModel.Services = services;
      this.ResetResults(updateStates);
    }

    /// <summary>
    /// The documents selected in the tree become the new result set. Search results are refreshed
    /// only while the page is active; otherwise the next activation runs the search again through
    /// UpdateFilesStates.
    /// </summary>
    private void ResetResults(bool updateStates)
    {
      var selectedFilesFromTree = this.ProjectTreeViewModel.GetSelectedDocuments();
      this.ProjectHomeFilesViewModel.ResetResults(selectedFilesFromTree, updateStates, false);

      this.RaisePropertyChanged("IsNoFilterApplied");
      this.RaisePropertyChanged("IsFilteringScreens");

      this.UpdateFacets();

      if (this.IsActive)
      {
        this.ProjectHomeFilesViewModel.RefreshSearchResults();
      }
    }

    /// <summary>
    /// A tree change always asks for a state update and may change whether the project counts as
    /// empty.
    /// </summary>
    private void OnProjectTreeChanged(object sender, EventArgs e)
    {
      this.ResetResults(true);

      this.RaisePropertyChanged("IsEmptyProject");
    }

    private void OnAllFoldersSelectionChanged(object sender, EventArgs e)
    {
      this.RaisePropertyChanged("IsNoFilterApplied");
    }

    private void UpdateFacets()
    {
      this.ScreensFacetViewModel.RefreshStatus(false);
      this.StoryboardsFacetViewModel.RefreshStatus(false);
      this.ScreenPartsFacetViewModel.RefreshStatus(false);
      this.RaisePropertyChanged("IsNoFilterApplied");
      this.RaisePropertyChanged("IsFilteringScreens");
    }

    /// <summary>
    /// The results carried in the event are not read; the files view model refreshes its own search
    /// results.
    /// </summary>
    private void OnSearchResultChanged(object sender, SearchResultChangedEventArgs e)
    {
      this.UpdateFacets();
      this.RaisePropertyChanged("IsNoFilterApplied");
      this.ProjectHomeFilesViewModel.RefreshSearchResults();
    }
  }
}
