/*
 * One-way converter that upper-cases a string with the current culture and ignores the culture
 * argument. A null value becomes an empty string, and ConvertBack throws.
 */
namespace Infragistics.Prototypes.Updater.Extensions
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class UpperCaseConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string makes this cast throw.
            string valueString = (string)value;
            if (valueString == null)
            {
                return string.Empty;
            }

            return valueString.ToUpper();
        }
    }
}
