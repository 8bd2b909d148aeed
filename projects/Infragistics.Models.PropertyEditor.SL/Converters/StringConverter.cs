/*
 * Converts between strings and the numeric types int, short and double. Any value converts to a
 * string through ToString, and converting out parses the value's text into the requested type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Models.PropertyEditor.Converters
{
    public class StringConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Conversion is reported only from these three numeric types, although ConvertFrom
            // itself calls ToString on whatever it is given.
            return sourceType == typeof(int) || sourceType == typeof(short) || sourceType == typeof(double);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(int) || destinationType == typeof(short) || destinationType == typeof(double);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            int i;
            // Each branch applies only when the destination matches and the text parses, so "12"
            // to short gives 12, while "1.5" to int falls through every branch and returns null.
            if (destinationType == typeof(int) && int.TryParse(value.ToString(), out i))
            {
                return i;
            }

            short s;
            if (destinationType == typeof(short) && short.TryParse(value.ToString(), out s))
            {
                return s;
            }

            double d;
            if (destinationType == typeof(double) && double.TryParse(value.ToString(), out d))
            {
                return d;
            }

            return null;
        }
    }
}
