/*
 * Writes formatted log messages to the console. Error and more severe levels go to standard error
 * and the rest go to standard output. Messages are skipped after Dispose, or when a non-null Level
 * does not enable them.
 */
using System;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public class ConsoleWriter : ILogWriter
    {
        private readonly ILogFormatter _formatter;
        private bool _isDisposed;

        public ConsoleWriter()
            : this((ILogFormatter) DefaultLogFormatter.Instance)
        {

        }

        public ConsoleWriter(ILogFormatter formatter)
        {
            _formatter = formatter;
            // Error output is flushed after each write unless this is turned off.
            FlushOnError = true;
        }

        public bool FlushOnError
        {
            get;
            set;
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

            // Write adds no line break; DefaultLogFormatter output already ends with one.
            var formatted = _formatter.Format(context, level, exception, message, arguments);

            // This is true for Error and anything more severe.
            if (LogLevel.Error.Enables(level))
            {
                Console.Error.Write(formatted);

                if (FlushOnError)
                {
                    Console.Error.Flush();
                }
            }
            else
            {
                Console.Out.Write(formatted);
            }
        }

        /// <summary>
        /// Only stops later Log calls; the console streams are left open.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
