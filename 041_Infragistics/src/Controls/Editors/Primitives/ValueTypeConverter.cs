using System;
using System.ComponentModel;
using System.Globalization;
using Infragistics.Controls.Editors;

namespace Infragistics.Controls.Editors.Primitives
{
    /// <summary>
    /// XamMaskedEditor value type converter class.
    /// </summary>
    public class ValueTypeConverter : TypeConverter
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
        /// <exception cref="ArgumentException"/> thrown when the input parameter has incorrect syntax
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value as string;
            // The text needs at least two characters and a ':' or '.' before the type name, e.g.
            // "sys:Int32" or "System.Double". Anything else throws with a localized message.
            if (string.IsNullOrEmpty(stringValue) || stringValue.Length <= 1 || (!stringValue.Contains(":") && !stringValue.Contains(".")))
            {
                string messageForSystem = XamMaskedEditor.GetString("LE_CorrectNumericTypeSyntax");
                throw new ArgumentException(messageForSystem);
            }

            // Dots become colons so both forms split at the same place: "System.Int32" becomes
            // "System:Int32".
            stringValue = stringValue.Replace(".", ":");
            // Only the text after the first separator is kept, e.g. "sys:Int32" gives "Int32".
            stringValue = stringValue.Substring(stringValue.IndexOf(":") + 1);

            // A string that ends at its first separator, such as "Int32:", leaves nothing to
            // resolve.
            if (stringValue.Length == 0)
            {
                string errorMessage = XamMaskedEditor.GetString("LE_CorrectNumericTypeSyntax");
                throw new ArgumentException(errorMessage);
            }
            // The "System." prefix means only types in the System namespace can be found. Passing
            // false makes GetType return null for an unknown name instead of throwing.
            stringValue = "System." + stringValue;
            Type type = Type.GetType(stringValue, false);

            // Only these five numeric types are accepted, so for example Decimal is rejected.
            if(type == null ||
                (!type.Equals(typeof(Int16)) &&
                !type.Equals(typeof(Int32)) &&
                !type.Equals(typeof(Int64)) &&
                !type.Equals(typeof(Single)) &&
                !type.Equals(typeof(Double))))
            {
                string message = XamMaskedEditor.GetString("LE_AcceptableNumericTypes");
                throw new ArgumentException(message);
            }



            return type;
        } 
        #endregion // ConvertFrom
    }
}
