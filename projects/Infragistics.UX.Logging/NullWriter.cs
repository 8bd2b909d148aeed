/*
 * ILogWriter that discards every message. LogFactory's default configuration uses it, so logging
 * produces no output until another writer is configured.
 */
using System;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public class NullWriter : ILogWriter
    {
        public LogLevel? Level
        {
            get;
            set;
        }

        public void Log(LogContext context, LogLevel level, Exception exception, [NotNullAttribute]
                                                                                 string message, params object[] arguments)
        {
        }

        public void Dispose()
        {
        }
    }
}
