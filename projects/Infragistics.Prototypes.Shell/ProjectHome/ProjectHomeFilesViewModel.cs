using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ProjectHome.Comparers;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
	/// <summary>
	/// View model for the project structure configuration page
	/// </summary>
	public class ProjectHomeFilesViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// All three lists start in recently changed order.
		/// </summary>
		private static readonly IComparer<ProjectFileViewModel> _DefaultComparer = new ProjectRecentlyChangedComparer();
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectHomeFilesViewModel));

		private static readonly Thickness _DefaultItemsSeparation = new Thickness(27, 11, 27, 43);

		private readonly ProjectHomepageViewModel _homeViewModel;
		private readonly Dictionary<SortType, IComparer<ProjectFileViewModel>> _sortTypeComparerMapping;
		private readonly SortedObservableCollection<ProjectFileViewModel> _allProjectFiles;
		private readonly SortedObservableCollection<ProjectFileViewModel> _searchedProjectFiles;
		private readonly SortedObservableCollection<ProjectFileViewModel> _filteredProjectFiles;

		private File _currentFile;
		private Dictionary<FacetType, bool> _appliedFilters;
		private SortType _currentSortBy;
		private string _lastSearchValue;
		private bool _isShowStates;
		private bool _showPrototypeStartPoint = true;
		private Size _fileSize;
		private Size? _fixedFileSize;
		private ProjectFileViewModel _fileDetailViewModel;
		private Thickness _thumbMargin;
		#endregion // Fields

		#region Constructor

		/// <summary>
		/// Instantiates a new <see cref="ProjectHomeFilesViewModel"/>.
		/// </summary>
		/// <param name="homeViewModel">Home screen view model.</param>
		/// <param name="fixedThumbSize">Optional. Defines the size of the thumbnails.</param>
		/// <param name="thumbMargin">Optional. Defines the space around thumbnails.</param>
		public ProjectHomeFilesViewModel(
			ProjectHomepageViewModel homeViewModel = null,
			Size? fixedThumbSize = null,
			Thickness? thumbMargin = null)
		{
			_homeViewModel = homeViewModel;
			_allProjectFiles = new SortedObservableCollection<ProjectFileViewModel>(_DefaultComparer);
			_filteredProjectFiles = new SortedObservableCollection<ProjectFileViewModel>(_DefaultComparer);
			_searchedProjectFiles = new SortedObservableCollection<ProjectFileViewModel>(_DefaultComparer);
			_sortTypeComparerMapping = new Dictionary<SortType, IComparer<ProjectFileViewModel>>();
			_sortTypeComparerMapping.Add(SortType.ByName, new Comparers.ProjectFileNameComparer());
			_sortTypeComparerMapping.Add(SortType.ByRecentlyChanged, new Comparers.ProjectRecentlyChangedComparer());
			_lastSearchValue = string.Empty;
			// Without a home view model no facet filtering happens, and FiltersToApply returns
			// every known extension.
			AppliesFilters = homeViewModel != null;
			Bind();

			ShowContextMenu = true;
			CanRenameFile = true;
			_fixedFileSize = fixedThumbSize;
			// With no margin given, the default is 27, 11, 27, 43.
			_thumbMargin = thumbMargin != null ? thumbMargin.Value : _DefaultItemsSeparation;
			// Without a fixed size the thumbnail defaults to 315 x 236. FileSize then includes
			// ItemsSeparation, since details view is off.
			if (_fixedFileSize.HasValue)
				UpdateFileDimensions(_fixedFileSize.Value.Width, _fixedFileSize.Value.Height);
			else
				UpdateFileDimensions(315, 236);
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets the padding that contains the gap between items
		/// </summary>
		public Thickness ItemsSeparation
		{
			get { return _thumbMargin; }
		}

		/// <summary>
		/// Gets or sets whether the context menu should be shown
		/// </summary>
		public bool ShowContextMenu { get; set; }

		/// <summary>
		/// Gets or sets whether the files might be renamed
		/// </summary>
		public bool CanRenameFile { get; set; }

		/// <summary>
		/// Gets or sets the services that are available for the app
		/// </summary>
		public IShellServices Services { get; set; }

		/// <summary>
		/// Gets the filtered files
		/// </summary>
		public SortedObservableCollection<ProjectFileViewModel> FilteredProjectFiles
		{
			get { return _filteredProjectFiles; }
		}

		/// <summary>
		/// Gets the searched files
		/// </summary>
		public SortedObservableCollection<ProjectFileViewModel> SearchedProjectFiles
		{
			get { return _searchedProjectFiles; }
		}

		/// <summary>
		/// Gets the home screen model
		/// </summary>
		public ProjectHomepageViewModel HomeViewModel
		{
			get { return _homeViewModel; }
		}


		/// <summary>
		/// Gets if the view has items to show
		/// </summary>
		public bool HasItems
		{
			get
			{
				// Counts all files, not the searched or filtered ones, so this stays true when a
				// search hides everything.
				return _allProjectFiles != null && _allProjectFiles.Count > 0;
			}
		}

		/// <summary>
		/// Gets or sets if is allowed to show the states within the files
		/// </summary>
		public bool IsShowStates
		{
			get { return _isShowStates; }
			set
			{
				// The file view models are updated only when SetValue reports a change. Search
				// reads this class's flag, which is already set at this point.
				if (SetValue(ref _isShowStates, value, "IsShowStates"))
				{
					Search(_lastSearchValue);
					foreach (ProjectFileViewModel projectFile in _allProjectFiles)
						projectFile.IsShowStates = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the current file.
		/// </summary>
		public File CurrentFile
		{
			get { return _currentFile; }
			set
			{
				if (SetValue(ref _currentFile, value, "CurrentFile"))
					foreach (ProjectFileViewModel projectFile in _allProjectFiles)
						projectFile.IsCurrentFile = projectFile.File == _currentFile;
			}
		}

		/// <summary>
		/// Gets the size of the file thumbnails.
		/// </summary>
		public Size FileSize
		{
			get { return _fileSize; }
			set { SetValue(ref _fileSize, value, "FileSize"); }
		}

		/// <summary>
		/// Gets or sets if the prototype should be shown
		/// </summary>
		public bool ShowPrototypeStartPoint
		{
			get { return _showPrototypeStartPoint; }
			set { SetValue(ref _showPrototypeStartPoint, value, "ShowPrototypeStartPoint"); }
		}

		/// <summary>
		/// Gets or sets if wireframes and prototypes will be filtered
		/// </summary>
		public bool AppliesFilters { get; set; }

		/// <summary>
		/// Gets the file that is currently shown in the detail view, or 
		/// <see langword="null"/> if none is loaded.
		/// </summary>
		public ProjectFileViewModel FileDetailViewModel
		{
			get { return _fileDetailViewModel; }
			set { SetValue(ref _fileDetailViewModel, value, "FileDetailViewModel"); }
		}

		internal Collection<string> FiltersToApply
		{
			get
			{
				Collection<string> filters = new Collection<string>();
				if (AppliesFilters)
				{
					// _appliedFilters is created only in ResetResults, so ResetResults must run
					// before this is read while AppliesFilters is true. Right after a reset no
					// facet is on, so the filtered list stays empty until UpdateFilter marks one
					// and the list is rebuilt.
					foreach (KeyValuePair<FacetType, bool> facet in _appliedFilters)
					{
						if (facet.Value)
							filters.Add(ProjectHomeFacetViewModel.FacetTypeExtensionMapping[facet.Key]);
					}
				}

				// since none filter is applied, add all filters
				else
				{
					foreach (KeyValuePair<FacetType, string> facet in ProjectHomeFacetViewModel.FacetTypeExtensionMapping)
						filters.Add(ProjectHomeFacetViewModel.FacetTypeExtensionMapping[facet.Key]);
				}
				return filters;
			}
		}

		/// <summary>
		/// Gets a dictionary containing the selected files and its chosen states
		/// </summary>
		internal Dictionary<DocRef, IEnumerable<string>> SelectedFiles
		{
			get
			{
				Dictionary<DocRef, IEnumerable<string>> selectedFiles = new Dictionary<DocRef, IEnumerable<string>>();
				// Stays true only while no file or state is selected. If it is still true after
				// the first pass, every filtered file is taken instead, so an empty selection
				// means "all files".
				bool hasSelectedFiles = true;

				if (!IsShowStates)
				{
					foreach (ProjectFileViewModel file in FilteredProjectFiles)
					{
						if (file.IsSelected)
						{
							hasSelectedFiles = false;
							// Entries are keyed by File.Content, so the first file with a given
							// DocRef wins. Files without a HomeState are left out in this mode.
							if (!selectedFiles.ContainsKey(file.File.Content))
							{
								if (file.HomeState != null)
									selectedFiles.Add(file.File.Content, new Collection<string> { file.HomeState.StateId });
							}
						}
					}

					if (hasSelectedFiles)
					{
						foreach (ProjectFileViewModel file in FilteredProjectFiles)
						{
							if (!selectedFiles.ContainsKey(file.File.Content))
							{
								if (file.HomeState != null)
									selectedFiles.Add(file.File.Content, new Collection<string> { file.HomeState.StateId });
							}
						}
					}
				}
				else
				{
					foreach (ProjectFileViewModel file in FilteredProjectFiles)
					{
						Collection<string> states = new Collection<string>();
						foreach (ProjectFileStateViewModel state in file.States)
						{
							if (state.IsSelected)
							{
								hasSelectedFiles = false;
								// The states collection goes into the dictionary before it is
								// filled. Later Add calls still show up because the dictionary
								// holds the same instance.
								if (!selectedFiles.ContainsKey(file.File.Content))
									selectedFiles.Add(file.File.Content, states);

								states.Add(state.StateId);
							}
						}
					}

					if (hasSelectedFiles)
					{
						foreach (ProjectFileViewModel file in FilteredProjectFiles)
						{
							Collection<string> states = new Collection<string>();
							foreach (ProjectFileStateViewModel state in file.States)
							{
								// In this pass a file with no states gets no entry at all, since
								// the check sits inside the state loop.
								if (!selectedFiles.ContainsKey(file.File.Content))
									selectedFiles.Add(file.File.Content, states);

								states.Add(state.StateId);
							}
						}
					}
				}

				return selectedFiles;
			}
		}

		#endregion // Properties

		#region Public methods

		/// <summary>
		/// Returns if the file is the start screen
		/// </summary>
		public bool IsStart(ProjectFileViewModel fileViewModel)
		{
			// Requires a home view model. A start screen is matched by Source, not by DocRef
			// identity.
			return this.HomeViewModel.Project.StartScreens.Any(docRef => docRef.Source == fileViewModel.File.Content.Source);
		}

		#endregion // Public methods

		#region Internal methods

		/// <summary>
		/// Resets the search results
		/// </summary>
		/// <param name="selectedDocuments">The new selected documents</param>
		internal void ResetResults(IEnumerable<ProjectFileViewModel> selectedDocuments, bool updateStates = true, bool refreshFilter = true)
		{
			_appliedFilters = new Dictionary<FacetType, bool>();
			List<ProjectFileViewModel> projectFiles = new List<ProjectFileViewModel>();

			// Compares the exact comparer type, so a comparer derived from
			// ProjectRecentlyChangedComparer would not count.
			bool areFilesSortedByRecentlyOpened = _allProjectFiles.Comparer.GetType() == typeof(ProjectRecentlyChangedComparer);

			foreach (ProjectFileViewModel fileViewModel in selectedDocuments)
			{
				fileViewModel.HighlightedText = string.Empty;
				// Detaching first keeps a handler from being attached twice when the same view
				// model is passed in again. Removing a handler that is not attached does nothing.
				fileViewModel.PropertyChanged -= OnProjectFilePropertyChanged;
				fileViewModel.PropertyChanged += OnProjectFilePropertyChanged;
				fileViewModel.ShowModificationDateOnHeader = (bool)areFilesSortedByRecentlyOpened;
				fileViewModel.IsCurrentFile = fileViewModel.File == _currentFile;
				projectFiles.Add(fileViewModel);
			}
			_allProjectFiles.ReplaceWith(projectFiles);

			// With refreshFilter false, the searched and filtered lists keep showing the previous
			// items until the next search.
			if (refreshFilter)
				Search(_lastSearchValue);

			RaisePropertyChanged("HasItems");

        }

		/// <summary>
		/// Sorts all the files according to the sort type selected
		/// </summary>
		/// <param name="sortType">The sort type to be applied</param>
		internal void SortBy(SortType sortType)
		{
			// Stored so Search and file time changes can reapply the same order.
			_currentSortBy = sortType;

			foreach (ProjectFileViewModel projectFile in _allProjectFiles)
				projectFile.ShowModificationDateOnHeader = sortType == SortType.ByRecentlyChanged;

			List<ProjectFileViewModel> projectFiles = new List<ProjectFileViewModel>();
			foreach (ProjectFileViewModel projectFile in SearchedProjectFiles)
			{
				if (FiltersToApply.Contains(projectFile.File.Extension))
					projectFiles.Add(projectFile);
			}
			// Only the filtered list takes the chosen comparer. The full and searched lists keep
			// their own order.
			FilteredProjectFiles.ReplaceWith(projectFiles, _sortTypeComparerMapping[sortType]);


		}

		/// <summary>
		/// Sorts all the files taking the search criteria into acccount
		/// </summary>
		internal SortedObservableCollection<ProjectFileViewModel> Search(string searchValue)
		{

			// A null or empty search shows all files and clears every highlight. Matching is
			// case-insensitive through invariant upper-casing, so "main" matches "MainScreen".
			if (!string.IsNullOrEmpty(searchValue))
			{
				List<ProjectFileViewModel> projectFilesWithValue = new List<ProjectFileViewModel>();

				foreach (ProjectFileViewModel projectFile in _allProjectFiles)
				{
					// Only the name without its extension is matched, so typing the extension
					// alone finds nothing.
					if (projectFile.File.NameWithoutExtension.ToUpper(CultureInfo.InvariantCulture).Contains(searchValue.ToUpper(CultureInfo.InvariantCulture)))
					{
						projectFilesWithValue.Add(projectFile);
						projectFile.HighlightedText = searchValue;
					}
					else projectFile.HighlightedText = string.Empty;

					if (IsShowStates)
					{
						foreach (ProjectFileStateViewModel state in projectFile.States)
						{
							// With states shown, a file is also listed when any of its state names
							// matches, even if its own name does not.
							if (!string.IsNullOrEmpty(state.StateName) && state.StateName.ToUpper(CultureInfo.InvariantCulture).Contains(searchValue.ToUpper(CultureInfo.InvariantCulture)))
							{
								if (!projectFilesWithValue.Contains(projectFile))
									projectFilesWithValue.Add(projectFile);

								state.HighlightedText = searchValue;
							}
							else state.HighlightedText = string.Empty;

							state.Show = string.IsNullOrEmpty(searchValue) || 
								(!string.IsNullOrEmpty(state.StateName) && state.StateName.ToUpper(CultureInfo.InvariantCulture).Contains(searchValue.ToUpper(CultureInfo.InvariantCulture)));
						}
					}
					else
					{
						// When states are hidden, every state is hidden regardless of the search.
						foreach (ProjectFileStateViewModel state in projectFile.States)
							state.Show = false;
					}
				}

				SearchedProjectFiles.ReplaceWith(projectFilesWithValue, _allProjectFiles.Comparer);
			}
			else
			{
				foreach (ProjectFileViewModel projectFile in _allProjectFiles)
				{
					projectFile.HighlightedText = string.Empty;
					foreach (ProjectFileStateViewModel state in projectFile.States)
					{
						state.HighlightedText = string.Empty;
						state.Show = IsShowStates;
					}
				}

				SearchedProjectFiles.ReplaceWith(_allProjectFiles, _allProjectFiles.Comparer);
			}

			// Stored so IsShowStates and RefreshSearchResults can repeat the last search.
			_lastSearchValue = searchValue;
			RaisePropertyChanged("SearchedProjectFiles");

            
            // SortBy rebuilds the filtered list from SearchedProjectFiles, so it must run after
            // that list has been replaced above.
            SortBy(_currentSortBy);

			//setting the highlighted home states
			foreach (ProjectFileViewModel projectFile in this.FilteredProjectFiles)
			{
				// True when none of the file's states is shown. The home state is then shown so
				// the file keeps one visible state.
				bool fileHasAtLeastOneHiliteState = !projectFile.States.Any(x => x.Show);
				if (fileHasAtLeastOneHiliteState && projectFile.HomeState != null)
					projectFile.HomeState.Show = true;
			}

			return SearchedProjectFiles;
		}

		/// <summary>
		/// Updates the states of the files
		/// </summary>
		internal void UpdateStates()
		{
			foreach (ProjectFileViewModel projectFile in _allProjectFiles)
			{
				projectFile.UpdateStates(false);
			}
		}

		/// <summary>
		/// Refreshes the search results
		/// </summary>
		internal void RefreshSearchResults()
		{
			this.Search(_lastSearchValue);
		}

		/// <summary>
		/// Adds a selected filter.
		/// </summary>
		/// <param name="facetType">The filtering type.</param>
		/// <param name="isSelected">Whether the filter is applied.</param>
		internal void UpdateFilter(FacetType facetType, bool isSelected)
		{
			// Same precondition as FiltersToApply: ResetResults must have created _appliedFilters
			// first.
			if (!_appliedFilters.ContainsKey(facetType))
				_appliedFilters.Add(facetType, isSelected);
			else
				_appliedFilters[facetType] = isSelected;
		}

		/// <summary>
		/// Updates the file thumbnail and state sizes.
		/// </summary>
		/// <param name="totalWidth">The width available for the files</param>
		internal void UpdateFilesSizes(double totalWidth, bool isDetailsView, bool hasScroll)
		{
			try
			{
				// A width of zero leaves all sizes unchanged.
				if (totalWidth == 0)
					return;

				double assignedWidth;
				double assignedHeight;

				if (isDetailsView == false)
				{
					if (_fixedFileSize.HasValue)
					{
						assignedWidth = _fixedFileSize.Value.Width;
						assignedHeight = _fixedFileSize.Value.Height;
					}
					else
					{
						ProjectHomeExtensions.CalculateSizes(totalWidth, ItemsSeparation, out assignedWidth, out assignedHeight);
					}
				}
				else
				{
					assignedWidth = totalWidth;
					if (hasScroll)
						assignedWidth -= 20;
					assignedHeight = 45;
				}

				// Only files with a HomeState get the new size. The others keep their previous
				// values.
				foreach (ProjectFileViewModel projectFile in FilteredProjectFiles)
				{
					if (projectFile.HomeState != null)
					{
						projectFile.StateWidth = assignedWidth;
						projectFile.StateHeight = assignedHeight;
					}
				}

				// In details view FileSize is the row size with no margin added.
				UpdateFileDimensions(assignedWidth, assignedHeight, isDetailsView);
				}
			catch (Exception e)
			{
				// Any exception is logged and swallowed, so sizes may have been applied to only
				// some files.
				_Log.Error(e, "Failed to resize states");
			}
		}

		/// <summary>
		/// Gets an integer that represents the amount of states for the specified file.
		/// </summary>
		/// <param name="docRef">The file to be inspected.</param>
		/// <returns></returns>
		internal int GetStateCount(DocRef docRef)
		{
			// Looks only at the filtered list, so a file hidden by search or filter reports 0
			// states.
			ProjectFileViewModel viewModel = FilteredProjectFiles.FirstOrDefault(x => x.File.Content == docRef);
			if (viewModel != null)
				return viewModel.States.Count;

			return 0;
		}

		/// <summary>
		/// Deletes the specified group of files.
		/// </summary>
		/// <param name="selectedFiles">The files to be deleted.</param>
		internal void DeleteFiles(Collection<ProjectFileViewModel> selectedFiles)
		{
			List<Tuple<string, string>> svnFiles = new List<Tuple<string, string>>();
			List<File> files = new List<File>();

			foreach (ProjectFileViewModel file in selectedFiles)
			{
				files.Add(file.File);
				if (!file.File.IsNew)
					svnFiles.Add(new Tuple<string, string>(file.File.RelativeFolder, file.File.Name));
			}

			// Services must be set before this is called.
			Services.Delete(files).ContinueWith(result =>
				{
					if (result.IsCanceled)
					{
						return;
					}
					if (result.IsFaulted)
					{
						return;
					}
				});
		}

		/// <summary>
		/// Clears the refresh notifications and text
		/// </summary>
		internal void ClearRefreshNotifications()
		{
			foreach (ProjectFileViewModel projectFile in _allProjectFiles)
				projectFile.ClearRefreshNotification();
		}

		/// <summary>
		/// Gets a list of all docs that were updated or added
		/// </summary>
		/// <returns></returns>
		internal List<RefreshedDoc> GetRefreshedDocs()
		{
			List<RefreshedDoc> refreshedDocs = new List<RefreshedDoc>();

			foreach (ProjectFileViewModel projectFile in _allProjectFiles)
			{
				if (projectFile.IsModifiedExternally || projectFile.WasAddedInRefresh)
				{
					// A file can be reported as both new and updated. IsDeleted is always false
					// here.
					refreshedDocs.Add(new RefreshedDoc
					{
						DocRef = projectFile.File.Content,
						IsDeleted = false,
						IsNew = projectFile.WasAddedInRefresh,
						IsUpdated = projectFile.IsModifiedExternally
					});
				}
			}
			return refreshedDocs;
		}

		#endregion // Internal methods

		#region Base class overrides

		protected override void OnUnbind()
		{
			// Files are unbound before the lists are cleared, while they can still be reached.
			foreach (ProjectFileViewModel projectFile in _allProjectFiles)
				projectFile.Unbind();

			_allProjectFiles.Clear();
			SearchedProjectFiles.Clear();
			FilteredProjectFiles.Clear();

			// The deleted-files list of the undo service is cleared only when Services is set, and
			// only for the active project.
			if (Services != null)
			{
				Services.EnvironmentServices.FileUndoService.ClearDeletedFiles(this.Services.EnvironmentServices.ActiveProject);
			}

			base.OnUnbind();
		}

		#endregion // Base class ovverrides

		#region Private methods

		/// <summary>
		/// Updates the Width and Height propierties of <see cref="ProjectHomeFilesViewModel.FileSize"/>
		/// </summary>
		/// <param name="assignedWidth">The total width, which is either the width assigned to the file + 
		/// its margin (when the view is in Compact mode, or the width of the view 
		/// - 20 to compensate for the scrollbar, when the view is in Detailed mode</param>
		/// <param name="assignedHeight">The height assigned to the file</param>
		/// <param name="isDetailsView">Flag to indicate whether the view is in 
		/// Detailed mode. Default is false.</param>
		private void UpdateFileDimensions(double assignedWidth, double assignedHeight, bool isDetailsView = false)
		{
			if (isDetailsView == false)
			{
				FileSize = ProjectHomeExtensions.GetFullSize(assignedWidth, assignedHeight, ItemsSeparation);
			}
			else
			{
				// A negative width is clamped, e.g. 15 wide with a scrollbar gives -5, stored as
				// 0.
				FileSize = new Size(assignedWidth >= 0 ? assignedWidth : 0, assignedHeight);
			}
		}

		/// <summary>
		/// Called when a project file property changes
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument containing the properties that changed</param>
		void OnProjectFilePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// These names must match the property names raised by ProjectFileViewModel.
			if(e.PropertyName == "RecentlyChangedTime")
			{
				// if a file change updated it, and the view is ordered by
				// modification time, we need to recompute the ordering
				if (_currentSortBy == SortType.ByRecentlyChanged)
					SortBy(SortType.ByRecentlyChanged);

			}
			else if(e.PropertyName == "OpenDetailViewModel")
			{
				ProjectFileViewModel projectFile = (ProjectFileViewModel)sender;
				// Follows whichever file raised the change last. A file closing its detail view
				// clears this even if another file had opened one.
				this.FileDetailViewModel = projectFile.OpenDetailViewModel != null ? projectFile : null;
			}
		}

        #endregion // Private methods
    }
}
