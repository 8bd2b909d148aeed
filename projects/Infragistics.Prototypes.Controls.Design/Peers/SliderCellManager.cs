/*
 * Gives a slider no cells and hidden cell borders. On activation, it turns on the helper's
 * scrollbars over the slider's visual, using ThumbSize as the thumb size.
 */
using System;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Slider = Infragistics.Prototypes.Model.Views.Controls.Slider;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class SliderCellManager : CellManagerBase<Slider, object>
    {
        public SliderCellManager(Slider control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
            // The default is 16. ThumbSize is read on each Activate, so a later change only
            // applies at the next activation.
            ThumbSize = 16;
        }

        public int ThumbSize { get; set; }

        public override bool HasCurrentCell
        {
            get { return false; }
        }

        public override bool HideCellBorders
        {
            get { return true; }
        }

        public override bool MoveToPosition(System.Windows.Point point, Action<string, Action> doTx)
        {
            return false;
        }

        public override ICell GetCurrentCell()
        {
            return null;
        }

        public override void Activate()
        {
            base.Activate();

            var slider = (System.Windows.Controls.Slider)Helper.ToVisual(Control);
            // With no visual for the slider, activation skips the scrollbars.
            if (slider != null)
            {
                Helper.ActivateScrollbars(Control,
                                          x => (System.Windows.Controls.Slider) x,
                                          null,
                                          ThumbSize);
            }
        }

        protected override void OnStateRestored(object oldState)
        {
        }
    }
}
