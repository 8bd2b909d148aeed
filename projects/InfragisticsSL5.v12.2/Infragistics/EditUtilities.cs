/*
 * Defines an attached nullable bool, IsInEditMode, that the Get and Set helpers read and write on
 * any DependencyObject. It defaults to null, so an unset value stays distinct from false.
 */
using System.Windows;

namespace Infragistics
{
	internal static class EditUtilities
	{
		#region IsInEditMode Property

		internal static bool? GetIsInEditMode(DependencyObject d)
		{
			return (bool?)d.GetValue(IsInEditModeProperty);
		}

		internal static void SetIsInEditMode(DependencyObject d, bool? value)
		{
			d.SetValue(IsInEditModeProperty, value);
		}

		internal static readonly DependencyProperty IsInEditModeProperty =
			DependencyProperty.RegisterAttached(
			"IsInEditMode",
			typeof(bool?), typeof(EditUtilities),
			new PropertyMetadata((bool?)null));

		#endregion
	}
}
