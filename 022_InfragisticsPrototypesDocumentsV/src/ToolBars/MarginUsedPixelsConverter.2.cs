/*
 * WPF value converter that turns a pixel count into a Thickness with only a left margin; it
 * converts one way only, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Converts a number of pixels into a left margin.
    /// </summary>
    public class MarginUsedPixelsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double left;
            if (value == null)
            {
                left = 0d;
            }
            else if (value is double)
            {
                left = (double)value;
            }
            else
            {
                // Any other type must implement IConvertible or the cast throws; for example the
                // int 12 gives a Thickness of 12,0,0,0.
                left = ((IConvertible)value).ToDouble(culture);
            }

            return new Thickness(left, 0d, 0d, 0d);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
