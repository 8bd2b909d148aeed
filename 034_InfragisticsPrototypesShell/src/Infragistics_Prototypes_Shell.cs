/*
 * Groups the project home screen's supporting types: a snapshot of shell selection state, sort
 * orders for tree items and project files, the toolbar's view model and control, and a per-state
 * view model for project files. The toolbar view model turns share, export and run requests into
 * analytics calls and dialogs. It listens to run and export events once Prepare hands it shell
 * services. The toolbar control swaps the view model's prebuilt dropdown actions in and out as the
 * file list selection changes. The file state view model builds its thumbnail lazily through a
 * supplied factory.
 */
namespace Infragistics.Prototypes.Shell {
    /// <summary>
    /// Plain holder for the selected project tab, the selected document tab and whether the app
    /// menu was showing; it raises no change notifications, so bindings will not see later edits to
    /// it.
    /// </summary>
    internal class PreviousState {
        
        internal ApplicationTabs.ProjectTabViewModel SelectedProject {
            get;
            set;
        }
        
        internal ApplicationTabs.DocumentTabViewModel SelectedDocument {
            get;
            set;
        }
        
        internal bool AppMenuVisible {
            get;
            set;
        }
    }
}
namespace Infragistics.Prototypes.Shell.Controls {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Services;
    
    
    /// <summary>
    /// Sorts tree items by Name with ordinal comparison, which compares character codes with no
    /// culture or case folding, so "Zeta" sorts before "alpha" because 'Z' has a lower code than
    /// 'a'. Neither argument may be null, since Name is read from both.
    /// </summary>
    public class ProjectTreeItemComparer : System.Collections.Generic.IComparer<ProjectTreeItemViewModel> {
        
        public int Compare(ProjectTreeItemViewModel x, ProjectTreeItemViewModel y) {
            return string.Compare(x.Name, y.Name, System.StringComparison.Ordinal);
        }
    }
}
namespace Infragistics.Prototypes.Shell.ProjectHome.Comparers {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Services;
    
    
    /// <summary>
    /// Sorts files by name without extension using the current culture's rules, so the same list
    /// can sort differently on machines with different UI cultures.
    /// </summary>
    public class ProjectFileNameComparer : System.Collections.Generic.IComparer<ProjectFileViewModel> {
        
        public int Compare(ProjectFileViewModel x, ProjectFileViewModel y) {
            return string.Compare(x.File.NameWithoutExtension, y.File.NameWithoutExtension, System.StringComparison.CurrentCulture);
        }
    }
    
    /// <summary>
    /// Puts screens ahead of storyboards and otherwise falls back to Index. For example, a screen
    /// with Index 5 against a storyboard with Index 1 returns -1, so the screen comes first despite
    /// its higher index; two screens, or two storyboards, are ordered by Index alone.
    /// </summary>
    public class ProjectFileTypeComparer : System.Collections.Generic.IComparer<ProjectFileViewModel> {
        
        public int Compare(ProjectFileViewModel x, ProjectFileViewModel y) {
            if ((x.IsScreen && y.IsStoryboard)) {
                return -1;
            }
            if ((x.IsStoryboard && y.IsScreen)) {
                return 1;
            }
            return x.Index.CompareTo(y.Index);
        }
    }
    
    /// <summary>
    /// Sorts newest first by comparing y against x, which reverses the usual order; files with
    /// equal change times are then ordered by Header with ordinal comparison so the order stays
    /// stable between sorts.
    /// </summary>
    public class ProjectRecentlyChangedComparer : System.Collections.Generic.IComparer<ProjectFileViewModel> {
        
