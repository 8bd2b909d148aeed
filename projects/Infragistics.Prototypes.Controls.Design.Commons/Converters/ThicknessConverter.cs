using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Controls.Design.Commons.Converters
{
    /// <summary>
    /// This converter increases each side of a Thickness struct by a value
    /// or decreases each side by a value
    /// </summary>
    public class ThicknessConverter : IValueConverter
    {
        /// <summary>
        /// Added to every side; a negative value shrinks it. For example, Delta = -1 turns 2,2,2,2
        /// into 1,1,1,1, and 0 into -1.
        /// </summary>
        public int Delta { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing assumes the bound value is a Thickness; any other type, including null,
            // throws here.
            Thickness thickness = (Thickness)value;
            return new Thickness(thickness.Left + Delta, thickness.Top + Delta, thickness.Right + Delta, thickness.Bottom + Delta);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
