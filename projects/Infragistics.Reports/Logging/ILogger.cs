namespace Infragistics.Reports.Logging
{
    using System;

    /// <summary>
    /// Writes the log events of one area of the reports (its tags, such as "Engine", "Export").
    /// </summary>
    public interface ILogger
    {
        void LogEvent(LogLevel level, string message);

        void Info(string message);

        void InfoFormatted(string format, params object[] args);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception exception);

        void ErrorFormatted(string format, params object[] args);
    }
}
