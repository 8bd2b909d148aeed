/*
 * Logging sink that turns each log call into an entry view model and appends it to a
 * LogViewModel's Lines on the UI thread. Callers on any thread add entries to a pending list under
 * a lock, and only the first entry since the last flush schedules a UI-thread flush, so a burst of
 * entries is delivered in one batch. Flush swaps the pending and flushed lists and then adds the
 * swapped-out batch. After Dispose, both logging and flushing stop.
 */
namespace Infragistics.Prototypes.DevTools
{
    using System.Collections.Generic;
    using System.Windows;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.UX.Logging;

    public class LogViewModelWriter : ILogWriter, System.IDisposable
	{
        public LogViewModelWriter() : this(new LogViewModel())
		{
        }

        private readonly object _sync = new object();

        public LogViewModelWriter(LogViewModel logViewModel)
		{
            this._logViewModel = logViewModel;

            this._pending = new List<LogEntryViewModel>();

            this._flushed = new List<LogEntryViewModel>();
        }

	    /// <summary>
	    /// Null accepts every level; otherwise the level's Enables check decides which entries are
	    /// kept.
	    /// </summary>
	    public LogLevel? Level { get; set; }

	    public void Log(LogContext context, LogLevel level, System.Exception exception, string message, params object[] arguments)
		{
		    if (this._disposed)
		    {
                return;
            }

		    if (this.Level != null && !this.Level.Value.Enables(level))
		    {
                return;
            }

			var entry = new LogEntryViewModel()
				            {
				                Level = level,
				                DateTime = context.Timestamp,
				                Source = context.Source.Substring(0, System.Math.Min(15, context.Source.Length)),
				                Message = string.Format(message, arguments),
				                Exception = exception,
				                LogLine = DefaultLogFormatter.Instance.Format(context, level, exception, message, arguments)
				            };

            this.QueueEntry(entry);
        }

        public void Dispose()
        {
            this._disposed = true;
        }

	    private void QueueEntry(LogEntryViewModel entry)
        {
            var queued = false;

            lock (this._sync)
            {
                this._pending.Add(entry);

                // The flag is set under the lock, so concurrent callers schedule at most one
                // pending flush between flushes.
                if (!this._queued)
                {
                    queued = true;
                    this._queued = true;
                }
            }

            if (queued)
            {
                UIElementExtensions.RunOnUi(this.Flush, true);
            }
        }

	    private void Flush()
	    {
            // Returns without resetting the queued flag; Log also stops after disposal, so nothing
            // further is queued.
            if (this._disposed)
            {
                return;
            }

            List<LogEntryViewModel> temp;

            lock (this._sync)
	        {
	            // The two lists swap roles: the filled pending list becomes the batch to show, and
	            // the old batch list is cleared and reused as the new pending list, so no list is
	            // allocated per batch.
	            temp = this._pending;

	            this._flushed.Clear();

                this._pending = this._flushed;

	            this._flushed = temp;

                this._queued = false;
	        }

            // Entries are added outside the lock; producers only touch the pending list, which is
            // now the other list.
            for (var i = 0; i < this._flushed.Count; i++)
	        {
                this._logViewModel.Lines.Add(this._flushed[i]);
            }
	    }

        private readonly LogViewModel _logViewModel;

        private List<LogEntryViewModel> _pending;

        private List<LogEntryViewModel> _flushed;

        private bool _queued;

        private bool _disposed;
    }
}
