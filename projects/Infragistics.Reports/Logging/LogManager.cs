/*
 * Creates loggers that write through System.Diagnostics.Trace. All of them are filtered by one
 * static Level that is read on every event, so changing Level also affects loggers already handed
 * out.
 */
namespace Infragistics.Reports.Logging
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Hands out the loggers of the reports. Events at or above <see cref="Level"/> go to the trace listeners,
    /// prefixed with the logger's tags.
    /// </summary>
    public static class LogManager
    {
        static LogManager()
        {
            // The threshold starts at Warn.
            Level = LogLevel.Warn;
        }

        /// <summary>
        /// Gets or sets the most detailed level written.
        /// </summary>
        public static LogLevel Level { get; set; }

        public static ILogger GetLogger(params string[] tags)
        {
            // Tags are joined with dots, so GetLogger("Engine", "Export") prefixes each line with
            // "[Engine.Export]", and no tags gives "[]".
            return new TraceLogger(string.Join(".", tags));
        }

        private sealed class TraceLogger : ILogger
        {
            private readonly string _tags;

            internal TraceLogger(string tags)
            {
                this._tags = tags;
            }

            public void LogEvent(LogLevel level, string message)
            {
                // An event passes when its level isn't Off and is at or below Level in LogLevel's
                // order. A line reads like "[Engine.Export] Warn: text", and Trace.WriteLine calls
                // are kept only in builds that define TRACE.
                if (level != LogLevel.Off && level <= Level)
                {
                    Trace.WriteLine("[" + this._tags + "] " + level + ": " + message);
                }
            }

            public void Info(string message)
            {
                this.LogEvent(LogLevel.Info, message);
            }

            public void InfoFormatted(string format, params object[] args)
            {
                // The text is formatted with the invariant culture before the level check, so a
                // bad format string throws even for an event that would be filtered out.
                this.LogEvent(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, format, args));
            }

            public void Warn(string message)
            {
                this.LogEvent(LogLevel.Warn, message);
            }

            public void Error(string message)
            {
                this.LogEvent(LogLevel.Error, message);
            }

            public void Error(string message, Exception exception)
            {
                // The exception's ToString, which includes its stack trace, follows the message on
                // a new line.
                this.LogEvent(LogLevel.Error, message + Environment.NewLine + exception);
            }

            public void ErrorFormatted(string format, params object[] args)
            {
                this.LogEvent(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }
    }
}
