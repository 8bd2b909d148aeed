/*
 * Code-behind for the panel that lists the new design types in a grid and the active projects
 * beside them. The constructor creates the ActiveProjectCollection and binds the project list to
 * it. Prepare then stores the services, fills the projects, picks the home-page or app-menu visual
 * state, and sets as DataContext a NewDesignViewModel that shares the same collection. Until
 * Prepare has run, refreshing the projects does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class NewDesignPanel : UserControl
    {
        private IShellServices _services;

        public NewDesignPanel()
        {
            this.InitializeComponent();
            ActiveProjectListViewModel = new ActiveProjectCollection();
            this.ActiveProjectList.DataContext = ActiveProjectListViewModel;
            this.newDesigns.LoadingRow += OnLoadingNewDesignRow;
        }

        internal ActiveProjectCollection ActiveProjectListViewModel { get; private set; }
        internal NewDesignViewModel NewDesignViewModel
        {
            get { return this.DataContext as NewDesignViewModel; }
        }

        internal void RefreshActiveProjects(object sender, RoutedEventArgs e)
        {
            RefreshActiveProjects();
        }

        /// <summary>
        /// Does nothing while _services is unset, which is the case before Prepare; otherwise
        /// projectToSelect is passed to Populate along with the services' active projects.
        /// </summary>
        internal void RefreshActiveProjects(Model.Project projectToSelect = null)
        {
            if (_services == null)
            {
                return;
            }

            this.ActiveProjectListViewModel.Populate(_services.GetActiveProjects(), projectToSelect, true);
        }

        internal void ClearHighlighting()
        {
            this.ClearHighlighting(this.newDesigns);
        }

        [LocalizationRequired(false)]
        internal void Prepare(IShellServices services, bool homePageInstance = false)
        {
            _services = services;
            RefreshActiveProjects();
            VisualStateManager.GoToState(this, homePageInstance ? "HomePageInstanceState" : "AppMenuInstanceState", false);
            this.DataContext = new NewDesignViewModel(services, ActiveProjectListViewModel, homePageInstance);
        }

        private void OnLoadingNewDesignRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Cursor = Cursors.Hand;
        }

        [LocalizationRequired(false)]
        private void ClearHighlighting(DataGrid dataGrid)
        {
            if (dataGrid.ItemsSource == null)
            {
                return;
            }

            foreach (var dataSource in dataGrid.ItemsSource)
            {
                // Column index 1 is used to reach each item's cell; when an item's row is not
                // currently realized, no containing row is found and the item is skipped.
                FrameworkElement cellContent = dataGrid.Columns[1].GetCellContent(dataSource);

                if (DataGridRow.GetRowContainingElement(cellContent) != null)
                {
                    VisualStateManager.GoToState(DataGridRow.GetRowContainingElement(cellContent), "NormalAlternatingRow", false);
                }
            }

            // Clearing and then restoring the selected item lets the selected row, which the loop
            // above reset along with the others, get its selected state back.
            var row = dataGrid.SelectedItem;
            dataGrid.SelectedItem = null;
            dataGrid.SelectedItem = row;
            dataGrid.UpdateLayout();
        }
    }
}
