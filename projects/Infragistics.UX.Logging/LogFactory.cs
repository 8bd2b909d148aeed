/*
 * Hands out LogBase loggers that all share one static configuration. It starts at Fatal with a
 * NullWriter, so nothing is output until DefaultConfiguration.Update supplies another writer.
 */
using System;

namespace Infragistics.UX.Logging
{
    public class LogFactory
    {
        private static readonly LogConfiguration _DefaultConfiguration
            = new LogConfiguration(LogLevel.Fatal, new NullWriter());

        public static LogConfiguration DefaultConfiguration
        {
            get
            {
                return _DefaultConfiguration;
            }
        }

        /// <summary>
        /// The source is the type's short name, without its namespace.
        /// </summary>
        public static ILog GetLogger(Type type)
        {
            return new LogBase(type.Name, _DefaultConfiguration);
        }

        public static ILog GetLogger()
        {
            return new LogBase(string.Empty, _DefaultConfiguration);
        }
    }
}
