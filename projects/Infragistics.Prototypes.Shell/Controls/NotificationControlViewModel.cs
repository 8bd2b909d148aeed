/*
 * Runs a toolbar notification bar from events published on the shell's event aggregator: export
 * start and progress, snapshot taken, and reference refactor ended. Export start stores the
 * folder, the message keys and the counters, and each progress event updates the count and the
 * text. Reaching the total, or getting an error, publishes ExportFinishedEvent. ShowMessage makes
 * the bar visible and runs a one-shot timer that auto-hides only the updated-items message. The
 * Close command hides the bar. The OpenFolder command hides it and opens the folder last recorded
 * by an export start or a snapshot.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model;

using Infragistics.Prototypes.Controls;

using Infragistics.Prototypes.Model.Files;
using System.Windows.Threading;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Shell.Controls
{
  public class NotificationControlViewModel : ViewModelBase
  {
    /// <summary>
    /// Passed to TimeSpan.FromSeconds in the constructor, so the auto-hide timer waits three
    /// seconds.
    /// </summary>
    private const int OnCloseDelayIntervalInMilliseconds = 3;

    private readonly IShellServices _services;

    /// <summary>
    /// Chosen once in the constructor, the Finder caption on Mac and the open-folder caption
    /// elsewhere. It becomes the hyperlink text after both exports and snapshots.
    /// </summary>
    private readonly string _openFolderCaption;

    static readonly ILog _Log = LogFactory.GetLogger(typeof(NotificationControlViewModel));

    private int _totalExportProgress;

    /// <summary>
    /// Written by both OnExportStarted and OnSnapshotTaken. Whichever ran last decides what
    /// OnOpenFolder opens and which folder ExportFinishedEvent reports.
    /// </summary>
    private string _exportFolder;

    private bool _showToolbarMessage;

    private string _toolbarHyperLink1;

    private int _currentExportProgress;

    /// <summary>
    /// Gets or sets the message to show on the toolbar.
    /// </summary>
    private string _message;

    /// <summary>
    /// Gets or sets the value indicating if the panel should be allowed to close.
    /// </summary>
    private bool _showClose;

    /// <summary>
    /// Gets or sets the value indicating if a link to a folder should be shown
    /// </summary>
    private bool _showLink;

    private bool _useProgressBar;

    /// <summary>
    /// One-shot auto-hide timer. Only ShowMessage(true) starts it, and its own tick or any later
    /// ShowMessage call stops it.
    /// </summary>
    private DispatcherTimer _onCloseDelay;

    public NotificationControlViewModel(IShellServices services)
    {
      _services = services;

      // Export start and snapshot record the folder for OnOpenFolder. Refactor end shows a
      // self-hiding count message.
      _services.EventAggregator.GetEvent<ExportStartedEvent>().Subscribe(OnExportStarted);
      _services.EventAggregator.GetEvent<ExportProgressChangedEvent>().Subscribe(OnExportProgressChanged);
      _services.EventAggregator.GetEvent<TakeSnapshotEvent>().Subscribe(OnSnapshotTaken);
      _services.EventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Subscribe(OnReferenceRefactorEndedEvent);

      this.OpenFolder += new DelegateCommand(OnOpenFolder);
      this.Close += new DelegateCommand(OnClose);

      this.RaisePropertyChanged("ShowToolbarMessage", "ShowClose", "ShowLink", "Message");

      _openFolderCaption = EnvironmentHelper.IsMac ? SR.ShowInFinder : SR.OpenFolder;
      _onCloseDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(OnCloseDelayIntervalInMilliseconds) };
      // The tick hides the bar and then stops the timer, so each Start yields exactly one
      // auto-hide three seconds later.
      _onCloseDelay.Tick += (param0, param1) =>
      {
        this.OnClose();
        _onCloseDelay.Stop();
      };
    }

    #region Properties

    public bool ShowClose
    {
      get { return _showClose; }
      set
      {
        _showClose = value;

        this.RaisePropertyChanged("ShowClose");
      }
    }

    public bool ShowLink
    {
      get { return _showLink; }
      set
      {
        _showLink = value;

        this.RaisePropertyChanged("ShowLink");
      }
    }

    public bool ShowToolbarMessage
    {
      get { return _showToolbarMessage; }

      set
      {
        _showToolbarMessage = value;

        this.RaisePropertyChanged("ShowToolbarMessage");
      }
    }

    public string ToolbarHyperLink1
    {
      get { return _toolbarHyperLink1; }
      set
      {
        _toolbarHyperLink1 = value;

        this.RaisePropertyChanged("ToolbarHyperLink1");
      }
    }

    public int TotalExportProgress
    {
      get { return _totalExportProgress; }
      set
      {
        _totalExportProgress = value;
        this.RaisePropertyChanged("TotalExportProgress");
        this.RaisePropertyChanged("ProgessBarVisible");
      }
    }

    public int CurrentExportProgress
    {
      get { return _currentExportProgress; }
      set
      {
        _currentExportProgress = value;
        this.RaisePropertyChanged("CurrentExportProgress");
        this.RaisePropertyChanged("ProgressBarVisible");
      }
    }

    public string Message
    {
      get { return _message; }
      set 
      { 
        _message = value;
        RaisePropertyChanged("Message");
      }
    }

    public bool UseProgressBar
    {
      get { return _useProgressBar; }
      set 
      { 
        _useProgressBar = value;

        this.RaisePropertyChanged("UseProgressBar");
        this.RaisePropertyChanged("ProgressBarVisible");
      }
    }

    /// <summary>
    /// Worked example: with UseProgressBar true and a total of 10, a current count of 4 shows the
    /// bar. A count of 10 hides it, because IsFinished is then true.
    /// </summary>
    public bool ProgressBarVisible
    {
      get
      {
        return UseProgressBar && !IsFinished;
      }
    }


    public DelegateCommand OpenFolder { get; set; }
    public DelegateCommand Close { get; set; }

    /// <summary>
    /// This is also true when both counts are 0. An export started with a total of 0 therefore
    /// shows its finished text, close button and link at once.
    /// </summary>
    bool IsFinished
    {
      get
      {
        return _currentExportProgress >= _totalExportProgress;
      }
    }

    /// <summary>
    /// Resource keys for the finished and in-progress texts. Each is looked up in
    /// SR.ResourceManager for the current UI culture and formatted with the current and total
    /// counts.
    /// </summary>
    private string FinishedMessageResourceKey
    {
      get;
      set;
    }

    private string ExportingMessageResourceKey
    {
      get;
      set;
    }
    #endregion

    #region Methods

    #region Event Handlers

    /// <summary>
    /// Resets the current count to 0 and takes the total from the event. Blank or whitespace keys
    /// fall back to ProjectHome_Exported and ProjectHome_Exporting. It then shows the bar without
    /// auto-hide and writes the first progress text.
    /// </summary>
    public void OnExportStarted(ExportStartedEventArgs exportProgressEventArgs)
    {
      _exportFolder = exportProgressEventArgs.ExportFolder;
      this.ToolbarHyperLink1 = _openFolderCaption;
      this.CurrentExportProgress = 0;
      this.TotalExportProgress = exportProgressEventArgs.Current;
      this.UseProgressBar = exportProgressEventArgs.UseProgressBar;
      this.FinishedMessageResourceKey = string.IsNullOrWhiteSpace(exportProgressEventArgs.FinishedMessageResourceKey) ? "ProjectHome_Exported" : exportProgressEventArgs.FinishedMessageResourceKey;
      this.ExportingMessageResourceKey = string.IsNullOrWhiteSpace(exportProgressEventArgs.ExportingMessageResourceKey) ? "ProjectHome_Exporting" : exportProgressEventArgs.ExportingMessageResourceKey;

      this.ShowMessage();

      UpdateExportMessage();
    }

    /// <summary>
    /// Forwards the number of successful renames. A count of 0 leaves the bar untouched.
    /// </summary>
    public void OnReferenceRefactorEndedEvent(ReferenceRefactorEndedEventArgs obj)
    {
      DisplayUpdatedItemsMessage(obj.RenameResult.SucceedCount);
    }

    /// <summary>
    /// Shows close and link at once with no auto-hide, so the snapshot message stays until it is
    /// closed or replaced.
    /// </summary>
    public void OnSnapshotTaken(string folder)
    {
      this.ShowClose = true;
      this.ShowLink = true;
      _exportFolder = folder;
      this.ToolbarHyperLink1 = _openFolderCaption;
      this.Message = SR.SnapshotTaken;
      this.ShowMessage();
    }

    /// <summary>
    /// A successful event moves the count and rewrites the text. An error skips the count and text
    /// update, reports the error and hides the bar.
    /// </summary>
    public void OnExportProgressChanged(ExportProgressEventArgs exportProgressEventArgs)
    {
      if (!exportProgressEventArgs.IsError)
      {
        CurrentExportProgress = exportProgressEventArgs.Current;
        UpdateExportMessage();

        // Every successful event whose count is at or past the total publishes with a null error,
        // so a repeated final count publishes again.
        if (IsFinished)
          _services.EventAggregator.GetEvent<ExportFinishedEvent>().Publish(new ExportFinishedEventArgs(_services.ActiveProject, _exportFolder, null));
      }
      else
      {
        _services.EventAggregator.GetEvent<ExportFinishedEvent>().Publish(new ExportFinishedEventArgs(_services.ActiveProject, _exportFolder, exportProgressEventArgs.Error));
        this.ShowToolbarMessage = false;
      }
    }

    #endregion

    /// <summary>
    /// Hides the bar first, even when there is no folder to open. If the folder exists, its first
    /// file is passed to the OpenFolder extension. Otherwise the folder path itself is passed.
    /// </summary>
    protected void OnOpenFolder()
    {
      this.ShowToolbarMessage = false;

      if (string.IsNullOrEmpty(_exportFolder))
      {
        return;
      }

      string file = null;

      try
      {
        // Enumeration failures are only logged, and the code then falls back to the folder path.
        if (Directory.Exists(_exportFolder))
          file = Directory.EnumerateFiles(_exportFolder).FirstOrDefault();
      }
      catch (Exception e)
      {
        _Log.Debug(e, "Error enumerating export folder.");
      }

      if (string.IsNullOrEmpty(file))
      {
        file = _exportFolder;
      }

      // Failures while opening are logged at debug level and not shown to the user.
      try
      {
        file.OpenFolder();
      }
      catch (Exception e)
      {
        _Log.Debug(e, "Error opening export folder.");
      }
    }

    protected void OnClose()
    {
      this.ShowToolbarMessage = false;
    }

    private void DisplayUpdatedItemsMessage(int updatedItemsCount)
    {
      if (updatedItemsCount > 0)
      {
        // The second format argument is "S" only for plural counts. For example, 1 passes an empty
        // suffix and 3 passes "S".
        this.Message = SR.MainPage_UpdatedItemsTextFormat(updatedItemsCount, updatedItemsCount > 1 ? "S" : string.Empty);
        this.ShowClose = false;
        this.ShowLink = false;
        this.ShowMessage(true);
      }
    }

    /// <summary>
    /// Makes the bar visible and resets the auto-hide timer. The optional flag decides whether the
    /// bar hides itself after three seconds.
    /// </summary>
    private void ShowMessage(bool autoHide = false)
    {
      if (ShowToolbarMessage)
      {
        ShowToolbarMessage = false;
        // Dropping the value to false and restoring true through the dispatcher gives bindings a
        // fresh false-to-true change even when the bar is already visible.
        Deployment.Current.Dispatcher.BeginInvoke(() => ShowToolbarMessage = true);
      }
      else
      {
        ShowToolbarMessage = true;
      }

      // Any new message cancels a pending auto-hide. Only callers passing autoHide restart the
      // countdown.
      if (_onCloseDelay.IsEnabled)
        _onCloseDelay.Stop();

      if (autoHide)
        _onCloseDelay.Start();
    }

    private void UpdateExportMessage()
    {
      // The close button and link appear only once the export is finished. While exporting, the
      // bar shows neither.
      Message = string.Format(IsFinished ? SR.ResourceManager.GetString(FinishedMessageResourceKey, CultureInfo.CurrentUICulture) : SR.ResourceManager.GetString(ExportingMessageResourceKey, CultureInfo.CurrentUICulture), CurrentExportProgress, TotalExportProgress);
      ShowClose = IsFinished;
      ShowLink = IsFinished;
    }
    #endregion
  }
}
