using System;

namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Base class holding the enum type and code; UserException&lt;T&gt; fills both from T.
    /// </summary>
    public class UserException : Exception
    {
        #region Private Fields

        private readonly Type _errorType;
        private readonly Enum _error;

        #endregion Private Fields

        #region Constructors

        public UserException(String message, Type errorType, Enum error)
            : this(message, null, errorType, error)
        {
        }

        /// <summary>
        /// errorType and error are kept as given; ErrorType and Error return them unchanged.
        /// </summary>
        public UserException(String message, Exception innerException,
                                Type errorType, Enum error)
            : base(message, innerException)
        {
            _errorType = errorType;
            _error = error;
        }

        #endregion Constructors

        #region Public Properties

        public Type ErrorType
        {
            get { return _errorType; }
        }

        public Enum Error
        {
            get { return _error; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// A shortcut for UserException&lt;T&gt; so UserExceptions can be created
        /// without explicitly providing T value (since it is unnecessary when
        /// error code is passed to the constructor).
        /// </summary>
        /// <typeparam name="T">Type of the error enum code</typeparam>
        /// <param name="message">User error message</param>
        /// <param name="error">Enum error</param>
        /// <returns>New UserException instance</returns>
        public static UserException New<T>(String message, T error) where T : struct
        {
            // T is inferred from the error argument, so callers can write New("msg", code) without
            // naming T.
            return new UserException<T>(message, error);
        }

        /// <summary>
        /// A shortcut for not having to both cast an error value and check the type
        /// separately.
        /// </summary>
        /// <typeparam name="T">Type of the error enum code</typeparam>
        /// <param name="code">User error code</param>
        /// <returns>True if the exception has the specified error code, otherwise False.</returns>
        public Boolean Is<T>(T code) where T : struct
        {
            // A code that is not an Enum becomes null here, so Is only matches an exception whose
            // stored error is also null.
            Enum enumCode = code as Enum;
            // Both the enum type and the value must match, so equal underlying numbers from
            // different enum types never compare equal.
            return (_errorType == typeof(T))
                && Object.Equals(_error, enumCode);
        }

        #endregion Public Methods
    }

    /// <summary>
    /// The purpose of this exception is for error management. UserExceptions for
    /// different modules use specific enum codes to indicate the problem type.
    /// 
    /// Never throw UserException, always use UserException&lt;T&gt;.
    /// </summary>
    /// <typeparam name="T">Type of the error enum code</typeparam>
    public class UserException<T> : UserException where T : struct
    {
        #region Constructors

        public UserException(String message, T error)
            : this(message, null, error)
        {
        }

        /// <summary>
        /// The enum type is taken from T and stored beside the code, so Is&lt;T&gt; can check it
        /// later.
        /// </summary>
        public UserException(String message, Exception innerException, T error)
            : base(message, innerException, typeof(T), error as Enum)
        {
        }

        #endregion Constructors
    }
}
