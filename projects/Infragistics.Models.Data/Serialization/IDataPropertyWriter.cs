/*
 * Typed writer contract for emitting property values. It has one method per primitive type, plus
 * methods for strings, enums, collections, arrays, data objects and arbitrary objects. Every
 * method receives the property being written along with the value.
 */
using System;


namespace Infragistics.Models.Data.Serialization
{
	public interface IDataPropertyWriter
	{
		void WriteBool(DataProperty property, bool value);
		void WriteByte(DataProperty property, byte value);
		void WriteByteArray(DataProperty property, byte[] buffer);
		/// <summary>
		/// This overload takes a slice of the buffer, given by offset and count, instead of the
		/// whole array.
		/// </summary>
		void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count);
		void WriteChar(DataProperty property, char value);
		void WriteDateTime(DataProperty property, DateTime value);
		void WriteDecimal(DataProperty property, decimal value);
		void WriteDouble(DataProperty property, double value);
		void WriteFloat(DataProperty property, float value);
		void WriteGuid(DataProperty property, Guid value);
		void WriteInt(DataProperty property, int value);
		void WriteLong(DataProperty property, long value);
		void WriteShort(DataProperty property, short value);
		void WriteString(DataProperty property, string value);
		/// <summary>
		/// The flags argument states whether the enum value is a flags combination.
		/// </summary>
		void WriteEnum(DataProperty property, Enum value, bool flags);
		void WriteCollection(DataProperty property, IDataCollection value);
		void WriteArray(DataProperty property, Array value);
		void WriteDataObject(DataProperty property, DataObject obj);
		void WriteObject(DataProperty property, object obj);
	}
}
