/*
 * Adds a time limit to WebClient.OpenReadAsync. Each request starts a dispatcher timer. A
 * completed read clears the timer and forwards the result to OpenReadCompleted. If the timer fires
 * first, it cancels the request and calls the caller's timeout action.
 */
using System;
using System.Net;

namespace Infragistics.Prototypes.Updater.Extensions
{
    public class TimedWebClient
    {
        private readonly DispatcherTimerHelper _dispatcherTimer;
        private readonly WebClient _webClient;
        private Action _timeoutAction;
        /// <summary>
        /// Milliseconds, so requests get 15 seconds unless the caller passes another limit.
        /// </summary>
        const int DefaultTimeOut = 15000;

        public event EventHandler<OpenReadCompletedEventArgs> OpenReadCompleted;

        public TimedWebClient()
        {
            _dispatcherTimer = new DispatcherTimerHelper();
            _webClient = new WebClient();
            _webClient.OpenReadCompleted += OnWebClientOpenReadCompleted;
        }

        public void OpenReadAsync(Uri uri, Action timeoutAction)
        {
            this.OpenReadAsync(TimedWebClient.DefaultTimeOut, uri, timeoutAction);
        }

        public void OpenReadAsync(int timeOut, Uri uri, Action timeoutAction)
        {
            // The timer starts before the request is sent, so even a request that never completes
            // is bounded by the limit.
            _dispatcherTimer.SetTimeout(timeOut, OnTimeOut);
            _timeoutAction = timeoutAction;
            _webClient.OpenReadAsync(uri);
        }

        private void OnWebClientOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            _dispatcherTimer.ClearTimeout();
            if (OpenReadCompleted!=null)
                OpenReadCompleted.Invoke(sender, e);
            
        }

        private void OnTimeOut()
        {
            // Cancelling makes WebClient still raise OpenReadCompleted, with Cancelled set to
            // true. Subscribers therefore see the timeout action and then a cancelled completion,
            // and UpdateChecker ignores the second one.
            _webClient.CancelAsync();
            if (_timeoutAction != null)
            {
                _timeoutAction();
            }
        }
    }
}
