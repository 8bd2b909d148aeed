/*
 * Inverts a visibility binding: the value first goes through the platform's VisibilityConverter,
 * then anything it maps to Visible becomes Collapsed and every other result becomes Visible.
 */
using System.Windows;

namespace Infragistics.Prototypes.Extensions
{
    public class NotVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The target type, parameter and culture are passed on unchanged to the inner
            // converter.
            var visibility = (Visibility)new VisibilityConverter().Convert(value, targetType, parameter, culture);
            return visibility == Visibility.Visible
                       ? Visibility.Collapsed
                       : Visibility.Visible;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
