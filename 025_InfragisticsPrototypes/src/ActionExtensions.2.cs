namespace Infragistics.Prototypes
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows.Threading;
    
    /// <summary>
    /// Represents extension methods for handling  <see cref="System.Action"/> types.
    /// </summary>
	public static class ActionExtensions
    {
        /// <summary>
        /// Returns an <see cref="Action"/> which always proxies to the UI thread starting with the original <paramref name="action"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <remarks>
        /// This method has been introduced to work around issues in closures with local variables. A closure
        /// creates a new instance of the class that holds the rest of the method within it and assigns those
        /// values to fields so they can be referenced in other members; as such any code that runs outside
        /// the scope of the closure (e.g. asynchronously, with a timer, etc.) may access them in a state
        /// modified by the members in the class.
        /// </remarks>
        public static Action ToUiAction(this Action action)
        {
            // Nothing runs until the returned delegate is invoked, and every invocation calls
            // RunOnUi again.
            return () => action.RunOnUi(false);
        }

        /// <summary>
        /// Returns a <see cref="Task"/> that will produce an <see cref="Action"/> which always proxies to the
        /// UI thread starting with the original <paramref name="action"/>. The task is delayed for the
        /// specified time.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="millisecondsDelay">The delay to use when constructing the task.</param>
        /// <remarks>
        /// This method has been introduced to work around issues in closures with local variables. A closure
        /// creates a new instance of the class that holds the rest of the method within it and assigns those
        /// values to fields so they can be referenced in other members; as such any code that runs outside
        /// the scope of the closure (e.g. asynchronously, with a timer, etc.) may access them in a state
        /// modified by the members in the class.
        /// </remarks>
        public static Task ToUiAction(this Action action, int millisecondsDelay)
        {
            // A token created with false is never cancelled, so only the delay controls when the
            // action runs.
            return action.ToUiAction(millisecondsDelay, new CancellationToken(false));
        }

        /// <summary>
        /// Returns a <see cref="Task"/> that will produce an <see cref="Action"/> which always proxies to the
        /// UI thread starting with the original <paramref name="action"/>. The task is delayed for the
        /// specified time.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="millisecondsDelay">The delay to use when constructing the task.</param>
        /// <param name="cancellationToken">The CancellationToken to observe.</param>
        /// <remarks>
        /// This method has been introduced to work around issues in closures with local variables. A closure
        /// creates a new instance of the class that holds the rest of the method within it and assigns those
        /// values to fields so they can be referenced in other members; as such any code that runs outside
        /// the scope of the closure (e.g. asynchronously, with a timer, etc.) may access them in a state
        /// modified by the members in the class.
        /// </remarks>
        public static Task ToUiAction(this Action action, int millisecondsDelay, CancellationToken cancellationToken)
        {
            // TaskEx.Delay comes from Microsoft.Bcl.Async. A delay of -1 waits indefinitely; other
            // negative values throw ArgumentOutOfRangeException. If the token is cancelled before
            // the delay ends, OnlyOnRanToCompletion skips the action and the returned task ends
            // Canceled.
            return TaskEx
                .Delay(millisecondsDelay, cancellationToken)
                .ContinueWith(task =>
                {
                    // ExecuteSynchronously runs this on whichever thread completed the delay, not
                    // necessarily the UI thread.
                    if (task.IsCompleted)
                        action.RunOnUi(false);
                }, TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
