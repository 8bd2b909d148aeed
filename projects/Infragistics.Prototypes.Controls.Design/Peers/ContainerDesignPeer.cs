using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	///     Provides convenience methods for implementing <see cref="IResizePeer" /> and interaction logic on a design view.
	/// </summary>
	public class ContainerDesignPeer : IResizePeer
	{
		private readonly Model.Views.Container _container;

		/// <summary>
		///     Initializes a new instance of the <see cref="ContainerDesignPeer" /> class.
		/// </summary>
		/// <param name="container">The <see cref="Container" /> to wrap.</param>
		public ContainerDesignPeer(Model.Views.Container container)
		{
			_container = container;
		}

		/// <summary>
		///     Resets all ongoing interactions.
		/// </summary>
		public void Reset()
		{
		}

		/// <summary>
		///     Sets the bounds of the control this peer manages.
		/// </summary>
		/// <param name="oldBounds">The old bounds.</param>
		/// <param name="newBounds">The new bounds.</param>
		/// <param name="operation">The operation.</param>
		public void Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
		{
			// Writes onto the container itself, while GetBounds reads from its parent element.
			BoundsHelper.SetBounds(_container, newBounds);
		}

		/// <summary>
		///     Gets the bounds of the control this peer manages.
		/// </summary>
		public Bounds GetBounds()
		{
			// ParentElement must be set, and the box reported is the parent's.
			return BoundsHelper.GetBounds(_container.ParentElement);
		}
	}
}
