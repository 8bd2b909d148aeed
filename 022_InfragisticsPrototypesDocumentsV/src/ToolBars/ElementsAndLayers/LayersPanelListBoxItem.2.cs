/*
 * Handles mouse input for one row of the layers list: it forwards enter, leave, button, load and
 * unload events to its owner LayersPanelListBox and edits that box's SelectedItems according to
 * the Shift, Control and Windows keys. Left button down sets the owner's
 * IsMouseLeftButtonPressedOnItem flag, and mouse enter reads it to expand a collapsed node after
 * 300 ms while dragging; button up or lost capture clears it. Clicking an already selected row
 * defers deselecting the others until button up, so the whole selection can still be dragged. The
 * handlers dereference ListBox without a null check, so it must be set before events arrive.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Keyboard = System.Windows.Input.Keyboard;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    /// <summary>
    /// A class for ListBoxItems which are used in a <see cref="LayersPanel"/> and, respectively, in <see cref="LayersPanelListBox"/>.
    /// </summary>
    public class LayersPanelListBoxItem : ListBoxItem
    {
        #region Members

        /// <summary>
        /// True when the clicked row was already selected on mouse down; OnMouseLeftButtonUp then
        /// applies the deferred deselection. Button up and lost capture reset it.
        /// </summary>
        private bool _wasSelectedOnLastMouseDown;
        /// <summary>
        /// Pending timer that expands this node while a drag hovers over it; null when no
        /// hover-expand is pending.
        /// </summary>
        private DispatcherTimer _expandItemOnMouseOverWhileDraggingTimer;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LayersPanelListBoxItem"/> class.
        /// </summary>
        public LayersPanelListBoxItem()
        {
            this.Loaded += this.LayersPanelListBoxItemLoaded;
            this.Unloaded += this.LayersPanelListBoxItemUnloaded;
        }

        #endregion //Constructor

        #region Properties

        #region Public Properties

        /// <summary>
        ///Gets/sets the owner ListBox.
        /// </summary>
        public LayersPanelListBox ListBox
        {
            get;
            set;
        }

        #endregion //Public Properties

        #region Internal proeprties

        /// <summary>
        /// The tree node bound to this row, or null when DataContext holds another type.
        /// </summary>
        internal DataObjectTreeNode ItemContext
        {
            get { return this.DataContext as DataObjectTreeNode; }
        }

        #endregion //Internal properties

        #endregion //Properties
        #region Methods

        #region Internal Methods

        /// <summary>
        /// Cancels a pending hover-expand, so leaving the row before the 300 ms pass keeps the node
        /// collapsed.
        /// </summary>
        internal void OnMouseLeave()
        {
            if (this._expandItemOnMouseOverWhileDraggingTimer != null)
            {
                this._expandItemOnMouseOverWhileDraggingTimer.Stop();
                _expandItemOnMouseOverWhileDraggingTimer = null;
            }
        }

        internal void OnMouseEnter()
        {
            // Starts the timer only for a collapsed node with a visible expander, and only while
            // the left button is held down on an item.
            if (LayersPanel.GetExpanderVisibility(this.ItemContext) == Visibility.Visible &&
                !LayersPanel.GetIsExpanded(this.ItemContext) && this.ListBox.IsMouseLeftButtonPressedOnItem)
            {
                this._expandItemOnMouseOverWhileDraggingTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 300) };
                this._expandItemOnMouseOverWhileDraggingTimer.Tick += this.ExpandItemOnMouseOverWhileDraggingTimerTick;
                this._expandItemOnMouseOverWhileDraggingTimer.Start();
            }
        }

        #endregion //Internal Methods

        #region Protected Methods

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            // Clearing the flag here covers releases that never reach OnMouseLeftButtonUp, such as
            // the button being released after capture moved elsewhere.
            this.ListBox.IsMouseLeftButtonPressedOnItem = false;

            this._wasSelectedOnLastMouseDown = false;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The hover-expand check runs before the owner raises its own enter event.
            this.OnMouseEnter();
            this.ListBox.RaiseMouseEnter(this, e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.OnMouseLeave();
            this.ListBox.RaiseMouseLeave(this, e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
                this.ListBox.RaiseItemDobleClick(this, e);

            this.ListBox.IsMouseLeftButtonPressedOnItem = true;
            this.ListBox.RaiseItemMouseLeftButtonDown(e, this);

            if (!this.ListBox.SelectedItems.Contains(this.DataContext))
            {
                //dererred removal of other selected items should happen in OnMouseLeftButtonUp method - exit earlier
                this._wasSelectedOnLastMouseDown = false;

                // Returns before e.Handled is set, so the event keeps routing and the selection
                // stays as it is.
                if (!IsSelectableInTree(this.DataContext))//don't allow selection of elements which cannot be renamed, like tabs
                    return;

                if (LayersPanelListBoxItem.MultipleSelectionModifiersPressed())
                {
                    // Keeps IItem-backed nodes out of multi-selection. For example, with one IItem
                    // node selected, a Ctrl-click on another node returns and the selection is
                    // unchanged.
                    if ((this.ListBox.SelectedItems.Count > 0 &&
                        !LayersPanelListBoxItem.SupportsMultipleSelection(this.DataContext)) ||
                        (this.ListBox.SelectedItems.Count == 1 &&
                        !LayersPanelListBoxItem.SupportsMultipleSelection(this.ListBox.SelectedItems[0])))
                        return;
                }

                if (!LayersPanelListBoxItem.MultipleSelectionModifiersPressed())
                    this.RemoveOtherSelectedItems();

                // Range selection needs an anchor that is still selected; otherwise Shift-click
                // only adds the clicked row.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) &&
                    this.ListBox.LastSelected != null &&
                    this.ListBox.SelectedItems.Contains(this.ListBox.LastSelected))
                {
                    var lastSelectedIndex = this.ListBox.Items.IndexOf(this.ListBox.LastSelected);
                    var selectedIndex = this.ListBox.Items.IndexOf(this.DataContext);

                    for (var i = Math.Min(lastSelectedIndex, selectedIndex); i < Math.Max(lastSelectedIndex, selectedIndex); i++)
                    {
                        this.ListBox.SelectedItems.Add(this.ListBox.Items[i]);
                    }
                }

                this.ListBox.SelectedItems.Add(this.DataContext);
                // The clicked row becomes the anchor for the next Shift-click.
                this.ListBox.LastSelected = this.DataContext;
            }
            else
            {
                //defer removing other selected items if current item is already selected - drag and drop may be performed and then we shouldn't remove other selected items
                this._wasSelectedOnLastMouseDown = true;
            }

            // Reached both for a new selection and for a deferred one.
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            this.ListBox.IsMouseLeftButtonPressedOnItem = false;

            this.ListBox.RaiseItemMouseLeftButtonUp(e, this);

            // Ctrl or Windows on release toggles the clicked row off. Otherwise the selection
            // shrinks to the clicked row. If a drag already ran, lost capture has reset the flag
            // and nothing changes here.
            if (this._wasSelectedOnLastMouseDown)
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Windows))
                {
                    this.ListBox.SelectedItems.Remove(this.DataContext);
                }
                else
                {
                    this.RemoveOtherSelectedItems();
                }

                this._wasSelectedOnLastMouseDown = false;
            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            this.ListBox.RaiseItemMouseRightButtonDown(e, this);
        }

        #endregion //Protected Methods
        
        #region Private Methods

        private static bool MultipleSelectionModifiersPressed()
        {
            return Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
        }

        private static bool SupportsMultipleSelection(object dataContext)
        {
            var node = dataContext as DataObjectTreeNode;

            // Anything that is not a tree node counts as multi-selectable; only nodes whose model
            // is an IItem are excluded.
            return node == null || !(node.Model is IItem);
        }

        private static bool IsSelectableInTree(object dataContext)
        {
            var node = dataContext as DataObjectTreeNode;

            // Rows without a tree node can never be selected.
            if (node == null)
                return false;

            // Whether the model's type can be renamed, according to its DesignMetadata, decides
            // whether the row can be selected.
            var metadata = node.Model.GetDataType().GetMetadata<DesignMetadata>(true);

            return metadata.CanBeRenamed;
        }

        private void LayersPanelListBoxItemUnloaded(object sender, RoutedEventArgs e)
        {
            this.ListBox.RaiseItemUnLoaded();
        }

        private void LayersPanelListBoxItemLoaded(object sender, RoutedEventArgs e)
        {
            this.ListBox.RaiseItemLoaded();
        }

        private void ExpandItemOnMouseOverWhileDraggingTimerTick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            // The timer is stopped first so the node is expanded only once per hover.
            LayersPanel.SetIsExpanded(this.ItemContext, true);
        }

        private void RemoveOtherSelectedItems()
        {
            // ToList takes a snapshot, so removing from SelectedItems does not change a collection
            // that is still being enumerated.
            var otherSelectedItems = this.ListBox.SelectedItems.OfType<object>().Where(si => si != this.DataContext).ToList();
            foreach (var otherSelectedItem in otherSelectedItems)
            {
                this.ListBox.SelectedItems.Remove(otherSelectedItem);
            }
        }

        #endregion //Private Methods

        #endregion //Methods
    }
}
