/*
 * Holds one log record for display, along with the fully formatted LogLine, and offers a command
 * that copies that line to the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.DevTools
{
    public class LogEntryViewModel
    {
        private readonly ICommand _copyLogLine;

        public LogEntryViewModel()
        {
            _copyLogLine = new DelegateCommand(DoCopyLogLine);
        }

        /// <summary>
        /// For example, Message "Save failed" with an exception whose message is "Timeout" gives
        /// "Save failed\nTimeout:\n" followed by the stack trace.
        /// </summary>
        public string MessageAndException
        {
            get
            {
                return Exception == null
                    ? Message
                    : string.Format("{0}\n{1}", Message, FormatException(Exception));
            }
        }

        public Exception Exception { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public DateTime DateTime { get; set; }
        public LogLevel Level { get; set; }
        public string LogLine { get; set; }

        public ICommand CopyLogLine { get { return _copyLogLine; } }

        private static string FormatException(Exception exception)
        {
            return string.Format("{0}:\n{1}", exception.Message, exception.StackTrace);
        }

        private void DoCopyLogLine()
        {
            Clipboard.SetText(LogLine);
        }
    }

    /// <summary>
    /// Adds no members and differs from its base only by its type.
    /// </summary>
    public class LogErrorEntryViewModel : LogEntryViewModel
    {
    }


}
