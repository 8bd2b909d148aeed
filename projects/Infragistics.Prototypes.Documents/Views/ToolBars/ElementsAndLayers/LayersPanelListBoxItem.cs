/*
 * Implements the layers panel's own click-selection logic on top of ListBoxItem and forwards
 * mouse, size and load events to the owning LayersPanelListBox. On left-button down, an unselected
 * item is added to the shared SelectedItems. Other items are dropped unless Ctrl, Apple or Shift
 * is held, and Shift also fills the range from LastSelected. An already selected item is only
 * flagged, and button up then removes it or shrinks the selection to it. While the button is held
 * on an item, hovering a collapsed node that has an expander starts a 300 ms timer that expands
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public class LayersPanelListBoxItem : ListBoxItem
    {
        /// <summary>
        /// True when the last left-button down landed on an item already in SelectedItems; consumed
        /// and cleared on button up, and also cleared on lost capture.
        /// </summary>
        private bool _wasSelectedOnLastMouseDown;
        /// <summary>
        /// Non-null only while a hover-to-expand countdown is pending; OnMouseLeave stops it and
        /// drops the reference.
        /// </summary>
        private DispatcherTimer _expandItemOnMouseOverWhileDraggingTimer;

        public LayersPanelListBoxItem()
        {
            Loaded += LayersPanelListBoxItemLoaded;
            Unloaded += LayersPanelListBoxItemUnloaded;

            SizeChanged += LayersPanelListBoxItemSizeChanged;
        }

        /// <summary>
        /// Owner that holds the shared selection, LastSelected and the pressed-button flag; the
        /// load, size, capture and mouse handlers dereference it without a null check, so it must
        /// be set first.
        /// </summary>
        public LayersPanelListBox ListBox { get; set; }

        internal DataObjectTreeNode ItemContext
        {
            get { return DataContext as DataObjectTreeNode; }
        }

        internal void OnMouseLeave()
        {
            if (_expandItemOnMouseOverWhileDraggingTimer != null)
            {
                _expandItemOnMouseOverWhileDraggingTimer.Stop();
                _expandItemOnMouseOverWhileDraggingTimer = null;
            }
        }

        internal void OnMouseEnter()
        {
            // The timer starts only when the node can expand, is still collapsed, and the left
            // button was pressed on an item, which means a drag is in progress.
            if (LayersPanel.GetExpanderVisibility(ItemContext) == Visibility.Visible &&
                !LayersPanel.GetIsExpanded(ItemContext) &&
                ListBox.IsMouseLeftButtonPressedOnItem)
            {
                _expandItemOnMouseOverWhileDraggingTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 300) };
                _expandItemOnMouseOverWhileDraggingTimer.Tick += ExpandItemOnMouseOverWhileDraggingTimerTick;
                _expandItemOnMouseOverWhileDraggingTimer.Start();
            }
        }

        /// <summary>
        /// Clears the shared pressed flag as well, so an interrupted drag does not keep arming
        /// hover expansion on other items.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            ListBox.IsMouseLeftButtonPressedOnItem = false;
            _wasSelectedOnLastMouseDown = false;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            OnMouseEnter();

            ListBox.RaiseMouseEnter(this, e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            OnMouseLeave();

            ListBox.RaiseMouseLeave(this, e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // raise double click first to allow external code e.Handled
            if (e.ClickCount >= 2)
            {
                ListBox.RaiseItemDobleClick(this, e);
            }

            ListBox.IsMouseLeftButtonPressedOnItem = true;

            ListBox.RaiseItemMouseLeftButtonDown(e, this);

            if (!ListBox.SelectedItems.Contains(DataContext))
            {
                _wasSelectedOnLastMouseDown = false;

                // Non-tree-node contexts and nodes whose design metadata disallows renaming are
                // never selected by click.
                if (!IsSelectableInTree(DataContext))
                {
                    return;
                }

                if (MultipleSelectionModifiersPressed())
                {
                    // Multi-selection is refused when the clicked node's model is an IItem and
                    // anything is already selected, or when the single selected entry is such a
                    // node.
                    if (ListBox.SelectedItems.Count > 0 && !SupportsMultipleSelection(DataContext) ||
                        ListBox.SelectedItems.Count == 1 && !SupportsMultipleSelection(ListBox.SelectedItems[0]))
                    {
                        return;
                    }
                }

                if (!MultipleSelectionModifiersPressed())
                {
                    RemoveOtherSelectedItems();
                }

                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift &&
                    ListBox.LastSelected != null &&
                    ListBox.SelectedItems.Contains(ListBox.LastSelected))
                {
                    //with hold shift and select elements from range
                    int lastSelectedIndex = ListBox.Items.IndexOf(ListBox.LastSelected);
                    int currentSelectedIndex = ListBox.Items.IndexOf(DataContext);

                    for (int i = Math.Min(lastSelectedIndex, currentSelectedIndex); i < Math.Max(lastSelectedIndex, currentSelectedIndex); i++)
                    {
                        ListBox.SelectedItems.Add(ListBox.Items[i]);
                    }
                }

                ListBox.SelectedItems.Add(DataContext);
                ListBox.LastSelected = DataContext;
            }
            else
            {
                // The selection change is deferred to button up, so pressing on a selected item
                // leaves the selection intact.
                _wasSelectedOnLastMouseDown = true;
            }
            // Marks the event handled, stopping further routing, except on the early returns
            // above.
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            ListBox.IsMouseLeftButtonPressedOnItem = false;
            ListBox.RaiseItemMouseLeftButtonUp(e, this);

            if (_wasSelectedOnLastMouseDown)
            {
                // Releasing on an already selected item with Ctrl or Apple removes it. Without
                // those keys, the selection shrinks to just this item.
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                    (Keyboard.Modifiers & ModifierKeys.Apple) == ModifierKeys.Apple)
                {
                    ListBox.SelectedItems.Remove(DataContext);
                }
                else
                {
                    RemoveOtherSelectedItems();
                }
                _wasSelectedOnLastMouseDown = false;
            }
            // If this item held capture, OnLostMouseCapture then also clears the pressed flag and
            // the pending-deselect flag.
            ReleaseMouseCapture();
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            ListBox.RaiseItemMouseRightButtonDown(e, this);
        }

        private static bool MultipleSelectionModifiersPressed()
        {
            // Shift counts as a multi-select modifier alongside Ctrl and Apple, so it also keeps
            // existing selections.
            return (Keyboard.Modifiers & ModifierKeys.Apple) == ModifierKeys.Apple ||
                   (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                   (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }

        private static bool SupportsMultipleSelection(object dataContext)
        {
            var treeNode = dataContext as DataObjectTreeNode;

            // Anything that is not a tree node counts as supporting multi-selection; only nodes
            // whose model is an IItem do not.
            return treeNode == null || !(treeNode.Model is IItem);
        }

        private static bool IsSelectableInTree(object dataContext)
        {
            var treeNode = dataContext as DataObjectTreeNode;

            if (treeNode == null)
            {
                return false;
            }

            var design = treeNode.Model.GetDataType().GetMetadata<DesignMetadata>(true);

            return design.CanBeRenamed;
        }

        private void LayersPanelListBoxItemSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListBox.RaiseItemSizeChanged(e);
        }

        private void LayersPanelListBoxItemUnloaded(object sender, RoutedEventArgs e)
        {
            ListBox.RaiseItemUnLoaded();
        }

        private void LayersPanelListBoxItemLoaded(object sender, RoutedEventArgs e)
        {
            ListBox.RaiseItemLoaded();
        }

        /// <summary>
        /// Stops through sender so the node expands once; the field is left set until OnMouseLeave
        /// clears it.
        /// </summary>
        private void ExpandItemOnMouseOverWhileDraggingTimerTick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            LayersPanel.SetIsExpanded(ItemContext, true);
        }

        private void RemoveOtherSelectedItems()
        {
            // Snapshots the items to a list first, because removing from SelectedItems while
            // enumerating it would modify the collection being iterated.
            var existingSelectedItems = ListBox.SelectedItems.OfType<object>().Where(si => si != DataContext).ToList();
            foreach (var selectedItem in existingSelectedItems)
            {
                ListBox.SelectedItems.Remove(selectedItem);
            }
        }
    }
}
