/*
 * Turns a bound number into a uniform ScaleTransform, for one-way bindings only.
 */
using System;
using System.Windows.Media;

namespace Infragistics.Prototypes.DevTools
{
    public class ScaleTransformConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// A double of 0.5 gives ScaleX and ScaleY of 0.5. Anything else, including null or a boxed
        /// int, gives an identity transform.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double)
            {
                var d = (double)value;
                return new ScaleTransform { ScaleY = d, ScaleX = d };
            }
            else
                return new ScaleTransform();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
