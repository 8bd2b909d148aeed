using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error when a report definition is not found.
    /// </summary>
    [DataContract]
    public class ReportDefinitionNotFoundEngineError : ReportDefinitionEngineError
    {
        /// <summary>
        /// Constructor for <see cref="ReportDefinitionNotFoundEngineError"/>.
        /// </summary>
        /// <param name="reportUri">The uri of the report definition file.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReportDefinitionNotFoundEngineError(Uri reportUri, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(errorSeverity)
        {
            // The URI is required here, because the not-found message is built from it.
            DataContract.NotNull(reportUri, "reportUri");
            this.ReportUri = reportUri;
            this.Message = SR.ReportNotFoundErrorUriMsg(this.ReportUri);
        }

        /// <summary>
        /// Constructor for <see cref="ReportDefinitionNotFoundEngineError"/>.
        /// </summary>
        /// <param name="reportUri">The uri of the report definition file.</param>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReportDefinitionNotFoundEngineError(Uri reportUri, System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            DataContract.NotNull(reportUri, "reportUri");
            this.ReportUri = reportUri;
            // Replaces the general definition message that the base constructor set.
            this.Message = SR.ReportNotFoundErrorUriMsg(this.ReportUri);
        }
    }
}
