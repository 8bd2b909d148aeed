/*
 * Manages design-time cells for a Picker, where each cell is one PickerItem laid out vertically.
 * Navigation, scrolling and editing all go through the editing list box of the PickerAdorner that
 * is currently active for this control, fetched from a helper service. While no such adorner
 * exists, the manager does not activate, reports no current cell and refuses to move. Clicking an
 * item's list entry makes it current, and a click on its element named Check also selects it in
 * the model. Text editing swaps an item's EditItemText and ItemText blocks and writes the Text
 * property through a transaction-aware editor.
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
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.IOS.Design.Adorners;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class PickerCellManager : ItemsControlCellManager<PickerItem, Picker>
    {
        private readonly IDesignManagerHelper _helper;
        /// <summary>
        /// Looked up once, on the first use of ActiveAdorner, and reused after that.
        /// </summary>
        private PickerAdornerProvider _pickerAdornerProvider;

        public PickerCellManager(Picker control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
            _helper = helper;
        }

        protected override Orientation Orientation
        {
            get
            {
                return Orientation.Vertical;
            }
        }

        /// <summary>
        /// Searched again on every access, so it follows adorners appearing and disappearing. It
        /// returns null when no active adorner is adorning this control, or when the match is not a
        /// PickerAdorner.
        /// </summary>
        PickerAdorner ActiveAdorner
        {
            get
            {
                if (_pickerAdornerProvider == null)
                {
                    _pickerAdornerProvider = _helper.GetService<PickerAdornerProvider>();
                }

                return _pickerAdornerProvider.ActiveAdorners.FirstOrDefault(adorner => adorner.AdornedModel == Control) as PickerAdorner;
            }
        }

        /// <summary>
        /// Returning false means a left mouse down never starts inline editing directly; a cell
        /// must be chosen first.
        /// </summary>
        public override bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection)
        {
            return false;
        }

        /// <summary>
        /// Hit-tests the adorner's editing list box at the point. The first ListBoxItem hit decides
        /// the new current index; when none is hit, the base no-item handling supplies the result.
        /// </summary>
        public override bool MoveToPosition(Point point, System.Action<string, System.Action> doTx)
        {
            if (ActiveAdorner == null)
            {
                return false;
            }

            var hits = VisualTreeHelper.FindElementsInHostCoordinates(point, ActiveAdorner.EditingListBox).ToList();

            var hitListItem = hits.OfType<ListBoxItem>().FirstOrDefault();
            if (hitListItem == null)
            {
                return MoveToPositionNoItemHit(point);
            }

            var pickerItem = (PickerItem)hitListItem.DataContext;
            // The state is the item's index in the list box items, and GetCurrentCell later uses
            // that same number to index Control.Items.
            var newState = ActiveAdorner.EditingListBox.Items.IndexOf(pickerItem);
            if (newState != CurrentState)
            {
                Action action = () =>
                {
                    CurrentState = newState;
                    ActiveCellHasChanged();
                };

                // The state change runs inside a transaction when UseTransactionOnCellChange is
                // set; otherwise it runs directly.
                if (UseTransactionOnCellChange)
                {
                    doTx(Infragistics.Prototypes.Controls.Design.SR.TransactionSwitchCell, action);
                }
                else
                {
                    action();
                }
            }

            // A hit on an element named Check also selects the item, in its own transaction, even
            // when that item was already current.
            if (hits.OfType<FrameworkElement>().Any(hE => hE.Name == "Check"))
            {
                doTx(SR.SelectPickerItem, () => Control.SelectItem(pickerItem));
            }

            // The result is the base validity check on the possibly updated index, not whether an
            // item was hit.
            return IsValidPosition();
        }

        /// <summary>
        /// Deleting is refused while only one item remains, so this manager never empties the
        /// picker.
        /// </summary>
        public override bool CanDeleteCurrent()
        {
            return this.Control.Items.Count > 1 && IsValidPosition();
        }

        /// <summary>
        /// While the adorner shows, the width becomes at least the adorner's width and the
        /// adorner's height is added. For example, 100x40 bounds with a 150x200 adorner become
        /// 150x240.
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

        /// <summary>
        /// Returns null without an adorner. Otherwise it scrolls the current item into view and
        /// returns a cell whose editor edits that item's Text property.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            if (ActiveAdorner == null)
            {
                return null;
            }

            // The list box item is found on the first text update and cached; updates are dropped
            // while it cannot be found.
            ListBoxItem item = null;
            var updateVisual = new Action<string>(t =>
            {
                if (item == null)
                {
                    item = GetCurrentItemVisual() as ListBoxItem;
                }
                if (item == null)
                {
                    return;
                }
                var textBlock = FindInVisualTree<TextBlock>(item, "EditItemText");
                textBlock.Text = t;
            });

            // Requires CurrentState to be a valid index into Control.Items.
            ScrollIntoView(this.Control.Items[CurrentState]);
            return new Cell(() => (FrameworkElement)Helper.ToVisual(Control), GetCurrentItemVisual,
                () => new PickerItemTextEditor(GetCurrentEditItemText(), GetCurrentDisplayItemText(), Control.Items[CurrentState], Item.TextProperty,
                    GetCurrentItemTextBlockElement, Helper.ToVisual(Control),
                    updateVisual));
        }

        /// <summary>
        /// Remembers whether the removed item was selected. After a successful base delete, the
        /// item at CurrentState is selected in its place, so a selection is kept.
        /// </summary>
        public override bool DeleteCurrent()
        {
            if (CurrentState < 0)
            {
                return false;
            }
            var selected = this.Control.Items[CurrentState].IsSelected;
            var result = base.DeleteCurrent();
            if (result)
            {
                if (selected)
                {
                    this.Control.SelectItem(Control.Items[CurrentState]);
                }
            }

            return result;
        }

        /// <summary>
        /// Updates layout so item containers exist, scrolls at once, then queues a second scroll on
        /// the dispatcher so the item is still in view after pending layout work runs.
        /// </summary>
        protected override bool ScrollIntoView(PickerItem cell)
        {
            var listbox = ActiveAdorner.EditingListBox;
            if (listbox != null)
            {
                listbox.UpdateLayout();
                listbox.ScrollIntoView(cell);
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    listbox.ScrollIntoView(cell);
                });

                return true;
            }

            return false;
        }

        protected override FrameworkElement GetCurrentItemVisual()
        {
            if (ActiveAdorner != null)
            {
                return GetListBoxItemForIndex(CurrentState);
            }

            return null;
        }

        protected override void OnStateRestored(int oldState)
        {
        }

        /// <summary>
        /// Left empty, so the state change made in MoveToPosition triggers no further work here.
        /// </summary>
        protected override void ActiveCellHasChanged()
        {
        }

        protected override PickerItem CreateItem()
        {
            var item = new PickerItem();
            item.Text = "New Item";
            return item;
        }

        /// <summary>
        /// Matches a visual child's DataContext against the list box item at the given index;
        /// callers treat a null result as the container not being found.
        /// </summary>
        private ListBoxItem GetListBoxItemForIndex(int index)
        {
            return ActiveAdorner.EditingListBox.FindVisualChildByType<ListBoxItem>(li => li.DataContext == ActiveAdorner.EditingListBox.Items[index]);
        }

        /// <summary>
        /// Builds a new wrapper on each call, so the editor gets the edit text block of whichever
        /// item is current at that moment.
        /// </summary>
        private ITextElement GetCurrentItemTextBlockElement()
        {
            return new TextBlockElement(GetCurrentEditItemText());
        }

        /// <summary>
        /// Returns null when the container is missing, or when the picker has at most one item and
        /// its container is not in the visual tree.
        /// </summary>
        private TextBlock GetCurrentDisplayItemText()
        {
            var listBoxItem = GetListBoxItemForIndex(CurrentState);
            if (listBoxItem == null || (this.Control.Items.Count <= 1 && !listBoxItem.IsInVisualTree(true)))
            {
                return null;
            }

            return FindInVisualTree<TextBlock>(listBoxItem, "ItemText");
        }

        /// <summary>
        /// Same checks as GetCurrentDisplayItemText, but returns the EditItemText block that is
        /// shown while editing.
        /// </summary>
        private TextBlock GetCurrentEditItemText()
        {
            var listBoxItem = GetListBoxItemForIndex(CurrentState);
            if (listBoxItem == null || (this.Control.Items.Count <= 1 && !listBoxItem.IsInVisualTree(true)))
            {
                return null;
            }

            return FindInVisualTree<TextBlock>(listBoxItem, "EditItemText");
        }

        /// <summary>
        /// While editing, it shows the edit text block and collapses the display block, then swaps
        /// them back when editing ends. Either block may be null and is then skipped.
        /// </summary>
        private class PickerItemTextEditor : TextPropertyEditor
        {
            private readonly TextBlock _editTextBlock;
            private readonly TextBlock _displayTextBlock;

            public PickerItemTextEditor(TextBlock editTextBlock, TextBlock displayTextBlock, DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = new Point()) : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
            {
                _editTextBlock = editTextBlock;
                _displayTextBlock = displayTextBlock;
            }

            protected override void OnBeginEdit()
            {
                base.OnBeginEdit();

                if (_editTextBlock != null)
                {
                    _editTextBlock.Visibility = Visibility.Visible;
                }
                if (_displayTextBlock != null)
                {
                    _displayTextBlock.Visibility = Visibility.Collapsed;
                }
            }

            protected override void OnEndEdit()
            {
                base.OnEndEdit();

                if (_editTextBlock != null)
                {
                    _editTextBlock.Visibility = Visibility.Collapsed;
                }
                if (_displayTextBlock != null)
                {
                    _displayTextBlock.Visibility = Visibility.Visible;
                }
            }
        }

    }
}
