/*
 * Runs a share dialog that publishes a prototype's screens either to the cloud share service or to
 * a local folder. The constructor sets the share mode and target folder, then calls
 * LoadHomeSelector, which builds the candidate screen list, picks a start screen from the
 * project's start screens and marks which screens will be shared. It also flags content that the
 * current license does not support. SelectionChanged repeats the marking when the user picks a
 * different start point. OnShare works out the start point and the screens reachable from it. For
 * a cloud share it calls Share directly; for a folder share it first checks which files would be
 * overwritten and then calls ShareOnOwnServer. Both services report back through OnUpdateProgress
 * and OnConfirm, which drive the busy, result and URL properties. When a single design is given,
 * the screen list is bypassed and only that one view is shared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using System;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Shell.Controls.FolderPicker;
using Infragistics.Prototypes.Controls;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Every UI-facing state property raises its own change notification, and it also raises
    /// notifications for the computed properties that depend on it, so bindings stay in sync
    /// without the computed getters storing anything.
    /// </summary>
    public class ProjectHomeShareViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Supplies the documents, the selected views and the project (its start screens, file
        /// location and IsNew flag) that every sharing path reads.
        /// </summary>
        private readonly ProjectHomepageViewModel _homepageViewModel;
        private readonly IShellServices _services;
        private bool _shareAll;
        /// <summary>
        /// When non-null, only this one design is shared; the screen-list, start-point and
        /// reachability logic is skipped in both GetFileViewModels and OnShare.
        /// </summary>
        private readonly OpenItem _designToShare;
        /// <summary>
        /// Optional callback that OnConfirm invokes before it shows the result.
        /// </summary>
        private readonly Action _adjustWidthAction;
        private bool _confirmTextVisible;
        private string _sharedUrl;
        private bool _isBusy;
        private string _progressText;
        private string _password;
        private bool _succeeded;
        private const string AssetsFolder = "assets";
        private bool _missingHome;
        /// <summary>
        /// Raw cloud-share choice; IsIndigoShare combines it with CloudShareEnabled, while
        /// ShareButtonTitle, ShareButtonSecondLine and IsOwnServerShare read the field directly.
        /// </summary>
        private bool _isIndigoWebShare;
        private const string IndexHtmlPage = "Index.html";
        private string _shareFolderName;
        /// <summary>
        /// Set only to true, by LoadHomeSelector, when the license check fails; it blocks
        /// CanExecuteShare.
        /// </summary>
        private bool _unlicensedStuff;
        private bool _showAnnotations;
        private bool _highlightInteractions;
        private bool _enableCodeGen;

        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// The fields that LoadHomeSelector reads (_homepageViewModel, _shareAll, _services and
        /// _designToShare) are all assigned before it is called, so this order of statements must
        /// be kept.
        /// </summary>
        public ProjectHomeShareViewModel(ProjectHomepageViewModel homepageViewModel, IShellServices services, bool shareAll, OpenItem designToShare = null, Action adjustWidthAction = null)
        {
            this.ShareCommand = new RelayCommand(this.OnShare);
            this.OpenFolderCommand = new RelayCommand(this.OnOpenFolder);
            this.PickFolderCommand = new DelegateCommand(this.OnPickFolder);
            this._homepageViewModel = homepageViewModel;
            this.ShareAll = shareAll; //We have to cache it because we need its state to show notifications to the user when the property is changed

            // Annotations are on by default; interaction highlighting and code generation start
            // false.
            this.ShowAnnotations = true;

            this._services = services;
            this._designToShare = designToShare;
            this._adjustWidthAction = adjustWidthAction;
            this.LoadHomeSelector(services);
            // Assigning through the property rather than the field also passes the profile's
            // folder back to UpdateLocalShareDefaultPath whenever it is non-null.
            this.ShareFolderName = this._services.EnvironmentServices.UserRoot.Profile.LocalShareFolder;
            // Cloud sharing is the default mode whenever the profile allows it; writing the field
            // skips the setter's notifications, since nothing is bound yet.
            this._isIndigoWebShare = CloudShareEnabled;
        }

        #endregion //Constructor

        #region Properties

        public bool CloudShareEnabled
        {
            get
            {
                // Read from the profile on every access, so a profile change affects IsIndigoShare
                // the next time it is evaluated.
                return !this._services.EnvironmentServices.UserRoot.Profile.DisableCloudShare;
            }
        }

        /// <summary>
        /// Gets or sets the directory where the shared prototype will be published.
        /// </summary>
        public string ShareFolderName
        {
            get
            {
                return this._shareFolderName;
            }
            set
            {
                this._shareFolderName = value;
                this.RaisePropertyChanged("ShareFolderName");
                this.RaisePropertyChanged("CanExecuteShare");

                // A null folder is stored and notified but not persisted as the default share
                // path.
                if (value != null)
                {
                    this._services.EnvironmentServices.UpdateLocalShareDefaultPath(value);
                }
            }
        }
        public bool ShowAnnotations
        {
            get
            {
                return this._showAnnotations;
            }
            set
            {
                this._showAnnotations = value;
                this.RaisePropertyChanged("ShowAnnotations");
            }
        }
        public bool HighlightInteractions
        {
            get
            {
                return this._highlightInteractions;
            }
            set
            {
                this._highlightInteractions = value;
                this.RaisePropertyChanged("HighlightInteractions");
            }
        }
        public bool EnableCodeGen
        {
            get
            {
                return this._enableCodeGen;
            }
            set
            {
                this._enableCodeGen = value;
                this.RaisePropertyChanged("EnableCodeGen");
            }
        }

        /// <summary>
        /// All three conditions must hold. For example, a folder share with an empty
        /// ShareFolderName returns false, while a cloud share ignores the folder entirely;
        /// unlicensed content or a missing start screen blocks both modes.
        /// </summary>
        public bool CanExecuteShare
        {
            get
            {
                return !this.MissingHome &&
                       (this.IsIndigoShare || !string.IsNullOrEmpty(this.ShareFolderName)) &&
                       !this.UnlicensedStuff;
            }
        }

        public bool IsIndigoShare
        {
            get { return this._isIndigoWebShare && this.CloudShareEnabled; }
            set
            {
                // Requesting cloud share while the profile disables it stores false, so the dialog
                // falls back to the own-server mode.
                this._isIndigoWebShare = value && this.CloudShareEnabled;
                this.RaisePropertyChanged("IsIndigoShare");
                // The buttons and CanExecuteShare all depend on the mode, so they are re-notified
                // together.
                this.RaisePropertyChanged("IsOwnServerShare");
                this.RaisePropertyChanged("ShareButtonTitle");
                this.RaisePropertyChanged("ShareButtonSecondLine");
                this.RaisePropertyChanged("CanExecuteShare");
            }
        }

        public string OpenFolderText
        {
            // On macOS the platform-specific reveal text is used; any other platform gets the
            // generic open-folder text.
            get { return EnvironmentHelper.IsMac ? SR.ShowInFinder : SR.ProjectHome_ExpotedOpenFolder; }
        }
        public string ShareButtonTitle
        {
            get { return this._isIndigoWebShare ? SR.ShareProject_ShareIgServers : SR.ShareProject_ShareOwnServers; }
        }

        public string ShareButtonSecondLine
        {
            get { return this._isIndigoWebShare ? SR.ShareProject_ShareIgServersSecondTitle : SR.ShareProject_ShareOwnServersSecondTitle; }
        }

        public bool IsOwnServerShare
        {
            get { return !this._isIndigoWebShare; }
        }
        public bool MissingHome
        {
            get
            {
                return this._missingHome;
            }
            set
            {
                // ShowHomeSelector and CanExecuteShare are both derived from this value, so they
                // are re-notified too.
                this._missingHome = value;
                this.RaisePropertyChanged("MissingHome");
                this.RaisePropertyChanged("ShowHomeSelector");
                this.RaisePropertyChanged("CanExecuteShare");
            }
        }

        /// <summary>
        /// Gets or sets whether all prototype screens should be shared (and the Start Point defined), or only the screens
        /// reachable from the Start Point.
        /// </summary>
        public bool ShareAll
        {
            get
            {
                return this._shareAll;
            }
            set
            {
                // The dialog title and the visibility of the start-point selector both depend on
                // this flag.
                this._shareAll = value;
                this.RaisePropertyChanged("ShareDialogTitle");
                this.RaisePropertyChanged("ShareAll");
                this.RaisePropertyChanged("ShowHomeSelector");
            }
        }

        /// <summary>
        /// Gets or sets whether a working operation is running to export or share.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this._isBusy;
            }
            set
            {
                this._isBusy = value;
                this.RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets whether the selection of Start Point view is enabled.
        /// </summary>
        public bool ShowHomeSelector
        {
            get
            {
                // The selector appears when no project start screen was found among the
                // candidates, or when only the selected views are shared and the user must choose
                // where to start.
                return this.MissingHome || !this.ShareAll;
            }
        }

        /// <summary>
        /// Gets the message that shows information about # of shared views.
        /// </summary>
        public string NotSharedMessage
        {
            get
            {
                // For example, if 2 of 5 listed screens are reachable from the start point, the
                // message is built from 2 and 5.
                var sharedScreens = this.StartScreenCandidateFiles.FilteredProjectFiles.Count(f => f.WillBeShared);
                var totalScreens = this.StartScreenCandidateFiles.FilteredProjectFiles.Count;
                return SR.NotSharedMessage(sharedScreens, totalScreens);
            }
        }

        /// <summary>
        /// Gets whether all the screens of the prototype will be shared.
        /// </summary>
        public bool AllScreensShared
        {
            // With an empty list, All returns true, so an empty dialog reports that every screen
            // is shared.
            get { return this.StartScreenCandidateFiles.FilteredProjectFiles.All(f => f.WillBeShared); }
        }

        /// <summary>
        /// Gets or sets the password that can be set by the user to secure the content on the remote servers.
        /// </summary>
        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                this._password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        /// <summary>
        /// Gets or sets the text shown while the prototype is being exported or published.
        /// </summary>
        public string ProgressText
        {
            get
            {
                return this._progressText;
            }
            set
            {
                this._progressText = value;
                this.RaisePropertyChanged("ProgressText");
            }
        }

        /// <summary>
        /// Gets or sets whether the final confirmation should be shown after the exporting or sharing is finished.
        /// </summary>
        public bool ConfirmTextVisible
        {
            get
            {
                return this._confirmTextVisible;
            }
            set
            {
                this._confirmTextVisible = value;
                this.RaisePropertyChanged("ConfirmTextVisible");
            }
        }

        /// <summary>
        /// Gets or sets the URL of the published content if the operation succeeded.
        /// </summary>
        public string SharedUrl
        {
            get
            {
                return this._sharedUrl;
            }
            set
            {
                this._sharedUrl = value;
                this.RaisePropertyChanged("SharedUrl");
            }
        }

        public bool NotUnlicensedStuff
        {
            get { return !this._unlicensedStuff; }
        }

        public bool UnlicensedStuff
        {
            get
            {
                return this._unlicensedStuff;
            }
            set
            {
                // SetValue also notifies CanExecuteShare and NotUnlicensedStuff, which are both
                // derived from this flag.
                this.SetValue(ref this._unlicensedStuff, value, "UnlicensedStuff", "CanExecuteShare", "NotUnlicensedStuff");
            }
        }

        public bool Succeeded
        {
            get { return this._succeeded; }
            set
            {
                this._succeeded = value;
                this.RaisePropertyChanged("Succeeded");
            }
        }

        /// <summary>
        /// Gets the title of the dialog, where only one screen vs. the entire prototype will be shared.
        /// </summary>
        public string ShareDialogTitle
        {
            get { return this.ShareAll ? SR.ShareProject_Title : SR.ShareSelected_Title; }
        }

        /// <summary>
        /// View model wrapping the views for showing and selecting a Start Point view in the prototype.
        /// </summary>
        public ProjectHomeFilesViewModel StartScreenCandidateFiles { get; set; }

        /// <summary>
        /// Gets or sets the preferred prototype Start Point view.
        /// </summary>
        public DocRef StartCandidate { get; set; }

        /// <summary>
        /// Command that starts the sharing/exporting.
        /// </summary>
        public RelayCommand ShareCommand { get; set; }

        /// <summary>
        /// Command that invokes a folder picker where the target folder for the export can be selected.
        /// </summary>
        public DelegateCommand PickFolderCommand { get; set; }

        /// <summary>
        /// Command that opens the file location.
        /// </summary>
        public RelayCommand OpenFolderCommand { get; set; }

        #endregion //Properties       

        #region Methods

        /// <summary>
        /// Whole-prototype sharing uses every document; otherwise only the views currently selected
        /// on the homepage are used.
        /// </summary>
        public static IEnumerable<ProjectFileViewModel> GetFileViewModels(bool shareAll, ProjectHomepageViewModel homepageViewModel)
        {
            var fileViewModels = shareAll ? homepageViewModel.AllDocuments : homepageViewModel.SelectedViews;
            return fileViewModels;
        }

        /// <summary>
        /// Reacts to changes in the selected views by finding views reachable from the new selected view as well, and making them visible in the share dialog.
        /// </summary>
        public void SelectionChanged()
        {
            // The graph is rebuilt from the current list on every call, mapping each file to its
            // content.
            var graph = new ScreenRelationsGraph(this.StartScreenCandidateFiles.FilteredProjectFiles.ToDictionary(f => f.File, f => f.GetContent()));
            // With zero or one screen there is nothing to choose, so the flags are left unchanged
            // and only the summary properties are re-notified.
            if (this.StartScreenCandidateFiles.FilteredProjectFiles.Count > 1)
            {
                // The first selected file is taken as the new start point.
                var startCandidate = this.StartScreenCandidateFiles.SelectedFiles.Keys.First();
                var reachableScreens = graph.GetReachableScreens(startCandidate);

                // Each reachable document reference is mapped back to the first listed view model
                // whose file content compares equal with ==; the set makes the membership test in
                // the loop cheap.
                var reachableViews = new HashSet<ProjectFileViewModel>(reachableScreens.Select(dRef => this.StartScreenCandidateFiles.FilteredProjectFiles.First(f => f.File.Content == dRef)));
                foreach (var fileViewModel in this.StartScreenCandidateFiles.FilteredProjectFiles)
                {
                    fileViewModel.WillBeShared = reachableViews.Contains(fileViewModel);
                    // Only the view matching the chosen start reference is flagged as the start
                    // point; all others are cleared.
                    fileViewModel.IsPrototypeStartPoint = startCandidate == fileViewModel.File.Content;
                }
            }

            this.RaisePropertyChanged("AllScreensShared");
            this.RaisePropertyChanged("NotSharedMessage");
        }

        internal void OnOpenFolder()
        {
            // Opens the exported index page inside the chosen share folder.
            NativeExtensions.OpenFolder(this.ShareFolderName + FileExtensions.Separator + IndexHtmlPage);
        }

        private IEnumerable<ProjectFileViewModel> GetFileViewModels()
        {
            // A single design is wrapped in a fresh view model of its own, so the homepage's
            // selection has no effect in that case.
            return (this._designToShare == null) ? GetFileViewModels(this._shareAll, this._homepageViewModel) : new[]{new ProjectFileViewModel(this._designToShare.File, this._designToShare.Project,
                this._services, false, true)};
        }
        private void OnPickFolder()
        {
            FolderPickerDialog.Show(SR.FolderPicker_PickFolderToExportTo, this.GetPickFolder(), this._services.EventAggregator, x =>
                {
                    // An empty result, such as a cancelled picker, leaves the current folder
                    // unchanged; a non-empty one goes through the setter and is persisted.
                    if (!string.IsNullOrEmpty(x.Folder))
                    {
                        this.ShareFolderName = x.Folder;
                    }
                });
        }
        private string GetPickFolder()
        {
            if (!string.IsNullOrEmpty(this.ShareFolderName))
            {
                // Ensures the starting folder passed to the picker ends with Path.PathSeparator,
                // appending it only when it is not already there.
                return this.ShareFolderName.EndsWith(Path.PathSeparator + string.Empty) ? this.ShareFolderName : this.ShareFolderName + Path.PathSeparator;
            }

            // With no folder chosen, the picker starts in My Documents for an unsaved project, or
            // otherwise in the project file's parent folder.
            return this._homepageViewModel.Project.IsNew ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : this._homepageViewModel.Project.ProjectFile.ParentFolder.ToString();
        }
        /// <summary>
        /// Loads the list of views that can be selected as the prototype's Start Point.
        /// </summary>
        /// <param name="services"></param>
        private void LoadHomeSelector(IShellServices services)
        {
            this.StartScreenCandidateFiles = new ProjectHomeFilesViewModel(this._homepageViewModel) { ShowPrototypeStartPoint = true, ShowContextMenu = false };
            var fileViewModels = this.GetFileViewModels().ToList();
            // A start screen counts as missing only when no candidate's source equals any project
            // start screen's source and there are at least two candidates. A single candidate is
            // never "missing" because it becomes the start point below.
            this.MissingHome = !fileViewModels.Any(fvm => this._homepageViewModel.Project.StartScreens.Any(ss => ss.Source.Equals(fvm.File.Content.Source))) && fileViewModels.Count > 1;

            var graph = new ScreenRelationsGraph(fileViewModels.ToDictionary(f => f.File, f => f.GetContent()));

            ISet<ProjectFileViewModel> reachableViews = null;
            // Reachability is computed only when a project start screen is present and there are
            // several screens; otherwise reachableViews stays null.
            if (!this.MissingHome && fileViewModels.Count > 1)
            {
                // If several candidates match project start screens, the first in list order
                // becomes the start candidate.
                var startCandidateVm = fileViewModels.First(fvm => this._homepageViewModel.Project.StartScreens.Any(ss => ss.Source.Equals(fvm.File.Content.Source)));
                this.StartCandidate = startCandidateVm.File.Content;
                var reachableScreens = graph.GetReachableScreens(startCandidateVm.File.Content);

                reachableViews = new HashSet<ProjectFileViewModel>(reachableScreens.Select(dRef => fileViewModels.First(f => f.File.Content == dRef)));
            }

            // The license check runs only for non-full feature sets and inspects the graph's
            // SharedScreens.
            if (!Features.IsFull() && ViewsContainsUnlicensedStuff(graph.SharedScreens))
            {
                this.UnlicensedStuff = true;
            }

            // With exactly one screen, that screen becomes the start candidate.
            if (this.StartCandidate == null && fileViewModels.Count == 1)
                this.StartCandidate = fileViewModels.First().File.Content;

            var fileViewModelList = new List<ProjectFileViewModel>();
            foreach (var fileViewModel in fileViewModels)
            {
                // Copies are built for the dialog, so setting WillBeShared here does not change
                // the homepage's own view models.
                var viewModel = new ProjectFileViewModel(fileViewModel.File, fileViewModel.Project, services, false, false)
                {
                    OpensFile = false,
                    WillBeShared = (reachableViews != null && reachableViews.Contains(fileViewModel)) || reachableViews == null,
                    ShowsNotShared = true
                };
                viewModel.Bind();
                fileViewModelList.Add(viewModel);
            }

            // The candidate list is replaced with the new copies, and the summary properties that
            // count them are then re-notified.
            this.StartScreenCandidateFiles.ResetResults(fileViewModelList, true, true);
            this.RaisePropertyChanged("AllScreensShared");
            this.RaisePropertyChanged("NotSharedMessage");
        }

        /// <summary>
        /// Returns true at the first view that uses a control whose type full name Features does
        /// not support, or that has a navigate transition type whose string form is anything other
        /// than "None". An empty sequence returns false.
        /// </summary>
        private bool ViewsContainsUnlicensedStuff(IEnumerable<DataObject> views)
        {
            foreach (var view in views)
            {
                // The visitor walks the view's data objects; objects are collected when they are
                // non-null and their data type is not supported.
                var controls = DataVisitor.Filter(view, (o, p, v) => o != null && !Features.SupportsControl(o.GetDataType().FullName), (o, p, v) => o);
                // Transitions are collected by matching the NavigateTransition type property and
                // its value.
                var transitions = DataVisitor.Filter(view, (o, p, v) => p == NavigateTransition.TypeProperty && v.ToString() != "None", (o, p, v) => o);
                if (controls.Any() || transitions.Any()) return true;
            }
            return false;
        }

        private void OnShare()
        {
            Action<Action, List<string>> confirm;
            if (_designToShare == null)
            {
                var fileViewModels = this.GetFileViewModels().ToList();
                Action updateProgress = null;
                var graph = new ScreenRelationsGraph(fileViewModels.ToDictionary(f => f.File, f => f.GetContent()));
                DocRef startPoint;
                // The start point is chosen in this order: the only screen; then the user's single
                // selection when no project start screen exists or only the selected views are
                // shared; otherwise the first candidate that matches a project start screen.
                // Single() expects exactly one selected file in the second case.
                if (fileViewModels.Count == 1)
                    startPoint = fileViewModels.Single().File.Content;
                else if (MissingHome || !this._shareAll)
                    startPoint = this.StartScreenCandidateFiles.SelectedFiles.Single().Key;
                else
                    startPoint = fileViewModels.First(sf => this._homepageViewModel.Project.StartScreens.Any(ss => ss.Source.Equals(sf.File.Content.Source))).File.Content;

                // Reachable references are mapped to their view models, and then to pairs of
                // shared content and file; entries whose shared content is not a View are dropped.
                // ToDictionary needs each View to appear only once.
                var shareScreens = graph.GetReachableScreens(startPoint).Select(dRef => fileViewModels.First(f => f.File.Content == dRef)).Select(vm => new KeyValuePair<View, File>(graph.GetSharedContent(vm.File) as View, vm.File)).Where(pair => pair.Key != null).ToDictionary(pair => pair.Key, pair => pair.Value);

                if (this.IsIndigoShare)
                {
                    // The busy state and progress text are set before the call, so the UI shows
                    // progress until OnConfirm clears it.
                    this.IsBusy = true;
                    this.ProgressText = SR.ShareProject_PackagingAndPublishing;
                    this._services.Share(shareScreens, this._homepageViewModel.Project, this.OnUpdateProgress, this.OnConfirm, this.Password, startPoint, this.CreateOptions());
                    // Analytics records the number of screens sent to the cloud share.
                    AnalyticsTracker.Track(
                        AnalyticsTracker.CServices,
                        AnalyticsTracker.AShareToOurServer,
                        shareScreens.Count);
                    // The cloud path ends here; the overwrite check below applies only to folder
                    // sharing.
                    return;
                }
                else
                {
                    // The list of destination paths (standard output files plus asset images) is
                    // passed on to the overwrite check.
                    var files = GetListFiles(shareScreens);
                    // Despite its name, this action performs the folder publish and records
                    // analytics; it is handed to ConfirmFilesOverwritten rather than run here.
                    updateProgress = () =>
                    {
                        this._services.ShareOnOwnServer(shareScreens, this._homepageViewModel.Project,
                            this.OnUpdateProgress, this.OnConfirm, startPoint, this.ShareFolderName, this.CreateOptions());
                        AnalyticsTracker.Track(
                            AnalyticsTracker.CServices,
                            AnalyticsTracker.AShareToPrivateServer,
                            shareScreens.Count);
                    };
                    // Receives the publish action and a path list. Standard output files are
                    // removed from the list, the rest are shown in an overwrite dialog, and the
                    // action runs only if the user accepts.
                    confirm = (action, list) =>
                        {
                            var paths = this._services.GetShareOnOwnServerOutputFiles(this.ShareFolderName,
                                this._homepageViewModel.Project, this.CreateOptions());
                            var overwrite = list.Except(paths).ToList();

                            Popups.OverwriteConfirmationDialog.Show(Popups.OverwriteConfirmationDialog.OvewriteConfirmationMessageType.Share, result =>
                            {
                                if (result.IsOk)
                                {
                                    // The busy state is entered only after the user confirms, so a
                                    // cancelled dialog leaves the share view idle.
                                    this.IsBusy = true;
                                    this.ProgressText = SR.ShareProject_PackagingAndPublishing;
                                    action();
                                }
                            }, this.ShareFolderName, overwrite);
                        };
                    // The services receive the folder, the expected files, the publish action and
                    // the confirm callback, which together decide when publishing starts.
                    this._services.ConfirmFilesOverwritten(this.ShareFolderName, files, updateProgress, confirm, true);
                }
            }
            else
            {
                if (this.IsIndigoShare)
                {
                    this.IsBusy = true;
                    this.ProgressText = SR.ShareProject_PackagingAndPublishing;
                    // A single design is shared as a one-entry dictionary whose start point is the
                    // design's own file content; if the content is not a View, a null key is
                    // passed.
                    this._services.Share(new Dictionary<View, File> { { this._designToShare.Content as View, this._designToShare.File } },
                        this._homepageViewModel.Project, this.OnUpdateProgress, this.OnConfirm, this.Password, this._designToShare.File.Content, this.CreateOptions());
                    AnalyticsTracker.Track(
                       AnalyticsTracker.CServices,
                       AnalyticsTracker.AShareToOurServer,
                       1);
                    return;
                }
                else
                {
                    // The folder path for a single design follows the same overwrite-confirmation
                    // flow, with the publish action written inline and analytics counting one
                    // screen.
                    var shareScreens = new Dictionary<View, File> { { this._designToShare.Content as View, this._designToShare.File } };
                    var files = this.GetListFiles(shareScreens);
                    this._services.ConfirmFilesOverwritten(this.ShareFolderName, files, () =>
                    {
                        this._services.ShareOnOwnServer(shareScreens,
                            this._homepageViewModel.Project, this.OnUpdateProgress, this.OnConfirm, this._designToShare.File.Content, this.ShareFolderName, this.CreateOptions());
                        AnalyticsTracker.Track(
                        AnalyticsTracker.CServices,
                        AnalyticsTracker.AShareToPrivateServer,
                        1);
                    },
                    confirm = (action, list) =>
                        {
                            var paths = this._services.GetShareOnOwnServerOutputFiles(this.ShareFolderName,
                               this._homepageViewModel.Project, this.CreateOptions());
                            var overwrite = list.Except(paths).ToList();

                            Popups.OverwriteConfirmationDialog.Show(Popups.OverwriteConfirmationDialog.OvewriteConfirmationMessageType.Share, result =>
                            {
                                if (result.IsOk)
                                {
                                    this.IsBusy = true;
                                    this.ProgressText = SR.ShareProject_PackagingAndPublishing;
                                    action();
                                }
                            }, this.ShareFolderName, overwrite);
                        }, true);
                }
            }
        }

        private ShareOptions CreateOptions()
        {
            // Captures the three toggles at the moment of the call; each service call builds its
            // own snapshot.
            return new ShareOptions(this.ShowAnnotations, this.HighlightInteractions, this.EnableCodeGen);
        }

        private IEnumerable<string> GetListFiles(Dictionary<View, File> shareScreens)
        {
            var all = new List<string>();
            // Starts from the standard output files for the folder and project, before adding each
            // view's images.
            all.AddRange(this._services.GetShareOnOwnServerOutputFiles(this.ShareFolderName, this._homepageViewModel.Project, this.CreateOptions()));

            foreach (var view in shareScreens)
            {
                var dataDocument = new DataDocument(view.Key);
                // A null image list is treated as empty, so views without images add nothing.
                var listFiles = this._services.EnvironmentServices.ImageServices.GetImagesOfDocuments(this._services.EnvironmentServices.ActiveProject, new List<DataDocument> { dataDocument }) ?? new List<string>();
                foreach (var file in listFiles)
                {
                    // Separators are normalized first so that the last-separator search works for
                    // paths in either style.
                    var replace = file.Replace(FileExtensions.MacSeparator, FileExtensions.WinSeparator);
                    // Only the file name, including its leading separator, is kept and placed
                    // under the assets folder; for example, a path ending in a separator and
                    // "logo.png" becomes Separator + "assets" + that separator + "logo.png".
                    var dest = FileExtensions.Separator + AssetsFolder + replace.Substring(replace.LastIndexOf(FileExtensions.WinSeparator, StringComparison.InvariantCulture));

                    all.Add(dest);
                }
            }

            // Distinct removes duplicates, such as the same image used by several views.
            return all.Distinct();
        }

        private void OnUpdateProgress(string progress)
        {
            // Progress callback from the share services; it simply forwards the text to the bound
            // property.
            this.ProgressText = progress;
        }
        private void OnConfirm(string url, bool succeeded)
        {
            // The width adjustment runs before the result flags are set.
            if (this._adjustWidthAction != null)
            {
                this._adjustWidthAction();
            }
            this.Succeeded = succeeded;
            // Clearing IsBusy and showing the confirmation text switch the dialog from progress to
            // the result view; SharedUrl is set last.
            this.IsBusy = false;
            this.ConfirmTextVisible = true;
            this.SharedUrl = url;
        }

        #endregion //Methods           
    }
}
