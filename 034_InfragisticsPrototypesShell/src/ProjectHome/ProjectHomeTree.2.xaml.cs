/*
 * Links the "show items in all folders" check box with the folder tree. Clearing the node
 * selection checks the box, and checking the box selects all folders in the view model and clears
 * the node selection in the tree.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Controls.Menus;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
  public partial class ProjectHomeTree : UserControl
  {
    public ProjectHomeTree()
    {
      this.InitializeComponent();

      this.FolderTree.TreeNodesSelectionChanged += this.OnSelectedNodesCollectionChanged;
    }

    /// <summary>
    /// Null whenever DataContext is not a ProjectTreeViewModel.
    /// </summary>
    private ProjectTreeViewModel ViewModel
    {
      get { return this.DataContext as ProjectTreeViewModel; }
    }

    internal void ShowAllFolderItems()
    { 
      this.ShowItemsInAllFolders.IsChecked = true;
    }

    internal void OnSelectedNodesCollectionChanged(object sender, NodeSelectionEventArgs e)
    {
      this.ShowItemsInAllFolders.IsChecked = (e.CurrentSelectedNodes.Count == 0);
    }

    internal void OnShowAllItemsChecked(object sender, RoutedEventArgs e)
    {
      // The null check guards against this running before the named element has been assigned;
      // unchecking the box or an indeterminate state does nothing.
      if (this.ShowItemsInAllFolders != null && this.ShowItemsInAllFolders.IsChecked.HasValue)
      {
        if (this.ShowItemsInAllFolders.IsChecked.Value)
        {
          // IsSelectingItems stays true while the view model selection and the tree selection are
          // changed together.
          this.FolderTree.IsSelectingItems = true;
          this.ViewModel.SelectAllFolders();
          this.FolderTree.Unselect(this.FolderTree.Tree.Nodes);
          this.FolderTree.IsSelectingItems = false;
          
        }
      }
    }

    internal void Unbind()
    {
      this.FolderTree.TreeNodesSelectionChanged -= this.OnSelectedNodesCollectionChanged;
      this.FolderTree.Unbind();
      this.DataContext = null;
    }
  }
}
