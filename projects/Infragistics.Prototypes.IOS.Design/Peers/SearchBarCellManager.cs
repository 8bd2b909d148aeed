/*
 * Design-time cell manager for a SearchBar that exposes one always-present cell, the watermark
 * text of its SearchBox visual, with borders hidden. Editing opens a TextPropertyEditor bound to
 * the model TextBox.TextProperty, and typed text is copied live into the SearchBox's Text. Clicks
 * on an already active manager are hit-tested so that a hit on an element named Close clears the
 * search text inside a transaction.
 */
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls;
    using SearchBox = Infragistics.Prototypes.Controls.SearchBox;
    using SR = Infragistics.Prototypes.IOS.Design.SR;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Prototypes.Controls.Design.Peers;

    public class SearchBarCellManager : CellManagerBase<SearchBar, object>
    {
        public SearchBarCellManager(SearchBar control,
                                    IDesignManagerHelper helper,
                                    IControlDesignPeerFactory factory)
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
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The point is ignored; the single cell always counts as reached.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return true;
        }

        public override UIElement GetSingleTextElement()
        {
            return this.GetActiveTextBlock();
        }

        public TextBlock GetActiveTextBlock()
        {
            // Throws InvalidCastException if the visual is not a SearchBox; the watermark block is
            // what the editor measures and overlays.
            var visualSearchBox = (SearchBox)this.Helper.ToVisual(Control);
            return visualSearchBox.WatermarkTextBlock;
        }

        public override ICell GetCurrentCell()
        {
            // Captured by the update delegate and resolved on its first call, then reused.
            SearchBox visualSearchBox = null;
            Action<string> updateVisual = (t) =>
            {
                if (visualSearchBox == null)
                {
                    visualSearchBox = (SearchBox)Helper.ToVisual(Control);                    
                }
                visualSearchBox.Text = t;
            };
            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control),
                () => this.GetActiveTextBlock(),
                () =>
                {
                    // The model property comes from TextBox, applied here to the SearchBar
                    // control.
                    return new TextPropertyEditor(
                        Control,
                        Infragistics.Prototypes.Model.Views.Controls.TextBox.TextProperty,
                        () => new TextBlockElement(this.GetActiveTextBlock()),
                        Helper.ToVisual(Control),
                        updateVisual);
                });
        }

        public override bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager)
        {
            // Always false: a click on this control never asks for the manager to be activated.
            activateManager = false;
            // Before activation clicks are not handled here, so the Close button only works once
            // the manager is active.
            if (!alreadyActivated) return false;

            var ctrl = this.Helper.ToVisual(this.Control);

            // The walk stops at the first decisive element: reaching the control's own visual
            // returns false, and an element named Close clears the text and returns true. If the
            // hit list has Close before the control's visual, the click clears the text; if the
            // visual comes first, nothing happens.
            foreach (var elm in this.Helper.VisualHitTest(point))
            {
                if (elm == ctrl) return false;

                FrameworkElement fe = elm as FrameworkElement;
                if (fe != null && fe.Name == "Close")
                {
                    doTx(SR.ClickSearchBarCloseButton, () =>
                    {                        
                        // Clears to an empty string, not null, inside the transaction passed in by
                        // the caller.
                        this.Control.Text = string.Empty;
                    });
                    return true;
                }
            }
            return false;
        }

        protected override void OnStateRestored(object oldState)
        {
        }
    }
}
