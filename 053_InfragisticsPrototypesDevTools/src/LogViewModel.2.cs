/*
 * Keeps an observable list of log entries for binding and offers commands that copy all lines or
 * the last N lines to the clipboard, or clear the list.
 */
namespace Infragistics.Prototypes.DevTools
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Extensions.Commands;
	using Infragistics.Prototypes.Extensions.Events;
	using Infragistics.Prototypes.Services;
	using Infragistics.UX.Logging;

	public class LogViewModel : ViewModelBase
	{
		public LogViewModel()
			: base()
		{
			this._copyLogLines = new DelegateCommand(DoCopyLogLines);
			this._copyLastLogLines = new DelegateCommand<object>(DoCopyLastLogLines);
			this._clear = new DelegateCommand(DoClear);
			this._lines = new ObservableCollection<LogEntryViewModel>();
		}

		public ObservableCollection<LogEntryViewModel> Lines { get { return this._lines; } }
		
		public ICommand CopyLogLines { get { return this._copyLogLines; } }

		public ICommand CopyLastLogLines { get { return this._copyLastLogLines; } }

		public ICommand Clear { get { return this._clear; } }

		private void DoCopyLogLines()
		{
			// Lines are joined with an empty separator, so any line breaks come from each
			// LogLine's own text.
			Clipboard.SetText(string.Join(string.Empty, Lines.Select(l => l.LogLine).ToArray()));
		}

		private void DoCopyLastLogLines(object countObj)
		{
			// The command parameter may be, for example, the string "20" or a boxed int; null
			// converts to 0, which copies nothing.
			int count = Convert.ToInt32(countObj);

			// Reverse, take and reverse again keep the last count lines in their original order:
			// lines A, B, C and D with a count of 2 copy C then D. A count larger than the list
			// copies every line.
			Clipboard.SetText(string.Join(string.Empty, Lines.Reverse().Take(count).Reverse().Select(l => l.LogLine).ToArray()));
		}

		private void DoClear()
		{
			Lines.Clear();
		}

		private readonly ICommand _copyLogLines;

		private readonly ICommand _copyLastLogLines;

		private readonly ICommand _clear;

		private readonly ObservableCollection<LogEntryViewModel> _lines;
	}
}
