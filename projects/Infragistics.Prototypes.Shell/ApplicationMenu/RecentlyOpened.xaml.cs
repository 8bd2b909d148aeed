/*
 * Code-behind for the recent-items view, with one DataGrid of projects (recentProjects) and one of
 * designs (recentDesigns). Mouse, hyperlink and context-menu events are resolved to a row's view
 * model and handed to the RecentlyOpenedViewModel in the DataContext, which does the opening and
 * deleting. Context-menu handlers find the row by hit-testing at the point where the menu was
 * opened. The Opening handler disables Open for loose projects, the same case the double-click
 * handler refuses. ClearHighlighting resets row visual states in both grids.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Extensions;
using Windows = System.Windows;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.UX.Logging;
using System;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	public partial class RecentlyOpened : UserControl
	{
		/// <summary>
		/// Context-menu item names are lowercased before being matched against these values, so
		/// names that differ only in case behave the same.
		/// </summary>
		private const string DeleteItem = "delete";
		private const string OpenItem = "open";

		// Properties
		internal RecentlyOpenedViewModel RecentlyOpenedViewModel
		{
			get { return this.DataContext as RecentlyOpenedViewModel; }
		}

		// Methods
		public RecentlyOpened()
		{
			this.InitializeComponent();
			recentProjects.MouseLeave += OnRecentProjectsMouseLeave;
		}

		internal void ClearHighlighting()
		{
			ClearHighlighting(this.recentProjects);
			ClearHighlighting(this.recentDesigns);
		}

		[LocalizationRequired(false)]
		internal void ClearHighlighting(DataGrid dataGrid)
		{
			// A grid without an ItemsSource is left untouched.
			if (dataGrid.ItemsSource == null)
				return;

			foreach (var viewModel in dataGrid.ItemsSource)
			{
				// Column index 1 is used to reach a cell element, so each grid needs at least two
				// columns. The row is then found from that cell.
				var fe = dataGrid.Columns[1].GetCellContent(viewModel);

				if (DataGridRow.GetRowContainingElement(fe) != null)
				{
					// Each row found is put back into the NormalAlternatingRow visual state,
					// replacing whatever state was applied earlier.
					VisualStateManager.GoToState(DataGridRow.GetRowContainingElement(fe), "NormalAlternatingRow", false);
				}
			}

			// Clearing SelectedItem and then restoring it makes the grid apply the selected state
			// again to the selected row after the reset above. UpdateLayout then applies the
			// changes straight away.
			var selectedItem = dataGrid.SelectedItem;
			dataGrid.SelectedItem = null;
			dataGrid.SelectedItem = selectedItem;
			dataGrid.UpdateLayout();
		}

		internal void OnRecentProjectsMouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving the project grid clears the hovered or selected project held by the view
			// model.
			this.RecentlyOpenedViewModel.SelectedOrHoveredProject = null;
		}

		internal void OnProjectRowDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Loose projects are not opened by double-click, and the context menu disables Open
			// for them as well.
			if (this.RecentlyOpenedViewModel.SelectedProject.IsLoose)
				return;
			this.RecentlyOpenedViewModel.OpenSelectedProject();
		}

		internal void OnDesignRowDoubleClick(object sender, MouseButtonEventArgs e)
		{
			this.RecentlyOpenedViewModel.OpenSelectedDesign();
		}

		internal void OnProjectHyperlinkClick(object sender, RoutedEventArgs e)
		{
			// The row is found by walking up the visual tree from the hyperlink. Its project
			// becomes the selection before opening, so the clicked row is opened rather than an
			// earlier selection.
			var row = (sender as DependencyObject).FindVisualAncestorByType<DataGridRow>();
			if (row != null)
			{
				this.RecentlyOpenedViewModel.SelectedProject = row.DataContext as RecentlyOpenedProjectViewModel;
				this.RecentlyOpenedViewModel.OpenSelectedProject();
			}
		}

		internal void OnRecentDesignClick(object sender, MouseButtonEventArgs e)
		{
			// The row is found from the event's original source. The clicked design becomes
			// SelectedDesign of the currently selected project before OpenSelectedDesign runs.
			var row = (e.OriginalSource as DependencyObject).FindVisualAncestorByType<DataGridRow>();
			if (row != null)
			{
				var projectVM = row.DataContext as RecentlyOpenedItemViewModel;
				this.RecentlyOpenedViewModel.SelectedProject.SelectedDesign = projectVM;
				this.RecentlyOpenedViewModel.OpenSelectedDesign();
			}
		}

		internal void SelectMostRecent()
		{
			// Nothing changes when there are no recent projects.
			var project = RecentlyOpenedViewModel.RecentlyOpenedProjects.FirstOrDefault();
			if (project != null)
			{
				this.RecentlyOpenedViewModel.SelectedProject = project;
			}
		}

		private void OnItemClicked(object sender, ItemClickedEventArgs e)
		{
			// Only items whose parent is a XamContextMenu are handled. The target row is found
			// from the location where the menu was opened.
			if (e.Item.Parent is XamContextMenu)
			{
				var contextMenu = e.Item.Parent as XamContextMenu;

				var viewModel = FindClickedViewModel(contextMenu.ContextMenuLocation);
				if (viewModel == null)
					return;

				// Project rows go to the project open and delete methods, and any other row view
				// model is treated as a design. Item names other than open and delete do nothing.
				var projectVM = viewModel as RecentlyOpenedProjectViewModel;
				if (projectVM != null)
				{
					switch (e.Item.Name.ToLowerInvariant())
					{
						case OpenItem:
							this.RecentlyOpenedViewModel.OpenProject(projectVM);
							break;
						case DeleteItem:
							this.RecentlyOpenedViewModel.DeleteProject(projectVM);
							break;
					}
				}
				else
				{
					switch (e.Item.Name.ToLowerInvariant())
					{
						case OpenItem:
							this.RecentlyOpenedViewModel.OpenDesign(viewModel);
							break;
						case DeleteItem:
							this.RecentlyOpenedViewModel.DeleteDesign(viewModel);
							break;
					}
				}
			}
		}

		private RecentlyOpenedItemViewModel FindClickedViewModel(Point contextMenuLocation)
		{
			// Hit-tests at the point within this control and takes the first DataGridRow among the
			// hits. Returns null when no row is under the point. The row's DataContext is cast
			// directly, so it must be a RecentlyOpenedItemViewModel.
			var results = VisualTreeHelper.FindElementsInHostCoordinates(contextMenuLocation, this);
			var row = results.OfType<DataGridRow>().FirstOrDefault();

			if (row != null)
			{
				return (RecentlyOpenedItemViewModel)row.DataContext;
			}
			else
				return null;
		}

		private void OnItemOpening(object sender, OpeningEventArgs e)
		{
			var projectVM = this.FindClickedViewModel(e.MouseClickLocation) as RecentlyOpenedProjectViewModel;
			if (projectVM != null)
			{
				var contextMenu = sender as XamContextMenu;
				if (contextMenu != null)
				{
					var openMenuItem = contextMenu.GetContextMenuItem(OpenItem);
					if (openMenuItem != null)
					{
						// Open is enabled only for projects that are not loose. For design rows,
						// or when no row is under the point, the item is left as it was.
						openMenuItem.IsEnabled = !projectVM.IsLoose;
					}
				}
			}
		}
	}
}
