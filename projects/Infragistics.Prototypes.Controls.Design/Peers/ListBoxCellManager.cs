/*
 * Lets the designer edit list box items inline. CurrentState holds the index of the item being
 * edited, with -1 meaning none. GetCurrentCell scrolls that item into view and builds a text
 * editor bound to the item's Text property. If the list is empty when editing starts, the cell
 * first adds a placeholder item in a transaction and moves to index 0.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public class ListBoxCellManager : ItemsControlCellManager<Item, ItemEventArgs>
    {
        private class ListBoxCell : Cell
        {
            private readonly ListBoxCellManager _manager;

            public ListBoxCell(ListBoxCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder)
                : base(getOwnerControl, getCell, editorBuilder)
            {
                _manager = manager;
            }

            /// <summary>
            /// Adding the item and setting CurrentState to 0 must happen before base.GetEditor,
            /// because the editor builder indexes Items by CurrentState; with the initial -1 the
            /// lookup would fail.
            /// </summary>
            public override sealed IInlineEditor GetEditor(Action<string, Action> doTx)
            {
                if (_manager.Control.Items.Count == 0)
                {
                    doTx(SR.TransactionInsertCell, () =>
                    {
                        _manager.Control.Items.Add(_manager.CreateItem());
                    });
                    _manager.CurrentState = 0;
                    _manager.UpdateFakeItem();
                    NotifyCellVisualUpdated();
                }
                return base.GetEditor(doTx);
            }
        }

        public ListBoxCellManager(Infragistics.Prototypes.Model.Views.Controls.ListBox control, IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, false, factory)
        {
            // -1 marks that no item is current yet.
            CurrentState = -1;
        }

        protected override Infragistics.Prototypes.Model.Views.Controls.Orientation Orientation
        {
            get { return Infragistics.Prototypes.Model.Views.Controls.Orientation.Vertical; }
        }

        public override void Activate()
        {
            base.Activate();

            if (Helper.ToVisual(Control) is System.Windows.Controls.ListBox)
            {
                // Scrollbars are activated only when the visual really is a ListBox, whose scroll
                // host they are attached to.
                Helper.ActivateScrollbars(Control, x => ((System.Windows.Controls.ListBox)x).GetScrollHost());
            }
        }

        public override ICell GetCurrentCell()
        {
            ListBoxItem item = null;

            // Caches the ListBoxItem on first use, so later text updates write straight to its
            // Content; if no visual is found yet, that update is dropped and the lookup is retried
            // on the next call.
            Action<string> updateVisual = (t) =>
            {
                if (item == null) item = GetCurrentItemVisual() as ListBoxItem;
                if (item != null) item.Content = t;
            };

            ScrollIntoView();

            return new ListBoxCell(this,
                () => (FrameworkElement)Helper.ToVisual(Control),
                GetCurrentItemVisual,
                 () => new TextPropertyEditor(
                           Control.Items[CurrentState],
                           Item.TextProperty,
                          GetCurrentItemTextBlock,
                          Helper.ToVisual(Control),
                          updateVisual));
        }

        protected override bool ScrollIntoView(Item item)
        {
            var listbox = Helper.ToVisual(Control) as System.Windows.Controls.ListBox;
            if (listbox != null)
            {
                var visual = Helper.ToVisual(item) as ListBoxItem;
                if (visual != null)
                {
                    listbox.ScrollIntoView(visual);
                    // Scrolls immediately, then once more after the work already queued on the
                    // dispatcher has run.
                    Deployment.Current.Dispatcher.BeginInvoke(() => listbox.ScrollIntoView(visual));

                    return true;
                }
            }

            return false;
        }

        protected override void ActiveCellHasChanged()
        {
        }

        protected override Item CreateItem()
        {
            return new Item() { Text = "New Item" };
        }

        protected override void OnStateRestored(int oldState)
        {
        }

        private Editors.ITextElement GetCurrentItemTextBlock()
        {
            var itemVisual = Helper.ToVisual(Control.Items[CurrentState]);
            // When there is at most one item and its visual exists but is not in the visual tree,
            // an empty text element is returned instead of searching that detached visual.
            if ((itemVisual != null) && (Control.Items.Count <= 1) && (!itemVisual.IsInVisualTree(true)))
            {
                return new TextBlockElement(null);
            }

            var textBlock = FindInVisualTree<TextBlock>(itemVisual);
            return new TextBlockElement(textBlock);
        }

        private void ScrollIntoView()
        {
            // Skips scrolling unless the base class reports the current position as valid.
            if (IsValidPosition())
            {
                ScrollIntoView(Control.Items[CurrentState]);
            }
        }
    }
}
