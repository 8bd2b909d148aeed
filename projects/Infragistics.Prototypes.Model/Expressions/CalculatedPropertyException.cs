using System;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Expressions
{
    /// <summary>
    /// Exception thrown when handling a calculated property.
    /// </summary>
    public class CalculatedPropertyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedPropertyException"/> class.
        /// </summary>
        public CalculatedPropertyException(string message, Exception innerException) : base(message, innerException) {}
    }

    /// <summary>
    /// Exception thrown when a handler for a calculated property throws an exception.
    /// </summary>
    public class CalculatedPropertyHandlerException : CalculatedPropertyException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedPropertyHandlerException"/> class.
        /// </summary>
        public CalculatedPropertyHandlerException(DataProperty property, Exception innerException)
            : base(SR.EventHandlerErrorForProperty(property.Name, property.OwnerDataType.Name, innerException.Message), innerException)
        {}
    }
}
