using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data.Serialization;
using System.Text;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// DataType class that describes arrays.
    /// </summary>
    public class DataArrayType : DataType
    {
        // Built-in instance of a Byte Array serializer singleton that can be used at runtime or during 
        // serialization to represent a byte array.
        internal static readonly DataByteArraySerializer ByteSerializer = new DataByteArraySerializer();

        internal DataArrayType(string ns, string name, DataTypeKind kind, Type instanceType, Func<DataType, object> createInstanceFunc)
            : base(ns, name, kind, instanceType, typeof(object), null, createInstanceFunc, null, null)
        {
        }

        /// <summary>
        /// Reference to the built-in byte array serializer singleton that can serialize byte arrays in a short form.
        /// </summary>
        public static DataByteArraySerializer ByteArraySerializer
        {
            get { return ByteSerializer; }
        }

        public override DataType ItemType
        {
            // The element type is the first type argument.
            get { return TypeArguments[0]; }
        }

        /// <summary>
        /// Byte elements use the compact byte serializer. Other elements get the comma form only
        /// when they have a serializer. A null return means the array has no string form.
        /// </summary>
        internal static DataSerializer GetSerializer<T>(DataType elementType)
        {
            // Return our built-in byte array serializer so that we may serialize byte arrays
            // in a special format.
            if (elementType == DataBuiltInTypes.Byte)
            {
                return ByteSerializer;
            }

            if (elementType.Serializer != null)
            {
                return new ArraySerializer<T>();
            }

            return null;
        }

        public override bool IsArray
        {
            get { return true; }
        }

        class ArraySerializer<T> : DataSerializer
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

            static object ConvertFromString(DataType type, string value, IDataSerializationContext context)
            {
                // Create the array
                DataCollection<T> array = new DataCollection<T>();
                DataType elementType = type.TypeArguments[0];

                // Split the value on unescaped commas
                int start = 0;
                int p = 0;
                // Items are split on commas not preceded by a backslash; a backslash makes the
                // next character literal. Example: a\,b,c gives "a,b" and "c". Empty text gives an
                // empty array. A leading or trailing comma adds an empty item. A lone backslash at
                // the end is kept as an ordinary character.
                while (value.Length > 0 && start <= value.Length)
                {
                    if (p == value.Length || value[p] == ',')
                    {
                        // Add item to array
                        string itemValue = value.Substring(start, p - start);
                        // This undoes the escaping done in ConvertToString, where backslashes are
                        // doubled and commas are prefixed with a backslash.
                        itemValue = itemValue.Replace(@"\,", ",").Replace(@"\\", @"\");

                        T itemObj;
                        if (context != null)
                        {
                            // Each item is converted by the element type's serializer, and the
                            // cast requires it to return a T.
                            itemObj = (T)elementType.Serializer.ObjectFromString(elementType, itemValue, context);
                        }
                        else
                        {
                            itemObj = (T)elementType.Serializer.ObjectFromString(elementType, itemValue);
                        }

                        array.Add(itemObj);

                        // Move to next value
                        start = p + 1;
                    }
                    else if (value[p] == '\\' && p + 1 < value.Length)
                    {
                        p++;
                    }
                    p++;
                }
                return array.ToArray();
            }

            static string ConvertToString(DataType type, object obj, IDataSerializationContext context)
            {
                // Cast as array
                Array array = (Array)obj;

                // Iterate the array and serialize the items
                int length = array.GetLength(0);
                StringBuilder builder = new StringBuilder();

                // Get the element type of the items
                DataType elementType = type.TypeArguments[0];

                for (int i = 0; i < length; i++)
                {
                    if (i != 0)
                    {
                        builder.Append(",");
                    }

                    string itemValue;
                    if (context != null)
                    {
                        itemValue = elementType.Serializer.ObjectToString(elementType, array.GetValue(i), context);
                    }
                    else
                    {
                        itemValue = elementType.Serializer.ObjectToString(elementType, array.GetValue(i));
                    }

                    // Replace any backslashes and commas
                    itemValue = itemValue.Replace("\\", @"\\").Replace(",", @"\,");

                    // Add serialized item to list
                    builder.Append(itemValue);
                }

                return builder.ToString();
            }
        }

    }

}
