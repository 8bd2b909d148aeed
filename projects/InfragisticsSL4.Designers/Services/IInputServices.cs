using System.Windows;
using System.Windows.Input;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// The service, providing various input-related data.
	/// </summary>
	public interface IInputServices
	{
		/// <summary>
		/// Switches keyboard focus to the default capture layer.
		/// </summary>
		/// <returns>True if default capture layer was found and focused.</returns>
		bool SwitchToDefaultCaptureLayer();

		/// <summary>
		/// Switches keyboard focus to the default capture layer and optionally sets focus to it.
		/// </summary>
		/// <param name="focus">True if layer should be focused.</param>
		/// <returns>True if default capture layer was found and new focus is set.</returns>
		bool SwitchToDefaultCaptureLayer(bool focus);

		/// <summary>
		/// Switches keyboard focus to the specified layer.
		/// </summary>
		/// <param name="layer">Layer where the focus should be switched.</param>
		/// <returns>True if requested layer was found and the focus was moved successfully.</returns>
		bool SwitchTo(ILayer layer);

		/// <summary>
		/// Switches keyboard focus to the specified layer and optionally sets the focus to it.
		/// </summary>
		/// <param name="layer">Layer where the focus should be switched to.</param>
		/// <param name="focus">True if the layer should be focused.</param>
		/// <returns>True if default capture layer was found and new focus is set.</returns>
		bool SwitchTo(ILayer layer, bool focus);

		/// <summary>
		/// Sets the focus to the capture layer.
		/// </summary>
		void SetFocus();

		/// <summary>
		/// Determines whether any key of the specified keyboard modifiers is pressed.
		/// </summary>
		/// <param name="modifiers">The modifiers to check.</param>
		/// <returns>
		/// True if any of the keys specified by the <i>modifiers</i> is pressed.
		/// </returns>		
		bool IsKeyboardModifierPressed(ModifierKeys modifiers);
	}
}
