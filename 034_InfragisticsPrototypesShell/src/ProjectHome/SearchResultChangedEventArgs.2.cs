/*
 * Carries a sorted collection of file view models as the payload of a search-result change, stored
 * as given and exposed read-only.
 */
using Infragistics.Prototypes.Extensions;
using System;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class SearchResultChangedEventArgs : EventArgs
    {
        private readonly SortedObservableCollection<ProjectFileViewModel> _result;
        public SearchResultChangedEventArgs(SortedObservableCollection<ProjectFileViewModel> result)
        {
            _result = result;
        }

        public SortedObservableCollection<ProjectFileViewModel> Result
        {
            get
            {
                return _result;
            }
        }
    }
}
