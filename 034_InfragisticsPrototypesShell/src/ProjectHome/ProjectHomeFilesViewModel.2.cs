using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Shell.ProjectHome.Comparers;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// View model containing the project files shown on the project home page
    /// </summary>
    public class ProjectHomeFilesViewModel : ViewModelBase
    {
        // homepage view model
        private readonly ProjectHomepageViewModel _homeViewModel;

        // Mapping based on the SortType parameter
        private readonly Dictionary<SortType, IComparer<ProjectFileViewModel>> _sortTypeComparerMapping;

        // contains all the project files
        private readonly SortedObservableCollection<ProjectFileViewModel> _allProjectFiles;

        // contains all the project files filtered by name
        private readonly SortedObservableCollection<ProjectFileViewModel> _searchedProjectFiles;

        // contains all the project files filtered by name and the applied filters on the left hand side
        private readonly SortedObservableCollection<ProjectFileViewModel> _filteredProjectFiles;

        // default comparer
        private static readonly IComparer<ProjectFileViewModel> _DefaultComparer = new ProjectRecentlyChangedComparer();

        // applied filters
        private Dictionary<FacetType, bool> _appliedFilters;

        // current sort by
        private SortType _currentSortBy;

        // last applied search filter
        private string _lastSearchValue;

        // indicates whether states are visible/invisible on the journeys page
        private bool _isShowStates;

        // deleted files counter
        private int _deletedCount;

        // indicates whether the deletion is completed. 
        private bool _isFinishedDeleting;

        // deleted files whose deletion can be undone
        private readonly HashSet<File> _deletedFiles;

        // indicates whether to show a START flag on its prototype when hovering over the file
        private bool _showPrototypeStartPoint = true;

        /// <summary>
        /// Initializes a new instance of the ProjectHomeFilesViewModel class.
        /// </summary>
        public ProjectHomeFilesViewModel(ProjectHomepageViewModel homeViewModel = null)
            : base()
        {
            _homeViewModel = homeViewModel;

            _allProjectFiles = new SortedObservableCollection<ProjectFileViewModel>(_DefaultComparer);
            _filteredProjectFiles = new SortedObservableCollection<ProjectFileViewModel>(_DefaultComparer);
            _searchedProjectFiles = new SortedObservableCollection<ProjectFileViewModel>(_DefaultComparer);

            _sortTypeComparerMapping = new Dictionary<SortType, IComparer<ProjectFileViewModel>>();
            _sortTypeComparerMapping.Add(SortType.ByName, new ProjectFileNameComparer());
            _sortTypeComparerMapping.Add(SortType.ByRecentlyChanged, new ProjectRecentlyChangedComparer());

            _lastSearchValue = string.Empty;
            this.OpenArchiveFolderCommand = new RelayCommand(OnOpenArchiveFolder);
            this.UndoDeleteCommand = new RelayCommand(OnUndoDelete);

            _deletedFiles = new HashSet<File>();

            Bind();

            ShowContextMenu = true;
            CanRenameFile = true;
        }

        #region Public Properties

        /// <summary>
        /// Gets the archive folder.
        /// </summary>
        /// <value>The archive folder.</value>
        public string ArchiveFolder { get; set; }

        /// <summary>
        /// Gets or sets the show context menu.
        /// </summary>
        /// <value>The show context menu.</value>
        public bool ShowContextMenu { get; set; }

        /// <summary>
        /// Gets or sets whether the file can be renamed
        /// </summary>
        public bool CanRenameFile { get; set; }

        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        /// <value>The services.</value>
        public IShellServices Services { get; set; }

        /// <summary>
        /// The open archive folder command.
        /// </summary>
        public RelayCommand OpenArchiveFolderCommand { get; set; }

        /// <summary>
        /// The undo delete command.
        /// </summary>
        public RelayCommand UndoDeleteCommand { get; set; }

        /// <summary>
        /// Gets the displayed items collection.
        /// </summary>
        public SortedObservableCollection<ProjectFileViewModel> FilteredProjectFiles
        {
            get
            {
                return _filteredProjectFiles;
            }
        }

        /// <summary>
        /// Gets or sets the SearchedProjectFiles.
        /// </summary>
        public SortedObservableCollection<ProjectFileViewModel> SearchedProjectFiles
        {
            get
            {
                return _searchedProjectFiles;
            }
        }

        /// <summary>
        /// Gets the homepage view model.
        /// </summary>
        /// <value>
        /// The homepage view model.
        /// </value>
        public ProjectHomepageViewModel HomeViewModel
        {
            get
            {
                return _homeViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the left hand side contains any items.
        /// </summary>
        public bool HasItems
        {
            get
            {
                return _allProjectFiles != null && _allProjectFiles.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all states should be shown.
        /// </summary>
        public bool IsShowStates
        {
            get
            {
                return _isShowStates;
            }
            set
            {
                if (SetValue(ref _isShowStates, value))
                {
                    Search(_lastSearchValue);
                    foreach (var item in _allProjectFiles)
                    {
                        item.IsShowStates = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the deleted count.
        /// </summary>
        public int DeletedCount
        {
            get
            {
                return _deletedCount;
            }
            set
            {
                SetValue(ref _deletedCount, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the deletion is completed.
        /// </summary>
        public bool IsFinishedDeleting
        {
            get
            {
                return _isFinishedDeleting;
            }
            set
            {
                SetValue(ref _isFinishedDeleting, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a START flag on its prototype when the user hovers over the file.
        /// </summary>
        public bool ShowPrototypeStartPoint
        {
            get
            {
                return _showPrototypeStartPoint;
            }
            set
            {
                SetValue(ref _showPrototypeStartPoint, value);
            }
        }

        /// <summary>
        /// Gets the filters to apply.
        /// </summary>
        internal Collection<string> FiltersToApply
        {
            get
            {
                Collection<string> result = new Collection<string>();

                // Apply all filter if no filters present
                bool applyAll = true;

                // An empty filter dictionary or one with every facet unchecked yields every mapped
                // extension, so "nothing ticked" behaves as "show all" rather than "show none".
                foreach (var facetApplied in _appliedFilters)
                {
                    if (facetApplied.Value)
                    {
                        applyAll = false;
                        // Throws if a checked facet has no entry in FacetTypeExtensionMapping;
                        // every facet passed to UpdateFilter needs a mapped extension.
                        result.Add(ProjectHomeFacetViewModel.FacetTypeExtensionMapping[facetApplied.Key]);
                    }
                }

                if (applyAll)
                {
                    foreach (var extensionType in ProjectHomeFacetViewModel.FacetTypeExtensionMapping)
                    {
                        result.Add(ProjectHomeFacetViewModel.FacetTypeExtensionMapping[extensionType.Key]);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the selected files. The key is the doc ref, the value is the collection of states.
        /// </summary>
        internal Dictionary<DocRef, IEnumerable<string>> SelectedFiles
        {
            get
            {
                Dictionary<DocRef, IEnumerable<string>> result = new Dictionary<DocRef, IEnumerable<string>>();

                // Add selected on all, if no selected filter has been found
                bool addSelected = true;
                // Without states, each file contributes only its home state id, and files lacking
                // a home state are left out even when selected.
                if (!IsShowStates)
                {
                    foreach (var fileViewModel in FilteredProjectFiles)
                    {
                        if (fileViewModel.IsSelected)
                        {
                            addSelected = false;

                            if (!result.ContainsKey(fileViewModel.File.Content))
                            {
                                if (fileViewModel.HomeState != null)
                                {
                                    result.Add(fileViewModel.File.Content, new Collection<string>() { fileViewModel.HomeState.StateId });
                                }
                            }
                        }
                    }

                    // When nothing is selected the result falls back to every filtered file, so
                    // callers get the whole visible set rather than an empty dictionary.
                    if (addSelected)
                    {
                        foreach (var fileViewModel in FilteredProjectFiles)
                        {
                            if (!result.ContainsKey(fileViewModel.File.Content))
                            {
                                if (fileViewModel.HomeState != null)
                                {
                                    result.Add(fileViewModel.File.Content, new Collection<string>() { fileViewModel.HomeState.StateId });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With states shown, a file is keyed only once one of its states is selected,
                    // and the same collection instance keeps receiving the later selected state
                    // ids.
                    foreach (var fileViewModel in FilteredProjectFiles)
                    {
                        Collection<string> states = new Collection<string>();
                        foreach (var stateViewModel in fileViewModel.States)
                        {
                            if (stateViewModel.IsSelected)
                            {
                                addSelected = false;
                                if (!result.ContainsKey(fileViewModel.File.Content))
                                {
                                    result.Add(fileViewModel.File.Content, states);
                                }
                                states.Add(stateViewModel.StateId);
                            }
                        }
                    }

                    // The fallback takes every state of every filtered file; a file with no states
                    // gets no entry because the key is added inside the state loop.
                    if (addSelected)
                    {
                        foreach (var fileViewModel in FilteredProjectFiles)
                        {
                            Collection<string> states = new Collection<string>();
                            foreach (var stateViewModel in fileViewModel.States)
                            {

                                // Add all the states for all the selected files, if all opened view has been selected.
                                if (!result.ContainsKey(fileViewModel.File.Content))
                                {
                                    result.Add(fileViewModel.File.Content, states);
                                }

                                states.Add(stateViewModel.StateId);
                            }
                        }
                    }
                }

                return result;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the passed file is marked as 'START' point on the project
        /// </summary>
        public bool IsStart(ProjectFileViewModel fileViewModel)
        {
            // Files are matched to start screens by Source, not by reference, so a different
            // DocRef instance pointing at the same source still counts as a start point.
            return HomeViewModel.Project.StartScreens.Any(docRef => docRef.Source == fileViewModel.File.Content.Source);
        }

        /// <summary>
        /// Resets the results to start document.
        /// </summary>
        /// <param name="selectedDocuments">The selected documents.</param>
        internal void ResetResults(IEnumerable<ProjectFileViewModel> selectedDocuments, bool updateStates = true, bool refreshFilter = true)
        {
            // Resetting replaces the facet dictionary, which clears every facet filter;
            // FiltersToApply and UpdateFilter read this field, so this must run before them.
            _appliedFilters = new Dictionary<FacetType, bool>();

            List<ProjectFileViewModel> resetResults = new List<ProjectFileViewModel>();

            // The header date is shown only while the collection's comparer is exactly
            // ProjectRecentlyChangedComparer, which is also the default comparer.
            bool showModificationDateOnHeader = _allProjectFiles.Comparer.GetType() == typeof(ProjectRecentlyChangedComparer);

            foreach (var selectedDoc in selectedDocuments)
            {
                selectedDoc.HighlightedText = string.Empty;
                // Subscribes without unsubscribing first, so passing the same view model in two
                // resets attaches the handler twice and re-sorts twice per change.
                selectedDoc.PropertyChanged += OnProjectFilePropertyChanged;
                selectedDoc.ShowModificationDateOnHeader = showModificationDateOnHeader;
                resetResults.Add(selectedDoc);
            }

            // Only the master list is replaced here; the searched and filtered lists stay stale
            // until Search runs, which is why refreshFilter defaults to true.
            _allProjectFiles.ReplaceWith(resetResults);

            if (refreshFilter)
            {
                Search(_lastSearchValue);
            }

            this.RaisePropertyChanged("HasItems");
        }

        /// <summary>
        /// Sorts items by all types.
        /// </summary>
        internal void SortBy(SortType sortType)
        {
            _currentSortBy = sortType;

            foreach (var fileViewModel in _allProjectFiles)
            {
                // Sets the flag on all files, not only the visible ones, so files hidden by search
                // or facets show the right header once they reappear.
                fileViewModel.ShowModificationDateOnHeader = sortType == SortType.ByRecentlyChanged;
            }

            var items = new List<ProjectFileViewModel>();
            // Facet filtering runs on the searched list, so the filtered list is always a subset
            // of the name-searched files.
            foreach (var fileViewModel in SearchedProjectFiles)
            {
                // FiltersToApply builds a fresh collection on every read, so it is rebuilt once
                // per file here.
                if (FiltersToApply.Contains(fileViewModel.File.Extension))
                {
                    items.Add(fileViewModel);
                }
            }

            // The chosen sort only orders the displayed list; the master and searched lists keep
            // their own comparer.
            FilteredProjectFiles.ReplaceWith(items, _sortTypeComparerMapping[sortType]);
        }

        /// <summary>
        /// Searches the specified search value.
        /// </summary>
        /// <param name="searchValue">The search value.</param>
        internal SortedObservableCollection<ProjectFileViewModel> Search(string searchValue)
        {
            List<ProjectFileViewModel> result;

            // An empty or null search returns every file, clears every highlight and shows the
            // states again when states are shown.
            if (!string.IsNullOrEmpty(searchValue))
            {
                result = new List<ProjectFileViewModel>();

                foreach (var fileViewModel in _allProjectFiles)
                {
                    // Search by file name
                    if ((fileViewModel.File.NameWithoutExtension).ToUpper(CultureInfo.InvariantCulture).Contains(searchValue.ToUpper(CultureInfo.InvariantCulture)))
                    {
                        result.Add(fileViewModel);
                        fileViewModel.HighlightedText = searchValue;
                    }
                    else
                    {
                        fileViewModel.HighlightedText = string.Empty;
                    }

                    // search by state name
                    if (IsShowStates)
                    {
                        foreach (var stateViewModel in fileViewModel.States)
                        {
                            if (!string.IsNullOrEmpty(stateViewModel.StateName) && stateViewModel.StateName.ToUpper(CultureInfo.InvariantCulture).Contains(searchValue.ToUpper(CultureInfo.InvariantCulture)))
                            {
                                // Avoids adding the file a second time when the file name or an
                                // earlier state already matched.
                                if (!result.Contains(fileViewModel))
                                {
                                    result.Add(fileViewModel);
                                }

                                stateViewModel.HighlightedText = searchValue;
                            }
                            else
                            {
                                stateViewModel.HighlightedText = string.Empty;
                            }

                            // searchValue is non-empty inside this branch, so Show equals the
                            // state-name match test.
                            stateViewModel.Show = string.IsNullOrEmpty(searchValue) ||
                                (!string.IsNullOrEmpty(stateViewModel.StateName) &&
                                stateViewModel.StateName.ToUpper(CultureInfo.InvariantCulture).Contains(searchValue.ToUpper(CultureInfo.InvariantCulture)));

                        }
                    }
                    else
                    {
                        foreach (var stateViewModel in fileViewModel.States)
                        {
                            stateViewModel.Show = false;
                        }
                    }
                }

                SearchedProjectFiles.ReplaceWith(result, _allProjectFiles.Comparer);
            }
            else
            {
                foreach (var fileViewModel in _allProjectFiles)
                {
                    fileViewModel.HighlightedText = string.Empty;
                    foreach (var stateViewModel in fileViewModel.States)
                    {
                        stateViewModel.HighlightedText = string.Empty;
                        stateViewModel.Show = IsShowStates;
                    }
                }

                SearchedProjectFiles.ReplaceWith(_allProjectFiles, _allProjectFiles.Comparer);
            }

            // Stored so that toggling IsShowStates, resetting or refreshing re-runs the same
            // query.
            _lastSearchValue = searchValue;

            // Raised by name because the collection instance never changes, only its contents.
            RaisePropertyChanged("SearchedProjectFiles");

            // Re-runs facet filtering and sorting so the displayed list follows the new search
            // result.
            SortBy(_currentSortBy);

            foreach (var fileViewModel in this.FilteredProjectFiles)
            {
                bool stateNotShown = !fileViewModel.States.Any(x => x.Show);

                // When no state of a displayed file is visible, its home state is forced visible
                // so the file still shows a thumbnail.
                if (stateNotShown && fileViewModel.HomeState != null)
                {
                    fileViewModel.HomeState.Show = true;
                }
            }

            return SearchedProjectFiles;
        }

        /// <summary>
        /// Updates the states.
        /// </summary>
        internal void UpdateStates()
        {
            foreach (var project in _allProjectFiles)
            {
                project.UpdateStates(false);
            }
        }

        /// <summary>
        /// Refreshes the search results.
        /// </summary>
        internal void RefreshSearchResults()
        {
            Search(_lastSearchValue);
        }

        /// <summary>
        /// Updates the filter.
        /// </summary>
        /// <param name="facetType">Type of the facet.</param>
        /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
        internal void UpdateFilter(FacetType facetType, bool isSelected)
        {
            // Tracks unchecked facets too; FiltersToApply only counts entries whose value is true.
            if (!_appliedFilters.ContainsKey(facetType))
            {
                _appliedFilters.Add(facetType, isSelected);
            }
            else
            {
                _appliedFilters[facetType] = isSelected;
            }
        }

        /// <summary>
        /// Updates the states sizes for the filtered projects.
        /// </summary>
        /// <param name="width">The width.</param>
        internal void UpdateStatesSizes(double width)
        {
            foreach (var projectFile in FilteredProjectFiles)
            {
                projectFile.UpdateStatesSizes(width);
            }
        }

        /// <summary>
        /// Updates the file thumbnails size based on the available total width
        /// </summary>
        /// <param name="totalWidth">The total available width</param>
        internal void UpdateFilesSizes(double totalWidth)
        {
            double stateWidth, stateHeight;
            Thickness stateMargin;
            // Sizes are computed once and shared by every displayed file's home state.
            ProjectHomeExtensions.CalculateSizes(totalWidth, out stateWidth, out stateHeight, out stateMargin);

            // change prototype thumbnail size
            foreach (var fileViewModel in FilteredProjectFiles)
            {
                if (fileViewModel.HomeState != null)
                {
                    fileViewModel.HomeState.StateWidth = stateWidth;
                    fileViewModel.HomeState.StateHeight = stateHeight;
                    fileViewModel.HomeState.StateMargin = stateMargin;
                    // Raised on the file because the home state's size properties are set directly
                    // and the view rebinds through the HomeState property.
                    fileViewModel.RaisePropertyChanged("HomeState");
                }
            }
        }

        /// <summary>
        /// Gets the state count.
        /// </summary>
        /// <param name="docRef">The doc ref.</param>
        internal int GetStateCount(DocRef docRef)
        {
            // Only displayed files are searched, so a file hidden by search or facets reports zero
            // states.
            var foundRecord = FilteredProjectFiles.FirstOrDefault(x => x.File.Content == docRef);
            if (foundRecord != null)
            {
                return foundRecord.States.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Deletes the files.
        /// </summary>
        /// <param name="selectedFiles">The selected files.</param>
        internal void DeleteFiles(Collection<ProjectFileViewModel> selectedFiles)
        {
            int deletedCount = 0;

            IsFinishedDeleting = false;

            // Only the latest deletion can be undone; a new delete discards the previous undo set.
            _deletedFiles.Clear();
            foreach (var fileViewModel in selectedFiles)
            {
                // mark it as deleted
                File deletedFile = fileViewModel.File.Clone();

                // The archive path is taken from the first file's root folder and then kept for
                // later deletions.
                if (string.IsNullOrEmpty(ArchiveFolder))
                {
                    ArchiveFolder = fileViewModel.File.RootFolder.FullName + FileExtensions.Separator + Project.ArchiveFolderName;
                }

                var result = fileViewModel.Delete();
                // New files are deleted but never counted or offered for undo, nor are files whose
                // Delete returned false.
                if (!fileViewModel.File.IsNew)
                {
                    if (result)
                    {
                        _deletedFiles.Add(deletedFile);
                        deletedCount++;
                    }
                }
            }

            DeletedCount = deletedCount;

            if (deletedCount > 0)
            {
                // Only a delete that removed at least one existing file raises the completion
                // flag; otherwise it stays false.
                IsFinishedDeleting = true;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when [unbind].
        /// </summary>
        protected override void OnUnbind()
        {
            foreach (var projectFile in this._allProjectFiles)
            {
                projectFile.Unbind();
            }

            _allProjectFiles.Clear();
            SearchedProjectFiles.Clear();
            FilteredProjectFiles.Clear();
            _deletedFiles.Clear();

            base.OnUnbind();
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Called when [project file property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnProjectFilePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-sorts on a change time update only while sorting by recent change, so the edited
            // file moves to its new place.
            if (e.PropertyName == "RecentlyChangedTime" && this._currentSortBy == SortType.ByRecentlyChanged)
            {
                SortBy(SortType.ByRecentlyChanged);
            }
        }

        /// <summary>
        /// Called when [open archive folder].
        /// </summary>
        private void OnOpenArchiveFolder()
        {
            ArchiveFolder.OpenFolder();
        }

        /// <summary>
        /// Called when [undo delete].
        /// </summary>
        private void OnUndoDelete()
        {
            // Nothing is undone without services or after a delete that removed no existing files.
            if (this.Services == null || _deletedFiles.Count == 0)
            {
                return;
            }

            // Each restore is asynchronous; the flag and counter below are reset right away,
            // before the callbacks report.
            foreach (var deletedFile in _deletedFiles)
            {
                this.Services.UndoDelete(deletedFile, x =>
                {
                    if (x.Succeeded)
                    {
                        // Undo has been successful. Open the file. 
                        string project = this.Services.ActiveProject.ProjectFile.RootFolder.FullName;
                        // The path is rebuilt relative to the active project's root, so the
                        // restored file must sit under that root.
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(deletedFile.Content.FullName);

                        // Calculate relative folder
                        string folder = FileExtensions.MakeRelativePath(project, fileInfo.Directory.FullName);

                        // Replace removes every occurrence of the extension text, not only the
                        // trailing one.
                        File file = File.Create(project, folder, fileInfo.Name.Replace(fileInfo.Extension, string.Empty), fileInfo.Extension);

                        // The restored file is opened and then closed again; the open step acts
                        // only as a way to get the file loaded, and the document does not stay
                        // open.
                        this.Services.OpenAndActivate(file, y =>
                        {
                            if (y.Succeeded)
                            {
                                // Find the opened item and close it
                                var openedItem = this.Services.EnvironmentServices.OpenDocuments.FirstOrDefault(z => z.Content == y.Data);
                                if (openedItem != null)
                                {
                                    this.Services.CloseItem(openedItem, closeResult =>
                                    {

                                    });
                                }
                            }
                        });
                    }
                });
            }

            // Clears the undo prompt; _deletedFiles is kept, so invoking undo again repeats the
            // restore.
            IsFinishedDeleting = false;
            DeletedCount = 0;
        }

        #endregion
    }
}
