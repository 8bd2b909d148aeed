using System;
using System.Globalization;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Represents an error generated when a service cannot be registered with the service container as the instance is not registered.
    /// </summary>
    public class UnableToRegisterServiceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToRegisterServiceException"/> class.
        /// </summary>
        public UnableToRegisterServiceException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToRegisterServiceException"/> with specified message as exception. 
        /// </summary>
        /// <param name="message">The exception message.</param>
        public UnableToRegisterServiceException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToRegisterServiceException"/> with specified message and inner exception. 
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="exception">The inner exception.</param>
        public UnableToRegisterServiceException(string message, Exception exception)
            : base(message, exception)
        { }

        /// <summary>
        /// Creates a new <see cref="UnableToRegisterServiceException"/> for specified type.
        /// </summary>
        /// <typeparam name="T">The type for which exception will be created.</typeparam>
        /// <returns>The <see cref="UnableToRegisterServiceException"/> instance.</returns>
        public static UnableToRegisterServiceException CreateException<T>()
        {
            // Resolved from the type argument, so no instance of T is needed.
            Type type = typeof(T);
            // The message receives the short name and full name of T, formatted with the current
            // culture.
            return new UnableToRegisterServiceException(string.Format(CultureInfo.CurrentCulture, CoreR.EX_UnableToRegisterService, type.Name, type.FullName));
        }

    }
}
