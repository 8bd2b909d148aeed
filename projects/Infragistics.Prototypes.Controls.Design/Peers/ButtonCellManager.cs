/*
 * Exposes a button's caption as a single, always-current editable cell in the designer.
 * GetCurrentCell bundles factories for the button's visual, its inner TextBlock and a text editor
 * bound to the Text property. The editor's updates are written straight into the visual's Content.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Model.Views.Controls;

    using Button = Infragistics.Prototypes.Model.Views.Controls.Button;
    using TextBlock = System.Windows.Controls.TextBlock;

    public class ButtonCellManager : CellManagerBase<Button, object>
    {
        /// <summary>
        /// Copied into each editor when GetCurrentCell's editor factory runs; changing it affects
        /// only editors created afterwards.
        /// </summary>
        private bool _acceptsReturn = false;

        public ButtonCellManager(Button control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public bool AcceptsReturn
        {
            protected get { return this._acceptsReturn; }
            set { this._acceptsReturn = value; }
        }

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
        /// Reports success without moving anything, because the single cell is always the current
        /// one.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return true;
        }

        public override ICell GetCurrentCell()
        {
            System.Windows.Controls.Button visual = null;
            // Resolves the WPF button visual on the first edit and reuses it afterwards, then
            // shows the edited text as its Content. The visual must be a
            // System.Windows.Controls.Button, or the cast throws.
            Action<string> updateVisual = t =>
                {
                    if (visual == null)
                    {
                        visual = (System.Windows.Controls.Button)this.Helper.ToVisual(this.Control);
                    }

                    visual.Content = t;
                };
            return new Cell(
                    () => (FrameworkElement)this.Helper.ToVisual(this.Control),
                    this.GetTextBlock,
                    () =>
                    new TextPropertyEditor(
                        this.Control,
                        Button.TextProperty,
                        () => new TextBlockElement(this.GetTextBlock()),
                        this.Helper.ToVisual(this.Control),
                        updateVisual) { AcceptsReturn = this._acceptsReturn });
        }

        protected override void OnStateRestored(object oldState)
        {
        }

        /// <summary>
        /// Searches the button's visual for a TextBlock; both the cell and the editor's text
        /// element rely on it.
        /// </summary>
        protected TextBlock GetTextBlock()
        {
            return FindInVisualTree<TextBlock>(this.Helper.ToVisual(this.Control));
        }
    }
}
