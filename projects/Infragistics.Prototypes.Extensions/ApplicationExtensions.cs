using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes {
	/// <summary>
	/// Extension methods on the Silverlight Application object.
	/// </summary>
	public static class ApplicationExtensions {
		/// <summary>
		/// Enables the root visual of the application
		/// </summary>
		public static void EnableRootVisual(this Application obj) {
			// Any exception is swallowed, including the one from a null RootVisual.
			try {
				obj.RootVisual.SetValue(Control.IsEnabledProperty, true);
			} catch {
			}
		}
	}
}
