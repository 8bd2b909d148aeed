/*
 * Turns a bound border thickness or brush into the visibility of a dashed outline, showing the
 * outline only when the element has no visible border of its own. That means a zero thickness on
 * all four sides, or a solid brush that equals Colors.Transparent; any other value type gives
 * null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Commons.Converters
{
    /// <summary>
    /// This converter controls the visibility of the Rectangle that represents dashed strokes (shown around a control)
    /// </summary>
    public class DashedStrokeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Thickness)
            {
                var thickness = (Thickness)value;

                // Every side must be zero, so Thickness(0,0,0,1) collapses the outline.
                if (thickness.Left == 0 && thickness.Top == 0 && thickness.Right == 0 && thickness.Bottom == 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            if (value is SolidColorBrush)
            {
                var colorBrush = (SolidColorBrush)value;

                return (colorBrush.Color == Colors.Transparent) ? Visibility.Visible : Visibility.Collapsed;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
