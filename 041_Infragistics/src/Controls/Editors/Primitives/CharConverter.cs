using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Editors.Primitives
{
    /// <summary>
    /// XamMaskedEditor char converter class.
    /// </summary>
    public class CharConverter : TypeConverter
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
            // Only strings can be converted, e.g. attribute text from XAML.
            return sourceType == typeof(string);
        }
        #endregion // CanConvertFrom

        #region ConvertFrom

        /// <summary>
        /// Converts given value to a proper char value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value">An object, which should be converted</param>
        /// <returns>A converted object</returns>
        /// <exception cref="ArgumentException"/> thrown when the input parameter has incorrect syntax.
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string stringValue = value as string;
            // Exactly one character is required. A null, empty or longer string throws an
            // ArgumentException with a localized message, e.g. "_" gives '_' and "__" throws.
            if (stringValue == null || stringValue.Length != 1)
            {
                string message = XamMaskedEditor.GetString("LE_CharConverterRule");
                throw new ArgumentException(message);
            }
            return stringValue[0];
        } 
        #endregion // ConvertFrom
    }
}
