/*
 * Holds the level and writer that loggers read on each call, and swaps them in place through
 * Update.
 */
namespace Infragistics.UX.Logging
{
    public class LogConfiguration
    {
        public LogConfiguration(LogLevel level, ILogWriter writer)
        {
            Level = level;
            Writer = writer;
        }

        public LogLevel Level
        {
            get;
            private set;
        }

        public ILogWriter Writer
        {
            get;
            private set;
        }

        /// <summary>
        /// The new writer is installed before the old one is disposed. Passing the same writer
        /// keeps it undisposed, and errors from Dispose are ignored.
        /// </summary>
        public void Update(LogLevel level, ILogWriter newWriter)
        {
            Level = level;

            if (Writer != newWriter)
            {
                var writer = Writer;
                Writer = newWriter;
                if (writer != null)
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
            }
        }
    }
}
