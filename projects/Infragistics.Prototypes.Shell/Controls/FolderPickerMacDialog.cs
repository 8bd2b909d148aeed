/*
 * A custom folder browser window with four quick-navigation roots: user, desktop, documents and
 * computer. Each root has its own FolderPickerRootViewModel stored under its root folder, and the
 * active one is the DataContext. The static Show builds a new window, chooses the root for the
 * initial folder, and navigates there, then again once the tree has loaded. Selection syncs in
 * both directions: choosing tree nodes marks their folder view models selected, and a
 * SelectedFolderPath change selects the matching node. Two flags stop each direction from echoing
 * the other. OK, Cancel and dismissal report through the callback, and the context menu creates or
 * renames folders in the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Shell.Controls
{
    public partial class FolderPickerMacDialog : ExtendedChildWindow
    {
        /// <summary>
        /// Keyed by the four root folder strings from FolderPickerHelper; Add throws on a duplicate
        /// key, so these strings must differ.
        /// </summary>
        private readonly Dictionary<string, FolderPickerRootViewModel> _viewModelByAction;
        private Action<FolderPickerResultEventArgs> _callback;
        /// <summary>
        /// True while code selects a node for a view-model change, so tree selection events raised
        /// by that are ignored.
        /// </summary>
        private bool _selectingNode;
        /// <summary>
        /// True while user-made tree selections are pushed into view models, so the resulting
        /// property changes do not select nodes back.
        /// </summary>
        private bool _selectedNodeChanging;
        private string _initialFolder;
        /// <summary>
        /// The node under the last context-menu opening that hit a valid node; context-menu
        /// commands act on it. It keeps its old value when an opening hits no node.
        /// </summary>
        private XamDataTreeNode _clickedNode;
        /// <summary>
        /// The folder being renamed, kept so that Escape can roll back its name.
        /// </summary>
        private FolderViewModel _inEditFolder;
        /// <summary>
        /// The most recently shown dialog, replaced on each Show; OnViewModelPropertyChanged reads
        /// the tree through it.
        /// </summary>
        private static FolderPickerMacDialog _Instance;

        public FolderPickerMacDialog()
        {
            InitializeComponent();
            // All four root view models are created up front, and each is subscribed to
            // OnViewModelPropertyChanged.
            FolderPickerTree.NodeEnteredEditMode += OnNodeEnteredEditMode;
            _viewModelByAction = new Dictionary<string, FolderPickerRootViewModel>();
            AddViewModel(FolderPickerHelper.UserFolder);
            AddViewModel(FolderPickerHelper.DesktopFolder);
            AddViewModel(FolderPickerHelper.DocumentsFolder);
            AddViewModel(FolderPickerHelper.ComputerFolder);
            UserTextBlock.Text = FolderPickerHelper.User;
        }

        internal FolderPickerRootViewModel ViewModel
        {
            get { return DataContext as FolderPickerRootViewModel; }
        }

        public static void Show(string title, string initialFolder, Action<FolderPickerResultEventArgs> callback)
        {
            // Every call builds a new window, so the per-instance guards and view models start
            // fresh.
            _Instance = new FolderPickerMacDialog
            {
                Title = title,
                _initialFolder = initialFolder,
                _callback = callback
            };

            // Navigation runs now and again in OnFolderPickerLoaded, which unhooks itself after
            // running once.
            _Instance.SetDataContext(initialFolder);
            _Instance.FolderPickerTree.Loaded += _Instance.OnFolderPickerLoaded;
            _Instance.NavigateTo(initialFolder);
            _Instance.Show();
        }

        public void OnSelectedNodesCollectionChanged(object sender, NodeSelectionEventArgs e)
        {
            // Events caused by the dialog selecting a node itself are ignored here.
            if (_selectingNode)
            {
                return;
            }
            _selectedNodeChanging = true;
            foreach (XamDataTreeNode node in e.CurrentSelectedNodes)
            {
                FolderViewModel folder = node.Data as FolderViewModel;
                if (folder != null)
                {
                    folder.IsSelected = true;
                }
            }
            _selectedNodeChanging = false;
        }

        public void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        public void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before the callback, which receives the current folder's path;
            // this expects CurrentFolderViewModel to be set.
            DialogResult = true;
            _callback(FolderPickerResultEventArgs.Ok(ViewModel.CurrentFolderViewModel.FolderPath));
        }

        public void OnNewFolderButtonClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no current folder exists. A confirmed name N under path P is
            // added with the path P, then Separator, then N.
            if (ViewModel.CurrentFolderViewModel != null)
            {
                FolderPickerNewFolderDialog.ShowDialog((x) =>
                {
                    if (x.IsOk)
                    {
                        ViewModel.CurrentFolderViewModel.AddFolder(x.Folder, ViewModel.CurrentFolderViewModel.FolderPath + FolderPickerHelper.Separator + x.Folder);
                    }
                });
            }
        }

        public void OnNodeEnteredEditMode(object sender, TreeEditingNodeEventArgs e)
        {
            TextBox editNodeTextBox = e.Editor.FindVisualChildByType<TextBox>();
            if (editNodeTextBox != null)
            {
                // SelectAll is queued on the dispatcher so it runs after the current edit-mode
                // event finishes.
                Deployment.Current.Dispatcher.BeginInvoke(() => editNodeTextBox.SelectAll());
            }
        }

        public void OnQuickNavigationClick(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button != null)
            {
                SetDataContext(button);
            }
        }

        public void OnContextMenuNewFolder(object sender, EventArgs e)
        {
            // The target is the node recorded when the context menu opened; without a folder node,
            // nothing is created.
            FolderViewModel folderViewModel = _clickedNode != null ? _clickedNode.Data as FolderViewModel : null;
            FolderViewModel folder = null;
            if (folderViewModel != null)
            {
                folder = folderViewModel.AddNewSubFolder();
            }
            if (folder != null)
            {
                // Layout is updated so the tree can hold a node for the new folder before it is
                // looked up by path.
                FolderPickerTree.UpdateLayout();
                EnterEditMode(FindCorrespondingTreeItem(FolderPickerTree.Nodes, folder.FolderPath));
            }
        }

        public void OnContextMenuOpening(object sender, OpeningEventArgs e)
        {
            XamDataTreeNodeControl clicked = e.GetClickedElements<XamDataTreeNodeControl>().FirstOrDefault();
            // Only nodes attached to a tree are recorded, so menu commands never target a detached
            // node.
            if (clicked != null && clicked.Node != null && clicked.Node.NodeLayout != null && clicked.Node.NodeLayout.Tree != null)
            {
                _clickedNode = clicked.Node;
            }
        }

        public void OnContextMenuRenameFolder(object sender, EventArgs e)
        {
            EnterEditMode(_clickedNode);
        }

        /// <summary>
        /// Dismissing acts like Cancel, and the base handler is not called.
        /// </summary>
        protected override void OnDismiss(DismissEventArgs e)
        {
            Cancel();
        }

        private void AddViewModel(string folder)
        {
            FolderPickerRootViewModel viewModel = FolderPickerHelper.CreateRootViewModel(folder);
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
            _viewModelByAction.Add(folder, viewModel);
        }

        private void SetDataContext(string initialFolder)
        {
            FolderPickerRootViewModel viewModel = GetViewModel(initialFolder);
            // Reassigning DataContext is skipped when the root is unchanged or unknown.
            if (viewModel != null && DataContext != viewModel)
            {
                DataContext = viewModel;
            }
        }

        private FolderPickerRootViewModel GetViewModel(string initialFolder)
        {
            // GetRootFolder must return one of the four keys; any other value makes the indexer
            // throw.
            return _viewModelByAction[FolderPickerHelper.GetRootFolder(initialFolder)];
        }

        private void NavigateTo(string folder, bool toggleButtonState = true)
        {
            folder = FolderPickerHelper.GetVerifiedFolder(folder);
            if (toggleButtonState)
            {
                // Callers pass false when the navigation was started by a button click, since that
                // button is already checked.
                GetRadioButton(folder).IsChecked = true;
            }
            ViewModel.SelectedFolderPath = folder;
        }

        private RadioButton GetRadioButton(string folder)
        {
            // Contains is a substring test tried in this order: Documents, Desktop, then User. The
            // first folder string found in the path wins, and a path matching none of them maps to
            // Computer.
            if (folder.Contains(FolderPickerHelper.DocumentsFolder))
            {
                return DocumentsButton;
            }
            if (folder.Contains(FolderPickerHelper.DesktopFolder))
            {
                return DesktopButton;
            }
            if (folder.Contains(FolderPickerHelper.UserFolder))
            {
                return UserButton;
            }
            return ComputerButton;
        }

        private void OnFolderPickerLoaded(object sender, RoutedEventArgs e)
        {
            SetDataContext(_initialFolder);
            NavigateTo(_initialFolder);
            // The handler unsubscribes itself so the loaded-time navigation happens only once.
            FolderPickerTree.Loaded -= OnFolderPickerLoaded;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes caused by OnSelectedNodesCollectionChanged are not reflected back into the
            // tree.
            if (_selectedNodeChanging)
            {
                return;
            }
            if (e.PropertyName == "SelectedFolderPath")
            {
                XamDataTreeNode node = FindCorrespondingTreeItem(_Instance.FolderPickerTree.Nodes, ViewModel.SelectedFolderPath);
                if (node != null)
                {
                    // Selection is queued on the dispatcher. _selectingNode stays true for its
                    // duration, so the selection events it raises are ignored.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        _selectingNode = true;
                        node.IsSelected = true;
                        node.IsActive = true;
                        FolderPickerTree.ScrollNodeIntoView(node);
                        _selectingNode = false;
                    });
                }
            }
        }

        /// <summary>
        /// Searches depth-first for the first node whose folder path equals the given string
        /// exactly, and returns null when none matches.
        /// </summary>
        private XamDataTreeNode FindCorrespondingTreeItem(XamDataTreeNodesCollection nodes, string selectedFolder)
        {
            XamDataTreeNode found = null;
            foreach (XamDataTreeNode node in nodes)
            {
                FolderViewModel viewModel = node.Data as FolderViewModel;
                if (viewModel != null && viewModel.FolderPath == selectedFolder)
                {
                    return node;
                }
                found = FindCorrespondingTreeItem(node.Nodes, selectedFolder);
                if (found != null)
                {
                    break;
                }
            }
            return found;
        }

        private void Cancel()
        {
            // Cancel still sets DialogResult to true, so the outcome is carried only by the Cancel
            // argument passed to the callback.
            DialogResult = true;
            _callback(FolderPickerResultEventArgs.Cancel);
        }

        private void SetDataContext(ToggleButton button)
        {
            FolderPickerRootViewModel viewModel = GetViewModel(button);
            // Existing nodes are cleared before the new root is bound. The view then navigates to
            // that root's current folder without toggling the button again.
            if (DataContext != viewModel)
            {
                FolderPickerTree.Nodes.Clear();
                DataContext = viewModel;
                NavigateTo(viewModel.CurrentFolderViewModel.FolderPath, false);
            }
        }

        private FolderPickerRootViewModel GetViewModel(ToggleButton button)
        {
            if (button == ComputerButton)
            {
                return _viewModelByAction[FolderPickerHelper.ComputerFolder];
            }
            if (button == DesktopButton)
            {
                return _viewModelByAction[FolderPickerHelper.DesktopFolder];
            }
            if (button == UserButton)
            {
                return _viewModelByAction[FolderPickerHelper.UserFolder];
            }
            if (button == DocumentsButton)
            {
                return _viewModelByAction[FolderPickerHelper.DocumentsFolder];
            }
            // A button that matches none of the four falls back to the Computer root.
            return _viewModelByAction[FolderPickerHelper.ComputerFolder];
        }

        private void EnterEditMode(XamDataTreeNode treeItem)
        {
            if (treeItem != null)
            {
                // The work is queued on the dispatcher. StartRename runs before the editor opens
                // so that RollbackName can restore the name on Escape.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    _inEditFolder = treeItem.Data as FolderViewModel;
                    if (_inEditFolder != null) _inEditFolder.StartRename();
                    treeItem.IsSelected = true;
                    FolderPickerTree.EnterEditMode(treeItem);
                });
            }
        }

        private void OnEditNodeTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (_inEditFolder != null) _inEditFolder.RollbackName();
                FolderPickerTree.ExitEditMode(true);
                // Marking the key as handled stops Escape from being processed further once the
                // rename is cancelled.
                e.Handled = true;
            }
        }
    }
}
