using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	///     Provides convenience methods for implementing <see cref="IResizePeer" /> and interaction logic on a design view.
	/// </summary>
	public class ContentDesignPeer : IResizePeer
	{
		private readonly Content _content;

		/// <summary>
		///     Initializes a new instance of the <see cref="ContentDesignPeer" /> class.
		/// </summary>
		/// <param name="content">The <see cref="Content" /> to wrap.</param>
		public ContentDesignPeer(Content content)
		{
			_content = content;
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
			// The full bounds, position included, are written to the content.
			BoundsHelper.SetBounds(_content, newBounds);
		}

		/// <summary>
		///     Gets the bounds of the control this peer manages.
		/// </summary>
		Bounds IResizePeer.GetBounds()
		{
			// Always reports position 0,0 with the content's width and height, whatever position
			// Resize last wrote.
			return Bounds.Create(0, 0, _content.Width, _content.Height);
		}
	}
}
