using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// <see cref="System.Windows.Data.IValueConverter"/> implementation that provides true and 
    /// false values for converters.
    /// </summary>
    public class BoolConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// Gets or sets the value that is set on the target object when the condition is true.
        /// </summary>
        /// <value>The on true.</value>
        public object OnTrue { get; set; }

        /// <summary>
        /// Gets or sets the value that is set on the target object when the condition is false.
        /// </summary>
        /// <value>The on false.</value>
        public object OnFalse { get; set; }

        private object _onNull;
        /// <summary>
        /// Tracks whether OnNull was assigned, so an explicit OnNull of null is still returned for
        /// null input instead of falling back to OnFalse.
        /// </summary>
        private bool _isOnNullSet;

        /// <summary>
		/// Gets or sets the value that is set on the target object when the condition is null.
		/// </summary>
		/// <value>The on <c>null</c>.</value>
		public object OnNull 
        { 
            get 
            {
                return _onNull;
            }
            set 
            {
                _onNull = value;
                _isOnNullSet = true;
            }
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
		/// Initializes a new instance of the <see cref="BoolConverter"/> class.
		/// </summary>
		public BoolConverter()
        {
            OnTrue = true;
            OnFalse = false;
            // Assigns the field, not the property, so _isOnNullSet stays false and null input
            // keeps returning OnFalse until OnNull is set explicitly.
            _onNull = false;
        }

        #endregion // Constructor

        #region IConverter Members

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == value)
            {
                if (_isOnNullSet)
                    return OnNull;

                // With OnNull never set, null input follows OnFalse, so changing OnFalse also
                // changes the null result.
                return OnFalse;
            }

            var valueType = value.GetType();
            bool b;

            if (valueType == typeof(bool))
            {
                b = (bool)value;
            }
            else if (valueType == typeof(string)) // first check against `string`
            {                    
                // Strings are handled before IConvertible because string implements IConvertible,
                // and its ToBoolean throws FormatException on text other than "true" or "false".
                var s = (string)value;
                // Any text that bool.TryParse rejects counts as true, so "yes", "0" and an empty
                // string all give OnTrue.
                if (!bool.TryParse(s, out b))
                {
                    b = true;
                }
            }
            else if (value is IConvertible)
            {
                // Numeric types give true for any nonzero value; IConvertible types with no
                // boolean meaning, such as DateTime, throw InvalidCastException here.
                b = ((IConvertible)value).ToBoolean(culture);
            }
            else if (value is ICollection) // then `ICollection`..
            {
                // Count is read directly, so collections are not enumerated; an empty collection
                // gives false.
                b = ((ICollection)value).Count > 0;
            }
            else if (value is IEnumerable<Object>) // then `IEnumerable<T>`
            {
                b = ((IEnumerable<Object>)value).Any();
            }
            else if (value is IEnumerable) // then `IEnumerable`
            {
                // Only the first element is requested, so an empty sequence gives false.
                var enumerator = (value as IEnumerable).GetEnumerator();
                b = enumerator.MoveNext();
            }
            else
            {
                // Any other non-null object counts as true.
                b = true;
            }

            return b ? OnTrue : OnFalse;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
