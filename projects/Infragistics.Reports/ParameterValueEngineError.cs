using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Defines a data contract representing an error with the value of a parameter.
    /// </summary>
    [DataContract]
    public class ParameterValueEngineError : EngineError
    {
        /// <summary>
        /// Constructor for <see cref="ParameterValueEngineError"/>.
        /// </summary>
        /// <param name="parameterName">The parameter that contains the wrong value.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ParameterValueEngineError(String parameterName, ErrorSeverity errorSeverity)
            : base(errorSeverity)
        {
            // The parameter name is only used in the message and is not stored in a property.
            this.Message = SR.ParameterValueErrorMsg(parameterName);
        }

        /// <summary> 
        /// Constructor for <see cref="ParameterValueEngineError"/>.
        /// </summary>
        /// <param name="parameterName">The parameter that contains the wrong value.</param>
        /// <param name="exception">The exception that caused this error.</param>
        /// <param name="errorSeverity">The severity for this error.</param>
        public ParameterValueEngineError(string parameterName, Exception exception, ErrorSeverity errorSeverity)
            : base(exception, errorSeverity)
        {
            // The exception is kept by the base class, but the message names only the parameter.
            this.Message = SR.ParameterValueErrorMsg(parameterName);
        }
    }
}
