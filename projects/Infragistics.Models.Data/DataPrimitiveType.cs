using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// The base class of the data types that describe CLR values written as a single string.
    /// </summary>
    public abstract class DataPrimitiveType : DataType
    {
        private static readonly DataSerializer PrimitiveSerializer = new StringSerializer();

        internal DataPrimitiveType(Type instanceType)
            : base(string.Empty, instanceType.Name, DataTypeKind.PrimitiveType, instanceType, instanceType.BaseType ?? typeof(object),
                null, null, null, PrimitiveSerializer)
        {
            // The namespace is the one of the class describing the values (its assembly names the type too).
            InternalInitialize(GetType().Namespace, instanceType.Name, t => t.DefaultValueObject, null, PrimitiveSerializer);
        }

        internal abstract object ObjectFromString(string str);

        internal abstract string ObjectToString(object value);

        private sealed class StringSerializer : DataSerializer
        {
            public override object ObjectFromString(DataType type, string value)
            {
                return ((DataPrimitiveType)type).ObjectFromString(value);
            }

            public override string ObjectToString(DataType type, object obj)
            {
                return ((DataPrimitiveType)type).ObjectToString(obj);
            }
        }
    }

    /// <summary>
    /// The data type of CLR values of type <typeparamref name="T"/>: derived classes parse and format the values.
    /// </summary>
    /// <typeparam name="T">The CLR type of the values.</typeparam>
    public abstract class DataPrimitiveType<T> : DataPrimitiveType
    {
        private readonly T _defaultValue;

        protected DataPrimitiveType()
            : this(default(T))
        {
        }

        protected DataPrimitiveType(T defaultValue)
            : base(typeof(T))
        {
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Gets the value of a property of this type that was never set.
        /// </summary>
        public T DefaultValue
        {
            get { return _defaultValue; }
        }

        public override object DefaultValueObject
        {
            get { return _defaultValue; }
        }

        /// <summary>
        /// Returns the string form of a value; a null value gives an empty string.
        /// </summary>
        public string ConvertToString(T value)
        {
            return value == null ? string.Empty : ValueToString(value);
        }

        /// <summary>
        /// Converts a string to a value of this type.
        /// </summary>
        public T Parse(string str)
        {
            return ValueFromString(str);
        }

        protected abstract T ValueFromString(string str);

        protected abstract string ValueToString(T value);

        internal override object ObjectFromString(string str)
        {
            return ValueFromString(str);
        }

        internal override string ObjectToString(object value)
        {
            return ConvertToString((T)value);
        }
    }
}
