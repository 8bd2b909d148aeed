/*
 * Binding converter that shows an element only when the bound value is a SolidColorBrush whose
 * color is Colors.Transparent.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Prototypes.Extensions.Converters
{
    /// <summary>
    /// Returns <c>Visibility.Visible</c> if the supplied <c>SolidColorBrush</c> has a value of <c>Transparent</c>, and <c>Visibility.Collapsed</c> otherwise.
    /// </summary>
    public class TransparentBrushToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush brushValue = value as SolidColorBrush;
            // Color equality compares all four channels, so any other zero-alpha color gives
            // Collapsed, as do null and non-solid brushes.
            if (null != brushValue && brushValue.Color == Colors.Transparent)
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // No reverse conversion exists; null is returned for any input.
            return null;
        }

        #endregion
    }

}
