namespace Infragistics.UX.Logging {
    using System;

    /// <summary>
    /// Interface for log writers
    /// </summary>
#if INTERNAL
    internal interface ILogWriter : IDisposable {
#else
    public interface ILogWriter : IDisposable {
#endif
        LogLevel? Level { get; set; }

        [StringFormatMethod("message")]
        void Log(LogContext context, LogLevel level, Exception exception, [NotNull] string message, params object[] arguments);
    }
}
