/*
 * Converts a bound value by looking it up, or its runtime type, in a Map, trying base types when
 * the key is a Type. Otherwise it returns either the input or DefaultValue, and conversion back is
 * not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Content written inside the converter element in XAML is assigned to Map.
    /// </summary>
    [ContentProperty("Map")]
    public class MapConverter : IValueConverter
    {
        public Map Map { get; set; }

        public object DefaultValue { get; set; }

        public object ValueWhenNull { get; set; }

        public bool UseKeyAsDefaultValue { get; set; }

        public bool UseValueTypeAsKey { get; set; }

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A null ValueWhenNull means no override, so null input skips the map and falls through to the default value.
            if (value == null && ValueWhenNull != null)
            {
                return ValueWhenNull;
            }

            object key;
            if (UseValueTypeAsKey)
            {
                key = value != null ? (object)value.GetType() : null;
            }
            else
            {
                key = value;
            }

            object mapped;
            // A null key skips the lookup, so null input without ValueWhenNull ends at the
            // fallbacks.
            if (key != null && Map.TryGetValue(key, out mapped))
            {
                return mapped;
            }

            // When the key is a Type, its base classes are tried from the nearest upward. With
            // UseValueTypeAsKey, a Button value matches a Control entry when Button itself has
            // none.
            var type = key as System.Type;
            if (type != null)
            {
                type = type.BaseType;
                while (type != null)
                {
                    if (Map.TryGetValue(type, out mapped))
                    {
                        return mapped;
                    }

                    type = type.BaseType;
                }
            }

            if (UseKeyAsDefaultValue)
            {
                return value;
            }

            return DefaultValue;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
