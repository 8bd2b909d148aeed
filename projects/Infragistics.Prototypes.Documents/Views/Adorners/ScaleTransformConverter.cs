namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Represents an <see cref="IValueConverter"/> object used to convert double values to uniform scale transformations.
    /// </summary>
    public class ScaleTransformConverter : IValueConverter
    {
        /// <summary>
        /// Converts a specified value to a uniform scale transformation.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source. Must be Double value.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The parameter to use.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The new value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a boxed double exactly. An int, a string or null throws here.
            double scaleFactor = (double)value;
            // Using one factor on both axes keeps the aspect ratio. For example, 1.5 turns a
            // 100×40 element into 150×60. Each call returns a new transform.
            return new ScaleTransform() { ScaleX = scaleFactor, ScaleY = scaleFactor };
        }

        /// <summary>
        /// Converts from target to source.
        /// </summary>
        /// <param name="value">The value produced by the binding target. Not supported.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The parameter to use.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Not implemented exception is thrown if this is called.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter only supports one-way bindings, because converting back always throws.
            throw new NotImplementedException();
        }
    }
}
