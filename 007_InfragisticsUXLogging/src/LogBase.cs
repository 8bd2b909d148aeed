using System;
using System.IO;

namespace Infragistics.UX.Logging
{

#if INTERNAL
    internal class LogBase : ILog {
#else
    public class LogBase : ILog {
#endif
        #region Private Member Variables

        private readonly string _source;
        private readonly LogConfiguration _configuration;
        private static readonly string _SessionId = Guid.NewGuid().ToString("N").Substring(0, 6);
        #endregion // Private Member Variables

        #region Constructors

        public LogBase(string source, LogConfiguration configuration)
        {
            _source = source;
            _configuration = configuration;
        }

        #endregion // Constructors

        #region Static Properties

        public static string SupportKey { get; set; }
        public static string BuildInfo { get; set; }

        public static string SessionId
        {
            get
            {
                return _SessionId;
            }
        }

        #endregion // Static Properties

        #region Public Methods

        // Helper function to remove paths from log arguents.
        public static object[] RemovePaths(object[] arguments)
        {
            // first hydrate new object array from incoming to not pollute the code that called this method
            object[] stripped = new object[arguments.Length];
            for (int i = 0; i < arguments.Length; ++i)
            {
                try
                {
                    if (arguments[i] != null)
                    {
                        stripped[i] = Path.GetFileName(arguments[i].ToString());
                    }
                }
                catch (Exception)
                {
                    // ignore and leave the item
                    stripped[i] = arguments[i];
                }
            }

            return stripped;
        }
        

        public bool IsEnabled(LogLevel level)
        {
            return _configuration.Level.Enables(level);
        }

        public void Log(LogLevel level, string message, params object[] arguments)
        {
            this.LogToTarget(level, null, message, arguments);
        }

        public void Log(LogLevel level, Exception exception, string message, params object[] arguments)
        {
            this.LogToTarget(level, exception, message, arguments);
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

        #endregion // Public Methods

        #region Private Methods

        private void LogToTarget(LogLevel level, Exception exception, string message, params object[] arguments)
        {
            try
            {
                if (_configuration.Level.Enables(level))
                {
                    LogContext context = new LogContext(_source, _SessionId, DateTime.UtcNow, SupportKey, BuildInfo, (exception != null) ? exception.Message : string.Empty, (exception != null) ? exception.ToString() : string.Empty);
                    _configuration.Writer.Log(context, level, exception, message, arguments);
                }
            }
            catch
            {
                ;
            }
        }

        #endregion // Private Methods

    }

}
