namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Represents an error raised by the export components.
    /// </summary>
    public class ExportComponentsException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportComponentsException"/> class.
        /// </summary>
        public ExportComponentsException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportComponentsException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public ExportComponentsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportComponentsException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="exception">The inner exception.</param>
        public ExportComponentsException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
