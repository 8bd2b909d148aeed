/*
 * Design-time cell manager for a Header control that always exposes exactly one cell, the header's
 * text, with cell borders hidden. The cell finds a TextBlock in the header's visual for display
 * and, when edited, opens a TextPropertyEditor bound to Header.TextProperty whose live updates
 * write the typed text into the header's ContentControl visual.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class HeaderCellManager : CellManagerBase<Header, object>
    {
        public HeaderCellManager(Header control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        /// <summary>
        /// A current cell always exists, so callers may call GetCurrentCell without checking.
        /// </summary>
        public override bool HasCurrentCell
        {
            get { return true; }
        }

        public override bool HideCellBorders
        {
            get { return true; }
        }

        public override UIElement GetSingleTextElement()
        {
            return this.GetTextBlock();
        }

        /// <summary>
        /// The point is ignored: with one cell, any position counts as a successful move.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return true;
        }

        public override ICell GetCurrentCell()
        {
            // Captured by the update delegate and filled on its first call, so the visual lookup
            // happens once per cell rather than on every keystroke.
            ContentControl contentControl = null;
            Action <string> updateVisual = (t) =>
            {
                if (contentControl == null)
                {
                    contentControl = (ContentControl)Helper.ToVisual(Control);
                }
                // Puts the typed text straight into the visual so it shows while editing, before
                // anything is written to the model.
                contentControl.Content = t;
            };
            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control),
                () => this.GetTextBlock(),
                () =>
                {
                    // Zero text-box padding so the editing box lines up with the header's text
                    // block.
                    return new TextPropertyEditor(
                        Control,
                        Header.TextProperty,
                        () => new TextBlockElement(GetTextBlock()),
                        Helper.ToVisual(Control),
                        updateVisual ) { TextBoxPadding = 0 };
                    
                },
                new Thickness( 0 ));
        }

        protected override void OnStateRestored(object oldState)
        {
        }

        protected TextBlock GetTextBlock()
        {
            // The TextBlock is searched for in the header's visual tree, so it is found again on
            // each call.
            return FindInVisualTree<TextBlock>(Helper.ToVisual(Control));
        }
    }
}
