using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the write page operation.
    /// </summary>
    [DataContract]
    public class WritePageEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="WritePageEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public WritePageEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The message is always the fixed write page text.
            this.Message = SR.WritePageErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="WritePageEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public WritePageEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.WritePageErrorMsg;
        }
    }
}
