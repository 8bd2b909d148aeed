/*
 * Design-time editing for a picker whose items are edited through a list box hosted in a
 * PickerAdorner, found by matching the adorner's model to this control. Clicks inside that list
 * box switch the active item, and clicking an element named Check selects it. The current cell's
 * editor swaps the item's display and edit text blocks while editing. With no active adorner the
 * manager does not activate, returns no cell, and leaves bounds unchanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.IOS.Design.Adorners.IOS7;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;
using ListBox = System.Windows.Controls.ListBox;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class PickerCellManager : ItemsControlCellManager<PickerItem, ItemEventArgs>
    {
        private readonly IDesignManagerHelper _helper;
        /// <summary>
        /// Fetched from the helper on first use and cached for later reads of ActiveAdorner.
        /// </summary>
        private PickerAdornerProvider _pickerAdornerProvider;

        #region Constructor

        public PickerCellManager(ItemsControl<PickerItem, ItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
            _helper = helper;
        }

        #endregion

        #region Properties

        protected override Orientation Orientation
        {
            get { return Orientation.Vertical; }
        }

        private PickerAdorner ActiveAdorner
        {
            // Re-queried on every read. Returns null when no active adorner targets this control
            // or the match is not a PickerAdorner.
            get
            {
                if (_pickerAdornerProvider == null)
                    _pickerAdornerProvider = _helper.GetService<PickerAdornerProvider>();

                return (from adorner in _pickerAdornerProvider.ActiveAdorners
                        where adorner.AdornedModel == Control
                        select adorner).FirstOrDefault() as PickerAdorner;
            }
        }

        #endregion

        #region Public Methods

        public override bool ShouldEditOnLeftMouseDown(Infragistics.Models.Data.DataObject modelUnderMouse, Infragistics.Models.Data.DataObject selected, Infragistics.Models.Data.DataObject subselection)
        {
            // Pressing the mouse never starts text editing for this control.
            return false;
        }

        public override bool MoveToPosition(Point point, Action<String, Action> doTx)
        {
            if (ActiveAdorner == null)
                return false;

            // Hit-testing is limited to the adorner's list box, and the first ListBoxItem hit
            // decides the item.
            var elementsHit = VisualTreeHelper.FindElementsInHostCoordinates(point, ActiveAdorner.EditingListBox).ToList();

            var item = elementsHit.OfType<ListBoxItem>().FirstOrDefault();
            if(item == null)
                return MoveToPositionNoItemHit(point);

            var pickerItem = (PickerItem)item.DataContext;
            // The list-box index becomes CurrentState, which elsewhere indexes Control.Items, so
            // both collections must hold the items in the same order.
            var index = ActiveAdorner.EditingListBox.Items.IndexOf(pickerItem);

            if (index != CurrentState)
            {
                Action changeCell = () =>
                {
                    CurrentState = index;
                    ActiveCellHasChanged();
                };

                if (UseTransactionOnCellChange)
                    doTx(Infragistics.Prototypes.Controls.Design.SR.TransactionSwitchCell, changeCell);
                else
                    changeCell();
            }

            // A hit on an element named Check also selects the picker item, always inside a
            // transaction, whether or not the active cell changed.
            if (elementsHit.OfType<FrameworkElement>().Any(hE => hE.Name == "Check"))
            {
                doTx(SR.SelectPickerItem, () =>
                {
                    Control.SelectItem(pickerItem);
                });
            }

            return IsValidPosition();
        }

        public override bool CanDeleteCurrent()
        {
            // The last remaining item can't be deleted.
            return Control.Items.Count > 1 && IsValidPosition();
        }

        public override Rect AdjustBoundsAccordingToCurrentDesignTimeState(Rect bounds)
        {
            if (ActiveAdorner != null)
            {
                // Widens to the adorner when it is wider and adds its full height; for example,
                // bounds of 200x40 with a 250x180 adorner become 250x220.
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

            ListBoxItem item = null;
            // The list-box item is looked up on the first update and then kept. If it still can't
            // be found, the update is dropped.
            Action<string> updateVisual = delegate(String t)
            {
                if (Object.ReferenceEquals(item, null))
                    item = GetCurrentItemVisual() as ListBoxItem;

                if (Object.ReferenceEquals(item, null))
                    return;

                var edText = FindInVisualTree<TextBlock>(item, "EditItemText");
                edText.Text = t;
            };

            // The current item is scrolled into view before the cell is built and its visuals are
            // looked up.
            ScrollIntoView(Control.Items[CurrentState]);

            return new Cell(
                getOwnerControl: () => (FrameworkElement)Helper.ToVisual(Control),

                getCell: GetCurrentItemVisual,

                editorBuilder: () => new PickerItemTextEditor(GetCurrentEditItemText(), GetCurrentDisplayItemText(), Control.Items[CurrentState], PickerItem.TextProperty, GetCurrentItemTextBlockElement, Helper.ToVisual(Control), updateVisual, positionFix: new Point()),

                padding: default(Thickness)
            );
        }

        public override bool DeleteCurrent()
        {
            // A negative CurrentState means no item is active.
            if (CurrentState < 0)
                return false;

            var current = Control.Items[CurrentState];
            // The selection flag is read before the item is deleted. If the deleted item was
            // selected, whichever item then sits at CurrentState is selected in its place.
            var hasCurrentSelection = current.IsSelected;
            var success = base.DeleteCurrent();
            if (success && hasCurrentSelection)
            {
                Control.SelectItem(Control.Items[CurrentState]);
            }

            return success;
        }

        #endregion

        #region Private Methods

        protected override bool ScrollIntoView(PickerItem cell)
        {
            var listbox = ActiveAdorner.EditingListBox;
            if (listbox != null)
            {
                // The list box is laid out before the first scroll. A second ScrollIntoView is
                // queued on the dispatcher so it runs after work already pending there.
                listbox.UpdateLayout();
                listbox.ScrollIntoView(cell);

                Action finalScroll = () => listbox.ScrollIntoView(cell);
                Deployment.Current.Dispatcher.BeginInvoke(finalScroll);

                return true;
            }

            return false;
        }

        protected override FrameworkElement GetCurrentItemVisual()
        {
            return ActiveAdorner != null
                ? GetListBoxItemForIndex(CurrentState)
                : null;
        }

        /// <summary>
        /// Empty overrides with no base call, so the base behaviour for a restored state or a
        /// changed cell does not run here.
        /// </summary>
        protected override void OnStateRestored(int oldState)
        { }

        protected override void ActiveCellHasChanged()
        {
        }

        protected override PickerItem CreateItem()
        {
            return new Model.IOS7.PickerItem() { Text = "New Item" };
        }

        #region Helper Methods

        private ListBoxItem GetListBoxItemForIndex(int index)
        {
            // Matches a visual ListBoxItem by comparing its DataContext with the list box's item
            // at index.
            return ActiveAdorner.EditingListBox.FindVisualChildByType<ListBoxItem>((li) => li.DataContext == ActiveAdorner.EditingListBox.Items[index], false);
        }

        private ITextElement GetCurrentItemTextBlockElement()
        {
            return new TextBlockElement(GetCurrentEditItemText());
        }

        private TextBlock GetCurrentDisplayItemText()
        {
            var li = GetListBoxItemForIndex(CurrentState);
            // Null when no list-box item is found, or when at most one item exists and that
            // list-box item is not in the visual tree. Otherwise it is the TextBlock named
            // ItemText inside it.
            return li == null || Control.Items.Count <= 1 && !li.IsInVisualTree(true) ? null : FindInVisualTree<TextBlock>(li, "ItemText");
        }

        private TextBlock GetCurrentEditItemText()
        {
            var li = GetListBoxItemForIndex(CurrentState);
            // Same rules as GetCurrentDisplayItemText, but returns the TextBlock named
            // EditItemText.
            return li == null || Control.Items.Count <= 1 && !li.IsInVisualTree(true) ? null : FindInVisualTree<TextBlock>(li, "EditItemText");
        }

        /// <summary>
        /// While editing, the "EditItemText" block is shown and the "ItemText" display block is
        /// hidden; both are swapped back on end. A text block that was not found is left alone.
        /// </summary>
        class PickerItemTextEditor : TextPropertyEditor
        {
            private readonly TextBlock _editTextBlock;
            private readonly TextBlock _displayTextBlock;

            public PickerItemTextEditor(TextBlock editTextBlock, TextBlock displayTextBlock, Infragistics.Models.Data.DataObject targetElement, Infragistics.Models.Data.DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = default(Point))
                : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
            {
                _editTextBlock = editTextBlock;
                _displayTextBlock = displayTextBlock;
            }

            protected override void OnBeginEdit()
            {
                // The base edit begins before the blocks are swapped, and on end the base finishes
                // before they are swapped back.
                base.OnBeginEdit();
                if (_editTextBlock != null)
                    _editTextBlock.Visibility = Visibility.Visible;
                if (_displayTextBlock != null)
                    _displayTextBlock.Visibility = Visibility.Collapsed;
            }

            protected override void OnEndEdit()
            {
                base.OnEndEdit();
                if (_editTextBlock != null)
                    _editTextBlock.Visibility = Visibility.Collapsed;
                if (_displayTextBlock != null)
                    _displayTextBlock.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #endregion
    }
}
