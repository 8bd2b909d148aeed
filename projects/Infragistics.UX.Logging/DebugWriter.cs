/*
 * Implements ILogWriter with a formatter and an optional Level filter. Log returns early after
 * Dispose, or when a non-null Level does not enable the message. Otherwise it returns without
 * formatting or writing anything.
 */
using System;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public sealed class DebugWriter : ILogWriter
    {
        private readonly ILogFormatter _formatter;
        private bool _isDisposed;

        /// <summary>
        /// Uses the shared DefaultLogFormatter instance.
        /// </summary>
        public DebugWriter()
            : this((ILogFormatter) DefaultLogFormatter.Instance)
        {

        }

        public DebugWriter(ILogFormatter formatter)
        {
            _formatter = formatter;
        }

        public LogLevel? Level
        {
            get;
            set;
        }

        public void Log(LogContext context, LogLevel level, Exception exception, [NotNull]
                                                                                 string message, params object[] arguments)
        {
            if (_isDisposed)
            {
                return;
            }

            if (Level != null && !Level.Value.Enables(level))
            {
                return;
            }
        }

        /// <summary>
        /// Sets the flag that makes later Log calls return at once.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
