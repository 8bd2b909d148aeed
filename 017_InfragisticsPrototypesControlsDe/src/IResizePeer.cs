using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// A design peer that controls the logic of a control resizing.
	/// </summary>
	public interface IResizePeer
	{
		/// <summary>
		/// Called when the control has been resized.
		/// </summary>
		/// <param name="oldBounds">The previous bounds.</param>
		/// <param name="newBounds">The new bounds.</param>
		void Resize(Bounds oldBounds, Bounds newBounds);
	}
}
