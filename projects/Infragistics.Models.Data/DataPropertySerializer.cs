using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A serializer of <see cref="DataProperty"/> values.
    /// </summary>
    public class DataPropertySerializer : DataSerializer
    {
        /// <summary>
        /// Returns the object instance to which this string representation belongs to.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="value">The string.</param>
        /// <returns>The object instance of the value type belonging to this string representation.</returns>
        public override object ObjectFromString(DataType type, string value)
        {
            // Null and empty text both give null. This matches ObjectToString, which writes null
            // for a null property.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // The text is split at the last dot: the assembly-qualified type name comes before it
            // and the property name after. For example, "Order.Total" gives type "Order" and
            // property "Total".
            int dot = value.LastIndexOf('.');
            // Text with no dot, or ending in a dot, has no property name and is rejected.
            if (dot == -1 || dot == value.Length - 1)
            {
                throw new ArgumentException(SR.InvalidPropertyFormat);
            }
            string typeName = value.Substring(0, dot);
            // The type name is looked up in the global catalog. The context overload resolves it
            // through the context instead.
            DataType dataType = DataTypeCatalog.GetDataType(typeName);

            return dataType.GetProperty(value.Substring(dot+1), true, true, true);
        }

        /// <summary>
        /// Converts the object instance to its string representation.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="type">The type of the object.</param>
        /// <returns>The string representation of the value passed in.</returns>
        public override string ObjectToString(DataType type, object obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Any object that is not a DataProperty makes this cast throw InvalidCastException.
            DataProperty prop = (DataProperty)obj;
            // The format is the owner's assembly-qualified type name, a dot, then the property
            // name.
            return prop.OwnerDataType.AssemblyQualifiedName + "." + prop.Name;
        }

        /// <summary>
        /// Returns the object instance to which this string representation belongs to.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="value">The string.</param>
        /// <param name="context">The serialization context.</param>
        /// <returns>The object instance of the value type belonging to this string representation.</returns>
        public override object ObjectFromString(DataType type, string value, IDataSerializationContext context)
        {
            // The context is checked before the empty-value shortcut, so a null context throws
            // even for empty text.
            DataContract.NotNull(context, "context");
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            int dot = value.IndexOf('.');
            if (dot == -1 || dot == value.Length - 1)
            {
                throw new ArgumentException(SR.InvalidPropertyFormat);
            }
            string typeName = value.Substring(0, dot);
            // The type is resolved through the context, so the name must be one the context can
            // map, such as a name written by the context overload of ObjectToString.
            DataType dataType = context.GetType(typeName);

            return dataType.GetProperty(value.Substring(dot+1), true, true, true);
        }

        /// <summary>
        /// Converts the object instance to its string representation.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="type">The type of the object.</param>
        /// <param name="context">The serialization context.</param>
        /// <returns>The string representation of the value passed in.</returns>
        public override string ObjectToString(DataType type, object obj, IDataSerializationContext context)
        {
            DataContract.NotNull(context, "context");
            if (obj == null)
            {
                return null;
            }
            DataProperty prop = (DataProperty)obj;
            // The type name comes from the context, so this text pairs with the context overload
            // of ObjectFromString.
            return context.GetQualifiedTypeName(prop.OwnerDataType) + "." + prop.Name;
        }
    }
}
