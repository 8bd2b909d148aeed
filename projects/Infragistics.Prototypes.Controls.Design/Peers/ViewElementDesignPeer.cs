using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// A basic peer for a view element.
	/// </summary>
	public class ViewElementDesignPeer : IResizePeer
	{
        /// <summary>
        /// The element whose bounds are rewritten on every resize; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly ViewElement _viewElement;
        /// <summary>
        /// Instantiates a new instance of the <see cref="ViewElementDesignPeer"/> class.
        /// </summary>
        /// <param name="viewElement"></param>
        public ViewElementDesignPeer(ViewElement viewElement)
        {
            _viewElement = viewElement;
        }

        /// <summary>
        /// The form the derived peers (items control, video player) are built with; protected, so the adapter registry
        /// (which takes the public constructor with the most parameters) keeps building this peer with the one above.
        /// </summary>
        protected ViewElementDesignPeer(ViewElement viewElement, IDesignManagerHelper helper, BootstrapBoxEditor editor)
            : this(viewElement)
        {
        }

        void IResizePeer.Reset() { }

        Bounds IResizePeer.GetBounds() { return this.GetBounds(); }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation) { this.Resize(oldBounds, newBounds, operation); }

        public virtual Bounds GetBounds() { return BoundsHelper.GetBounds(_viewElement); }

        public virtual void Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            // Only the new bounds are applied; the old bounds are ignored, so the element always
            // ends up exactly at the rectangle passed in.
            BoundsHelper.SetBounds(_viewElement, newBounds);
        }
	}
}
