using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the cancellation of an execution.
    /// </summary>
    [DataContract]
    public class CancelExecutionEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="CancelExecutionEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public CancelExecutionEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed cancellation text, whatever the exception says.
            this.Message = SR.CancelExecutionErrorMsg;
        }
  
        /// <summary>
        /// Constructor for <see cref="CancelExecutionEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public CancelExecutionEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.CancelExecutionErrorMsg;
        }
    }
}
