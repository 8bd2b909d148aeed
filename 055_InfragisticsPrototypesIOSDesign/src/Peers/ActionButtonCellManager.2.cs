/*
 * Gives the design surface a single, always-present cell for an action button so that its text can
 * be edited in place. GetCurrentCell builds a Cell from three delegates: one for the button's
 * visual, one for the TextBlock inside it, and one for a text editor bound to the button's Text
 * property. The editor also receives a callback that pushes each new text into the visual. Moving
 * between positions and restoring state do nothing here, because there is only one cell.
 */
using System;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Design.Peers;
using Infragistics.Prototypes.Controls.Design.Interactivity;
using Infragistics.Prototypes.IOS.Model;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class ActionButtonCellManager : CellManagerBase<Model.ActionButton, object>
    {
        public ActionButtonCellManager(Model.ActionButton control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }
        public override bool HasCurrentCell
        {
            get { return true; }
        }
        public override bool HideCellBorders
        {
            get { return true; }
        }
        /// <summary>
        /// Returns true for any point without changing state, because the button has only one cell.
        /// </summary>
        public override bool MoveToPosition(Point point, System.Action<string, System.Action> doTx)
        {
            return true;
        }
        public override ICell GetCurrentCell()
        {
            ReplaceableContentControl mockControl = null;
            // The first time it runs, this callback resolves the visual and keeps it in
            // mockControl. Later updates reuse the same control instead of looking it up again.
            Action<string> updateVisual = t =>
            {
                if (mockControl == null)
                    mockControl = (ReplaceableContentControl)Helper.ToVisual(Control);
                mockControl.Text = t;
            };
            return new Cell(
                    () => (FrameworkElement)Helper.ToVisual(Control),
                    () => GetTextBlock(),
                    () => new TextPropertyEditor(
                        Control, Prototypes.Model.Views.Controls.Button.TextProperty,
                        () => new TextBlockElement(GetTextBlock()), Helper.ToVisual(Control), updateVisual, new Point()));
        }
        protected override void OnStateRestored(object oldState)
        {
        }
        /// <summary>
        /// The Cell and the editor's TextBlockElement both use this lookup, so they refer to the
        /// same TextBlock.
        /// </summary>
        private TextBlock GetTextBlock()
        {
            return FindInVisualTree<TextBlock>(Helper.ToVisual(Control));
        }
    }
}
