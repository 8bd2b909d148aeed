using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A serializer that can be assigned to byte[] DataTypes to enable them to
    /// be saved via a DataObject serializer.
    /// </summary>
    public class DataByteArraySerializer : DataSerializer
    {
        /// <summary>
        /// Create a byte array from a Base64 encoded string.
        /// </summary>
        public static byte[] ValueFromString(string str)
        {
            // Throws FormatException on text that is not valid Base64, and ArgumentNullException
            // on null.
            return Convert.FromBase64String(str);
        }

        /// <summary>
        /// Create a base64 encoded string from a byte array.
        /// </summary>
        public static string ValueToString(byte[] value)
        {
            // For example, the bytes 1, 2, 3 become "AQID".
            return Convert.ToBase64String(value);
        }

        /// <summary>
        /// Overridden to convert a string into a byte[]
        /// </summary>
        public override object ObjectFromString(DataType type, string value)
        {
            return ValueFromString(value);
        }

        /// <summary>
        /// Converts a byte[] object into a string
        /// </summary>
        public override string ObjectToString(DataType type, object obj)
        {
            // Throws InvalidCastException when obj is not a byte[].
            return ValueToString((byte[])obj);
        }
    }
}
