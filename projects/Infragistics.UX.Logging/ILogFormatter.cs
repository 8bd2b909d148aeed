/*
 * Contract for turning a log call's context, level, exception, message and arguments into the text
 * that a writer stores or prints.
 */
using System;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public interface ILogFormatter
    {
        string Format(LogContext context, LogLevel level, Exception exception, [NotNull]
                                                                                string message, params object[] arguments);
    }
}
