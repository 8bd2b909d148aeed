/*
 * Code-behind for a user control with two data grids, recentProjects and recentDesigns, that
 * passes mouse and context-menu events to the RecentlyOpenedViewModel taken from DataContext.
 * Double-clicks, hyperlink clicks and design clicks first work out which row was hit and make it
 * the view model's selection, then ask the view model to open that selection. The context menu
 * finds the row under the point where it was opened by hit-testing. While the menu opens, it
 * enables or disables its "open" item, and a click on a menu item is sent to delete or open.
 * ClearHighlighting resets the row visual states of both grids.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	public partial class RecentlyOpened : UserControl
	{
		/// <summary>
		/// The clicked menu item's Name is lowercased before it is compared with these, so XAML
		/// names such as "Delete" or "OPEN" still match; OpenItem is also the key used to look up
		/// the menu item in OnItemOpening.
		/// </summary>
		private const string DeleteItem = "delete";
		private const string OpenItem = "open";

		public RecentlyOpened()
		{
			InitializeComponent();

			// Leaving the projects grid sets the hovered project to null, which the view model's
			// setter turns back into the current SelectedProject.
			recentProjects.MouseLeave += OnRecentProjectsMouseLeave;
		}

		internal RecentlyOpenedViewModel RecentlyOpenedViewModel
		{
			get
			{
				// Null when DataContext holds some other type.
				return DataContext as RecentlyOpenedViewModel;
			}
		}

		internal void ClearHighlighting()
		{
			ClearHighlighting(recentProjects);
			ClearHighlighting(recentDesigns);
		}

		[LocalizationRequired(false)]
		internal void ClearHighlighting(DataGrid dataGrid)
		{
			if (dataGrid.ItemsSource == null)
				return;

			foreach (object o in dataGrid.ItemsSource)
			{
				// Each item's row is found through its cell content in the second column; items
				// with no containing row are skipped.
				FrameworkElement fe = dataGrid.Columns[1].GetCellContent(o);
				if(DataGridRow.GetRowContainingElement(fe) != null)
				{
					// Each row found is put into the "NormalAlternatingRow" state without a
					// transition, which drops any hover highlight.
					VisualStateManager.GoToState(DataGridRow.GetRowContainingElement(fe), "NormalAlternatingRow", false);
				}
			}

			// Clearing and restoring SelectedItem makes the grid show the selected row as selected
			// again, after the loop above had reset it to the normal state.
			object selectedItem = dataGrid.SelectedItem;
			dataGrid.SelectedItem = null;
			dataGrid.SelectedItem = selectedItem;

			dataGrid.UpdateLayout();
		}

        internal void OnRecentProjectsMouseLeave(object sender, MouseEventArgs e)
        {
            RecentlyOpenedViewModel.SelectedOrHoveredProject = null;
        }

        internal void OnProjectRowDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Loose projects do not open on double-click; OnItemOpening also disables the context
			// menu's "open" item for them.
			if (RecentlyOpenedViewModel.SelectedProject.IsLoose)
				return;

			RecentlyOpenedViewModel.OpenSelectedProject();
		}

		internal void OnDesignRowDoubleClick(object sender, MouseButtonEventArgs e)
		{
			RecentlyOpenedViewModel.OpenSelectedDesign();
		}

		internal void OnProjectHyperlinkClick(object sender, RoutedEventArgs e)
		{
			// The hyperlink sits inside a row, so walking up the visual tree finds the row whose
			// DataContext is the clicked project. Selecting that project first makes
			// OpenSelectedProject open it instead of the previous selection.
			var dataGridRow = (sender as DependencyObject).FindVisualAncestorByType<DataGridRow>();
            if (dataGridRow == null)
            {
                return;
            }

            RecentlyOpenedViewModel.SelectedProject = dataGridRow.DataContext as RecentlyOpenedProjectViewModel;
			
            RecentlyOpenedViewModel.OpenSelectedProject();

		}

		internal void OnRecentDesignClick(object sender, MouseButtonEventArgs e)
		{
			// OriginalSource is the element that was actually hit; the item of its row becomes the
			// selected project's SelectedDesign before the open.
			var row = (e.OriginalSource as DependencyObject).FindVisualAncestorByType<DataGridRow>();
			if (row == null)
				return;

			var viewModel = row.DataContext as RecentlyOpenedItemViewModel;

			RecentlyOpenedViewModel.SelectedProject.SelectedDesign = viewModel;
			RecentlyOpenedViewModel.OpenSelectedDesign();
		}

		internal void SelectMostRecent()
		{
			// RecentlyOpenedProjects is sorted newest first, so its first entry is the most
			// recently opened project; an empty list leaves the selection unchanged.
			RecentlyOpenedProjectViewModel lastRecentlyOpenedProject = RecentlyOpenedViewModel.RecentlyOpenedProjects.FirstOrDefault();
			if (lastRecentlyOpenedProject != null)
			{
				RecentlyOpenedViewModel.SelectedProject = lastRecentlyOpenedProject;
			}
		}

		private void OnItemClicked(object sender, ItemClickedEventArgs e)
		{
			// The menu item's Parent is taken to be the XamContextMenu, and its
			// ContextMenuLocation is the point where the menu was opened, which identifies the
			// right-clicked row.
			var contextMenu = ((FrameworkElement)e.Item).Parent as XamContextMenu;
			if (contextMenu != null)
			{
				var clickedItem = FindClickedViewModel(contextMenu.ContextMenuLocation);
				// A project row gives a RecentlyOpenedProjectViewModel; anything else, including
				// null when no row was hit, goes to the design branch.
				var clickedProject = clickedItem as RecentlyOpenedProjectViewModel;

				if (clickedProject != null)
				{
					switch (((FrameworkElement)e.Item).Name.ToLowerInvariant())
					{
						case DeleteItem:
				            RecentlyOpenedViewModel.DeleteProject(clickedProject);
							break;
						case OpenItem:
				            RecentlyOpenedViewModel.OpenProject(clickedProject);
							break;
						default:
							break;
					};						
				}
				else
				{
					switch (((FrameworkElement)e.Item).Name.ToLowerInvariant())
					{
						case DeleteItem:
							RecentlyOpenedViewModel.DeleteDesign(clickedItem);
							break;
						case OpenItem:
							RecentlyOpenedViewModel.OpenDesign(clickedItem);
							break;
						default:
							break;
					};						
				}
			}
		}

		private RecentlyOpenedItemViewModel FindClickedViewModel(Point contextMenuLocation)
		{
			// Hit-tests at the point relative to this control and takes the first DataGridRow
			// found; the cast throws if that row's DataContext is not a
			// RecentlyOpenedItemViewModel.
			DataGridRow dataGridRow = VisualTreeHelper.FindElementsInHostCoordinates(contextMenuLocation, this).OfType<DataGridRow>().FirstOrDefault();
			if (dataGridRow != null)
				return (RecentlyOpenedItemViewModel)dataGridRow.DataContext;

			return null;
		}

		private void OnItemOpening(object sender, OpeningEventArgs e)
		{
			// For a project row, "open" is enabled only when the project is not loose; for design
			// rows the item keeps whatever state it had.
			var clickedItem = FindClickedViewModel(e.MouseClickLocation);
			var clickedProject = clickedItem as RecentlyOpenedProjectViewModel;

			if (clickedProject != null)
			{
				var contextMenu = sender as XamContextMenu;
				if (contextMenu != null)
				{
					XamMenuItem openItem = contextMenu.GetContextMenuItem(OpenItem);
					if (openItem != null)
					{
						openItem.IsEnabled = !clickedProject.IsLoose;
					}
				}
			}
		}
	}
}
