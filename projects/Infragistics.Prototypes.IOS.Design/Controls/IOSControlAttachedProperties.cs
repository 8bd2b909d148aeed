/*
 * Stores a gradient-style value on any dependency object, read and written through a static getter
 * and setter pair.
 */
using System.Windows;

using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	/// <summary>
	/// Attached property so templates can choose a gradient style per element; unset elements read
	/// GradientType.None.
	/// </summary>
	public static class IOSControlAttachedProperties
	{
		/// <summary>
		/// The registered name must stay "GradientType" so that XAML can resolve the attached
		/// property to the GetGradientType and SetGradientType accessors.
		/// </summary>
		public static readonly DependencyProperty GradientTypeProperty = DependencyProperty.RegisterAttached("GradientType",
			typeof(GradientType), typeof(IOSControlAttachedProperties), new PropertyMetadata(GradientType.None));

		public static GradientType GetGradientType(DependencyObject obj)
		{
			// The cast holds because the property is registered with the GradientType type.
			return (GradientType)obj.GetValue(GradientTypeProperty);
		}

		public static void SetGradientType(DependencyObject obj, GradientType value)
		{
			obj.SetValue(GradientTypeProperty, value);
		}
	}
}
