/*
 * Converts between strings and int, short or double values. ConvertFrom turns any value into its
 * ToString text. ConvertTo parses that text into the requested numeric type, and returns null when
 * parsing fails or the type is not one of those three.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Models.PropertyEditor.Converters
{
    /// <summary>
    /// Provides a TypeConverter between string an basic numeric values.
    /// </summary>
    public class StringConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(int) || sourceType == typeof(short) || sourceType == typeof(double);
            
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(int) || destinationType == typeof(short) || destinationType == typeof(double);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value throws NullReferenceException here, and the culture argument is not
            // used.
            return value.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            int i;
            if (destinationType == typeof(int) && Int32.TryParse(value.ToString(), out i))
            {
                return i;
            }

            short s;
            if (destinationType == typeof(short) && Int16.TryParse(value.ToString(), out s))
            {
                return s;
            }

            double d;
            // Each branch tests the type and parses together, so "70000" requested as short fails
            // Int16.TryParse, matches no later branch and ends at null.
            if (destinationType == typeof(double) && Double.TryParse(value.ToString(), out d))
            {
                return d; 
            }

            return null;
        }
    }
}
