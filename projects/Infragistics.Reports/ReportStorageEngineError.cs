using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the storage of a report.
    /// </summary>
    [DataContract]
    public class ReportStorageEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="ReportStorageEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public ReportStorageEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // Uses the exception's own text, or an empty message when no exception is given.
            this.Message = null == exception ? string.Empty : exception.Message;
        }

        /// <summary>
        /// Constructor for <see cref="ReportStorageEngineError"/>.
        /// </summary>
        /// <param name="message">The message of this error message.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public ReportStorageEngineError(string message, ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The caller's text is stored as it is, and may be null.
            this.Message = message;
        }
    }
}
