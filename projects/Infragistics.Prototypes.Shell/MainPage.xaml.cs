/*
 * Hosts the shell's main view. The service-based constructor subscribes to events on the shared
 * event aggregator, builds the controls, and binds the application tabs, the notification control
 * and the licensing elements to their view models. The event handlers keep the application menu
 * layer, the tabs and the blank state in step with the active project and document. They also send
 * share and export requests to the toolbar view model of the current project home page. Menu
 * buttons record an analytics event and forward to ShellActions or IShellServices, whose Can*
 * checks also decide which buttons are enabled. Startup and a startup update check wait until the
 * licensing view model stops asking to start a trial, and the window bounds are written to the
 * user profile as the content size changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.ApplicationTabs;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Licensing;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.Prototypes.Shell.Services.Update;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell
{
    public sealed partial class MainPage : UserControl, IDisposable, IExtensionPanels
    {
        /// <summary>
        /// Shared logger for the errors caught while saving, clearing or restoring window bounds.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(MainPage));
        /// <summary>
        /// Created only by the service-based constructor, so it stays null after the parameterless
        /// one; Dispose checks for that.
        /// </summary>
        private readonly ApplicationTabsViewModel _applicationTabsViewModel;
        /// <summary>
        /// Null when the parameterless constructor is used, which is why Dispose tests it before
        /// unsubscribing.
        /// </summary>
        private readonly IShellServices _services;
        private readonly ShellActions _actions;
        private readonly ScriptableMembers _scriptableMembers;
        private readonly LicensingViewModel _licensingViewModel;
        private readonly IShellStartupServices _shellStartupServices;

        /// <summary>
        /// The one document whose PropertyChanged is hooked to refresh the menu buttons;
        /// OnActiveDocumentChanged unhooks the old item before storing the new one, and Dispose
        /// unhooks it last.
        /// </summary>
        private OpenItem _currentOpenItem;
        
        // sometimes we lose everything on save as. Maintain old data to revert to if canceled
        private PreviousState _previousSaveAsState;

        /// <summary>
        /// Set when a startup update check is asked for while the start-trial prompt is still
        /// showing, so the check can run once that prompt goes away.
        /// </summary>
        private bool _shouldCheckForUpdateAfterStartingTrial;

        #region constructor

        /// <summary>
        /// Builds the controls and menu wiring only; every service field stays null, and
        /// ToggleApplicationMenuButtonsEnabledStatus guards against the null _actions on this path.
        /// </summary>
        public MainPage()
        {
            InitializeMainPage();
        }

        /// <summary>
        /// Handler subscriptions come first, then _actions is assigned before InitializeMainPage,
        /// because that method already calls ToggleApplicationMenuButtonsEnabledStatus, which reads
        /// _actions.
        /// </summary>
        public MainPage(IShellServices services,
                        UpdateServices updateService,
                        ScriptableMembers scriptableMembers, 
                        ShellActions shellActions,
                        HelpAboutViewModel helpAboutViewModel,
                        LicensingViewModel licensingViewModel,
                        IShellStartupServices startupServices,
                        ActiveTabServices activeTabServices)
        {
            _services = services;
            _shellStartupServices = startupServices;

            // flash
            _services.EventAggregator.GetEvent<FlashLightEvent>().Subscribe(OnFlashLight);

            // active
            _services.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Subscribe(OnActiveDocumentChanged);

            // active
            _services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Subscribe(OnActiveProjectChanged);

            // select
            _services.EventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(OnDocumentOpened);

            // select
            _services.EventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(OnProjectOpened);

            _services.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(OnProjectClosed);
            _services.EventAggregator.GetEvent<LastProjectClosedAfterSaveEvent>().Subscribe(OnLastProjectClosedAfterSave);

            _services.EventAggregator.GetEvent<BeforeSaveAsEvent>().Subscribe(OnBeforeSaveAs);
            _services.EventAggregator.GetEvent<AfterSaveAsEvent>().Subscribe(OnAfterSaveAs);

            _services.EventAggregator.GetEvent<RecentProjectOpenedEvent>().Subscribe(OnRecentProjectOpened);

            // highlight
            _services.EventAggregator.GetEvent<DocumentSelectedEvent>().Subscribe(OnDocumentSelected);

            _services.EventAggregator.GetEvent<ShowHelpAboutEvent>().Subscribe(OnShowHelpAbout);
            _services.EventAggregator.GetEvent<CheckForUpatesEvent>().Subscribe(OnCheckForUpdates);
            _services.EventAggregator.GetEvent<ExportCurrentDesignEvent>().Subscribe(OnExportCurrentDesignEvent);
            _services.EventAggregator.GetEvent<ExportCurrentProjectEvent>().Subscribe(OnExportCurrentProjectEvent);
            _services.EventAggregator.GetEvent<ShareCurrentDesignEvent>().Subscribe(OnShareCurrentDesignEvent);
            _services.EventAggregator.GetEvent<ShareCurrentProjectEvent>().Subscribe(OnShareCurrentProjectEvent);
            _services.EventAggregator.GetEvent<ShareCurrentProjectAsScreenpartEvent>().Subscribe(OnShareCurrentProjectAsScreenpartEvent);
            _services.EventAggregator.GetEvent<ShareCurrentDesignAsScreenpartEvent>().Subscribe(OnShareCurrentDesignAsScreenpartEvent);

            // refresh progress overlays
            _services.EventAggregator.GetEvent<ReferenceRefactorStartedEvent>().Subscribe(OnReferenceRefactorStartedEvent);
            _services.EventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Subscribe(OnReferenceRefactorEndedEvent);
            _services.EventAggregator.GetEvent<RefreshStartedEvent>().Subscribe(OnRefreshStartedEvent);
            _services.EventAggregator.GetEvent<RefreshEndedEvent>().Subscribe(OnRefreshEndedEvent);
            _services.EventAggregator.GetEvent<PromotionEvent>().Subscribe(OnPromotionEvent);

            _actions = shellActions;
            _scriptableMembers = scriptableMembers;
            // Passes this page to the actions object so its shortcuts are configured against it,
            // before the controls are created.
            _actions.ConfigureShortcutHost(this);

            // Creates the named controls; everything below that touches ApplicationTabs, panels or
            // overlays depends on this having run.
            InitializeMainPage();

            // The tab view model exists only from here on, so ToggleBlankStateVisiblity, reached
            // earlier through ShowApplicationMenu in InitializeMainPage, checks it for null.
            _applicationTabsViewModel = new ApplicationTabsViewModel(services, activeTabServices);
            ApplicationTabs.DataContext = _applicationTabsViewModel;
            
            // Update progress is shown on this page's busy indicator.
            updateService.BusyIndicator = MainBusyIndicator;

            _services.StartSession(_ =>
            {
                // prepare the application menu sections with data; the session's callback runs
                // before App reads HelpAboutPanel.ViewModel
                OpenDesignPanel.Prepare(_services);
                HelpAboutPanel.Prepare(helpAboutViewModel, updateService);
                SamplesPanel.Prepare(_services);
                DocumentsRecoveredDialog.Prepare(helpAboutViewModel);
                ApplicationTabs.UpdateNotification.Prepare(updateService, _services, HelpAboutPanel);

                // Both silent checks start only once the session callback has prepared the panels
                // above.
                helpAboutViewModel.CheckForApplicationUpdatesSilently();
                helpAboutViewModel.CheckForContentUpdatesSilently();
            });

            // The notification control gets its own view model, separate from the licensing
            // context set below.
            NotificationControl.DataContext = new NotificationControlViewModel(_services);

            _licensingViewModel = licensingViewModel;

            // The handler is attached before Bind, so any ShouldShowStartTrial change raised while
            // binding already reaches it.
            _licensingViewModel.PropertyChanged += OnLicensingViewModelPropertyChanged;
            _licensingViewModel.Bind();
                        
            // One licensing view model serves as data context for the page, its layout root and
            // each licensing element below.
            DataContext = _licensingViewModel;
            
            LayoutRoot.DataContext = _licensingViewModel;

            License.DataContext = _licensingViewModel;
            ApplicationTabs.PendingDaysTop.DataContext = _licensingViewModel;
            PendingDaysTop.DataContext = _licensingViewModel;
            EnterLicensePopup.DataContext = _licensingViewModel;
            
            
            // Runs after InitializeComponent, which creates the EmbeddedFontReferences container
            // it fills.
            AddReferenceToEmbeddedFonts();

            // The tooltip binds to the menu toggle button itself rather than to a view model.
            ButtonTooltip.DataContext = ShowApplicationMenuButton;

            // Closing the refresh overlay is what restores the keyboard and clears the home page
            // refresh flag, so the handler is attached once here and removed in Dispose.
            IsRefreshInProgressOverlayMessage.Closed += OnRefreshOverlayClosed;
        }

        /// <summary>
        /// With no active project this does nothing; otherwise it first brings up that project's
        /// home page so GetCurrentHomePage returns it, then starts the screenpart library share
        /// from its toolbar.
        /// </summary>
        private void OnShareCurrentProjectAsScreenpartEvent(EventArgs obj)
        {
            if ( _services.ActiveProject != null)
            {
                ApplicationTabs.DoShowHomepage(_services.ActiveProject);
                ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.OnShareScreenpartLibrary(true);
            }
        }
        #endregion constructor



        /// <summary>
        /// Exposes the Bottom element from the markup as a panel other code can fill.
        /// </summary>
        public Panel BottomPanel
        {
            get { return Bottom; }
        }

        public void Startup()
        {
            // While the start-trial prompt is pending, startup is held back;
            // OnLicensingViewModelPropertyChanged calls this again whenever that flag changes.
            if (!_licensingViewModel.ShouldShowStartTrial)
            {
                _shellStartupServices.Startup();
            }
        }

        /// <summary>
        /// Passes the promotion to the notification area inside the application tabs.
        /// </summary>
        public void OnPromotionEvent(IPromotionDialog promotion)
        {
            this.ApplicationTabs.PromotionNotification.Initialize(promotion);
        }

        /// <summary>
        /// Reacts only to ShouldShowStartTrial. Example: CheckForUpdates(true) ran while the prompt
        /// showed and set the deferred flag; when the prompt later closes with neither the
        /// pending-days key entry nor the licensed dialog visible, CheckForUpdates(true) now passes
        /// its trial guard and runs. Startup is attempted on every change of this property.
        /// </summary>
        public void OnLicensingViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShouldShowStartTrial")
            {
                if (_shouldCheckForUpdateAfterStartingTrial &&
                    !_licensingViewModel.ShouldShowStartTrial &&
                    !_licensingViewModel.PendingDaysEnterProductKeyVisible &&
                   !_licensingViewModel.ShowLicensedDialog)
                {
                    CheckForUpdates(true);
                }
                
                Startup();
            }
        }
        
        #region wr
        /// <summary>
        /// Plays the FlashAnimation storyboard from the page resources.
        /// </summary>
        public void OnFlashLight(System.Windows.Media.Imaging.BitmapSource e)
        {
            ((Storyboard)Resources["FlashAnimation"]).Begin();
        }

        /// <summary>
        /// Shows the in-progress overlay while interaction references are being fixed;
        /// OnReferenceRefactorEndedEvent hides it.
        /// </summary>
        public void OnReferenceRefactorStartedEvent(EventArgs obj)
        {
            IsFixingInteractionsOverlayMessage.IsOpenInProgress = true;
        }

        /// <summary>
        /// Only marks the overlay as no longer in progress; the keyboard and the home page refresh
        /// flag are restored later in OnRefreshOverlayClosed.
        /// </summary>
        public void OnRefreshEndedEvent(EventArgs obj)
        {
            IsRefreshInProgressOverlayMessage.IsOpenInProgress = false;
        }

        public void OnRefreshStartedEvent(EventArgs obj)
        {
            // The home page flag is set only when a project is active, matching the same check in
            // OnRefreshOverlayClosed.
            if (_services.ActiveProject != null)
            {
                var homePage = ApplicationTabs.GetCurrentHomePage();
                homePage.ProjectHomepageViewModel.IsRefreshing = true;
            }

            IsRefreshInProgressOverlayMessage.IsOpenInProgress = true;
            // Keyboard input is blocked through a delegate that returns true until the overlay's
            // Closed handler swaps in one that returns false.
            _services.EnvironmentServices.ActionManager.IsKeyboardDisabled = () => true;

            // Called after IsOpenInProgress and the keyboard block are both set, so the overlay
            // works from the new state.
            IsRefreshInProgressOverlayMessage.UpdateIsOpenStatus();
        }

        /// <summary>
        /// Runs when the refresh overlay closes. It re-enables the keyboard; with an active project
        /// it also clears the home page refresh flag and publishes RefreshProgressEndedEvent.
        /// </summary>
        public void OnRefreshOverlayClosed(object sender, EventArgs e)
        {
            _services.EnvironmentServices.ActionManager.IsKeyboardDisabled = () => false;
            if (_services.ActiveProject != null)
            {
                var homePage = ApplicationTabs.GetCurrentHomePage();
                homePage.ProjectHomepageViewModel.IsRefreshing = false;

                _services.EventAggregator.GetEvent<RefreshProgressEndedEvent>().Publish(new EventArgs());
            }
        }

        public void OnReferenceRefactorEndedEvent(ReferenceRefactorEndedEventArgs obj)
        {
            IsFixingInteractionsOverlayMessage.IsOpenInProgress = false;            
        }

        /// <summary>
        /// Shares the active project from its home page toolbar; nothing happens with no active
        /// project.
        /// </summary>
        public void OnShareCurrentProjectEvent(EventArgs obj)
        {
            if (_services.ActiveProject != null)
            {
                ApplicationTabs.DoShowHomepage(_services.ActiveProject);
                ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.OnShare(true);
            }
        }
        
        public void OnShareCurrentDesignEvent(EventArgs obj)
        {
            // The active document is read before the home page is shown, so the toolbar receives
            // the design that was active when the request arrived.
            if (_services.ActiveDocument != null )
            {
                var openItem = _services.ActiveDocument;
                ApplicationTabs.DoShowHomepage(_services.ActiveProject);
                ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.OnShareDesign(openItem);
            }
        }

        private void OnShareCurrentDesignAsScreenpartEvent(EventArgs obj)
        {
            // Requires an active document whose file is a screen part. Unlike the other share
            // handlers, this one does not switch to the home page first; it uses whatever
            // GetCurrentHomePage returns.
            if (_services.ActiveDocument != null && _services.ActiveDocument.File.IsScreenPart)
            {
                AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CMacAppMenu, AnalyticsTracker.AShareScreenpartLibraryCall);

                ProjectHomeShare.ShowScreenpartLibraryDialog(ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel,
                                                             _services, _services.ActiveDocument.File);
            }
        }

        public void OnExportCurrentProjectEvent(EventArgs obj)
        {
            // Brings up the active project's home page, then exports the whole project through its
            // toolbar.
            if (_services.ActiveProject != null)
            {
                ApplicationTabs.DoShowHomepage(_services.ActiveProject);
                ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.ExportCurrentProject(true);
            }
        }

        public void OnExportCurrentDesignEvent(EventArgs obj)
        {
            // Exports only the active document's file content, after switching to the project home
            // page.
            if (_services.ActiveDocument != null)
            {
                var docRef = _services.ActiveDocument.File.Content;
                ApplicationTabs.DoShowHomepage(_services.ActiveProject);
                ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.ExportDesign(docRef);
            }
        }

        public void OnCheckForUpdates(EventArgs obj)
        {
            // Requests coming from this event call CheckForUpdates without the startup argument,
            // so they are never deferred for the trial prompt.
            CheckForUpdates();
        }

        public void OnShowHelpAbout(EventArgs obj)
        {
            // Opens the menu first and then selects the help section inside it.
            ShowApplicationMenu();
            HelpItem.IsSelected = true;
        }

        public void OnDocumentSelected(DocumentActionEventArgs obj)
        {
            // The menu stays open when no project is open, because there is nothing behind it to
            // show.
            if (_services.EnvironmentServices.OpenProjects.Any())
            {
                HideApplicationMenu();
            }
        }

        public void OnAfterSaveAs(SaveResultEventArgs saveResultEventArgs)
        {
            // Without a snapshot from OnBeforeSaveAs there is nothing to restore. With one, tabs
            // and menu visibility are reverted only when the save was canceled or did not save.
            if (_previousSaveAsState != null)
            {
                if (saveResultEventArgs.SaveResult.IsCanceled || saveResultEventArgs.SaveResult.IsNotSaved)
                {
                    ApplicationTabs.RestoreState(_previousSaveAsState.SelectedProject, _previousSaveAsState.SelectedDocument);
                    
                    if (_previousSaveAsState.AppMenuVisible)
                    {
                        ShowApplicationMenu();
                    }
                    else
                    {
                        HideApplicationMenu();
                    }
                }
            }

            // Cleared on every outcome, so each save-as relies on a fresh snapshot taken by
            // OnBeforeSaveAs.
            _previousSaveAsState = null;
        }

        public void OnBeforeSaveAs(EventArgs obj)
        {
            // Records menu visibility and the active project and document shown in the tabs, which
            // OnAfterSaveAs restores if the save-as does not complete.
            _previousSaveAsState = new PreviousState
                                   {
                                       AppMenuVisible = ApplicationMenuLayer.Visibility == Visibility.Visible,
                                       SelectedProject = ApplicationTabs.ApplicationTabsViewModel.ActiveProject,
                                       SelectedDocument = ApplicationTabs.ApplicationTabsViewModel.ActiveProject.ActiveDocument
                                   };
        }

        public void OnLastProjectClosedAfterSave(ProjectActionEventArgs obj)
        {
            // Switches the menu to the Open section and selects the most recent entry in its
            // recent list.
            OpenItem.IsSelected = true;
            OpenDesignPanel.RecentlyOpened.SelectMostRecent();
        }

        #endregion wr


        public void Dispose()
        {
            // active
            if (_services != null)
            {
                _services.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Unsubscribe(OnActiveDocumentChanged);
                _services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Unsubscribe(OnActiveProjectChanged);

                // document selected
                _services.EventAggregator.GetEvent<DocumentOpenedEvent>().Unsubscribe(OnDocumentOpened);

                // project selected
                _services.EventAggregator.GetEvent<ProjectOpenedEvent>().Unsubscribe(OnProjectOpened);
                _services.EventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(OnProjectClosed);

                _services.EventAggregator.GetEvent<RecentProjectOpenedEvent>().Unsubscribe(OnRecentProjectOpened);

                // highlight
                _services.EventAggregator.GetEvent<DocumentSelectedEvent>().Unsubscribe(OnDocumentSelected);
            }

            ShowApplicationMenuButton.Click -= OnToggleApplicationMenu;

            // menu
            SaveButton.Click -= OnSave;
            CloseButton.Click -= OnClose;

            CloseAllButton.Click -= OnCloseAll;
            SaveAllButton.Click -= OnSaveAll;
            DuplicateButton.Click -= OnDuplicate;
            SaveAsButton.Click -= OnSaveAs;

            ExitIndigoStudioButton.Click -= OnExit;

            // selection
            ApplicationTabs.SelectionChanged -= OnApplicationTabsSelectionChanged;
            ApplicationTabs.HomePageActivated -= OnHomePageActivated;

            SizeChanged -= OnWindowContentSizeChanged;

            HelpAboutPanel.UpdateCompleted -= OnUpdateCompleted;

            // Unhooks the one open item still observed so it no longer calls back into this page.
            if (_currentOpenItem != null)
            {
                _currentOpenItem.PropertyChanged -= OnCurrentOpenItemPropertyChanged;
                _currentOpenItem = null;
            }

            if (_applicationTabsViewModel != null)
            {
                _applicationTabsViewModel.Dispose();
            }

            HelpAboutPanel.Dispose();
            
            // The licensing handler is detached before Unbind, pairing the attach-then-Bind order
            // in the constructor.
            if (_licensingViewModel != null)
            {
                _licensingViewModel.PropertyChanged -= OnLicensingViewModelPropertyChanged;
                _licensingViewModel.Unbind();
            }

            IsRefreshInProgressOverlayMessage.Closed -= OnRefreshOverlayClosed;
        }

        #region eventhandlers

        public void OnActiveProjectChanged(ActiveProjectChangedEventArgs activeProjectChangedEventArgs)
        {
            // Any project change closes the menu and re-evaluates which menu commands are
            // available.
            HideApplicationMenu();
            ToggleApplicationMenuButtonsEnabledStatus();
        }

        public void OnProjectOpened(ProjectActionEventArgs projectActionEventArgs)
        {
            if (projectActionEventArgs.Project != null)
            {
                // Shows the home page when the tab is newly added (AddTab returns true), when no
                // project is active, or when the active tab belongs to another project; reopening
                // the project that is already active leaves the current view alone.
                if (ApplicationTabs.AddTab(projectActionEventArgs.Project, _services) ||
                    ApplicationTabs.ApplicationTabsViewModel.ActiveProject == null ||
                    ApplicationTabs.ApplicationTabsViewModel.ActiveProject.Project != projectActionEventArgs.Project)
                {
                    ApplicationTabs.DoShowHomepage(projectActionEventArgs.Project, true);
                }

                HideApplicationMenu();
            }
        }

        public void OnRecentProjectOpened(ProjectActionEventArgs projectActionEventArgs)
        {
            if (projectActionEventArgs.Project != null)
            {
                // Shows the home page of a project opened from the recent list; the menu state is
                // left unchanged here.
                ApplicationTabs.DoShowHomepage(projectActionEventArgs.Project, false, true);
            }
        }

        public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
        {
            // After the last project closes, the menu is shown with its current section kept
            // rather than reset to Open.
            if (!_services.EnvironmentServices.OpenProjects.Any())
            {
                GoToDefaultStartMenuOption(true);
                ShowApplicationMenu();
            }

            ToggleApplicationMenuButtonsEnabledStatus();
        }


        public void OnDocumentOpened(DocumentOpenedEventArgs documentOpenedEventArgs)
        {
            var openItem = documentOpenedEventArgs.Document;
            if (openItem != null)
            {
                // The editor is created against the application's root visual before the tab is
                // added, so the tab receives a document that already has its editor.
                openItem.DocumentEditor = _services.CreateEditor(openItem, (FrameworkElement) Application.Current.RootVisual);

                ApplicationTabs.AddTab(openItem, _services);

                // Only editors that implement IDocumentEditor get the open argument passed with
                // the event.
                var documentEditorWithProcessOpen = openItem.DocumentEditor as IDocumentEditor;
                if (documentEditorWithProcessOpen != null)
                {
                    documentEditorWithProcessOpen.ProcessOpen(documentOpenedEventArgs.Argument);
                }
            }
        }

        public void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs activeDocumentChangedEventArgs)
        {
            // Unhooked first so at most one document drives the button state at a time.
            if (_currentOpenItem != null)
            {
                _currentOpenItem.PropertyChanged -= OnCurrentOpenItemPropertyChanged;
            }

            var openItem = activeDocumentChangedEventArgs.OpenItem;
            _currentOpenItem = openItem;
            // A new active document closes the menu, selects its tab and starts observing it; with
            // no document but an active project, the project's home page is shown instead; with
            // neither, only the buttons are refreshed.
            if (openItem != null)
            {
                HideApplicationMenu();
                ApplicationTabs.DoSelectDocument(openItem);
                _currentOpenItem.PropertyChanged += OnCurrentOpenItemPropertyChanged;

                var documentEditorWithProcessOpen = openItem.DocumentEditor as IDocumentEditor;
                if (documentEditorWithProcessOpen != null)
                {
                    documentEditorWithProcessOpen.ProcessOpen(activeDocumentChangedEventArgs.Parameter);
                }
            }
            else if (_services.ActiveProject != null)
            {
                HideApplicationMenu();
                ApplicationTabs.DoShowHomepage(_services.ActiveProject);
            }

            ToggleApplicationMenuButtonsEnabledStatus();
        }
        #endregion eventhandlers

        /// <summary>
        /// Example: with true the menu opens and keeps whichever section was selected; with the
        /// default false the Open section is selected after opening.
        /// </summary>
        public void GoToDefaultStartMenuOption(bool keepCurrentMenuSelection = false)
        {
            ShowApplicationMenu();
            
            if (keepCurrentMenuSelection)
            {
                return;
            }

            OpenItem.IsSelected = true;
        }

        public void CheckForUpdates(bool invokedFromStartup = false)
        {
            // A startup check while the trial prompt shows is only remembered, and
            // OnLicensingViewModelPropertyChanged runs it later.
            if (invokedFromStartup && _licensingViewModel.ShouldShowStartTrial)
            {
                _shouldCheckForUpdateAfterStartingTrial = true;
                return;
            }

            // The completion callback ignores its result.
            HelpAboutPanel.CheckForUpdatesInternal((result) => { /* do nothing */ }, invokedFromStartup);
        }
        
        #region private methods
        /// <summary>
        /// Shared by both constructors: builds the controls, opens the menu, wires buttons,
        /// drag-and-drop and tab events, and sets the initial button state.
        /// </summary>
        private void InitializeMainPage()
        {
            InitializeComponent();

            ShowApplicationMenu();

            ShowApplicationMenuButton.Click += OnToggleApplicationMenu;

            SaveButton.Click += OnSave;
            CloseButton.Click += OnClose;

            CloseAllButton.Click += OnCloseAll;
            SaveAllButton.Click += OnSaveAll;
            DuplicateButton.Click += OnDuplicate;
            SaveAsButton.Click += OnSaveAs;

            
            ExitIndigoStudioButton.Click += OnExit;

            AllowDrop = true;
            Drop += OnDrop;

            ApplicationTabs.SelectionChanged += OnApplicationTabsSelectionChanged;
            ApplicationTabs.HomePageActivated += OnHomePageActivated;

            // Queued on the dispatcher so focus is requested after construction finishes rather
            // than during it.
            Deployment.Current.Dispatcher.BeginInvoke(() => ShowApplicationMenuButton.Focus());
            ToggleApplicationMenuButtonsEnabledStatus();

            HelpAboutPanel.UpdateCompleted += OnUpdateCompleted;
        }

        private void AddReferenceToEmbeddedFonts()
        {
            // Adds one TextBlock per embedded font name, each using that font's reference as its
            // FontFamily.
            foreach (var fontName in EmbeddedFonts.Fonts)
            {
                EmbeddedFontReferences.Children.Add(new TextBlock
                                                      {
                                                          FontFamily = EmbeddedFonts.GetReferenceToEmbeddedFont(fontName)
                                                      });
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data == null) return;
            // Only file drops, which arrive as the files' paths, are handled. Any other dragged data is
            // ignored.
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            // A drop that is not a file list yields null here and is skipped.
            FileInfo[] fileInfos = paths == null ? null : paths.Select(path => new FileInfo(path)).ToArray();
            if (fileInfos != null)
            {
                // Example: three files dropped at (100, 50) are passed at (100, 50), (110, 60) and
                // (120, 70), each with the multi-file flag true; a single file gets false.
                // Coordinates are formatted with the invariant culture, so 100.5 is passed as
                // "100.5".
                var dropX = e.GetPosition(this).X;
                var dropY = e.GetPosition(this).Y;
                foreach (var fileInfo in fileInfos)
                {
                    _scriptableMembers.Drop(dropX.ToString(CultureInfo.InvariantCulture), dropY.ToString(CultureInfo.InvariantCulture), fileInfo.FullName, fileInfos.Count() > 1);
                    dropX += 10;
                    dropY += 10;
                }
            }
        }

        private void OnUpdateCompleted(object sender, EventArgs e)
        {
            try
            {
                // On Mac the saved bounds are reset to Bounds.Zero and size tracking stops, so
                // later resizes during this session do not write new bounds.
                if (EnvironmentHelper.IsMac)
                {
                    _services.EnvironmentServices.Workspace.UserRoot.Profile.LastScreenBounds = Bounds.Zero;

                    SizeChanged -= OnWindowContentSizeChanged;
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged and do not interrupt the update completion.
                _Log.Error(ex, "Error clearing last screen bounds after update");
            }
        }

        private void RestoreScreenSize()
        {
            try
            {
                // Bounds.Zero means nothing was saved, so the window is left as is.
                var profile = _services.EnvironmentServices.Workspace.UserRoot.Profile;
                var lastScreenBounds = profile.LastScreenBounds;
                if (lastScreenBounds != Bounds.Zero)
                {
                    // Saved bounds with AutoWidth maximize the window; otherwise position and size
                    // are applied one by one.
                    if (lastScreenBounds.AutoWidth)
                    {
                        Application.Current.MainWindow.WindowState = WindowState.Maximized;
                    }
                    else
                    {
                        Application.Current.MainWindow.Left = lastScreenBounds.Left;
                        Application.Current.MainWindow.Top = lastScreenBounds.Top;
                        Application.Current.MainWindow.Width = lastScreenBounds.Width;
                        Application.Current.MainWindow.Height = lastScreenBounds.Height;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and the window keeps its current size.
                _Log.Error(e, "Unable to restore screen size");
            }
        }
   

        private void OnApplicationTabsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting a tab closes the menu only when some project is open.
            if (_services.EnvironmentServices.OpenProjects.Any())
            {
                HideApplicationMenu();
            }
        }

        private void OnHomePageActivated(object sender, EventArgs e)
        {
            HideApplicationMenu();
        }

        /// <summary>
        /// Visibility is set before ToggleBlankStateVisiblity, which reads it, and the toggle
        /// button is unchecked to match the hidden menu.
        /// </summary>
        private void HideApplicationMenu()
        {
            ApplicationMenuLayer.Visibility = Visibility.Collapsed;
            ToggleBlankStateVisiblity();
            ShowApplicationMenuButton.IsChecked = false;
        }

        /// <summary>
        /// Mirror of HideApplicationMenu: shows the layer, recomputes the blank state from it and
        /// checks the toggle button.
        /// </summary>
        private void ShowApplicationMenu()
        {
            ApplicationMenuLayer.Visibility = Visibility.Visible;
            ToggleBlankStateVisiblity();
            ShowApplicationMenuButton.IsChecked = true;
        }

        private void OnWindowContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                var window = Application.Current.MainWindow;
                var profile = _services.EnvironmentServices.Workspace.UserRoot.Profile;

                // A maximized window is stored through CreateAutoSize, the others through Create;
                // every value is cast to int, dropping fractions such as 10.7 to 10.
                if (window.WindowState == WindowState.Maximized)
                {
                    profile.LastScreenBounds = Bounds.CreateAutoSize((int) window.Left, (int) window.Top, (int) window.Width, (int) window.Height);
                }
                else
                {
                    profile.LastScreenBounds = Bounds.Create((int) window.Left, (int) window.Top, (int) window.Width, (int) window.Height);
                }
            }
            catch (Exception ex)
            {
                // Logged and ignored so a resize can never fail because the profile could not be
                // written.
                _Log.Error(ex, "Error recording last window size");
            }
        }
        #endregion private methods

        #region application menu

        private void OnClose(object sender, EventArgs e)
        {
            // Each menu handler records an analytics event before acting; Close, Save As and Exit
            // go through the services, the rest through the actions object.
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.AClose);
            _services.CloseActiveDocument();
        }

        private void OnSave(object sender, EventArgs e)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ASave);
            _actions.Save();
        }

        private void OnCloseAll(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ACloseAll);
            _actions.CloseAll();
        }

        private void OnSaveAll(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ASaveAll);
            _actions.SaveAll();
        }

        private void OnDuplicate(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ADuplicate);
            _actions.DuplicateCurrentFromMenu();
        }

        private void OnSaveAs(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ASaveAs);
            _services.SaveAs();
        }

        private void OnExit(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.AExit);
            _services.Exit();
        }

        private void OnCurrentOpenItemPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            ToggleApplicationMenuButtonsEnabledStatus();
        }

        private void ToggleApplicationMenuButtonsEnabledStatus()
        {
            // Each button is enabled only when _actions exists and its matching Can* check passes;
            // this runs on project, document and open-item property changes.
            CloseButton.IsEnabled = _actions != null && _actions.CanClose();
            SaveAsButton.IsEnabled = _actions != null && _actions.CanSaveAs();
            SaveButton.IsEnabled = _actions != null && _actions.CanSave();
            DuplicateButton.IsEnabled = _actions != null && _actions.CanDuplicateCurrent();

            SaveAllButton.IsEnabled = _actions != null && _actions.CanSaveAll();
            CloseAllButton.IsEnabled = _actions != null && _actions.CanCloseAll();
        }
        #endregion application menu

        #region blankstate
        private void OnToggleApplicationMenu(object sender, EventArgs e)
        {
            // Flips the menu layer directly without changing the button's checked state, then
            // recomputes the blank state.
            ApplicationMenuLayer.Visibility = 
                ApplicationMenuLayer.Visibility == Visibility.Visible
                    ? Visibility.Collapsed
                    : Visibility.Visible;

            ToggleBlankStateVisiblity();

            // Highlighting in the recently opened list is cleared on every toggle.
            OpenDesignPanel.RecentlyOpened.ClearHighlighting();
        }

        private void ToggleBlankStateVisiblity()
        {
            // Example: menu hidden and no tabs gives a visible blank state; an open menu or at
            // least one tab collapses it.
            BlankState.Visibility = (ApplicationMenuLayer.Visibility == Visibility.Visible) ||
                                    ((ApplicationTabs.ApplicationTabsViewModel != null) &&
                                        ApplicationTabs.ApplicationTabsViewModel.Any())
                                        ? Visibility.Collapsed
                                        : Visibility.Visible;
        }
        
        // pending days box
        private void DismissAppMenu(object sender, RoutedEventArgs e)
        {
            // Closes the menu through the same path as other hides, so the blank state and toggle
            // button stay consistent.
            HideApplicationMenu();
        }

        // test help
        private void TestShowHelpAbout(object sender, RoutedEventArgs e)
        {
            // Each of these handlers makes one forwarding call to the matching ShellActions
            // method.
            _actions.ShowHelpAbout();
        }

        private void TestCheckForUpdates(object sender, RoutedEventArgs e)
        {
            _actions.CheckForUpdates();
        }

        private void TestExportCurrentDesign(object sender, RoutedEventArgs e)
        {
            _actions.ExportCurrentDesign();
        }

        private void TestExportCurrentProject(object sender, RoutedEventArgs e)
        {
            _actions.ExportCurrentProject();
        }

        private void TestShareCurrentProject(object sender, RoutedEventArgs e)
        {
            _actions.ShareCurrentProject();
        }

        private void TestShareCurrentDesign(object sender, RoutedEventArgs e)
        {
            _actions.ShareCurrentDesign();
        }

        private void TestProductInfo(object sender, RoutedEventArgs e)
        {
            _actions.ShowProductInfo();
        }

        private void TestProductBlog(object sender, RoutedEventArgs e)
        {
            _actions.ShowProductBlog();
        }

        private void TestProductForums(object sender, RoutedEventArgs e)
        {
            _actions.ShowProductForum();
        }

        private void TestFollowTwitter(object sender, RoutedEventArgs e)
        {
            _actions.FollowOnTwitter();
        }

        private void TestZoomIn(object sender, RoutedEventArgs e)
        {
            _actions.ZoomIn();
        }

        private void TestZoomOut(object sender, RoutedEventArgs e)
        {
            _actions.ZoomOut();
        }

        private void TestZoomToActualSize(object sender, RoutedEventArgs e)
        {
            _actions.ZoomToActualSize();
        }

        private void OnPendingDaysTopMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reveals the product key entry panel when the pending-days area is clicked.
            PendingDaysEnterProductKey.Visibility = Visibility.Visible;
        }

        #endregion blankstate


        private void CloseAppMenuSection(object sender, RoutedEventArgs e)
        {
            // An index of -1 leaves no section selected in tabSteps.
            tabSteps.SelectedIndex = -1;
        }
    }
}
