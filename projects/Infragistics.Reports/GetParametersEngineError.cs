using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines data contract for an error about get parameters.
    /// </summary>
    [DataContract]
	public class GetParametersEngineError : EngineError
	{
        /// <summary>
        /// Constructor for <see cref="GetParametersEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetParametersEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            // The message is always the fixed parameters text.
            this.Message = SR.GetParametersErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="GetParametersEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetParametersEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.GetParametersErrorMsg;
        }
	}
}
