using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with creating a new session.
    /// </summary>
    [DataContract]
    public class CreateNewSessionEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="CreateNewSessionEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public CreateNewSessionEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed session text, whatever the exception says.
            this.Message = SR.CreateNewSessionErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="CreateNewSessionEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public CreateNewSessionEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.CreateNewSessionErrorMsg;
        }
    }
}
