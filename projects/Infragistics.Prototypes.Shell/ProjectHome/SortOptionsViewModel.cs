/*
 * Backs a sort picker with a fixed two-entry list, recently changed first and then by name.
 * Choosing an entry forwards its SortType to the files view model's SortBy. The first entry is
 * chosen in the constructor, so the default sort is applied as soon as the object is built.
 */
#region

using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions;

#endregion

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class SortOptionsViewModel : ViewModelBase
    {
        #region Constructor

        public SortOptionsViewModel(ProjectHomeFilesViewModel projectHomeFilesViewModel)
        {
            _projectHomeFilesViewModel = projectHomeFilesViewModel;

            _sortCollection = new ObservableCollection<SortOptionItemViewModel>
                {
                    new SortOptionItemViewModel
                        {
                            SortOption = SortType.ByRecentlyChanged,
                        },
                    new SortOptionItemViewModel
                        {
                            SortOption = SortType.ByName,
                        },
                };
            // Goes through the setter rather than the field, so SortBy runs once during
            // construction with ByRecentlyChanged.
            SelectedSortOptionItem = this.SortCollection[0];

            this.Bind();
        }
        

        #endregion Constructors

        #region Properties

        #region SelectedSortOptionItem
        public SortOptionItemViewModel SelectedSortOptionItem
        {
            get { return _selectedSortOptionItem; }
            set
            {
                _selectedSortOptionItem = value;
                // A null selection or a null files view model skips the sort, but the change
                // notification below is still raised.
                if (_projectHomeFilesViewModel != null && _selectedSortOptionItem != null)
                {
                    _projectHomeFilesViewModel.SortBy(_selectedSortOptionItem.SortOption);
                }

                this.RaisePropertyChanged("SelectedSortOption");
            }
        }
        #endregion //SelectedSortOption


        #region SortCollection
        public ObservableCollection<SortOptionItemViewModel> SortCollection
        {
            get { return _sortCollection; }
        }
        #endregion //SortCollection
        #endregion Properties

        #region Methods
        protected override void OnUnbind()
        {
            // The list is emptied first, then the selection is set to null, which skips SortBy.
            _sortCollection.Clear();
            this.SelectedSortOptionItem = null;

            base.OnUnbind();
        }

        #endregion Methods
        #region Private members

        private readonly ObservableCollection<SortOptionItemViewModel> _sortCollection;
        private SortOptionItemViewModel _selectedSortOptionItem;
        private readonly ProjectHomeFilesViewModel _projectHomeFilesViewModel;
        #endregion //Private members
    }
}
