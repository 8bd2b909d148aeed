using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Gives the data types of <see cref="Nullable{T}"/> values. Each wraps the data type of its
	/// value type: a value is written as that type writes it, and null as an empty string.
	/// </summary>
	public static class DataNullableType
	{
		private static readonly Dictionary<Type, DataType> _Instances = new Dictionary<Type, DataType>();

		/// <summary>
		/// Returns the data type of <c>T?</c>, or null when <paramref name="argumentDataType"/> is null.
		/// <see cref="DataTypeCatalog"/> calls this method through reflection.
		/// </summary>
		public static DataType GetInstanceFor<T>(DataType argumentDataType) where T : struct
		{
			if (argumentDataType == null)
				return null;

			lock (_Instances)
			{
				DataType dataType;
				if (!_Instances.TryGetValue(typeof(T), out dataType))
				{
					dataType = new DataType(argumentDataType.Namespace, argumentDataType.Name, DataTypeKind.PrimitiveType,
						typeof(T?), typeof(ValueType), new[] { typeof(T) }, t => null, null,
						argumentDataType.Serializer == null ? null : new NullableSerializer(argumentDataType));
					_Instances.Add(typeof(T), dataType);
				}
				return dataType;
			}
		}

		private sealed class NullableSerializer : DataSerializer
		{
			private readonly DataType _valueType;

			public NullableSerializer(DataType valueType)
			{
				_valueType = valueType;
			}

			public override object ObjectFromString(DataType type, string value)
			{
				return string.IsNullOrEmpty(value) ? null : _valueType.Serializer.ObjectFromString(_valueType, value);
			}

			public override string ObjectToString(DataType type, object obj)
			{
				return obj == null ? string.Empty : _valueType.Serializer.ObjectToString(_valueType, obj);
			}
		}
	}
}
