/*
 * Drives the project home toolbar: it builds the share, export, run and manage-share commands and
 * their drop-down entries, and it routes each command to analytics tracking and a dialog. Its
 * state comes from two sources: event-aggregator events (run requests, export start and finish,
 * active-project changes) and attach/detach events on the project's owner document, which OnBind
 * wires up and OnUnbind removes. Prepare must be called with the shell services before those
 * subscriptions or any service-backed command can work, because _services starts out null. The
 * export and project handlers end in UpdateButtonState, which rescans the project's files and
 * recomputes the enabled flags and the export tooltip.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.Shares;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class ProjectHomeToolBarViewModel : ViewModelBase
    {
        // Fields
        private readonly ProjectHomepageViewModel _projectHomepageViewModel;
        /// <summary>
        /// The drop-down entries are built once in the constructor and exposed read-only; each one
        /// pairs a localized label with one of the commands.
        /// </summary>
        private readonly DropDownAction _shareSelectedAction;
        private readonly DropDownAction _sharePrototypeAction;
        private readonly DropDownAction _manageShareAction;
        private readonly DropDownAction _exportSelectedAction;
        private readonly DropDownAction _exportAllAction;
        private readonly DropDownAction _shareScreenpartLibraryAction;
        private readonly DropDownAction _shareSelectedScreenpartLibraryAction;
        /// <summary>
        /// Null until Prepare supplies it; OnBind and OnUnbind read it, and the dialog and run
        /// calls pass it on.
        /// </summary>
        private IShellServices _services;
        private bool _isExportEnabled;
        private bool _isRunEnabled;
        /// <summary>
        /// True between the ExportStarted and ExportFinished events; it forces export off and
        /// selects the "running" tooltip in UpdateButtonState.
        /// </summary>
        private bool _isRunningExport;
        /// <summary>
        /// Holds the reason export is disabled; the getter hides it while export is enabled.
        /// </summary>
        private string _exportToolTip;
        private ViewModelBase _dialogContent;
        private bool _isSharePrototypeEnabled;
        private bool _isShareScreenpartLibraryEnabled;

        // Constructors
        public ProjectHomeToolBarViewModel(ProjectHomepageViewModel projectHomepageViewModel)
        {
            this._projectHomepageViewModel = projectHomepageViewModel;

            // Share and ShareScreenpartLibrary go through lambdas because their handlers take an
            // optional fromMacMenu parameter, which prevents a direct conversion to a
            // parameterless delegate; the lambdas use the default, so these commands always track
            // under Project Home.
            this.ShareCommand = new DelegateCommand(() => this.OnShare());
            this.ManageSharesCommand = new DelegateCommand(() => this.OnManageShare());
            this.ShareSelectedCommand = new DelegateCommand(this.OnShareSelected);
            this.RunCommand = new DelegateCommand(this.OnRun);
            this.ShareScreenpartLibraryCommand = new DelegateCommand(() => this.OnShareScreenpartLibrary());
            this.ShareSelectedScreenpartLibraryCommand = new DelegateCommand(this.OnShareSelectedScreenpartLibraryCommand);

            this._sharePrototypeAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_Share,
                Action = this.ShareCommand,
            };

            this._shareScreenpartLibraryAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_ShareScreenpartLibrary,
                Action = this.ShareScreenpartLibraryCommand,
            };


            // Both "share selected" entries use the same label and differ only in the command
            // behind them.
            this._shareSelectedScreenpartLibraryAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_ShareSelected,
                Action = this.ShareSelectedScreenpartLibraryCommand,
            };

            this._shareSelectedAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_ShareSelected,
                Action = this.ShareSelectedCommand,
            };

            this._manageShareAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_ManageShares,
                Action = this.ManageSharesCommand,
            };

            // The export entries wrap private methods directly, so no public command property
            // exists for them.
            this._exportSelectedAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_ExportSelected,
                Action = new DelegateCommand(this.ExportSelected)
            };

            this._exportAllAction = new DropDownAction
            {
                Label = SR.ProjectHomeToolbar_ExportAll,
                Action = new DelegateCommand(this.ExportAll)
            };

            // Export starts out enabled before any scan; the first UpdateButtonState call replaces
            // this value.
            this._isExportEnabled = true;

            // _services is still null at this point, and OnBind only subscribes once Prepare has
            // set it and bound again.
            Bind();
        }

        // properties

        public ViewModelBase DialogContent
        {
            get
            {
                return this._dialogContent;
            }
            set
            {
                this.SetValue(ref this._dialogContent, value);
            }
        }

        public DropDownAction ShareSelectedScreenpartLibraryAction
        {
            get
            {
                return this._shareSelectedScreenpartLibraryAction;
            }
        }

        public DropDownAction ShareSelectedAction
        {
            get
            {
                return this._shareSelectedAction;
            }
        }

        public DropDownAction SharePrototypeAction
        {
            get
            {
                return this._sharePrototypeAction;
            }
        }

        public DropDownAction ShareScreenpartLibraryAction
        {
            get
            {
                return this._shareScreenpartLibraryAction;
            }
        }

        public DropDownAction ManageSharesAction
        {
            get
            {
                return this._manageShareAction;
            }
        }

        public DropDownAction ExportSelectedAction
        {
            get
            {
                return this._exportSelectedAction;
            }
        }

        public DropDownAction ExportAllAction
        {
            get
            {
                return this._exportAllAction;
            }
        }

        public string ExportToolTip
        {
            get
            {
                // While export is enabled the stored text is ignored and an empty tooltip is
                // shown, so an old reason cannot linger.
                if (this.IsExportEnabled == false)
                {
                    return this._exportToolTip;
                }

                return string.Empty;
            }
            set
            {
                this.SetValue(ref this._exportToolTip, value);
            }
        }

        public DelegateCommand ShareSelectedScreenpartLibraryCommand { get; set; }

        public DelegateCommand ManageSharesCommand { get; set; }

        public DelegateCommand ShareCommand { get; set; }

        public DelegateCommand ShareSelectedCommand { get; set; }

        public DelegateCommand RunCommand { get; set; }

        public DelegateCommand ShareScreenpartLibraryCommand { get; set; }

        public ProjectHomepageViewModel ProjectHomepageViewModel
        {
            get { return this._projectHomepageViewModel; }
        }

        public bool IsExportEnabled
        {
            get { return this._isExportEnabled; }
            set
            {
                // ExportToolTip is named as well because its getter reads this flag, so its
                // displayed value changes along with it.
                this.SetValue(ref this._isExportEnabled, value, "ExportToolTip");
            }
        }

        public bool IsShareScreenpartLibraryEnabled
        {
            get { return this._isShareScreenpartLibraryEnabled; }
            set
            {
                // IsShareEnabled is named too, since that derived property reads both share flags
                // and has no setter of its own to announce changes.
                this.SetValue(ref this._isShareScreenpartLibraryEnabled, value, "IsShareEnabled");
            }
        }

        public bool IsSharePrototypeEnabled
        {
            get { return this._isSharePrototypeEnabled; }
            set
            {
                this.SetValue(ref this._isSharePrototypeEnabled, value, "IsShareEnabled");
            }
        }

        public bool IsShareEnabled
        {
            get
            {
                // True when either kind of sharing applies; for example, a project with only
                // screen parts gives false for prototype sharing and true for library sharing, so
                // this returns true.
                return
                    this.IsSharePrototypeEnabled
                    || this.IsShareScreenpartLibraryEnabled;
            }
        }

        public bool IsRunEnabled
        {
            get
            {
                return this._isRunEnabled;
            }
            set
            {
                this.SetValue(ref this._isRunEnabled, value);
            }
        }

        /// <summary>
        /// Read through the homepage view model on each access rather than cached, so it follows
        /// that view model's current project.
        /// </summary>
        private Project Project
        {
            get
            {
                return this._projectHomepageViewModel.Project;
            }
        }

        // methods

        public void Prepare(IShellServices services)
        {
            // A null argument is ignored, and the current services and subscriptions stay in
            // place.
            if (services == null)
            {
                return;
            }

            // Unbind has to run while _services still holds the old instance, because OnUnbind
            // unsubscribes through it; swapping first would leave the handlers attached to the old
            // aggregator and document.
            this.Unbind();
            this._services = services;
            this.Bind();
        }

        public void ExportSelected()
        {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AExportCall, "Project Home");
            // Each selected document becomes a key mapped to an empty name list, and every
            // document on the project home is passed as well; ExportCurrentProject passes true
            // where this passes false.
            ProjectHomeExport.ShowDialog(this.Project, this._projectHomepageViewModel.SelectedFiles.ToDictionary(pair => pair.Key, pair => (IEnumerable<string>)new List<string>()), false, this._services, this._projectHomepageViewModel.AllDocuments.ToList());
        }

        public void ExportDesign(DocRef currentDesign)
        {
            AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AExportCall);
            // Exports a single design as a one-entry map with an empty list, tracked under the Mac
            // app menu category.
            ProjectHomeExport.ShowDialog(this.Project, new Dictionary<DocRef, IEnumerable<string>> { { currentDesign, new List<string>() } }, false, this._services, this._projectHomepageViewModel.AllDocuments.ToList());
        }

        public void ExportCurrentProject(bool fromMacMenu)
        {
            if (fromMacMenu)
            {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AExportCall);
            }
            else
            {
                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AExportCall, "Project Home");
            }
            
            // Uses the same selection-to-empty-list map as ExportSelected but with true as the
            // third argument; only the analytics category depends on fromMacMenu.
            ProjectHomeExport.ShowDialog(this.Project, this._projectHomepageViewModel.SelectedFiles.ToDictionary(pair => pair.Key, pair => (IEnumerable<string>)new List<string>()), true, this._services, this._projectHomepageViewModel.AllDocuments.ToList());
        }

        public void OnShareSelectedScreenpartLibraryCommand()
        {
            AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareScreenpartLibraryCall);
            // Passes true where OnShareScreenpartLibrary passes false; apart from analytics, the
            // two calls are otherwise identical.
            ProjectHomeShare.ShowScreenpartLibraryDialog(this._projectHomepageViewModel, this._services, true);
        }

        public void OnShareScreenpartLibrary(bool fromMacMenu = false)
        {
            if (fromMacMenu)
            {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShareScreenpartLibraryCall);
            }
            else
            {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareScreenpartLibraryCall);
            }
            ProjectHomeShare.ShowScreenpartLibraryDialog(this._projectHomepageViewModel, this._services, false);
        }

        public void OnShare(bool fromMacMenu = false)
        {
            if (fromMacMenu)
            {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShareCall);
            } else {
                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareCall, "Project Home");
            }
            ProjectHomeShare.ShowSharePrototypeDialog(this._projectHomepageViewModel, this._services);
        }

        public void OnShareDesign(OpenItem design)
        {
            AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShareCall);
            // Unlike the other share paths, this one receives the project and the given open
            // design rather than the homepage view model.
            ProjectHomeShare.ShowShareDesignDialog(this.Project, this._services, design);
        }

        protected override void OnBind()
        {
            base.OnBind();

            // Nothing is subscribed until Prepare has supplied services.
            if (this._services != null)
            {
                this._services.EventAggregator.GetEvent<RunPrototypeEvent>().Subscribe(this.OnRun);
                this._services.EventAggregator.GetEvent<ExportStartedEvent>().Subscribe(this.OnExportStart);
                this._services.EventAggregator.GetEvent<ExportFinishedEvent>().Subscribe(this.OnExportFinished);
                this._services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Subscribe(OnProjectActivated);

                // Data objects attaching to or detaching from the project's owner document trigger
                // a button-state refresh; a disposed document gets no handlers.
                var doc = this._services.EnvironmentServices.GetOwnerDocument(this.Project);

                if (!doc.IsDisposed)
                {
                    doc.DataObjectAttached += this.OnProjectModified;
                    doc.DataObjectDetached += this.OnProjectModified;
                }
            }
        }

        protected override void OnUnbind()
        {
            if (this._services != null)
            {
                this._services.EventAggregator.GetEvent<RunPrototypeEvent>().Unsubscribe(this.OnRun);
                this._services.EventAggregator.GetEvent<ExportStartedEvent>().Unsubscribe(this.OnExportStart);
                this._services.EventAggregator.GetEvent<ExportFinishedEvent>().Unsubscribe(this.OnExportFinished);
                this._services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Unsubscribe(OnProjectActivated);

                // Mirrors OnBind: it resolves the owner document again and detaches the handlers
                // only when that document is not disposed.
                var doc = this._services.EnvironmentServices.GetOwnerDocument(this.Project);

                if (!doc.IsDisposed)
                {
                    doc.DataObjectAttached -= this.OnProjectModified;
                    doc.DataObjectDetached -= this.OnProjectModified;
                }
            }
        }

        private void OnExportFinished(ExportFinishedEventArgs obj)
        {
            // The flag is cleared before the refresh so that the recomputed state treats the
            // export as finished.
            this._isRunningExport = false;
            UIElementExtensions.RunOnUi(this.UpdateButtonState, false); 
        }

        private void OnExportStart(ExportStartedEventArgs obj)
        {
            // Set before the refresh so that export is disabled and the "running" tooltip is
            // chosen while the export is under way.
            this._isRunningExport = true;
            UIElementExtensions.RunOnUi(this.UpdateButtonState, false); 
        }

        private void OnManageShare()
        {
            // Replaces DialogContent with an already-open dialog that wraps a manage-shares view
            // model for this homepage's project.
            this.DialogContent = new DialogContentViewModel()
            {
                Title = SR.ProjectHomeToolbar_ManageShares,
                IsOpen = true,
                Content = new ManageSharesViewModel(this._services, this._services.LegacySharingServices, this._services.NotificationServices, this._projectHomepageViewModel.Project, null)
            };
        }

        private void ExportAll()
        {
            // Export All reuses the current-project export path with Project Home tracking rather
            // than Mac menu tracking.
            this.ExportCurrentProject(false);
        }

        private void OnRun(ProjectActionEventArgs args)
        {
            // Run requests arrive through the shared aggregator, so each toolbar acts only when
            // its own project is the active one and the files view model that OnRun() reads
            // exists.
            if (this._projectHomepageViewModel.ProjectHomeFilesViewModel == null
                || this._services.EnvironmentServices.ActiveProject == null
                || this._services.EnvironmentServices.ActiveProject != this.ProjectHomepageViewModel.Project)
            {
                return;
            }

            this.OnRun();
        }

        private void OnShareSelected()
        {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareCall, "Project Home");
            ProjectHomeShare.ShowShareSelectedDialog(this._projectHomepageViewModel, this._services);
        }

        private void OnRun()
        {
            // Only screens can be run; start screens are matched to these documents by full file
            // name, so a start screen with no matching screen document is dropped.
            var docs = _projectHomepageViewModel.ProjectHomeFilesViewModel.HomeViewModel.AllDocuments.Where(pf => pf.IsScreen).ToList();
            var selectedDocs = docs.Where(pf => Project.StartScreens.Any(f => f.FullName == pf.File.FullName)).ToList();

            // Examples: no start screens and exactly one screen runs that screen; no start screens
            // with zero or several screens shows the missing-home dialog; one start screen runs
            // it; screens A, B and C with start screens B and C opens a picker listing B and C.
            if (selectedDocs.Count == 0)
            {
                if (docs.Count == 1)
                {
                    this._services.Run(docs[0].File);
                }
                else
                {
                    MissingHomeInfoDialog.ShowDialog();
                } 
            }
            else if (selectedDocs.Count == 1)
            {
                var startFile = selectedDocs[0];
                if (startFile != null)
                {
                    this._services.Run(startFile.File);
                }
            }
            else
            {
                // The picker reuses a files view model that is filled with just the matched start
                // screens and has the start-point marker hidden.
                var filesViewModel = new ProjectHomeFilesViewModel(this._projectHomepageViewModel, null, null)
                {
                    ShowPrototypeStartPoint = false
                };
                filesViewModel.ResetResults(selectedDocs, true, true);

                var viewModel = new ProjectHomeSelectRunStartViewModel()
                {
                    FilesViewModel = filesViewModel,
                    Hint = SR.SelectRunStart_Hint
                };

                // A null result from the picker runs nothing.
                ProjectHomeSelectRunStart.ShowDialog(viewModel, startFile =>
                {
                    if (startFile != null)
                    {
                        this._services.Run(startFile.File);
                    }
                });
            }
        }

        private void OnProjectModified(object sender, EventArgs e)
        {
            // Refreshes only while this toolbar's project is the active one; changes to an
            // inactive project are picked up through OnProjectActivated when it becomes active.
            if (this.Project == this._services.ActiveProject)
            {
                this.UpdateButtonState();
            }
        }

        private void OnProjectActivated(ActiveProjectChangedEventArgs e)
        {
            // Every active-project change arrives here, and only the toolbar whose project became
            // active rescans it.
            if (this.Project == this._services.ActiveProject)
            {
                this.UpdateButtonState();
            }
        }

        /// <summary>
        /// Enables or disables the various share, run and export buttons based on the current state of the project.
        /// </summary>
        private void UpdateButtonState()
        {
            // we must run on UI, because app menu may be disposed during event bubbling
            UIElementExtensions.RunOnUi(() =>
            {
                // The four flags are filled in one pass over the files returned by
                // EnumerateFiles(null); every returned file sets hasEditable, so export is off
                // only when none are returned or an export is running.
                var hasScreen = false;
                var hasEditable = false;
                var hasScreenparts = false;
                var hasScreenpartLibrary = false;

                foreach (var file in this.Project.EnumerateFiles(null))
                {
                    if (file.IsScreen)
                    {
                        hasEditable = true;
                        hasScreenparts = true; // you can export screenparts from screens
                        hasScreen = true;
                        // Once a screen appears after a screen-part library has been seen, all
                        // four flags are true and the scan can stop; if the screen comes first,
                        // the loop continues in case a screen part follows.
                        if (hasScreenpartLibrary)
                        {
                            break;
                        }
                    }
                    else if (file.IsScreenPart)
                    {
                        hasEditable = true;
                        hasScreenpartLibrary = true;
                    }
                    else
                    {
                        hasEditable = true;
                    }
                }

                // Example: a project with only screen parts enables export and library sharing but
                // leaves run and prototype sharing off; while an export runs, export is off and
                // the tooltip gives the running reason instead of the empty-project one.
                this.IsExportEnabled = hasEditable && !this._isRunningExport;
                this.ExportToolTip = this.IsExportEnabled ? string.Empty : this._isRunningExport ? SR.ProjectHomeToolbar_ExportDisabledRunning : SR.ProjectHomeToolbar_ExportDisabled;
                this.IsRunEnabled = hasScreen;
                // Prototype sharing follows hasScreenparts, and only a screen sets that flag.
                this.IsSharePrototypeEnabled = hasScreenparts;
                this.IsShareScreenpartLibraryEnabled = hasScreenpartLibrary;
            }, false);
        }
    }
}
