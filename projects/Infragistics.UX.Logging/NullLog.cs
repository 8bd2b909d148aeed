/*
 * ILog that discards everything: IsEnabled always returns false, and every logging method returns
 * without doing anything. It can be used wherever a logger is required but no output is wanted,
 * without building contexts or formatting messages.
 */
using System;

namespace Infragistics.UX.Logging
{
    public class NullLog : ILog
    {
        public bool IsEnabled(LogLevel level)
        {
            return false;
        }

        public void Log(LogLevel level, string message, params object[] arguments)
        {
        }

        public void Log(LogLevel level, Exception exception, string message, params object[] arguments)
        {
        }

        public void Debug(string message, params object[] arguments)
        {
        }

        public void Debug(Exception exception, string message, params object[] arguments)
        {
        }

        public void Info(string message, params object[] arguments)
        {
        }

        public void Info(Exception exception, string message, params object[] arguments)
        {
        }

        public void Warn(string message, params object[] arguments)
        {
        }

        public void Warn(Exception exception, string message, params object[] arguments)
        {
        }

        public void Error(string message, params object[] arguments)
        {
        }

        public void Error(Exception exception, string message, params object[] arguments)
        {
        }

        public void Fatal(string message, params object[] arguments)
        {
        }

        public void Fatal(Exception exception, string message, params object[] arguments)
        {
        }
    }
}
