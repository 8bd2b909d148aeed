namespace Infragistics.UX.Logging
{
    using System;

    /// <summary>
    /// Implements an Log wrapper with a <see cref="NullWriter"/>
    /// </summary>
#if INTERNAL
    internal class NullLog : ILog {
#else
    public class NullLog : ILog {
#endif


        #region ILog Members


        /// <summary>
        /// Returns a value indicating whether the specified log level is white listed
        /// </summary>
        /// <param name="level">Log level</param>
        public bool IsEnabled(LogLevel level) {
            return false;
        }

        /// <summary>
        /// Logs a message. Arguments are optional.
        /// </summary>
        /// <param name="level">Message log level</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Log(LogLevel level, string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a message associated with a exception.
        /// </summary>
        /// <param name="level">Message log level</param>
        /// <param name="exception">Message associated exception</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Log(LogLevel level, Exception exception, string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Debug" /> level message.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Debug(string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Debug" /> level message and its associated exception.
        /// </summary>
        /// <param name="exception">Message associated exception</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Debug(Exception exception, string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Info" /> level message.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Info(string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Info" /> level message and its associated exception.
        /// </summary>
        /// <param name="exception">Message associated exception</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Info(Exception exception, string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Warn" /> level message.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Warn(string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Warn" /> level message and its associated exception.
        /// </summary>
        /// <param name="exception">Message associated exception</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Warn(Exception exception, string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Error" /> level message.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Error(string message, params object[] arguments) {

        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Error" /> level message and its associated exception.
        /// </summary>
        /// <param name="exception">Message associated exception</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Error(Exception exception, string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Fatal" /> level message.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Fatal(string message, params object[] arguments) {
        }

        /// <summary>
        /// Logs a <see cref="LogLevel.Fatal" /> level message and its associated exception.
        /// </summary>
        /// <param name="exception">Message associated exception</param>
        /// <param name="message">Message to log</param>
        /// <param name="arguments">Optional format arguments</param>
        public void Fatal(Exception exception, string message, params object[] arguments) {
        }

        #endregion
    }
}
