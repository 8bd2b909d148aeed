/*
 * Provides one shared DataPrimitiveType<T> instance for each built-in CLR type, created lazily the
 * first time its static property is read. Each private nested class supplies the two conversions
 * the base type asks for: ValueFromString parses text and ValueToString formats a value. Most of
 * them use the invariant culture, so the text does not depend on the current culture.
 * ObjectDataType refuses both directions. UIntDataType, ULongDataType and UShortDataType also
 * override ConvertFrom so that a boxed signed value of the same width is accepted.
 */
namespace Infragistics.Models.Data
{
    using System;
    using System.Globalization;

    public static class DataBuiltInTypes
    {
        /// <summary>
        /// Bool and each sibling property below use the same lazy pattern: read the backing field,
        /// and if it is null try to install a new instance with CompareExchange against null. If
        /// two threads race, both may construct an instance, but only the first one stored
        /// survives, so every caller ends up with the same object.
        /// </summary>
        public static DataPrimitiveType<bool> Bool
        {
            get
            {
                if (_BoolType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _BoolType, new BoolDataType(), null);
                }
                // Returning the field rather than the newly constructed object is what makes a
                // thread that lost the race get the winner's instance.
                return _BoolType;
            }
        }

        public static DataPrimitiveType<byte> Byte
        {
            get
            {
                if (_ByteType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _ByteType, new ByteDataType(), null);
                }
                return _ByteType;
            }
        }

        public static DataPrimitiveType<char> Char
        {
            get
            {
                if (_CharType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _CharType, new CharDataType(), null);
                }
                return _CharType;
            }
        }

        public static DataPrimitiveType<DateTime> DateTime
        {
            get
            {
                if (_DateTimeType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _DateTimeType, new DateTimeDataType(), null);
                }
                return _DateTimeType;
            }
        }

        public static DataPrimitiveType<decimal> Decimal
        {
            get
            {
                if (_DecimalType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _DecimalType, new DecimalDataType(), null);
                }
                return _DecimalType;
            }
        }

        public static DataPrimitiveType<double> Double
        {
            get
            {
                if (_DoubleType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _DoubleType, new DoubleDataType(), null);
                }
                return _DoubleType;
            }
        }

        public static DataPrimitiveType<float> Float
        {
            get
            {
                if (_FloatType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _FloatType, new FloatDataType(), null);
                }
                return _FloatType;
            }
        }

        public static DataPrimitiveType<Guid> Guid
        {
            get
            {
                if (_GuidType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _GuidType, new GuidDataType(), null);
                }
                return _GuidType;
            }
        }

        public static DataPrimitiveType<int> Int
        {
            get
            {
                if (_IntType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _IntType, new IntDataType(), null);
                }
                return _IntType;
            }
        }

        public static DataPrimitiveType<long> Long
        {
            get
            {
                if (_LongType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _LongType, new LongDataType(), null);
                }
                return _LongType;
            }
        }

        /// <summary>
        /// The instance returned here cannot convert to or from text; see ObjectDataType below.
        /// </summary>
        public static DataPrimitiveType<object> Object
        {
            get
            {
                if (_ObjectType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _ObjectType, new ObjectDataType(), null);
                }
                return _ObjectType;
            }
        }

        /// <summary>
        /// Marked CLSCompliant(false) because sbyte is not a CLS-compliant type; UInt, ULong and
        /// UShort carry the attribute for the same reason.
        /// </summary>
        [CLSCompliant(false)]
        public static DataPrimitiveType<sbyte> Sbyte
        {
            get
            {
                if (_SbyteType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _SbyteType, new SbyteDataType(), null);
                }
                return _SbyteType;
            }
        }

        public static DataPrimitiveType<short> Short
        {
            get
            {
                if (_ShortType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _ShortType, new ShortDataType(), null);
                }
                return _ShortType;
            }
        }

        public static DataPrimitiveType<string> String
        {
            get
            {
                if (_StringType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _StringType, new StringDataType(), null);
                }
                return _StringType;
            }
        }

        /// <summary>
        /// Values of this type are written as assembly-qualified names and resolved back with
        /// Type.GetType.
        /// </summary>
        public static DataPrimitiveType<Type> Type
        {
            get
            {
                if (_TypeType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _TypeType, new TypeDataType(), null);
                }
                return _TypeType;
            }
        }

        [CLSCompliant(false)]
        public static DataPrimitiveType<uint> UInt
        {
            get
            {
                if (_UIntType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _UIntType, new UIntDataType(), null);
                }
                return _UIntType;
            }
        }

        [CLSCompliant(false)]
        public static DataPrimitiveType<ulong> ULong
        {
            get
            {
                if (_ULongType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _ULongType, new ULongDataType(), null);
                }
                return _ULongType;
            }
        }

        [CLSCompliant(false)]
        public static DataPrimitiveType<ushort> UShort
        {
            get
            {
                if (_UShortType == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _UShortType, new UShortDataType(), null);
                }
                return _UShortType;
            }
        }

        private class BoolDataType : DataPrimitiveType<bool>
        {
            protected override bool ValueFromString(string str)
            {
                // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                // whitespace ignored; any other text throws FormatException.
                return bool.Parse(str);
            }

            protected override string ValueToString(bool obj)
            {
                // Writes "True" or "False", which bool.Parse above reads back.
                return obj.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class ByteDataType : DataPrimitiveType<byte>
        {
            protected override byte ValueFromString(string str)
            {
                // Text outside 0 to 255, such as "256", throws OverflowException rather than
                // wrapping.
                return byte.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(byte obj)
            {
                return obj.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class CharDataType : DataPrimitiveType<char>
        {
            protected override char ValueFromString(string str)
            {
                // A char is stored as its own one-character string, so both "" and "ab" are
                // rejected; only strings of length one round trip.
                if (str.Length != 1)
                {
                    throw new ArgumentException(SR.StringMustHaveLength1);
                }

                return str[0];
            }

            protected override string ValueToString(char obj)
            {
                return obj.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class DateTimeDataType : DataPrimitiveType<DateTime>
        {
            protected override DateTime ValueFromString(string str)
            {
                // Parsing with the invariant culture reads the month-first forms that
                // ValueToString writes, such as "01/15/2010 14:05:30.25".
                return System.DateTime.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(DateTime value)
            {
                // A value at exact midnight is written with only the date part, for example
                // "01/15/2010". Any other time of day uses the "G" pattern, with fractional
                // seconds appended only when present.
                if (value.Hour == 0 && value.Minute == 0 && value.Second == 0 && value.Ticks % TimeSpan.TicksPerSecond == 0)
                {
                    // The tick test excludes fractions of a second, so 00:00:00.5 does not count
                    // as midnight and takes the other branch.
                    return value.ToString("d", CultureInfo.InvariantCulture);
                }
                else
                {
                    // HH is the 24-hour clock, and FFFFFFF prints up to seven fractional digits
                    // with trailing zeros dropped. For example, 14:05:30 plus 2,500,000 ticks is
                    // written as "01/15/2010 14:05:30.25".
                    return value.ToString("MM/dd/yyyy HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                }
            }
        }

        private class DecimalDataType : DataPrimitiveType<decimal>
        {
            protected override decimal ValueFromString(string str)
            {
                // The invariant culture fixes '.' as the decimal separator, so "1.5" means one and
                // a half on every machine.
                return decimal.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(decimal value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class DoubleDataType : DataPrimitiveType<double>
        {
            protected override double ValueFromString(string str)
            {
                // Like the decimal case, parsing uses '.' for the fraction regardless of the
                // current culture.
                return double.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(double value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class FloatDataType : DataPrimitiveType<float>
        {
            protected override float ValueFromString(string str)
            {
                return float.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(float value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class GuidDataType : DataPrimitiveType<Guid>
        {
            protected override Guid ValueFromString(string str)
            {
                // The Guid constructor throws FormatException for text that is not in one of the
                // recognized Guid layouts.
                return new Guid(str);
            }

            protected override string ValueToString(Guid value)
            {
                // ToString() with no format gives the hyphenated 32-hex-digit form, which the Guid
                // constructor above accepts.
                return value.ToString();
            }
        }

        private class IntDataType : DataPrimitiveType<int>
        {
            protected override int ValueFromString(string str)
            {
                // Text beyond the int range, such as "2147483648", throws OverflowException.
                return int.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(int obj)
            {
                return obj.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class LongDataType : DataPrimitiveType<long>
        {
            protected override long ValueFromString(string str)
            {
                return long.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(long value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class ObjectDataType : DataPrimitiveType<object>
        {
            protected override object ValueFromString(string str)
            {
                // Both directions throw NotSupportedException, so a value of the Object data type
                // can never be written to text or read from it.
                throw new NotSupportedException(SR.ObjectDataTypeIsNotSerializable);
            }

            protected override string ValueToString(object obj)
            {
                throw new NotSupportedException(SR.ObjectDataTypeIsNotSerializable);
            }
        }

        private class SbyteDataType : DataPrimitiveType<sbyte>
        {
            protected override sbyte ValueFromString(string str)
            {
                return sbyte.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(sbyte value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class ShortDataType : DataPrimitiveType<short>
        {
            protected override short ValueFromString(string str)
            {
                return short.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(short value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class StringDataType : DataPrimitiveType<string>
        {
            /// <summary>
            /// This is the only type in the file that passes an argument to the base constructor;
            /// the other types rely on the implicit parameterless one.
            /// </summary>
            public StringDataType()
                : base(string.Empty)
            {
            }

            protected override string ValueFromString(string str)
            {
                // Strings pass through unchanged in both directions, with no parsing and no
                // culture handling.
                return str;
            }

            protected override string ValueToString(string value)
            {
                return value;
            }
        }

        private class TypeDataType : DataPrimitiveType<Type>
        {
            protected override Type ValueFromString(string str)
            {
                // Type.GetType with only a name returns null instead of throwing when the type
                // cannot be found, so an unknown name yields null.
                return System.Type.GetType(str);
            }

            protected override string ValueToString(Type value)
            {
                // The assembly-qualified name includes the assembly, so GetType above can resolve
                // types from other assemblies, provided that assembly can be loaded.
                return value.AssemblyQualifiedName;
            }
        }

        private class UIntDataType : DataPrimitiveType<uint>
        {
            /// <summary>
            /// ConvertFrom is overridden so that a boxed int is accepted. Unboxing a boxed int
            /// directly as uint throws InvalidCastException, so the value is first unboxed as int
            /// and then cast; in an unchecked context, -1 becomes 4294967295.
            /// </summary>
            public override object ConvertFrom(object value)
            {
                if (value is int)
                {
                    return (uint)(int)value;
                }
                else
                {
                    // Unboxing requires the exact type, so any other boxed type, such as long or
                    // ushort, throws InvalidCastException here, and null throws
                    // NullReferenceException.
                    return (uint)value;
                }
            }

            protected override uint ValueFromString(string str)
            {
                return uint.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(uint value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class ULongDataType : DataPrimitiveType<ulong>
        {
            public override object ConvertFrom(object value)
            {
                // This follows the same pattern as UIntDataType.ConvertFrom, with long as the
                // accepted signed type; unchecked, -1L becomes 18446744073709551615.
                if (value is long)
                {
                    return (ulong)(long)value;
                }
                else
                {
                    return (ulong)value;
                }
            }

            protected override ulong ValueFromString(string str)
            {
                return ulong.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(ulong value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private class UShortDataType : DataPrimitiveType<ushort>
        {
            public override object ConvertFrom(object value)
            {
                // A boxed short is reinterpreted, so -1 becomes 65535; a boxed int is not handled
                // here and fails at the unboxing below.
                if (value is short)
                {
                    return (ushort)(short)value;
                }
                else
                {
                    return (ushort)value;
                }
            }

            protected override ushort ValueFromString(string str)
            {
                return ushort.Parse(str, CultureInfo.InvariantCulture);
            }

            protected override string ValueToString(ushort value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// These are the backing fields for the lazy properties above. Each stays null until its
        /// property is first read, and is written at most once, by CompareExchange.
        /// </summary>
        private static DataPrimitiveType<bool> _BoolType;
        private static DataPrimitiveType<byte> _ByteType;
        private static DataPrimitiveType<char> _CharType;
        private static DataPrimitiveType<DateTime> _DateTimeType;
        private static DataPrimitiveType<decimal> _DecimalType;
        private static DataPrimitiveType<double> _DoubleType;
        private static DataPrimitiveType<float> _FloatType;
        private static DataPrimitiveType<Guid> _GuidType;
        private static DataPrimitiveType<int> _IntType;
        private static DataPrimitiveType<long> _LongType;
        private static DataPrimitiveType<object> _ObjectType;
        private static DataPrimitiveType<sbyte> _SbyteType;
        private static DataPrimitiveType<short> _ShortType;
        private static DataPrimitiveType<string> _StringType;
        private static DataPrimitiveType<Type> _TypeType;
        private static DataPrimitiveType<uint> _UIntType;
        private static DataPrimitiveType<ulong> _ULongType;
        private static DataPrimitiveType<ushort> _UShortType;
    }
}
