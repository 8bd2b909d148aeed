/*
 * Binding converter that supplies a picker part with the DateTime from a Data value, where the
 * parameter names the part by its DatePickerFormat name. The DateTime is returned when the format
 * is DateTime or matches the named part. It returns null otherwise and for any non-Data input.
 * ConvertBack returns the value unchanged.
 */
namespace Infragistics.Prototypes.IOS.Design.Editors
{
	using System;
	using System.Windows.Data;
	using global::System.Globalization;



	public class OptionalDateTimeToNullableDateTimeConverter : IValueConverter
	{



		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is OptionalDateTimeEditor.Data)
			{
				var dataValue = (OptionalDateTimeEditor.Data)value;
				if (dataValue.Format != Model.DatePickerFormat.DateTime)
				{
					if (Model.DatePickerFormat.Date.ToString() == parameter.ToString() && dataValue.Format == Model.DatePickerFormat.Date || Model.DatePickerFormat.Time.ToString() == parameter.ToString() && dataValue.Format == Model.DatePickerFormat.Time)
						return dataValue.DateTime;

					return null;
				}

				return dataValue.DateTime;
			}

			return null;
		}



		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
