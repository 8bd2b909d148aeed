using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error that occurs while planning a report.
    /// </summary>
    [DataContract]
    public class PlannerEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="PlannerEngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity of this error.</param>
        public PlannerEngineError(ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The message is always the fixed planner text.
            this.Message = SR.PlannerErrorMsg;
        }

        /// <summary>
        /// Constructor for <see cref="PlannerEngineError"/>.
        /// </summary>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity of this error.</param>
        public PlannerEngineError(System.Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message is still the fixed text.
            this.Message = SR.PlannerErrorMsg;
        }
    }
}
