namespace Infragistics.Models.Data
{
    using System;
    using System.Globalization;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// The data type of a CLR enum: its <see cref="DataEnumType.Values"/> name the members, and its values are written by name.
    /// </summary>
    public partial class DataEnumType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataEnumType"/> class.
        /// </summary>
        /// <param name="ns">The namespace of the type.</param>
        /// <param name="name">The name of the type.</param>
        /// <param name="instanceType">The CLR enum type.</param>
        /// <param name="createInstanceFunc">Returns the default value of the enum.</param>
        /// <param name="flags">True when the values combine as flags.</param>
        public DataEnumType(string ns, string name, Type instanceType, Func<DataType, object> createInstanceFunc, bool flags)
            : base(ns, name, DataTypeKind.Enum, instanceType, instanceType.BaseType ?? typeof(object), null, createInstanceFunc, null, new EnumSerializer())
        {
            _flags = flags;
        }

        public override object DefaultValueObject
        {
            get { return CreateInstance(); }
        }

        /// <summary>
        /// Writes a value as its member names and reads it back as a value of the CLR enum.
        /// </summary>
        private sealed class EnumSerializer : DataSerializer
        {
            public override object ObjectFromString(DataType type, string value)
            {
                var enumType = (DataEnumType)type;
                object result = enumType.Flags
                    ? DataEnumFlagsSerializer.ValueFromString(type, value)
                    : DataEnumSerializer.ValueFromString(type, value);

                return enumType.InstanceType.IsEnum ? Enum.ToObject(enumType.InstanceType, result) : result;
            }

            public override string ObjectToString(DataType type, object obj)
            {
                int value = Convert.ToInt32(obj, CultureInfo.InvariantCulture);

                return ((DataEnumType)type).Flags
                    ? DataEnumFlagsSerializer.ValueToString(type, value)
                    : DataEnumSerializer.ValueToString(type, value);
            }
        }
    }
}
