using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Controls.Primitives
{
    /// <summary>
    /// A <see cref="IValueConverter"/> that will convert a <see cref="Visibility.Collapsed"/> value when the source value is null or an empty string.
    /// </summary>
    public class EmptyToCollapsedConverter : IValueConverter
    {
        #region IValueConverter members

        /// <summary>
        /// Converts a value where null or an empty string will be converted to Visibility.Collapsed.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A Visibility value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null and the empty string collapse. Whitespace-only strings and any other
            // value, including 0 or false, give Visible.
            if (null == value || (value is string && string.IsNullOrEmpty(value as string)))
                return KnownBoxes.VisibilityCollapsedBox;

            // Every non-empty value, whatever its type, ends here.
            return KnownBoxes.VisibilityVisibleBox;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // always return unset
            return DependencyProperty.UnsetValue;
        }
        #endregion
    }
}
