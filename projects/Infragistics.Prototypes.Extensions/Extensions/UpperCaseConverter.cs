using System;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Converts a string value to an upper-cased value.
    /// </summary>
    public class UpperCaseConverter : IValueConverter
    {
        #region IValueConverter Members

        #region ConvertBack

        /// <summary>
        /// Not supported. Throws a NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion //ConvertBack

        #region Convert

        /// <summary>
        /// Returns a string value that is the parameterized value upper-cased.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws InvalidCastException. Null becomes an empty string.
            string valueStr = (string)value;
            if (valueStr == null)
                return string.Empty;
            
            // ToUpper uses the current thread's culture, not the culture argument.
            return valueStr.ToUpper();
        }

        #endregion //Convert

        #endregion
    }
}
