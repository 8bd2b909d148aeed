using System;
using System.Globalization;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Represents an error generated when an instance of a given type cannot be instantiated.
    /// </summary>
    public class UnableToInstantiateTypeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToInstantiateTypeException"/> class.
        /// </summary>
        public UnableToInstantiateTypeException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToInstantiateTypeException"/> with specified message as exception. 
        /// </summary>
        /// <param name="message">The exception message.</param>
        public UnableToInstantiateTypeException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToInstantiateTypeException"/> with specified message and inner exception. 
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="exception">The inner exception.</param>
        public UnableToInstantiateTypeException(string message, Exception exception)
            : base(message, exception)
        { }

        /// <summary>
        /// Creates a new <see cref="UnableToInstantiateTypeException"/> for specified type.
        /// </summary>
        /// <typeparam name="T">The type for which exception will be created.</typeparam>
        /// <returns>The <see cref="UnableToInstantiateTypeException"/> instance.</returns>

        public static UnableToInstantiateTypeException CreateException<T>()
        {
            Type type = typeof(T);
            // The resource format receives the short name as the first argument and the full name
            // as the second, formatted with the current culture.
            return new UnableToInstantiateTypeException(string.Format(CultureInfo.CurrentCulture, CoreR.EX_UnableToInstantiateType, type.Name, type.FullName));
        }

        /// <summary>
        /// Creates a new <see cref="UnableToInstantiateTypeException"/> for specified type.
        /// </summary>
        /// <param name="type">The type for which exception will be created.</param>
        /// <returns>The <see cref="UnableToInstantiateTypeException"/> instance.</returns>
        public static UnableToInstantiateTypeException CreateException(Type type)
        {
            // type must not be null; a null type fails on type.Name before any exception object is
            // built.
            return new UnableToInstantiateTypeException(string.Format(CultureInfo.CurrentCulture, CoreR.EX_UnableToInstantiateType, type.Name, type.FullName));
        }

        /// <summary>
        /// Creates a new <see cref="UnableToInstantiateTypeException"/> for specified type and inner exception.
        /// </summary>
        /// <param name="type">The type for which exception will be created.</param>
        /// <param name="exception">The inner exception.</param>
        /// <returns>The <see cref="UnableToInstantiateTypeException"/> instance.</returns>
        public static UnableToInstantiateTypeException CreateException(Type type, Exception exception)
        {
            // Same message as the other overloads, with the given exception kept as the inner
            // exception.
            return new UnableToInstantiateTypeException(string.Format(CultureInfo.CurrentCulture, CoreR.EX_UnableToInstantiateType, type.Name, type.FullName), exception);
        }
    }
}
