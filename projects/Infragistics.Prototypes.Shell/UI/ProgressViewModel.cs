/*
 * Exposes progress to the UI as a value and a text, with NaN standing for indeterminate progress.
 * The generic subclass owns a ProgressHandler<T>, hands it to whoever does the work and copies
 * each reported value into ProgressValue. The description subclass also maps each reported stage
 * to a text through a lookup table.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Shell.UI
{
    public class ProgressViewModel : ViewModelBase
    {
        private double _progressValue;
        private string _progressText;

        public ProgressViewModel()
        {
            // Starting at NaN puts the view model in the indeterminate state until a first value
            // arrives.
            ProgressValue = double.NaN;
        }

        public double ProgressValue 
        {
            get
            {
                // Bindings get 0 instead of NaN while indeterminate.
                if (double.IsNaN(_progressValue))
                {
                    return 0;
                }

                return _progressValue;
            }

            set 
            {
                // ProgressIndeterminate is derived from the same field, so it is raised with the
                // value.
                SetValue(ref _progressValue, value, "ProgressValue", "ProgressIndeterminate");
            }
        }

        public bool ProgressIndeterminate
        {
            get { return double.IsNaN(_progressValue); }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set { SetValue(ref _progressText, value, "ProgressText"); }
        }
    }

    public class ProgressViewModel<T> : ProgressViewModel
    {
        private readonly ProgressHandler<T> _progressHandler;

        public ProgressViewModel()
        {
            _progressHandler = new ProgressHandler<T>();
            // Every progress report from the handler goes through OnUpdateProgress, which
            // subclasses may extend.
            _progressHandler.Progress +=  OnUpdateProgress;
        }

        /// <summary>
        /// The same handler instance is returned on each call, so all reporters feed this view
        /// model.
        /// </summary>
        public ProgressHandler<T> GetProgressHandler()
        {
            return _progressHandler;
        }

        protected virtual void OnUpdateProgress(object sender, ProgressEventArgs<T> progress)
        {
            ProgressValue = progress.Progress;
        }
    }

    public class DescriptionProgressViewModel<T> : ProgressViewModel<T>
    {
        private readonly Dictionary<T,string> _stageDescription;

        public DescriptionProgressViewModel(Dictionary<T, string> stageDescription)
        {
            _stageDescription = stageDescription;
        }

        protected override void OnUpdateProgress(object sender, ProgressEventArgs<T> progress)
        {
 	        base.OnUpdateProgress(sender, progress);
            string description;
            // A stage with no entry in the table clears the text instead of keeping the previous
            // stage's description.
            if (_stageDescription.TryGetValue(progress.Stage, out description))
            {
                ProgressText = description;
            }
            else
            {
                ProgressText = string.Empty;
            }
        }
    }
}
