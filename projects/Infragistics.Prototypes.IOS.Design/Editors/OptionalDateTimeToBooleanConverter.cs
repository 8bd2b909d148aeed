/*
 * Binding converter that tells whether a picker part applies to a Data value, where the parameter
 * names the part by its DatePickerFormat name. A DateTime format enables both parts, and a Date or
 * Time format enables only the matching part. A Data with a null format gives false, and any
 * non-Data value gives true. ConvertBack returns the value unchanged.
 */
namespace Infragistics.Prototypes.IOS.Design.Editors
{
	using System;
	using System.Windows.Data;
	using global::System.Globalization;

	public class OptionalDateTimeToBooleanConverter : IValueConverter
	{


		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is OptionalDateTimeEditor.Data)
			{
				var dataValue = (OptionalDateTimeEditor.Data)value;
				if (dataValue.Format != Model.DatePickerFormat.DateTime)
				{
					if ((Model.DatePickerFormat.Date.ToString() == parameter.ToString() && dataValue.Format == Model.DatePickerFormat.Date)
						|| (Model.DatePickerFormat.Time.ToString() == parameter.ToString() && dataValue.Format == Model.DatePickerFormat.Time))
						return true;

					return false;
				}

				return true;
			}

			return true;
		}



		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
