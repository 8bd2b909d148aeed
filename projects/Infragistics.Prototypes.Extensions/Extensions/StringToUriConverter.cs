/*
 * Binding converter between strings and System.Uri values that accepts relative as well as
 * absolute addresses.
 */
using System;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Converts a string to a System.Uri object
    /// </summary>
    public class StringToUriConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var str = value as string;
            // Null or non-string input gives null; a malformed string makes the Uri constructor
            // throw.
            if (str == null)
                return null;
            else
                return new Uri(str, UriKind.RelativeOrAbsolute);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            var uri = value as Uri;
            // Values that aren't a Uri still come back as text through their own ToString.
            if (uri == null)
                return value.ToString();
            else
                return uri.ToString();
        }
    }
}
