namespace Infragistics
{
    using System;
    using System.Text;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Globalization;
    using Infragistics.Controls.Editors;

    /// <summary>
    /// Internal class used to hold different min and max values related to 
    /// acceptable numeric types.
    /// </summary>
    internal class NumericType
    {
        /// <summary>
        /// Fixed per type by the constructor. The default limits are narrower than the type limits
        /// for float and double.
        /// </summary>
        private readonly System.Type _numberType;
        private readonly double _maxValue;
        private readonly double _minValue;
        private readonly long _precision;
        private readonly long _defaultPrecision;
        private readonly double _defaultMaxValue;
        private readonly double _defaultMinValue;
        /// <summary>
        /// Fixed to en-US, so MaxPositions does not depend on the current culture's number format.
        /// </summary>
        private readonly System.Globalization.NumberFormatInfo _numberFormat = new CultureInfo("en-US").NumberFormat;
        /// <summary>
        /// Any accepts signs, currency symbols, exponents, thousands separators and surrounding
        /// white space.
        /// </summary>
        private const NumberStyles Style = NumberStyles.Any;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericType"/> class.
        /// </summary>
        /// <param name="numericType">Type of the numeric.</param>
        public NumericType(Type numericType)
        {
            _numberType = numericType;
            if (numericType.Equals(typeof(short)))
            {
                _maxValue = short.MaxValue;
                _minValue = short.MinValue;
                _defaultMaxValue = _maxValue;
                _defaultMinValue = _minValue;
            }
            else if (numericType.Equals(typeof(int)))
            {
                _maxValue = int.MaxValue;
                _minValue = int.MinValue;
                _defaultMaxValue = _maxValue;
                _defaultMinValue = _minValue;
            }
            else if (numericType.Equals(typeof(long)))
            {
                _maxValue = long.MaxValue;
                _minValue = long.MinValue;
                _defaultMaxValue = _maxValue;
                _defaultMinValue = _minValue;
            }            
            else if (numericType.Equals(typeof(float)))
            {
                _maxValue = float.MaxValue;
                _minValue = float.MinValue;
                _precision = 6;
                _defaultPrecision = 2;
                // The default range is far smaller than float.MaxValue. It bounds the value only
                // when no explicit limit applies.
                _defaultMaxValue = 9E+14f;
                _defaultMinValue = -9E+14f;
                // Number of integer digits in the type's maximum. For float, about 3.4E38 written
                // with no exponent gives 39 characters.
                MaxPositions = _maxValue.ToString("0", _numberFormat).Length;
            }
            else if (numericType.Equals(typeof(Double)))
            {
                _maxValue = Double.MaxValue;
                _minValue = Double.MinValue;
                _precision = 15;
                _defaultPrecision = 2;
                _defaultMaxValue = 9E+19;
                _defaultMinValue = -9E+19;
                MaxPositions = _maxValue.ToString("0", _numberFormat).Length;
            }
            else
            {
                // Any other type, such as decimal or byte, is rejected when the object is built.
                string message = XamMaskedEditor.GetString("LE_AcceptableNumericTypes");
                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// Gets the static type descriptor for the type.
        /// </summary>
        public System.Type NumberType
        {
            get { return _numberType; }
        }

        /// <summary>
        /// Gets the name of the number type.
        /// </summary>
        public string Name
        {
            get { return _numberType.Name; }
        }

        /// <summary>
        /// Gets the max value related to the <see cref="T:NumericType"/>.
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
        }

        /// <summary>
        /// Gets the min value related to the <see cref="T:NumericType"/>.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
        }

        /// <summary>
        /// Gets the precision of the numeric type.
        /// </summary>
        public long Precision
        {
            get { return _precision; }
        }

        /// <summary>
        /// Gets the default precision of the numeric type.
        /// </summary>
        public long DefaultPrecision
        {
            get { return _defaultPrecision; }
        }

        /// <summary>
        /// Gets whether the Numeric type is a floating point number.
        /// </summary>
        public bool HasFloatPoint
        {
            // True only for float and double, because only those set a nonzero default precision.
            get { return DefaultPrecision > 0; }
        }

        /// <summary>
        /// Gets the default maximum value of the numeric type.
        /// </summary>
        public double DefaultMaxValue
        {
            get { return _defaultMaxValue; }
        }

        /// <summary>
        /// Gets the default minimum value of the numeric type.
        /// </summary>
        public double DefaultMinValue
        {
            get { return _defaultMinValue; }
        }

        /// <summary>
        /// Set only for float and double. Integer types leave it at 0.
        /// </summary>
        public Int32 MaxPositions { get; protected set; }

        /// <summary>
        /// Tries to convert the string <paramref name="s"/> to desired type.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="s">The string to be converted to bool.</param>
        /// <param name="result">The output variable to contain the string when the conversion was successful.</param>
        /// <returns><c>True</c> if the attempt to convert <paramref name="s"/> was successfull.</returns>
        public bool TryParse(CultureInfo culture, string s, out object result)
        {
            result = null;
            // Parsing uses the given culture, not the fixed en-US format used for MaxPositions.
            s = s.Replace(culture.NumberFormat.NumberGroupSeparator, string.Empty);
            bool success;
            if (this.NumberType.Equals(typeof(short)))
            {
                short output;
                success = short.TryParse(s, Style, culture, out output);
                result = output;
            }
            else if (this.NumberType.Equals(typeof(int)))
            {
                int output;
                success = int.TryParse(s, Style, culture, out output);
                result = output;
            }
            else if (this.NumberType.Equals(typeof(long)))
            {
                long output;
                success = long.TryParse(s, Style, culture, out output);
                result = output;
            }
            else if (this.NumberType.Equals(typeof(float)))
            {
                float output;
                success = float.TryParse(s, Style, culture, out output);
                result = output;
            }
            else if (this.NumberType.Equals(typeof(double)))
            {
                double output;
                success = double.TryParse(s, Style, culture, out output);
                result = output;
            }
            else
            {
                string message = XamMaskedEditor.GetString("LE_NotCorrectNumericType");
                throw new ArgumentException(message);               
            }

            return success;
        }
    }
}
