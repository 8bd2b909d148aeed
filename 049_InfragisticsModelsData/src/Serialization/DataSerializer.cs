namespace Infragistics.Models.Data.Serialization
{
    /// <summary>
    /// Provides by providing methods to convert value objects from and to strings.
    /// </summary>
    public abstract class DataSerializer
    {
        /// <summary>
        /// Returns the object instance to which this string representation belongs to.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="value">The string.</param>
        /// <returns>The object instance of the value type belonging to this string representation.</returns>
        public abstract object ObjectFromString(DataType type, string value);

        /// <summary>
        /// Converts the object instance to its string representation.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="type">The type of the object.</param>
        /// <returns>The string representation of the value passed in.</returns>
        public abstract string ObjectToString(DataType type, object obj);

        /// <summary>
        /// Returns the object instance to which this string representation belongs to.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="value">The string.</param>
        /// <param name="context">The serialization context.</param>
        /// <returns>The object instance of the value type belonging to this string representation.</returns>
        public virtual object ObjectFromString(DataType type, string value, IDataSerializationContext context)
        {
            // This base version checks the context even though it does not use it, so a null
            // context throws here whether or not a subclass overrides this overload.
            DataContract.NotNull(context, "context");
            // Without an override, the context is ignored and the two-argument conversion does the
            // work.
            return ObjectFromString(type, value);
        }

        /// <summary>
        /// Converts the object instance to its string representation.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="type">The type of the object.</param>
        /// <param name="context">The serialization context.</param>
        /// <returns>The string representation of the value passed in.</returns>
        public virtual string ObjectToString(DataType type, object obj, IDataSerializationContext context)
        {
            // A null context is rejected here too, so both context overloads follow the same rule.
            DataContract.NotNull(context, "context");
            // Without an override, the output is the same as the context-free overload.
            return ObjectToString(type, obj);
        }
    }
}
