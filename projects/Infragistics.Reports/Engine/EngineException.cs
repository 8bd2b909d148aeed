namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// An exception that the engine, local or remote, reports to the viewer.
    /// </summary>
    public class EngineException : BaseException
    {
        public EngineException()
        {
        }

        public EngineException(string message)
            : base(message)
        {
        }

        public EngineException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
