/*
 * Treats an action button as a single editable cell: it always has a current cell, hides cell
 * borders and accepts any move. The cell's editor edits the button's Text property through the
 * first TextBlock in the button's visual, and pushes typed text to the button's
 * ReplaceableContentControl visual as it changes.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Button = Infragistics.Prototypes.Model.Views.Controls.Button;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class ActionButtonCellManager : CellManagerBase<ActionButton, object>
    {
        public ActionButtonCellManager(ActionButton control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override bool HasCurrentCell
        {
            get
            {
                return true;
            }
        }

        public override bool HideCellBorders
        {
            get { return true; }
        }

        /// <summary>
        /// Every point is accepted and no state changes, since the button has only one cell.
        /// </summary>
        public override bool MoveToPosition(Point point, System.Action<string, System.Action> doTx)
        {
            return true;
        }

        public override ICell GetCurrentCell()
        {
            ReplaceableContentControl mockControl = null;
            // The visual is looked up on the first update and cached; the cast requires the
            // button's visual to be a ReplaceableContentControl.
            var updateVisual = new System.Action<string>(t =>
            {
                if (mockControl == null)
                {
                    mockControl = (ReplaceableContentControl)Helper.ToVisual(Control);
                }
                mockControl.Text = t;
            });
            return new Cell(() => (FrameworkElement)Helper.ToVisual(Control), GetTextBlock,
                () =>
                {
                    return new TextPropertyEditor(Control, Button.TextProperty,
                        () => new TextBlockElement(GetTextBlock()), Helper.ToVisual(Control),
                        updateVisual);
                });
        }

        protected override void OnStateRestored(object oldState)
        {
        }

        /// <summary>
        /// Searches from the button's visual and returns the TextBlock it finds, which the cell and
        /// editor both use as the edited element.
        /// </summary>
        private TextBlock GetTextBlock()
        {
            return FindInVisualTree<TextBlock>(Helper.ToVisual(Control));
        }
    }
}
