/*
 * Keeps the observable list of log entries shown by the tools and provides commands to copy every
 * entry, copy the last N entries, or clear the list. All copying joins each entry's LogLine with
 * no separator between them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.DevTools
{
    public class LogViewModel : Infragistics.Prototypes.Extensions.ViewModelBase
    {
        private readonly ICommand _copyLogLines;
        private readonly ICommand _copyLastLogLines;
        private readonly ICommand _clear;
        private readonly ObservableCollection<LogEntryViewModel> _lines;

        public LogViewModel()
        {
            _copyLogLines = new DelegateCommand(DoCopyLogLines);
            _copyLastLogLines = new DelegateCommand<object>(DoCopyLastLogLines);
            _clear = new DelegateCommand(DoClear);
            _lines = new ObservableCollection<LogEntryViewModel>();
        }

        public ObservableCollection<LogEntryViewModel> Lines { get { return _lines; } }
        public ICommand CopyLogLines { get { return _copyLogLines; } }
        public ICommand CopyLastLogLines { get { return _copyLastLogLines; } }
        public ICommand Clear { get { return _clear; } }

        private void DoCopyLogLines()
        {
            Clipboard.SetText(string.Join(string.Empty, Lines.Select(l => l.LogLine)));
        }

        /// <summary>
        /// The count comes from the command parameter, and a null parameter converts to 0, which
        /// copies nothing. For entries A to E with count 2, reversing gives E,D,C,B,A, taking two
        /// gives E,D, and reversing again gives D,E in their original order. A count larger than
        /// the list copies everything.
        /// </summary>
        private void DoCopyLastLogLines(object countObj)
        {
            int count = Convert.ToInt32(countObj);
            Clipboard.SetText(string.Join(string.Empty, Lines.Reverse().Take(count).Reverse().Select(l => l.LogLine)));
        }

        private void DoClear()
        {
            Lines.Clear();
        }
    }
}
