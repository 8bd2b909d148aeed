using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// A design peer for the viewbox.
	/// </summary>
	public class ViewboxDesignPeer: IResizePeer
	{
        /// <summary>
        /// Initializes an instance of the <see cref="ViewboxDesignPeer"/> class.
        /// </summary>
        /// <param name="viewbox"></param>
        private readonly Viewbox _viewbox;

        public ViewboxDesignPeer(Viewbox viewbox)
        {
            _viewbox = viewbox;
        }

        /// <summary>
        /// The new bounds are not written back to the model here; the viewbox is expected to size
        /// itself, so a call to this method leaves the element unchanged.
        /// </summary>
        void IResizePeer.Reset() { }

        Bounds IResizePeer.GetBounds() { return BoundsHelper.GetBounds(_viewbox); }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            // nothing here because this is automatically resized
        }
    }
}
