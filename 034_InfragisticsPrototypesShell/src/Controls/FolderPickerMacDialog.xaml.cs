/*
 * Shows a child-window folder browser whose tree is bound to one of four root view models (user,
 * desktop, documents, computer), picked by radio button or by the root an initial path falls
 * under. Show binds the start folder's root and navigates to it. Setting the view model's
 * SelectedFolderPath raises a change that this window answers by selecting and scrolling to the
 * matching tree node. Two flags stop tree selection events and view model change events from
 * feeding back into each other. OK, Cancel or dismiss report the outcome through the caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Shell.Resources;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Shell.Resources.Localization;

namespace Infragistics.Prototypes.Shell.Controls
{
    public partial class FolderPickerMacDialog : ExtendedChildWindow
    {
        #region members

        /// <summary>
        /// Keyed by the four root folder paths from FolderPickerHelper; GetRootFolder only ever
        /// returns one of these keys, so lookups by path find an entry.
        /// </summary>
        readonly Dictionary<string, FolderPickerRootViewModel> _viewModelByAction;
        Action<FolderPickerResultEventArgs> _callback;
        /// <summary>
        /// True while the deferred selection in OnViewModelPropertyChanged sets node state, so
        /// OnSelectedNodesCollectionChanged ignores the selection events that this raises.
        /// </summary>
        bool _selectingNode;
        /// <summary>
        /// True while a user selection is copied onto the folder view models, so
        /// OnViewModelPropertyChanged ignores any change raised during that copy instead of
        /// reselecting nodes.
        /// </summary>
        bool _selectedNodeChanging;
        string _initialFolder;
        /// <summary>
        /// Set by OnContextMenuOpening and kept afterwards; the new-folder and rename menu actions
        /// read it.
        /// </summary>
        XamDataTreeNode _clickedNode;
        /// <summary>
        /// Set by EnterEditMode so that Esc in the edit box can roll back that folder's name.
        /// </summary>
        FolderViewModel _inEditFolder;
        /// <summary>
        /// Replaced on every Show; OnViewModelPropertyChanged searches the tree of this most
        /// recently shown dialog.
        /// </summary>
        static FolderPickerMacDialog _Instance;
        #endregion

        #region ctor

        public FolderPickerMacDialog()
        {
            InitializeComponent();
            // Hooked here so every edit started in the tree gets its text selected.
            FolderPickerTree.NodeEnteredEditMode += OnNodeEnteredEditMode;
            
            // All four roots are built now, each expanding its own start folder, so switching
            // radio buttons later only swaps the data context.
            _viewModelByAction = new Dictionary<string, FolderPickerRootViewModel>();
            AddViewModel(FolderPickerHelper.UserFolder);
            AddViewModel(FolderPickerHelper.DesktopFolder);
            AddViewModel(FolderPickerHelper.DocumentsFolder);
            AddViewModel(FolderPickerHelper.ComputerFolder);
            UserTextBlock.Text = FolderPickerHelper.User;
        }

        #endregion
        #region properties
        
        internal FolderPickerRootViewModel ViewModel
        {
            get
            {
                // Null whenever the data context is not a root view model; callers such as
                // NavigateTo and the OK handler dereference it without a check.
                return this.DataContext != null ? DataContext as FolderPickerRootViewModel : null;
            }
        }

        #endregion

        #region methods

        public static void Show(string title, string initialFolder, Action<FolderPickerResultEventArgs> callback)
        {
            // The order matters: the data context must be set before NavigateTo, which writes to
            // ViewModel. The Loaded handler repeats both steps once the tree exists, so the node
            // selection also takes effect then.
            _Instance = new FolderPickerMacDialog() {Title = title, _initialFolder = initialFolder, _callback = callback};
            _Instance.SetDataContext(initialFolder);
            _Instance.FolderPickerTree.Loaded += _Instance.OnFolderPickerLoaded;
            _Instance.NavigateTo(initialFolder);
            _Instance.Show();
        }

        public void OnSelectedNodesCollectionChanged(object sender, NodeSelectionEventArgs e)
        {
            // Selections made by this window's own code are not written back to the view models.
            if (_selectingNode)
            {
                return;
            }
            _selectedNodeChanging = true;
            // Each node in the new selection marks its FolderViewModel as selected; nodes with
            // other data are skipped.
            foreach (XamDataTreeNode item in e.CurrentSelectedNodes)
            {
                FolderViewModel folder = item.Data as FolderViewModel;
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

        public void OnOkButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The result is the path of the root view model's CurrentFolderViewModel, which must
            // be set at this point.
            DialogResult = true;
            _callback(FolderPickerResultEventArgs.Ok(ViewModel.CurrentFolderViewModel.FolderPath));
        }

        public void OnNewFolderButtonClick(object sender, RoutedEventArgs e)
        {
            // Without a current folder there is no parent, so the button does nothing.
            if (ViewModel.CurrentFolderViewModel != null)
            {
                FolderPickerNewFolderDialog.ShowDialog(x =>
                                                           {
                                                               if (x.IsOk)
                                                               {
                                                                   // The child path is the parent path, the separator
                                                                   // and the typed name; for example a parent of
                                                                   // C:\Work and a name of New, with a separator of \,
                                                                   // gives C:\Work\New.
                                                                   ViewModel.CurrentFolderViewModel.AddFolder(x.Folder, ViewModel.CurrentFolderViewModel.FolderPath + FolderPickerHelper.Separator + x.Folder, true);
                                                               }
                                                           });
            }
        }

        public void OnNodeEnteredEditMode(object sender, TreeEditingNodeEventArgs e)
        {
            var tb = e.Editor.FindVisualChildByType<TextBox>(null, false);
            // Select the text when you start editing
            if (tb != null)
            {
                // Queued on the dispatcher so SelectAll runs after the current edit-mode event has
                // finished.
                Deployment.Current.Dispatcher.BeginInvoke(tb.SelectAll);
            }
        }
        public void OnQuickNavigationClick(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;
            if (button != null)
            {
                // Rebinds the tree to the root of the clicked button.
                SetDataContext(button);
            }
        }

        public void OnContextMenuNewFolder(object sender, EventArgs e)
        {
            // Uses the node stored by the last OnContextMenuOpening, if any.
            FolderViewModel folder = _clickedNode != null ? _clickedNode.Data as FolderViewModel : null;
            FolderViewModel newFolder = null;
            if (folder != null)
            {
                newFolder = folder.AddNewSubFolder();
            }

            if (newFolder != null)
            {
                // Forces the tree to generate a node for the new folder before
                // FindCorrespondingTreeItem searches for it; if no node is found, EnterEditMode
                // does nothing.
                FolderPickerTree.UpdateLayout();
                EnterEditMode(FindCorrespondingTreeItem(FolderPickerTree.Nodes, newFolder.FolderPath));
            }
        }

        public void OnContextMenuOpening(object sender, OpeningEventArgs e)
        {
            // Get the node for the context menu so we have that information for our actions
            XamDataTreeNodeControl nodeControl = e.GetClickedElements<XamDataTreeNodeControl>().FirstOrDefault();
            // When the click did not land on a node that belongs to a tree, the previously stored
            // node stays in _clickedNode.
            if (nodeControl != null && nodeControl.Node != null && nodeControl.Node.NodeLayout != null &&
                nodeControl.Node.NodeLayout.Tree != null)
            {
                _clickedNode = nodeControl.Node;
            }
        }

        public void OnContextMenuRenameFolder(object sender, EventArgs e)
        {
            // Does nothing when no node has been captured yet.
            EnterEditMode(_clickedNode);
        }

        #endregion

        #region overrides

        protected override void OnDismiss(DismissEventArgs e)
        {
            // Closing the window by dismissal reports Cancel, the same as the Cancel button.
            Cancel();
        }

        #endregion

        #region private

        /// <summary>
        /// Creates one of the four roots for our tree.
        /// </summary>
        /// <param name="folder"></param>
        void AddViewModel(string folder)
        {
            FolderPickerRootViewModel viewModel = FolderPickerHelper.CreateRootViewModel(folder);
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
            // Dictionary.Add throws if two of the root paths are equal strings.
            _viewModelByAction.Add(folder, viewModel);
        }

        /// <summary>
        /// Sets the datacontext for the tree to the subset we need for displaying the correct radio button as selected.
        /// </summary>
        /// <param name="initialFolder"></param>
        void SetDataContext(string initialFolder)
        {
            FolderPickerRootViewModel viewModel = GetViewModel(initialFolder);
            // Assigning only when the root changes avoids rebinding the tree to the same view
            // model.
            if (viewModel != null && DataContext != viewModel)
            {
                DataContext = viewModel;
            }
        }

        /// <summary>
        /// Gets the corresponding root viewmodel for the specified folder.
        /// </summary>
        /// <param name="initialFolder"></param>
        /// <returns></returns>
        FolderPickerRootViewModel GetViewModel(string initialFolder)
        {
            // The root is chosen by substring tests in FolderPickerHelper.GetRootFolder, so the
            // path does not have to start with the root.
            return _viewModelByAction[FolderPickerHelper.GetRootFolder(initialFolder)];
        }


        /// <summary>
        /// Navigates to the specified folder on the view model.  Additionally sets the appropriate radio button to selected according to what root folder it is in.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="toggleButtonState"></param>
        void NavigateTo(string folder, bool toggleButtonState = true)
        {
            // A missing folder is replaced by its nearest existing ancestor before any button or
            // view model is touched.
            folder = FolderPickerHelper.GetVerifiedFolder(folder);
            if (toggleButtonState)
            {
                // Callers that have already checked a button pass false so the button state is
                // left unchanged.
                GetRadioButton(folder).IsChecked = true;
            }
            // The setter expands the tree to this path and raises SelectedFolderPath, which
            // OnViewModelPropertyChanged turns into a node selection.
            ViewModel.SelectedFolderPath = folder;
        }

        /// <summary>
        /// Gets the appropriate radio button for the corresponding root folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        RadioButton GetRadioButton(string folder)
        {
            // Documents is tested before the user folder because the user folder is the documents
            // folder's parent path, so every documents path also contains it; this order matches
            // FolderPickerHelper.GetRootFolder.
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

            // Paths under none of the three named folders fall back to the computer root.
            return ComputerButton;

        }

        // When our tree actually loads we want to make sure we update our context and navigate to the specified folder to make sure we are on a legit node.

        void OnFolderPickerLoaded(object sender, RoutedEventArgs e)
        {
            SetDataContext(_initialFolder);
            NavigateTo(_initialFolder);
            // Unsubscribing makes this initial navigation run only on the first load.
            FolderPickerTree.Loaded -= OnFolderPickerLoaded;
        }

        #region data context

        // If there is an expansion issue where we have a folder not created when we are navigating to it we could end up in a situation where we 
        // cant scroll that node into view because it was never expanded.
        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_selectedNodeChanging)
            {
                return;
            }
            if (e.PropertyName == "SelectedFolderPath")
            {
                // Searches the tree of _Instance, the latest dialog, for the node whose FolderPath
                // equals the new selected path.
                XamDataTreeNode node = FindCorrespondingTreeItem(_Instance.FolderPickerTree.Nodes, ViewModel.SelectedFolderPath);
                if (node != null)
                {
                    // Deferred through the dispatcher so the node changes run after the
                    // property-change notification has returned; the _selectingNode flag around
                    // them mutes OnSelectedNodesCollectionChanged.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                                                                  {
                                                                      // Cant select the root because that shifts everything left
                                                                      _selectingNode = true;
                                                                      node.IsSelected = true;
                                                                      node.IsActive = true;
                                                                      FolderPickerTree.ScrollNodeIntoView(node);
                                                                      _selectingNode = false;
                                                                  });
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Use the current data context to find the corresponding tree node to select.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="selectedFolder"></param>
        /// <returns></returns>
        XamDataTreeNode FindCorrespondingTreeItem(XamDataTreeNodesCollection nodes, string selectedFolder)
        {
            // Depth-first, parent before children; the first node whose FolderPath equals the path
            // exactly wins, and null means no match anywhere. Children are searched even under
            // nodes without folder data.
            XamDataTreeNode result = null;
            foreach (XamDataTreeNode node in nodes)
            {
                FolderViewModel viewModel = node.Data as FolderViewModel;
                if (viewModel != null)
                {
                    if (viewModel.FolderPath == selectedFolder)
                    {
                        return node;
                    }
                }
                result = FindCorrespondingTreeItem(node.Nodes, selectedFolder);
                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        void Cancel()
        {
            // Cancel closes the window through DialogResult and reports
            // FolderPickerResultEventArgs.Cancel to the callback.
            DialogResult = true;
            _callback(FolderPickerResultEventArgs.Cancel);
        }

        void SetDataContext(ToggleButton button)
        {
            FolderPickerRootViewModel viewModel = GetViewModel(button);
            if (DataContext != viewModel)
            {
                // The old nodes are cleared before the new root is bound, so the tree is rebuilt
                // from the new root's folders.
                FolderPickerTree.Nodes.Clear();
                DataContext = viewModel;
                // Navigates to the new root's current folder without touching the radio buttons,
                // since the clicked button is already checked; CurrentFolderViewModel must be set.
                NavigateTo(viewModel.CurrentFolderViewModel.FolderPath, false);
            }
        }

        FolderPickerRootViewModel GetViewModel(ToggleButton button)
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

            // Any button other than the four falls back to the computer root.
            return _viewModelByAction[FolderPickerHelper.ComputerFolder];
        }

        void EnterEditMode(XamDataTreeNode treeItem)
        {
            if (treeItem != null)
            {
                // Deferred through the dispatcher so the tree has handled any pending layout
                // before the node is edited.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                                                              {
                                                                  _inEditFolder = treeItem.Data as FolderViewModel;
                                                                  if (_inEditFolder != null)
                                                                  {
                                                                      // StartRename runs before the editor opens, so a
                                                                      // later RollbackName on Esc has a name to return to.
                                                                      _inEditFolder.StartRename();
                                                                  }
                                                                  treeItem.IsSelected = true;
                                                                  FolderPickerTree.EnterEditMode(treeItem);
                                                              });
            }
        }

        #region edit box

        /// <summary>
        /// Handles keys typed in the tree's edit box.
        /// </summary>
        void OnEditNodeTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Cancel edit on Esc.
            if (e.Key == Key.Escape)
            {
                if (_inEditFolder != null)
                {
                    // RollbackName undoes the typed name, and ExitEditMode(true) closes the
                    // editor.
                    _inEditFolder.RollbackName();
                }
                FolderPickerTree.ExitEditMode( true );
                // Marking the key handled keeps Esc from routing on to the window.
                e.Handled = true;
            }
        }
        #endregion
        #endregion
    }
}
