/*
 * Lets a designer surface treat the items of a Tree as navigable, editable cells: it selects,
 * moves, inserts, deletes, indents and outdents items in response to keyboard and mouse commands.
 * The selection lives in the inherited CurrentState as an index path, such as [2,1] for the second
 * child of the third top-level item. Every command first resolves that path with
 * GetCurrentStateItem, changes Control.Items or some TreeItem.Children, and then rewrites the path
 * so it names the intended item again. When the tree has no items, a placeholder element named
 * "FakeItem" stands in as the current cell, and editing it creates the first real item.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class TreeCellManager : CellManagerBase<Tree, int[]>
    {
        /// <summary>
        /// Created on the first double-click on an item icon and reused for later picks.
        /// </summary>
        private ImageFileIconPicker _imageFileIconPicker;

        public TreeCellManager(Tree control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override bool HasCurrentCell
        {
            // An empty tree still counts as having a cell, because the placeholder element serves
            // as one.
            get { return Control.Items.Count == 0 || GetCurrentStateItem() != null; }
        }

        public override bool HideCellBorders
        {
            get { return Control.Items.Count == 0; }
        }

        public override void ClearSelection()
        {
            CurrentState = null;
        }

        /// <summary>
        /// Any object that is not a TreeItem, or an empty tree, leaves the selection unchanged.
        /// </summary>
        public override bool MoveTo(DataObject cell)
        {
            TreeItem item = cell as TreeItem;
            if (item != null && Control.Items.Count > 0)
            {
                UpdateStateToPointTo(item);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool MoveToStart()
        {
            if (Control.Items.Count > 0)
            {
                // The first top-level item is the path [0].
                CurrentState = new[]{ 0 };
                return true;
            }
            else
            {
                return false;
            }
        }

        public override CellDirections GetInsertDirections()
        {
            if (Control.Items.Count == 0)
                return CellDirections.None;

            // A path longer than one means the item is nested and has a parent, so Left (outdent)
            // is offered as well. Top-level items get only Down, Up and Right.
            if (CurrentState != null && CurrentState.Length > 1)
                return CellDirections.All;

            return CellDirections.Down | CellDirections.Up | CellDirections.Right;
        }

        public override CellDirections GetVisualInsertDirections()
        {
            if (Control.Items.Count == 0)
                return CellDirections.None;

            return CellDirections.Down | CellDirections.Up;
        }

        public override bool CanDeleteCurrent()
        {
            return Control.Items.Count > 0;
        }

        /// <summary>
        /// Returns false when the current item's own visual is hit before any toggle button, so the
        /// click is handled elsewhere. A toggle button hit first flips expansion inside a
        /// transaction, and any other hit swallows the click.
        /// </summary>
        public override bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager)
        {
            activateManager = false;
            var item = GetCurrentStateItem();
            if (item == null)
                return false;

            var visual = Helper.ToVisual(item);

            foreach (var e in Helper.VisualHitTest(point))
            {
                if (e == visual)
                    return false;

                var toggleButton = e as System.Windows.Controls.Primitives.ToggleButton;
                if (toggleButton != null)
                {
                    // IsChecked is read when the transaction runs, and the item gets its inverse.
                    // A null IsChecked leaves the item collapsed.
                    doTx(SR.ChangeIcon, () => item.IsExpanded = toggleButton.IsChecked.HasValue ? !toggleButton.IsChecked.Value : false);
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles only a double-click on a CustomIcon that lies in front of the current item's own
        /// visual. The picker starts from the icon's present value, and the chosen result is
        /// assigned to TreeItem.Icon inside a transaction.
        /// </summary>
        public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
        {
            var treeItem = GetCurrentStateItem();
            if (treeItem == null)
                return false;

            var visual = Helper.ToVisual(treeItem);

            foreach (var e in Helper.VisualHitTest(point))
            {
                if (e == visual)
                    return false;

                var icon = e as CustomIcon;
                if (icon != null)
                {
                    if (_imageFileIconPicker == null)
                        _imageFileIconPicker = new ImageFileIconPicker();

                    _imageFileIconPicker.PickImage
                    (
                        icon.ToIcon(),
                        res => doTx(SR.ChangeIcon, () => treeItem.Icon = res)
                    );

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The path is fixed before the item is removed, because LastSibling and the child counts
        /// are measured on the collections as they were before. Removing a middle item leaves the
        /// path unchanged, so it then names the next sibling. Removing the last of several siblings
        /// steps back one index, and removing an only child selects the parent. Removing the only
        /// top-level item clears the selection.
        /// </summary>
        public override bool DeleteCurrent()
        {
            TreeItem item = GetCurrentStateItem();
            if (item == null)
                return false;

            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                if (LastSibling(item) == item)
                {
                    if (parent.Children.Count == 1)
                    {
                        TruncInnermostStateLevel();
                    }
                    else
                    {
                        DecreseInnermostStateLevel();
                    }
                }

                parent.Children.Remove(item);
            }
            else
            {
                if (LastSibling(item) == item)
                {
                    if (Control.Items.Count == 1)
                    {
                        CurrentState = null;
                    }
                    else
                    {
                        DecreseOutmostStateLevel();
                    }
                }

                Control.Items.Remove(item);
            }

            UpdateFakeItem();
            return true;
        }

        /// <summary>
        /// Indents the item: it is moved from its collection to the end of its previous sibling's
        /// children, and that sibling is expanded so the item stays visible. The first sibling
        /// cannot be indented because it has no previous sibling.
        /// </summary>
        public override bool SwapRight()
        {
            TreeItem item = GetCurrentStateItem();

            if (item != null && (FirstSibling(item) != item))
            {
                TreeItem prev;

                TreeItem parent = item.ParentControl as TreeItem;
                if (parent != null)
                {
                    prev = PrevChild(parent, item);
                    parent.Children.Remove(item);
                }
                else
                {
                    prev = PrevChild(Control, item);
                    Control.Items.Remove(item);
                }

                prev.Children.Add(item);
                prev.IsExpanded = true;

                UpdateStateToPointTo(item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Outdents a nested item so that it sits right after its former parent within the
        /// grandparent, or within Control.Items when the parent is top-level. For example, with a
        /// top-level parent at index 3, the item lands at index 4.
        /// </summary>
        public override bool SwapLeft()
        {
            TreeItem item = GetCurrentStateItem();
            if (item != null)
            {
                TreeItem parent = item.ParentControl as TreeItem;
                if (parent != null)
                {
                    TreeItem parentsParent = parent.ParentControl as TreeItem;
                    if (parentsParent != null)
                    {
                        int parentsIndex = parentsParent.Children.IndexOf(parent);

                        parent.Children.Remove(item);
                        parentsParent.Children.Insert(parentsIndex + 1, item);
                    }
                    else
                    {
                        int parentsIndex = Control.Items.IndexOf(parent);

                        parent.Children.Remove(item);
                        Control.Items.Insert(parentsIndex + 1, item);
                    }

                    UpdateStateToPointTo(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts the item plus each TreeItem ancestor, so a top-level item has depth 1 and its
        /// child has depth 2. The result gives the length of the path array.
        /// </summary>
        private static int GetItemDepth(TreeItem item)
        {
            int result = 1;

            while (true)
            {
                item = item.ParentControl as TreeItem;
                if (item == null)
                    return result;

                result++;
            }
        }

        /// <summary>
        /// prevIndex is taken before removal. With [A,B,C] and C selected, B is at 1, removing C
        /// gives [A,B], and inserting at 1 gives [A,C,B].
        /// </summary>
        public override bool SwapUp()
        {
            TreeItem item = GetCurrentStateItem();

            if (item != null && (FirstSibling(item) != item))
            {
                TreeItem parent = item.ParentControl as TreeItem;
                if (parent != null)
                {
                    int prevIndex = parent.Children.IndexOf(PrevChild(parent, item));

                    parent.Children.Remove(item);
                    parent.Children.Insert(prevIndex, item);
                }
                else
                {
                    int prevIndex = Control.Items.IndexOf(PrevChild(Control, item));

                    Control.Items.Remove(item);
                    Control.Items.Insert(prevIndex, item);
                }

                UpdateStateToPointTo(item);

                return true;
            }

            return false;
        }

        /// <summary>
        /// nextIndex is taken before removal, and the shift caused by the removal places the item
        /// after its neighbour. With [A,B,C] and A selected, B is at 1, removing A gives [B,C], and
        /// inserting at 1 gives [B,A,C].
        /// </summary>
        public override bool SwapDown()
        {
            TreeItem item = GetCurrentStateItem();

            if (item != null && (LastSibling(item) != item))
            {
                TreeItem parent = item.ParentControl as TreeItem;
                if (parent != null)
                {
                    int nextIndex = parent.Children.IndexOf(NextChild(parent, item));

                    parent.Children.Remove(item);
                    parent.Children.Insert(nextIndex, item);
                }
                else
                {
                    int nextIndex = Control.Items.IndexOf(NextChild(Control, item));

                    Control.Items.Remove(item);
                    Control.Items.Insert(nextIndex, item);
                }

                UpdateStateToPointTo(item);
                return true;
            }

            return false;
        }

        public override bool MoveLeft()
        {
            // Dropping the last index selects the parent. A top-level item has no parent to move
            // to.
            if (GetCurrentStateItem() != null && CurrentState.Length > 1)
            {
                TruncInnermostStateLevel();
                return true;
            }

            return false;
        }

        public override bool MoveRight()
        {
            TreeItem item = GetCurrentStateItem();
            if (item != null && item.Children.Count > 0)
            {
                // The item is expanded so that the newly selected first child is visible.
                item.IsExpanded = true;
                AddNewStateLevel(0);
                return true;
            }

            return false;
        }

        public override bool CanMoveRight()
        {
            TreeItem item = GetCurrentStateItem();
            return item != null && item.Children.Count > 0;
        }

        public override bool CanMoveDown()
        {
            TreeItem item = GetCurrentStateItem();
            if (item != null)
            {
                // MoveDownFrom is asked only when the item has a later sibling or has children. A
                // childless last sibling reports false even if it is nested.
                if ((LastSibling(item) != item) || (item.Children.Count > 0))
                    return MoveDownFrom(GetCurrentStateItem(), true) != null;
            }

            return false;
        }

        public override bool MoveDown()
        {
            TreeItem item = GetCurrentStateItem();

            if (item != null)
            {
                TreeItem nextItem = MoveDownFrom(item, true);
                if (nextItem != null)
                {
                    // A target with a different parent is either a first child or an item reached
                    // by climbing out of the current branch. In both cases the current item is
                    // expanded.
                    if (nextItem.ParentControl != item.ParentControl)
                        item.IsExpanded = true;

                    UpdateStateToPointTo(nextItem);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Selects the item shown just above in expanded order. At the first top-level item the
        /// path stays the same, and true is returned in every case.
        /// </summary>
        public override bool MoveUp()
        {
            TreeItem item = GetCurrentStateItem();

            if (item != null)
            {
                TreeItem prevItem = MoveUpFrom(item);
                if (prevItem != null)
                {
                    UpdateStateToPointTo(prevItem);
                }
            }

            return true;
        }

        /// <summary>
        /// Callers check LastSibling or FirstSibling first, so the neighbour index stays inside the
        /// collection. The same holds for PrevChild and the Tree overloads.
        /// </summary>
        private static TreeItem NextChild(TreeItem parent, TreeItem item)
        {
            return parent.Children[parent.Children.IndexOf(item) + 1];
        }

        private static TreeItem PrevChild(TreeItem parent, TreeItem item)
        {
            return parent.Children[parent.Children.IndexOf(item) - 1];
        }

        private static TreeItem FirstChild(TreeItem item)
        {
            return item.Children[0];
        }

        private TreeItem CreateTreeItem()
        {
            return new TreeItem { Text = "New Item" };
        }

        public override bool CanInsertCell(CellDirections direction)
        {
            // Left is accepted here even for a top-level item. InsertCell rejects it when the path
            // has a single level.
            if (!HasCurrentCell)
                return false;

            return direction == CellDirections.Down || direction == CellDirections.Up ||
                   direction == CellDirections.Right || direction == CellDirections.Left;
        }

        public override bool InsertLastCell()
        {
            // The path is set to the current count before the append, so it names the new last
            // item.
            CurrentState = new[] { Control.Items.Count };
            Control.Items.Insert(Control.Items.Count, CreateTreeItem());
            UpdateFakeItem();
            return true;
        }

        public override bool InsertCell(CellDirections direction)
        {
            TreeItem item = GetCurrentStateItem();
            if (item == null)
                return false;

            // Right inserts a new first child, expands the item and extends the path with 0 so the
            // new child becomes current.
            if (direction == CellDirections.Right)
            {
                item.IsExpanded = true;
                item.Children.Insert(0, CreateTreeItem());
                AddNewStateLevel(0);
                UpdateFakeItem();
                return true;
            }
            else if (direction == CellDirections.Left)
            {
                // Left selects the parent and then inserts below it, so the new item becomes the
                // parent's next sibling.
                if (CurrentState.Length == 1)
                    return false;
                TruncInnermostStateLevel();
                return InsertCell(CellDirections.Down);
            }
            else if (direction == CellDirections.Down)
            {
                // Down bumps the last index, so the insertion at that index places the new item
                // right after the current one and the path names it. With [A,B,C] and B at [1],
                // the path becomes [2] and the list becomes [A,B,New,C].
                IncreseInnermostStateLevel();
            }
            else if (direction != CellDirections.Up)
            {
                return false;
            }

            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                // For Up the index is unchanged, so the new item takes the current position and
                // the old item shifts down. With B at [1], the list becomes [A,New,B,C] and [1]
                // now names New.
                parent.Children.Insert(CurrentState[CurrentState.Length - 1], CreateTreeItem());
            }
            else
            {
                Control.Items.Insert(CurrentState[0], CreateTreeItem());
            }

            UpdateFakeItem();
            return true;
        }

        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            // Elements are checked in the order Helper.HitTest returns them. If the tree itself
            // comes before any TreeItem, the selection is cleared and false is returned.
            if (Control.Items.Count == 0)
                return true;

            foreach (var item in Helper.HitTest(point))
            {
                if (item == Control)
                {
                    CurrentState = null;
                    break;
                }

                TreeItem treeItem = item as TreeItem;
                if (treeItem != null)
                {
                    UpdateStateToPointTo(treeItem);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the last entry of the collection that holds the item: the parent's Children for a
        /// nested item, otherwise Control.Items.
        /// </summary>
        private TreeItem LastSibling(TreeItem item)
        {
            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                return parent.Children[parent.Children.Count - 1];
            }

            return Control.Items[Control.Items.Count - 1];
        }

        private TreeItem FirstSibling(TreeItem item)
        {
            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                return parent.Children[0];
            }

            return Control.Items[0];
        }

        /// <summary>
        /// With no items, the placeholder element is the visual for the current cell.
        /// </summary>
        private FrameworkElement GetCurrentItemVisual()
        {
            if (Control.Items.Count == 0)
                return GetFakeItem();

            return Helper.ToVisual(GetCurrentStateItem()) as TreeViewItem;
        }

        public override ICell GetCurrentCell()
        {
            TreeViewItem item = null;

            // The TreeViewItem is looked up on first use and cached, and each text change is
            // written to its Header so the edit shows in the tree as it is typed.
            Action<string> updateVisual = t =>
            {
                if (item == null)
                {
                    item = GetCurrentItemVisual() as TreeViewItem;
                }

                if (item != null)
                {
                    item.Header = t;
                }
            };

            // The current item is scrolled into view before the cell is built, so its visual
            // bounds lie inside the viewport.
            ScrollIntoView();

            // The owner, cell and editor are passed as delegates, so each visual is resolved when
            // the cell needs it and not when the cell is created.
            return new TreeCell
            (
                this,
                () => (FrameworkElement)Helper.ToVisual(Control),
                GetCurrentItemVisual,
                () => new TextPropertyEditor
                (
                    GetCurrentStateItem(),
                    Infragistics.Prototypes.Model.Views.Controls.TreeItem.TextProperty,
                    GetCurrentItemTextBlock,
                    Helper.ToVisual(Control),
                    updateVisual,
                    default(Point)
                ),
                default(Thickness)
            );
        }

        private ITextElement GetCurrentItemTextBlock()
        {
            return new TextBlockElement(FindInVisualTree<TextBlock>(GetCurrentItemVisual()));
        }

        /// <summary>
        /// Walks in visible order: first into an expanded item's first child, then to the next
        /// sibling, then up through the ancestors to the first one with a next sibling.
        /// considerOwnChildren is false while climbing, so the walk does not go back into the
        /// branch it just left. It returns null after the last visible item.
        /// </summary>
        private TreeItem MoveDownFrom(TreeItem item, bool considerOwnChildren)
        {
            if (considerOwnChildren && item.Children.Count > 0 && item.IsExpanded)
                return FirstChild(item);

            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                if (LastSibling(item) != item)
                    return NextChild(parent, item);

                return MoveDownFrom(parent, false);
            }
            else
            {
                if (LastSibling(item) != item)
                    return NextChild(Control, item);

                return null;
            }
        }

        /// <summary>
        /// The previous sibling's deepest last visible descendant comes first. Failing that, the
        /// parent is returned, and null is returned for the first top-level item.
        /// </summary>
        private TreeItem MoveUpFrom(TreeItem item)
        {
            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                if (FirstChild(parent) != item)
                    return LastChildOrSelf(PrevChild(parent, item));

                return parent;
            }
            else
            {
                if (FirstChild(Control) != item)
                    return LastChildOrSelf(PrevChild(Control, item));

                return null;
            }
        }

        private static TreeItem NextChild(Tree parent, TreeItem item)
        {
            return parent.Items[parent.Items.IndexOf(item) + 1];
        }

        /// <summary>
        /// Descends through last children while each level is expanded and has children. For
        /// example, an expanded B whose last child C is collapsed gives C.
        /// </summary>
        private static TreeItem LastChildOrSelf(TreeItem item)
        {
            if (item.Children.Count > 0 && item.IsExpanded)
                return LastChildOrSelf(item.Children[item.Children.Count - 1]);

            return item;
        }

        private static TreeItem PrevChild(Tree parent, TreeItem item)
        {
            return parent.Items[parent.Items.IndexOf(item) - 1];
        }

        private static TreeItem FirstChild(Tree item)
        {
            return item.Items[0];
        }

        /// <summary>
        /// Builds the path from the innermost level outward, storing each item's index in its
        /// parent's Children and then stepping up. A top-level item at index 2 whose child at index
        /// 1 is passed in gives depth 2 and the path [2,1].
        /// </summary>
        private void UpdateStateToPointTo(TreeItem item)
        {
            int depth = GetItemDepth(item);
            int[] state = new int[depth];

            for (int i = depth - 1; i > 0; i--)
            {
                TreeItem child = (TreeItem)item.ParentControl;

                state[i] = child.Children.IndexOf(item);

                item = child;
            }

            state[0] = Control.Items.IndexOf(item);

            CurrentState = state;
        }

        /// <summary>
        /// Follows the path from Control.Items down through Children. It returns null when the path
        /// is unset or any index exceeds its collection, so a path left over after an edit resolves
        /// to nothing.
        /// </summary>
        private TreeItem GetCurrentStateItem()
        {
            if (!IsStateFirstPositionValid())
                return null;

            TreeItem result = Control.Items[CurrentState[0]];

            for (int i = 1; i < CurrentState.Length; i++)
            {
                int ind = CurrentState[i];

                if (result.Children.Count <= ind)
                    return null;

                result = result.Children[ind];
            }

            return result;
        }

        /// <summary>
        /// Each of these helpers assigns a new array instead of changing the existing one, so an
        /// older reference to the previous path keeps its values.
        /// </summary>
        private void TruncInnermostStateLevel()
        {
            int[] prevState = CurrentState;
            CurrentState = new int[prevState.Length - 1];

            Array.Copy(prevState, CurrentState, CurrentState.Length);
        }

        private void AddNewStateLevel(int innerLevel)
        {
            int[] prevState = CurrentState;
            CurrentState = new int[prevState.Length + 1];

            Array.Copy(prevState, CurrentState, prevState.Length);
            CurrentState[CurrentState.Length - 1] = innerLevel;
        }

        private void IncreseInnermostStateLevel()
        {
            CurrentState = CloneCurrentState();
            CurrentState[CurrentState.Length - 1]++;
        }

        private void DecreseInnermostStateLevel()
        {
            CurrentState = CloneCurrentState();
            CurrentState[CurrentState.Length - 1]--;
        }

        private void DecreseOutmostStateLevel()
        {
            CurrentState = CloneCurrentState();
            CurrentState[0]--;
        }

        private int[] CloneCurrentState()
        {
            int[] result = new int[CurrentState.Length];
            Array.Copy(CurrentState, result, CurrentState.Length);
            return result;
        }

        private bool IsStateFirstPositionValid()
        {
            // Only the first index is checked here. GetCurrentStateItem checks the deeper levels
            // itself.
            return CurrentState != null && CurrentState.Length >= 0 && CurrentState[0] < Control.Items.Count;
        }

        private void ScrollIntoView()
        {
            var item = GetCurrentStateItem();
            if (item == null)
                return;

            var tree = Helper.ToVisual(Control) as TreeView;
            if (tree == null)
                return;

            var treeItem = Helper.ToVisual(item) as TreeViewItem;
            if (treeItem == null)
                return;

            // GetScrollHost on the TreeView supplies the scroll viewer that brings the item's
            // container into view.
            tree.GetScrollHost().ScrollIntoView(treeItem);
        }

        private FrameworkElement GetFakeItem()
        {
            var visual = Helper.ToVisual(Control);
            if (visual == null)
                return null;

            return FindInVisualTree<FrameworkElement>(visual, "FakeItem");
        }

        /// <summary>
        /// Keeps the placeholder shown only while the tree is empty. It is called after each insert
        /// or delete.
        /// </summary>
        private void UpdateFakeItem()
        {
            var fakeItem = GetFakeItem();
            if (fakeItem != null)
            {
                fakeItem.Visibility = Control.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override void Activate()
        {
            // The placeholder is shown on activation only when there is nothing else to select.
            if (Control.Items.Count == 0)
            {
                var fakeItem = GetFakeItem();
                if (fakeItem != null)
                {
                    fakeItem.Visibility = Visibility.Visible;
                }
            }


            var treeView = (TreeView)Helper.ToVisual(Control);
            if (treeView != null)
            {
                // Scrollbars are activated through the TreeView's scroll host.
                Helper.ActivateScrollbars(Control, x => ((TreeView)x).GetScrollHost());
            }
        }

        public override void Deactivate()
        {
            // The placeholder is hidden whenever editing leaves the tree, whether or not the tree
            // has items.
            var fakeItem = GetFakeItem();
            if (fakeItem != null)
            {
                fakeItem.Visibility = Visibility.Collapsed;
            }
        }

        protected override DataObject GetCurrentInnerControl()
        {
            return GetCurrentStateItem();
        }

        protected override void OnStateRestored(int[] oldState)
        {
        }

        private class TreeCell : Cell
        {
            private readonly TreeCellManager _manager;

            public TreeCell(TreeCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
                : base(getOwnerControl, getCell, editorBuilder, padding)
            {
                _manager = manager;
            }

            /// <summary>
            /// Editing the placeholder of an empty tree first adds a real item in a transaction and
            /// selects it. The placeholder is then hidden and the cell visual is refreshed before
            /// the base editor is built.
            /// </summary>
            public override sealed IInlineEditor GetEditor(Action<string, Action> doTx)
            {
                if (_manager.Control.Items.Count == 0)
                {
                    doTx(SR.TransactionInsertCell, () => _manager.Control.Items.Add(_manager.CreateTreeItem()));
                    _manager.CurrentState = new int[]{ 0 };
                    _manager.UpdateFakeItem();
                    NotifyCellVisualUpdated();
                }

                return base.GetEditor(doTx);
            }

            protected override Rect UpdateBounds(FrameworkElement cellElement, FrameworkElement topElement)
            {
                // An element that is not attached to a parent yields an empty rectangle.
                if (cellElement.Parent == null)
                    return new Rect(0, 0, 0, 0);

                double left, top, height;

                var topLeft = cellElement.TransformToVisual(topElement).Transform(new Point(0, 0));
                left = topLeft.X;
                top = topLeft.Y;
                height = cellElement.RenderSize.Height;

                {
                    // Top and height come from the first TextBlock, and left and width come from
                    // the item element. The rectangle then covers the header text and not the
                    // whole TreeViewItem, which also spans its expanded children.
                    var textBlock = FindInVisualTree<TextBlock>(cellElement);
                    if (textBlock != null)
                    {
                        top = textBlock.TransformToVisual(topElement).Transform(new Point(0, 0)).Y;
                        height = textBlock.RenderSize.Height;
                    }
                }


                return new Rect(left, top, cellElement.RenderSize.Width, height);
            }
        }
    }
}
