/*
 * Fans each log call out to a list of writers. Its own Level filter runs first, then each writer
 * applies its own. An exception from one writer is swallowed, so the rest still receive the call.
 * Dispose disposes every writer and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public sealed class MultiWriter : ILogWriter
    {
        private readonly List<ILogWriter> _writers;
        private bool _isDisposed;

        public MultiWriter(IEnumerable<ILogWriter> writers)
            : this(writers.ToArray())
        {
        }

        /// <summary>
        /// Duplicates passed here are kept, unlike Add, which skips a writer already present by
        /// Equals.
        /// </summary>
        public MultiWriter(params ILogWriter[] writers)
        {
            _writers = new List<ILogWriter>(writers);
        }

        public LogLevel? Level
        {
            get;
            set;
        }

        /// <summary>
        /// Removes the first matching writer without disposing it.
        /// </summary>
        public void Remove(ILogWriter writer)
        {
            _writers.Remove(writer);
        }

        public void Add(ILogWriter writer)
        {
            if (!_writers.Contains(writer))
            {
                _writers.Add(writer);
            }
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

            foreach (var writer in _writers)
            {
                try
                {
                    writer.Log(context, level, exception, message, arguments);
                }
                catch
                {
                    ;
                }
            }
        }

        /// <summary>
        /// After this, Log returns at once even if writers are added again.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;

            foreach (var writer in _writers)
            {
                try
                {
                    writer.Dispose();
                }
                catch
                {
                    ;
                }
            }

            _writers.Clear();
        }
    }
}
