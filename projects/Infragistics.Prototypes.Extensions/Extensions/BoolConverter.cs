using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Maps any value to OnTrue, OnFalse or OnNull through GetBoolValue. The defaults return plain
    /// booleans.
    /// </summary>
    public class BoolConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the <see cref="BoolConverter"/> value returned when a <b>true</b> computation result has been retrieved
        /// from the converted value.
        /// </summary>
        public object OnTrue { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="BoolConverter"/> value returned when a <b>false</b> computation result has been retrieved
        /// from the converted value.
        /// </summary>
        public object OnFalse { get; set; }

        private object _onNull;
        /// <summary>
        /// Records whether OnNull was assigned. While it is unassigned, null input falls back to
        /// OnFalse.
        /// </summary>
        private bool _isOnNullSet;
        
        /// <summary>
        /// Gets or sets the <see cref="BoolConverter"/> value returned when a <b>null</b> computation result has been retrieved
        /// from the converted value. Default to <see cref="OnFalse"/>.
        /// </summary>
        public object OnNull
        {
            get { return _onNull; }
            set
            {
                _onNull = value;
                _isOnNullSet = true;
            }
        }

        public BoolConverter()
        {
            OnTrue = true;
            OnFalse = false;
            // Writes the field, not the property, so _isOnNullSet stays false. Null input then
            // follows OnFalse, including a later-changed OnFalse.
            _onNull = false;
            
            this.ParseBoolString = true;
        }

        /// <summary>
        /// Computes a bool value of the analysed value, supporting null.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <param name="parseBoolStr">Determines if a <see cref="bool"/> type value will be returned by parsing the value
        /// if the value type is a <see cref="String"/>.</param>
        /// <returns>The bool value of the analysed value, or <b>null</b> if the value is null. If the value
        /// is a <see cref="String"/> and <paramref name="parseBoolStr"/> is true, parses value via
        /// <see cref="Boolean.TryParse(string, out bool)"/>.</returns>
        public static bool? GetBoolValue(object value, CultureInfo culture, bool parseBoolStr)
        {
            if (value == null)
            {
                return null;
            }

            // Checks run in this order and the first match wins: bool, string, int, IConvertible,
            // ICollection, IEnumerable<object>, IEnumerable. Anything else counts as true.
            var type = value.GetType();
            if (type == typeof(bool))
            {
                return (bool)value;
            }

            if (type == typeof(string))
            {
                var str = (string)value;
                bool b;

                // An empty string is false. With parsing on, "True" or "false" in any case gives
                // its value. Any other non-empty text is true, including "false" when parsing is
                // off.
                if (string.IsNullOrEmpty(str))
                {
                    return false;
                }
                
                if (parseBoolStr && bool.TryParse(str, out b))
                {
                    return b;
                }

                return true;
            }

            if (type == typeof(int))
            {
                return (int)value != 0;
            }

            var ic = value as IConvertible;
            if (ic != null)
            {
                // Other numbers follow the nonzero rule, so 2.5 gives true. IConvertible types
                // with no boolean meaning, such as DateTime, throw InvalidCastException here.
                return ic.ToBoolean(culture);
            }

            // Collections count as true when non-empty. Count is read without enumerating.
            var c = value as ICollection;
            if (c != null)
            {
                return c.Count > 0;
            }

            var input = value as IEnumerable<object>;

            if (input != null)
            {
                return input.Any();
            }

            var enumerable = value as IEnumerable;
            if (enumerable != null)
            {

                // Only the first element is pulled, so lazy sequences are not enumerated further.
                var enumerator = enumerable.GetEnumerator();
                return enumerator.MoveNext();
            }

            return true;
        }

       
        public bool ParseBoolString { get; set;}

        #region IValueConverter Implementation

        #region Convert

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var result = GetBoolValue(value, culture, this.ParseBoolString);
            if (result.HasValue)
            {
                if (result.Value)
                {
                    return OnTrue;
                }

                return OnFalse;
            }
            
            // An explicitly assigned OnNull wins even when it was assigned null.
            if (this._isOnNullSet)
            {
                return OnNull;
            }

            return OnFalse;
        }

        #endregion // Convert

        #region ConvertBack

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // OnTrue and OnFalse are not reversed. The incoming value itself goes through
            // Convert.ToBoolean.
            if (targetType == typeof(bool))
            {
                return System.Convert.ToBoolean(value);
            }

            throw new NotSupportedException();
        }

        #endregion // ConvertBack

        #endregion // IValueConverter Implementation
    }
}
