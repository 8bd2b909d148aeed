using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines data contract for an error about get page.
    /// </summary>
    [DataContract]
	public class GetPageEngineError : EngineError
	{
        /// <summary>
        /// Constructor for <see cref="GetPageEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetPageEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed page text.
            this.Message = SR.GetPageErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="GetPageEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetPageEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.GetPageErrorMsg;
        }
	}
}
