/*
 * Value converter that turns a number into a Thickness with only the left side set, so a bound
 * value can drive a left margin. Null gives zero, and converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class MarginUsedPixelsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var result = 0d;
			if (value == null)
			{
				result = 0;
			}
			else if (value is double)
			{
				result = (double)value;
			}
			else
			{
				// Non-double values such as int or decimal go through IConvertible using the
				// binding culture.
				result = ((IConvertible)value).ToDouble(culture);
			}

			return new Thickness(result, 0, 0, 0);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
