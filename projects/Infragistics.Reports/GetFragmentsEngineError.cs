using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines data contract for an error about get fragments.
    /// </summary>
    [DataContract]
	public class GetFragmentsEngineError : EngineError
	{
        /// <summary>
        /// Constructor for <see cref="GetFragmentsEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
	    public GetFragmentsEngineError(ErrorSeverity errorSeverity) : base(errorSeverity)
	    {
            // The message is always the fixed fragments text.
            this.Message = SR.GetFragmentsErrorMsg;
	    }

        /// <summary>
        /// Constructor for <see cref="GetFragmentsEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public GetFragmentsEngineError(System.Exception exception, ErrorSeverity errorSeverity) : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.GetFragmentsErrorMsg;
        }
	}
}
