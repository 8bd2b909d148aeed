using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the read page operation.
    /// </summary>
    [DataContract]
    public class ReadPageEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="ReadPageEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReadPageEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The message is always the fixed read page text.
            this.Message = SR.ReadPageErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="ReadPageEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReadPageEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.ReadPageErrorMsg;
        }
    }
}
