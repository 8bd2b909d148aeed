using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error during the process of a report.
    /// </summary>
    [DataContract]
    public class ProcessingReportEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="ProcessingReportEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity of this error.</param>
        public ProcessingReportEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The message is always the fixed processing text.
            this.Message = SR.ProcessingReportErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="ProcessingReportEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public ProcessingReportEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.ProcessingReportErrorMsg;
        }
    }
}
