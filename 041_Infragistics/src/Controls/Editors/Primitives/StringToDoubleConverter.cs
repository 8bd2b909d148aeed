using System;
using System.Globalization;
using System.ComponentModel;

namespace Infragistics.Controls.Editors.Primitives
{
    /// <summary>
    /// XamMaskedEditor string to double converter class.
    /// </summary>
    public class StringToDoubleConverter : TypeConverter
    {
        #region CanConvertFrom

        /// <summary>
        /// Determines whether a given type can be converted to a string.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType">Type</param>
        /// <returns>True if the given type can be converted to string</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }
        #endregion // CanConvertFrom

        #region ConvertFrom

        /// <summary>
        /// Converts given value to a proper string value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value">An object, which should be converted</param>
        /// <returns>A converted object</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The culture argument is ignored. Invariant culture makes text such as "1.5" read the
            // same on every machine. A null value gives 0 and does not throw.
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        } 
        #endregion // ConvertFrom
    }
}
