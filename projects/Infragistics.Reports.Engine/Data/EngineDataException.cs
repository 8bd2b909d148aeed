using System;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Represents an exception that is thrown when an unexpected event occurs during a report generation related to the data.
    /// </summary>
    public class EngineDataException : InternalEngineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EngineDataException"/> class
        /// </summary>
        public EngineDataException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineDataException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that describes the error.</param>
        public EngineDataException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EngineDataException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A <see cref="String"/> that describes the error.</param>
        /// <param name="exception">The exception that is the cause of the current exception. If the innerException parameter is not a <see langword="null"/> reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public EngineDataException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineDataException"/> class with a specified error message and engine error object
        /// </summary>
        /// <param name="message">A <see cref="String"/> that describes the error.</param>
        /// <param name="engineError">The engine error.</param>
        public EngineDataException(string message, EngineError engineError)
            : base(message, engineError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineDataException"/> class that uses the Message property of the <see cref="EngineError"/> class as the exception message.
        /// </summary>
        /// <param name="engineError">The engine error.</param>
        public EngineDataException(EngineError engineError)
            : base(engineError)
        {
        }
    }
}
