/*
 * Maps a string to Visibility for bindings: null or empty gives Collapsed and any other string
 * gives Visible, while ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection.Converters
{
    public class EmptyStringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null value that is not a string fails this cast with InvalidCastException.
            return (value == null || (string)value == string.Empty ? Visibility.Collapsed : Visibility.Visible);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
