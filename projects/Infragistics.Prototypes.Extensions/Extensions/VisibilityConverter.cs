/*
 * Turns a bound value into a Visibility: null, false, empty strings, values that convert to false
 * and empty collections collapse, and anything else shows. The first matching type check wins, and
 * ConvertBack always gives null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace Infragistics.Prototypes.Extensions
{
	public class VisibilityConverter : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return Visibility.Collapsed;


			if (value is bool)
			{
				return (bool)value
					? Visibility.Visible
					: Visibility.Collapsed;
			}
			// Strings are tested before IConvertible, which would otherwise call ToBoolean on
			// them; here any non-empty text shows.
			var strVal = value as string;
			if (strVal != null)
			{
				return !string.IsNullOrEmpty(strVal)
					? Visibility.Visible
					: Visibility.Collapsed;
			}
			// Visibility is an enum and so is IConvertible; checking it first returns it unchanged
			// instead of passing it through ToBoolean.
			if (value is Visibility)
				return value;
			var convertible = value as IConvertible;
			if (convertible != null)
			{
				return convertible.ToBoolean(culture)
					   ? Visibility.Visible
					   : Visibility.Collapsed;
			}


			var collection = value as ICollection;
			if (collection != null)
				return collection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

			var uri = value as Uri;
			if (uri != null)
				return Visibility.Visible;

			return Visibility.Visible;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
