using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Turns a scroll bar's Maximum into its Visibility: the bar shows only while there is
    /// something to scroll, that is while Maximum is above zero.
    /// </summary>
    public class ScrollBarVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double maximum = value == null ? 0d : System.Convert.ToDouble(value, culture);
            return maximum > 0d ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back always throws.
            throw new NotSupportedException();
        }
    }
}
