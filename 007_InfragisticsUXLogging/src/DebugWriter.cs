namespace Infragistics.UX.Logging {
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes log entries to the <see cref="Debug" /> class.
    /// </summary>
    /// <seealso cref="Debug"/>
    /// <seealso cref="ILogWriter"/>
#if INTERNAL
    internal sealed class DebugWriter : ILogWriter {
#else
    public sealed class DebugWriter : ILogWriter {
#endif
        private readonly ILogFormatter _formatter;
        private bool _isDisposed;


        /// <summary>
        /// Instantiates a new instance of <see cref="DebugWriter" /> with a <see cref="DefaultLogFormatter" />
        /// </summary>
        public DebugWriter()
            : this(DefaultLogFormatter.Instance) {}


        /// <summary>
        /// Instantiates a new instance of <see cref="DebugWriter" />
        /// </summary>
        /// <param name="formatter">The log message formatter</param>
        public DebugWriter(ILogFormatter formatter) {
            _formatter = formatter;
        }

        /// <summary>
        /// Gets or sets the logging level supported by this log writer.
        /// </summary>
        public LogLevel? Level { get; set; }

        /// <summary>
        /// Writes a new log message to the debug output.
        /// </summary>
        /// <param name="level">The log level</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments)
        {
            if (_isDisposed) {
                return;
            }
            if (this.Level == null || this.Level.Value.Enables(level)) {
                Debug.Write(_formatter.Format(context, level, exception, message, arguments));
            }
        }

        /// <summary>
        /// Releases all resources used by the <see cref="DebugWriter" />.
        /// </summary>
        public void Dispose() {
            _isDisposed = true;
        }
    }
}
