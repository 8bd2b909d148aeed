/*
 * Drives a share panel for a project: it takes the designs chosen for sharing and uses a
 * ScreenRelationsGraph to widen them with reachable screens and referenced screenparts, then lets
 * the user pick a start screen and publishes the result either to the cloud share service or to a
 * local folder. The constructor loads the graph synchronously. OnBind subscribes to sign-in events
 * and calls UpdateHomeSelector, which rebuilds the start-screen candidates and then calls
 * UpdateSelectedHome. Share and OnReplaceShare build a Share or LocalShare from the current
 * property values, and OnUpdateProgress feeds ProgressText and ProgressValue while the service
 * runs. OnShared or OnError ends the busy state. Many setters raise extra property names so that
 * derived flags such as CanExecuteShare and IsReplaceShareEnabled refresh in bound views.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;
using Infragistics.Prototypes.Shell.Shares;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Injection;
using Infragistics.UX.Logging;
using System.Reflection;
using Infragistics.Models.Data.Visitors;
using Path = System.IO.Path;

#endregion

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Exposes share options, progress and results as bindable properties. Derived properties have
    /// no backing field and refresh in the UI only because the setters of their inputs list them in
    /// SetValue, so a new dependency must be added to those name lists.
    /// </summary>
    public class ProjectHomeShareViewModel : ViewModelBase
    {
        #region Private Member Variables

        /// <summary>
        /// One logger for all instances, used for the cancellation warning and the success messages
        /// written after each share.
        /// </summary>
        private static readonly ILog _Log = Log.GetLogger(typeof(ProjectHomeShareViewModel));

        /// <summary>
        /// Page opened by OnOpenFolder after a prototype share; screenpart library shares open the
        /// first output file instead.
        /// </summary>
        const string IndexHtmlPage = "Index.html";

        /// <summary>
        /// Composite format for SignOutCaption, where {0} receives the signed-in user name, e.g.
        /// "Sign out (user1)".
        /// </summary>
        private const string SignOutCaptionFormat = "Sign out ({0})";

        private readonly Project _project;
        private readonly IShellServices _services;
        /// <summary>
        /// Supplied by the creator and invoked only by OnShared, after a successful share and
        /// before the result properties are set.
        /// </summary>
        private readonly Action _adjustWidthAction;
        
        /// <summary>
        /// Built from the designs passed to the constructor; answers which screens are selected,
        /// which are reachable, which screenparts they reference and what content each file shares.
        /// GetSharedContent returning null marks a file that cannot be shared.
        /// </summary>
        private readonly ScreenRelationsGraph _graph;

        private ProjectHomeShareTagsViewModel _tags;

        private ProjectShareKind _shareKind;

        private bool _confirmTextVisible;
        private string _sharedUrl;
        private bool _isBusy;
        private string _progressText;
        /// <summary>
        /// NaN stands for indeterminate progress; ProgressValue then reports 0 and
        /// ProgressIndeterminate reports true.
        /// </summary>
        private double _progressValue;
        private string _password;
        private bool _isPublic;
        private bool _succeeded;
        /// <summary>
        /// Raw cloud-or-own-server choice. IsIndigoShare also requires cloud sharing to be enabled
        /// in the profile, but ShareButtonTitle, ShareButtonSecondLine, IsOwnServerShare and
        /// CheckBeforeShareReplace read this field directly.
        /// </summary>
        private bool _isIndigoWebShare;
        private string _shareFolderName;
        /// <summary>
        /// Set by UpdateHomeSelector when the shared files use features the current license lacks;
        /// while true, CanExecuteShare is false.
        /// </summary>
        private bool _unlicensedStuff;
        private bool _showAnnotations;
        private bool _highlightInteractions;
        private bool _enableCodeGen;
        private bool _shareRelatedScreens;
        private bool _isCancelEnabled;
        private string _signedInUser;
        private string _newShareTitle;
        private string _newShareDescription;
        /// <summary>
        /// Replaced on every UpdateHomeSelector call, with the previous instance unbound first;
        /// OnUnbind unbinds it and sets it to null.
        /// </summary>
        private ProjectHomeFilesViewModel _startScreenCandidateFiles;
        private ManageSharesViewModel _manageSharesViewModel;
        /// <summary>
        /// Start screen of the share. Null means none is chosen, which disables sharing and shows
        /// the home selector.
        /// </summary>
        private DocRef _selectedHome;
        private IFolderPickerDialog _folderPickerDialog;
        private SignInViewModel _signInViewModel;
        /// <summary>
        /// Created for each cloud share and disposed in OnShared or before the next cloud share;
        /// stays null during local shares.
        /// </summary>
        private CancellationTokenSource _cancellationSource;
        private bool _showAllIncludedScreenparts;
        private bool _focusNewShareTitle;
        private bool _isLegacyShare;
        /// <summary>
        /// Filled by UpdateHomeSelector with files that are listed for sharing but have no
        /// shareable content.
        /// </summary>
        private ProjectHomeShareInvalidFilesVideModel _invalidFiles;
        /// <summary>
        /// Output file name for a local screenpart library share; validated together with
        /// ShareFolderName by ValidateScreenpartLibraryFileName.
        /// </summary>
        private string _screenpartLibraryFileName;

        #endregion // Private Member Variables
        
        #region Constructor
        /// <summary>
        /// The two screen-set toggles are written to their fields directly, so no notification or
        /// home-selector refresh runs before binding. ShareKind must be set before
        /// IsScreenpartLibraryShare is read, and the graph must be loaded before any later code
        /// asks it for files.
        /// </summary>
        public ProjectHomeShareViewModel(Project project, IShellServices services, IFolderPickerDialog folderPickerDialog, ProjectShareKind shareKind, IEnumerable<File> designsToShare, Action adjustWidthAction)
        {
            _services = services;
            _project = project;
            _adjustWidthAction = adjustWidthAction;

            _shareRelatedScreens = true;
            _showAllIncludedScreenparts = true;

            _folderPickerDialog = folderPickerDialog;

            CancelShareCommand = new DelegateCommand(OnCancelShare);
            ShareCommand = new DelegateCommand(OnShare);
            ReplaceShareCommand = new DelegateCommand(OnReplaceShare);
            OpenFolderCommand = new DelegateCommand(OnOpenFolder);
            PickFolderCommand = new DelegateCommand(OnPickFolder);
            ClearPasswordCommand = new DelegateCommand(OnClearPassword);
            SignInCommand = new DelegateCommand(OnSignIn);
            SignOutCommand = new DelegateCommand(OnSignOut);
            ToggleVisibilityCommand = new DelegateCommand(OnToggleVisibility);

            ShareKind = shareKind;
            ShowAnnotations = true;
            // Library shares take the project name as their default title; prototype titles are
            // filled later from the start screen in SelectedHome's setter.
            if (IsScreenpartLibraryShare)
            {
                NewShareTitle = project.Name;
            }
            _graph = new ScreenRelationsGraph(services.EnvironmentServices, designsToShare);
            // Blocks the calling thread until the graph has loaded, so every later member can
            // query it synchronously.
            _graph.Load().Wait();
            // Going through the setter also writes the non-null folder back through
            // UpdateLocalShareDefaultPath.
            ShareFolderName = _services.EnvironmentServices.UserRoot.Profile.LocalShareFolder;

            // Defaults to a cloud share whenever the profile allows it, and to an own-server share
            // otherwise.
            _isIndigoWebShare = this.CloudShareEnabled;

            // Returns at once when nobody is signed in; otherwise the tags arrive asynchronously
            // on the UI thread.
            CreateTags();

            AddValidation("NewShareTitle", () =>
            {
                // Rejects both null and "" titles; the rule runs when NewShareTitle is validated,
                // not during the share itself.
                return string.IsNullOrEmpty(this.NewShareTitle) ? ValidateResult.Fail("Title cannot be empty.") : ValidateResult.Ok();
            });

            this.WhySignInViewModel = WhySignInViewModel.Create(services.EnvironmentServices);

            // Library file name defaults to the project name; its validation is registered
            // afterwards, so this initial value is not checked here.
            this.ScreenpartLibraryFileName = _project.Name;
            AddValidation("ScreenpartLibraryFileName", ValidateScreenpartLibraryFileName);
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// Link shown after a share while signed in; read from configuration on each get.
        /// </summary>
        public string SignedInShareResultInfoUrl
        {
            get { return AppConfig.ShareServerConfig.ShareServerUserHomeUrl.ToString(); }
        }

        /// <summary>
        /// Link shown after a share while signed out.
        /// </summary>
        public string SignedOutShareResultInfoUrl
        {
            get { return AppConfig.ShareServerConfig.ShareServerUrl.ToString(); }
        }

        public string ScreenpartLibraryFileName
        {
            get { return _screenpartLibraryFileName; }
            set { SetValue(ref _screenpartLibraryFileName, value, "ScreenpartLibraryFileName"); }
        }

        public WhySignInViewModel WhySignInViewModel { get; set; }

        public ProjectHomeShareInvalidFilesVideModel InvalidFiles
        {
            get { return _invalidFiles; }
            set { SetValue(ref _invalidFiles, value, "InvalidFiles"); }
        }

        public ProjectHomeShareTagsViewModel Tags
        {
            get { return _tags; }
            set { SetValue(ref _tags, value, "Tags"); }
        }

        /// <summary>
        /// Empty while nobody is signed in, so the caption can be hidden; SignedInUser's setter
        /// raises this name.
        /// </summary>
        public string SignOutCaption
        {
            get
            {
                if (string.IsNullOrEmpty(SignedInUser))
                    return string.Empty;

                return string.Format(SignOutCaptionFormat, SignedInUser);
            }
        }

        public bool ShareRelatedScreens
        {
            get { return _shareRelatedScreens; }
            set
            {
                // Refreshes the candidates only while bound, because OnBind runs
                // UpdateHomeSelector itself; unchanged values raise nothing.
                if (SetValue(ref _shareRelatedScreens, value, "ShareRelatedScreens") && IsBound)
                {
                    UpdateHomeSelector();
                }
            }
        }

        /// <summary>
        /// Only governs whether the toggle can be changed in the UI. GetSharedFiles reads
        /// ShareRelatedScreens on its own and excludes library shares there, not ShareAll.
        /// </summary>
        public bool ShareRelatedScreensEnabled
        {
            get { return ShareKind != ProjectShareKind.ShareAll && !IsScreenpartLibraryShare; }
        }

        /// <summary>
        /// True for both library kinds; it switches titles, output names, analytics and how the
        /// start screen is chosen.
        /// </summary>
        public bool IsScreenpartLibraryShare
        {
            get { return this.ShareKind == ProjectShareKind.ShareSelectedScreenpartLibrary || this.ShareKind == ProjectShareKind.ShareScreenpartLibrary; }
        }

        /// <summary>
        /// Only selected-library shares may expand to inner screenparts by default; GetSharedFiles
        /// combines this with ShowAllIncludedScreenparts unless a caller passes an explicit value.
        /// </summary>
        public bool ShowAllIncludedScreenpartsEnabled
        {
            get { return this.ShareKind == ProjectShareKind.ShareSelectedScreenpartLibrary; }
        }

        public bool ShowAllIncludedScreenparts
        {
            get { return _showAllIncludedScreenparts; }
            set
            {
                // Same rule as ShareRelatedScreens: the candidate list is rebuilt only when the
                // value changed while bound.
                if (SetValue(ref _showAllIncludedScreenparts, value, "ShowAllIncludedScreenparts") && IsBound)
                {
                    UpdateHomeSelector();
                }
            }
        }

        public bool CloudShareEnabled
        {
            // Read live from the profile on every call, so IsIndigoShare follows later profile
            // changes.
            get { return !_services.EnvironmentServices.UserRoot.Profile.DisableCloudShare; }
        }

        public string ShareFolderName
        {
            get { return _shareFolderName; }
            set
            {
                // Besides the folder, the names refresh CanExecuteShare and IsReplaceShareEnabled,
                // which depend on it. Every non-null change, including the one from the
                // constructor, becomes the stored default path.
                if (SetValue(ref _shareFolderName, value, "ShareFolderName", "CanExecuteShare", "IsReplaceShareEnabled") && value != null)
                {
                    // custom logic: remember the initial value for future reference
                    _services.EnvironmentServices.UpdateLocalShareDefaultPath(value);
                }
            }
        }

        public bool IsCancelEnabled
        {
            get { return _isCancelEnabled; }
            set { SetValue(ref _isCancelEnabled, value, "IsCancelEnabled"); }
        }

        public string SignedInUser
        {
            get { return _signedInUser; }
            // Also refreshes SignOutCaption and IsReplaceShareEnabled, whose values depend on the
            // signed-in state.
            set { SetValue(ref _signedInUser, value, "SignedInUser", "SignOutCaption", "IsReplaceShareEnabled"); }
        }

        public bool FocusNewShareTitle
        {
            get { return _focusNewShareTitle; }
            // Pulsed true then false by CheckBeforeShareReplace to move focus to the title box.
            set { SetValue(ref _focusNewShareTitle, value, "FocusNewShareTitle"); }
        }

        public bool ShowAnnotations
        {
            get { return _showAnnotations; }
            set { SetValue(ref _showAnnotations, value, "ShowAnnotations"); }
        }

        public bool HighlightInteractions
        {
            get { return _highlightInteractions; }
            set { SetValue(ref _highlightInteractions, value, "HighlightInteractions"); }
        }

        public bool EnableCodeGen
        {
            get { return _enableCodeGen; }
            set { SetValue(ref _enableCodeGen, value, "EnableCodeGen"); }
        }

        public bool CanExecuteShare
        {
            // Needs a start screen, a destination (cloud share, or a non-empty folder) and no
            // unlicensed content. For example, an own-server share with an empty folder gives
            // false.
            get { return !this.MissingHome && (this.IsIndigoShare || !string.IsNullOrEmpty(ShareFolderName)) && !UnlicensedStuff; }
        }

        public bool IsIndigoShare
        {
            // The setter stores value && CloudShareEnabled, so turning it on has no effect while
            // the profile disables cloud sharing; the getter checks the profile again.
            get { return _isIndigoWebShare && CloudShareEnabled; }
            set { SetValue(ref _isIndigoWebShare, value && CloudShareEnabled, "IsIndigoShare", "IsOwnServerShare", "ShareButtonTitle", "ShareButtonSecondLine", "CanExecuteShare", "IsReplaceShareEnabled"); }
        }

        public bool IsReplaceShareEnabled
        {
            get
            {
                // Replacing applies only to cloud shares; otherwise the result is false.
                if (IsIndigoShare)
                {
                    // A signed-out user can replace only when at least one share of this project
                    // and kind is recorded locally, and CanExecuteShare holds as well.
                    if (!_services.IsSignedIn)
                    {
                        var shareKind = this.IsScreenpartLibraryShare ? Infragistics.Prototypes.Services.Share.ShareKind.Screenpart : Infragistics.Prototypes.Services.Share.ShareKind.Prototype;
                        var share = _services.GetLocalShares(_project, shareKind);
                        return share != null && share.ShareInfos.Count > 0 && CanExecuteShare;
                    }
                    // Signed-in users can replace whenever a new share could be made.
                    return CanExecuteShare;
                }
                return false;
            }
        }

        public string OpenFolderText
        {
            get 
            {
                // Picks the Finder wording on Mac and the generic open-folder text elsewhere.
                return EnvironmentHelper.IsMac ? SR.ShowInFinder : SR.ProjectHome_ExpotedOpenFolder;
            }
        }

        public string ShareButtonTitle
        {
            // Two nested choices give four strings: the raw cloud field picks the server wording,
            // and the library flag picks between library and project titles.
            get { return _isIndigoWebShare ? IsScreenpartLibraryShare ? SR.ShareScreenpartLibrary_ShareIgServers : SR.ShareProject_ShareIgServers : IsScreenpartLibraryShare ? SR.ShareScreenpartLibrary_ShareOwnServers : SR.ShareProject_ShareOwnServers; }
        }

        public string ShareButtonSecondLine
        {
            // Depends only on the raw cloud field, so it needs no library check.
            get { return _isIndigoWebShare ? SR.ShareProject_ShareIgServersSecondTitle : SR.ShareProject_ShareOwnServersSecondTitle; }
        }

        public string ReplaceButtonTitle
        {
            get
            {
                // Wording follows the share kind only.
                return IsScreenpartLibraryShare ? SR.ReplaceExistingScreenpartLibrary : SR.ReplaceExistingPrototype;
            }
        }

        public string ShareTitle
        {
            get
            {
                // Maps each share kind to its title; any other enum value throws through
                // DataContract.
                switch (ShareKind)
                {
                    case ProjectShareKind.ShareAll:
                        return SR.ShareProject_ShareAllTitle;
                    case ProjectShareKind.ShareSelected:
                    case ProjectShareKind.SharePrototype:
                        return SR.ShareProject_SharePrototypeTitle;
                    case ProjectShareKind.ShareSelectedScreenpartLibrary:
                    case ProjectShareKind.ShareScreenpartLibrary:
                        return SR.ShareProject_ShareScreenpartLibraryTitle;
                    default:
                        throw DataContract.RaiseUnexpectedEnumValue(this.ShareKind);
                }
            }
        }
        public bool IsOwnServerShare
        {
            // Reads the raw field, so it ignores whether the profile disables cloud sharing.
            get { return !_isIndigoWebShare; }
        }

        public bool MissingHome
        {
            get { return SelectedHome == null; }
        }

        public ProjectShareKind ShareKind
        {
            get { return _shareKind; }
            set { SetValue(ref _shareKind, value, "ShareKind", "ShareTitle", "ShareRelatedScreensEnabled", "ShowAllIncludedScreenpartsEnabled"); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, "IsBusy"); }
        }

        public bool ShowHomeSelector
        {
            // The home selector is shown exactly while no start screen is chosen.
            get { return this.MissingHome; }
        }

        public bool IsPublic
        {
            get { return _isPublic; }
            set 
            {
                // Pushes the value to Tags before storing it, so the tag view knows whether public
                // tags apply. Tags is null while signed out.
                if (this.Tags != null)
                {
                    this.Tags.UsePublic = value;
                }
                SetValue(ref _isPublic, value, "IsPublic"); 
            }
        }

        public string Password
        {
            get { return _password; }
            set { SetValue(ref _password, value, "Password", "HasPassword"); }
        }

        public bool HasPassword
        {
            // Refreshed through Password's setter, which raises this name.
            get { return !String.IsNullOrEmpty(Password); }
        }

        public string NewShareTitle
        {
            get { return _newShareTitle; }
            set { SetValue(ref _newShareTitle, value, "NewShareTitle"); }
        }

        public string NewShareDescription
        {
            get { return _newShareDescription; }
            set { SetValue(ref _newShareDescription, value, "NewShareDescription"); }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set { SetValue(ref _progressText, value, "ProgressText"); }
        }

        public double ProgressValue
        {
            get
            {
                // Hides NaN from bindings by reporting 0 instead.
                return !double.IsNaN(_progressValue) ? _progressValue : 0;
            }
            set { SetValue(ref _progressValue, value, "ProgressValue", "ProgressIndeterminate"); }
        }

        public bool ProgressIndeterminate
        {
            // Refreshed through ProgressValue's setter.
            get { return double.IsNaN(_progressValue); }
        }

        public bool ConfirmTextVisible
        {
            get { return _confirmTextVisible; }
            set { SetValue(ref _confirmTextVisible, value, "ConfirmTextVisible"); }
        }

        public bool IsLegacyShare
        {
            get { return _isLegacyShare; }
            set { SetValue(ref _isLegacyShare, value, "IsLegacyShare"); }
        }

        public string SharedUrl
        {
            get { return _sharedUrl; }
            set { SetValue(ref _sharedUrl, value, "SharedUrl"); }
        }

        public bool NotUnlicensedStuff
        {
            // Inverse of UnlicensedStuff, refreshed by that setter.
            get { return !_unlicensedStuff; }
        }

        public bool UnlicensedStuff
        {
            get { return _unlicensedStuff; }
            // The extra names keep CanExecuteShare, NotUnlicensedStuff and IsReplaceShareEnabled
            // in step.
            set { SetValue(ref _unlicensedStuff, value, "UnlicensedStuff", "CanExecuteShare", "NotUnlicensedStuff", "IsReplaceShareEnabled"); }
        }

        public bool Succeeded
        {
            get { return _succeeded; }
            set { SetValue(ref _succeeded, value, "Succeeded"); }
        }

        public ProjectHomeFilesViewModel StartScreenCandidateFiles
        {
            get { return _startScreenCandidateFiles; }
            set { SetValue(ref _startScreenCandidateFiles, value, "StartScreenCandidateFiles"); }
        }

        public DocRef SelectedHome
        {
            get { return _selectedHome; }
            set 
            {
                var last = this._selectedHome;
                // Runs only on a real change. The extra names refresh every flag that depends on
                // having a start screen.
                if (SetValue(ref _selectedHome, value, "SelectedHome", "MissingHome", "ShowHomeSelector", "CanExecuteShare", "IsReplaceShareEnabled"))
                {
                    if (!IsScreenpartLibraryShare)
                    {
                        // The title follows the start screen only while it is empty or still
                        // equals the previous screen's name. Example: home "Login" with title
                        // "Login" switched to "Dashboard" gives the title "Dashboard", while a
                        // typed title "My demo" stays.
                        if (last != null && last.FileNameWithoutExtension == NewShareTitle ||
                            string.IsNullOrEmpty(NewShareTitle))
                        {
                            NewShareTitle = _selectedHome != null ? _selectedHome.FileNameWithoutExtension : string.Empty;
                        }
                    }
                    // Flags exactly the candidates whose content is the new home and clears all
                    // others. This needs StartScreenCandidateFiles to exist, which
                    // UpdateHomeSelector ensures before it calls UpdateSelectedHome.
                    foreach (var file in StartScreenCandidateFiles.FilteredProjectFiles)
                    {
                        file.IsPrototypeStartPoint = file.File.Content == value;
                    }
                }
            }
        }

        public ManageSharesViewModel ManageSharesViewModel
        {
            get
            {
                return _manageSharesViewModel;
            }

            set
            {
                var last = _manageSharesViewModel;
                // Swaps the manage-shares panel: the old one is unbound and the new one bound, so
                // setting null closes and releases it.
                if (SetValue(ref _manageSharesViewModel, value, "ManageSharesViewModel"))
                {
                    if (last != null)
                    {
                        last.Unbind();
                    }
                    if (value != null)
                    {
                        value.Bind();
                    }
                }
            }
        }

        public SignInViewModel SignInViewModel
        {
            get { return _signInViewModel; }
            set { SetValue(ref _signInViewModel, value, "SignInViewModel"); }
        }
        #endregion // Properties

        #region Commands

        /// <summary>
        /// Returns a new command on every get; running it sets ManageSharesViewModel to null, which
        /// unbinds the panel.
        /// </summary>
        public DelegateCommand CloseManageShareCommand
        {
            get 
            {
                return new DelegateCommand(() => { ManageSharesViewModel = null; });
            }
        }

        public DelegateCommand ShareCommand { get; set; }

        public DelegateCommand PickFolderCommand { get; set; }

        public DelegateCommand OpenFolderCommand { get; set; }

        public DelegateCommand ReplaceShareCommand { get; set; }

        public DelegateCommand ClearPasswordCommand { get; set; }

        public DelegateCommand SignInCommand { get; set; }

        public DelegateCommand SignOutCommand { get; set; }

        public DelegateCommand ToggleVisibilityCommand { get; set; }

        public DelegateCommand CancelShareCommand { get; set; }

        #endregion // Commands

        #region Methods
        /// <summary>
        /// Called when the share panel closes, so an open manage-shares panel is unbound.
        /// </summary>
        public void Closed()
        {
            ManageSharesViewModel = null;
        }

        public void SelectItem(ProjectFileViewModel selectedItem)
        {
            // Library shares pick their start screen automatically, so user selection is ignored.
            if (IsScreenpartLibraryShare)
            {
                return;
            }
            // Only screens can be start points; null and non-screen items change nothing.
            if (selectedItem != null && selectedItem.IsScreen)
            {
                SelectedHome = selectedItem.File.Content;
            }
        }

        protected override void OnBind()
        {
            base.OnBind();

            // Syncs the user name before subscribing, so later sign-in events update it from a
            // known state.
            SignedInUser = _services.IsSignedIn ? _services.SignInUsername : string.Empty;
            _services.EventAggregator.GetEvent<UserSignedInEvent>().Subscribe(OnUserSignedIn);
            _services.EventAggregator.GetEvent<UserSignedOutEvent>().Subscribe(OnUserSignedOut);

            // Builds the candidates only now, because it binds child view models.
            UpdateHomeSelector();
        }

        protected override void OnUnbind()
        {
            // Removes the same handlers OnBind added, then unbinds and drops the child view models
            // before the base class unbinds.
            _services.EventAggregator.GetEvent<UserSignedInEvent>().Unsubscribe(OnUserSignedIn);
            _services.EventAggregator.GetEvent<UserSignedOutEvent>().Unsubscribe(OnUserSignedOut);

            if (StartScreenCandidateFiles != null)
            {
                StartScreenCandidateFiles.Unbind();
                StartScreenCandidateFiles = null;
            }
            if (this.SignInViewModel != null)
            {
                this.SignInViewModel.Unbind();
                this.SignInViewModel = null;
            }

            base.OnUnbind();
        }
        
        /// <summary>
        /// The user signed in.
        /// </summary>
        private void OnUserSignedIn(EventArgs obj)
        {
            // Refreshes the name, closes the sign-in panel and loads tags now that the user may
            // have them.
            this.SignedInUser = _services.SignInUsername;
            CloseSignIn();
            CreateTags();
        }

        private void CloseSignIn()
        {
            // Clears the property before unbinding, so the view detaches from the panel before it
            // is released.
            var signInViewModel = this.SignInViewModel;
            if (signInViewModel != null)
            {
                this.SignInViewModel = null;
                signInViewModel.Unbind();
            }
        }

        /// <summary>
        /// The toggle visibility.
        /// </summary>
        private void OnToggleVisibility()
        {
            // Goes through IsPublic's setter, which also updates Tags.UsePublic.
            this.IsPublic = !this.IsPublic;
        }

        /// <summary>
        /// The user signed out.
        /// </summary>
        private void OnUserSignedOut(EventArgs obj)
        {
            // Clears the name first; AfterSignOut then resets tags and visibility.
            this.SignedInUser = string.Empty;

            AfterSignOut();
        }

        /// <summary>
        /// The on password cleared.
        /// </summary>
        private void OnClearPassword()
        {
            // Empty rather than null, so HasPassword becomes false.
            Password = string.Empty;
        }

        /// <summary>
        /// The on sign in.
        /// </summary>
        private void OnSignIn()
        {
            // The panel's Cancel closes it through CloseSignIn. It is bound before being exposed,
            // so the view sees a ready instance.
            var signInViewModel = SignInViewModel.Create(_services, new ShareSignInHeaderViewModel { Text = SR.ShareLoginSubtitle }, SR.ShareLoginCancel);
            signInViewModel.Cancel += () =>
            {
                CloseSignIn();
            };
            signInViewModel.Bind();
            this.SignInViewModel = signInViewModel;
        }
        
        /// <summary>
        /// Load all tags and add values to the Tags property for user selection.
        /// </summary>
        private async void CreateTags()
        {
            if (!_services.IsSignedIn)
            {
                return;
            }

            // Both requests run in parallel; WhenAll keeps array order, so tags[0] is the
            // community list and tags[1] the user list.
            var tasks = new Task<IEnumerable<string>>[]
                            {
                                _services.GetCommunityTags(), 
                                _services.GetUserTags(),
                            };
            var tags = await TaskEx.WhenAll(tasks);

            UIElementExtensions.RunOnUi(() =>
                          {
                              // Built on the UI thread with the current visibility, because
                              // IsPublic can change while the requests run.
                              this.Tags = new ProjectHomeShareTagsViewModel(tags[0], tags[1]) { UsePublic = this.IsPublic, };
                          }, false);
        }
        
        /// <summary>
        /// The on sign out.
        /// </summary>
        private void OnSignOut()
        {
            // Signs out through the services, then clears local state directly instead of waiting
            // for the sign-out event.
            _services.SignOut();

            AfterSignOut();
        }

        /// <summary>
        /// Shared by the sign-out event and the sign-out command. Public visibility needs tags, so
        /// both are cleared, and SignedInUser is raised even when its value did not change, to
        /// refresh its bindings.
        /// </summary>
        private void AfterSignOut()
        {
            this.Tags = null;
            this.IsPublic = false;

            RaisePropertyChanged("SignedInUser");
        }

        /// <summary>
        /// Opens the folder the share was written to.
        /// </summary>
        private void OnOpenFolder()
        {
            // Library shares open the first output file from GetListFiles, prototypes open
            // Index.html; First throws if the service lists no files.
            NativeExtensions.OpenFolder(Path.Combine(this.ShareFolderName, this.IsScreenpartLibraryShare ? this.GetListFiles().First() : IndexHtmlPage));
        }

        /// <summary>
        /// Lets the user pick the folder to share to.
        /// </summary>
        private void OnPickFolder()
        {
            // Starts the picker at GetPickFolder's folder; an empty pick leaves ShareFolderName
            // unchanged.
            _folderPickerDialog.Show(SR.FolderPicker_PickFolderToExportTo, GetPickFolder(), _services.EventAggregator, x =>
            {
                if (!String.IsNullOrEmpty(x.Folder))
                {
                    ShareFolderName = x.Folder;
                }
            }, false);
        }

        private string GetPickFolder()
        {
            // Makes sure the start folder ends with a separator, e.g. "C:\Shares" becomes
            // "C:\Shares\".
            if (!string.IsNullOrEmpty(ShareFolderName))
            {
                // Adding string.Empty turns the separator char into a string for EndsWith.
                if (!ShareFolderName.EndsWith(Path.DirectorySeparatorChar + string.Empty))
                {
                    return ShareFolderName + Path.DirectorySeparatorChar;
                }

                return ShareFolderName;
            }
            // Without a folder, new projects start in Documents and saved ones in the project
            // file's parent folder.
            return _project.IsNew
                ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                : _project.ProjectFile.ParentFolder.ToString();
        }

        /// <summary>
        /// Picks a start screen among the shared files.
        /// </summary>
        private void UpdateSelectedHome()
        {

            // Lazy sequence: All, Count and First each enumerate it again through the graph.
            var files = GetSharedFiles(true);
            // Keeps the current home while it is still among the valid shared files; otherwise a
            // new one is chosen.
            if (SelectedHome == null || files.All(f => f.Content != SelectedHome))
            {
                // With nothing shareable there is no home, so sharing stays disabled.
                if (files.Count() == 0)
                {
                    this.SelectedHome = null;
                    return;
                }
                // Library shares take the first shared file without asking the user.
                if (this.IsScreenpartLibraryShare)
                {
                    SelectedHome = files.First().Content;
                    return;
                }

                // Selected screens with shareable content. Reachable screens are not considered
                // here, only directly selected ones.
                var selected = _graph.SelectedScreens.Where(sf => sf.IsScreen && _graph.GetSharedContent(sf) != null);
                
                // Prefers the first selected screen that is one of the project's start screens,
                // compared by Source.
                var firstViableHome = selected.FirstOrDefault(sf => _project.StartScreens.Any(ss => ss.Source.Equals(sf.Content.Source)));
                if (firstViableHome != null)
                {
                    SelectedHome = firstViableHome.Content;
                    return;
                }
                else if (selected.Count() == 1)
                {
                    SelectedHome = selected.Single().Content;
                    return;
                }

                // Ambiguous case: the home stays null, so ShowHomeSelector asks the user to
                // choose.
                SelectedHome = null;
            }
        }

        /// <summary>
        /// The update home selector.
        /// </summary>
        private void UpdateHomeSelector()
        {
            // update files
            var files = GetSharedFiles(false).ToList();

            // check for unlicensed stuff
            if (!Features.IsFull() && ViewsContainsUnlicensedStuff(files.Select(f => _graph.GetSharedContent(f))))
            {
                // Checked on the unfiltered file list built at the start of this method. Editions
                // other than full are unlicensed when any shared view has an unlicensed control or
                // transition.
                UnlicensedStuff = true;
            }
            else if (!Features.SupportsScreenParts() && files.Any(s => s.IsScreenPart))
            {
                // Editions without screenpart support are unlicensed as soon as any shared file is
                // a screenpart.
                UnlicensedStuff = true;
            }
            else
            {
                UnlicensedStuff = false;
            }

            // Thumbnail size used by each candidate and by the container; the padding applies to
            // the container only.
            var screenSize = new Size(184, 138);
            var thumbPadding = new Thickness(10, 5, 10, 15);

            var fileList = new List<ProjectFileViewModel>();
            List<File> unprocessedFiles = new List<File>(); // Invalid files: files that are actually not chosen to be shared, they are here however because they reference screenparts which are chosen to be shared
            foreach (var file in files)
            {
                // Files with no shareable content go to InvalidFiles instead of becoming
                // candidates.
                if (_graph.GetSharedContent(file) == null)
                {
                    unprocessedFiles.Add(file);
                    continue; // Those weird gray boxes that look like ViewModel whose loading has failed at the share page 
                }
                // Candidates are shown in the Shares panel and cannot be opened or renamed from
                // here.
                var vm = new ProjectFileViewModel(file, file.GetProject(), _services, false, false, false, screenSize, false) { OpensFile = false, IsRenamable = false, PanelId = PanelId.Shares };
                vm.Bind();
                // Marks the current home in advance; UpdateSelectedHome may choose a different one
                // below.
                vm.IsPrototypeStartPoint = SelectedHome == file.Content;
                fileList.Add(vm);
            }

            // Assigned only when at least one such file was found.
            if (unprocessedFiles.Count > 0)
            {
                InvalidFiles = new ProjectHomeShareInvalidFilesVideModel(unprocessedFiles);
            }

            // Unbinds the previous container before it is replaced.
            if (this.StartScreenCandidateFiles != null)
            {
                this.StartScreenCandidateFiles.Unbind();
            }

            this.StartScreenCandidateFiles = new ProjectHomeFilesViewModel(null, screenSize, thumbPadding)
                {
                    ShowPrototypeStartPoint = true,
                    ShowContextMenu = false,
                };
            StartScreenCandidateFiles.ResetResults(fileList, true, true);

            // Runs last, so SelectedHome's setter can flag the start point among the new
            // candidates.
            UpdateSelectedHome();
        }

        private bool ViewsContainsUnlicensedStuff(IEnumerable<DataObject> views)
        {
            // True as soon as any view yields an item from Filter with IsUnlicensedItem as the
            // predicate.
            return views.Any(o => o.Filter(IsUnlicensedItem, (a, b, c) => { return a; }).Any());
        }

        private bool IsUnlicensedItem(DataObject owner, DataProperty property, object value)
        {
            // An item is unlicensed when its owner's type, by full name, is not a supported
            // control, or when it is a navigate transition of any type other than Crossfade.
            return (owner != null && !Features.SupportsControl(owner.GetDataType().FullName)) ||
                   (property == NavigateTransition.TypeProperty && (NavigateTransitionType)value != NavigateTransitionType.Crossfade);
        }

        private void OnOverwriteFilesAction(Action<bool> callback, List<string> files)
        {
            // When confirmed with "don't show again", the preference is stored so later local
            // shares skip the question. The callback always gets whether the result was OK.
            OverwriteConfirmationDialog.Show(OverwriteConfirmationDialog.OvewriteConfirmationMessageType.Share, (result, dontShowConfirmationAgain) =>
                {
                    if (result.IsOk)
                    {
                        if (dontShowConfirmationAgain)
                        {
                            _services.EnvironmentServices.UpdateLocalShareDoNotAskToOverwrite(true);
                        }
                    }
                    callback(result.IsOk);
                }, this.ShareFolderName);
        }

        /// <summary>
        /// Builds the file set in three steps. First the selected screens, plus the screens
        /// reachable from them when related screens are on outside library shares, with unresolved
        /// references dropped. Then, optionally, each file's referenced screenparts are added after
        /// it. Last, optionally, files without shared content are removed. The result is lazy and
        /// is recomputed on each enumeration.
        /// </summary>
        private IEnumerable<File> GetSharedFiles(bool excludeInvalidFiles, bool? includeInnerScreenparts = null)
        {
            IEnumerable<File> files = null;
            if (this.ShareRelatedScreens && !this.IsScreenpartLibraryShare)
            {
                files = _graph.SelectedScreens.Union(
                            _graph.SelectedScreens.SelectMany(f =>
                                _graph.GetReachableScreens((f.Content)).Select(docRef => f.GetProject().GetFile(docRef, false)).Where(file => file != null))).Distinct();
            }
            else
            {
                files = _graph.SelectedScreens;
            }

            // ?? binds more loosely than &&, so a null argument falls back to
            // ShowAllIncludedScreenpartsEnabled && ShowAllIncludedScreenparts.
            var includeinner = includeInnerScreenparts ?? ShowAllIncludedScreenpartsEnabled && ShowAllIncludedScreenparts;
            if (includeinner)
            {
                // Each file is kept through Prefix together with its referenced screenparts;
                // Distinct removes screenparts shared by several files.
                files = files.Where(f => f != null).SelectMany(f => _graph.GetReferencedScreenParts(f.Content, true).Select(docRef => f.GetProject().GetFile(docRef, false)).Where(docRef => docRef != null).Prefix(f)).Distinct();
            }

            if (excludeInvalidFiles)
            {
                // Files whose shared content is null are dropped here.
                files = files.Where(f => _graph.GetSharedContent(f) != null);
            }

            return files;
        }

        private void OnCancelShare()
        {
            try
            {
                // Only cloud shares own a token source; for local shares this just clears the busy
                // state.
                if (_cancellationSource != null)
                {
                    _cancellationSource.Cancel();
                }
            }
            catch (Exception ex)
            {
                // A failed cancel is logged and not rethrown; IsBusy is still cleared in finally.
                _Log.Warn(ex, "Cancellation failed");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The on share.
        /// </summary>
        private void OnShare()
        {
            // New share with no existing id, using the current password and visibility.
            Share(null, Password, IsPublic);
        }

        private async void Share(string shareId, string password, bool isPublic)
        {
            // Cloud shares stop here without a title; a missing home also stops both paths
            // quietly.
            if (!CheckBeforeShareReplace())
            {
                return;
            }
            if (SelectedHome == null)
            {
                return;
            }
            // Collected once, then shared by the cloud payload, the local payload, the asset list
            // and analytics.
            IList<SharedItem> sharedItems = this.GetSharedItems();
            var progressHandler = new ProgressHandler<SharingStage>();
            progressHandler.Progress += OnUpdateProgress;

            // Uses IsIndigoShare, which also checks the profile, while the title check above used
            // the raw field.
            if (IsIndigoShare)
            {
                // Disposes any source left from an earlier share before creating the one this
                // share's cancel uses.
                if (_cancellationSource != null)
                {
                    _cancellationSource.Dispose();
                }
                this._cancellationSource = new CancellationTokenSource();

                // Public shares send an empty password whatever was typed. Tags, device, options
                // and viewport all come from the current state and the start screen.
                var share = new Share
                    {
                        Title = this.NewShareTitle,
                        Description = this.NewShareDescription,
                        SharedItems = sharedItems,
                        IsPublic = isPublic,
                        StartPoint = SelectedHome,
                        Password = isPublic ? string.Empty : password,
                        Tags = this.GetTags(),
                        TargetDevice = this.GetTargetDevice(),
                        IsScreenpartLibraryShare = this.IsScreenpartLibraryShare,
                        Options = CreateOptions(),
                        ViewportSize = this.GetViewportSize(),
                    };
                var callback = new Action<int>(OnError);
                // IsBusy is set only when the channel runs the delegate. OnShared clears it on
                // success, and OnError through OnShared on failure.
                Func<Task> su = async () =>
                {
                    this.ProgressText = SR.ShareProject_PackagingAndPublishing;
                    this.IsBusy = true;

                    var url = await _services.Share(_project, share, progressHandler, _cancellationSource.Token);
                    AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AShare, sharedItems.Count);
                    _Log.Info(string.Format("Prototype shared to indigodesigned {0} items, uri: {1}",
                                            sharedItems.Count, url));
                    this.OnShared(url, true);
                };
                // On failure the channel calls OnError; the third argument opens a support mail
                // filled with the channel's support info.
                ShareOperationChannel.Execute(su, callback, supportInfo => HyperlinkLoader.OpenMailUrl(SR.ErrorDialog_ReportMail, string.Format("Having trouble sharing"), SR.HelpAbout_GetSupportMailBody(supportInfo)), null);
            }
            else
            {
                // Prototype shares also list their asset images, so the overwrite check covers
                // them; Union removes duplicates.
                var shareList = GetListFiles().ToList();
                if (!this.IsScreenpartLibraryShare)
                {
                    shareList = shareList.Union(this.GetListOfAssetsFiles(sharedItems)).ToList();
                }

                // The profile flag skips the question entirely; otherwise the service asks through
                // OnOverwriteFilesAction.
                if (_services.EnvironmentServices.UserRoot.Profile.LocalShareDoNotAskToOverwrite || await _services.ConfirmFilesOverwritten(this.ShareFolderName, shareList, this.OnOverwriteFilesAction, true))
                {
                    var share = new LocalShare
                        {
                            SharedItems = sharedItems,
                            StartPoint = SelectedHome,
                            TargetDevice = this.GetTargetDevice(),
                            IsScreenpartLibraryShare = this.IsScreenpartLibraryShare,
                            Options = CreateOptions(),
                            Folder = this.ShareFolderName,
                            FileName = this.ScreenpartLibraryFileName
                        };

                    // Same error path as the cloud share; the local service takes no cancellation
                    // token.
                    var callback = new Action<int>(OnError);
                    Func<Task> su = async () =>
                    {
                        this.ProgressText = SR.ShareProject_PackagingAndPublishing;
                        this.IsBusy = true;

                        var url = await _services.OwnServerShare(_project, share, progressHandler);
                        // Library and prototype shares are tracked and logged under different
                        // analytics actions.
                        if (this.IsScreenpartLibraryShare)
                        {
                            AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AShareLibraryToPrivateServer, sharedItems.Count);
                            _Log.Info(string.Format("Screenpart library shared locally, {0} items", sharedItems.Count));
                        }
                        else
                        {
                            AnalyticsTracker.Track(AnalyticsTracker.CServices, AnalyticsTracker.AShareToPrivateServer, sharedItems.Count);
                            _Log.Info(string.Format("Prototype shared locally, {0} items", sharedItems.Count));
                        }

                        this.OnShared(url, true);
                    };
                    ShareOperationChannel.Execute(su, callback, supportInfo => HyperlinkLoader.OpenMailUrl(SR.ErrorDialog_ReportMail, string.Format("Having trouble doing local share"), SR.HelpAbout_GetSupportMailBody(supportInfo)), null);
                }
                else
                {
                    // Declining the overwrite ends the operation without a share.
                    this.IsBusy = false;
                }
            }
        }

        private bool CheckBeforeShareReplace()
        {
            // Cloud shares need a title; own-server shares pass without one.
            if (this._isIndigoWebShare && string.IsNullOrEmpty(this.NewShareTitle))
            {
                // I'm purposely setting the focus twice, because it works only if it's toggling back and forth
                this.FocusNewShareTitle = true;
                this.FocusNewShareTitle = false;
                return false;
            }
            return true;
        }
        private void OnReplaceShare()
        {
            if (!CheckBeforeShareReplace())
            {
                return;
            }
            // Uses the current Password and IsPublic. Unlike Share, no start-screen check runs, so
            // the viewport and device lookups need SelectedHome to be set.
            var share = new Share
                    {
                        Title = this.NewShareTitle,
                        Description = this.NewShareDescription,
                        SharedItems = this.GetSharedItems(),
                        StartPoint = SelectedHome,
                        IsPublic = IsPublic,
                        Password = IsPublic ? string.Empty : Password,
                        IsScreenpartLibraryShare = this.IsScreenpartLibraryShare,
                        Tags = this.GetTags(),
                        TargetDevice = this.GetTargetDevice(),
                        Options = CreateOptions(),
                        ViewportSize = this.GetViewportSize()
                    };
            // Assigning through the property binds the panel; its close command sets the property
            // back to null.
            ManageSharesViewModel = new ManageSharesViewModel(_services, _services.LegacySharingServices, _services.NotificationServices, _project, share, CloseManageShareCommand);
            // On completion the panel is closed first, then the result is reported; failures reach
            // OnShared with succeeded false.
            ManageSharesViewModel.ShareReplaced += (sender, e) =>
                {
                    ManageSharesViewModel = null;
                    this.OnShared(e.NewShareUrl, e.Succeeded, e.IsLegacyShare);
                };
        }

        private IList<SharedItem> GetSharedItems()
        {
            // Always includes inner screenparts, whatever the toggle says, and keeps only files
            // whose content is a View. The flag is true for screens and directly selected files,
            // so a screenpart that is only referenced gets false.
            return this.GetSharedFiles(true, true)
                .Select(f => new
                {
                    File = f,
                    View = _graph.GetSharedContent(f) as View
                }).Where(pair => pair.View != null)
                .Select(t => new SharedItem(t.File, t.View, t.File.IsScreen || _graph.SelectedScreens.Contains(t.File)))
                .ToList();
        }

        /// <summary>
        /// The get tags.
        /// </summary>
        /// <returns>
        /// The tags.
        /// </returns>
        private string[] GetTags()
        {
            // Without tags, e.g. while signed out, an empty array is sent.
            if (this.Tags == null)
            {
                return new string[0];
            }
            return this.Tags.Added.Select(t => t.Text).ToArray();
        }

        private Dimensions GetViewportSize()
        {
            // First throws unless a valid shared file has the start screen as content, so callers
            // need SelectedHome to be set.
            var file = this.GetSharedFiles(true).First(f => f.Content == this.SelectedHome);
            var view = _graph.GetSharedContent(file) as View;
            return view.Content.ViewportSize;
        }

        /// <summary>
        /// The get target device.
        /// </summary>
        /// <returns>
        /// The target device.
        /// </returns>
        private Device GetTargetDevice()
        {
            // Library shares carry no target device.
            if (this.IsScreenpartLibraryShare)
            {
                return null;
            }
            // The device comes from the start screen's view, looked up the same way as the
            // viewport.
            var file = this.GetSharedFiles(true).First(f => f.Content == this.SelectedHome);
            var view = _graph.GetSharedContent(file) as View;
            return view.CurrentDevice;
        }

        private ShareOptions CreateOptions()
        {
            // Argument order: annotations, highlight interactions, code generation.
            return new ShareOptions(this.ShowAnnotations, this.HighlightInteractions, this.EnableCodeGen);
        }

        /// <summary>
        /// Gets the files a share to an own server writes.
        /// </summary>
        /// <returns>
        /// The output files.
        /// </returns>
        private IEnumerable<string> GetListFiles()
        {
            // The service derives the output names from the folder, the library file name and the
            // share kind.
            return _services.GetShareOnOwnServerOutputFiles(_project, ShareFolderName, ScreenpartLibraryFileName, this.IsScreenpartLibraryShare ? Infragistics.Prototypes.Services.Share.ShareKind.Screenpart : Infragistics.Prototypes.Services.Share.ShareKind.Prototype);
        }

        private IEnumerable<string> GetListOfAssetsFiles(IEnumerable<SharedItem> sharedViews)
        {
            List<string> imagesLocations = new List<string>();

            foreach (SharedItem item in sharedViews)
            {
                // Asks the image service per shared file, in the active project, so images used by
                // several items repeat.
                var images = _services.EnvironmentServices.ImageServices.GetImages(_services.EnvironmentServices.ActiveProject, new File[] { item.File } );
                foreach (var image in images)
                {
                    // Turns MacSeparator into WinSeparator, so one LastIndexOf finds the final
                    // segment.
                    string unixImage = image.Replace(FileExtensions.MacSeparator, FileExtensions.WinSeparator);
                    // Substring keeps the separator it found, giving Separator + AssetsFolderName
                    // + separator + file name.
                    string fileName = FileExtensions.Separator + Project.AssetsFolderName +
                                      unixImage.Substring(unixImage.LastIndexOf(FileExtensions.WinSeparator, StringComparison.InvariantCulture));
                    imagesLocations.Add(fileName);
                }
            }
            // Distinct removes images listed by several shared items.
            return imagesLocations.Distinct();
        }

        private ValidateResult ValidateScreenpartLibraryFileName()
        {
            // Validates the name against the chosen folder; the result enum picks the message
            // below.
            var validationResult = this.ShareFolderName.IsValidFileNameEnum(this.ScreenpartLibraryFileName, ".libary");

            // Each known failure maps to its localized message; any other result, including
            // success, passes.
            switch (validationResult)
            {
                case FileValidationResult.Empty:
                    {
                        return ValidateResult.Fail(SR.ExportErrorZipNameEmpty);

                    }
                case FileValidationResult.ReservedWords:
                    {
                        return ValidateResult.Fail(SR.ExportErrorZipNameWordsNotValid(
                        FileExtensions.PrintReservedWords(" ")));
                    }
                case FileValidationResult.ReservedChars:
                    {
                        return ValidateResult.Fail(SR.ExportErrorFileNameCharsNotValid(
                        FileExtensions.PrintReservedChars(" ")));
                    }
                case FileValidationResult.TooLong:
                    {
                        return ValidateResult.Fail(SR.ExportErrorZipFileNameOrPathTooLong);
                    }
            }
            return ValidateResult.Ok();
        }

        /// <summary>
        /// The on update progress.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="progress">
        /// The progress.
        /// </param>
        private void OnUpdateProgress(object sender, ProgressEventArgs<SharingStage> progress)
        {
            // Every stage enables cancelling except ProcessingContent, which runs on the server.
            // Stages not listed keep the previous text and cancel state.
            switch (progress.Stage)
            {
                case SharingStage.CreatingShare:
                    this.IsCancelEnabled = true;
                    this.ProgressText = SR.ShareProject_CreatingShare;
                    break;
                case SharingStage.UploadingImages:
                    this.IsCancelEnabled = true;
                    this.ProgressText = SR.ShareProject_UploadingImages;
                    break;
                case SharingStage.UploadingFiles:
                    this.IsCancelEnabled = true;
                    this.ProgressText = SR.ShareProject_UploadingShare;
                    break;
                case SharingStage.CreatingContent:
                    this.IsCancelEnabled = true;
                    this.ProgressText = SR.ShareProject_PackingShare;
                    break;
                case SharingStage.ProcessingContent:
                    this.IsCancelEnabled = false;
                    this.ProgressText = SR.ShareProject_ServerProcessingShare;
                    break;
            }

            // Always copied, so a NaN value switches the bar to indeterminate.
            this.ProgressValue = progress.Progress;
        }


        /// <summary>
        /// Finishes a share operation.
        /// </summary>
        /// <param name="url"> url that we should go to. </param>
        /// <param name="succeeded"> Indicates whether share responded successfully. </param>
        private void OnShared(string url, bool succeeded, bool isLegacyShare = false)
        {
            // Releases the cloud token source and clears busy for both outcomes, so cancel and
            // later shares start clean.
            if (_cancellationSource!=null)
            {
                this._cancellationSource.Dispose();
                this._cancellationSource = null;
            }
            this.IsBusy = false;

            if (succeeded)
            {
                // The width callback runs before the result flags are set; a failed share leaves
                // the result properties unchanged.
                this._adjustWidthAction();

                this.Succeeded = true;
                this.ConfirmTextVisible = true;
                this.SharedUrl = url;
                this.IsLegacyShare = isLegacyShare;
            }
        }

        /// <summary>
        /// The on error.
        /// </summary>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        private void OnError(int errorCode)
        {
            // The code is ignored; any error is reported as a failed share with no URL.
            this.OnShared(null, false);  
        }

        #endregion // Methods
    }
}
