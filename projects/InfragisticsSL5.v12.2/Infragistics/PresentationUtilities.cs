using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>
	/// Element tree and input helpers.
	/// </summary>
	internal static class PresentationUtilities
	{
		internal static ModifierKeys GetCurrentModifierKeys()
		{
			return Keyboard.Modifiers;
		}

		internal static object GetElementWithKeyboardFocus()
		{
			return Keyboard.FocusedElement;
		}

		internal static DependencyObject GetTemplatedParent(FrameworkElement element)
		{
			return element.TemplatedParent;
		}

		/// <summary>
		/// True when <paramref name="ancestor"/> is above <paramref name="descendant"/> in the visual
		/// or logical tree.
		/// </summary>
		internal static bool IsAncestorOf(DependencyObject ancestor, DependencyObject descendant)
		{
			if (ancestor == null || descendant == null)
				return false;

			for (DependencyObject d = descendant; d != null; )
			{
				DependencyObject parent = d is Visual ? VisualTreeHelper.GetParent(d) : null;

				if (parent == null)
					parent = LogicalTreeHelper.GetParent(d);

				if (parent == ancestor)
					return true;

				d = parent;
			}

			return false;
		}
	}
}
