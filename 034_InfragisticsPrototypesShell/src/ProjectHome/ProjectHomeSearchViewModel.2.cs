/*
 * Holds the home page search text; when the text changes, it asks the files view model to search
 * and raises SearchResultChanged with the results.
 */
using System;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
  public class ProjectHomeSearchViewModel : ViewModelBase
  {
    public event EventHandler<SearchResultChangedEventArgs> SearchResultChanged;

    private readonly ProjectHomeFilesViewModel _projectHomeFilesViewModel;

    private string _text;
    private string _lastSearchValue;

    public ProjectHomeSearchViewModel(ProjectHomeFilesViewModel projectHomeFilesViewModel)
    {
      this._projectHomeFilesViewModel = projectHomeFilesViewModel;
      this._lastSearchValue = string.Empty;
      this._text = string.Empty;
      this.Bind();
    }

    public string Text
    {
      get { return this._text; }
      set
      {
        // Setting the last searched value again skips the search and leaves the text as it is, but
        // PropertyChanged is still raised.
        if (this._lastSearchValue != value)
        {
          this._text = value;
          this.Search(value);
          this._lastSearchValue = value;
        }
        this.RaisePropertyChanged("Text");
      }
    }

    protected override void OnUnbind()
    {
      // Drops every subscriber, so the event keeps no references after unbinding.
      SearchResultChanged = null;

      base.OnUnbind();
    }

    private void Search(string value)
    {
      // The search runs even when no handler is subscribed.
      var results = this._projectHomeFilesViewModel.Search(value);
      if (this.SearchResultChanged != null)
      {
        this.SearchResultChanged(this, new SearchResultChangedEventArgs(results));
      }
    }   
  }
}
