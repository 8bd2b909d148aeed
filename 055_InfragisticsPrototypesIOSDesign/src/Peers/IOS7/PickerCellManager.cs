/*
 * Lets the designer edit a picker's items through the picker's active adorner. The adorner's
 * editing list box holds one ListBoxItem per model item. CurrentState is the index of the current
 * item in both the control's Items and that list box, and ListBoxItems are matched to items by
 * DataContext. MoveToPosition turns a mouse point into a new CurrentState. GetCurrentCell then
 * scrolls that item into view and builds a cell whose text editor swaps the item's display and
 * edit text blocks. Without an open adorner for this control, MoveToPosition, ShouldActivate and
 * GetCurrentCell return false or null, and bounds are left unchanged.
 */
namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.IOS.Design.Adorners.IOS7;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Models.Data;
    using DataObject = Infragistics.Models.Data.DataObject;

    public class PickerCellManager : ItemsControlCellManager<PickerItem, Picker>
    {
        private readonly IDesignManagerHelper _helper;
        /// <summary>
        /// Fetched once from the helper's services on first use of ActiveAdorner and reused
        /// afterwards.
        /// </summary>
        private PickerAdornerProvider _pickerAdornerProvider;

        public PickerCellManager(Picker control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
            _helper = helper;
        }

        /// <summary>
        /// Reports a vertical layout for the picker's items to the base cell manager.
        /// </summary>
        protected override Infragistics.Prototypes.Model.Views.Controls.Orientation Orientation
        {
            get { return Infragistics.Prototypes.Model.Views.Controls.Orientation.Vertical; }
        }

        /// <summary>
        /// Finds the adorner currently shown for this control, or null when no active adorner has
        /// Control as its adorned model.
        /// </summary>
        private PickerAdorner ActiveAdorner
        {
            get
            {
                if (_pickerAdornerProvider == null)
                    _pickerAdornerProvider = _helper.GetService<PickerAdornerProvider>();

                // The as cast also yields null when the matching adorner is not a PickerAdorner.
                return _pickerAdornerProvider.ActiveAdorners.FirstOrDefault(adorner => adorner.AdornedModel == Control) as PickerAdorner;
            }
        }

        #region IDesignerCellManager Members

        /// <summary>
        /// Left mouse down never starts editing here, whatever is under the mouse or selected.
        /// </summary>
        public override bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection)
        {
            return false;
        }

        /// <summary>
        /// Hit-tests the point against the adorner's list box, moves CurrentState to the hit item,
        /// and may also select that item; returns whether the new position is valid.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            if (ActiveAdorner == null)
                return false;

            var hitElements = VisualTreeHelper.FindElementsInHostCoordinates(point, ActiveAdorner.EditingListBox).ToList();
            var hitItem = hitElements.OfType<ListBoxItem>().FirstOrDefault();

            // A point that hits no ListBoxItem is handed to the base handling for that case.
            if (hitItem == null)
                return MoveToPositionNoItemHit(point);

            var item = (PickerItem)hitItem.DataContext;

            // The hit item's index in the list box becomes the new state; hitting the third row
            // gives 2.
            var newState = ActiveAdorner.EditingListBox.Items.IndexOf(item);
            if (newState != CurrentState)
            {
                // ActiveCellHasChanged is empty in this class, so this action only updates
                // CurrentState unless a subclass overrides it.
                Action changeActiveCellContent = delegate
                {
                    CurrentState = newState;
                    ActiveCellHasChanged();
                };

                if (UseTransactionOnCellChange)
                    doTx(SR.TransactionSwitchCell, changeActiveCellContent);
                else
                    changeActiveCellContent();
            }
            
            // A hit on an element named Check also selects the item. This runs in its own
            // transaction, whether or not UseTransactionOnCellChange is set and whether or not the
            // state changed.
            bool isAFlippedCheckBoxItem = hitElements.OfType<FrameworkElement>().Any(hE => hE.Name == "Check");

            if (isAFlippedCheckBoxItem)
            {
                doTx(SR.SelectPickerItem, () => Control.SelectItem(item));
            }

            return IsValidPosition();
        }

        public override bool CanDeleteCurrent()
        {
            // A picker with one item reports false, so the last item cannot be deleted through
            // this manager.
            return Control.Items.Count > 1 && IsValidPosition();
        }

        /// <summary>
        /// Grows the bounds to take in the adorner below the control. With bounds of 100x40 and an
        /// adorner of 150x200, the result is 150 wide and 240 high.
        /// </summary>
        public override Rect AdjustBoundsAccordingToCurrentDesignTimeState(Rect bounds)
        {
            if (ActiveAdorner != null)
            {
                bounds.Width = Math.Max(bounds.Width, ActiveAdorner.ActualWidth);
                bounds.Height += ActiveAdorner.ActualHeight;
            }

            return bounds;
        }

        public override bool ShouldActivate()
        {
            return ActiveAdorner != null;
        }

        public override ICell GetCurrentCell()
        {
            if (ActiveAdorner == null)
                return null;

            // Resolved lazily on the first updateVisual call and reused for later calls.
            System.Windows.Controls.ListBoxItem item = null;

            Action<string> updateVisual = t =>
            {
                item = item ?? GetCurrentItemVisual() as ListBoxItem;

                if (item == null)
                    return;

                // update the text block
                var editText = FindInVisualTree<TextBlock>(item, "EditItemText");
                // Mirrors the edited text into the item's edit text block while typing.
                editText.Text = t;
            };

            // Scrolls first so the current item's ListBoxItem can be found when the cell and
            // editor look it up.
            this.ScrollIntoView(this.Control.Items[this.CurrentState]);

            return new Cell(() => (FrameworkElement)Helper.ToVisual(Control),
                            GetCurrentItemVisual,
                            () => new PickerItemTextEditor(GetCurrentEditItemText(),
                                                        GetCurrentDisplayItemText(),
                                                        this.Control.Items[this.CurrentState],
                                                        Item.TextProperty,
                                                        GetCurrentItemTextBlockElement,
                                                        Helper.ToVisual(Control),
                                                        updateVisual));
        }

        public override bool DeleteCurrent()
        {
            if (this.CurrentState < 0)
                return false;

            // Read before deleting, since the item at CurrentState is gone afterwards.
            var wasSelected = this.Control.Items[this.CurrentState].IsSelected;
            var deleted = base.DeleteCurrent();

            if (deleted && wasSelected)
                this.Control.SelectItem(this.Control.Items[this.CurrentState]);

            return deleted;
        }

        /// <summary>
        /// Text editor that shows the item's edit text block while editing and the display text
        /// block otherwise. Either block may be null, in which case it is left alone.
        /// </summary>
        private class PickerItemTextEditor : TextPropertyEditor
        {
            private readonly TextBlock _editTextBlock;
            private readonly TextBlock _displayTextBlock;

            public PickerItemTextEditor(TextBlock editTextBlock, TextBlock displayTextBlock, DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = new Point())
                : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
            {
                _editTextBlock = editTextBlock;
                _displayTextBlock = displayTextBlock;
            }

            protected override void OnBeginEdit()
            {
                base.OnBeginEdit();

                if (_editTextBlock != null)
                    _editTextBlock.Visibility = System.Windows.Visibility.Visible;
                if (_displayTextBlock != null)
                    _displayTextBlock.Visibility = System.Windows.Visibility.Collapsed;
            }

            protected override void OnEndEdit()
            {
                base.OnEndEdit();

                if (_editTextBlock != null)
                    _editTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                if (_displayTextBlock != null)
                    _displayTextBlock.Visibility = System.Windows.Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// Uses ActiveAdorner directly, so callers reach it with an adorner present.
        /// </summary>
        protected override bool ScrollIntoView(PickerItem cell)
        {
            var listbox = ActiveAdorner.EditingListBox;
            if (listbox != null)
            {
                // Updating layout first lets the list box measure its items before scrolling.
                listbox.UpdateLayout();
                listbox.ScrollIntoView(cell);
                // Scrolls again after queued dispatcher work, so the item stays in view once
                // pending layout has run.
                Deployment.Current.Dispatcher.BeginInvoke(() => listbox.ScrollIntoView(cell));
                return true;
            }

            return false;
        }

        protected override FrameworkElement GetCurrentItemVisual()
        {
            if (ActiveAdorner == null)
                return null;

            return this.GetListBoxItemForIndex(this.CurrentState);
        }

        /// <summary>
        /// Nothing extra is restored for the picker when the base restores a previous state.
        /// </summary>
        protected override void OnStateRestored(int oldState)
        {
        }

        protected override void ActiveCellHasChanged()
        {
        }

        protected override PickerItem CreateItem()
        {
            var item = new Model.IOS7.PickerItem();
            // New items start with the fixed text New Item.
            item.Text = "New Item";
            return item;
        }

        private ListBoxItem GetListBoxItemForIndex(int index)
        {
            // Matches a ListBoxItem by reference equality of its DataContext with the list box
            // item at index.
            return this.ActiveAdorner.EditingListBox.FindVisualChildByType<ListBoxItem>(li => li.DataContext == this.ActiveAdorner.EditingListBox.Items[index], false);
        }

        private ITextElement GetCurrentItemTextBlockElement()
        {
            return new TextBlockElement(GetCurrentEditItemText());
        }

        private TextBlock GetCurrentDisplayItemText()
        {
            var listItem = this.GetListBoxItemForIndex(CurrentState);

            // Returns null when no ListBoxItem is found, or when the picker has at most one item
            // and that ListBoxItem is outside the visual tree.
            if (listItem == null || (this.Control.Items.Count <= 1 && !listItem.IsInVisualTree()))
                return null;

            return FindInVisualTree<TextBlock>(listItem, "ItemText");
        }

        private TextBlock GetCurrentEditItemText()
        {
            var listItem = this.GetListBoxItemForIndex(CurrentState);

            if (listItem == null || (this.Control.Items.Count <= 1 && !listItem.IsInVisualTree()))
                return null;


            // Looks up the edit block by name, unlike GetCurrentDisplayItemText, which looks up
            // ItemText.
            return FindInVisualTree<TextBlock>(listItem, "EditItemText");
        }
    }
}
