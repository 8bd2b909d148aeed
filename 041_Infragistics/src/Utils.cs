/*
 * Shared helpers for the mask code. They provide the ordered list of mask element types that
 * MaskManager tries when parsing a mask, and numeric defaults. They also extract time and date
 * separators from culture patterns and build digit masks with group separators.
 */
using System;
using System.Collections.Generic;


namespace Infragistics
{
    internal static class Utils
    {
       #region Constants

        public const int SinglePrecision = 6;
        public const int DoublePrecision = 15;
        public const int DefaultPrecision = 2;

        public const float DefaultSingleMaxValue = 9.0E+14f;
        public const float DefaultSingleMinValue = -9.0E+14f;
        public const double DefaultDoubleMaxValue = 9.0E+19;
        public const double DefaultDoubleMinValue = -9.0E+19;

        #endregion // Constants

        #region Members

        /// <summary>
        /// Created on the first read of MaskTypes and reused afterwards.
        /// </summary>
        private static List<Type> _maskTypes;
        private static Type _defaultNumericType = typeof(double);

        #endregion // Members

        #region Properties

        #region Public

        #region MaskTypes
        /// <summary>
        /// The order is significant because MaskManager takes the first type whose ContainsMask
        /// matches. MaskLetterRequired is tried before MaskLetterOptional. MaskLiteral accepts any
        /// character and must stay last; any type added after it could never be reached.
        /// </summary>
        public static List<Type> MaskTypes
        {
            get
            {
                if (_maskTypes == null)
                {
                    _maskTypes = new List<Type>();
                    _maskTypes.Add(typeof(MaskLetterRequired));
                    _maskTypes.Add(typeof(MaskLetterOptional));
                    _maskTypes.Add(typeof(MaskNumberRequired));
                    _maskTypes.Add(typeof(MaskNumberOptional));
                    _maskTypes.Add(typeof(MaskAlphanumericRequired));
                    _maskTypes.Add(typeof(MaskAlphanumericOptional));
                    _maskTypes.Add(typeof(MaskSymbolRequired));
                    _maskTypes.Add(typeof(MaskSymbolOptional));
                    _maskTypes.Add(typeof(MaskToUpperCase));
                    _maskTypes.Add(typeof(MaskToLowerCase));
                    _maskTypes.Add(typeof(MaskEscape));
                    _maskTypes.Add(typeof(MaskHexadecimalUpperCaseRequired));
                    _maskTypes.Add(typeof(MaskHexadecimalLowerCaseRequired));
                    _maskTypes.Add(typeof(MaskLiteralDecimalSeparator));
                    _maskTypes.Add(typeof(MaskLiteralThousandsSeparator));
                    _maskTypes.Add(typeof(MaskLiteralTimeSeparator));
                    _maskTypes.Add(typeof(MaskLiteralDateSeparator));
                    _maskTypes.Add(typeof(MaskLiteralCurrencySymbol));
                    _maskTypes.Add(typeof(MaskNumberOrSignOptional));
                    _maskTypes.Add(typeof(MaskSignOptional));
                    _maskTypes.Add(typeof(MaskLiteral));
                }

                return _maskTypes;
            }
        }
        #endregion //MaskTypes

        #region DefaultNumericType
        public static Type DefaultNumericType
        {
            get
            {
                return _defaultNumericType;
            }
        }
        #endregion // DefaultNumericType

        #region DefaultMaxValue

        public static double DefaultMaxValue
        {
            get 
            { 
                return DefaultDoubleMaxValue;
            }
        }
        #endregion //DefaultMaxValue 
  
        #region DefaultMinValue
        
        public static double DefaultMinValue
        {
            get 
            { 
                return DefaultDoubleMinValue;
            } 
        }
        #endregion //DefaultMinValue

        #endregion // Public

        #endregion // Properties

        #region Methods

        #region Public

        #region GetTimeSeparator
        /// <summary>
        /// Returns the first character of a time pattern that is not H, h, M, m, S or s, or ":"
        /// when there is none. "HH.mm" gives ".", "HHmm" gives ":", and "h:mm tt" gives ":" because
        /// the colon comes before any other character.
        /// </summary>
        public static string GetTimeSeparator(string input)
        {
            string result = ":";

            foreach (char c in input)
            {
                switch (c)
                {
                    // ignore the masks itself
                    case 'H':
                    case 'h':
                    case 'M':
                    case 'm':
                    case 'S':
                    case 's':
                        continue;
                    default:
                        return c.ToString();
                }
            }

            return result;
        }
        #endregion // GetTimeSeparator

        #region GetDateSeparator
        /// <summary>
        /// Performs the same scan for date patterns, skipping D, d, M, m, Y and y and defaulting to
        /// "/": "dd.MM.yyyy" gives "." and "yyyyMMdd" gives "/". A null pattern throws in the
        /// foreach.
        /// </summary>
        public static string GetDateSeparator(string input)
        {
            string result = "/";

            foreach (char c in input)
            {
                switch (c)
                {
                    // ignore the masks itself
                    case 'D':
                    case 'd':
                    case 'M':
                    case 'm':
                    case 'Y':
                    case 'y':
                        continue;
                    default:
                        return c.ToString();
                }
            }

            return result;
        }
        #endregion // GetDateSeparator

        #region NumericMasks

        /// <summary>
        /// Builds length copies of symbol from right to left. For whole-number parts it inserts
        /// thousandsSeparatorSymbol after every third symbol, except in front of the leftmost: "9"
        /// with length 7 and "," gives "9,999,999", and length 3 gives "999". Fraction parts are
        /// never grouped, and a length of zero or less returns an empty string.
        /// </summary>
        public static string NumericMasks(string symbol, long length, string thousandsSeparatorSymbol, bool isFraction)
        {
            int toAdd = 0;
            string resultString = string.Empty;
            for (long i = length; i > 0; i--)
            {
                resultString = symbol + resultString;
                if (!isFraction)
                {
                    toAdd = toAdd + 1;
                    // The i != 1 test stops a separator from being prepended when the third symbol
                    // is also the leftmost one, as with length 3 or 6.
                    if (toAdd == 3 && i != 1)
                    {
                        resultString = thousandsSeparatorSymbol + resultString;
                        toAdd = 0;
                    }
                }
            }

            return resultString;
        } 

        #endregion //NumericMasks

        #endregion // Public

        #endregion // Methods
    }
}
