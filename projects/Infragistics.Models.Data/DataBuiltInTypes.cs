/*
 * Supplies one shared DataPrimitiveType<T> instance for each primitive CLR type, and each instance
 * converts values to and from strings. Every public property creates its private nested
 * implementation the first time it is read. It caches that instance in a static field through
 * Interlocked.CompareExchange, so threads that read it for the first time at once still end up
 * with the same instance. Most nested types parse and format with the invariant culture, so the
 * text does not depend on the current thread's culture. The three unsigned types also override
 * ConvertFrom to accept their signed counterparts, and the object type rejects both conversions.
 */
using System;
using System.Globalization;
using System.Threading;


namespace Infragistics.Models.Data 
{
    /// <summary>
    /// Provides the built-in data types that correspond to primitive CLR types.
    /// </summary>
    public static class DataBuiltInTypes
    {
        #region Private Static Members

        /// <summary>
        /// Each backing field stays null until its property is first read, and from then on it
        /// holds the one instance that every later read returns.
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

        #endregion // Private Static Members

        #region Public Static Properties

        /// <summary>
        /// Gets the built-in data type for <see cref="bool"/> values.
        /// </summary>
        public static DataPrimitiveType<bool> Bool
        {
            get
            {
                // If two threads both see null here, each builds an instance, but CompareExchange
                // stores only the first one and the other is dropped. No lock is needed, and the
                // cost is at most one spare allocation. Every property below uses the same
                // pattern.
                if (_BoolType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<bool>>(ref _BoolType, new BoolDataType(), null);

                // The field is read again after the exchange instead of returning the instance
                // built here, so a thread that lost the race still returns the instance the winner
                // stored.
                return _BoolType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="byte"/> values.
        /// </summary>
        public static DataPrimitiveType<byte> Byte
        {
            get
            {
                if (_ByteType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<byte>>(ref _ByteType, new ByteDataType(), null);

                return _ByteType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="char"/> values.
        /// </summary>
        public static DataPrimitiveType<char> Char
        {
            get
            {
                if (_CharType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<char>>(ref _CharType, new CharDataType(), null);

                return _CharType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="System.DateTime"/> values.
        /// </summary>
        public static DataPrimitiveType<System.DateTime> DateTime
        {
            get
            {
                if (_DateTimeType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<System.DateTime>>(ref _DateTimeType, new DateTimeDataType(), null);

                return _DateTimeType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="decimal"/> values.
        /// </summary>
        public static DataPrimitiveType<decimal> Decimal
        {
            get
            {
                if (_DecimalType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<decimal>>(ref _DecimalType, new DecimalDataType(), null);

                return _DecimalType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="double"/> values.
        /// </summary>
        public static DataPrimitiveType<double> Double
        {
            get
            {
                if (_DoubleType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<double>>(ref _DoubleType, new DoubleDataType(), null);

                return _DoubleType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="float"/> values.
        /// </summary>
        public static DataPrimitiveType<float> Float
        {
            get
            {
                if (_FloatType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<float>>(ref _FloatType, new FloatDataType(), null);

                return _FloatType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="System.Guid"/> values.
        /// </summary>
        public static DataPrimitiveType<System.Guid> Guid
        {
            get
            {
                if (_GuidType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<System.Guid>>(ref _GuidType, new GuidDataType(), null);

                return _GuidType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="int"/> values.
        /// </summary>
        public static DataPrimitiveType<int> Int
        {
            get
            {
                if (_IntType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<int>>(ref _IntType, new IntDataType(), null);

                return _IntType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="long"/> values.
        /// </summary>
        public static DataPrimitiveType<long> Long
        {
            get
            {
                if (_LongType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<long>>(ref _LongType, new LongDataType(), null);

                return _LongType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="object"/> values.
        /// </summary>
        public static DataPrimitiveType<object> Object
        {
            get
            {
                // The cached ObjectDataType throws NotSupportedException from both string
                // conversions, so values typed as object cannot pass through string form.
                if (_ObjectType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<object>>(ref _ObjectType, new ObjectDataType(), null);

                return _ObjectType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="sbyte"/> values.
        /// </summary>
        [CLSCompliant(false)]
        public static DataPrimitiveType<sbyte> Sbyte
        {
            get
            {
                // SbyteDataType does not override ConvertFrom, unlike the three unsigned types
                // further down.
                if (_SbyteType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<sbyte>>(ref _SbyteType, new SbyteDataType(), null);

                return _SbyteType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="short"/> values.
        /// </summary>
        public static DataPrimitiveType<short> Short
        {
            get
            {
                if (_ShortType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<short>>(ref _ShortType, new ShortDataType(), null);

                return _ShortType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="string"/> values.
        /// </summary>
        public static DataPrimitiveType<string> String
        {
            get
            {
                // Unlike the other nested types, StringDataType is built through a constructor
                // that passes string.Empty to the base class.
                if (_StringType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<string>>(ref _StringType, new StringDataType(), null);

                return _StringType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="System.Type"/> values.
        /// </summary>
        public static DataPrimitiveType<System.Type> Type
        {
            get
            {
                if (_TypeType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<System.Type>>(ref _TypeType, new TypeDataType(), null);

                return _TypeType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="uint"/> values.
        /// </summary>
        [CLSCompliant(false)]
        public static DataPrimitiveType<uint> UInt
        {
            get
            {
                // UIntDataType, ULongDataType and UShortDataType each override ConvertFrom so that
                // a boxed value of the same-width signed type is also accepted.
                if (_UIntType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<uint>>(ref _UIntType, new UIntDataType(), null);

                return _UIntType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="ulong"/> values.
        /// </summary>
        [CLSCompliant(false)]
        public static DataPrimitiveType<ulong> ULong
        {
            get
            {
                if (_ULongType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<ulong>>(ref _ULongType, new ULongDataType(), null);

                return _ULongType;
            }
        }

        /// <summary>
        /// Gets the built-in data type for <see cref="ushort"/> values.
        /// </summary>
        [CLSCompliant(false)]
        public static DataPrimitiveType<ushort> UShort
        {
            get
            {
                if (_UShortType == null)
                    Interlocked.CompareExchange<DataPrimitiveType<ushort>>(ref _UShortType, new UShortDataType(), null);

                return _UShortType;
            }
        }

        #endregion // Public Static Properties

        #region Nested Type: BoolDataType

        /// <summary>
        /// Uses bool.Parse and bool.ToString, which need no culture; a round trip goes through the
        /// text True or False.
        /// </summary>
        private class BoolDataType : DataPrimitiveType<bool>
        {
            protected override bool ValueFromString(string str)
            {
                // bool.Parse ignores case and surrounding white space, so "true", " TRUE " and
                // "True" all parse, while "1" or "yes" throws FormatException.
                return bool.Parse(str);
            }
            protected override string ValueToString(bool obj)
            {
                // The output is always "True" or "False", which bool.Parse above reads back.
                return obj.ToString();
            }
        }

        #endregion // BoolDataType

        #region Nested Type: ByteDataType

        private class ByteDataType : DataPrimitiveType<byte>
        {
            protected override byte ValueFromString(string str)
            {
                // Text outside 0 to 255, such as "256", throws OverflowException, and text that is
                // not a number throws FormatException.
                return byte.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(byte obj)
            {
                return obj.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // ByteDataType

        #region Nested Type: CharDataType

        private class CharDataType : DataPrimitiveType<char>
        {
            /// <summary>
            /// A char maps to a one-character string, so the input must contain exactly one
            /// character.
            /// </summary>
            protected override char ValueFromString(string str)
            {
                // Make sure it's only 1 character.
                //
                if (str.Length != 1)
                    throw new ArgumentException(SR.StringMustHaveLength1);

                // Both "" and "ab" are rejected by the length check above, so only a
                // single-character string reaches this index.
                return str[0];
            }
            protected override string ValueToString(char obj)
            {
                // char.ToString yields a string of length 1, which meets the length check in
                // ValueFromString when read back.
                return obj.ToString();
            }
        }

        #endregion // CharDataType

        #region Nested Type: DateTimeDataType

        private class DateTimeDataType : DataPrimitiveType<System.DateTime>
        {
            protected override System.DateTime ValueFromString(string str)
            {
                // Parsing with the invariant culture reads both forms that ValueToString writes:
                // the date-only form and the form with a time.
                return System.DateTime.Parse(str, CultureInfo.InvariantCulture);
            }
            /// <summary>
            /// A value counts as date-only only when the hour, minute and second are zero and the
            /// tick count has no remainder below one second. A time of 00:00:00.5 therefore still
            /// takes the full pattern.
            /// </summary>
            protected override string ValueToString(System.DateTime value)
            {
                // if the time is 00:00:00, then it's assumed that only a Date is present

                if (value.Hour == 0 &&
                    value.Minute == 0 &&
                    value.Second == 0 &&
                    value.Ticks % TimeSpan.TicksPerSecond == 0)
                {
                    // The invariant "d" pattern is MM/dd/yyyy, so the time part is left out
                    // entirely.
                    return value.ToString("d", CultureInfo.InvariantCulture);
                }
                else
                {
                    // This matches the invariant "G" pattern, with fractional seconds appended only
                    // when present. DateTime.Kind is not part of either pattern.
                    return value.ToString("MM/dd/yyyy HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                }
            }
        }

        #endregion // DateTimeDataType

        #region Nested Type: DecimalDataType

        private class DecimalDataType : DataPrimitiveType<decimal>
        {
            protected override decimal ValueFromString(string str)
            {
                // The invariant culture always uses "." as the decimal separator, so "1.5" parses
                // the same way whatever culture the thread has.
                return decimal.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(decimal value)
            {
                // Invariant formatting keeps the decimal's scale, so 1.50m is written as "1.50",
                // and parsing that text gives back a value with the same scale.
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // DecimalDataType

        #region Nested Type: DoubleDataType

        private class DoubleDataType : DataPrimitiveType<double>
        {
            protected override double ValueFromString(string str)
            {
                // A string such as "1,5" is not read as one and a half here, because the invariant
                // culture treats "," as a group separator.
                return double.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(double value)
            {
                // Uses "." as the separator so that the text is read back by the invariant parse
                // above.
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // DoubleDataType

        #region Nested Type: FloatDataType

        private class FloatDataType : DataPrimitiveType<float>
        {
            protected override float ValueFromString(string str)
            {
                // Uses the same invariant rules as DoubleDataType, but the result is a
                // single-precision float.
                return float.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(float value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // FloatDataType

        #region Nested Type: GuidDataType

        private class GuidDataType : DataPrimitiveType<System.Guid>
        {
            protected override System.Guid ValueFromString(string str)
            {
                // The Guid constructor accepts several textual layouts, and text that is not a
                // valid Guid throws FormatException.
                return new System.Guid(str);
            }
            protected override string ValueToString(System.Guid value)
            {
                // Guid.ToString() uses the "D" layout: 32 hex digits in groups of 8-4-4-4-12,
                // separated by hyphens. The constructor above accepts that layout.
                return value.ToString();
            }
        }

        #endregion // GuidDataType

        #region Nested Type: IntDataType

        private class IntDataType : DataPrimitiveType<int>
        {
            protected override int ValueFromString(string str)
            {
                // Text outside the int range, such as "2147483648", throws OverflowException.
                return int.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(int obj)
            {
                return obj.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // IntDataType

        #region Nested Type: LongDataType

        private class LongDataType : DataPrimitiveType<long>
        {
            protected override long ValueFromString(string str)
            {
                // Parsing mirrors IntDataType, but over the 64-bit range.
                return long.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(long value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // LongDataType

        #region Nested Type: ObjectDataType

        private class ObjectDataType : DataPrimitiveType<object>
        {
            protected override object ValueFromString(string str)
            {
                // Both directions throw, so an object-typed value has no string form through this
                // type.
                throw new NotSupportedException(SR.ObjectDataTypeIsNotSerializable);
            }
            protected override string ValueToString(object obj)
            {
                throw new NotSupportedException(SR.ObjectDataTypeIsNotSerializable);
            }
        }

        #endregion // ObjectDataType

        #region Nested Type: SbyteDataType

        private class SbyteDataType : DataPrimitiveType<sbyte>
        {
            protected override sbyte ValueFromString(string str)
            {
                // The valid range is -128 to 127, so "128" throws OverflowException.
                return sbyte.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(sbyte value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // SbyteDataType

        #region Nested Type: ShortDataType

        private class ShortDataType : DataPrimitiveType<short>
        {
            protected override short ValueFromString(string str)
            {
                // The valid range is -32768 to 32767.
                return short.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(short value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // ShortDataType

        #region Nested Type: StringDataType

        private class StringDataType : DataPrimitiveType<string>
        {
            /// <summary>
            /// Passes string.Empty to the base constructor; the other nested types rely on the base
            /// class's parameterless constructor.
            /// </summary>
            public StringDataType() : base(string.Empty) { }

            protected override string ValueFromString(string str)
            {
                // The string passes through unchanged in both directions, including empty and
                // null.
                return str;
            }
            protected override string ValueToString(string value)
            {
                return value;
            }
        }

        #endregion // StringDataType

        #region Nested Type: TypeDataType

        private class TypeDataType : DataPrimitiveType<System.Type>
        {
            protected override System.Type ValueFromString(string str)
            {
                // This overload of Type.GetType returns null when no type with that name can be
                // found, instead of throwing.
                return System.Type.GetType(str);
            }
            protected override string ValueToString(System.Type value)
            {
                // The assembly-qualified name includes the assembly, so Type.GetType can find
                // types outside the calling assembly and the core library.
                return value.AssemblyQualifiedName;
            }
        }

        #endregion // TypeDataType

        #region Nested Type: UIntDataType

        private class UIntDataType : DataPrimitiveType<uint>
        {
            /// <summary>
            /// A boxed int is accepted by reinterpreting its bits. In the default unchecked
            /// context, -1 becomes 4294967295.
            /// </summary>
            public override object ConvertFrom(object value)
            {
                if (value is int) return (uint)(int)value;
                // Any other value must be a boxed uint exactly, because unboxing to a different
                // type throws InvalidCastException.
                return (uint)value;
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

        #endregion // UIntDataType

        #region Nested Type: ULongDataType

        private class ULongDataType : DataPrimitiveType<ulong>
        {
            public override object ConvertFrom(object value)
            {
                // A boxed long maps to ulong bit for bit, so in the default unchecked context -1L
                // becomes 18446744073709551615. Any other value must be a boxed ulong.
                if (value is long) return (ulong)(long)value;
                return (ulong)value;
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

        #endregion // ULongDataType

        #region Nested Type: UShortDataType

        private class UShortDataType : DataPrimitiveType<ushort>
        {
            public override object ConvertFrom(object value)
            {
                // A boxed short maps to ushort bit for bit, so in the default unchecked context -1
                // becomes 65535. Any other value must be a boxed ushort.
                if (value is short) return (ushort)(short)value;
                return (ushort)value;
            }
            protected override ushort ValueFromString(string str)
            {
                // The valid range is 0 to 65535, so "-1" throws OverflowException here even though
                // ConvertFrom accepts the short value -1.
                return ushort.Parse(str, CultureInfo.InvariantCulture);
            }
            protected override string ValueToString(ushort value)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion // UShortDataType
    }
}