        public int Compare(ProjectFileViewModel x, ProjectFileViewModel y) {
            if (object.Equals(x.RecentlyChangedTime, y.RecentlyChangedTime)) {
                return string.Compare(x.Header, y.Header, System.StringComparison.Ordinal);
            }
            return y.RecentlyChangedTime.CompareTo(x.RecentlyChangedTime);
        }
    }
}
namespace Infragistics.Prototypes.Shell.ProjectHome {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Documents;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Ide;
    using Infragistics.Prototypes.Security;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Services.Analytics;
    using Infragistics.Prototypes.Services.Events;
    using Infragistics.Prototypes.Shell.ApplicationTabs;

    
    /// <summary>
    /// Backs the project home toolbar: it owns the share, export and run commands, the four
    /// dropdown actions the toolbar shows, and an export-enabled flag driven by export start and
    /// finish events.
    /// </summary>
    public class ProjectHomeToolBarViewModel : Infragistics.Prototypes.Extensions.ViewModelBase {
        
        private readonly Infragistics.Prototypes.Shell.ProjectHome.ProjectHomepageViewModel _projectHomepageViewModel;
        
        /// <summary>
        /// The four dropdown actions are built once in the constructor so the toolbar control can
        /// move the same instances between the main and alternative slots of its dropdowns.
        /// </summary>
        private readonly Infragistics.Prototypes.Controls.DropDownAction _shareSelectedAction;
        
        private readonly Infragistics.Prototypes.Controls.DropDownAction _sharePrototypeAction;
        
        private readonly Infragistics.Prototypes.Controls.DropDownAction _exportSelectedAction;
        
        private readonly Infragistics.Prototypes.Controls.DropDownAction _exportAllAction;
        
        /// <summary>
        /// Null until Prepare receives non-null services; the export, share and run paths all pass
        /// or use it.
        /// </summary>
        private Infragistics.Prototypes.Services.IShellServices _services;
        
        /// <summary>
        /// Starts true and is cleared while an export is running, so the export button can bind to
        /// it.
        /// </summary>
        private bool _isExportEnabled;
        
        /// <summary>
        /// ShareCommand wraps OnShare in a lambda because a method with an optional parameter does
        /// not convert to an Action method group; the others bind directly. Bind runs last, after
        /// every command and action exists.
        /// </summary>
        public ProjectHomeToolBarViewModel(Infragistics.Prototypes.Shell.ProjectHome.ProjectHomepageViewModel projectHomepageViewModel) {
            this._projectHomepageViewModel = projectHomepageViewModel;
            this.ShareCommand = new Infragistics.Prototypes.Extensions.Commands.RelayCommand(new System.Action(() => {
                this.OnShare();
            }));
            this.ShareSelectedCommand = new Infragistics.Prototypes.Extensions.Commands.RelayCommand(new System.Action(this.OnShareSelected));
            this.RunCommand = new Infragistics.Prototypes.Extensions.Commands.RelayCommand(new System.Action(this.OnRun));
            this._shareSelectedAction = new Infragistics.Prototypes.Controls.DropDownAction {
                Label = Infragistics.Prototypes.Shell.SR.ProjectHomeToolbar_ShareSelected, 
                Action = this.ShareSelectedCommand
            };
            this._sharePrototypeAction = new Infragistics.Prototypes.Controls.DropDownAction {
                Label = Infragistics.Prototypes.Shell.SR.ProjectHomeToolbar_Share, 
                Action = this.ShareCommand
            };
            this._exportSelectedAction = new Infragistics.Prototypes.Controls.DropDownAction {
                Label = Infragistics.Prototypes.Shell.SR.ProjectHomeToolbar_ExportSelected, 
                Action = new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(new System.Action(this.ExportSelected))
            };
            this._exportAllAction = new Infragistics.Prototypes.Controls.DropDownAction {
                Label = Infragistics.Prototypes.Shell.SR.ProjectHomeToolbar_ExportAll, 
                Action = new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(new System.Action(this.ExportAll))
            };
            this._isExportEnabled = true;
            this.Bind();
        }
        
        public Infragistics.Prototypes.Controls.DropDownAction ShareSelectedAction {
            get {
                return this._shareSelectedAction;
            }
        }
        
        public Infragistics.Prototypes.Controls.DropDownAction SharePrototypeAction {
            get {
                return this._sharePrototypeAction;
            }
        }
        
