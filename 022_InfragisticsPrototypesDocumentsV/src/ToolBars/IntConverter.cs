/*
 * Converts integers to and from text for property editing. Empty text becomes 0, text that
 * int.TryParse rejects raises FormatException, and non-string input yields null. ConvertTo formats
 * ints with the supplied culture and other values with their own ToString.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Globalization;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class IntConverter : TypeConverter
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
            string str = value as string;
            if (str != null)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return 0;
                }
                int num;
                // TryParse without a culture argument uses the current culture, so "42" gives 42,
                // while "4.2" or "abc" fall through to the throw.
                if (int.TryParse(str, out num))
                {
                    return num;
                }
                throw new FormatException();
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Only an int gets the culture-aware format.
                if (value is int)
                {
                    return ((int)value).ToString(culture);
                }
                return value.ToString();
            }
            return null;
        }
    }
}
