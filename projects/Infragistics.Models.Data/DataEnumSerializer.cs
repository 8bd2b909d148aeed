using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// A specialization of <see cref="DataSerializer"/> used to serialize and parse <see cref="DataEnumType"/> instances.
	/// </summary>
	public class DataEnumSerializer : DataSerializer
	{
		#region Members

		/// <summary>
		/// Private so that Instance stays the only instance.
		/// </summary>
		private DataEnumSerializer()
		{
		}

		/// <summary>
		/// Retrieves the singleton instance of <see cref="DataEnumSerializer"/>.
		/// </summary>
		public static DataEnumSerializer Instance { get { return _SerializerInstance; } }

		private static readonly DataEnumSerializer _SerializerInstance = new DataEnumSerializer();

		#endregion // Members

		#region Methods

		/// <summary>
		/// Converts enum names to values.
		/// </summary>
		/// <param name="type">The enum type.</param>
		/// <param name="value">The name of an enum value.</param>
		/// <returns>The value of the enum value.</returns>
		public static Int32 ValueFromString(DataType type, String value)
		{
			// Linear search; the first entry whose name matches exactly, case-sensitive, wins. An
			// unknown name throws ArgumentException. A type that is not a DataEnumType fails the
			// cast.
			DataContract.NotNull(type, "type");
			var enumType = (DataEnumType)type;
			for (int i = 0; i < enumType.Values.Count; ++i)
				if (enumType.Values[i].Name == value)
					return enumType.Values[i].Value;
			throw new ArgumentException(SR.EnumNameNotDefined(value, type.FullName));
		}

		/// <summary>
		/// Converts enum values to names.
		/// </summary>
		/// <param name="type">The enum type.</param>
		/// <param name="enumValue">The value of an enum value.</param>
		/// <returns>The name of the enum value.</returns>
		public static String ValueToString(DataType type, Int32 enumValue)
		{
			// Returns the first entry with that exact value and never joins flag names. For
			// example, 0x0003 throws unless it is defined as an entry of its own.
			DataContract.NotNull(type, "type");
			var enumType = (DataEnumType)type;
			for (int i = 0; i < enumType.Values.Count; ++i)
			{
				var v = enumType.Values[i];
				if (v.Value == enumValue)
					return v.Name;
			}
			throw new ArgumentException(SR.EnumValueNotDefined(enumValue, type.FullName));
		}

		#endregion // Methods

		#region Overrides

		public override Object ObjectFromString(DataType type, String value)
		{
			return ValueFromString(type, value);
		}

		public override String ObjectToString(DataType type, Object obj)
		{
			// obj must be a boxed Int32; a boxed enum fails this unboxing cast.
			return ValueToString(type, (Int32)obj);
		}

		#endregion // Overrides
	}
}
