namespace Infragistics.UX.Logging {
    using System;
    using System.Globalization;

    /// <summary>
    /// Represents a log entry formatter
    /// </summary>
#if INTERNAL
    internal interface ILogFormatter {
#else
    public interface ILogFormatter {
#endif
        string Format(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments);
    }


#if INTERNAL
    internal class DefaultLogFormatter : ILogFormatter {
#else
    public class DefaultLogFormatter : ILogFormatter {
#endif
        private static readonly DefaultLogFormatter _Instance = new DefaultLogFormatter();


        /// <summary>
        /// Gets the <see cref="DefaultLogFormatter" /> singleton instance.
        /// </summary>
        public static DefaultLogFormatter Instance {
            get {
                return _Instance;
            }
        }


        /// <summary>
        /// Returns a formatted log message
        /// </summary>
        /// <param name="context">Log context</param>
        /// <param name="level">Log evel</param>
        /// <param name="exception">Exception.</param>
        /// <param name="message">Message to be formatted</param>
        /// <param name="arguments">Optional format arguments</param>
        public string Format(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            string logMessage = string.Format(message,
                                              arguments);
            if (exception == null) {
                return string.Format(CultureInfo.InvariantCulture
                                    , "{0} [{1,-6}] [{3,-5}] {2,-10}: {4}{5}"
                                    , DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.ff"
                                                                 , System.Globalization.CultureInfo.InvariantCulture)
                                    , context.SessionId
                                    , context.Source
                                    , level
                                    , logMessage
                                    , Environment.NewLine);
            }

            return string.Format(CultureInfo.InvariantCulture
                                 , "{0} [{1,-6}] [{3,-5}] {2,-10}: {4}{7}Exception: {5}{7}{6}{7}"
                                 , DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.ff"
                                         , CultureInfo.InvariantCulture)
                                        , context.SessionId
                                        , context.Source
                                        , level
                                        , logMessage
                                        , exception.Message ?? string.Empty
                                        , exception.StackTrace != null
                                        ? exception.StackTrace
                              + (exception.InnerException != null
                                 ? Environment.NewLine + "Inner Exception:" + exception.InnerException.StackTrace
                                 : string.Empty)
                                        : string.Empty
                                        , Environment.NewLine);
        }
    }

}
