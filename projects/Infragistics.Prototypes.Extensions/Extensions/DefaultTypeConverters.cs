using System;
using System.Globalization;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Contains the default type converters supported by the application.
    /// </summary>
    public static class DefaultTypeConverters
    {
        /// <summary>
        /// Parses source for bool, integer, floating-point, decimal and char targets. It returns
        /// false with value null for a null source, a failed parse, or any other type code. That
        /// includes string, and nullable types, whose type code is Object.
        /// </summary>
        public static bool TryParse(System.Type type, string source, CultureInfo info, out object value)
        {
            value = null;
            if (source == null)
            {
                return false;
            }

            switch (System.Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    bool boolResult;
                    // bool.TryParse ignores the culture and accepts "True" or "false" in any case.
                    if (bool.TryParse(source, out boolResult))
                    {
                        value = boolResult;
                        return true;
                    }
                    return false;
                case TypeCode.Byte:
                    byte byteResult;
                    // NumberStyles.None allows digits only: no sign, whitespace, thousands
                    // separator, decimal point or exponent. So "-5" and " 5" fail for every
                    // numeric type but int, short and long, and "300" fails for byte by overflow.
                    if (byte.TryParse(source, System.Globalization.NumberStyles.None, info, out byteResult))
                    {
                        value = byteResult;
                        return true;
                    }
                    return false;
                case TypeCode.Int32:
                    int intResult;
                    if (int.TryParse(source, System.Globalization.NumberStyles.Integer, info, out intResult))
                    {
                        value = intResult;
                        return true;
                    }
                    return false;
                case TypeCode.Int16:
                    short shortResult;
                    if (short.TryParse(source, System.Globalization.NumberStyles.Integer, info, out shortResult))
                    {
                        value = shortResult;
                        return true;
                    }
                    return false;
                case TypeCode.Int64:
                    long longResult;
                    if (long.TryParse(source, System.Globalization.NumberStyles.Integer, info, out longResult))
                    {
                        value = longResult;
                        return true;
                    }
                    return false;
                case TypeCode.SByte:
                    sbyte sbyteResult;
                    if (sbyte.TryParse(source, System.Globalization.NumberStyles.None, info, out sbyteResult))
                    {
                        value = sbyteResult;
                        return true;
                    }
                    return false;
                case TypeCode.Decimal:
                    decimal decimalResult;
                    if (decimal.TryParse(source, System.Globalization.NumberStyles.None, info, out decimalResult))
                    {
                        value = decimalResult;
                        return true;
                    }
                    return false;
                case TypeCode.Double:
                    double doubleResult;
                    // With NumberStyles.None, the floating and decimal parses also accept only
                    // whole digit strings: "15" parses, "1.5" fails.
                    if (double.TryParse(source, System.Globalization.NumberStyles.None, info, out doubleResult))
                    {
                        value = doubleResult;
                        return true;
                    }
                    return false;
                case TypeCode.Single:
                    float floatResult;
                    if (float.TryParse(source, System.Globalization.NumberStyles.None, info, out floatResult))
                    {
                        value = floatResult;
                        return true;
                    }
                    return false;
                case TypeCode.Char:
                    // Only the first character is kept, so "abc" gives 'a'. An empty string fails.
                    if (source.Length > 0)
                    {
                        value = source[0];
                        return true;
                    }
                    return false;
            }

            return false;
        }
    }
}
