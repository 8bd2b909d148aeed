/*
 * Turns a log call into one text entry. The message is first filled with its arguments, then
 * placed in a fixed layout of UTC time, session id, level and source. Exception details follow
 * when an exception is given. A single shared instance is exposed through Instance and used by the
 * writers' shorter constructors.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Infragistics.UX.Logging
{
    public class DefaultLogFormatter : ILogFormatter
    {
        private static readonly DefaultLogFormatter _Instance
            = new DefaultLogFormatter();

        public static DefaultLogFormatter Instance
        {
            get
            {
                return _Instance;
            }
        }

        public string Format(LogContext context, LogLevel level, Exception exception, string message,
                             params object[] arguments)
        {
            // The message is formatted with the current culture. A format string with no
            // placeholders passes through unchanged, and so does one that is not a valid format.
            string log;
            try
            {
                log = string.Format(message, arguments);
            }
            catch (FormatException)
            {
                log = message;
            }
            
            if (exception == null)
            {
                // Columns are left-aligned and padded: session id to 6, level to 5 and source to
                // 10 characters. Placeholder {3} (level) comes before {2} (source). The time is
                // taken at formatting, not from context.Timestamp, and every entry ends with
                // Environment.NewLine.
                return string.Format(CultureInfo.InvariantCulture, "{0} [{1,-6}] [{3,-5}] {2,-10}: {4}{5}",
                    DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.ff", CultureInfo.InvariantCulture),
                    context.SessionId,
                    context.Source,
                    level, log, Environment.NewLine);
            }
            else
            {
                // Adds a line "Exception: " with the exception message, then the stack trace. Only
                // when the stack trace is non-null and an inner exception exists does it also add
                // "Inner Exception:" with the inner stack trace.
                return string.Format(CultureInfo.InvariantCulture, "{0} [{1,-6}] [{3,-5}] {2,-10}: {4}{7}Exception: {5}{7}{6}{7}",
                    DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.ff", CultureInfo.InvariantCulture),
                    context.SessionId,
                    context.Source,
                    level,
                    log,
                    exception.Message ?? string.Empty,
                    exception.StackTrace != null ? exception.StackTrace + (exception.InnerException != null ? Environment.NewLine + "Inner Exception:" + exception.InnerException.StackTrace : string.Empty) : string.Empty,
                    Environment.NewLine);
            }
        }
    }
}
