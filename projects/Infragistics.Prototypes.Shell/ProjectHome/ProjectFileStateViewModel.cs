/*
 * Holds one state of a project file for display. FileSelectionViewModel pairs a File with a string
 * parameter, and ProjectFileStateViewModel exposes these as ParentFile and StateId alongside a
 * name, selection and visibility flags and commands. The thumbnail is fetched lazily:
 * InvalidateThumbnail marks it stale and raises StateThumbnail, and the next read of
 * StateThumbnail calls the supplied delegate and caches the result. OnBind forces a fresh fetch,
 * while OnUnbind drops the cache without fetching.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    using System;
    using System.Windows.Media;
    using Infragistics.Prototypes.Model.Files;

    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;

    public class FileSelectionViewModel : ViewModelBase
    {
        public FileSelectionViewModel(File file, string parameter)
        {
            File = file;
            Parameter = parameter;
        }

        public File File { get; private set; }

        public string Parameter { get; private set; }

    }

    public class ProjectFileStateViewModel :FileSelectionViewModel
    {
        private readonly bool _isMain;
        private readonly Func<ImageSource> _getStateThumbnail;
        private string _highlightedText;
        private bool _show;
        private bool _isSelected;
        private bool _isThumbnailInvalidated;
        private ImageSource _stateThumbnail;

        /// <summary>
        /// Show starts true. The thumbnail delegate is not called here: InvalidateThumbnail only
        /// marks it stale, so the first read of StateThumbnail does the fetch.
        /// </summary>
        public ProjectFileStateViewModel(File parentFile, string stateId, string stateName, Func<ImageSource> getStateThumbnail, bool isMain = false)
            : base(parentFile, stateId)
        {
            this.StateName = stateName;
            this._getStateThumbnail = getStateThumbnail;
            this.Show = true;
            this._isMain = isMain;
            this.InvalidateThumbnail();
        }

        public File ParentFile
        {
            get { return this.File; }
        }

        public string StateId
        {
            get { return this.Parameter; }
        }

        public DelegateCommand<FileSelectionViewModel> SelectStateCommand { get; set; }

        public DelegateCommand<FileSelectionViewModel> OpenStateCommand { get; set; }
        
        public DelegateCommand SetHomeCommand { get; set; }

        public string StateName { get; private set; }

        public ImageSource StateThumbnail {
            get
            {
                // The flag is cleared before the delegate runs. If the delegate throws, later
                // reads return the old cached value without retrying, and a null result stays
                // cached until the next invalidation.
                if (this._isThumbnailInvalidated)
                {
                    this._isThumbnailInvalidated = false;

                    this._stateThumbnail = this._getStateThumbnail.Invoke();
                }

                return this._stateThumbnail;
            }
        }

        public ProjectFileViewModel ProjectFileViewModel { get; set; }

        public bool IsMain
        {
            get { return this._isMain; }
        }

        public string HighlightedText
        {
            get
            {
                return this._highlightedText;
            }
            set
            {
                this.SetValue(ref this._highlightedText, value);
            }
        }

        public bool Show
        {
            get { return this._show; }
            set
            {
                this.SetValue(ref this._show, value);
            }
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this.SetValue(ref this._isSelected, value);
            }
        }

        /// <summary>
        /// Raising the change for StateThumbnail makes bound readers read the getter again, which
        /// is what triggers the delegate call.
        /// </summary>
        public void InvalidateThumbnail()
        {
            this._isThumbnailInvalidated = true;
            this.RaisePropertyChanged("StateThumbnail");
        }

        protected override void OnBind()
        {
            base.OnBind();

            // Dropping the cached image first means nothing stale is returned if the getter is
            // read before the refetch completes.
            this._stateThumbnail = null;

            this.InvalidateThumbnail();
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();

            // With both the cache and the flag cleared, StateThumbnail returns null and never
            // calls the delegate until OnBind or InvalidateThumbnail runs again.
            this._stateThumbnail = null;
            this._isThumbnailInvalidated = false;
        }
    }
}
