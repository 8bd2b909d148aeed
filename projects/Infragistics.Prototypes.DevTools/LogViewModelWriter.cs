/*
 * Feeds log calls from any thread into a LogViewModel on the UI thread using two swapped buffers.
 * Log filters by Level, builds an entry and adds it to the pending list under a lock. Only the
 * first entry since the last flush schedules Flush on the UI thread. Flush swaps the buffers and
 * appends the batch to Lines. Once disposed, the writer ignores new entries and pending flushes.
 */
using System;
using System.Collections.Generic;

using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.DevTools
{
    public class LogViewModelWriter : ILogWriter, IDisposable
    {
        private readonly LogViewModel _logViewModel;
        private readonly object _sync = new object();
        /// <summary>
        /// Entries waiting for the UI thread are kept here, and _flushed holds the batch from the
        /// latest flush. Both are touched only under _sync or on the UI thread.
        /// </summary>
        private List<LogEntryViewModel> _pending;
        private List<LogEntryViewModel> _flushed;
        /// <summary>
        /// True while a Flush is scheduled but has not yet swapped the buffers, which keeps more
        /// flushes from being queued.
        /// </summary>
        private bool _queued;
        private bool _disposed;

        /// <summary>
        /// Builds a fresh LogViewModel of its own.
        /// </summary>
        public LogViewModelWriter() : this(new LogViewModel()) {}
        public LogViewModelWriter(LogViewModel logViewModel)
        {
            _logViewModel = logViewModel;
            _pending = new List<LogEntryViewModel>();
            _flushed = new List<LogEntryViewModel>();
        }

        /// <summary>
        /// When null, every level is accepted; otherwise only levels it enables are kept.
        /// </summary>
        public LogLevel? Level { get; set; }

        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments)
        {
            if (_disposed)
                return;

            if (Level.HasValue && !Level.Value.Enables(level))
                return;

            // Source is cut to its first 15 characters, so "DocumentService.Load" becomes
            // "DocumentService". LogLine keeps the full formatter output.
            var entry = new LogEntryViewModel
                {
                    Level = level,
                    DateTime = context.Timestamp, 
                    Source = context.Source.Substring(0, Math.Min(15, context.Source.Length)),
                    Message = string.Format(message, arguments),
                    Exception = exception,
                    LogLine = DefaultLogFormatter.Instance.Format(context, level, exception, message, arguments)
                };

            QueueEntry(entry);
        }

        public void Dispose()
        {
            _disposed = true;
        }

        private void QueueEntry(LogEntryViewModel entry)
        {
            bool queueFlush = false;
            lock (_sync)
            {
                _pending.Add(entry);
                if (!_queued)
                {
                    queueFlush = true;
                    _queued = true;
                }
            }

            // The flush is scheduled outside the lock, so the UI-thread call is never made while
            // _sync is held.
            if (queueFlush)
            {
                UIElementExtensions.RunOnUi(new Action(Flush), true);
            }
        }

        private void Flush()
        {
            if (_disposed)
                return;
            
            List<LogEntryViewModel> toFlush;
            lock (_sync)
            {
                // The cleared old batch list becomes the new pending list, so the lists are reused
                // instead of reallocated. _queued is reset inside the lock, so any entry added
                // after the swap schedules its own flush.
                toFlush = _pending;
                _flushed.Clear();
                _pending = _flushed;
                _flushed = toFlush;
                _queued = false;
            }

            // Entries are added to Lines outside the lock, so logging threads are not blocked
            // while the UI updates.
            for (var index = 0; index < _flushed.Count; index++)
            {
                _logViewModel.Lines.Add(_flushed[index]);
            }
        }        
    }
}
