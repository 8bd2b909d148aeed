/*
 * Binding converter that passes values through going forward; going back, a null, empty or
 * whitespace-only string becomes the double 0.0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.GUI
{
    public class ZeroToWhitespaceConverter: IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                // Non-string values and strings with content are returned unchanged.
                if (string.IsNullOrWhiteSpace(value as string)) return 0.0;
            }
            return value;
        }

        
    }
}
