/*
 * Models one facet of the project homepage: screens, storyboards or screen parts. The header shows
 * the facet label plus a count of the homepage's searched files whose extension ends with the
 * facet's extension, and it is re-raised whenever that collection changes. Toggling IsSelected or
 * calling RefreshStatus passes the facet's state to the homepage's UpdateFilters. The constructor
 * binds at once, and unbinding detaches the collection handler and drops the homepage reference.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;

#endregion

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    [LocalizationRequired(false)]
    public class ProjectHomeFacetViewModel : ViewModelBase
    {
        /// <summary>
        /// Header looks up the facet type in both this map and the header map, so only these three
        /// types work; any other throws KeyNotFoundException.
        /// </summary>
        internal static readonly Dictionary<FacetType, string> FacetTypeExtensionMapping = new Dictionary
            <FacetType, string>
        {
            {FacetType.Screen, ".screen"},
            {FacetType.Storyboard, ".story"},
            {FacetType.ScreenPart, ".screenpart"},
        };

        private readonly FacetType _facetType;
        private ProjectHomepageViewModel _projectHomeViewModel;

        private static readonly Dictionary<FacetType, string> _FacetTypeHeaderMapping =
            new Dictionary<FacetType, string>
            {
                {FacetType.Screen, SR.ProjectHome_ScreensFacet},
                {FacetType.Storyboard, SR.ProjectHome_StoryboardsFacet},
                {FacetType.ScreenPart, SR.ProjectHome_ScreenPartsFacet},
            };

        private bool _isRefreshingStatus;
        private bool _isSelected = true;

        public ProjectHomeFacetViewModel(ProjectHomepageViewModel projectHomeViewModel, FacetType facetType)
        {
            _projectHomeViewModel = projectHomeViewModel;
            _facetType = facetType;

            Bind();
        }

        public ProjectHomepageViewModel Homepage
        {
            get { return _projectHomeViewModel; }
        }

        public string Header
        {
            get
            {
                // The match is a case-insensitive suffix test, so a file with extension .SCREEN
                // counts for Screen, while .screenpart does not, because it ends in part. With
                // three matches the header becomes the label followed by (3); with none it is the
                // bare label.
                var fileCount = _projectHomeViewModel.ProjectHomeFilesViewModel.SearchedProjectFiles
                    .Count(x => x.File.Extension.EndsWith(FacetTypeExtensionMapping[_facetType], System.StringComparison.OrdinalIgnoreCase));

                return _FacetTypeHeaderMapping[_facetType] + (fileCount > 0 ? " (" + fileCount + ")" : string.Empty);
            }
        }

        public bool IsEnabled
        {
            get { return true; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                // UpdateFilters runs only when SetValue reports a change. The filter is applied at
                // once unless this facet is inside RefreshStatus, so a selection change made
                // during a refresh does not apply it again.
                if (SetValue(ref _isSelected, value))
                {
                    _projectHomeViewModel.UpdateFilters(_facetType, _isSelected, !_isRefreshingStatus);
                }
            }
        }

        public void RefreshStatus(bool applyFilter)
        {
            // The flag stays raised while UpdateFilters runs and is cleared in finally even if
            // that call throws, so later IsSelected changes can still apply the filter.
            _isRefreshingStatus = true;

            try
            {
                _projectHomeViewModel.UpdateFilters(_facetType, _isSelected, applyFilter);
            }
            finally
            {
                _isRefreshingStatus = false;
            }
        }

        /// <summary>
        /// The cast assumes SearchedProjectFiles is an ObservableCollection at runtime; otherwise
        /// binding throws InvalidCastException.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();

            ((System.Collections.ObjectModel.ObservableCollection<ProjectFileViewModel>)
                this._projectHomeViewModel.ProjectHomeFilesViewModel.SearchedProjectFiles).CollectionChanged +=
                OnSearchedProjectFilesChanged;
        }

        protected override void OnUnbind()
        {
            ((System.Collections.ObjectModel.ObservableCollection<ProjectFileViewModel>)
                this._projectHomeViewModel.ProjectHomeFilesViewModel.SearchedProjectFiles).CollectionChanged -=
                OnSearchedProjectFilesChanged;

            // The reference is dropped only after the handler is detached, because detaching
            // reaches the collection through it.
            _projectHomeViewModel = null;

            base.OnUnbind();
        }

        private void OnSearchedProjectFilesChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset of the collection can change the count shown in Header.
            RaisePropertyChanged("Header");
        }
    }
}
