/*
 * Holds one log entry for display, with its level, time, source, message and exception, plus a
 * command that copies its preformatted log line to the clipboard.
 */
namespace Infragistics.Prototypes.DevTools
{
	using System;
	using System.Windows;
	using System.Windows.Input;
	using Infragistics.Prototypes.Extensions.Commands;
	using Infragistics.UX.Logging;

	public class LogEntryViewModel
	{
		public LogEntryViewModel()
		{
			this._copyLogLine = new DelegateCommand(DoCopyLogLine);
		}

		/// <summary>
		/// For an entry with message "Load failed" and an exception, this yields "Load failed", a
		/// newline, the exception message, a colon, a newline and the stack trace.
		/// </summary>
		public string MessageAndException
		{
			get
			{
				if (this.Exception == null)
				{
					return this.Message;
				}

				return string.Format("{0}\n{1}", this.Message, FormatException(this.Exception));
			}
		}

		public Exception Exception { get; set; }

		public string Source { get; set; }

		public string Message { get; set; }

		public DateTime DateTime { get; set; }
		
		public LogLevel Level { get; set; }

		/// <summary>
		/// The full formatted text used for copying, kept apart from Message, which holds only the
		/// formatted message.
		/// </summary>
		public string LogLine { get; set; }

		public ICommand CopyLogLine
		{
			get
			{
				return this._copyLogLine;
			}
		}

		private static string FormatException(Exception exception)
		{
			return string.Format("{0}:\n{1}", exception.Message, exception.StackTrace);
		}
		
		private void DoCopyLogLine()
		{
			// WPF's Clipboard.SetText rejects null, so LogLine must be set before the command
			// runs.
			Clipboard.SetText(this.LogLine);
		}

		private readonly ICommand _copyLogLine;
	}
}
