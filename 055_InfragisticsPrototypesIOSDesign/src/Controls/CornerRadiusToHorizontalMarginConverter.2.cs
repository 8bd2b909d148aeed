/*
 * Turns a CornerRadius into a Thickness. Its left and right come from the top corner radii, or
 * from the bottom ones when UseBottomValues is set, and its top and bottom are the fixed margins.
 * Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	public class CornerRadiusToHorizontalMarginConverter : IValueConverter
	{
		public bool UseBottomValues { get; set; }
		public int TopMargin { get; set; }
		public int BottomMargin { get; set; }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any value that is not a CornerRadius throws here.
			var cornerRadiusValue = (CornerRadius)value;

			// Example: TopLeft 8, TopRight 4, TopMargin 2, BottomMargin 0 give Thickness(8, 2, 4,
			// 0).
			return UseBottomValues
				? new Thickness(cornerRadiusValue.BottomLeft, TopMargin, cornerRadiusValue.BottomRight, BottomMargin)
				: new Thickness(cornerRadiusValue.TopLeft, TopMargin, cornerRadiusValue.TopRight, BottomMargin);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
