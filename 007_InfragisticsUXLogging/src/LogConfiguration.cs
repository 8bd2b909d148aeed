namespace Infragistics.UX.Logging {
    using System;

    /// <summary>
    /// Represents a log configuration instance.
    /// </summary>
#if INTERNAL
    internal class LogConfiguration {
#else
    public class LogConfiguration {
#endif


        /// <summary>
        /// Instantiates a new instance of <see cref="LogConfiguration" />
        /// </summary>
        /// <param name="level">Log Level</param>
        /// <param name="writer">Log sink writer instance</param>
        public LogConfiguration(LogLevel level, ILogWriter writer) {
            this.Level  = level;
            this.Writer = writer;
        }


        /// <summary>
        /// White listed log level. Only log messages with a level greater than this will be logged.
        /// </summary>
        public LogLevel Level { get; private set; }

        /// <summary>
        /// Log sink instance.
        /// </summary>
        public ILogWriter Writer { get; private set; }


        /// <summary>
        /// Updates the log <see cref="Level" /> and instance sink writer.
        /// 
        /// If <paramref name="newWriter" /> doesn't match the existing <see cref="Writer" />, the existing one is disposed.
        /// </summary>
        /// <param name="level"><see cref="Level" /> to be set.</param>
        /// <param name="newWriter"><see cref="Writer" /> to be set.</param>
        public void Update(LogLevel level, ILogWriter newWriter) {
            this.Level = level;

            if (!Object.ReferenceEquals(this.Writer, newWriter)) {
                ILogWriter oldWriter = this.Writer;
                this.Writer          = newWriter;

                if (oldWriter != null) {
                    try {
                        oldWriter.Dispose();
                    }
                    catch {
                        // ignored
                    }
                }
            }
        }
    }
}
