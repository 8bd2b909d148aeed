/*
 * A user control that keeps a folder tree and a "show items in all folders" check box in step,
 * exposing the first selected tree node as SelectedItem. A non-empty tree selection unchecks the
 * box, while an empty one checks it. Checking the box asks the view model to select every folder
 * and clears the tree's own selection. Unbind detaches the handler and the tree, then clears
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Controls.TreeListBox;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeTree : UserControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(ProjectHomeTree), new PropertyMetadata(null));
        public ProjectHomeTree()
        {
            this.InitializeComponent();
            this.FolderTree.TreeNodesSelectionChanged += this.OnSelectedNodesCollectionChanged;
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        ProjectTreeViewModel ViewModel
        {
            // Yields null when DataContext is not a ProjectTreeViewModel, for example after Unbind
            // sets it to null.
            get { return this.DataContext as ProjectTreeViewModel; }
        }

        internal void ShowAllFolderItems()
        {
            this.ShowItemsInAllFolders.IsChecked = true;
        }

        internal void OnSelectedNodesCollectionChanged(object sender, TreeListBoxSelectionChangedEventArgs e)
        {
            this.ShowItemsInAllFolders.IsChecked = e.CurrentSelectedNodes.Count == 0;
            // Only the first selected node is exposed; for example, with three nodes selected,
            // SelectedItem is CurrentSelectedNodes[0].
            this.SelectedItem = e.CurrentSelectedNodes.Count > 0 ? e.CurrentSelectedNodes[0] : null;
        }

        internal void OnShowAllItemsChecked(object sender, RoutedEventArgs e)
        {
            // An unassigned check box field or an indeterminate (null) IsChecked leaves everything
            // unchanged.
            if (this.ShowItemsInAllFolders != null && this.ShowItemsInAllFolders.IsChecked.HasValue)
            {
                if (this.ShowItemsInAllFolders.IsChecked.Value)
                {
                    this.FolderTree.IsSelectingItems = true;
                    this.ViewModel.SelectAllFolders(true);
                    this.FolderTree.Unselect();
                    this.FolderTree.IsSelectingItems = false;
                    this.SelectedItem = null;
                }
            }
        }

        internal void Unbind()
        {            
            // Detaching first stops later tree selection events from updating this control.
            this.FolderTree.TreeNodesSelectionChanged -= this.OnSelectedNodesCollectionChanged;                        
            this.FolderTree.Unbind();            
            this.DataContext = null;
        }

        private void OnNewFolderClicked(object sender, RoutedEventArgs e)
        {
            this.FolderTree.AddNewSubFolderToSelectedNode();
        }
    }
}
