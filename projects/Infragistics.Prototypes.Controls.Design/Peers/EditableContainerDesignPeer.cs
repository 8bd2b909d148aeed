using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// Resize peer for an editable container. A resize rescales its content through the viewbox
	/// services and moves the owner object to the new bounds.
	/// </summary>
	public class EditableContainerDesignPeer : IResizePeer
	{
		private readonly IEditableContainer _container;
		private readonly DataObject _containerAsDataObject;
		private readonly IViewboxServices _services;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditableContainerDesignPeer"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="helper">The helper.</param>
		public EditableContainerDesignPeer(IEditableContainer container, IDesignManagerHelper helper)
		{
			_container = container;
			// Bounds are read and written on this owner object, not on the container.
			_containerAsDataObject = container.Owner;
			_services = helper.GetService<IViewboxServices>();
		}

		void IResizePeer.Reset()
		{
			// No interaction state to cleanup yet...
		}

		void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
		{
			// Content size is recomputed only when the width or height changes. A pure move skips
			// this step, but the bounds below are still written.
			if (oldBounds.Width != newBounds.Width || oldBounds.Height != newBounds.Height)
			{
				_services.SetContentSizeForNewBounds(_container, oldBounds, newBounds);
			}

			// This underlying container's position on a viewbox also needs to be updated along with outer container resizes.
			// When the underlying container content size fits according to the viewbox size, 
			// everything is resized for 0,0 position of viewbox and needs to be fixed up with the updated bounds.
			BoundsHelper.SetBounds(_containerAsDataObject, newBounds);
		}

		Bounds IResizePeer.GetBounds()
		{
			return BoundsHelper.GetBounds(_containerAsDataObject);
		}
	}
}
