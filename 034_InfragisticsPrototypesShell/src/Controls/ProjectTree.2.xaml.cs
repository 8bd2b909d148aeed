/*
 * Hosts a XamDataTree of project items, keeps the view model's folder selection in step with the
 * tree's selected nodes, and reports chosen folders through SelectedFolderChanged as relative
 * paths. Renaming and new-folder creation start from the context menu, which records the
 * right-clicked node in _clickedNode for the menu handlers to use. OnNodeEnteredEditMode records
 * the node being edited, and the editor's key handler then either commits, cancels or rolls back
 * its name. Unbind detaches the handlers and drops the references that the constructor and the
 * handlers set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Controls
{
    public partial class ProjectTree : UserControl
    {
        /// <summary>
        /// Defaults to false, so the constructor turns editing off and hides the hint until the
        /// property is set.
        /// </summary>
        [LocalizationRequired(false)]
        public static readonly DependencyProperty EnableContextMenuActionsProperty = DependencyProperty.Register(
            "EnableContextMenuActions",
            typeof(bool),
            typeof(ProjectTree),
            new PropertyMetadata(false, OnEnableContextMenuActionsChanged));

        /// <summary>
        /// Set only when a context menu opens over a node, and read by the new-folder and rename
        /// menu handlers.
        /// </summary>
        private XamDataTreeNode _clickedNode;
        /// <summary>
        /// The node created by the last new-folder action, found again after layout so that it can
        /// be put into edit mode.
        /// </summary>
        private XamDataTreeNode _addedTreeItem;
        /// <summary>
        /// The node whose editor opened most recently; the key handler uses it to commit or roll
        /// back that node's name.
        /// </summary>
        private XamDataTreeNode _inEditNode;
        /// <summary>
        /// The view model of the last selected node, read by ConfirmSelection to report its folder.
        /// </summary>
        private ProjectTreeItemViewModel _currentSelectedItem;
        private XamContextMenu _contextMenu;

        public ProjectTree()
        {
            InitializeComponent();
            Tree.NodeEnteredEditMode += OnNodeEnteredEditMode;
            // Applies the default property value, because the change callback does not fire for a
            // value that was never changed.
            ToggleContextMenuActions(EnableContextMenuActions);
            Tree.RegisterHorizontalMouseWheel(OnHorizontalMouseWheel, false);
        }

        public bool EnableContextMenuActions
        {
            get { return (bool)GetValue(EnableContextMenuActionsProperty); }
            set { SetValue(EnableContextMenuActionsProperty, value); }
        }

        public bool IsSelectingItems { get; set; }

        private ProjectTreeViewModel ViewModel
        {
            get { return DataContext as ProjectTreeViewModel; }
        }

        public void Unbind()
        {
            // Reverses the constructor's subscriptions and clears external event subscribers so
            // that the tree and its owner no longer reference each other.
            Tree.NodeEnteredEditMode -= OnNodeEnteredEditMode;
            Tree.Nodes.Clear();
            TreeNodesSelectionChanged = null;
            SelectedFolderChanged = null;
            DataContext = null;
            _clickedNode = null;
            _addedTreeItem = null;
            _currentSelectedItem = null;
            Tree.UnregisterHorizontalMouseWheel(OnHorizontalMouseWheel);
        }

        public void ToggleContextMenuActions(bool value)
        {
            // One flag controls both in-place editing and the visibility of the hint text.
            Tree.EditingSettings.AllowEditing = value;
            ContextMenuActionsHint.Visibility = value
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        /// <summary>
        /// Walks the given nodes depth first and deselects every node that holds a
        /// ProjectTreeItemViewModel and is in the selection. Children are searched even when the
        /// parent is not selected.
        /// </summary>
        public void Unselect(IEnumerable<XamDataTreeNode> treeItems)
        {
            foreach (var treeItem in treeItems)
            {
                var currentItem = treeItem.Data as ProjectTreeItemViewModel;
                if (currentItem != null && Tree.SelectionSettings.SelectedNodes.Contains(treeItem))
                {
                    Tree.SelectionSettings.SelectedNodes.Remove(treeItem);
                    treeItem.IsSelected = false;
                }
                Unselect(treeItem.Nodes);
            }
        }

        public void ConfirmSelection()
        {
            // Closes any open menu and leaves edit mode before the result is reported, so that no
            // editor stays open once the folder is chosen.
            if (_contextMenu != null)
            {
                _contextMenu.IsOpen = false;
            }
            Tree.ExitEditMode(false);
            // Nothing is raised if no item has been selected yet or if the selected item is not a
            // folder.
            if (SelectedFolderChanged != null && _currentSelectedItem != null && _currentSelectedItem.Folder != null)
            {
                SelectedFolderChanged(this, ProjectTreeResultEventArgs.Ok(_currentSelectedItem.Folder.RelativePath));
            }
        }

        private static void OnEnableContextMenuActionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var projectTree = d as ProjectTree;
            if (projectTree != null)
            {
                // The boxed new value is converted to bool before it is passed on to
                // ToggleContextMenuActions.
                projectTree.ToggleContextMenuActions(Convert.ToBoolean(e.NewValue, CultureInfo.InvariantCulture));
            }
        }

        private void EnterEditMode(XamDataTreeNode treeItem)
        {
            if (treeItem != null)
            {
                treeItem.IsSelected = true;
                var folderItem = treeItem.Data as ProjectTreeItemViewModel;
                if (folderItem != null)
                {
                    folderItem.StartRename();
                }
                Tree.EnterEditMode(treeItem);
            }
        }

        [LocalizationRequired(false)]
        private void OnContextMenuOpening(object sender, OpeningEventArgs e)
        {
            // With actions disabled, the menu never opens.
            if (!EnableContextMenuActions)
            {
                e.Cancel = true;
                return;
            }

            // We cannot clear the selected folders here since this will cause a problem with the selected nodes collection
            var clickedElement = e.GetClickedElements<XamDataTreeNodeControl>().FirstOrDefault();
            // The menu opens only over a node that belongs to a tree; a click anywhere else clears
            // _clickedNode and cancels the menu.
            if (clickedElement != null &&
                clickedElement.Node != null &&
                clickedElement.Node.NodeLayout != null &&
                clickedElement.Node.NodeLayout.Tree != null)
            {
                _clickedNode = clickedElement.Node;
                _contextMenu = sender as XamContextMenu;
                var renameOption = _contextMenu.GetContextMenuItem("RenameContextOption");
                if (renameOption != null)
                {
                    // Project root should not be allowed to be renamed.
                    var item = _clickedNode.Data as ProjectTreeItemViewModel;
                    renameOption.Visibility = item != null && item.IsUserCreated ? Visibility.Visible : Visibility.Collapsed;
                }

                // Replaces the selection with only the clicked node, so that the selection change
                // sync marks that node's item as the current one.
                var selectedNodesCollection = _clickedNode.NodeLayout.Tree.SelectionSettings.SelectedNodes;
                selectedNodesCollection.Clear();
                selectedNodesCollection.Add(_clickedNode);
                return;
            }

            _clickedNode = null;
            e.Cancel = true;
        }

        private void OnNewFolder(object sender, EventArgs e)
        {
            // _clickedNode is set by OnContextMenuOpening, which must run before this handler. If
            // the node has no item view model, newFolder stays null and EnterEditMode receives no
            // node to edit.
            var item = _clickedNode.Data as ProjectTreeItemViewModel;
            Model.Files.Folder newFolder = null;
            if (item != null)
            {
                newFolder = item.AddNewSubfolder();
            }
            // Forces the new child node to be generated before the tree's nodes are searched for
            // it.
            Tree.UpdateLayout();
            _addedTreeItem = Tree.FindCorrespondingTreeItem(newFolder);
            EnterEditMode(_addedTreeItem);
        }

        private void OnNodeEnteredEditMode(object sender, TreeEditingNodeEventArgs e)
        {
            _inEditNode = e.Node;
            var textBox = e.Editor.FindVisualChildByType<TextBox>();
            if (textBox != null)
            {
                // Deferring SelectAll through the dispatcher runs it after the current event has
                // been handled, so the whole name is selected when editing starts.
                Deployment.Current.Dispatcher.BeginInvoke(new Action(textBox.SelectAll));
            }
        }

        private void OnRenameFolder(object sender, EventArgs e)
        {
            EnterEditMode(_clickedNode);
        }

        private void OnSelectedNodesCollectionChanged(object sender, NodeSelectionEventArgs e)
        {
            // Callers set IsSelectingItems while they change the selection themselves, which stops
            // this sync from overwriting the view model.
            if (IsSelectingItems)
            {
                return;
            }
            // Clears every folder's flag and then marks each selected node's item.
            // _currentSelectedItem ends up as the item of the last selected node.
            ViewModel.UnselectAllFolders(false);
            foreach (XamDataTreeNode node in e.CurrentSelectedNodes)
            {
                _currentSelectedItem = node.Data as ProjectTreeItemViewModel;
                if (_currentSelectedItem != null)
                {
                    _currentSelectedItem.IsSelected = true;
                }
            }
            ViewModel.RaiseChange();

            if (TreeNodesSelectionChanged != null)
            {
                TreeNodesSelectionChanged(sender, e);
            }
        }

        private void OnTreeClick(object sender, MouseButtonEventArgs e)
        {
            // The second click of a double-click is ignored, so a double-click reports the folder
            // only once.
            if (e.ClickCount == 2)
            {
                return;
            }
            Tree.ExitEditMode(false);
            var tree = sender as XamDataTree;
            var rootVisual = Application.Current.RootVisual;
            if (tree != null && rootVisual != null)
            {
                // Hit-tests at the pointer position in root-visual coordinates to find the node
                // control under the click.
                var nodeControl = VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(rootVisual), tree).OfType<XamDataTreeNodeControl>().FirstOrDefault();
                if (nodeControl != null && nodeControl.Node != null)
                {
                    var fileRelativePath = nodeControl.Node.Data as ProjectTreeItemViewModel;
                    if (fileRelativePath != null && fileRelativePath.Folder != null && SelectedFolderChanged != null)
                    {
                        SelectedFolderChanged(this, ProjectTreeResultEventArgs.Ok(fileRelativePath.Folder.RelativePath));
                    }
                }
            }
        }

        private void OnEditNodeTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (_inEditNode != null)
                {
                    var treeItemViewModel = _inEditNode.Data as ProjectTreeItemViewModel;
                    if (treeItemViewModel != null)
                    {
                        // An invalid name cancels the edit, and the key is marked handled so that
                        // Enter does not go on to commit it.
                        if (treeItemViewModel.InvalidRename)
                        {
                            Tree.ExitEditMode(true);
                            e.Handled = true;
                            return;
                        }
                        // The report is deferred so that it runs after the tree has processed
                        // Enter and committed the edit. Enter is not marked handled, for the same
                        // reason.
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (SelectedFolderChanged != null)
                            {
                                SelectedFolderChanged(this, ProjectTreeResultEventArgs.Ok(treeItemViewModel.Folder.RelativePath));
                            }
                        });
                    }
                }
                return;
            }
            if (e.Key == Key.Escape)
            {
                if (_inEditNode != null)
                {
                    var item = _inEditNode.Data as ProjectTreeItemViewModel;
                    if (item != null)
                    {
                        // Restores the name saved by StartRename before the edit is cancelled.
                        item.RollbackName();
                    }
                }
                Tree.ExitEditMode(true);
                e.Handled = true;
            }
        }

        private void OnMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                // Shift key is being pressed, cede scrolling to mouse extension
                return;
            }

            // The offset moves against the delta. For example, at offset 300 a delta of 120 moves
            // it to 180, which scrolls up.
            TreeScrollViewer.ScrollToVerticalOffset(TreeScrollViewer.VerticalOffset - e.Delta);
        }

        private void OnHorizontalMouseWheel(object sender, Infragistics.Prototypes.Extensions.MouseWheelEventArgs e)
        {
            // Horizontal scrolling adds the delta, so a positive delta moves the view toward the
            // right.
            TreeScrollViewer.ScrollToHorizontalOffset(TreeScrollViewer.HorizontalOffset + e.Delta);
        }

        /// <summary>
        /// Raised with the folder's relative path by a single click, by ConfirmSelection and by a
        /// committed rename.
        /// </summary>
        public event EventHandler<ProjectTreeResultEventArgs> SelectedFolderChanged;

        public event EventHandler<NodeSelectionEventArgs> TreeNodesSelectionChanged;
    }
}
