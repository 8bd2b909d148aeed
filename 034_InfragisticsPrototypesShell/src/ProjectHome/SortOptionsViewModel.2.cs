/*
 * Offers the recently-changed and by-name sort options and forwards each selection to the files
 * view model as a SortBy call. The constructor selects the first option, so a sort by recently
 * changed happens immediately. Unbinding empties the option list and clears the selection.
 */
using Infragistics.Prototypes.Extensions;
using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class SortOptionsViewModel : ViewModelBase
    {
        private readonly ProjectHomeFilesViewModel _projectHomeFilesViewModel;
        private readonly ObservableCollection<SortOptionItemViewModel> _sortCollection;
        private SortOptionItemViewModel _selectedSortOptionItem;

        public SortOptionsViewModel(ProjectHomeFilesViewModel projectHomeFilesViewModel)
        {
            this._projectHomeFilesViewModel = projectHomeFilesViewModel;

            var sortCollection = new ObservableCollection<SortOptionItemViewModel>();
            sortCollection.Add(new SortOptionItemViewModel() { SortOption = SortType.ByRecentlyChanged });
            sortCollection.Add(new SortOptionItemViewModel() { SortOption = SortType.ByName });

            this._sortCollection = sortCollection;
            // Assigning through the setter rather than the field is what triggers the initial
            // SortBy.
            this.SelectedSortOptionItem = this.SortCollection[0];

            this.Bind();
        }

        public SortOptionItemViewModel SelectedSortOptionItem
        {
            get { return this._selectedSortOptionItem; }
            set
            {
                this._selectedSortOptionItem = value;
                // A null selection or a missing files view model skips sorting, but the
                // notification is still raised.
                if (this._projectHomeFilesViewModel != null && this._selectedSortOptionItem != null)
                {
                    this._projectHomeFilesViewModel.SortBy(this._selectedSortOptionItem.SortOption);
                }

                this.RaisePropertyChanged("SelectedSortOption");
            }
        }

        public ObservableCollection<SortOptionItemViewModel> SortCollection
        {
            get { return this._sortCollection; }
        }
        /// <summary>
        /// The options are cleared before the selection is reset to null, and the null passes
        /// through the setter, which skips SortBy.
        /// </summary>
        protected override void OnUnbind()
        {
            this._sortCollection.Clear();
            this.SelectedSortOptionItem = null;
            base.OnUnbind();
        }
    }
}
