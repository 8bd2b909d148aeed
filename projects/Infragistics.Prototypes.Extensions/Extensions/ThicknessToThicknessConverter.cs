/*
 * Widens every side of a Thickness by the converter parameter, read as a number; other values pass
 * through unchanged, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Grows a Thickness on every side by the converter parameter (a number; none adds nothing).
    /// </summary>
    public class ThicknessToThicknessConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Thickness))
                return value;
            var thickness = (Thickness)value;
            // The parameter is read with the invariant culture, so "2.5" works under any UI
            // culture; for example, (1,2,3,4) with parameter 2 gives (3,4,5,6).
            var delta = parameter == null ? 0d : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            return new Thickness(thickness.Left + delta, thickness.Top + delta, thickness.Right + delta, thickness.Bottom + delta);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
