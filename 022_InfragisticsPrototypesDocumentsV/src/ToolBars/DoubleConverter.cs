/*
 * Converts doubles to and from text using the invariant culture in both directions, so "2.5" reads
 * as two and a half and writes back the same whatever the supplied culture. ConvertFrom parses
 * value.ToString(), so malformed text throws FormatException, and ConvertTo casts the value to
 * double, so any other type throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Globalization;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class DoubleConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);           
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return Double.Parse(value.ToString(), CultureInfo.InvariantCulture);  
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return ((double)value).ToString(CultureInfo.InvariantCulture);
        }
    }
}
