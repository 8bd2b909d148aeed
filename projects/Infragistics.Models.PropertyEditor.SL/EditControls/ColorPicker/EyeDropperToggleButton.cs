using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Models.PropertyEditor.EditControls.ColorPicker
{
	/// <summary>
	/// A special type of toggle button used in the design of the <see cref="EyeDropper"/> control.
	/// </summary>
	public class EyeDropperToggleButton : ToggleButton
	{
		/// <summary>
		/// Called when a user pressed a key.
		/// </summary>
		/// <param name="e">An instance of <see cref="KeyEventArgs"/>.</param>
		protected override void OnKeyDown( KeyEventArgs e )
		{
			// Don't allow the spacebar to fire a Click event.
		}

		/// <summary>
		/// Called when a user releases a key.
		/// </summary>
		/// <param name="e">An instance of <see cref="KeyEventArgs"/>.</param>
		protected override void OnKeyUp( KeyEventArgs e )
		{
			// Don't allow the spacebar to fire a Click event.
		}
	}
}
