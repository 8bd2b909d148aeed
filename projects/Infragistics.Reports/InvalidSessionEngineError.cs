using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Invalid session error.
    /// </summary>
    [DataContract]
    public class InvalidSessionEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="InvalidSessionEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public InvalidSessionEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The message is always the fixed session text.
            this.Message = SR.InvalidSessionErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="InvalidSessionEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public InvalidSessionEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.InvalidSessionErrorMsg;
        }
    }
}
