/*
 * Drives a toolbar notification bar from events on the shared event aggregator: export start and
 * progress, snapshots, and finished reference renames. Export events keep a progress count and a
 * resource-keyed message, and the view model republishes completion or failure as an
 * ExportFinishedEvent. ShowMessage makes the bar visible, briefly hiding it first if it is already
 * showing, and can start a timer that hides it again. The OpenFolder and Close commands act on the
 * last export or snapshot folder or dismiss the bar.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class NotificationControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Declared with new to hide an inherited _Log member, so log lines written here are
        /// attributed to this type.
        /// </summary>
        private new static readonly ILog _Log = LogFactory.GetLogger(typeof(NotificationControlViewModel));

        /// <summary>
        /// Passed to TimeSpan.FromSeconds below, so the auto-hide delay is three seconds.
        /// </summary>
        private const int OnCloseDelayIntervalInMilliseconds = 3;

        private readonly IShellServices _services;
        private readonly string _openFolderCaption;

        private int _totalExportProgress;
        private string _exportFolder;
        private bool _showToolbarMessage;
        private string _toolbarHyperLink1;
        private int _currentExportProgress;
        private string _message;
        private bool _showClose;
        private bool _showLink;
        private bool _useProgressBar;
        private DispatcherTimer _onCloseDelay;

        public NotificationControlViewModel(IShellServices services)
        {
            _services = services;

            _services.EventAggregator.GetEvent<ExportStartedEvent>().Subscribe(OnExportStarted);
            _services.EventAggregator.GetEvent<ExportProgressChangedEvent>().Subscribe(OnExportProgressChanged);
            _services.EventAggregator.GetEvent<TakeSnapshotEvent>().Subscribe(OnSnapshotTaken);
            _services.EventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Subscribe(OnReferenceRefactorEndedEvent);

            OpenFolder = new DelegateCommand(OnOpenFolder);
            Close = new DelegateCommand(OnClose);

            // Raised once so that bindings read the initial false and null values.
            RaisePropertyChanged("ShowToolbarMessage", "ShowClose", "ShowLink", "Message");

            _openFolderCaption = EnvironmentHelper.IsMac ? SR.ShowInFinder : SR.OpenFolder;           

            _onCloseDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(OnCloseDelayIntervalInMilliseconds) };
            // Runs once per Start: it hides the bar and stops itself, so auto-hiding again needs
            // another ShowMessage(true).
            _onCloseDelay.Tick += (param0, param1) =>
            {
                OnClose();
                _onCloseDelay.Stop();
            };
        }

        public bool ShowClose
        {
            get { return _showClose; }
            set
            {
                _showClose = value;
                RaisePropertyChanged("ShowClose");
            }
        }

        public bool ShowLink
        {
            get { return _showLink; }
            set
            {
                _showLink = value;
                RaisePropertyChanged("ShowLink");
            }
        }

        public bool ShowToolbarMessage
        {
            get { return _showToolbarMessage; }
            set
            {
                _showToolbarMessage = value;
                RaisePropertyChanged("ShowToolbarMessage");
            }
        }

        public string ToolbarHyperLink1
        {
            get { return _toolbarHyperLink1; }
            set
            {
                _toolbarHyperLink1 = value;
                RaisePropertyChanged("ToolbarHyperLink1");
            }
        }

        public int TotalExportProgress
        {
            get { return _totalExportProgress; }
            set
            {
                _totalExportProgress = value;
                RaisePropertyChanged("TotalExportProgress");
                RaisePropertyChanged("ProgressBarVisible");
            }
        }

        public int CurrentExportProgress
        {
            get { return _currentExportProgress; }
            set
            {
                _currentExportProgress = value;
                RaisePropertyChanged("CurrentExportProgress");
                RaisePropertyChanged("ProgressBarVisible");
            }
        }

        public string Message
        {
            get { return _message; }
            set 
            { _message = value;
                RaisePropertyChanged("Message");
            }
        }

        public bool UseProgressBar
        {
            get { return _useProgressBar; }
            set
            {
                _useProgressBar = value;
                RaisePropertyChanged("UseProgressBar");
                RaisePropertyChanged("ProgressBarVisible");
            }
        }

        /// <summary>
        /// Computed, not stored. The setters of UseProgressBar, TotalExportProgress and
        /// CurrentExportProgress raise its change notification because it depends on all three.
        /// </summary>
        public bool ProgressBarVisible
        {
            get { return UseProgressBar && !IsFinished; }
        }

        public DelegateCommand OpenFolder { get; set; }        

        public DelegateCommand Close { get; set; }

        #region Private Properties

        bool IsFinished
        {
            get
            {
                // Counts as finished once current reaches or passes the total. With current 3 and
                // total 5 it is false, and a total of 0 makes it true at once.
                return _currentExportProgress >= _totalExportProgress;
            }
        }

        private string FinishedMessageResourceKey { get; set; }

        private string ExportingMessageResourceKey { get; set; }

        #endregion Private Properties

        #region Public event handlers

        public void OnExportStarted(ExportStartedEventArgs exportProgressEventArgs)
        {
            _exportFolder = exportProgressEventArgs.ExportFolder;
            ToolbarHyperLink1 = _openFolderCaption;
            CurrentExportProgress = 0;
            // The total is taken from the start event's Current value after CurrentExportProgress
            // is reset to 0, so a start event carrying 0 is treated as already finished.
            TotalExportProgress = exportProgressEventArgs.Current;
            UseProgressBar = exportProgressEventArgs.UseProgressBar;
            // Blank or whitespace keys fall back to the ProjectHome_Exported and
            // ProjectHome_Exporting resources.
            FinishedMessageResourceKey = !string.IsNullOrWhiteSpace(exportProgressEventArgs.FinishedMessageResourceKey)
                                             ? exportProgressEventArgs.FinishedMessageResourceKey
                                             : "ProjectHome_Exported";
            ExportingMessageResourceKey = !string.IsNullOrWhiteSpace(exportProgressEventArgs.ExportingMessageResourceKey)
                                              ? exportProgressEventArgs.ExportingMessageResourceKey
                                              : "ProjectHome_Exporting";

            // The bar is shown before the text is filled in. UpdateExportMessage then sets the
            // text, and shows Close and the link only if the export is already finished.
            ShowMessage();
            UpdateExportMessage();
        }

        public void OnReferenceRefactorEndedEvent(ReferenceRefactorEndedEventArgs obj)
        {
            // Only the rename result's success count is reported, so failures add nothing to the
            // message.
            DisplayUpdatedItemsMessage(obj.RenameResult.SucceedCount);
        }

        public void OnSnapshotTaken(string folder)
        {
            // Snapshots show the Close button and folder link at once and do not auto-hide.
            ShowClose = true;
            ShowLink = true;
            _exportFolder = folder;
            ToolbarHyperLink1 = _openFolderCaption;
            Message = SR.SnapshotTaken;
            ShowMessage();
        }

        public void OnExportProgressChanged(ExportProgressEventArgs exportProgressEventArgs)
        {
            if (!exportProgressEventArgs.IsError)
            {
                CurrentExportProgress = exportProgressEventArgs.Current;
                UpdateExportMessage();
                // Completion is published on every non-error report that leaves the count at or
                // above the total, not only on the first one.
                if (IsFinished)
                {
                    _services.EventAggregator.GetEvent<ExportFinishedEvent>().Publish(new ExportFinishedEventArgs(_services.ActiveProject, _exportFolder, null));
                }
            }
            else
            {
                // On error, the finished event carries the error and the bar is hidden without
                // updating the message.
                _services.EventAggregator.GetEvent<ExportFinishedEvent>().Publish(new ExportFinishedEventArgs(_services.ActiveProject, _exportFolder, exportProgressEventArgs.Error));
                ShowToolbarMessage = false;
            }
        }

        #endregion Public event handlers

        protected void OnOpenFolder()
        {
            _Log.Debug("Opening folder: " + _exportFolder);
            ShowToolbarMessage = false;        
            // For an existing directory, the first file inside it goes to OpenFolder instead of
            // the directory itself, and an empty directory makes First throw
            // InvalidOperationException. A path that is not an existing directory is passed on
            // unchanged.
            var folderName = Directory.Exists(_exportFolder)
                                 ? Directory.EnumerateFiles(_exportFolder).First()
                                 : _exportFolder;
            folderName.OpenFolder();
        }

        protected void OnClose()
        {
            ShowToolbarMessage = false;
        }

        void DisplayUpdatedItemsMessage(int updatedItemsCount)
        {
            if (updatedItemsCount > 0)
            {
                // A count of 1 gives an empty suffix, and 2 or more gives S. Zero or negative
                // counts show nothing.
                Message = SR.MainPage_UpdatedItemsTextFormat(updatedItemsCount, (updatedItemsCount > 1 ? "S" : string.Empty));
                ShowClose = false;
                ShowLink = false;
                // Rename results are the only messages here that auto-hide after the timer
                // interval.
                ShowMessage(true);
            }
        }

        private void ShowMessage(bool autoHide = false)
        {
            // If the bar is already visible, it is set false now and true on a later dispatcher
            // pass, so the view sees a fresh hide-then-show for the new message.
            if (ShowToolbarMessage)
            {
                ShowToolbarMessage = false;
                Deployment.Current.Dispatcher.BeginInvoke(() => ShowToolbarMessage = true);
            }
            else
            {
                ShowToolbarMessage = true;                
            }

            // Stopping first means any new message cancels a pending auto-hide. An auto-hiding
            // message also gets the full interval instead of what remained of the previous one.
            if (_onCloseDelay.IsEnabled)
                _onCloseDelay.Stop();

            if(autoHide)
                _onCloseDelay.Start();
        }

        private void UpdateExportMessage()
        {
            // The resource string is looked up in the current UI culture and formatted with the
            // current count as {0} and the total as {1}. For 3 of 5, the exporting text receives 3
            // and 5.
            Message = string.Format(
              IsFinished
                  ? SR.ResourceManager.GetString(FinishedMessageResourceKey, CultureInfo.CurrentUICulture)
                  : SR.ResourceManager.GetString(ExportingMessageResourceKey, CultureInfo.CurrentUICulture),
              CurrentExportProgress,
              TotalExportProgress);
            ShowClose = IsFinished;
            ShowLink = IsFinished;
        }
    }
}
