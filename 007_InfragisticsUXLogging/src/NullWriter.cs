namespace Infragistics.UX.Logging
{
    using System;

    /// <summary>
    /// Implements a null object target for loggers
    /// </summary>
#if INTERNAL
    internal class NullWriter : ILogWriter {
#else
    public class NullWriter : ILogWriter {
#endif

        #region ILogWriter Members

        /// <summary>
        /// Gets or sets the <see cref="LogLevel" /> supported by this log writer.
        /// </summary>
        public LogLevel? Level { get; set; }


        /// <summary>
        /// Ignore log, do nothing
        /// </summary>
        /// <param name="level">The log level</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
        }


        /// <summary>
        /// Null objects can't be disposed
        /// </summary>
        public void Dispose() { /* do nothing */ }

        #endregion
    }
}
