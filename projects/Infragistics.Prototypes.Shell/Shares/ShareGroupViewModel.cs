/*
 * Groups the shares that fall under one date label inside the manage-shares screen, and keeps
 * selection and expansion in step with the parent ManageSharesViewModel. Selecting a share here
 * pushes it to the parent and clears the selection in every other group, so only one share is
 * selected across all groups. Filtering updates each share's visibility and highlight text and
 * refreshes the visible count.
 */
using Infragistics.Prototypes.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class ShareGroupViewModel : ViewModelBase
    {
        private readonly ManageSharesViewModel _manageSharesViewModel;
        private readonly string _dateLabel;
        private readonly ObservableCollection<ShareInfoViewModel> _shares;
        private ShareInfoViewModel _selectedShareInfo;
        private bool _isExpanded;
        private string _dateLabelFormat;

        public ShareGroupViewModel(ManageSharesViewModel manageSharesViewModel, string dateLabel, IEnumerable<ShareInfoViewModel> shares)
        {
            _manageSharesViewModel = manageSharesViewModel;
            _dateLabel = dateLabel;
            // The incoming sequence is copied once, so later changes to the source do not reach
            // this group.
            _shares = new ObservableCollection<ShareInfoViewModel>(shares);
        }

        public ManageSharesViewModel ManageShares { get { return _manageSharesViewModel; } }

        public string DateLabelFormat
        {
            get { return _dateLabelFormat; }
            set 
            {
                _dateLabelFormat = value;
                // Only DisplayDateLabel depends on the format, so it is the property raised.
                RaisePropertyChanged("DisplayDateLabel");
            }
        }

        public string DateLabel { get { return _dateLabel; } }
        public string DisplayDateLabel
        {
            get
            {
                // The format takes the label as {0}; e.g. format "Shared {0}" with label "Today"
                // shows "Shared Today", and an empty format shows the label alone.
                return string.IsNullOrEmpty(_dateLabelFormat) ? _dateLabel : string.Format(_dateLabelFormat, _dateLabel);
            }
        }

        public ObservableCollection<ShareInfoViewModel> Shares { get { return _shares; } }
        public ShareInfoViewModel SelectedShareInfo 
        { 
            get { return _selectedShareInfo; }
            set
            {
                // The rest runs only when the selection really changed, which stops the
                // cross-group clearing from looping.
                if (SetValue(ref _selectedShareInfo, value, "SelectedShareInfo"))
                {
                    if (_selectedShareInfo != null)
                    {
                        // Selecting a share expands its group so the selection is visible;
                        // clearing it leaves the group as it is.
                        IsExpanded = true;
                    }
                    _manageSharesViewModel.SelectedShareInfo = _selectedShareInfo;

                    foreach(var shareGroup in _manageSharesViewModel.ShareGroups)
                    {
                        if (shareGroup != this)
                        {
                            // Other groups clear through ClearSelectedShare rather than their
                            // setter, so they do not push null back to the parent or clear this
                            // group in turn.
                            shareGroup.ClearSelectedShare();
                        }
                    }
                }
            }
        }

        public bool IsExpanded 
        {
            get { return _isExpanded; }
            set 
            {
                SetValue(ref _isExpanded, value, "IsExpanded");
                // The parent's summary flags depend on every group's expansion, so they are raised
                // on each assignment, changed or not.
                _manageSharesViewModel.RaisePropertyChanged("AnyExpanded");
                _manageSharesViewModel.RaisePropertyChanged("AnyCollapsed");
            }
        }

        public int VisibleSharesCount
        {
            // Counts on each read; it changes only after Filter, which raises it.
            get { return _shares.Count(s => s.IsVisible); }
        }

        public int SharesCount
        {
            get 
            {
                // Filtering does not change this count and no change notification is raised for
                // it.
                return _shares.Count;
            }
        }

        public void Filter(string text)
        {
            foreach(var share in _shares)
            {
                // Every share is re-evaluated, so shares hidden by an earlier filter come back
                // when they match the new text.
                share.IsVisible = share.Match(text);
                share.HighlightedText = text;
            }

            RaisePropertyChanged("VisibleSharesCount");
        }

        private void ClearSelectedShare()
        {
            // The field is set directly to skip the setter's parent update and cross-group
            // clearing; only the binding is told.
            _selectedShareInfo = null;
            RaisePropertyChanged("SelectedShareInfo");
        }
    }
}
