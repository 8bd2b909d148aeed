/*
 * An InternalEngineException subtype that offers three constructors: no arguments, a message, or a
 * message with an inner exception.
 */
using System;

namespace Infragistics.Reports.Engine
{
    public class ValidationException : InternalEngineException
    {
        public ValidationException()
            : base()
        { }

        public ValidationException(string message)
            : base(message)
        { }

        public ValidationException(string message, Exception exception)
            : base(message, exception)
        { }
    }
}
