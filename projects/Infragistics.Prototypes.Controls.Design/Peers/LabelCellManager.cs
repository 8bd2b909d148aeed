/*
 * Treats a label as one always-present editable cell: any click lands on it, its borders stay
 * hidden, and editing opens a label editor over the label's own visual.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Label = Infragistics.Prototypes.Model.Views.Controls.Label;
    using System.Windows.Controls;
    using System.Windows;

    public class LabelCellManager : CellManagerBase<Label, object>
    {
        public LabelCellManager(Label control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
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
        /// Accepts every point without touching state, because the label has only that one cell.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return true;
        }

        public override UIElement GetSingleTextElement()
        {
            return FindInVisualTree<TextBlock>(Helper.ToVisual(Control));
        }

        public override ICell GetCurrentCell()
        {
            // The owner control and the cell are both the label's visual. The editor accepts line
            // breaks, and the cell gets a fixed 10-unit thickness where other managers pass the
            // editor's edit padding.
            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control),
                () => (FrameworkElement)Helper.ToVisual(Control),
                () => new LabelEditor(Control, Helper.ToVisual(Control), Helper.ToVisual(Control))
                {
                    AcceptsReturn = true
                },
                 new Thickness(10.0));
        }

        protected override void OnStateRestored(object oldState)
        {
        }
    }
}
