using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Commons.Converters
{
    /// <summary>
    /// Converter used to not display transparent solid color brush
    /// </summary>
    public class SolidColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the default brush.
        /// </summary>
        /// <value>The default brush.</value>
        public SolidColorBrush DefaultBrush { get; set; }

        /// <summary>
        /// A null or non-SolidColorBrush value, and a fully transparent one, both yield
        /// DefaultBrush, so the bound property gets DefaultBrush (possibly null) instead of an
        /// invisible brush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            if (brush == null)
            {
                return this.DefaultBrush;
            }

            // Only exact Colors.Transparent is replaced; a brush with zero alpha but other RGB
            // channels passes through unchanged.
            if (brush.Color == Colors.Transparent)
            {
                return this.DefaultBrush;
            }

            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
