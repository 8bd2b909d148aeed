using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines data contract for an error about get page count.
    /// </summary>
    [DataContract]
	public class GetPageCountEngineError : EngineError
	{
        /// <summary>
        /// Constructor for <see cref="GetPageCountEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetPageCountEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed page count text.
            this.Message = SR.GetPageCountErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="GetPageCountEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetPageCountEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.GetPageCountErrorMsg;
        }
	}
}
