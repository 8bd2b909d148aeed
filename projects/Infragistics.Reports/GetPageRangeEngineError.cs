using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error that occurs while obtaining a page range.
    /// </summary>
    [DataContract]
    public class GetPageRangeEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="GetPageRangeEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity of this error.</param>
        public GetPageRangeEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed page range text.
            this.Message = SR.GetPageRangeErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="GetPageRangeEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public GetPageRangeEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.GetPageRangeErrorMsg;
        }
    }
}
