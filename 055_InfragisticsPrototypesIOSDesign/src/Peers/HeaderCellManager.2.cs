/*
 * Design-time cell manager that treats a Header model control as one text cell that is always
 * present. GetCurrentCell builds a cell whose editor writes to Header.TextProperty and copies
 * typed text into the header's ContentControl visual. GetTextBlock supplies the TextBlock that the
 * editor works over, and mouse positioning and state restoration do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class HeaderCellManager : CellManagerBase<Header, object>
    {
        #region Constructor

        public HeaderCellManager(Header control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Reports a cell at all times, so callers never see an empty state for this control.
        /// </summary>
        public override bool HasCurrentCell
        {
            get 
            {
                return true;
            }
        }

        public override bool HideCellBorders
        {
            get
            {
                return true;
            }
        }

        public override UIElement GetSingleTextElement()
        {
            return this.GetTextBlock();
        }

        /// <summary>
        /// Ignores the point and never runs the transaction callback; with a single cell, every
        /// position counts as valid.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return true;
        }

        public override Prototypes.Controls.Design.ICell GetCurrentCell()
        {
            // Resolved on first use by updateVisual rather than here, then cached in the closure
            // for later calls; the cast requires the header's visual to be a ContentControl.
            ContentControl contentControl = null;
            Action<string> updateVisual = t =>
            {
                if (contentControl == null)
                {
                    contentControl = (ContentControl)this.Helper.ToVisual(this.Control);
                }

                contentControl.Content = t;
            };

            // The cell takes factories rather than values, so the visual, the TextBlock and the
            // editor are looked up only when the cell asks for them; the editor's text box padding
            // is set to zero.
            return new Prototypes.Controls.Design.Cell(() => (FrameworkElement)this.Helper.ToVisual(this.Control),
                this.GetTextBlock, () => new TextPropertyEditor(this.Control, Header.TextProperty, () => new Prototypes.Controls.Design.Editors.TextBlockElement(this.GetTextBlock()), this.Helper.ToVisual(this.Control), updateVisual) { TextBoxPadding = 0 });
        }

        protected override void OnStateRestored(object oldState)
        {
        }

        #endregion

        protected TextBlock GetTextBlock()
        {
            // Returns whatever TextBlock FindInVisualTree finds under the header's visual; both
            // the cell and the editor depend on it.
            return FindInVisualTree<TextBlock>(this.Helper.ToVisual(this.Control));
        }
    }
}
