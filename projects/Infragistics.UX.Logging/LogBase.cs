/*
 * Default ILog implementation. Every level-named method funnels into LogToTarget, which checks the
 * configuration's level, builds a LogContext and hands the call to the configuration's current
 * writer. Source is set per instance, while session id, support key and build info are static and
 * so shared by every LogBase. The writer is read through the configuration on each call, so
 * LogConfiguration.Update changes where messages go without recreating loggers.
 */
using System;

namespace Infragistics.UX.Logging
{
    public class LogBase : ILog
    {
        /// <summary>
        /// First six hex characters of a new GUID, fixed once when the type is initialized.
        /// </summary>
        private static readonly string _SessionId = Guid.NewGuid().ToString("N").Substring(0, 6);

        private readonly string _source;
        private readonly LogConfiguration _configuration;

        public LogBase(string source, LogConfiguration configuration)
        {
            _source = source;
            _configuration = configuration;
        }

        /// <summary>
        /// Static, so setting it once stamps every later LogContext. A null value reaches the
        /// context as null and is read back as an empty string.
        /// </summary>
        public static string SupportKey
        {
            get;
            set;
        }

        public static string BuildInfo
        {
            get;
            set;
        }

        public static string SessionId
        {
            get
            {
                return _SessionId;
            }
        }

        /// <summary>
        /// Reflects only the configuration level; a writer's own Level may still drop a message
        /// enabled here.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            return _configuration.Level.Enables(level);
        }

        public void Log(LogLevel level, string message, params object[] arguments)
        {
            LogToTarget(level, null, message, arguments);
        }

        public void Log(LogLevel level, Exception exception, string message, params object[] arguments)
        {
            LogToTarget(level, exception, message, arguments);
        }

        public void Debug(string message, params object[] arguments)
        {
            Log(LogLevel.Debug, message, arguments);
        }

        public void Debug(Exception exception, string message, params object[] arguments)
        {
            Log(LogLevel.Debug, exception, message, arguments);
        }

        public void Info(string message, params object[] arguments)
        {
            Log(LogLevel.Info, message, arguments);
        }

        public void Info(Exception exception, string message, params object[] arguments)
        {
            Log(LogLevel.Info, exception, message, arguments);
        }

        public void Warn(string message, params object[] arguments)
        {
            Log(LogLevel.Warn, message, arguments);
        }

        public void Warn(Exception exception, string message, params object[] arguments)
        {
            Log(LogLevel.Warn, exception, message, arguments);
        }

        public void Error(string message, params object[] arguments)
        {
            Log(LogLevel.Error, message, arguments);
        }

        public void Error(Exception exception, string message, params object[] arguments)
        {
            Log(LogLevel.Error, exception, message, arguments);
        }

        public void Fatal(string message, params object[] arguments)
        {
            Log(LogLevel.Fatal, message, arguments);
        }

        public void Fatal(Exception exception, string message, params object[] arguments)
        {
            Log(LogLevel.Fatal, exception, message, arguments);
        }

        /// <summary>
        /// The level is checked before the context is built, so a disabled call costs only that
        /// check. With an exception, the context gets its message, and its full ToString text as
        /// the stack trace; without one, both are empty. Any exception raised here, including from
        /// the writer or formatter, is swallowed, so logging never throws into the caller.
        /// </summary>
        private void LogToTarget(LogLevel level, Exception exception, string message, params object[] arguments)
        {
            try
            {
                if (_configuration.Level.Enables(level))
                {
                    var context = new LogContext(_source, _SessionId, DateTime.UtcNow, SupportKey, BuildInfo, exception != null ? exception.Message : string.Empty, exception != null ? exception.ToString() : string.Empty);
                    _configuration.Writer.Log(context, level, exception, message, arguments);
                }
            }
            catch
            {
            }
        }
    }
}
