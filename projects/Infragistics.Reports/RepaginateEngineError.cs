using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the repagination of a report.
    /// </summary>
    [DataContract]
    public class RepaginateEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="RepaginateEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity of this error.</param>
        public RepaginateEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The message is always the fixed repagination text.
            this.Message = SR.RepaginateErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="RepaginateEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public RepaginateEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.RepaginateErrorMsg;
        }
    }
}
