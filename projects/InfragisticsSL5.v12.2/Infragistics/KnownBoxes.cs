using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// Shared boxed values, so frequently used value types are boxed once.
	/// </summary>
	internal static class KnownBoxes
	{
		internal static readonly object FalseBox = false;
		internal static readonly object TrueBox = true;
		internal static readonly object VisibilityCollapsedBox = Visibility.Collapsed;
		internal static readonly object VisibilityVisibleBox = Visibility.Visible;
	}
}
