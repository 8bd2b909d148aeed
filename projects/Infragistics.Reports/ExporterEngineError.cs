using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with an exporter instance.
    /// </summary>
    [DataContract]
    public class ExporterEngineError : EngineError
    {

        /// <summary>
        /// Constructor for <see cref="ExporterEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ExporterEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed exporter text.
            this.Message = SR.ExporterErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="ExporterEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ExporterEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.ExporterErrorMsg;
        }
    }
}
