using System;
using System.Net;
using System.Threading;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// This is a WebClient class that utilizes a Dispatcher to fire off an action on a timeout based off of the timeout value. 
	/// </summary>
	public class TimedWebClient
	{
		/// <summary>
		/// The default timeout is in milliseconds, so 15000 is 15 seconds.
		/// </summary>
		private const int DefaultTimeOut = 15000;
        // Use a Timer instead of a DispatcherTimer since DispatcherTimer can't be used on background threads in SL5.
		private readonly Timer _dispatcherTimer;
		private readonly WebClient _webClient;
		private readonly SynchronizationContext _context;
        private bool _completed;
        private Action _timeoutAction;
        private readonly object _syncRoot = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="TimedWebClient"/> class.
		/// </summary>
		public TimedWebClient()
		{
			// The context is captured on the constructing thread. Completion and timeout are
			// posted back to it when there is one.
			_context = SynchronizationContext.Current;
            // Created disarmed. OpenReadAsync arms it once per request.
            _dispatcherTimer = new Timer(OnTimeOut, null, Timeout.Infinite, Timeout.Infinite);

			_webClient = new WebClient();
			_webClient.OpenReadCompleted += OnWebClientOpenReadCompleted;
		}

		/// <summary>
		/// Opens the read async.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <param name="timeoutAction">The timeout action.</param>
		public void OpenReadAsync(Uri uri, Action timeoutAction)
		{
			OpenReadAsync(DefaultTimeOut, uri, timeoutAction);
		}

		/// <summary>
		/// Opens the read async.
		/// </summary>
		/// <param name="timeOut">The time out.</param>
		/// <param name="uri">The URI.</param>
		/// <param name="timeoutAction">The timeout action.</param>
		public void OpenReadAsync(int timeOut, Uri uri, Action timeoutAction)
		{
			lock (_syncRoot)
			{
				_completed = false;
				_timeoutAction = timeoutAction;
			}
			_webClient.OpenReadAsync(uri);
            
			// A one-shot timer. Calling this again on the same instance restarts it and replaces
			// the timeout action.
			_dispatcherTimer.Change(timeOut, Timeout.Infinite);
		}

		/// <summary>
		/// Handles the <c>OpenReadCompleted</c> event of the web client.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Net.OpenReadCompletedEventArgs" /> instance containing the event data.</param>
		private void OnWebClientOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
		{
			// Disarming first lowers the chance of a timeout firing after completion. The
			// _completed flag covers the rest.
			_dispatcherTimer.Change(Timeout.Infinite, Timeout.Infinite);

			lock (_syncRoot)
			{
				_timeoutAction = null;
				_completed = true;
			}

            //dispatch the event to the creating context when there is one.
			if (_context != null)
			{
				// The event args are captured and raised later on the original context.
				_context.Post(s => NotifyOpenReadCompleted(sender, e), null);
			}
			else
			{
				NotifyOpenReadCompleted(sender, e);
			}
		}

        private void OnTimeOut(object state)
        {
            if (_context != null)
            {
                // The timer fires on a pool thread, so the timeout is moved to the captured
                // context before touching the web client.
                _context.Post(s => DoTimeout(), null);
            }
            else
            {
                DoTimeout();
            }
        }

        private void DoTimeout()
        {
            // Skips the cancel and the action if the read has already completed.
            Action action;
            lock (_syncRoot)
            {
                if (_completed)
                    return;

                action = _timeoutAction;
                _timeoutAction = null;

                //stops any async activities currently running
                _webClient.CancelAsync();
            }

            if (action != null)
                action();
        }

		/// <summary>
		/// Notifies the open read completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Net.OpenReadCompletedEventArgs"/> instance containing the event data.</param>
		private void NotifyOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
		{
			if (OpenReadCompleted != null)
				OpenReadCompleted(sender, e);
		}

		/// <summary>
		/// Occurs when [open read completed].
		/// </summary>
		public event EventHandler<OpenReadCompletedEventArgs> OpenReadCompleted;

	}
}
