/*
 * Wraps WebClient.OpenReadAsync with a one-shot timeout and an optional Task result. OpenReadAsync
 * records the timeout action, starts the download and arms a timer. Whichever of completion or the
 * timer comes first wins, with _completed and _timeoutAction guarded by _syncRoot. On timeout the
 * request is cancelled and the action runs. On completion the timer is stopped and both the task
 * and OpenReadCompleted are notified, posted to the SynchronizationContext captured at
 * construction when there is one.
 */
using System;
using System.IO;
using System.Net;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Web client that sends async request to the web and allows application to specify timeout
    /// </summary>
    public class TimedWebClient
    {
        /// <summary>
        /// 15000 ms, that is 15 seconds.
        /// </summary>
        private const int DefaultTimeOut = 15000;
        private readonly Timer _dispatcherTimer;
        private readonly WebClient _webClient;
        private readonly SynchronizationContext _context;
        /// <summary>
        /// Task of the latest ReadAsync; cleared when it completes or times out, so later
        /// completions leave it alone.
        /// </summary>
        private TaskCompletionSource<Stream> _tcs;

        private bool _completed;
        private Action _timeoutAction;
        private readonly object _syncRoot = new object();

        public TimedWebClient()
        {
            _context = SynchronizationContext.Current; // remember synchronization context we started from
            // Created disabled; OpenReadAsync arms it with an Infinite period, so it fires at most
            // once per request.
            _dispatcherTimer = new Timer(OnTimeOut, null, Timeout.Infinite, Timeout.Infinite);
            _webClient = new WebClient();
            _webClient.OpenReadCompleted += OnWebClientOpenReadCompleted;
        }

        public Task<Stream> ReadAsync(Uri uri, int timeOutMilliseconds){
            _tcs = new TaskCompletionSource<Stream>();
            OpenReadAsync(timeOutMilliseconds, uri, () =>
                {
                    // After a timeout _tcs is null, so the cancelled completion that WebClient
                    // raises next reaches only the OpenReadCompleted event.
                    _tcs.TrySetCanceled();
                    _tcs = null;
                });
            return _tcs.Task;
        }

        public Task<Stream> ReadAsync(Uri uri)
        {
            return ReadAsync(uri, DefaultTimeOut);
        }
        public void OpenReadAsync(Uri uri, Action timeoutAction)
        {
            OpenReadAsync(DefaultTimeOut, uri, timeoutAction);
        }

        public void OpenReadAsync(int timeOut, Uri uri, Action timeoutAction)
        {
            lock (_syncRoot)
            {
                // Reset before starting, so a finished earlier request does not suppress this
                // one's timeout.
                _completed = false;
                _timeoutAction = timeoutAction;
            }

            _webClient.OpenReadAsync(uri);
            _dispatcherTimer.Change(timeOut, Timeout.Infinite);
        }

        private void OnWebClientOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // Stopping the timer first keeps a late tick from cancelling a request that has
            // already finished.
            _dispatcherTimer.Change(Timeout.Infinite, Timeout.Infinite);
            lock (_syncRoot)
            {
                _timeoutAction = null;
                _completed = true;
            }

            if (_context != null)
                _context.Post(s => NotifyOpenReadCompleted(sender, e), null);
            else
                NotifyOpenReadCompleted(sender, e);
        }

        /// <summary>
        /// Called when the timer has lapsed
        /// </summary>
        /// <param name="state"></param>
        private void OnTimeOut(object state)
        {
            // switch to UI thread and restart; should pass state so we can control whether to abort or not when request has been competed
            // but it is ok for now
            if (_context != null)
                _context.Post(s => DoTimeout(), null);
            else
                DoTimeout();
        }

        private void DoTimeout()
        {
            Action action;
            lock (_syncRoot)
            {
                // A timer tick queued just before completion lands here and is ignored.
                if (_completed)
                    return;
                action = _timeoutAction;
                _timeoutAction = null;
                // Cancelling makes WebClient raise OpenReadCompleted with Cancelled set.
                _webClient.CancelAsync();
            }
            if (action != null)
            {
                // Runs outside the lock, after the request has been cancelled.
                action(); // dispatch on the UI thread
            }
        }

        public event EventHandler<OpenReadCompletedEventArgs> OpenReadCompleted;

        private void NotifyOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (_tcs != null)
            {
                if (e.Cancelled)
                {
                    _tcs.TrySetCanceled();
                }
                else if (e.Error != null)
                {
                    _tcs.TrySetException(e.Error);
                }
                else
                {
                    _tcs.TrySetResult(e.Result);
                }
                _tcs = null;
            }

            if (OpenReadCompleted != null)
            {
                OpenReadCompleted(sender, e);
            }
        }
    }
}
