using System;

namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Exception thrown when a <see cref="ReportLoader"/> has an error.
    /// </summary>
    public class ReportLoaderException : Exception
    {
        public ReportLoaderException()
        {
        }

        public ReportLoaderException(string message)
            : base(message)
        {
        }

        public ReportLoaderException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
