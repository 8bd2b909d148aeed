using System;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection.Converters
{
    /// <summary>
    /// Converts a string value of an object to a Visibility value
    /// </summary>
    public class EmptyStringToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a string to a Visibility
        /// </summary>
        /// <param name="value">String value</param>
        /// <param name="targetType">Visibility</param>
        /// <param name="parameter">None</param>
        /// <param name="culture">Current culture</param>
        /// <returns>Visibility object</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hide the control if the string is null
            return (value == null || (string)value == string.Empty) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// One way string to visibility converter
        /// </summary>
        /// <param name="value">Default Value</param>
        /// <param name="targetType">Default Value</param>
        /// <param name="parameter">Default Value</param>
        /// <param name="culture">Default Value</param>
        /// <returns>Default Value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the value unchanged and does not map a Visibility back to a string. Convert
            // collapses on null or an empty string and throws on a non-string value. Use this
            // converter in one-way bindings only.
            return value;
        }
    }
}
