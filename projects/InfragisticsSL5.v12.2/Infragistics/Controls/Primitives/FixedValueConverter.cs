using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Infragistics.Controls.Primitives
{
    /// <summary>
    /// A <see cref="IValueConverter"/> that maps a single specific source value with a destination value.
    /// </summary>
    public class FixedValueConverter : ValueConverterBase
    {
        /// <summary>
        /// A private sentinel distinct from null, so that null can be a real source or destination
        /// value.
        /// </summary>
        private static readonly object UnsetValue = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedValueConverter"/> class.
        /// </summary>
        public FixedValueConverter()
        {
            // initialize the unset value
            this.SourceValue = FixedValueConverter.UnsetValue;
        }

        /// <summary>
        /// Returns/sets the source value which indicates when this converter should attempt to return a given destination value
        /// </summary>
        public object SourceValue { get; set; }

        /// <summary>
        /// Returns/sets the value that should be returned by this converter when the source value matches the <see cref="SourceValue"/> specified.
        /// </summary>
        public object DestinationValue { get; set; }

        /// <summary>
        /// Convert passes (SourceValue, DestinationValue) and ConvertBack passes them swapped.
        /// DestinationValue is never set to the sentinel, so the first check only fires in
        /// ConvertBack when SourceValue is unset. Example: with Source "A" and Destination Visible,
        /// Convert("A") gives Visible and Convert("B") gives UnsetValue. With Source unset, Convert
        /// returns Visible for every input.
        /// </summary>
        private static object ConvertHelper(object value, Type targetType, object parameter, CultureInfo culture, object source, object destination)
        {
            // if the destination isn't set than we have no work to do
            if (FixedValueConverter.UnsetValue == destination)
                return DependencyProperty.UnsetValue;

            // otherwise the destination value is set and if the source isn't set then
            // we treat as a generic converter
            if (FixedValueConverter.UnsetValue == source ||
                object.Equals(source, value))
            {
                // if the source is not set then we will always return the destination
                // otherwise we should only do so if the current property value matches
                return destination;
            }

            // return unset
            return DependencyProperty.UnsetValue;
        }

        #region ValueConverterBase members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is either DestinationValue or UnsetValue, never a transformed value.
            return ConvertHelper(value, targetType, parameter, culture, this.SourceValue, this.DestinationValue);
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Maps DestinationValue back to SourceValue. Any other value gives UnsetValue.
            return ConvertHelper(value, targetType, parameter, culture, this.DestinationValue, this.SourceValue);
        }
        #endregion
    }
}
