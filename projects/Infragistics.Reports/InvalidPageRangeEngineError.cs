using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with an invalid page range.
    /// </summary>
    [DataContract]
    public class InvalidPageRangeEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="InvalidPageRangeEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity of this error.</param>
        public InvalidPageRangeEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed invalid range text.
            this.Message = SR.InvalidPageRangeErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="InvalidPageRangeEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public InvalidPageRangeEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.InvalidPageRangeErrorMsg;
        }
    }
}
