/*
 * Design-time cell manager for a picker whose items are edited inside an editing list box shown by
 * a PickerAdorner. Most operations first look up the adorner attached to this control and return
 * null or false, or do nothing, when there is none. Mouse positions are hit-tested against the
 * list box to choose the current item and, when a check element is hit, to select that item inside
 * a transaction. The current cell edits the item's Text through a nested editor that swaps the
 * item's display and edit text blocks while editing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Design.Adorners;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class PickerCellManager : ItemsControlCellManager<PickerItem, ItemEventArgs>
    {
        #region Fields

        private readonly IDesignManagerHelper _helper;
        /// <summary>
        /// Fetched from the helper on the first access to ActiveAdorner and cached from then on.
        /// </summary>
        private PickerAdornerProvider _pickerAdornerProvider;

        #endregion

        #region Constructor

        public PickerCellManager(ItemsControl<PickerItem, ItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
            this._helper = helper;
        }

        #endregion

        #region Properties

        protected override Prototypes.Model.Views.Controls.Orientation Orientation
        {
            get { return Prototypes.Model.Views.Controls.Orientation.Vertical; }
        }

        private PickerAdorner ActiveAdorner
        {
            // Each read searches the provider's active adorners again for the one adorning this
            // Control. The result is null when none matches or the match is not a PickerAdorner,
            // and the null checks elsewhere test for that case.
            get
            {
                if (this._pickerAdornerProvider == null)
                {
                    this._pickerAdornerProvider = this._helper.GetService<PickerAdornerProvider>();
                }
                return this._pickerAdornerProvider.ActiveAdorners
                    .FirstOrDefault(adorner => adorner.AdornedModel == this.Control) as PickerAdorner;
            }
        }

        #endregion

        #region Overrides

        public override bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection)
        {
            // Returns false, so a left mouse press never starts editing by itself.
            return false;
        }

        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            if (this.ActiveAdorner == null)
                return false;

            // Hit-tests the editing list box at the point; the first ListBoxItem among the hits
            // decides the item.
            var visualElements = VisualTreeHelper.FindElementsInHostCoordinates(point, this.ActiveAdorner.EditingListBox).ToList();
            var hitVisual = visualElements.OfType<ListBoxItem>().FirstOrDefault();

            if (hitVisual == null)
                return this.MoveToPositionNoItemHit(point);

            var pickerItem = (PickerItem)hitVisual.DataContext;
            // The new state is the item's index in the list box's Items, and the rest of the class
            // also uses that index for Control.Items.
            var newState = this.ActiveAdorner.EditingListBox.Items.IndexOf(pickerItem);
            if(newState != this.CurrentState)
            {
                Action processCellChange = () =>
                {
                    this.CurrentState = newState;
                    this.ActiveCellHasChanged();
                };

                // Switching cells is wrapped in a transaction only when UseTransactionOnCellChange
                // is set; either way, the state is set before ActiveCellHasChanged runs.
                if (this.UseTransactionOnCellChange)
                    doTx(Prototypes.Controls.Design.SR.TransactionSwitchCell, processCellChange);
                else
                    processCellChange();
            }

            // This step is independent of the cell change: hitting an element named "Check"
            // selects the hit item in its own transaction. Clicking the check of item 2 while item
            // 0 is current first moves to 2, then selects it.
            if (visualElements.OfType<FrameworkElement>().Any(hE => hE.Name == "Check"))
            {
                doTx(SR.SelectPickerItem, () => Control.SelectItem(pickerItem));
            }

            return this.IsValidPosition();
        }

        /// <summary>
        /// The last remaining item cannot be deleted: with one item this returns false even at a
        /// valid position.
        /// </summary>
        public override bool CanDeleteCurrent()
        {
            return this.Control.Items.Count > 1 && this.IsValidPosition();
        }

        public override Rect AdjustBoundsAccordingToCurrentDesignTimeState(Rect bounds)
        {
            if (ActiveAdorner != null)
            {
                // Width grows to at least the adorner's width and height adds the adorner's
                // height; bounds of 100x40 with a 120x200 adorner become 120x240.
                bounds.Width = Math.Max(bounds.Width, this.ActiveAdorner.ActualWidth); 
                bounds.Height += this.ActiveAdorner.ActualHeight;
            }

            return bounds;
        }

        public override bool ShouldActivate()
        {
            return ActiveAdorner != null;
        }

        public override Prototypes.Controls.Design.ICell GetCurrentCell()
        {
            // Without an adorner there is no list box to edit in, so no cell is offered.
            if (this.ActiveAdorner == null)
                return null;

            ListBoxItem item = null;
            Action<string> updateVisual = t =>
            {
                if (item == null)
                {
                    // Looked up on the first update and cached; if it is still not found, the
                    // update is dropped.
                    item = this.GetCurrentItemVisual() as ListBoxItem;
                }

                if (item == null)
                    return;

                TextBlock textBlock = FindInVisualTree<TextBlock>(item, "EditItemText");
                textBlock.Text = t;
            };

            // Scrolls the current item into view before the cell is built, since the cell's
            // lookups search the list box's visual children for that item's container.
            this.ScrollIntoView(this.Control.Items[this.CurrentState]);

            return new Prototypes.Controls.Design.Cell(() => (FrameworkElement)this.Helper.ToVisual(this.Control),
                this.GetCurrentItemVisual, () => new PickerItemTextEditor(this.GetCurrentEditItemText(), this.GetCurrentDisplayItemText(), this.Control.Items[this.CurrentState], Prototypes.Model.Views.Controls.Item.TextProperty,
                this.GetCurrentItemTextBlockElement, this.Helper.ToVisual(this.Control), updateVisual));
        }

        public override bool DeleteCurrent()
        {
            if (this.CurrentState < 0)
                return false;

            // Read before the deletion, because the base call removes the item.
            bool selected = this.Control.Items[this.CurrentState].IsSelected;

            var deleted = base.DeleteCurrent();

            if (deleted && selected)
                this.Control.SelectItem(this.Control.Items[this.CurrentState]);

            return deleted;
        }

        protected override bool ScrollIntoView(PickerItem cell)
        {
            var listbox = this.ActiveAdorner.EditingListBox;
            if (listbox != null)
            {
                // UpdateLayout lets the list box lay out its items before scrolling. The second
                // ScrollIntoView is queued on the dispatcher, so it runs after the layout work
                // already pending and repeats the scroll once the list has settled.
                listbox.UpdateLayout();
                listbox.ScrollIntoView(cell);
                Deployment.Current.Dispatcher.BeginInvoke(() => listbox.ScrollIntoView(cell));
                return true;
            }
            return false;
        }

        protected override FrameworkElement GetCurrentItemVisual()
        {
            if (this.ActiveAdorner != null)
            {
                return this.GetListBoxItemForIndex(this.CurrentState);
            }

            return null;
        }

        protected override void OnStateRestored(int oldState)
        {
        }

        protected override void ActiveCellHasChanged()
        {
        }

        protected override PickerItem CreateItem()
        {
            // New items start with the text "New Item".
            return new PickerItem { Text = "New Item" };
        }

        #endregion

        #region Methods

        private ListBoxItem GetListBoxItemForIndex(int index)
        {
            // Searches the list box's visual children for the ListBoxItem whose DataContext is the
            // data item at index; returns null when no such container is found.
            return this.ActiveAdorner.EditingListBox.FindVisualChildByType<ListBoxItem>(li => li.DataContext == this.ActiveAdorner.EditingListBox.Items[index], false);
        }

        private ITextElement GetCurrentItemTextBlockElement()
        {
            return new TextBlockElement(this.GetCurrentEditItemText());
        }


        private TextBlock GetCurrentDisplayItemText()
        {
            var item = this.GetListBoxItemForIndex(this.CurrentState);
            // With one item or none, a container outside the visual tree counts as absent and
            // gives null; GetCurrentEditItemText applies the same rule.
            if (item == null || (this.Control.Items.Count <= 1 && !item.IsInVisualTree()))
                return null;
            
            // "ItemText" is the block shown normally, and "EditItemText" is the block shown while
            // editing.
            return FindInVisualTree<TextBlock>(item, "ItemText");
        }

        private TextBlock GetCurrentEditItemText()
        {
            var item = this.GetListBoxItemForIndex(this.CurrentState);
            if (item == null || (this.Control.Items.Count <= 1 && !item.IsInVisualTree()))
                return null;

            return FindInVisualTree<TextBlock>(item, "EditItemText");
        }

        #endregion

        #region PickerItemTextEditor

        /// <summary>
        /// Text editor that swaps the item's display text block for its edit text block while
        /// editing, and swaps them back afterwards. A block that was not found is left alone.
        /// </summary>
        private class PickerItemTextEditor : TextPropertyEditor
        {

            #region Fields

            private readonly TextBlock _editTextBlock;
            private readonly TextBlock _displayTextBlock;

            #endregion

            #region Constructor

            public PickerItemTextEditor(TextBlock editTextBlock, TextBlock displayTextBlock, DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = default(Point))
                : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
            {
                this._editTextBlock = editTextBlock;
                this._displayTextBlock = displayTextBlock;
            }

            #endregion

            #region Overrides

            protected override void OnBeginEdit()
            {
                base.OnBeginEdit();

                if (this._editTextBlock != null)
                    this._editTextBlock.Visibility = Visibility.Visible;
                if (this._displayTextBlock != null)
                    this._displayTextBlock.Visibility = Visibility.Collapsed;
            }

            protected override void OnEndEdit()
            {
                base.OnEndEdit();

                if (this._editTextBlock != null)
                    this._editTextBlock.Visibility = Visibility.Collapsed;
                if (this._displayTextBlock != null)
                    this._displayTextBlock.Visibility = Visibility.Visible;
            }

            #endregion  
        }

        #endregion
    }
}
