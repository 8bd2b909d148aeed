using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the general validation of a report.
    /// </summary>
	[DataContract]
    public class GeneralValidationEngineError : EngineError
	{
        /// <summary>
        /// Constructor for <see cref="GeneralValidationEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity of this error.</param>
        public GeneralValidationEngineError(ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(errorSeverity)
        {
            // The message is always the fixed validation text.
            this.Message = SR.GeneralValidationErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="GeneralValidationEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public GeneralValidationEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.GeneralValidationErrorMsg;
        }

        /// <summary>
        /// Gets the errors the validation found.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<EngineError> ChildErrors { get; private set; }

        /// <summary>
        /// Adds the errors the validation found, and their messages to this error's message.
        /// </summary>
        public void AddChildErrors(System.Collections.Generic.IEnumerable<EngineError> errors)
        {
            (this.ChildErrors ?? (this.ChildErrors = new System.Collections.Generic.List<EngineError>())).AddRange(errors);
            this.Message = SR.GeneralValidationErrorMsg + System.Environment.NewLine + string.Join(System.Environment.NewLine, this.ChildErrors);
        }
	}
}
