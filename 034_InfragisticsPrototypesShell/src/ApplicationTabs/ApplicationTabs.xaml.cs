/*
 * Drives a two-level tab strip: an outer tab control of projects, where each project tab item
 * holds an inner ExtendedTabControl of document tabs. Tabs are added through the view model in
 * DataContext. The right-click menus are handled here: the Opening handlers hit-test the click
 * point to find the tab, then enable, hide or relabel menu items by name. The ItemClicked handlers
 * find the same tab again from the menu's stored location and dispatch on the lower-cased name of
 * the clicked item. Selection changes from both levels and homepage activation are re-raised as
 * this control's own events, and shortcut text comes from a UIActionManager taken from the App,
 * possibly later through an event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.ProjectHome;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
	public partial class ApplicationTabs : UserControl
	{
		readonly App _app;
		/// <summary>
		/// The clicked item's Name is lower-cased and compared with these values, so a menu item in
		/// markup must carry one of these names in any letter case; ShareProject and ExportProject
		/// match the names "shareallinproject" and "exportallinproject".
		/// </summary>
		const string CloseAllDocuments = "closealldocuments";
		const string CloseAllDocumentsButThis = "closealldocumentsbutthis";
		const string CloseAllInProject = "closeallinproject";
		const string CloseDocument = "closedocument";
		const string NewScreenInProject = "newscreeninproject";
		const string NewScreenPartInProject = "newscreenpartinproject";
		const string NewStoryboardInProject = "newstoryboardinproject";
		const string OpenDocumentFolder = "opendocumentfolder";
		const string OpenDocumentFolderSeparator = "opendocumentfolderseparator";
		const string OpenProjectFolder = "openprojectfolder";
		const string OpenProjectFolderSeparator = "openprojectfolderseparator";
		const string RenameDocument = "renamedocument";
		const string RenameProject = "renameproject";
		const string SaveAllDocuments = "savealldocuments";
		const string SaveAllInProject = "saveallinproject";
		const string SaveDocument = "savedocument";
		const string SaveDocumentAs = "savedocumentas";
		const string DuplicateDocument = "duplicatedocument";
		const string ShareDocument = "sharedocument";
		const string ExportDocument = "exportdocument";
		const string ShareProject = "shareallinproject";
		const string ExportProject = "exportallinproject";

		/// <summary>
		/// Set only by the AddTab overloads and null before the first tab is added; the menu
		/// actions and GetCurrentHomePage read it.
		/// </summary>
		IShellServices _services;

		public ApplicationTabs()
		{
			InitializeComponent();

			// Project-level selection changes are forwarded through SelectionChanged, the same
			// event used for document-level changes.
			ProjectsTabControl.SelectionChanged += OnProjectTabsSelectionChanged;

			var app = Application.Current as App;
			// When the current application is not an App, _app stays null and the constructor
			// never sets ShortcutManager.
			if (app != null)
			{
				_app = app;
				// If the App has not built its shortcut manager yet, the control waits for
				// ShortcutsInitialized and takes it from the event args.
				if (app.ShortcutActionManager == null)
				{
					app.ShortcutsInitialized += OnShortcutsInitialized;
				}
				else
				{
					ShortcutManager = app.ShortcutActionManager;
				}
			}

		}

		void OnShortcutsInitialized(object sender, ShortcutInitializedEventArgs e)
		{
			ShortcutManager = e.ShortcutManager;
			// Unsubscribing makes the handler run once and stops the App's event from keeping a
			// reference to this control.
			_app.ShortcutsInitialized -= OnShortcutsInitialized;
		}

		public ApplicationTabsViewModel ProjectsTabsViewModel
		{
			get
			{
				// Null when the DataContext is not an ApplicationTabsViewModel; every caller
				// checks for that before using it.
				return DataContext as ApplicationTabsViewModel;
			}
		}

		public int SelectedProjectTabIndex { get; set; }

		public UIActionManager ShortcutManager { get; set; }

		internal event EventHandler<EventArgs> HomePageActivated;

		internal event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public void AddTab(OpenItem openItem, IShellServices services)
		{
			_services = services;

			if (ProjectsTabsViewModel != null)
			{
				ProjectsTabsViewModel.Add(openItem, services);
			}
		}

		public void AddTab(Project project, IShellServices services)
		{
			_services = services;

			if (ProjectsTabsViewModel != null)
			{
				// The index moves only when Add reports success; for example, if the add brings
				// Count to 3, SelectedProjectTabIndex becomes 2.
				if (ProjectsTabsViewModel.Add(project, services))
				{
					SelectedProjectTabIndex = ProjectsTabsViewModel.Count - 1;
				}
			}
		}

		public void OnDocumentContextMenuItemClicked(object sender, ItemClickedEventArgs e)
		{
			// The tab is found again by hit-testing the point where the menu was opened, because
			// the click event does not carry the tab itself.
			var tabItem = FindTabItem(e);

			if (tabItem != null)
			{
				var viewModel = tabItem.DataContext as DocumentTabViewModel;
				if (viewModel != null)
				{
					// The clicked item must be a FrameworkElement; its Name, lower-cased, selects
					// the action below.
					string ObjectName = ((FrameworkElement)e.Item).Name.ToLowerInvariant();
					switch (ObjectName)
					{
						case RenameDocument:
							viewModel.Rename();
							break;
						case SaveDocument:
							_services.SaveDocument(viewModel.OpenItem);
							break;
						case SaveDocumentAs:
							_services.SaveAs(viewModel.OpenItem);
							break;
						case SaveAllDocuments:
							// "Save all" acts on the project that owns this document, found
							// through the DataContext of the document's parent tab control.
							var vm = viewModel.ParentTabControl.DataContext as ProjectTabViewModel;
							if (vm != null) { vm.SaveAllProjectItems(); }
							break;
						case CloseDocument:
							viewModel.CloseCommand.Execute(viewModel);
							break;
						case CloseAllDocuments:
							viewModel.CloseAll();
							break;
						case CloseAllDocumentsButThis:
							viewModel.CloseAllButThis();
							break;
						case OpenDocumentFolder:
							// Any exception from opening the folder is swallowed, so a failure
							// leaves no message.
							try
							{
								viewModel.OpenItem.File.FullName.OpenFolder();
							}
							catch (Exception) { }

							break;
						case DuplicateDocument:
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADuplicate, "Application Tabs");
							_services.Duplicate(viewModel.OpenItem.File);

							break;
						case ExportDocument:
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "Application Tabs");

							// The home page is looked up from the services' active project through
							// GetCurrentHomePage.
							var homePage = GetCurrentHomePage().ProjectHomepageViewModel;
							// Only this document's content is passed, mapped to an empty list,
							// with false where the project-level export passes true.
							ProjectHomeExport.ShowDialog(homePage.Project, new Dictionary<DocRef, IEnumerable<string>>
							{
								{
									viewModel.OpenItem.File.Content, new List<string>()
								}
							}, false, _services, homePage.AllDocuments.ToList());

							break;
						case ShareDocument:

							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareCall, "Application Tabs");

							ProjectHomeShare.ShowDialog(GetCurrentHomePage().ProjectHomepageViewModel, _services, false, viewModel.OpenItem);
							break;
					}
				}
			}
		}

		public void OnDocumentContextMenuOpening(object sender, OpeningEventArgs e)
		{
			// If the hit test finds no tab item, or the tab's DataContext is not a document view
			// model, the menu is left as it was.
			var tabItem = FindTabItem(e.MouseClickLocation);
			if (tabItem != null)
			{
				var menu = sender as XamContextMenu;
				var viewModel = tabItem.DataContext as DocumentTabViewModel;

				if (viewModel != null && menu != null)
				{
					var saveAllMenuItemDocuments = menu.GetContextMenuItem(SaveAllDocuments);
					if (saveAllMenuItemDocuments != null)
					{
						var vm = viewModel.ParentTabControl.DataContext as ProjectTabViewModel;
						if (vm != null)
						{
							// Enabled when at least one document of the owning project is modified
							// or new.
							saveAllMenuItemDocuments.IsEnabled = vm.Documents.Count(x => x.OpenItem.IsModified || x.OpenItem.IsNew) >= 1;
						}
					}

					var saveMenuItem = menu.GetContextMenuItem(SaveDocument);
					if (saveMenuItem != null)
					{
						saveMenuItem.IsEnabled = viewModel.OpenItem.IsModified || viewModel.OpenItem.IsNew;
					}

					var shareMenuItem = menu.GetContextMenuItem(ShareDocument);
					if (shareMenuItem != null)
					{
						// Sharing is offered only for Page documents that belong to a real project
						// rather than a loose-file project.
						shareMenuItem.IsEnabled = viewModel.OpenItem.DocumentType == DocumentType.Page && !viewModel.OpenItem.Project.IsForLooseFiles;
					}

					var exportMenuItem = menu.GetContextMenuItem(ExportDocument);
					if (exportMenuItem != null)
					{
						exportMenuItem.IsEnabled = !viewModel.OpenItem.Project.IsForLooseFiles;
					}

					var saveAsMenuItem = menu.GetContextMenuItem(SaveDocumentAs);
					if (saveAsMenuItem != null)
					{
						saveAsMenuItem.IsEnabled = true;
					}

					var closeAllButDocumentThis = menu.GetContextMenuItem(CloseAllDocumentsButThis);//Get xammenuItem with same name as commandname
					if (closeAllButDocumentThis != null)
					{
						// Enabled only when the parent tab control has more than one item, so
						// there is another tab to close.
						closeAllButDocumentThis.IsEnabled = viewModel.ParentTabControl.Items.Count > 1;
					}

					var saveDocumentMenuItem = menu.GetContextMenuItem(SaveDocument);
					if (saveDocumentMenuItem != null)
					{
						// Shortcut text is read again each time the menu opens, so it reflects the
						// manager's current mapping.
						saveDocumentMenuItem.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.SaveCurrent);
					}

					var closeDocumentMenuItem = menu.GetContextMenuItem(CloseDocument);
					if (closeDocumentMenuItem != null)
					{
						closeDocumentMenuItem.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.CloseCurrent);
					}

					var openProjectMenuItem = menu.GetContextMenuItem(OpenDocumentFolder);
					// The separator is found by its lower-cased Name so that it can be shown or
					// hidden together with the folder item.
					var separator = menu.Items.FirstOrDefault(x => (x is XamMenuSeparator) && ((x as XamMenuSeparator).Name.ToLowerInvariant() == OpenDocumentFolderSeparator)) as XamMenuSeparator;

					if (openProjectMenuItem != null)
					{
						// if app is hosted, or its the OOB shell, show open document folder menu item option
						if (EnvironmentHelper.IsHosted || EnvironmentHelper.IsOutOfBrowser)
						{
							if (separator != null)
							{
								separator.Visibility = Visibility.Visible;
							}

							openProjectMenuItem.Visibility = Visibility.Visible;
							// Disabled for a new document.
							openProjectMenuItem.IsEnabled = !viewModel.OpenItem.IsNew;

							// On a Mac the item reads as the Finder variant; elsewhere it reads as
							// opening the containing folder.
							string text = EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.AppTabs_ContextMenuItemOpenContainingFolder;
							SetHeader(openProjectMenuItem, text);
						}
						else
						{
							if (separator != null)
							{
								separator.Visibility = Visibility.Collapsed;
							}

							openProjectMenuItem.Visibility = Visibility.Collapsed;
						}
					}

					var duplicateDocumentMenuitem = menu.GetContextMenuItem(DuplicateDocument);
					if (duplicateDocumentMenuitem != null)
					{
						duplicateDocumentMenuitem.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.DuplicateCurrent);
						// Duplicate is always enabled for a document tab.
						duplicateDocumentMenuitem.IsEnabled = true;
					}
				}
			}
		}

		public void OnDocumentTabSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Document-level selection changes go out through the same SelectionChanged event as
			// project-level ones.
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

		public void OnHomepageActivated(object sender, EventArgs e)
		{
			if (HomePageActivated != null)
			{
				HomePageActivated(this, e);
			}
		}

		public void OnProjectContextMenuItemClicked(object sender, ItemClickedEventArgs e)
		{
			// Same lookup as the document menu, but the tab's DataContext must be a
			// ProjectTabViewModel.
			var tabItem = FindTabItem(e);

			if (tabItem != null)
			{
				var viewModel = tabItem.DataContext as ProjectTabViewModel;
				if (viewModel != null)
				{
					ProjectHomepageViewModel vm;

					string ObjectName = ((FrameworkElement)e.Item).Name.ToLowerInvariant();
					switch (ObjectName)
					{
						case RenameProject:
							viewModel.Rename();
							break;
						case CloseAllInProject:
							viewModel.CloseAllProjectItems(viewModel);
							break;
						case SaveAllInProject:
							viewModel.SaveAllProjectItems();
							break;
						case NewScreenInProject:
							_services.NewView(viewModel.Project);
							break;
						case NewStoryboardInProject:
							_services.NewFlow(viewModel.Project);
							break;
						case ExportProject:
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "Application Tabs");

							// Unlike the document export, this uses the homepage of the clicked
							// project's own documents tab control and its currently selected
							// files.
							vm = GetDocumentsTabControl(viewModel.Project).HomePage.ProjectHomepageViewModel;
							ProjectHomeExport.ShowDialog(vm.Project, vm.SelectedFiles, true, _services, vm.AllDocuments.ToList());
							break;
						case ShareProject:
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareCall, "Application Tabs");

							ProjectHomeShare.ShowDialog(GetDocumentsTabControl(viewModel.Project).HomePage.ProjectHomepageViewModel, _services, true, null);
							break;
						case OpenProjectFolder:
							// A failure to open the project folder is ignored silently, as with
							// the document folder.
							try
							{
								viewModel.Project.ProjectFile.FullName.OpenFolder();
							}
							catch
							{ }

							break;
					}
				}
			}
		}

		public void OnProjectContextMenuOpening(object sender, OpeningEventArgs e)
		{
			var tabItem = FindTabItem(e.MouseClickLocation);

			if (tabItem != null)
			{
				var menu = sender as XamContextMenu;
				var viewModel = tabItem.DataContext as ProjectTabViewModel;

				if (viewModel != null && menu != null)
				{
					var closeAllProjectDocumentsMenuitem = menu.GetContextMenuItem(CloseAllInProject);
					if (closeAllProjectDocumentsMenuitem != null)
					{
						// Enabled only when the project has at least one open document.
						closeAllProjectDocumentsMenuitem.IsEnabled = viewModel.Documents.Any();
					}

					var saveAllMenuItemProjects = menu.GetContextMenuItem(SaveAllInProject);
					if (saveAllMenuItemProjects != null)
					{
						saveAllMenuItemProjects.IsEnabled = viewModel.Documents.Count(x => x.OpenItem.IsModified || x.OpenItem.IsNew) >= 1;
					}

					var openProjectMenuItem = menu.GetContextMenuItem(OpenProjectFolder);
					var separator = menu.Items.FirstOrDefault(x => (x is XamMenuSeparator) && ((x as XamMenuSeparator).Name.ToLowerInvariant() == OpenProjectFolderSeparator)) as XamMenuSeparator;

					if (openProjectMenuItem != null)
					{
						// if app is hosted, or its the OOB shell, show open project folder menu item option
						if (EnvironmentHelper.IsHosted || EnvironmentHelper.IsOutOfBrowser)
						{
							if (separator != null)
							{
								separator.Visibility = Visibility.Visible;
							}
							
							openProjectMenuItem.Visibility = Visibility.Visible;
							// Disabled for a project that is new or that holds loose files.
							openProjectMenuItem.IsEnabled = !viewModel.Project.IsNew && !viewModel.Project.IsForLooseFiles;
						}
						else
						{
							if (separator != null)
							{
								separator.Visibility = Visibility.Collapsed;
							}
							
							openProjectMenuItem.Visibility = Visibility.Collapsed;
						}

						// The header text is set whether or not the item is visible, unlike the
						// document menu, which sets it only when the item is shown.
						string text = EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.AppTabs_ContextMenuItemOpenContainingFolder;
						SetHeader(openProjectMenuItem, text);
					}

					var renameProjectMenuItem = menu.GetContextMenuItem(RenameProject);
					if (renameProjectMenuItem != null)
					{
						// Renaming follows the view model's IsRenamable flag.
						renameProjectMenuItem.IsEnabled = viewModel.IsRenamable;
					}

					var newScreenMenuItem = menu.GetContextMenuItem(NewScreenInProject);
					if (newScreenMenuItem != null)
					{
						// New-screen and new-storyboard items are off for loose-file projects and
						// show the current shortcut text.
						newScreenMenuItem.IsEnabled = !viewModel.Project.IsForLooseFiles;
						newScreenMenuItem.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.NewView);
					}

					var newStoryboardMenuItem = menu.GetContextMenuItem(NewStoryboardInProject);
					if (newStoryboardMenuItem != null)
					{
						newStoryboardMenuItem.IsEnabled = !viewModel.Project.IsForLooseFiles;
						newStoryboardMenuItem.InputGestureText = ShortcutManager.ShortcutActionToString(ShortcutAction.NewStoryboard);
					}

					var newViewMenuItem = menu.GetContextMenuItem(NewScreenPartInProject);
					if (newViewMenuItem != null)
					{
						newViewMenuItem.IsEnabled = !viewModel.Project.IsForLooseFiles;
					}

					var exportProjectMenuItem = menu.GetContextMenuItem(ExportProject);
					if (exportProjectMenuItem != null)
					{
						exportProjectMenuItem.IsEnabled = !viewModel.Project.IsForLooseFiles;
					}

					var shareProjectMenuItem = menu.GetContextMenuItem(ShareProject);
					if (shareProjectMenuItem != null)
					{
						shareProjectMenuItem.IsEnabled = !viewModel.Project.IsForLooseFiles;
					}
				}
			}
		}

		public void OnProjectTabsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

		public void Select(OpenItem openItem)
		{
			if (ProjectsTabsViewModel != null)
			{
				ProjectsTabsViewModel.Select(openItem);
			}
		}

		/// <summary>
		/// Shows the homepage for project.
		/// </summary>
		/// <param name="activeProject">The active project.</param>
		public void ShowHomepage(Project activeProject)
		{
			// Loose-file projects have no homepage, so the call does nothing for them.
			if (activeProject.IsForLooseFiles)
			{
				return;
			}

			var projectTabs = GetDocumentsTabControl(activeProject);
			if (projectTabs != null)
			{
				projectTabs.ShowHomePage();
			}
		}

		/// <summary>
		/// Returns null when no services have been captured yet, when no tab matches the active
		/// project, when HomePage is not a ProjectHomePage, or when any exception is thrown during
		/// the lookup.
		/// </summary>
		public ProjectHomePage GetCurrentHomePage()
		{
			var homePage = null as ProjectHomePage;
			try
			{
				if (_services == null)
				{
					return null;
				}

				var tabs = GetDocumentsTabControl(_services.ActiveProject);

				if (tabs != null)
				{
					homePage = tabs.HomePage as ProjectHomePage;
				}
			}
			catch (Exception)
			{}

			return homePage;
		}

		public ProjectTabViewModel GetSelectedProject()
		{
			// Null when nothing is selected or the selected item is not an ExtendedTabItem with a
			// ProjectTabViewModel.
			var tabItem = ProjectsTabControl.SelectedItem as ExtendedTabItem;
			return tabItem != null ? tabItem.DataContext as ProjectTabViewModel : null;
		}

		public DocumentTabViewModel GetSelectedDocument()
		{
			var vm = GetSelectedProject();

			if (vm == null)
			{
				return null;
			}

			// The selected document is the selected item of the selected project's inner tab
			// control.
			var documentsTabControl = GetDocumentsTabControl(vm.Project);

			var tabItem = documentsTabControl.SelectedItem as ExtendedTabItem;
			return tabItem != null ? tabItem.DataContext as DocumentTabViewModel : null;
		}

		/// <summary>
		/// Does nothing without a project, shows that project's homepage when no document was
		/// selected, and otherwise reselects the document.
		/// </summary>
		public void RestoreState(ProjectTabViewModel previousProject, DocumentTabViewModel previousDocument)
		{
			// project
			if (previousProject == null)
			{
				return;
			}

			// doc
			if (previousDocument == null)
			{
				ShowHomepage(previousProject.Project);
				return;
			}

			Select(previousDocument.OpenItem);
		}

		internal ExtendedTabControl GetDocumentsTabControl(Project activeProject)
		{
			// Each project tab item is matched by comparing its view model's Project with == to
			// the given one; the tab's Content is the inner control that holds that project's
			// document tabs.
			var tab = ProjectsTabControl.Items.FirstOrDefault(x => ((x as ExtendedTabItem).DataContext as ProjectTabViewModel).Project == activeProject) as ExtendedTabItem;
			if (tab != null)
			{
				var tabsControl = tab.Content as ExtendedTabControl;
				return tabsControl;
			}

			return null;
		}

		ExtendedTabItem FindTabItem(Point location)
		{
			// Returns the first ExtendedTabItem in the order the hit test yields elements; callers
			// then check its DataContext type, so a tab from the wrong level leaves the menu
			// untouched.
			IEnumerable<UIElement> elements = VisualTreeHelper.FindElementsInHostCoordinates(location, this);
			foreach (UIElement element in elements)
			{
				if (element is ExtendedTabItem)
				{
					return element as ExtendedTabItem;
				}
			}

			return null;
		}

		ExtendedTabItem FindTabItem(ItemClickedEventArgs itemClickedEventArgs)
		{
			// The clicked item's Parent is the context menu, whose ContextMenuLocation holds the
			// point where it was opened.
			var menu = ((FrameworkElement)itemClickedEventArgs.Item).Parent as XamContextMenu;

			if (menu != null)
			{
				return FindTabItem(menu.ContextMenuLocation);
			}

			return null;
		}

		void SetHeader(XamMenuItem menuItem, string text)
		{
			// The header is changed only when it is a TextBlock; other header content keeps its
			// text.
			var tb = menuItem.Header as TextBlock;
			if (tb != null)
			{
				tb.Text = text;
			}
		}

		private void TabLoaded(object sender, RoutedEventArgs e)
		{
			// Moves the context menu manager attached to the loaded element onto its nearest
			// TabItem ancestor.
			var fe = sender as FrameworkElement;
			var manager = fe.GetValue(ContextMenuService.ManagerProperty);
			if (manager != null)
			{
				FrameworkElement parent = fe;
				// Walks up the visual tree until a TabItem is found or GetParent yields no
				// FrameworkElement; without a TabItem ancestor the manager stays where it is.
				do
				{
					parent = VisualTreeHelper.GetParent(parent) as FrameworkElement;
					if (parent is TabItem)
					{
						// After the move the handler unsubscribes, and the manager is cleared on
						// the element, so only the TabItem holds it and a later Loaded does not
						// move it again.
						fe.Loaded -= TabLoaded;
						fe.SetValue(ContextMenuService.ManagerProperty, null);
						parent.SetValue(ContextMenuService.ManagerProperty, manager);
						return;
					}
				} while (parent != null);
			}
		}
	}
}
