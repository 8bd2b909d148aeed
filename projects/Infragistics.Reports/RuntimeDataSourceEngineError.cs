using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with a runtime data source.
    /// </summary>
    [DataContract]
    public class RuntimeDataSourceEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="RuntimeDataSourceEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public RuntimeDataSourceEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed runtime data source text.
            this.Message = SR.RuntimeDataSourceErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="RuntimeDataSourceEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public RuntimeDataSourceEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.RuntimeDataSourceErrorMsg;
        }
    }
}