        public Infragistics.Prototypes.Controls.DropDownAction ExportSelectedAction {
            get {
                return this._exportSelectedAction;
            }
        }
        
        public Infragistics.Prototypes.Controls.DropDownAction ExportAllAction {
            get {
                return this._exportAllAction;
            }
        }
        
        public Infragistics.Prototypes.Extensions.Commands.RelayCommand ShareCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Extensions.Commands.RelayCommand ShareSelectedCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Extensions.Commands.RelayCommand RunCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Shell.ProjectHome.ProjectHomepageViewModel ProjectHomepageViewModel {
            get {
                return this._projectHomepageViewModel;
            }
        }
        
        /// <summary>
        /// SetValue updates the field and raises the change notification for bindings.
        /// </summary>
        public bool IsExportEnabled {
            get {
                return this._isExportEnabled;
            }
            set {
                this.SetValue(ref this._isExportEnabled, value, "IsExportEnabled");
            }
        }
        
        /// <summary>
        /// A null argument returns early and leaves any earlier services in place. The three
        /// subscriptions here are removed again in OnUnbind.
        /// </summary>
        public void Prepare(Infragistics.Prototypes.Services.IShellServices services) {
            if ((services == null)) {
                return;
            }
            this._services = services;
            this._services.EventAggregator.GetEvent<RunPrototypeEvent>().Subscribe(new System.Action<ProjectActionEventArgs>(this.OnRun));
            this._services.EventAggregator.GetEvent<ExportStartedEvent>().Subscribe(new System.Action<ExportStartedEventArgs>(this.OnExportStart));
            this._services.EventAggregator.GetEvent<ExportFinishedEvent>().Subscribe(new System.Action<ExportFinishedEventArgs>(this.OnExportFinished));
        }
        
        /// <summary>
        /// Resets the flag through UIElementExtensions.RunOnUi, whereas OnExportStart sets it
        /// directly.
        /// </summary>
        public void OnExportFinished(ExportFinishedEventArgs obj) {
            Infragistics.Prototypes.Extensions.UIElementExtensions.RunOnUi(new System.Action(() => {
                this.IsExportEnabled = true;
            }), false);
        }
        
        public void OnExportStart(ExportStartedEventArgs obj) {
            this.IsExportEnabled = false;
        }
        
        /// <summary>
        /// Builds a map from each selected file's key to an empty string list and opens the export
        /// dialog with the third argument false; ExportCurrentProject builds the same map but
        /// passes true.
        /// </summary>
        public void ExportSelected() {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AExportCall, "Project Home");
            ProjectHomeExport.ShowDialog(this._projectHomepageViewModel.Project, this._projectHomepageViewModel.SelectedFiles.ToDictionary(pair => pair.Key, pair => ((System.Collections.Generic.IEnumerable<string>)(new System.Collections.Generic.List<string>()))), false, this._services, this._projectHomepageViewModel.AllDocuments.ToList());
        }
        
