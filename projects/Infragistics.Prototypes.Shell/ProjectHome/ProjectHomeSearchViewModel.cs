/*
 * Holds the search box text for the project home page. Whenever the text really changes, it runs a
 * search on the files view model and reports the result through SearchResultChanged. Assigning a
 * value equal to the last searched one skips the search but still raises the Text change
 * notification.
 */
using System;
using Infragistics.Prototypes.Extensions;


namespace Infragistics.Prototypes.Shell.ProjectHome
{

    public class ProjectHomeSearchViewModel : ViewModelBase
    {
        private readonly ProjectHomeFilesViewModel _projectHomeFilesViewModel;
        private string _text;
        private string _lastSearchValue;

        public ProjectHomeSearchViewModel(ProjectHomeFilesViewModel projectHomeFilesViewModel)
        {
            this._projectHomeFilesViewModel   = projectHomeFilesViewModel;
            this._lastSearchValue             = string.Empty;
            this._text                        = string.Empty;
            Bind();
        }

        public string Text
        {
            get { return this._text; }
            set
            {
                // The comparison is against _lastSearchValue, not _text. Both start empty, so
                // assigning an empty string at first runs no search.
                if (this._lastSearchValue != value)
                {
                    this._text = value;
                    Search(value);
                    this._lastSearchValue = value;
                }

                RaisePropertyChanged("Text");
            }
        }

        public event EventHandler<SearchResultChangedEventArgs> SearchResultChanged;

        protected override void OnUnbind()
        {
            // Clearing the event drops every outside subscriber at once, so no search result
            // reaches them after unbinding.
            SearchResultChanged = null;
            base.OnUnbind();
        }

        private void Search(string value)
        {
            var result = this._projectHomeFilesViewModel.Search(value);
            if (SearchResultChanged != null)
            {
                SearchResultChanged(this, new SearchResultChangedEventArgs(result));
            }
        }
    }
}
