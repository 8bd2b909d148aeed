using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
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
    /// <summary>
    /// The very first UI page that contains the application menu and Tabbed MDI
    /// </summary>
    public sealed partial class MainPage : UserControl, IDisposable, IExtensionPanels
    {
        private readonly ApplicationTabsViewModel _applicationTabsViewModel;
        private readonly IShellServices _services;
        private readonly ShellActions _actions;
        private readonly ScriptableMembers _scriptableMembers;
        private readonly LicensingViewModel _licensingViewModel;
        private OpenItem _currentOpenItem;
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(MainPage));
        private PreviousState _previousSaveAsState;
        private bool _shouldCheckForUpdateAfterStartingTrial;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPage"/> class.
        /// </summary>
        public MainPage()
        {
            // Required to initialize variables
            InitializeComponent();

            // make initial state of the app be with the application menu
            ShowApplicationMenu();

            // bind button click events to handlers
            ShowApplicationMenuButton.Click += OnToggleApplicationMenu;
            SaveButton.Click += OnSave;
            CloseButton.Click += OnClose;
            CloseAllButton.Click += OnCloseAll;
            SaveAllButton.Click += OnSaveAll;
            DuplicateButton.Click += OnDuplicate;
            SaveAsButton.Click += OnSaveAs;
            ExitIndigoStudioButton.Click += OnExit;

            // Drag and drop support
            AllowDrop = true;
            Drop += OnDrop;

            // create the tabbed mdi and add a handler to change to the app menu
            _applicationTabsViewModel = new ApplicationTabsViewModel();
            this.ApplicationTabs.DataContext = _applicationTabsViewModel;
            this.ApplicationTabs.SelectionChanged += OnApplicationTabsSelectionChanged;
            this.ApplicationTabs.HomePageActivated += OnHomePageActivated;

            // give the application menu button focus so the first control can be tabbed to
            Deployment.Current.Dispatcher.BeginInvoke( () => this.ShowApplicationMenuButton.Focus() );

            // _actions is still null when this runs from the parameterless constructor, so every
            // button starts disabled; each check in ToggleApplicationMenuButtonsEnabledStatus
            // tests for null first.
            ToggleApplicationMenuButtonsEnabledStatus();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MainPage"/> class.
        /// </summary>
        public MainPage(
            IShellServices services, 
            UpdateService updateService, 
            ScriptableMembers scriptableMembers, 
            ShellActions shellActions, 
            LicensingViewModel licensingViewModel)
            : this()
        {
            // let the update display busy state
            updateService.BusyIndicator = this.MainBusyIndicator;

            _services = services;
            _services.EventAggregator.GetEvent<FlashLightEvent>().Subscribe(OnFlashLight);
            _services.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Subscribe(OnActiveDocumentChanged);
            _services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Subscribe(OnActiveProjectChanged);
            _services.EventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(OnDocumentOpened);
            _services.EventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(OnProjectOpened);
            _services.EventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
            _services.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(OnProjectClosed);
            _services.EventAggregator.GetEvent<ProjectRenamedEvent>().Subscribe(OnProjectRenamed);
            _services.EventAggregator.GetEvent<LastProjectClosedAfterSaveEvent>().Subscribe(OnLastProjectClosedAfterSave);
            _services.EventAggregator.GetEvent<BeforeSaveAsEvent>().Subscribe(OnBeforeSaveAs);
            _services.EventAggregator.GetEvent<AfterSaveAsEvent>().Subscribe(OnAfterSaveAs);
            _services.EventAggregator.GetEvent<RecentProjectOpenedEvent>().Subscribe(OnRecentProjectOpened);
            _services.EventAggregator.GetEvent<DocumentSelectedEvent>().Subscribe(OnDocumentSelected);
            _services.EventAggregator.GetEvent<ShowHelpAboutEvent>().Subscribe(OnShowHelpAbout);
            _services.EventAggregator.GetEvent<CheckForUpatesEvent>().Subscribe(OnCheckForUpdates);
            _services.EventAggregator.GetEvent<ExportCurrentDesignEvent>().Subscribe(OnExportCurrentDesignEvent);
            _services.EventAggregator.GetEvent<ExportCurrentProjectEvent>().Subscribe(OnExportCurrentProjectEvent);
            _services.EventAggregator.GetEvent<ShareCurrentDesignEvent>().Subscribe(OnShareCurrentDesignEvent);
            _services.EventAggregator.GetEvent<ShareCurrentProjectEvent>().Subscribe(OnShareCurrentProjectEvent);
            _services.EventAggregator.GetEvent<SwitchTabEvent>().Subscribe(OnSwitchTabs);
            _services.EventAggregator.GetEvent<ReferenceRefactorStartedEvent>().Subscribe(OnReferenceRefactorStartedEvent);
            _services.EventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Subscribe(OnReferenceRefactorEndedEvent);
            _actions = shellActions;
            _scriptableMembers = scriptableMembers;
            // Keyboard shortcuts are registered against this page, so the page must already exist
            // with its actions set before this call.
            _actions.ConfigureShortcutHost(this);
            HelpAboutPanel.UpdateCompleted += OnUpdateCompleted;
            // Menu panels are prepared only after the session starts, because they read data from
            // the services. The handler ends by refreshing the button states again, since the
            // constructor's first refresh ran before any session existed.
            _services.StartSession(result =>
                                        {
                                            if (result.Succeeded)
                                            {
                                                // prepare the application menu sections with data
                                                this.NewDesignPanel.Prepare(_services);
                                                this.OpenDesignPanel.Prepare(_services);
                                                this.HelpAboutPanel.Prepare(_services, updateService, licensingViewModel);
                                                this.SamplesPanel.Prepare(_services);
                                                DocumentsRecoveredDialog.Prepare(this.HelpAboutPanel.ViewModel);
                                                this.NewItem.IsSelected = true;

                                                // Delete all recently open items as data (files) will be lost on browser refresh
                                                if (_services.IsEnvironmentUnstable)
                                                {
                                                    _services.MarkAllRecentlyAsClosed();
                                                }

                                                // Window placement is restored and tracked only out
                                                // of browser, where Application.Current.MainWindow
                                                // can be moved and resized. The SizeChanged handler
                                                // is attached after the restore so that the restore
                                                // itself is not written back as a new size.
                                                if (EnvironmentHelper.IsOutOfBrowser)
                                                {
                                                    RestoreScreenSize();
                                                    SizeChanged += OnWindowContentSizeChanged;
                                                }
                                            }
                                            else
                                            {
                                                throw result.Exception;
                                            }

                                            ToggleApplicationMenuButtonsEnabledStatus();
                                        });

            NotificationControl.DataContext = new NotificationControlViewModel(_services);
            
            // All licensing controls share the same view model as the page itself, so their
            // bindings see the same trial and product-key state.
            _licensingViewModel = licensingViewModel;
            DataContext = _licensingViewModel;
            LayoutRoot.DataContext = _licensingViewModel;
            License.DataContext = _licensingViewModel;
            EnterProductKey.DataContext = _licensingViewModel;
            PendingDaysTop.DataContext = _licensingViewModel;
            PendingDaysBoxText.DataContext = _licensingViewModel;
            EnterLicensePopup.DataContext = _licensingViewModel;

            // This subscription drives the deferred update check; it is removed in Dispose.
            _licensingViewModel.PropertyChanged += OnLicensingViewModelPropertyChanged;
        }

        /// <summary>
        /// Exposes the bottom grid row as the panel that extensions place content into.
        /// </summary>
        public Panel BottomPanel {
            get { return Bottom; }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the LicensingViewModel control. 
        /// If we are expected to check for update after checking for trial activation,
        /// as soon as we are done with our work, we trigger a check for updates.
        /// </summary>
        /// <param name="sender">The instance containing the event data.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void OnLicensingViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs the deferred startup update check only once the trial prompt has been dismissed
            // and no product-key or licensed dialog is still showing, so the update check never
            // appears on top of licensing UI. The flag is set only by CheckForUpdates when it is
            // called from startup while the trial prompt is visible.
            if (e.PropertyName == "ShouldShowStartTrial" 
                && _shouldCheckForUpdateAfterStartingTrial 
                && !_licensingViewModel.ShouldShowStartTrial 
                && !_licensingViewModel.PendingDaysEnterProductKeyVisible
                && !_licensingViewModel.ShowLicensedDialog)
            {
                CheckForUpdates(true);
            }
        }

        public void OnFlashLight(BitmapSource image)
        {
            // The flash only animates the white overlay's opacity from 0.8 to 0 over 0.3 s; the
            // image argument is not used here.
            FlashAnimation.Begin();
        }


        public void OnSwitchTabs(SwitchTabEventArgs obj)
        {
            // A released switch ends the recently-used cycle. A press moves through tabs only
            // while no interactive operation is in progress, so a drag or similar operation is not
            // interrupted by a tab change.
            if (obj.Released)
            {
                _Log.Debug("Release Switch Tabs!!");
                _applicationTabsViewModel.StopRecentlyUsedCycle();
            }
            else
            {
                // Blocked during interactions
                if (_services.IsInteractiveOperationInProgress == false)
                {
                    _Log.Debug("Switch Tabs {0}", obj.FlowDirection);
                    _applicationTabsViewModel.GotoRecentlyUsedTab(obj.FlowDirection);
                }
            }
        }

        public void OnReferenceRefactorStartedEvent(EventArgs obj)
        {
            // Shows a progress overlay while references are being refactored;
            // OnReferenceRefactorEndedEvent hides it.
            IsFixingInteractionsOverlayMessage.IsOpenInProgress = true;
        }

        public void OnReferenceRefactorEndedEvent(ReferenceRefactorEndedEventArgs obj)
        {
            IsFixingInteractionsOverlayMessage.IsOpenInProgress = false;
        }

        public void OnShareCurrentProjectEvent(EventArgs obj)
        {
            if(_services.ActiveProject != null)
            {
                // The share UI lives on the project home page, so that page is shown first and its
                // toolbar is then asked to share.
                this.ApplicationTabs.ShowHomepage(_services.ActiveProject);
                this.ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.OnShare(true);
            }
        }

        public void OnShareCurrentDesignEvent(EventArgs obj)
        {
            if(_services.ActiveDocument != null)
            {
                // The active document is captured before the home page is shown, because showing
                // the home page can change which document is active.
                OpenItem activeDocument = _services.ActiveDocument;
                this.ApplicationTabs.ShowHomepage(_services.ActiveProject);
                this.ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.OnShareDesign(activeDocument);
            }
        }

        public void OnExportCurrentProjectEvent(EventArgs obj)
        {
            if (_services.ActiveProject != null)
            {
                this.ApplicationTabs.ShowHomepage(_services.ActiveProject);
                this.ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.ExportCurrentProject(true);
            }
        }

        public void OnExportCurrentDesignEvent(EventArgs obj)
        {
            if (_services.ActiveDocument != null)
            {
                // The document reference is taken before switching to the home page, for the same
                // reason as in sharing: the switch can change the active document.
                DocRef activeDocRef = _services.ActiveDocument.File.Content;
                this.ApplicationTabs.ShowHomepage(_services.ActiveProject);
                this.ApplicationTabs.GetCurrentHomePage().ProjectHomepageViewModel.ProjectHomeToolBarViewModel.ExportDesign(activeDocRef);
            }
        }

        public void OnCheckForUpdates(EventArgs obj)
        {
            CheckForUpdates();
        }

        public void OnShowHelpAbout(EventArgs obj)
        {
            ShowApplicationMenu();
            HelpItem.IsSelected = true;
        }

        public void OnDocumentSelected(DocumentActionEventArgs obj)
        {
            // close the application menu when a document is selected
            if (_services.EnvironmentServices.OpenProjects.Any())
            {
                HideApplicationMenu();
            }
        }

        /// <summary>
        /// Called after the SaveAs operation completes with the <see cref="SaveResultEventArgs"/> as a parameter.
        /// </summary>
        /// <param name="saveResultEventArgs">the <see cref="SaveResultEventArgs"/> published when the SaveAs operation completes.</param>
        public void OnAfterSaveAs(SaveResultEventArgs saveResultEventArgs)
        {
            // _previousSaveAsState is captured in OnBeforeSaveAs. When a Save As is cancelled or
            // nothing is saved, the tab selection and the menu visibility are put back to what
            // they were before the dialog. A successful save keeps whatever the save selected.
            if(_previousSaveAsState != null)
            {
                if(saveResultEventArgs.SaveResult.IsCanceled || saveResultEventArgs.SaveResult.IsNotSaved)
                {
                    this.ApplicationTabs.RestoreState(_previousSaveAsState.SelectedProject, _previousSaveAsState.SelectedDocument);
                    if(_previousSaveAsState.AppMenuVisible)
                    {
                        ShowApplicationMenu();
                    }
                    else
                    {
                        HideApplicationMenu();
                    }
                }
            }


            // reset the previous state, which was collected during the previous SaveAs operation, regardless of whether 
            // it was successful or not
            _previousSaveAsState = null;
        }

        public void OnBeforeSaveAs(EventArgs obj)
        {
            // Records what the user was looking at before Save As, so that OnAfterSaveAs can
            // restore it if the save does not happen. A newer Save As overwrites an older
            // snapshot.
            _previousSaveAsState = new PreviousState
            {
                AppMenuVisible = ApplicationMenuLayer.Visibility == Visibility.Visible,
                SelectedProject = this.ApplicationTabs.GetSelectedProject(),
                SelectedDocument = this.ApplicationTabs.GetSelectedDocument(),
            };
        }

        public void OnLastProjectClosedAfterSave(ProjectActionEventArgs obj)
        {
            // After the last project closes following a save, the Open section is shown with the
            // most recent entry selected, so it is easy to reopen.
            this.OpenItem.IsSelected = true;
            this.OpenDesignPanel.RecentlyOpened.SelectMostRecent();
        }

        public void Dispose()
        {         
            // _services is null when the parameterless constructor was used, so the event
            // unsubscriptions are skipped in that case.
            if(_services != null)
            {
                _services.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Unsubscribe(OnActiveDocumentChanged);
                _services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Unsubscribe(OnActiveProjectChanged);
                _services.EventAggregator.GetEvent<DocumentOpenedEvent>().Unsubscribe(OnDocumentOpened);
                _services.EventAggregator.GetEvent<ProjectOpenedEvent>().Unsubscribe(OnProjectOpened);
                _services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(OnProjectSaved);
                _services.EventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(OnProjectClosed);
                _services.EventAggregator.GetEvent<ProjectRenamedEvent>().Unsubscribe(OnProjectRenamed);
                _services.EventAggregator.GetEvent<RecentProjectOpenedEvent>().Unsubscribe(OnRecentProjectOpened);
                _services.EventAggregator.GetEvent<DocumentSelectedEvent>().Unsubscribe(OnDocumentSelected);
            }

            ShowApplicationMenuButton.Click -= OnToggleApplicationMenu;
            SaveButton.Click -= OnSave;
            CloseButton.Click -= OnClose;
            CloseAllButton.Click -= OnCloseAll;
            SaveAllButton.Click -= OnSaveAll;
            DuplicateButton.Click -= OnDuplicate;
            SaveAsButton.Click -= OnSaveAs;
            ExitIndigoStudioButton.Click -= OnExit;

            this.ApplicationTabs.SelectionChanged -= OnApplicationTabsSelectionChanged;
            this.ApplicationTabs.HomePageActivated -= OnHomePageActivated;
            SizeChanged -= OnWindowContentSizeChanged;

            HelpAboutPanel.UpdateCompleted -= OnUpdateCompleted;

            // Detaches from the active item so it no longer holds a reference to this page.
            if(_currentOpenItem != null)
            {
                _currentOpenItem.PropertyChanged -= OnCurrentOpenItemPropertyChanged;
                _currentOpenItem = null;
            }

            if(_applicationTabsViewModel != null)
            {
                _applicationTabsViewModel.Dispose();
            }

            HelpAboutPanel.Dispose();

            if(_licensingViewModel != null)
            {
                _licensingViewModel.PropertyChanged -= OnLicensingViewModelPropertyChanged;
            }
        }

        public void OnProjectRenamed(ProjectActionEventArgs projectActionEventArgs)
        {
            NewDesignPanel.RefreshActiveProjects(projectActionEventArgs.Project);
        }

        /// <summary>
        /// Handler called when the active project changes
        /// </summary>
        /// <param name="activeProjectChangedEventArgs"></param>
        public void OnActiveProjectChanged(ActiveProjectChangedEventArgs activeProjectChangedEventArgs)
        {
            // A change of active project always leaves the menu and refreshes the project list in
            // the New panel together with the button states.
            NewDesignPanel.RefreshActiveProjects(_services.ActiveProject);
            HideApplicationMenu();
            ToggleApplicationMenuButtonsEnabledStatus();
        }

        public void OnProjectOpened(ProjectActionEventArgs projectActionEventArgs)
        {
            // add the project to the tabbed mdi
            if(projectActionEventArgs.Project != null)
            {
                // A newly opened project gets its own tab and goes straight to its home page,
                // leaving the menu.
                this.ApplicationTabs.AddTab(projectActionEventArgs.Project, _services);
                this.ApplicationTabs.ShowHomepage(projectActionEventArgs.Project);

                // make sure we hide the application menu
                HideApplicationMenu();

                // refresh the projects to offer for a new design
                this.NewDesignPanel.RefreshActiveProjects();
                // The new project is preselected in the New panel, so a new design is created in
                // the project just opened.
                this.NewDesignPanel.ActiveProjectListViewModel.SelectProject(projectActionEventArgs.Project);
            }
        }

        public void OnRecentProjectOpened(ProjectActionEventArgs projectActionEventArgs)
        {
            // show the home page of the project
            if (projectActionEventArgs.Project != null)
            {
                this.ApplicationTabs.ShowHomepage(projectActionEventArgs.Project);
            }
        }

        public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
        {
            this.NewDesignPanel.RefreshActiveProjects();
            
            // When the last project closes, the menu is shown while keeping the current menu
            // section, so the user does not lose their place in New, Open or Help.
            if (_services.EnvironmentServices.OpenProjects.Any() == false)
            {
                GoToDefaultStartMenuOption(true);
                ShowApplicationMenu();
            }

            ToggleApplicationMenuButtonsEnabledStatus();
        }

        public void OnProjectSaved(ProjectActionEventArgs projectActionEventArgs)
        {
            this.NewDesignPanel.RefreshActiveProjects(projectActionEventArgs.Project);
        }

        /// <summary>
        /// Handler for the event called when a design loads completely
        /// </summary>
        /// <param name="documentOpenedEventArgs"></param>
        public void OnDocumentOpened(DocumentOpenedEventArgs documentOpenedEventArgs)
        {
            // add the design to the tabbed mdi as its own content
            OpenItem openItem = documentOpenedEventArgs.Document;
            if(openItem != null)
            {
                // refresh the environment
                 NewDesignPanel.RefreshActiveProjects();

                // The editor has to be created and attached before the tab is added, because the
                // tab and the ProcessOpen call below both use openItem.DocumentEditor. The root
                // visual is passed as the editor's host element.
                openItem.DocumentEditor = _services.CreateEditor(openItem, (FrameworkElement)Application.Current.RootVisual);
                    this.ApplicationTabs.AddTab(openItem, _services);
                    IDocumentEditor loader = openItem.DocumentEditor as IDocumentEditor;
                    if (loader != null)
                    {
                        loader.ProcessOpen(documentOpenedEventArgs.Argument);
                    }
            }
        }

        /// <summary>
        /// Handler called when the active design changes
        /// </summary>
        /// <param name="activeDocumentChangedEventArgs"></param>
        public void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs activeDocumentChangedEventArgs)
        {
            // The handler is detached from the previous open item before switching, so only the
            // active item can refresh the menu button states. Without this, an inactive document
            // would keep toggling the buttons.
            if (_currentOpenItem!=null)
                _currentOpenItem.PropertyChanged -= OnCurrentOpenItemPropertyChanged;

            var selectedDesign = activeDocumentChangedEventArgs.OpenItem;
            _currentOpenItem = selectedDesign;
            if (selectedDesign != null)
            {
                // refresh the environment
                NewDesignPanel.RefreshActiveProjects();

                // select the project the design belongs to in the new design listing
                if (selectedDesign.Project != null)
                {
                    this.NewDesignPanel.ActiveProjectListViewModel.SelectProject(selectedDesign.Project);
                }

                // show the document as a tab
                this.ApplicationTabs.Select(selectedDesign);
                // make sure we hide the application menu
                HideApplicationMenu();
                // Subscribed only after the tab is selected and the menu is hidden, so property
                // changes of the new active item update the Save and Close buttons from here on.
                _currentOpenItem.PropertyChanged += OnCurrentOpenItemPropertyChanged;

                // notify the editor as well
                IDocumentEditor loader = selectedDesign.DocumentEditor as IDocumentEditor;
                if (loader != null)
                {
                    loader.ProcessOpen(activeDocumentChangedEventArgs.Parameter);
                }
            }
            else if (_services.ActiveProject == null)
            {
                // clear the tabs selection if we have 0 projects open
                this.ApplicationTabs.SelectedProjectTabIndex = -1;
            }
            else
            {
                // An active project with no active document falls back to that project's home
                // page.
                HideApplicationMenu();
                this.ApplicationTabs.ShowHomepage(_services.ActiveProject);
            }

            ToggleApplicationMenuButtonsEnabledStatus();
        }

        /// <summary>
        /// Selects the displayed item in the appliation menu from Open, Help or New
        /// </summary>
        public void GoToDefaultStartMenuOption(bool keepCurrentMenuSelection = false)
        {
            ShowApplicationMenu();
            if (keepCurrentMenuSelection)
            {
                return;
            }

            IEnvironmentServices environmentServices = _services.EnvironmentServices;
            if (environmentServices.GetRecentlyUsedProjects().Count == 0)
            {
                this.NewItem.IsSelected = true;
                return;
            }
            this.OpenItem.IsSelected = true;
        }

        /// <summary>
        /// Kicks off check for updates
        /// </summary>
        public void CheckForUpdates(bool invokedFromStartup = false)
        {
            // A startup check requested while the trial prompt is visible is postponed: the flag
            // is remembered and OnLicensingViewModelPropertyChanged repeats this call once
            // ShouldShowStartTrial turns false. Checks requested by the user run at once even
            // during the trial prompt.
            if (invokedFromStartup && _licensingViewModel.ShouldShowStartTrial)
            {
                _shouldCheckForUpdateAfterStartingTrial = true;
                return;
            }
            this.HelpAboutPanel.CheckForUpdatesInternal(invokedFromStartup);
        }

        /// <summary>
        /// WORKAROUND: Using this event, since KeyUp node on root panel was NOT 
        /// received for pressing Esc after CTRL key.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing Ctrl ends a Ctrl+Tab style walk through recently used tabs. The event is
            // handled here because a KeyUp on the root panel does not arrive in this case.
            if (e.Key == Key.Ctrl)
            {
                e.Handled = true;
                _applicationTabsViewModel.StopRecentlyUsedCycle();
            }
            base.OnKeyUp(e);
        }
        private void OnDrop(object sender, DragEventArgs e)
        {          
            if (e.Data != null)
            {
                // Each dropped file is forwarded with the same drop point, offset by 10 px for
                // each file. For example, three files dropped at (100, 50) go to (100, 50), (110,
                // 60) and (120, 70). Coordinates are formatted with the invariant culture so that
                // decimal separators do not depend on the user's locale.
                FileInfo[] files = e.Data.GetData(DataFormats.FileDrop) as FileInfo[];
                double x, y;
                x = e.GetPosition(this).X;
                y = e.GetPosition(this).Y;
                foreach (FileInfo file in files)
                {
                    _scriptableMembers.Drop(x.ToString(CultureInfo.InvariantCulture),
                                            y.ToString(CultureInfo.InvariantCulture),
                                            file.FullName,
                                            files.Count() > 1);

                    x = x + 10;
                    y = y + 10;
                }
            }
        }

        private void OnUpdateCompleted(object sender, EventArgs e)
        {
            // Upgrade : Clear the knowledge of window size, so that it will fit the maximum screen resolution
            try
            {
                // After an update on Mac, the stored bounds are reset to Bounds.Zero and size
                // tracking stops for this session. The next start then skips the restore and the
                // window fits the screen again.
                if (EnvironmentHelper.IsMac)
                {
                    _services.EnvironmentServices.Workspace.UserRoot.Profile.LastScreenBounds = Bounds.Zero;
                    SizeChanged -= OnWindowContentSizeChanged;
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged; a failure to clear window bounds must not break
                // the update flow.
                _Log.Error(ex, "Error clearing last screen bounds after update");
            }
        }

        private void RestoreScreenSize()
        {
            try
            {
                Profile profile = _services.EnvironmentServices.Workspace.UserRoot.Profile;
                Bounds screenBounds = profile.LastScreenBounds;
                // Bounds.Zero means no stored size, and the window keeps its default placement.
                // AutoWidth means the window was last maximized, so it is maximized again instead
                // of using the stored coordinates.
                if (screenBounds != Bounds.Zero)
                {
                    if (screenBounds.AutoWidth)
                    {
                        Application.Current.MainWindow.WindowState = WindowState.Maximized;
                    }
                    else
                    {
                        Application.Current.MainWindow.Left   = screenBounds.Left;
                        Application.Current.MainWindow.Top    = screenBounds.Top;
                        Application.Current.MainWindow.Width  = screenBounds.Width;
                        Application.Current.MainWindow.Height = screenBounds.Height;
                    }
                }
            }
            catch(Exception ex)
            {
                _Log.Error(ex, "Unable to restore screen size");
            }
        }

        void OnApplicationTabsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_services.EnvironmentServices.OpenProjects.Any())
            {
                HideApplicationMenu();
            }
        }

        void OnHomePageActivated(object sender, EventArgs e)
        {
            HideApplicationMenu();
        }

        /// <summary>
        /// The order matters: the visibility of the menu layer is set first, because the blank
        /// state, the designer and the home page each work out their own visibility from it.
        /// </summary>
        private void HideApplicationMenu()
        {
            ApplicationMenuLayer.Visibility = Visibility.Collapsed;
            ToggleBlankStateVisiblity();

            // deselect the button that shows the app menu
            this.ShowApplicationMenuButton.IsChecked = false;
            ToggleActiveDesignerVisiblity();
            ToggleHomePageVisibility();
        }

        /// <summary>
        /// The same order applies as in HideApplicationMenu: the layer visibility comes first, then
        /// the views that depend on it.
        /// </summary>
        private void ShowApplicationMenu()
        {
            // show the application menu
            ApplicationMenuLayer.Visibility = Visibility.Visible;
            ToggleBlankStateVisiblity();

            // select the button that shows the app menu
            this.ShowApplicationMenuButton.IsChecked = true;
            ToggleActiveDesignerVisiblity();
            ToggleHomePageVisibility();
        }

        private void OnWindowContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                Window mainWindow = Application.Current.MainWindow;
                Profile profile = _services.EnvironmentServices.Workspace.UserRoot.Profile;
                // A maximized window is stored with the auto-size flag so that the next start
                // maximizes it instead of reusing the maximized pixel size. Doubles are truncated
                // to int, so 1280.7 is stored as 1280.
                if (mainWindow.WindowState == WindowState.Maximized)
                {
                    profile.LastScreenBounds = Bounds.CreateAutoSize((int)mainWindow.Left, 
                                                               (int)mainWindow.Top, 
                                                               (int)mainWindow.Width, 
                                                               (int)mainWindow.Height);
                }
                else
                {
                    profile.LastScreenBounds = Bounds.Create((int)mainWindow.Left,
                                                           (int)mainWindow.Top,
                                                           (int)mainWindow.Width,
                                                           (int)mainWindow.Height);
                }
            }
            catch (Exception ex)
            {
                // Errors while saving the window size are logged and swallowed, because this runs
                // on every resize.
                _Log.Error(ex, "Error recording last window size");
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Toggles open/disabled states for menu items inside application menu
        /// </summary>
        private void ToggleApplicationMenuButtonsEnabledStatus()
        {
            // Each button is enabled only when actions exist and allow the operation. This is
            // refreshed on project, document and item property changes.
            CloseButton.IsEnabled = _actions != null && _actions.CanClose();
            SaveAsButton.IsEnabled = _actions != null && _actions.CanSaveAs();
            SaveButton.IsEnabled = _actions != null && _actions.CanSave();
            DuplicateButton.IsEnabled = _actions != null && _actions.CanDuplicateCurrent();
            SaveAllButton.IsEnabled = _actions != null && _actions.CanSaveAll();
            CloseAllButton.IsEnabled = _actions != null && _actions.CanCloseAll();
        }

        #region Test Button click events
        #region (1) Toggles for Block/Overlay -> Content
        /// <summary>
        /// Handles the Click event of the ShowApplicationMenuButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnToggleApplicationMenu(object sender, EventArgs e)
        {
	        // toggle the main menu visibility
            ApplicationMenuLayer.Visibility = ApplicationMenuLayer.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            ToggleBlankStateVisiblity();

            // clear highlighted recently open item
            OpenDesignPanel.RecentlyOpened.ClearHighlighting();
                
            // update the visibility of the active designer and the project home page
            ToggleActiveDesignerVisiblity();
            ToggleHomePageVisibility();
        }

        private void ToggleHomePageVisibility()
        {
            ProjectHomePage projectHomePage = ApplicationTabs.GetCurrentHomePage();
            if (projectHomePage != null)
            {
                // The home page is visible exactly when the menu layer is collapsed, so the two
                // never show at the same time.
                projectHomePage.Visibility = ApplicationMenuLayer.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void ToggleBlankStateVisiblity()
        {
            // if the app menu is shown, hide the blank state
            this.BlankState.Visibility = ApplicationMenuLayer.Visibility == Visibility.Visible ||
                (ApplicationTabs.ProjectsTabControl != null && ApplicationTabs.ProjectsTabControl.Items != null && ApplicationTabs.ProjectsTabControl.Items.Any()) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ToggleActiveDesignerVisiblity()
        {
            // The designer is told whether it is visible, so it can follow whether the menu covers
            // it. Nothing happens when there is no active document or its editor is not an
            // IDocumentEditor.
            if (_services != null &&
                _services.ActiveDocument != null)
            {
                IDocumentEditor designer = _services.ActiveDocument.DocumentEditor as IDocumentEditor;
                if(designer != null)
                {
                    designer.IsVisible = ApplicationMenuLayer.Visibility == Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region (2) Help About Info
        /// <summary>
        /// Handles the Click event of the ShowAbout control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestShowHelpAbout(object sender, RoutedEventArgs e)
        {
            _actions.ShowHelpAbout();
        }

        /// <summary>
        /// Handles the Click event of the CheckForUpdates control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestCheckForUpdates(object sender, RoutedEventArgs e)
        {
            _actions.CheckForUpdates();
        }
        #endregion



		#region Help About Links to Web
        /// <summary>
        /// Handles the Click event of the ExportCurrentDesign control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestExportCurrentDesign(object sender, RoutedEventArgs e)
        {
            _actions.ExportCurrentDesign();
        }

        /// <summary>
        /// Handles the Click event of the ExportCurrentProject control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestExportCurrentProject(object sender, RoutedEventArgs e)
        {
            _actions.ExportCurrentProject();
        }

        /// <summary>
        /// Handles the Click event of the ShareCurrentProject control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestShareCurrentProject(object sender, RoutedEventArgs e)
        {
            _actions.ShareCurrentProject();
        }

        /// <summary>
        /// Handles the Click event of the ShareCurrentDesign control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestShareCurrentDesign(object sender, RoutedEventArgs e)
        {
            _actions.ShareCurrentDesign();
        }

        /// <summary>
        /// Handles the Click event of the ProductInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestProductInfo(object sender, RoutedEventArgs e)
        {
            _actions.ShowProductInfo();
        }

        /// <summary>
        /// Handles the Click event of the ProductBlog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestProductBlog(object sender, RoutedEventArgs e)
        {
            _actions.ShowProductBlog();
        }

        /// <summary>
        /// Handles the Click event of the ProductForums control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestProductForums(object sender, RoutedEventArgs e)
        {
            _actions.ShowProductForum();
        }

        /// <summary>
        /// Handles the Click event of the FollowTwitter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestFollowTwitter(object sender, RoutedEventArgs e)
        {
            _actions.FollowOnTwitter();
        }
        #endregion
        #endregion

        /// <summary>
        /// Handles the Click event of the ZoomInMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestZoomIn(object sender, RoutedEventArgs e)
        {
            _actions.ZoomIn();
        }

        /// <summary>
        /// Handles the Click event of the ZoomOutMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestZoomOut(object sender, RoutedEventArgs e)
        {
            _actions.ZoomOut();
        }

        /// <summary>
        /// Handles the Click event of the ZoomToActualSizeMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TestZoomToActualSize(object sender, RoutedEventArgs e)
        {
            _actions.ZoomToActualSize();
        }


        private void OnPendingDaysTopMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking the pending-days banner opens the product-key panel, which starts
            // collapsed.
            PendingDaysEnterProductKey.Visibility = Visibility.Visible;
        }
    }
}
