namespace Infragistics.UX.Logging {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Redirects all log output to multiple writer instances.
    /// </summary>
#if INTERNAL
    internal sealed class MultiWriter : ILogWriter {
#else
    public sealed class MultiWriter : ILogWriter {
#endif
        private readonly List<ILogWriter> _writers;
        private bool _isDisposed;

        /// <summary>
        /// Instantiates an new instance of <see cref="MultiWriter" />.
        /// </summary>
        /// <param name="writers">Collection of <see cref="ILogWriter" /> instances to which log output will be redirected.</param>
        public MultiWriter(IEnumerable<ILogWriter> writers)
            : this(writers.ToArray()) {}


        /// <summary>
        /// Instantiates an new instance of <see cref="MultiWriter" />.
        /// </summary>
        /// <param name="writers">Collection of <see cref="ILogWriter" /> instances to which log output will be redirected.</param>
        public MultiWriter(params ILogWriter[] writers) {
            _writers = new List<ILogWriter>(writers);
        }

        /// <summary>
        /// Explicity removes the <see cref="ILogWriter" /> instance.
        /// </summary>
        /// <param name="writer">Log writer instance to remove.</param>
        public void Remove(ILogWriter writer) {
            _writers.Remove(writer);
        }

        /// <summary>
        /// Explicity adds a new <see cref="ILogWriter" /> instance.
        /// </summary>
        /// <param name="writer">Log writer instance to add.</param>
        public void Add(ILogWriter writer) {
            if (!_writers.Contains(writer)) {
                _writers.Add(writer);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LogLevel" /> supported by this log writer.
        /// </summary>
        public LogLevel? Level { get; set; }


        /// <summary>
        /// Writes a new log message to the associated output target.
        /// </summary>
        /// <param name="level">The log level</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            if (_isDisposed) {
                return;
            }

            if (this.Level != null && this.Level.Value > level) {
                return;
            }

            foreach (ILogWriter writer in _writers) {
                try {
                    writer.Log(context, level, exception, message, arguments);
                }
                catch {
                    // ignored
                }
            }
        }


        /// <summary>
        /// Releases all resources used by the <see cref="MultiWriter" />.
        /// </summary>
        public void Dispose() {
            _isDisposed = true;

            foreach (ILogWriter writer in _writers) {
                try {
                    writer.Dispose();
                }
                catch {
                    // ignored
                }
            }
            _writers.Clear();
        }
    }
}
