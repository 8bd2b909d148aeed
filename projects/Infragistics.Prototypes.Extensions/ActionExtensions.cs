using System;
using System.Threading;
using System.Threading.Tasks;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// Contains extensions on non-Visual objects, such as actions.
    /// </summary>
    public static class ActionExtensions
    {

        #region ReturnAction

        /// <summary>
        /// Returns an <see cref="Action"/> whose execution will be wrapped into a call to <see cref="UIElementExtensions.RunOnUi(Action, bool)"/>.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Action ToUiAction(this Action action)
        {
            // Marshalling happens on each invocation of the returned delegate. Nothing runs until
            // it is called.
            return () => action.RunOnUi(false);
        }

        public static Task ToUiAction(this Action action, int millisecondsDelay)
        {
            return action.ToUiAction(millisecondsDelay, default(CancellationToken));
        }

        public static Task ToUiAction(this Action action, int millisecondsDelay, CancellationToken cancellationToken)
        {
            // If cancellation comes before the delay ends, the action never runs and the returned
            // task ends canceled. ExecuteSynchronously runs the hand-off on the thread that
            // completes the delay.
            return TaskEx.Delay(millisecondsDelay, cancellationToken).ContinueWith(
                            task =>
                            {
                                if (task.IsCompleted)
                                {
                                    action.RunOnUi(false);
                                }
                            }, 
                            TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously);
        }

        #endregion // ReturnAction
    }
}