        /// <summary>
        /// Exports a single design by wrapping it in a one-entry map with an empty list, tracked as
        /// a Mac app menu call.
        /// </summary>
        public void ExportDesign(Infragistics.Prototypes.Model.DocRef currentDesign) {
            AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AExportCall);
            ProjectHomeExport.ShowDialog(this._projectHomepageViewModel.Project, new System.Collections.Generic.Dictionary<Infragistics.Prototypes.Model.DocRef, System.Collections.Generic.IEnumerable<string>> {
                        {
                            currentDesign, ((System.Collections.Generic.IEnumerable<string>)(new System.Collections.Generic.List<string>()))
                        }}, false, this._services, this._projectHomepageViewModel.AllDocuments.ToList());
        }
        
        public void ExportAll() {
            this.ExportCurrentProject(false);
        }
        
        /// <summary>
        /// The flag only chooses which analytics call is made: a session-id event for the Mac menu,
        /// a custom "Project Home" label otherwise. The dialog call is the same either way.
        /// </summary>
        public void ExportCurrentProject(bool fromMacMenu) {
            if (fromMacMenu) {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AExportCall);
            }
            else {
                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AExportCall, "Project Home");
            }
            ProjectHomeExport.ShowDialog(this._projectHomepageViewModel.Project, this._projectHomepageViewModel.SelectedFiles.ToDictionary(pair => pair.Key, pair => ((System.Collections.Generic.IEnumerable<string>)(new System.Collections.Generic.List<string>()))), true, this._services, this._projectHomepageViewModel.AllDocuments.ToList());
        }
        
        /// <summary>
        /// Handles the run event from the aggregator. The arguments are ignored; the request is
        /// dropped unless the files view model exists and the environment's active project is this
        /// homepage's project, so only the matching project home reacts when several are open.
        /// </summary>
        public void OnRun(ProjectActionEventArgs args) {
            if (((this._projectHomepageViewModel.ProjectHomeFilesViewModel == null) 
                        || ((this._services.EnvironmentServices.ActiveProject == null) 
                        || (this._services.EnvironmentServices.ActiveProject != this.ProjectHomepageViewModel.Project)))) {
                return;
            }
            this.OnRun();
        }
        
        /// <summary>
        /// Passes true to the share dialog, where OnShareSelected and OnShareDesign pass false;
        /// fromMacMenu only picks the analytics call.
        /// </summary>
        internal void OnShare(bool fromMacMenu = false) {
            if (fromMacMenu) {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShareCall);
            }
            else {
                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareCall, "Project Home");
            }
            ProjectHomeShare.ShowDialog(this._projectHomepageViewModel, this._services, true, null);
        }
        
        internal void OnShareSelected() {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareCall, "Project Home");
            ProjectHomeShare.ShowDialog(this._projectHomepageViewModel, this._services, false, null);
        }
        
        /// <summary>
        /// Passes the given design as the last dialog argument, where the other share paths pass
        /// null.
        /// </summary>
        internal void OnShareDesign(OpenItem design) {
            AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShareCall);
            ProjectHomeShare.ShowDialog(this._projectHomepageViewModel, this._services, false, design);
        }
        
        /// <summary>
        /// Chooses what to run from the screens currently shown in the file list. Screens whose
        /// full name matches a project start screen are the candidates. With no candidates, a lone
        /// visible screen is run directly and anything else shows the missing-home dialog. One
        /// candidate is run at once. Several open a picker. Example: visible screens A, B, C with
        /// start screens B and C gives two candidates, so the picker lists B and C.
        /// </summary>
        internal void OnRun() {
            System.Collections.Generic.List<ProjectFileViewModel> filteredDesigns = this._projectHomepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles.Where(pf => pf.IsScreen).ToList();
            // Matches on File.FullName, so a start screen hidden by the current filter is not a
            // candidate.
            System.Collections.Generic.List<ProjectFileViewModel> selectedDesigns = filteredDesigns.Where(pf => this._projectHomepageViewModel.Project.StartScreens.Any(f => (f.FullName == pf.File.FullName))).ToList();
            if ((selectedDesigns.Count == 0)) {
                if ((filteredDesigns.Count == 1)) {
                    this._services.Run(filteredDesigns[0].File);
                }
                else {
                    MissingHomeInfoDialog.ShowDialog();
                }
            }
            else {
                if ((selectedDesigns.Count == 1)) {
                    ProjectFileViewModel startFile = selectedDesigns[0];
                    if ((startFile != null)) {
                        this._services.Run(startFile.File);
                    }
                }
                else {
                    // Builds a separate files view model holding only the candidates, so the
                    // picker's list does not disturb the homepage's own filtered list.
                    ProjectHomeFilesViewModel filter = new ProjectHomeFilesViewModel(this._projectHomepageViewModel) {
                            ShowPrototypeStartPoint = false
                    };
                    filter.ResetResults(selectedDesigns, true, true);
                    ProjectHomeSelectRunStartViewModel dialog = new ProjectHomeSelectRunStartViewModel {
                            FilesViewModel = filter, 
                            Hint = Infragistics.Prototypes.Shell.SR.SelectRunStart_Hint
                    };
                    // The run happens only when the dialog hands back a non-null file.
                    Infragistics.Prototypes.Shell.ProjectHome.ProjectHomeSelectRunStart.ShowDialog(dialog, new System.Action<ProjectFileViewModel>(startFile => {
                        if ((startFile != null)) {
                            this._services.Run(startFile.File);
                        }
                    }));
                }
            }
        }
        
        /// <summary>
        /// New delegates built from the same instance methods compare equal to those subscribed in
        /// Prepare, since .NET delegate equality goes by target and method. Nothing happens if
        /// Prepare never stored services.
        /// </summary>
        protected override void OnUnbind() {
            if ((this._services != null)) {
                this._services.EventAggregator.GetEvent<RunPrototypeEvent>().Unsubscribe(new System.Action<ProjectActionEventArgs>(this.OnRun));
                this._services.EventAggregator.GetEvent<ExportStartedEvent>().Unsubscribe(new System.Action<ExportStartedEventArgs>(this.OnExportStart));
                this._services.EventAggregator.GetEvent<ExportFinishedEvent>().Unsubscribe(new System.Action<ExportFinishedEventArgs>(this.OnExportFinished));
            }
        }
    }
    
    public partial class ProjectHomeToolBar : System.Windows.Controls.UserControl {
        
        public const int PopupHorizontalOffset = 1;
        
        /// <summary>
        /// The Dismiss handler added here is removed in Unbind.
        /// </summary>
        public ProjectHomeToolBar() {
            this.InitializeComponent();
            this.NewDesignDismissibleContent.Dismiss += this.OnDismissed;
        }
        
        /// <summary>
        /// Null whenever the DataContext is not this view model type, including after Unbind.
        /// </summary>
        internal ProjectHomeToolBarViewModel ProjectHomeToolBarViewModel {
            get {
                return (this.DataContext as ProjectHomeToolBarViewModel);
            }
        }
        
        public void OnNewDesign(object sender, System.Windows.RoutedEventArgs routedEventArgs) {
            this.OpenNewDesignContextualMenu();
        }
        
        /// <summary>
        /// Closes the popup, detaches the dismiss handler and clears the DataContext, after which
        /// ProjectHomeToolBarViewModel returns null.
        /// </summary>
        public void Unbind() {
            this.NewDesignPopup.IsOpen = false;
            this.NewDesignDismissibleContent.Dismiss -= this.OnDismissed;
            this.DataContext = null;
        }
        
        /// <summary>
        /// The new-design panel is always prepared, but the view model only gets services if the
        /// DataContext is already set, so the DataContext has to be assigned before this call.
        /// </summary>
        internal void Prepare(Infragistics.Prototypes.Services.IShellServices services) {
            this.NewDesignPanel.Prepare(services, true);
            if ((this.ProjectHomeToolBarViewModel != null)) {
                this.ProjectHomeToolBarViewModel.Prepare(services);
            }
        }
        
        /// <summary>
        /// Rebuilds both dropdowns from the list box selection; the sender has to be a ListBox and
        /// the DataContext has to be set. If any selected item is a screen, Share leads with "share
        /// selected" and offers the whole prototype as the alternative; otherwise it offers only
        /// the whole prototype. Any selection makes Export lead with "export selected" and offer
        /// "export all"; no selection leaves only "export all". Example: one selected storyboard
        /// gives the prototype share alone, plus both export choices.
        /// </summary>
        internal void OnFilesSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            System.Windows.Controls.ListBox listBox = ((System.Windows.Controls.ListBox)(sender));
            ProjectFileViewModel[] selectedItems = listBox.SelectedItems.OfType<ProjectFileViewModel>().ToArray();
            if (selectedItems.Any(v => v.IsScreen)) {
                this.ShareDropDown.AlternativeActions.Clear();
                this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.SharePrototypeAction);
                this.ShareDropDown.MainAction = this.ProjectHomeToolBarViewModel.ShareSelectedAction;
            }
            else {
                this.ShareDropDown.AlternativeActions.Clear();
                this.ShareDropDown.MainAction = this.ProjectHomeToolBarViewModel.SharePrototypeAction;
            }
            if (selectedItems.Any()) {
                this.ExportDropDown.AlternativeActions.Clear();
                this.ExportDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ExportAllAction);
                this.ExportDropDown.MainAction = this.ProjectHomeToolBarViewModel.ExportSelectedAction;
            }
            else {
                this.ExportDropDown.AlternativeActions.Clear();
                this.ExportDropDown.MainAction = this.ProjectHomeToolBarViewModel.ExportAllAction;
            }
        }
        
        /// <summary>
        /// Places the popup from the button's absolute position plus one, and offsets it vertically
        /// by the toolbar's rendered height. Example: a button at X 240 gives a horizontal offset
        /// of 241.
        /// </summary>
        private void OpenNewDesignContextualMenu() {
            System.Windows.Point position = UIElementExtensions.GetAbsolutePosition(this.NewDesignButton);
            this.NewDesignPopup.HorizontalOffset = (position.X + 1.0);
            this.NewDesignPopup.VerticalOffset = this.ActualHeight;
            this.NewDesignPopup.IsOpen = true;
        }
        
        /// <summary>
        /// Closes the popup when its dismissible content raises Dismiss.
        /// </summary>
        private void OnDismissed(object sender, System.EventArgs e) {
            this.CloseNewDesignContextualMenu();
        }
        
        private void CloseNewDesignContextualMenu() {
            this.NewDesignPopup.IsOpen = false;
        }
    }
    
    /// <summary>
    /// View model for one state of a project file, holding its size, margin, display flags and a
    /// thumbnail built on demand through a supplied factory.
    /// </summary>
    public class ProjectFileStateViewModel : Infragistics.Prototypes.Extensions.ViewModelBase {
        
        private readonly bool _isMain;
        
        /// <summary>
        /// Called only from StateThumbnail when the invalidation flag is set, never from the
        /// constructor.
        /// </summary>
        private readonly System.Func<System.Windows.Media.ImageSource> _getStateThumbnail;
        
        private string _highlightedText;
        
        private double _stateWidth;
        
        private double _stateHeight;
        
        private System.Windows.Thickness _stateMargin;
        
        private bool _show;
        
        private bool _isSelected;
        
        private bool _isMouseOver;
        
        /// <summary>
        /// True means the next StateThumbnail read calls the factory; exposed read-only as
        /// IsIsThumbnailInvalidated.
        /// </summary>
        private bool _isThumbnailInvalidated;
        
        private System.Windows.Media.ImageSource _stateThumbnail;
        
        /// <summary>
        /// The integer width and height are stored as doubles, and Show starts true. Ending with
        /// InvalidateThumbnail means the factory runs on the first read of StateThumbnail rather
        /// than here.
        /// </summary>
        public ProjectFileStateViewModel(Infragistics.Prototypes.Model.Files.File parentFile, string stateId, string stateName, System.Func<System.Windows.Media.ImageSource> getStateThumbnail, int stateWidth, int stateHeight, System.Windows.Thickness margin, bool isMain = false) {
            this.ParentFile = parentFile;
            this.StateId = stateId;
            this.StateName = stateName;
            this._getStateThumbnail = getStateThumbnail;
            this.StateWidth = stateWidth;
            this.StateHeight = stateHeight;
            this.StateMargin = margin;
            this.Show = true;
            this._isMain = isMain;
            this.MouseEnterCommand = new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(new System.Action(this.OnMouseEnter));
            this.MouseLeaveCommand = new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(new System.Action(this.OnMouseLeave));
            this.InvalidateThumbnail();
        }
        
        /// <summary>
        /// Left null by the constructor; only MouseEnterCommand and MouseLeaveCommand are created
        /// in this class, and SetHomeCommand is likewise left unset.
        /// </summary>
        public Infragistics.Prototypes.Extensions.Commands.DelegateCommand<ProjectFileStateViewModel> SelectStateCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Extensions.Commands.DelegateCommand<ProjectFileStateViewModel> OpenStateCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Extensions.Commands.DelegateCommand MouseEnterCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Extensions.Commands.DelegateCommand MouseLeaveCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Extensions.Commands.DelegateCommand SetHomeCommand {
            get;
            set;
        }
        
        public Infragistics.Prototypes.Model.Files.File ParentFile {
            get;
            private set;
        }
        
        public string StateId {
            get;
            private set;
        }
        
        public string StateName {
            get;
            private set;
        }
        
        public bool IsIsThumbnailInvalidated {
            get {
                return this._isThumbnailInvalidated;
            }
        }
        
        /// <summary>
        /// The flag is cleared before the factory runs, so the factory runs at most once per
        /// invalidation and later reads return the cached image.
        /// </summary>
        public System.Windows.Media.ImageSource StateThumbnail {
            get {
                if (this._isThumbnailInvalidated) {
                    this._isThumbnailInvalidated = false;
                    this._stateThumbnail = this._getStateThumbnail();
                }
                return this._stateThumbnail;
            }
        }
        
        /// <summary>
        /// Link back to the owning file view model; nothing in this class sets or reads it.
        /// </summary>
        public Infragistics.Prototypes.Shell.ProjectHome.ProjectFileViewModel ProjectFileViewModel {
            get;
            set;
        }
        
        public bool IsMain {
            get {
                return this._isMain;
            }
        }
        
        /// <summary>
        /// This setter and the ones below raise PropertyChanged on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public double StateWidth {
            get {
                return this._stateWidth;
            }
            set {
                this._stateWidth = value;
                this.RaisePropertyChanged("StateWidth");
            }
        }
        
        public double StateHeight {
            get {
                return this._stateHeight;
            }
            set {
                this._stateHeight = value;
                this.RaisePropertyChanged("StateHeight");
            }
        }
        
        public System.Windows.Thickness StateMargin {
            get {
                return this._stateMargin;
            }
            set {
                this._stateMargin = value;
                this.RaisePropertyChanged("StateMargin");
            }
        }
        
        public string HighlightedText {
            get {
                return this._highlightedText;
            }
            set {
                this._highlightedText = value;
                this.RaisePropertyChanged("HighlightedText");
            }
        }
        
        public bool Show {
            get {
                return this._show;
            }
            set {
                this._show = value;
                this.RaisePropertyChanged("Show");
            }
        }
        
        public bool IsSelected {
            get {
                return this._isSelected;
            }
            set {
                this._isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
        
        public bool IsMouseOver {
            get {
                return this._isMouseOver;
            }
            set {
                this._isMouseOver = value;
                this.RaisePropertyChanged("IsMouseOver");
            }
        }
        
        /// <summary>
        /// Only marks the cache stale and announces the change; any binding that then reads
        /// StateThumbnail triggers the factory.
        /// </summary>
        public void InvalidateThumbnail() {
            this._isThumbnailInvalidated = true;
            this.RaisePropertyChanged("StateThumbnail");
        }
        
        /// <summary>
        /// Drops the cached image and invalidates it, so a rebound view gets a freshly built
        /// thumbnail.
        /// </summary>
        protected override void OnBind() {
            base.OnBind();
            this._stateThumbnail = null;
            this.InvalidateThumbnail();
        }
        
        /// <summary>
        /// Clears both the cache and the flag, so StateThumbnail returns null after unbinding
        /// without calling the factory until InvalidateThumbnail or OnBind runs again.
        /// </summary>
        protected override void OnUnbind() {
            base.OnUnbind();
            this._stateThumbnail = null;
            this._isThumbnailInvalidated = false;
        }
        
        /// <summary>
        /// Invoked through MouseEnterCommand; it and OnMouseLeave give the view a bound hover flag.
        /// </summary>
        private void OnMouseEnter() {
            this.IsMouseOver = true;
        }
        
        private void OnMouseLeave() {
            this.IsMouseOver = false;
        }
    }
}
