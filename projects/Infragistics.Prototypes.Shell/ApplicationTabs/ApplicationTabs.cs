/*
 * Hosts the shell's strip of project and document tabs and routes its context menus and tab events
 * to the view model and the shell services. The DataContext supplies the ApplicationTabsViewModel,
 * and AddTab stores the IShellServices instance that most menu actions use later, so AddTab must
 * run before those actions. Each context menu has an opening handler that enables, hides or
 * relabels items for the current state, and a clicked handler that switches on the item's name.
 * For document tabs, the opening handler also records the right-clicked tab, and the clicked
 * handler then acts on that tab. Tab selection and home-page activation are raised again as this
 * control's own events, and dragging document tabs into a new order is copied into the active
 * project's Documents collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Shell.Licensing;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.Promotion;
using Infragistics.Prototypes.Updater;
using Humanizer;
using Infragistics.Prototypes.Documents;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
	public partial class ApplicationTabs : UserControl
	{
	    #region Private Constants (15) 
        /// <summary>
        /// Item names matched against context menu items; the document and project handlers
        /// lowercase the clicked item's name before comparing, so these constants must stay
        /// lowercase to match.
        /// </summary>
        private const string CloseAllDocuments = "closealldocumentsitem";
	    private const string CloseAllDocumentsButThis = "closealldocumentsbutthisitem";
	    private const string CloseAllInProject = "closeallinprojectitem";
        private const string CloseProject = "closeprojectitem";
		private const string CloseDocument = "closedocumentitem";
        private const string NewScreenInProject = "newscreeninprojectitem";
		private const string NewScreenPartInProject = "newscreenpartinprojectitem";
        private const string NewStoryboardInProject = "newstoryboardinprojectitem";
		private const string OpenDocumentFolder = "opendocumentfolderitem";
	    private const string OpenDocumentFolderSeparator = "opendocumentfolderseparatoritem";
	    private const string OpenProjectFolder = "openprojectfolderitem";
	    private const string OpenProjectFolderSeparator = "openprojectfolderseparatoritem";
	    private const string RenameDocument = "renamedocumentitem";
	    private const string RenameProject = "renameprojectitem";
	    private const string SaveAllDocuments = "savealldocumentsitem";
        private const string SaveAllInProject = "saveallinprojectitem";
		private const string SaveDocument = "savedocumentitem";
	    private const string SaveDocumentAs = "savedocumentasitem";
        private const string DuplicateDocument = "duplicatedocumentitem";
        private const string ShareDocument = "sharedocumentitem";
        private const string ExportDocument = "exportdocumentitem";
        private const string ShareProject = "shareprojectasprototypeitem";
        private const string ShareProjectAsScreenpartLibrary = "shareprojectasscreenpartlibraryitem";
        private const string ExportProject = "exportallinprojectitem";
	    /// <summary>
	    /// These three are mixed case, and the all-projects handler compares them with the raw item
	    /// name, so they match only when the item name has exactly this casing.
	    /// </summary>
	    private const string StartNewProject = "StartNewProjectItem";
	    private const string BrowseForProject = "BrowseForProjectItem";
	    private const string CloseAllProjects = "CloseAllProjectsItem";
	    private const string ManageShares = "managesharesitem";
	    private const string ShareDocumentAsLibrary = "sharedocumentaslibraryitem";
	    #endregion //Private Constants 


        #region Private Members (2) 

        /// <summary>
        /// Set only when App.Current is App; OnShortcutsInitialized uses it to unsubscribe.
        /// </summary>
        private readonly App _app;
        /// <summary>
        /// Assigned by either AddTab overload and used by the save, new, duplicate, export and
        /// share actions; GetCurrentHomePage returns null while it is still null.
        /// </summary>
        private IShellServices _services;
        /// <summary>
        /// Set each time the document context menu opens, from the tab under the click, and read by
        /// OnDocumentContextMenuItemClicked, so the item handler acts on the tab that was
        /// right-clicked rather than the selected one.
        /// </summary>
        private MultiTabStripItem _lastRightClickedDocumentTabItem;
	    #endregion //Private Members 


        #region Constructor (1) 

        public ApplicationTabs()
        {
            InitializeComponent();

            // When the application object is not App, neither the shortcut manager nor the event
            // subscription is set up, so Combo.Tag stays unset.
            App app = App.Current as App;
            if (app != null)
            {
                _app = app;

                // The shortcut manager may not exist yet at construction; in that case the control
                // waits for ShortcutsInitialized, and OnShortcutsInitialized fills in the manager
                // and the Combo tag later.
                if (app.ShortcutActionManager == null)
                {
                    app.ShortcutsInitialized += OnShortcutsInitialized;
                }
                else
                {
                    ShortcutManager = app.ShortcutActionManager;
                }
            }

            if (ShortcutManager != null)
            {
                // The Combo's Tag carries the display text of the ShowHome shortcut.
                Combo.Tag = ShortcutManager.ShortcutActionToString( ShortcutAction.ShowHome );
            }
        }

        #endregion //Constructor 

        #region Properties (2) 

        /// <summary>
        /// Returns null when the DataContext is not an ApplicationTabsViewModel; the handlers that
        /// dereference it without a check rely on the DataContext being set.
        /// </summary>
        public ApplicationTabsViewModel ApplicationTabsViewModel
        {
            get
            {
                return DataContext as ApplicationTabsViewModel;
            }
        }

        /// <summary>
        /// Null until App provides the shortcut manager; the menu opening handlers read shortcut
        /// text from it to fill InputGestureText.
        /// </summary>
        public UIActionManager ShortcutManager
        {
            get;
            set;
        }

        #endregion //Properties 

        #region Internal Events (1) 

        /// <summary>
        /// Raised from OnHomepageActivated with this control as sender.
        /// </summary>
        internal event EventHandler<EventArgs> HomePageActivated;
        /// <summary>
        /// Raised from OnDocumentTabSelectionChanged with this control as sender and the original
        /// arguments.
        /// </summary>
        internal event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        #endregion //Internal Events 
        #region Methods (17)

        #region Public Methods (9)

        /// <summary>
        /// Stores the services first so that later menu actions can use them, then adds the open
        /// item through the view model; nothing is added when there is no view model.
        /// </summary>
        public void AddTab(OpenItem openItem, IShellServices services)
        {
            _services = services;
            
            if (ApplicationTabsViewModel != null)
            {
                ApplicationTabsViewModel.Add(openItem, services);
            }
        }

        /// <summary>
        /// Returns false when there is no view model, otherwise whatever the view model's Add
        /// reports for the project; the services are stored in both cases.
        /// </summary>
        public bool AddTab(Project project, IShellServices services)
        {
            _services = services;
            return ApplicationTabsViewModel != null && ApplicationTabsViewModel.Add(project, services);
        }

        public void OnAllProjectsContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            // Compared without lowercasing, unlike the document and project handlers.
            switch (e.Item.Name)
            {
                case CloseAllProjects:
                    ApplicationTabsViewModel.CloseProjects(null);
                    break;
                case StartNewProject:
                    ApplicationTabsViewModel.CreateNewProjectCommand.Execute();
                    break;
                case BrowseForProject:
                    ApplicationTabsViewModel.BrowseForAProjectCommand.Execute();
                    break;
            }
        }

        public void OnDocumentContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            // Uses the tab captured when the menu opened, not the currently selected tab; if no
            // tab was captured or its DataContext is not a DocumentTabViewModel, the click does
            // nothing.
            MultiTabStripItem documentTabItem = _lastRightClickedDocumentTabItem;
            if (documentTabItem != null)
            {
                DocumentTabViewModel viewModel = documentTabItem.DataContext as DocumentTabViewModel;
                if (viewModel != null)
                {
                    switch (e.Item.Name.ToLowerInvariant())
                    {
                        case RenameDocument:
                            viewModel.Rename();
                            break;
                        case SaveDocument:
                            _services.SaveDocument(viewModel.OpenItem, null);
                            break;
                        case SaveDocumentAs:
                            _services.SaveAs(viewModel.OpenItem);
                            break;
                        case SaveAllDocuments:
                            // Save all acts on the items of the active project, which is not
                            // necessarily the project of the right-clicked document.
                            ProjectTabViewModel project = ApplicationTabsViewModel.ActiveProject;
                            if (project != null)
                            {
                                project.SaveAllProjectItems();
                            }
                            break;
                        case CloseDocument:
                            // The document's own view model is passed as the close command's
                            // parameter.
                            viewModel.CloseCommand.Execute(viewModel);
                            break;
                        case CloseAllDocuments:
                            viewModel.CloseAll();
                            break;
                        case CloseAllDocumentsButThis:
                            viewModel.CloseAllButThis();
                            break;
                        case OpenDocumentFolder:
                            // Opening the containing folder can throw; the exception is swallowed,
                            // so in that case the click has no visible effect.
                            try
                            {
                                viewModel.OpenItem.File.FullName.OpenFolder();
                            }
                            catch (Exception)
                            {
                                //do nothing when the xap is launched does not correspond to running app.
                                //Which can happen in corporate environment when the existing installed version blocks the installation
                            }
                            break;
                        case DuplicateDocument:
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADuplicate, "Document Tab");
                            _services.Duplicate(viewModel.OpenItem.File);
                            break;
                        case ExportDocument:
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "Document Tab");
                            // The export dialog gets only the right-clicked document, as a
                            // one-entry dictionary from its content reference to an empty list,
                            // together with the active project's full document list.
                            ProjectHomepageViewModel viewer = ApplicationTabsViewModel.ActiveProject.HomePageContent.ProjectHomepageViewModel;
                            var selectedItem = new Dictionary<DocRef, IEnumerable<string>>();                            
                            selectedItem.Add(viewModel.OpenItem.File.Content, new List<string>());

                            ProjectHomeExport.ShowDialog(viewer.Project, selectedItem, false, _services, viewer.AllDocuments.ToList());
                            break;
                        case ShareDocument:
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareCall, "Document Tab");
                            // Both sharing actions go through the active project's homepage view
                            // model, so they rely on the active project having homepage content.
                            ProjectHomeShare.ShowShareDesignDialog(ApplicationTabsViewModel.ActiveProject.HomePageContent.ProjectHomepageViewModel.Project, _services, viewModel.OpenItem);
                            break;
                        case ShareDocumentAsLibrary:
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareScreenpartLibraryCall, "Document Tab");
                            ProjectHomeShare.ShowScreenpartLibraryDialog(ApplicationTabsViewModel.ActiveProject.HomePageContent.ProjectHomepageViewModel, _services, viewModel.OpenItem.File);
                            break;
                    }
                }
            }
        }

        public void OnAllProjectsContextMenuOpening(object sender, OpeningEventArgs e)
        {
            // Only fills in shortcut text; nothing is enabled or hidden here.
            var contextMenu = sender as XamContextMenu;
            if (contextMenu != null)
            {
                var item = contextMenu.GetContextMenuItem(BrowseForProject);
                if(item != null)
                {
                    // Browse for project shows the ShowHome shortcut text.
                    item.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.ShowHome);
                }

                item = contextMenu.GetContextMenuItem(CloseAllProjects);
                if (item != null)
                {
                    item.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.CloseAllFiles);
                }
            }
        }

        public void OnDocumentContextMenuOpening(object sender, OpeningEventArgs e) 
        {
            // Picks the first MultiTabStripItem among the clicked elements; the item-clicked
            // handler reads this value later, and when there is none the menu is cancelled below.
            _lastRightClickedDocumentTabItem = e.GetClickedElements<MultiTabStripItem>().FirstOrDefault();

            if (_lastRightClickedDocumentTabItem != null)
            {
                var menu = sender as XamContextMenu;
                var viewModel = _lastRightClickedDocumentTabItem.DataContext as DocumentTabViewModel;

                if (viewModel != null && menu != null)
                {
                    XamMenuItem item = menu.GetContextMenuItem(SaveAllDocuments);
                    if (item != null)
                    {
                        ProjectTabViewModel project = ApplicationTabsViewModel.ActiveProject;
                        if (project != null)
                        {
                            // Enabled when at least one open document of the active project is
                            // modified or new; for example, three documents with one unsaved
                            // change give a count of 1, which enables the item.
                            item.IsEnabled = project.Documents.Count(x => x.OpenItem.IsModified || x.OpenItem.IsNew) >= 1;
                        }
                    }

                    item = menu.GetContextMenuItem(SaveDocument);
                    if (item != null)
                    {
                        // Enabled only for a document that is modified or new.
                        item.IsEnabled = viewModel.OpenItem.IsModified || viewModel.OpenItem.IsNew;
                    }

                    item = menu.GetContextMenuItem(ShareDocument);
                    if (item != null)
                    {
                        // Sharing as a design is disabled for loose-file projects and shown only
                        // for prototype documents; sharing as a library below follows the same
                        // rule for control documents, so at most one of the two items is visible.
                        item.IsEnabled = !viewModel.OpenItem.Project.IsForLooseFiles;
                        item.Visibility = viewModel.OpenItem.DocumentType == DocumentType.PrototypeDocument ? Visibility.Visible : Visibility.Collapsed;
                    }

                    item = menu.GetContextMenuItem(ShareDocumentAsLibrary);
                    if (item != null)
                    {
                        item.IsEnabled = !viewModel.OpenItem.Project.IsForLooseFiles;
                        item.Visibility = viewModel.OpenItem.DocumentType == DocumentType.ControlDocument ? Visibility.Visible : Visibility.Collapsed;
                    }

                    item = menu.GetContextMenuItem(ExportDocument);
                    if (item != null)
                    {
                        item.IsEnabled = !viewModel.OpenItem.Project.IsForLooseFiles;
                    }

                    item = menu.GetContextMenuItem(SaveDocumentAs);
                    if (item != null)
                    {
                        item.IsEnabled = true;
                    }

                    item = menu.GetContextMenuItem(CloseAllDocumentsButThis);
                    if (item != null)
                    {
                        // Close all but this needs at least two documents in the active project.
                        item.IsEnabled = ApplicationTabsViewModel.ActiveProject.Documents.Count > 1;
                    }

                    // SaveDocument is looked up a second time only to set its shortcut text; its
                    // enabled state was set above.
                    item = menu.GetContextMenuItem(SaveDocument);
                    if (item != null)
                    {
                        item.InputGestureText = this.ShortcutManager.ShortcutActionToString(ShortcutAction.SaveActiveDocument);
                    }

                    item = menu.GetContextMenuItem(CloseDocument);
                    if (item != null)
                    {
                        item.InputGestureText = this.ShortcutManager.ShortcutActionToString(ShortcutAction.CloseActiveDocument);
                    }

                    item = menu.GetContextMenuItem(OpenDocumentFolder);
                    // The separator is found by its lowercased name among the menu's direct items
                    // only, so it is toggled only when it sits at the menu's top level.
                    XamMenuSeparator separator = menu.Items.FirstOrDefault(x => x is XamMenuSeparator && (x as XamMenuSeparator).Name.ToLowerInvariant() == OpenDocumentFolderSeparator) as XamMenuSeparator;

                    if (item != null)
                    {
                        // The folder item and its separator show only when hosted or out of
                        // browser; the item is disabled for a new document, and its header uses
                        // the Finder wording on Mac and the containing-folder wording elsewhere.
                        if (EnvironmentHelper.IsHosted || EnvironmentHelper.IsOutOfBrowser)
                        {// MAC - Add menu item Show in Finder or Windows - Open containing Folder
                            if (separator != null)
                            {
                                separator.Visibility = Visibility.Visible;
                            }

                            item.Visibility = Visibility.Visible;
                            item.IsEnabled = !viewModel.OpenItem.IsNew;
                            this.SetHeader(item, EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.AppTabs_ContextMenuItemOpenContainingFolder);
                        }
                        else
                        {
                            if (separator != null)
                            {
                                separator.Visibility = Visibility.Collapsed;
                            }
                            item.Visibility = Visibility.Collapsed;
                        }
                    }

                    item = menu.GetContextMenuItem(DuplicateDocument);
                    if (item != null)
                    {
                        item.InputGestureText = this.ShortcutManager.ShortcutActionToString(ShortcutAction.DuplicateActiveDocument);
                        item.IsEnabled = true;
                    }
                }
            }
            else
            {
                // Cancelling keeps the menu from opening when the click was not on a document tab.
                e.Cancel = true;
            }
        }

        public void OnDocumentTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }            
        }

        public void OnHomepageActivated(object sender, EventArgs e)
        {
            if (this.HomePageActivated != null)
            {
                this.HomePageActivated(this, e);
            }
        }

        public void OnProjectContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            // Every project menu action targets the active project, which is not necessarily the
            // tab that was right-clicked; without an active project, clicks do nothing.
            ProjectTabViewModel project = ApplicationTabsViewModel != null ? ApplicationTabsViewModel.ActiveProject : null;

            if (project != null)
            {
                switch (e.Item.Name.ToLowerInvariant())
                {
                    case RenameProject:
                        project.Rename();
                        break;

                    case CloseAllInProject:
                        project.CloseAllProjectItems(null);
                        break;
                    case CloseProject:
                        project.CloseCommand.Execute(null);
                        break;

                    case SaveAllInProject:
                        project.SaveAllProjectItems();
                        break;

                    case NewScreenInProject:
                        // The three new-item actions call _services, which AddTab sets.
                        _services.NewView(project.Project);
                        break;

                    case NewScreenPartInProject:
                        _services.NewScreenPart(project.Project);
                        break;

                    case NewStoryboardInProject:
                        _services.NewFlow(project.Project);
                        break;

                    case ExportProject:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "Project Tab");
                        ProjectHomepageViewModel viewModel = project.HomePageContent.ProjectHomepageViewModel;
                        // Project export hands over the homepage's current file selection and
                        // passes true, where the document export builds a one-document selection
                        // and passes false.
                        ProjectHomeExport.ShowDialog(viewModel.Project, viewModel.SelectedFiles, true, _services, viewModel.AllDocuments.ToList());
                        break;
                    case ShareProject:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareCall, "Project Tab");
                        ProjectHomeShare.ShowSharePrototypeDialog(project.HomePageContent.ProjectHomepageViewModel, _services);
                        break;
                    case ShareProjectAsScreenpartLibrary:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareScreenpartLibraryCall, "Project Tab");
                        ProjectHomeShare.ShowScreenpartLibraryDialog(project.HomePageContent.ProjectHomepageViewModel, _services, false);
                        break;
                    case ManageShares:
                        ApplicationTabsViewModel.ManageSharesCommand.Execute();
                        break;
                    case OpenProjectFolder:
                        // Errors while opening the folder are swallowed, as in the document menu.
                        try
                        {
                            project.Project.ProjectFile.FullName.OpenFolder();
                        }
                        catch
                        {
                            //do nothing when the xap is launched does not correspond to running app.
                            //Which can happen in corporate environment when the existing installed version blocks the installation
                        }
                        break;
                }
            }
        }

        public void OnProjectContextMenuOpening(object sender, OpeningEventArgs e)
        {
            // Items are updated only when there is an active project and the sender is a
            // XamContextMenu; otherwise the menu opens with its items as they are.
            ProjectTabViewModel project = ApplicationTabsViewModel != null ? ApplicationTabsViewModel.ActiveProject : null;
            var menu = sender as XamContextMenu;

            if (project != null && menu != null)
            {
                XamMenuItem item = menu.GetContextMenuItem(CloseAllInProject);
                if (item != null)
                {
                    // Close all in project is enabled when the project has any document.
                    item.IsEnabled = project.GetDocuments().Any();
                }

                item = menu.GetContextMenuItem(SaveAllInProject);
                if (item != null)
                {
                    // Same rule as the document menu's save all: at least one document that is
                    // modified or new.
                    item.IsEnabled = project.GetDocuments().Count(x => x.OpenItem.IsModified || x.OpenItem.IsNew) >= 1;
                }

                item = menu.GetContextMenuItem(OpenProjectFolder);
                var seprator = menu.Items.FirstOrDefault(x => x is XamMenuSeparator && (x as XamMenuSeparator).Name.ToLowerInvariant() == OpenProjectFolderSeparator) as XamMenuSeparator;

                if (item != null)
                {
                    if (EnvironmentHelper.IsHosted || EnvironmentHelper.IsOutOfBrowser)
                    {// MAC - Add menu item Show in Finder or Windows - Open containing Folder
                        if (seprator != null)
                        {
                            seprator.Visibility = Visibility.Visible;
                        }

                        item.Visibility = Visibility.Visible;
                        // Disabled for a new project or a loose-file project.
                        item.IsEnabled = !project.GetProject().IsNew && !project.GetProject().IsForLooseFiles;
                    }
                    else
                    {
                        if (seprator != null)
                        {
                            seprator.Visibility = Visibility.Collapsed;
                        }

                        item.Visibility = Visibility.Collapsed;
                    }

                    // Unlike the document menu, this sets the header even when the item is
                    // collapsed.
                    this.SetHeader(item, EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.AppTabs_ContextMenuItemOpenContainingFolder);
                }

                item = menu.GetContextMenuItem(RenameProject);
                if (item != null)
                {
                    item.IsEnabled = project.IsRenamable ;
                }

                // Creating, exporting and sharing below are all disabled for loose-file projects.
                item = menu.GetContextMenuItem(NewScreenInProject);
                if (item != null)
                {
                    item.IsEnabled = !project.GetProject().IsForLooseFiles;
                }


                item = menu.GetContextMenuItem(NewStoryboardInProject);
                if (item != null)
                {
                    item.IsEnabled = !project.GetProject().IsForLooseFiles;
                }

                item = menu.GetContextMenuItem(NewScreenPartInProject);
                if (item != null)
                {
                    item.IsEnabled = !project.GetProject().IsForLooseFiles;
                }

                item = menu.GetContextMenuItem(ExportProject);
                if (item != null)
                {
                    item.IsEnabled = !project.GetProject().IsForLooseFiles;
                }

                item = menu.GetContextMenuItem(ShareProject);
                if (item != null)
                {
                    item.IsEnabled = !project.GetProject().IsForLooseFiles;
                }
            }
        }

	    /// <summary>
	    /// Ignored when there is no view model.
	    /// </summary>
	    public void DoSelectDocument(OpenItem openItem)
        {
            if( ApplicationTabsViewModel != null )
            {
                ApplicationTabsViewModel.Select(openItem);
            }
        }

		/// <summary>
		/// Returns at once for loose-file projects; with doNothingWhenAlreadyActive set, a project
		/// tab that is already active is left as it is, and otherwise its homepage is shown.
		/// </summary>
		public void DoShowHomepage( Project activeProject, bool openNewDesignPopup = false, bool doNothingWhenAlreadyActive = false)
		{
		    if (activeProject.IsForLooseFiles)
		    {
		        return;
		    }

            ProjectTabViewModel projectTabVM = GetProjectTabViewModel(activeProject);
            if (projectTabVM != null)
            {
                if (doNothingWhenAlreadyActive && projectTabVM.IsActive)
                {
                    return;
                }

                projectTabVM.ShowHomePage();

            	// The new-design popup opens only when requested, only when the project is both
            	// empty and new, and only if GetCurrentHomePage finds a homepage, which also needs
            	// _services to be set.
            	if (openNewDesignPopup && activeProject.IsEmpty && activeProject.IsNew)
            	{
					ProjectHomePage homepage = this.GetCurrentHomePage(activeProject);
					if (homepage != null)
            		{
            			projectTabVM.HomePageContent.ProjectHomeToolBar.OpenNewDesignContextualMenu();
            		}
            	}
            }
        }

        /// <summary>
        /// Falls back to the services' active project when none is given; returns null when
        /// services are not set, when no tab matches, or when the lookup throws any exception.
        /// </summary>
        public ProjectHomePage GetCurrentHomePage(Project activeProject = null)
        {
            if (_services == null)
            {
                return null;
            }

            try
            {
                ProjectTabViewModel projectTabVM = GetProjectTabViewModel(activeProject ?? _services.ActiveProject);
                return projectTabVM != null ? projectTabVM.HomePageContent : null;
            }
            catch (Exception)
            {
                return null;
            }
            
        }

        /// <summary>
        /// Restores a saved selection: with no project nothing happens, with no document the
        /// project's homepage is shown, and otherwise the document is selected.
        /// </summary>
        public void RestoreState(ProjectTabViewModel previousProject, DocumentTabViewModel previousDocument)
        {
            if (previousProject == null)
            {
                return;
            }
            
            if (previousDocument == null)
            {
                this.DoShowHomepage(previousProject.Project);
            }
            else
            {
                // previousProject is not used in this branch; the document is selected through the
                // view model alone.
                this.DoSelectDocument(previousDocument.OpenItem);
			}
        }

        #endregion //Public Methods 

        #region Internal Methods (2)

        /// <summary>
        /// Gets the project tab view model associated with a project.
        /// </summary>
        /// <param name="activeProject"></param>
        /// <returns></returns>
        internal ProjectTabViewModel GetProjectTabViewModel(Project activeProject)
        {
            // Returns the first project tab whose Project is equal by == to the given project, or
            // null if there is none.
            return this.ApplicationTabsViewModel.FirstOrDefault(x => x.Project == activeProject);
        }

	    #endregion //Internal Methods


        #region Private Methods (6) 
        /// <summary>
        /// Runs once: it takes the manager from the event, sets the Combo's shortcut text as the
        /// constructor does, and unsubscribes.
        /// </summary>
        private void OnShortcutsInitialized(object sender, ShortcutInitializedEventArgs e)
		{
			this.ShortcutManager = e.ShortcutManager;
			Combo.Tag = this.ShortcutManager.ShortcutActionToString( ShortcutAction.ShowHome );

			_app.ShortcutsInitialized -= this.OnShortcutsInitialized;                
		} 

        private void SetHeader( XamMenuItem menuItem, string text )
        {
            // Only a header that is a TextBlock is changed; any other header is left untouched.
            var textBlock = menuItem.Header as TextBlock;
            if ( textBlock != null )
            {
                textBlock.Text = text;
            }
        }

        /// <summary>
        /// Loaded handler for elements inside tabs; elements that carry no context menu manager are
        /// left alone.
        /// </summary>
        private void TabLoaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            object contextMenuManager = element.GetValue(Infragistics.Controls.Menus.ContextMenuService.ManagerProperty);
            if (contextMenuManager != null)
            {// Apparently when context menu manager is set on the FrameworkElement , the FrameworkElement is not lost from the visual tree. The ReleaseCapture method is not called and when the Element is in tab item, the context menu is not showing, cause it cannot find the tab.
                FrameworkElement parent = element;
                // The walk ends at the first TabItem, or when the parent chain runs out or reaches
                // a parent that is not a FrameworkElement; in those cases nothing is moved and the
                // handler stays attached.
                do
                {
                    parent = VisualTreeHelper.GetParent(parent) as FrameworkElement;

                    if (parent is TabItem)
                    {// Found the Tabitem, setting the manager to null and reassigning it to the tabitem.
                        // Detaching the handler makes the move happen once per element, even if
                        // the element is loaded again.
                        element.Loaded -= TabLoaded;
                        element.SetValue(Infragistics.Controls.Menus.ContextMenuService.ManagerProperty, null);
                        parent.SetValue(Infragistics.Controls.Menus.ContextMenuService.ManagerProperty, contextMenuManager);
                        break;
                    }

                } while (parent != null);
            }
        }

        private void OnAddDocumentClick(object sender, EventArgs e)
        {            
            // The add button toggles the new-design panel: a click while the panel is open closes
            // it.
            if (!FloatingPanel.IsOpen)
            {
                var button = (FrameworkElement)sender;
                NewDesignPanel.Prepare(_services);
                // The button is set as the dismissible content's excluded control and as the
                // panel's horizontal anchor before the panel opens.
                NewDesignDismissibleContent.ExcludeControl = button;                 
                FloatingPanel.RelativeToX = button ; 
                FloatingPanel.IsOpen = true;
                // Focus is queued on the dispatcher, so it runs after the current click has been
                // handled and the panel is open.
                Deployment.Current.Dispatcher.BeginInvoke(() => NewDesignPanel.FocusOnFirstItem());                
            }
            else
            {
                this.CloseNewDesignContextualMenu();
            }
        }

        private void OnDesignClick(object sender, EventArgs e)
        {
            FloatingPanel.IsOpen = false;
        }

        private void OnNewDesignPanelDismiss(object sender, DismissEventArgs e)
        {
            this.CloseNewDesignContextualMenu();
        }

        private void CloseNewDesignContextualMenu()
        {
            FloatingPanel.IsOpen = false;
        }

        #endregion //Private Methods



        /// <summary>
        /// Copies a drag reorder into the active project's Documents by moving the dragged item one
        /// position at a time, swapping it with its neighbour at each step.
        /// </summary>
        private void OnMultiTabItemsOrderChanged(object sender, MultiTabItemsOrderChangedEventArgs e)
        {
            int oldItemIndex = e.OldItemIndex;
            int newItemIndex = e.NewItemIndex;
            var collection = this.ApplicationTabsViewModel.ActiveProject.Documents;

            // Forward example: with A,B,C,D, old 1 and new 3, index 1 moves C before B, giving
            // A,C,B,D; index 2 then moves D before B, giving A,C,D,B, so B ends at 3.
            if (oldItemIndex < newItemIndex)
            {
                for (var index = oldItemIndex; index < newItemIndex; index++)
                {
                    // ElementAtOrDefault returns null past the end, so a step beyond the last item
                    // is skipped instead of throwing.
                    var next = collection.ElementAtOrDefault(index + 1);

                    if (next != null)
                    {
                        collection.RemoveAt(index + 1);
                        collection.Insert(index, next);
                    }
                }
            }
            else
            {
                // Backward example: with A,B,C,D, old 3 and new 1, index 3 moves C after D, giving
                // A,B,D,C; index 2 then moves B after D, giving A,D,B,C, so D ends at 1. When the
                // indexes are equal, no loop runs.
                for (var index = oldItemIndex; index > newItemIndex; index--)
                {
                    var previous = collection.ElementAtOrDefault(index - 1);

                    if (previous != null)
                    {
                        collection.RemoveAt(index - 1);
                        collection.Insert(index, previous);
                    }
                }
            }
        }

        /// <summary>
        /// After the drag ends, the view model records the new order of the open documents.
        /// </summary>
        private void OnMultiTabItemsReorderingEnded(object sender, EventArgs e)
        {
            this.ApplicationTabsViewModel.UpdateOpenDocumentsOrder();
        }
        #endregion //Methods
    }
}
