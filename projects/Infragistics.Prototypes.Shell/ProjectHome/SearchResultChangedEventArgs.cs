/*
 * Event data holding one sorted observable collection of project file view models, set in the
 * constructor and exposed read-only through Result.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Collections;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Carries the result collection passed in; the reference is stored as given.
    /// </summary>
    public class SearchResultChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The field is readonly, so the reference can't be swapped after construction, though the
        /// collection's contents can still change.
        /// </summary>
        private readonly SortedObservableCollection<ProjectFileViewModel> _result;

        public SearchResultChangedEventArgs(SortedObservableCollection<ProjectFileViewModel> result)
        {
            _result = result;
        }

        public SortedObservableCollection<ProjectFileViewModel> Result
        {
            get { return _result; }
        }
    }
}
