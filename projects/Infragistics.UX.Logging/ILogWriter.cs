/*
 * Contract for log destinations. Each takes fully described log calls through Log, may filter them
 * by its own optional Level, and is disposable.
 */
using System;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public interface ILogWriter
        : IDisposable
    {
        LogLevel? Level { get; set; }

        /// <summary>
        /// Marks message as a composite format string so JetBrains analysis checks it against the
        /// arguments.
        /// </summary>
        [StringFormatMethod("message")]
        void Log(LogContext context, LogLevel level, Exception exception, [NotNull]
                                                                          string message, params object[] arguments);
    }
}
