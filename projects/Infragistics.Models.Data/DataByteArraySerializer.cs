/*
 * Converts byte arrays to and from Base64 text, so a data type using this serializer can carry raw
 * bytes in string form.
 */
using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data {
	public class DataByteArraySerializer : DataSerializer {
		///<exception cref="FormatException">When invalid value is passed</exception>
		public static byte[] ValueFromString(string str)
		{
			return Convert.FromBase64String(str);
		}

		public static string ValueToString(byte[] value)
		{
			return Convert.ToBase64String(value);
		}

		public override object  ObjectFromString(DataType type, string value)
		{
			return ValueFromString(value);
		}

		public override string  ObjectToString(DataType type, object obj)
		{
			// The cast throws InvalidCastException when obj is not a byte array.
			return ValueToString((byte[]) obj);
		}
	}
}
