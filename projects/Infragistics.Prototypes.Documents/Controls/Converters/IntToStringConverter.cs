/*
 * Converts an int to a culture-invariant string and back, so 1234 becomes "1234" without group
 * separators.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Controls.Converters
{
    public class IntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value).ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // int.Parse throws on text that is not a plain integer, such as "" or "1,234".
            return int.Parse((string)value, CultureInfo.InvariantCulture);
        }
    }
}
