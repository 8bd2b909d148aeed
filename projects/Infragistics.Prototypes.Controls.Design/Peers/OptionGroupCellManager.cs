/*
 * Supplies design-time cell behavior for an option group, where each Option in the control's Items
 * is a cell chosen by CurrentState. GetCurrentCell builds a cell whose editor edits the current
 * option's text and pushes each typed value into the radio button's content. PerformClick toggles
 * selection when a click on an already activated manager lands on the item's "normal" ellipse. The
 * nested cell adds a first item inside a transaction before an editor is built on an empty group,
 * so the index lookup always has something to find.
 */
using System;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    /// <summary>
    /// Since RadioButtons control the checked state, we override the behavior here to provide
    /// common cell behavior 
    /// </summary>
    public class OptionGroupCellManager : ItemsControlCellManager<Option, OptionEventArgs>
    {
        public OptionGroupCellManager(OptionGroup control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, false, factory)
        {
        }

        protected override Orientation Orientation
        {
            // The cast holds because the constructor only accepts an OptionGroup.
            get { return ((OptionGroup)Control).Orientation; }
        }

        public override ICell GetCurrentCell()
        {
            // The radio button is looked up on the first update and then cached, so later updates
            // reach the same visual. If the lookup yields no RadioButton, the text is dropped and
            // the lookup is retried on the next call.
            RadioButton item = null;

            Action<string> updateVisual = t =>
                                          {
                                              if (item == null)
                                              {
                                                  item = GetCurrentItemVisual() as RadioButton;
                                              }

                                              if (item != null)
                                              {
                                                  item.Content = t;
                                              }
                                          };

            // All three arguments are deferred factories, so the editor binds to whichever option
            // is current when the editor is built, not when the cell is made.
            return new OptionGroupCell(this,
                                       () => (FrameworkElement)Helper.ToVisual(Control),
                                       () => GetCurrentItemVisual(),
                                       () => new TextPropertyEditor(GetCurrentOption(), Option.TextProperty, GetCurrentItemTextBlock, Helper.ToVisual(Control), updateVisual));
        }

        public override bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager)
        {
            // The out value is assigned first because some paths below return without going
            // through the base call.
            activateManager = false;

            // Toggling only happens on a click into a manager that is already active and
            // positioned on a valid item; every other case gets the base click behavior.
            if (!alreadyActivated || !IsValidPosition())
            {
                return base.PerformClick(point, alreadyActivated, doTx, out activateManager);
            }

            var option = GetCurrentOption();
            // The option is captured at click time. A selected option is cleared directly, and an
            // unselected one is selected through the control.
            Action changeStateAction = () =>
            {
                if (option.IsSelected)
                {
                    option.IsSelected = false;
                }
                else
                {
                    Control.SelectItem(option);
                }
            };

            var itemVisual = Helper.ToVisual(option);
            // Without an ellipse named "normal" in the item's visual, there is nothing to toggle
            // and the base handling runs.
            var circle = FindInVisualTree<Ellipse>(itemVisual, "normal");
            if (circle != null)
            {
                // Hit results are scanned in order. Meeting the item's own visual before the
                // circle reports the click as unhandled and skips base handling. Only a hit on the
                // circle runs the toggle, inside a transaction.
                foreach (UIElement visual in Helper.VisualHitTest(point))
                {
                    if (visual == itemVisual)
                    {
                        return false;
                    }

                    if (visual == circle)
                    {
                        doTx(SR.TransactionSwitchCell, changeStateAction);
                        return true;
                    }
                }


            }
            return base.PerformClick(point, alreadyActivated, doTx, out activateManager);
        }

        protected override void ActiveCellHasChanged()
        {
        }

        protected override Option CreateItem()
        {
            return new Option
            {
                Text = "New Item"
            };
        }

        protected override void OnStateRestored(int oldState)
        {
        }

        private Option GetCurrentOption()
        {
            // CurrentState must be a valid index into Items. An empty group would fail here unless
            // GetEditor has inserted an item first.
            return Control.Items[CurrentState];
        }

        private ITextElement GetCurrentItemTextBlock()
        {
            // Wraps the TextBlock found inside the current option's visual so the editor can read
            // and place the text.
            return new TextBlockElement(FindInVisualTree<TextBlock>(Helper.ToVisual(GetCurrentOption())));
        }

        private class OptionGroupCell : Cell
        {
            private readonly OptionGroupCellManager _manager;

            public OptionGroupCell(OptionGroupCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder)
                : base(getOwnerControl, getCell, editorBuilder)
            {
                _manager = manager;
            }

            //this is necessary to make sure the option group has items before using it
            public sealed override IInlineEditor GetEditor(Action<string, Action> doTx)
            {
                if (_manager.Control.Items.Count == 0)
                {
                    // The insert runs as a transaction. CurrentState is then pointed at index 0
                    // and the visuals refreshed, so the base editor factory finds an option.
                    doTx(SR.TransactionInsertCell, () => _manager.Control.Items.Add(_manager.CreateItem()));
                    _manager.CurrentState = 0;
                    _manager.UpdateFakeItem();
                    NotifyCellVisualUpdated();
                }
                return base.GetEditor(doTx);
            }
        }
    }
}
