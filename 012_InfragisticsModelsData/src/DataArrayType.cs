/*
 * Describes array types and turns arrays to and from one comma-separated string. GetSerializer
 * picks the shared byte-array serializer for byte elements, a new ArraySerializer for element
 * types that have their own serializer, and null otherwise. ArraySerializer uses the element type
 * in TypeArguments[0], the same one ItemType returns, to convert each item, and escapes
 * backslashes and commas so that item text can contain them.
 */
using System;
using System.Text;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Describes an array type.
    /// </summary>
    public class DataArrayType : DataType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataArrayType"/> class.
        /// </summary>
        internal DataArrayType(string ns, string name, DataTypeKind kind, Type instanceType, Func<DataType, object> createInstanceFunc)
            : base(ns, name, kind, instanceType, typeof(object), null, createInstanceFunc, null, null)
        {
        }

        /// <summary>
        /// One shared instance: GetSerializer returns it for byte elements, and the
        /// ByteArraySerializer property exposes it.
        /// </summary>
        internal static readonly DataByteArraySerializer ByteSerializer = new DataByteArraySerializer();

        public static DataByteArraySerializer ByteArraySerializer
        {
            get
            {
                return ByteSerializer;
            }
        }

        private class ArraySerializer<T> : DataSerializer
        {
            public override object ObjectFromString(DataType type, string value)
            {
                return ConvertFromString(type, value, null);
            }

            public override string ObjectToString(DataType type, object obj)
            {
                return ConvertToString(type, obj, null);
            }

            public override object ObjectFromString(DataType type, string value, IDataSerializationContext context)
            {
                return ConvertFromString(type, value, context);
            }

            public override string ObjectToString(DataType type, object obj, IDataSerializationContext context)
            {
                return ConvertToString(type, obj, context);
            }

            /// <summary>
            /// A null context calls the item serializer's two-argument overload, so both public
            /// overload pairs end up here.
            /// </summary>
            private static object ConvertFromString(DataType type, string value, IDataSerializationContext context)
            {
                DataCollection<T> list = new DataCollection<T>();
                DataType itemType = type.TypeArguments[0];

                int tokenStartIndex = 0, commaIndex = 0;
                // The parse ends once tokenStartIndex passes the end. Tracing "1,2": the comma at
                // index 1 gives "1" and start 2, then index 3 (the length) gives "2" and start 4.
                // An empty string never enters the loop and gives an empty array. A trailing
                // comma, as in "1,", yields a last item "".
                while (value.Length > 0 && tokenStartIndex <= value.Length)
                {
                    // Reaching the end of the string counts as a separator, so the last token is
                    // still added.
                    if (commaIndex == value.Length || value[commaIndex] == ',')
                    {
                        string item = value.Substring(tokenStartIndex, commaIndex - tokenStartIndex);
                        // Undoes the escaping done by ConvertToString: for example "a\,b" becomes
                        // "a,b".
                        item = item.Replace("\\,", ",").Replace(@"\\", @"\");
                        T itemObject;
                        if (context != null)
                        {
                            itemObject = (T)itemType.Serializer.ObjectFromString(itemType, item, context);
                        }
                        else
                        {
                            itemObject = (T)itemType.Serializer.ObjectFromString(itemType, item);
                        }
                        list.Add(itemObject);
                        tokenStartIndex = commaIndex + 1;
                    }
                    else if (value[commaIndex] == '\\' && commaIndex + 1 < value.Length)
                    {
                        // A backslash also skips the character after it, so an escaped comma does
                        // not split the token. A backslash in the last position is kept as plain
                        // text.
                        commaIndex++;
                    }

                    commaIndex++;
                }

                return list.ToArray();
            }

            private static string ConvertToString(DataType type, object obj, IDataSerializationContext context)
            {
                Array arr = (Array)obj;
                // Only the first dimension is read, and items are fetched by a single index.
                int length = arr.GetLength(0);

                StringBuilder sb = new StringBuilder();
                DataType itemType = type.TypeArguments[0];
                for (int i = 0; i < length; i++)
                {
                    if (i != 0)
                    {
                        sb.Append(",");
                    }

                    string item;
                    if (context != null)
                    {
                        item = itemType.Serializer.ObjectToString(itemType, arr.GetValue(i), context);
                    }
                    else
                    {
                        item = itemType.Serializer.ObjectToString(itemType, arr.GetValue(i));
                    }
                    // Backslashes are doubled before commas are escaped, so "a,b" is written as
                    // "a\,b" and "x\" as "x\\".
                    item = item.Replace(@"\", @"\\").Replace(",", "\\,");
                    sb.Append(item);
                }

                return sb.ToString();
            }
        }

        public override DataType ItemType
        {
            get { return this.TypeArguments[0]; }
        }

        public override bool IsArray
        {
            get { return true; }
        }

        internal static DataSerializer GetSerializer<T>(DataType elementType)
        {
            if (elementType == DataBuiltInTypes.Byte)
            {
                return ByteSerializer;
            }
            if (elementType.Serializer != null)
            {
                return new ArraySerializer<T>();
            }
            // Elements with no serializer give no array serializer.
            return null;
        }
    }
}
