using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.Controls
{
  /// <summary>
  /// Project picker that will show a pop up with a tree of folder and will return the sub folder path from that project, 
  /// that was selected by the user upon closing
  /// </summary>
  public partial class ProjectSubFolderPicker : IProjectSubFolderPicker
  {
    private readonly Project _project;
    private readonly IShellServices _services;
    private ProjectTreeViewModel _treeViewModel;
    /// <summary>
    /// Set while SelectAndOpen selects programmatically, so that selection neither raises
    /// SelectedFolderChanged nor plays the Expand animation.
    /// </summary>
    private bool _isInitilizing;

    /// <summary>
    /// Creates new instance of the <see cref="ProjectSubFolderPicker"/>
    /// </summary>
    /// <param name="project">Project which content to show</param>
    /// <param name="services">Services to use to process the request</param>
    public ProjectSubFolderPicker(Project project, IShellServices services)
    {
      InitializeComponent();
      _services = services;
      _project = project;
      Dismissible.Dismiss += OnProjectTreeDismissed;
      TreePopup.Closed += OnProjectTreePopupClosed;
      ProjectTree.TreeNodesSelectionChanged += OnSelectedDocumentFolderChanged;
    }

    /// <summary>
    /// Called when user selected a Folder from the tree view
    /// </summary>
    public event EventHandler<SelectedFolderChangedEventArgs> SelectedFolderChanged;

    /// <summary>
    /// Clled when the user closes the pop up
    /// </summary>
    public event EventHandler Closed;

    /// <summary>
    /// Selects an item in the tre ewith the specified path, opens and positions the pop up tree view a specified point
    /// </summary>
    /// <param name="relativePath">file relative path to select document</param>
    /// <param name="position">new pop up potistion</param>
    /// <param name="renderOnLeft">if true, the tree will be positioned on the left of the specified point</param>
    public void SelectAndOpen(string relativePath, Point position, bool renderOnLeft = false)
    {
      _isInitilizing = true;
      // Must run before GetTreeItem, which reads the view model's FlatCollection.
      Bind();
      // Collapsed on every open; only a user selection plays Expand back to full height.
      Expandable.HeightPercentage = 0;
      TreePopup.VerticalOffset = position.Y;
      if (!renderOnLeft)
      {
        TreePopup.HorizontalOffset = position.X;
      }
      else
      {
        // Measured with unbounded size to get the natural width before the popup opens, then
        // shifted left by it. For example, x 500 and width 220 give an offset of 280.
        Dismissible.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
        TreePopup.HorizontalOffset = position.X - Dismissible.DesiredSize.Width;
      }
      ProjectTree.SelectExpandAndScrollToItem(GetTreeItem(relativePath));
      TreePopup.IsOpen = true;
      _isInitilizing = false;
    }

    /// <summary>
    /// Unbinds the viewmodel
    /// </summary>
    public void Unbind()
    {
      if (_treeViewModel != null)
      {
        _treeViewModel.RenameEnded -= ProjectTreeViewModelRenameEnded;
        _treeViewModel.Unbind();
      }
      ProjectTree.DataContext = null;
    }

    private void Bind()
    {
      // Created once; later opens reuse the same view model.
      if (_treeViewModel == null)
      {
        _treeViewModel = new ProjectTreeViewModel(_project, _services, true, false);
        _treeViewModel.RenameEnded += ProjectTreeViewModelRenameEnded;
        ProjectTree.DataContext = _treeViewModel;
      }
    }

    private ProjectTreeItemViewModel GetTreeItem(string relativePath)
    {
      // Accepts the path with or without a trailing separator, and returns null when no folder
      // matches.
      return _treeViewModel.FlatCollection
        .FirstOrDefault(projectTreeItemViewModel =>
          projectTreeItemViewModel.Folder.RelativePath == relativePath || projectTreeItemViewModel.Folder.RelativePath + FileExtensions.Separator == relativePath);
    }



    private void RaiseClosed()
    {
      if (Closed != null)
      {
        Closed(this, EventArgs.Empty);
      }
    }

    private void RaiseSelectionChange(string folder)
    {
      if (!_isInitilizing)
      {
        (Resources["Expand"] as Storyboard).Begin();
      
        if (SelectedFolderChanged != null)
        {
          SelectedFolderChanged(this, new SelectedFolderChangedEventArgs(folder));
        }
      }
    }

    private void ProjectTreePopupOnKeyDown(object sender, KeyEventArgs e)
    {
      // Escape and Enter are left to the rename editor while a rename is in progress.
      if (!ProjectTree.IsRenaming)
      {
        if (e.Key == Key.Escape || e.Key == Key.Enter)
        {
          CloseProjectTreePopup();
        }
      }
    }

    private void CloseProjectTreePopupOnClick(object sender, RoutedEventArgs e)
    {
      CloseProjectTreePopup();
    }

    private void CloseProjectTreePopup()
    {
      if (TreePopup.IsOpen)
      {
        TreePopup.IsOpen = false;
      }
    }

     private void OnProjectTreeDismissed(object sender, DismissEventArgs e)
    {
      CloseProjectTreePopup();
    }

    private void OnProjectTreePopupClosed(object sender, EventArgs e)
    {
      // Every close route (keys, button, dismiss) ends here, so Closed is raised from this one
      // place.
      ProjectTree.CloseContextMenu();
      RaiseClosed();
    }

    private void OnSelectedDocumentFolderChanged(object sender, TreeListBox.TreeListBoxSelectionChangedEventArgs e)
    {
      if (e.CurrentSelectedNodes != null && e.CurrentSelectedNodes.Count > 0)
      {
        // Only the first selected node counts.
        var item = e.CurrentSelectedNodes[0] as ProjectTreeItemViewModel;
        if (item != null)
        {
          RaiseSelectionChange(item.Folder.RelativePath);
        }
      }
    }

    private void ProjectTreeViewModelRenameEnded(object sender, ProjectTreeMoveEndedEventArgs e)
    {
      // A rename or move reports the item's new path as a selection.
      RaiseSelectionChange(e.MovedItem.Folder.RelativePath);
    }
  }
}
