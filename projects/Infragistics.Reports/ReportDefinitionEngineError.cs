namespace Infragistics.Reports
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines a data contract representing an error when getting a report definition file.
    /// </summary>
    [DataContract]
    public class ReportDefinitionEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="ReportDefinitionEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReportDefinitionEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // ReportUri is left null here; only the derived types set it.
            this.Message = SR.ReportDefinitionErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="ReportDefinitionEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReportDefinitionEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            this.Message = SR.ReportDefinitionErrorMsg;
        }

        /// <summary>
        /// Gets or sets the uri of the report that caused this error.
        /// </summary>
        [DataMember]
        public Uri ReportUri { get; set; }
    }

    /// <summary>
    /// Defines a data contract representing an error with a download timeout of a report definition.
    /// </summary>
    [DataContract]
    public class ReportDefinitionDownloadTimeoutEngineError : ReportDefinitionEngineError
    {
        /// <summary>
        /// Constructor for <see cref="ReportDefinitionDownloadTimeoutEngineError"/>.
        /// </summary>
        /// <param name="reportUri">The uri of the report definition file.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReportDefinitionDownloadTimeoutEngineError(Uri reportUri, ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The URI is required here, because the timeout message is built from it.
            DataContract.NotNull(reportUri, "reportUri");
            this.ReportUri = reportUri;
            this.Message = SR.TimeoutDownloadingReportErrorMsg(this.ReportUri);
        }

        /// <summary>
        /// Constructor for <see cref="ReportDefinitionDownloadTimeoutEngineError"/>.
        /// </summary>
        /// <param name="reportUri">The uri of the report definition file.</param>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ReportDefinitionDownloadTimeoutEngineError(Uri reportUri, System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            DataContract.NotNull(reportUri, "reportUri");
            this.ReportUri = reportUri;
            // Replaces the general definition message that the base constructor set.
            this.Message = SR.TimeoutDownloadingReportErrorMsg(this.ReportUri);
        }
    }
}
