/*
 * Code-behind for the project home file list that connects the list controls to
 * ProjectHomeFilesViewModel and to each file's ProjectFileViewModel. Selection changes in
 * FilesWithoutStates are forwarded through FilesSelectionChanged, and the Delete key and
 * context-menu clicks become view-model calls such as DeleteFiles, Duplicate or Run. The context
 * menu works in two steps. When it opens, the clicked item is made the selection if it was not
 * already selected, and each menu item is enabled or disabled for the clicked file and the
 * selection count. When an item is clicked, the command then acts on the files whose IsSelected
 * flag is set in FilteredProjectFiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
	/// <summary>
	/// Displays all of the files in the selected Project Home. 
	/// </summary>
	[LocalizationRequired(false)]
	public partial class ProjectHomeFiles
	{
		/// <summary>
		/// Context menu item names. The click handler lowercases the clicked item's Name before
		/// matching it against these, so each constant must be lowercase; the opening handler uses
		/// the same strings to look up items with GetContextMenuItem.
		/// </summary>
		private const string SetAsStart = "setashome";
		private const string Duplicate = "duplicatedocument";
		private const string Rename = "renamedocument";
		private const string Delete = "deletedocument";
		private const string Export = "exportdocument";
		private const string Share = "sharedocument";
		private const string OpenFolder = "openfolder";
		private const string Open = "open";
		private const string Run = "run";
		private const string MoveTo = "moveto";

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectHomeFiles));

		#region DependencyProperties

		/// <summary>
		/// DependencyProperty to set to multiple selection
		/// </summary>
		[LocalizationRequired(false)]
		public static readonly DependencyProperty SelectionModeProperty = DependencyProperty
			.Register("SelectionMode", typeof(SelectionMode), typeof(ProjectHomeFiles),
						new PropertyMetadata(SelectionMode.Extended, OnSelectionModeChanged));

		/// <summary>
		/// DependencyProperty to determines if the "Prototype Start" point will be shown
		/// </summary>
		public static readonly DependencyProperty ShowPrototypeStartPointProperty = DependencyProperty
			.Register("ShowPrototypeStartPoint", typeof(bool), typeof(ProjectHomeFiles), null);

		#endregion DependencyProperties

		/// <summary>
		/// Creates a new instance of the <see cref="ProjectHomeFiles"/>
		/// </summary>
		public ProjectHomeFiles()
		{
			InitializeComponent();

			// Binds ShowPrototypeStartPoint to the property of the same name on the object that is
			// the DataContext at construction time.
			SetBinding(ShowPrototypeStartPointProperty, new Binding { Source = DataContext, Path = new PropertyPath("ShowPrototypeStartPoint") });
		}

		#region Events

		/// <summary>
		/// Event that is raised when the selected files have changed
		/// </summary>
		public event EventHandler<SelectionChangedEventArgs> FilesSelectionChanged;

		#endregion Events

		#region Properties

		/// <summary>
		/// Gets or sets the current ProjectFileStatus SelectionMode.
		/// </summary>
		public SelectionMode SelectionMode
		{
			get { return (SelectionMode)GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ShowPrototypeStartPoint
		/// </summary>
		public bool ShowPrototypeStartPoint
		{
			get { return (bool)GetValue(ShowPrototypeStartPointProperty); }
			set { SetValue(ShowPrototypeStartPointProperty, value); }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// dyselects the selected item, and selectes the new item with the specified value.
		/// </summary>
		/// <param name="fileViewModel"></param>
		public void SelectItem(ProjectFileViewModel fileViewModel)
		{
			FilesWithoutStates.SelectedItem = fileViewModel;
		}

		/// <summary>
		/// Sets the DataContext property to null and unregisters any events from the viewmodel.
		/// </summary>
		public void Unbind()
		{
			DataContext = null;
			// Detaches the handler that forwards list selection changes, so after unbinding
			// FilesSelectionChanged is no longer raised.
			FilesWithoutStates.SelectionChanged -= OnFilesSelectionChanged;
		}

		/// <summary>
		/// Resize State Controls
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void ResizeStates()
		{
			try
			{
				var viewModel = DataContext as ProjectHomeFilesViewModel;
				if (viewModel != null)
				{
					// Sizes are computed from whichever of the two lists is currently visible,
					// since only that one has a meaningful ActualWidth.
					if (FilesWithStates.Visibility == Visibility.Visible)
						viewModel.UpdateStatesSizes(FilesWithStates.ActualWidth);
					else
						viewModel.UpdateFilesSizes(FilesWithoutStates.ActualWidth);
				}
			}
			catch (Exception ex)
			{
				// Resize failures are logged and swallowed rather than propagated to the caller.
				_Log.Error(ex, "Failed to resize states");
			}
		}

		#endregion Methods

		#region EventHandlers
		private static void OnSelectionModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((ProjectHomeFiles)sender).UpdateSelectionMode();
		}

		private void UpdateSelectionMode()
		{
			// Only FilesWithoutStates follows this property; FilesWithStates is not changed here.
			FilesWithoutStates.SelectionMode = SelectionMode;
		}

		private void OnFilesSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Any open context menu is closed first, so it cannot act on a selection that has just
			// changed.
			ContextMenuService.CloseActiveContextMenu();
			if (FilesSelectionChanged != null)
			{
				FilesSelectionChanged(sender, e);
			}
		}

		private void OnDocumentKeyDown(object sender, KeyEventArgs e)
		{
			if (FilesWithoutStates.Visibility == Visibility.Visible)
			{
				// On Mac, Backspace deletes as well as Delete; the key is ignored while the
				// stateless list is hidden.
				if (e.Key == Key.Delete || (EnvironmentHelper.IsMac && e.Key == Key.Back))
				{
					// copy the selected items, so if they are removed from the list one at a time
					// they still apear as a list when registering an undo operation.
					var copySelectedItems = new Collection<ProjectFileViewModel>();
					// Only entries of SelectedItems whose IsSelected flag is also true are copied
					// into the list passed to DeleteFiles.
					foreach (ProjectFileViewModel item in FilesWithoutStates.SelectedItems)
					{
						if (item.IsSelected) copySelectedItems.Add(item);
					}

					var homepage = DataContext as ProjectHomeFilesViewModel;
					if (homepage != null)
						homepage.DeleteFiles(copySelectedItems);
				}
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void OnDismissFile(object sender, DismissEventArgs e)
		{
			var mouseEventArgs = e.InnerEventArgs as MouseEventArgs;
			// Only mouse dismissals in multi-selection modes are handled; in Single mode the
			// selection is kept.
			if (mouseEventArgs != null && FilesWithoutStates.SelectionMode != SelectionMode.Single)
			{
				UIElement root = Application.Current.RootVisual;
				Point p = mouseEventArgs.GetPosition(root);

				// Hit-tests at the pointer position in root coordinates; a Button under the
				// pointer means the click was on a control, so the selection stays.
				var button = VisualTreeHelper.FindElementsInHostCoordinates(p, root)
					.OfType<Button>()
					.FirstOrDefault();

				//if we clicked empty space - clear multi selection
				if (button == null)
				{
					FilesWithoutStates.SelectedItems.Clear();
				}
			}
		}

		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
		private void OnDocumentContextMenuItemClicked(object sender, ItemClickedEventArgs e)
		{
			var xamMenu = e.Item.Parent as XamContextMenu;
			if (xamMenu == null) return;

			var viewModel = DataContext as ProjectHomeFilesViewModel;
			if (viewModel == null) return;

			// The selection is taken from the IsSelected flags of the filtered files, not from the
			// list control, so hidden files are never acted on.
			var selectedFiles = viewModel.FilteredProjectFiles.Where(f => f.IsSelected).ToList();
			if (selectedFiles.Count > 0)
			{
				switch (e.Item.Name.ToLowerInvariant())
				{
					// Common Menu Items
					case SetAsStart:
						// Single-file commands do nothing when several files are selected, which
						// matches the menu items disabled for multi-selection when the menu opens.
						if (selectedFiles.Count == 1)
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ASetAsHome, "Project Home");
							selectedFiles[0].SetHomeCommand.Execute();
						}
						break;
					case Duplicate:
						if (selectedFiles.Count == 1)
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADuplicate, "Project Home");
							selectedFiles[0].Duplicate();
						}
						break;
					case Rename:
						if (selectedFiles.Count == 1)
						{
							selectedFiles[0].Rename();
						}
						break;
					case Delete:
						AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADelete, "Project Home");
						// Delete is the only command here that passes the whole selection as one
						// collection, so a multi-file selection is handled in a single DeleteFiles
						// call.
						viewModel.DeleteFiles(new Collection<ProjectFileViewModel>(selectedFiles));
						break;
					case Export:
						AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "Project Home");
						var home = viewModel.HomeViewModel;
						// Each selected file key is mapped to an empty list of strings before the
						// export dialog is shown.
						var selectedSolutionFiles = home.SelectedFiles.ToDictionary(f => f.Key, f => new List<string>() as IEnumerable<string>);
						ProjectHomeExport.ShowDialog(home.Project, selectedSolutionFiles, false, viewModel.Services, home.AllDocuments.ToList());
						break;
					case Share:
						AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareCall, "Project Home");
						ProjectHomeShare.ShowDialog(viewModel.HomeViewModel, viewModel.Services, false);
						break;
					case OpenFolder:
						// With exactly one file selected, its containing folder is opened; with
						// two or more, the project file's full path is passed instead.
						NativeExtensions.OpenFolder(selectedFiles.Count == 1 ? selectedFiles[0].File.FullPathNoName : viewModel.HomeViewModel.Project.ProjectFile.FullName);
						break;
					case Open:
						if (selectedFiles.Count == 1)
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, selectedFiles[0].IsScreen ? AnalyticsTracker.AOpenScreen : AnalyticsTracker.AOpenStoryboard, "Projec Home");
							// Opening goes through the file's HomeState command, with the state
							// itself as the command parameter.
							selectedFiles[0].HomeState.OpenStateCommand.Execute(selectedFiles[0].HomeState);
						}
						break;
					case Run:
						if (selectedFiles.Count == 1)
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ARunPrototype, "Project Home");
							selectedFiles[0].Run();
						}
						break;
				}
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void OnDocumentContextMenuOpening(object sender, OpeningEventArgs e)
		{
			// May be null when the right-click landed outside any file item.
			ProjectFileViewModel selectedItem = GetSelectedItem(e.MouseClickLocation);
			var homepage = DataContext as ProjectHomeFilesViewModel;
			var menu = sender as XamContextMenu;

			if (menu != null)
			{
				// Hides the whole menu when there is no home page view model or when the view
				// model turns context menus off.
				if (homepage.HomeViewModel == null || !homepage.ShowContextMenu)
				{
					// no Open Home Page.
					menu.Visibility = Visibility.Collapsed;
					return;
				}
			}

			// Find if multiple items are selected.
			bool isMultipleItemSelected = selectedItem != null && FilesWithoutStates.SelectedItem != null && homepage.SelectedFiles.ContainsKey(selectedItem.File.Content) && homepage.SelectedFiles.Count > 1;

			// The click counts as multi-selection only if the clicked file is one of several
			// selected files. For example, with three files selected, right-clicking one of them
			// gives true, while right-clicking an unselected file gives false and makes that file
			// the selection below.
			if (selectedItem != null)
			{
				// set selectedItem as the selected item if the clicked item 
				// is not selected or if none of the items in the list is
				// selected
				if (!homepage.SelectedFiles.ContainsKey(selectedItem.File.Content) || FilesWithoutStates.SelectedItem == null)
				{
					FilesWithoutStates.SelectedItem = selectedItem;
				}

				if (menu != null)
				{
					// Common menu items
					// Run and Set As Start only work with screens; Share is disabled
					// when a storyboard is selected.
					XamMenuItem open = menu.GetContextMenuItem(Open);
					if (open != null)
					{
						open.IsEnabled = !isMultipleItemSelected;
					}

					XamMenuItem run = menu.GetContextMenuItem(Run);
					if (run != null)
					{
						// Run, like Set As Start, is offered only for a single screen and not for
						// storyboards.
						run.IsEnabled = selectedItem.IsScreen && !isMultipleItemSelected;
					}

					XamMenuItem setAsStart = menu.GetContextMenuItem(SetAsStart);
					if (setAsStart != null)
					{
						// Set As Start is also disabled when the clicked screen is already the
						// start.
						setAsStart.IsEnabled = selectedItem.IsScreen && !isMultipleItemSelected && !homepage.IsStart(selectedItem);
					}

					XamMenuItem share = menu.GetContextMenuItem(Share);
					if (share != null)
					{
						// Share is disabled when any selected file is a storyboard, even if the
						// clicked file is a screen.
						bool isStoryborad = homepage.FilteredProjectFiles.Any(f => f.IsSelected && f.IsStoryboard);
						share.IsEnabled = !isStoryborad;
					}

					// Duplicate, Rename, Delete, Export works for all item types.
					XamMenuItem duplicate = menu.GetContextMenuItem(Duplicate);
					if (duplicate != null)
					{
						duplicate.IsEnabled = !isMultipleItemSelected;
					}

					XamMenuItem rename = menu.GetContextMenuItem(Rename);
					if (rename != null)
					{
						rename.IsEnabled = !isMultipleItemSelected;
					}

					XamMenuItem openFolder = menu.GetContextMenuItem(OpenFolder);
					if (openFolder != null)
					{
						// A new, unsaved file only blocks Open Folder when it is the single
						// target; a new project blocks it in every case.
						var isNew = !isMultipleItemSelected && selectedItem.File.IsNew;
						openFolder.IsEnabled = !homepage.HomeViewModel.Project.IsNew && !isNew;
						// The header text depends on the platform: Finder wording on Mac,
						// containing-folder wording elsewhere.
						openFolder.Header = EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.AppTabs_ContextMenuItemOpenContainingFolder;
					}
				}
			}
		}

		private ProjectFileViewModel GetSelectedItem(Point location)
		{
			// Hit-tests only within this control at the click location and returns the content of
			// the first ListBoxItem that holds a ProjectFileViewModel, or null if there is none.
			var results = VisualTreeHelper.FindElementsInHostCoordinates(location, this);
			var items = results.OfType<ListBoxItem>();
			return items.Select(listBoxItem => listBoxItem.Content).OfType<ProjectFileViewModel>().FirstOrDefault();
		}
		#endregion EventHandlers
	}
}
