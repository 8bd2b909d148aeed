using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A serializer of <see cref="DataEventCommandProperty" /> values.
    /// </summary>
    public class DataEventCommandPropertySerializer : DataSerializer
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

            // The text is split at the last dot: the part before it names the type, which may hold
            // dots, and the rest names the event. For example, "Order.Submitted" gives type
            // "Order" and event "Submitted".
            int dot = value.LastIndexOf('.');
            // Text with no dot, or ending in a dot, has no event name and is rejected.
            if (dot == -1 || dot == value.Length - 1)
            {
                throw new ArgumentException(SR.InvalidPropertyFormat);
            }
            string typeName = value.Substring(0, dot);
            DataType dataType = DataTypeCatalog.GetDataType(typeName);

            // The type name is looked up in the global catalog. The context overload uses the
            // serialization context instead.
            DataEvent evnt = dataType.GetEvent(value.Substring(dot + 1), true, true);
            
            // The result is the event's command property, not the event, so it is the same kind of
            // value ObjectToString accepts.
            return evnt.CommandProperty;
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
            // Any object that is not a DataEventCommandProperty makes this cast throw
            // InvalidCastException.
            DataEventCommandProperty prop = (DataEventCommandProperty)obj;
            // The format is the owner's assembly-qualified type name, a dot, then the event name.
            return prop.OwnerDataType.AssemblyQualifiedName + "." + prop.Event.Name;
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
            // map. The matching ObjectToString writes it with context.GetQualifiedTypeName.
            DataType dataType = context.GetType(typeName);
            
            DataEvent evnt = dataType.GetEvent(value.Substring(dot + 1), true, true);
            
            return evnt.CommandProperty;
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
            DataEventCommandProperty evnt = (DataEventCommandProperty)obj;
            // The type name comes from the context, not AssemblyQualifiedName, so text written
            // here is meant to be read back with a context.
            return context.GetQualifiedTypeName(evnt.OwnerDataType) + "." + evnt.Event.Name;
        }
    }
}
