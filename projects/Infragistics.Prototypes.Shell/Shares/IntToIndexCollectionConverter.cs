namespace Infragistics.Prototypes.Shell.Shares
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Data;

    /// <summary>
    /// Turns a count into the indexes 0 to count - 1, so an items control makes one entry per
    /// index. For example, 3 gives 0, 1, 2. A count of zero or less gives an empty sequence.
    /// </summary>
    public class IntToIndexCollectionConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int. The cast throws on null or any other type.
            return GetIndexes((int)value);
        }

        /// <summary>
        /// This is an iterator, so the indexes are produced lazily and regenerated on each
        /// enumeration.
        /// </summary>
        private IEnumerable GetIndexes(int count)
        {
            for (var i = 0; i < count; ++i)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only.
            throw new NotSupportedException();
        }
    }
}
