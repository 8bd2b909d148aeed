/*
 * Forwards every parse and format call, with or without a serialization context, to the serializer
 * held by DataType.DataTypeInstance, so primitive values follow that serializer's rules.
 */
using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// A class used to serialize and parse all primitive data types.
	/// </summary>
	[CLSCompliant(false)]
	public class DataPrimitiveTypeSerializer : DataSerializer
	{
		public override Object ObjectFromString(DataType type, String value)
		{
			return DataType.DataTypeInstance.Serializer.ObjectFromString(type, value);
		}

		public override String ObjectToString(DataType type, Object obj)
		{
			return DataType.DataTypeInstance.Serializer.ObjectToString(type, obj);
		}

		/// <summary>
		/// The context overloads pass the context through unchanged.
		/// </summary>
		public override Object ObjectFromString(DataType type, String value, IDataSerializationContext context)
		{
			return DataType.DataTypeInstance.Serializer.ObjectFromString(type, value, context);
		}

		public override String ObjectToString(DataType type, Object obj, IDataSerializationContext context)
		{
			return DataType.DataTypeInstance.Serializer.ObjectToString(type, obj, context);
		}
	}
}
