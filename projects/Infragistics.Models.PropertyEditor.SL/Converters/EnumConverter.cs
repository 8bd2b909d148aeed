/*
 * Converts between strings and the values of one enum type given at construction, so enum
 * properties can be edited as text through the TypeConverter API.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Models.PropertyEditor.Converters
{
    public class EnumConverter : TypeConverter
    {
        Type _enumType;
        public EnumConverter(Type enumType)
        {
            _enumType = enumType;
        }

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
            if (typeof(Enum).IsAssignableFrom(_enumType))
            {
                // Parsing ignores case, so "left" and "Left" give the same member; if the stored
                // type is not an enum, null is returned instead.
                return Enum.Parse(_enumType, value.ToString(), true);
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Enum.GetName returns null for a value that matches no named member.
                return Enum.GetName(_enumType, value);
            }
            return null;
        }
    }
}
