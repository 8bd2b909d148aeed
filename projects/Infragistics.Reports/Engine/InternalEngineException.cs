namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// The base of the exceptions the report engine raises; carries the engine errors that explain it.
    /// </summary>
    public class InternalEngineException : BaseException
    {
        public InternalEngineException()
        {
        }

        public InternalEngineException(string message)
            : base(message)
        {
        }

        public InternalEngineException(string message, Exception exception)
            : base(message, exception)
        {
        }

        public InternalEngineException(string message, EngineError engineError)
            : base(message)
        {
            DataContract.NotNull(engineError, "engineError");
            this.Errors = new[] { engineError };
        }

        /// <summary>
        /// Takes the error's message as the exception's message.
        /// </summary>
        public InternalEngineException(EngineError engineError)
            : this(DataContract.PassThroughNonNull(engineError, "engineError").Message, engineError)
        {
        }
    }
}
