using System;
using System.Globalization;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Represents a class providing conversion between predetermind values.
    /// </summary>
    public static class DefaultTypeConverters
    {
        /// <summary>
        /// Tries to parse the string to the value.
        /// </summary>
        /// <param name="type">The output type of the method to return.</param>
        /// <param name="source">The source string to convert.</param>
        /// <param name="info">The format information with which to convert.</param>
        /// <param name="value">A nullable value if the conversion was successful.</param>
        /// <returns><c>true</c> if the conversion was successful; otherwise <c>false</c></returns>
        public static bool TryParse(Type type, string source, CultureInfo info, out object value)
        {
            // value stays null on every path that returns false.
            value = null;
            if (source == null)
                return false;

            // Enums report the type code of their underlying type, so an int-backed enum yields a
            // boxed int, not the enum. Types not listed, including string, DateTime, unsigned
            // types other than byte, and Nullable<T>, always return false.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                {
                    bool v;
                    // Boolean parsing ignores info and accepts only "true" or "false", in any
                    // case.
                    if (bool.TryParse(source, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                 
                case TypeCode.Byte:
                {
                    byte v;
                    // NumberStyles.None allows digits only: no sign, surrounding whitespace,
                    // decimal point or group separators. "12" parses, but "-12", " 12" and "1,200"
                    // fail.
                    if (byte.TryParse(source, NumberStyles.None, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Int32:
                {
                    int v;
                    if (int.TryParse(source, NumberStyles.Integer, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Int16:
                {
                    short v;
                    if (short.TryParse(source, NumberStyles.Integer, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Int64:
                {
                    long v;
                    if (long.TryParse(source, NumberStyles.Integer, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.SByte:
                {
                    sbyte v;
                    if (sbyte.TryParse(source, NumberStyles.Integer, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Decimal:
                {
                    decimal v;
                    // Decimal, double and float accept a sign, a decimal point and group
                    // separators, so "-1.5" parses; double and float also take an exponent.
                    if (decimal.TryParse(source, NumberStyles.Number, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Double:
                {
                    double v;
                    if (double.TryParse(source, NumberStyles.Float | NumberStyles.AllowThousands, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Single:
                {
                    float v;
                    if (float.TryParse(source, NumberStyles.Float | NumberStyles.AllowThousands, info, out v))
                    {
                        value = v;
                        return true;
                    }
                    break;
                }
                case TypeCode.Char:
                {
                    // Only the first character is kept: "abc" gives 'a'. An empty string fails.
                    if (source.Length > 0)
                    {
                        value = source[0];
                        return true;
                    }
                    break;
                }
            }

            return false;
        }
    }
}
