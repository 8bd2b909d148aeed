namespace Infragistics.UX.Logging {
    using System;

    /// <summary>
    /// Writes log entries to the <see cref="System.Console.Out"/> or <see cref="System.Console.Error"/> streams.
    /// </summary>
    /// <seealso cref="System.Console"/>
    /// <seealso cref="ILogWriter"/>
#if INTERNAL
    internal class ConsoleWriter : ILogWriter {
#else
    public class ConsoleWriter : ILogWriter {
#endif
        private readonly ILogFormatter _formatter;
        private bool _isDisposed;


        #region Constructors

        /// <summary>
        /// Instantiates a new instance of <see cref="ConsoleWriter" /> with a <see cref="DefaultLogFormatter" /> formatter.
        /// </summary>
        public ConsoleWriter() : this(DefaultLogFormatter.Instance) {
        }


        /// <summary>
        /// Instantiates a new instance of <see cref="ConsoleWriter" />.
        /// </summary>
        /// <param name="formatter">Log formatter.</param>
        public ConsoleWriter(ILogFormatter formatter) {
            _formatter = formatter;
            this.FlushOnError = true;
        }

        #endregion Constructors



        #region Properties

        /// <summary>
        /// Flushes <see cref="System.Console" /> stream? defaults to <see langword="true" />.
        /// </summary>
        public bool FlushOnError { get; set; }


        /// <summary>
        /// Gets or sets the logging level supported by this log writer.
        /// </summary>
        public LogLevel? Level { get; set; }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Writes a new log entry to the <see cref="Console" /> object.
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            if (_isDisposed) {
                return;
            }

            if (this.Level != null && !this.Level.Value.Enables(level)) {
                return;
            }

            string asText = _formatter.Format(context, level, exception, message, arguments);
            if (LogLevel.Error.Enables(level)) {
                Console.Error.Write(asText);
                if (this.FlushOnError) {
                    Console.Error.Flush();
                }
            }
            else {
                Console.Out.Write(asText);
            }
        }


        /// <summary>
        /// Releases all resources used by the <see cref="ConsoleWriter" />.
        /// </summary>
        public void Dispose() {
            _isDisposed = true;
        }

        #endregion Public Methods
    }
}
