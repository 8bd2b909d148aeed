/*
 * Exception that stores an enum error code together with that code's enum Type, so a catcher can
 * test for one specific code with Is<T>. New<T> builds the generic subclass, which fills in both
 * values from T.
 */
using System;

namespace Infragistics.Prototypes.Model
{
    // Represents an exception that is associated with an end-user. 
    public class UserException : Exception
    {
        private readonly Type _errorType;
        private readonly Enum _error;

        public UserException(string message, Type errorType, Enum error)
            : this(message, null, errorType, error)
        {
        }

        public UserException(string message, Exception innerException, Type errorType, Enum error)
            : base(message, innerException)
        {
            _errorType = errorType;
            _error = error;
        }

        public Type ErrorType
        {
            get { return _errorType; }
        }

        public Enum Error
        {
            get { return _error; }
        }

        public static UserException New<T>(string message, T error) where T : struct
        {
            return new UserException<T>(message, error);
        }

        /// <summary>
        /// Both checks must pass: a code from a different enum type fails the type test even if its
        /// numeric value matches the stored one.
        /// </summary>
        public bool Is<T>(T code) where T : struct
        {
            var ec = code as Enum;
            return _errorType == typeof (T) && Equals(_error, ec);
        }
    }
}
