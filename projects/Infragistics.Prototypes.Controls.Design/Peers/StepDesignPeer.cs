/*
 * Adapts a flow step to the resize interface: bounds are read from the step and written back onto
 * it through BoundsHelper, with no row or column logic.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    /// <summary>
    /// Flow steps take the new bounds directly; the old bounds are ignored.
    /// </summary>
    public class StepDesignPeer : IResizePeer
    {
        private readonly Step _step;

        public StepDesignPeer(Step step)
        {
            _step = step;
        }

        /// <summary>
        /// Nothing to reset, since the peer keeps no state between resize calls.
        /// </summary>
        void IResizePeer.Reset() { }

        Bounds IResizePeer.GetBounds() { return BoundsHelper.GetBounds(_step); }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            // The operation kind is also ignored.
            BoundsHelper.SetBounds(_step, newBounds);
        }
    }
}
