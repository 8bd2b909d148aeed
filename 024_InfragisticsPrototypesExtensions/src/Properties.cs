/*
 * Attached boolean that hides a UIElement by setting Opacity to 0 and turning off hit testing, so
 * it keeps its layout space, and restores Opacity 1 and hit testing when set back to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Extensions
{
	public class Properties
	{
		/// <summary>
		/// Because the default is true, an element that is never set keeps its own opacity, and the
		/// callback runs only when the value really changes.
		/// </summary>
		public static readonly DependencyProperty FakeVisibilityProperty = DependencyProperty.RegisterAttached(
			"FakeVisibility",
			typeof(bool), typeof(Properties), new PropertyMetadata(true, OnFakeVisibilityChanged));

		public static bool GetFakeVisibility(DependencyObject obj)
		{
			return (bool)obj.GetValue(FakeVisibilityProperty);
		}

		public static void SetFakeVisibility(DependencyObject obj, bool value)
		{
			obj.SetValue(FakeVisibilityProperty, value);
		}

		private static void OnFakeVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var elem = d as UIElement;
			if (elem != null)
			{
				var show = ((bool) e.NewValue);
				if (show == true)
				{
					elem.Opacity = 1;
					elem.IsHitTestVisible = true;
				}
				else
				{
					elem.Opacity = 0;
					elem.IsHitTestVisible = false;
				}
			}
		}
	}
}
