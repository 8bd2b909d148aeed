/*
 * Parses a string into a value of a requested primitive type, picking the parse by the type's
 * TypeCode and using the given culture. It reports success instead of throwing.
 */
using System;
using System.Globalization;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Contains the default type converters supported by the application.
    /// </summary>
    public static class DefaultTypeConverters
    {
        public static bool TryParse(System.Type type, string source, CultureInfo info, out object value)
        {
            // value is null whenever false is returned, including when the source is null.
            value = null;
            if (source == null)
            {
                return false;
            }

            // An enum type reports the TypeCode of its underlying integer, so enums parse as plain
            // numbers. A null type gives TypeCode.Empty and falls through to false.
            switch (System.Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    bool boolResult;
                    // bool.TryParse takes only "True" or "False", in any case and with surrounding
                    // whitespace, so "1" and "yes" fail.
                    if (bool.TryParse(source, out boolResult))
                    {
                        value = boolResult;
                        return true;
                    }
                    return false;
                case TypeCode.Byte:
                    byte byteResult;
                    // NumberStyles.None allows digits only: no sign, whitespace, thousands
                    // separator, decimal point or exponent. So "-5" and " 5" fail for byte, and
                    // "300" fails by overflow.
                    if (byte.TryParse(source, System.Globalization.NumberStyles.None, info, out byteResult))
                    {
                        value = byteResult;
                        return true;
                    }
                    return false;
                case TypeCode.Int32:
                    int intResult;
                    // NumberStyles.Integer allows surrounding whitespace and a leading sign from
                    // the culture, but no group separators. So " -42 " parses and "1,000" fails,
                    // and values out of range for the type fail.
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
                    // sbyte uses the same integer style, so "-128" parses while "128" fails on
                    // range.
                    if (sbyte.TryParse(source, System.Globalization.NumberStyles.Integer, info, out sbyteResult))
                    {
                        value = sbyteResult;
                        return true;
                    }
                    return false;
                case TypeCode.Decimal:
                    decimal decimalResult;
                    // NumberStyles.Number adds a decimal point and group separators but no
                    // exponent. So "1,234.5" parses in an English culture, and "1e3" fails.
                    if (decimal.TryParse(source, System.Globalization.NumberStyles.Number, info, out decimalResult))
                    {
                        value = decimalResult;
                        return true;
                    }
                    return false;
                case TypeCode.Double:
                    double doubleResult;
                    // The floating and decimal parses accept a sign, a decimal point and group
                    // separators, so "-1.5" parses; double and float also take an exponent.
                    if (double.TryParse(source, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, info, out doubleResult))
                    {
                        value = doubleResult;
                        return true;
                    }
                    return false;
                case TypeCode.Single:
                    float floatResult;
                    if (float.TryParse(source, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, info, out floatResult))
                    {
                        value = floatResult;
                        return true;
                    }
                    return false;
                case TypeCode.Char:
                    // Only the first character is kept: "abc" gives 'a', and an empty string
                    // fails.
                    if (source.Length > 0)
                    {
                        value = source[0];
                        return true;
                    }
                    return false;
            }

            // Any other type code, such as String, DateTime or the unsigned integers, is not
            // handled and returns false.
            return false;
        }
    }
}
