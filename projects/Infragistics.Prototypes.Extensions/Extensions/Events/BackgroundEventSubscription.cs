/*
 * An event subscription whose InvokeAction queues the action to the thread pool, so the call
 * returns without waiting for the action to run.
 */
using System;
using System.Threading;

namespace Infragistics.Prototypes.Extensions.Events {

    public class BackgroundEventSubscription<TPayload> : EventSubscription<TPayload> {

        #region constructors

        public BackgroundEventSubscription(DelegateReference<TPayload> actionReference, PredicateReference<TPayload> filterReference) :
            base(actionReference, filterReference) {
        }

        #endregion

        #region overrides

        public override void InvokeAction(Action<TPayload> action, TPayload argument) {
            // The argument is captured by the lambda, and the work item's state parameter is
            // ignored.
            ThreadPool.QueueUserWorkItem(_ => action(argument));
        }

        #endregion
    }

}
