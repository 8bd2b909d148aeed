/*
 * An event subscription whose InvokeAction passes the action and argument to an
 * IDispatcherFacade's BeginInvoke, so that dispatcher decides where and when the action runs.
 */
using System;

namespace Infragistics.Prototypes.Extensions.Events {

	public class DispatcherEventSubscription<TPayload> : EventSubscription<TPayload> {

		readonly IDispatcherFacade _dispatcher;

		public DispatcherEventSubscription(
			DelegateReference<TPayload> actionReference,
			PredicateReference<TPayload> filterReference,
			IDispatcherFacade dispatcher) :
			base(actionReference, filterReference) {
			_dispatcher = dispatcher;
		}

		public override void InvokeAction(Action<TPayload> action, TPayload argument) {
			_dispatcher.BeginInvoke(action, argument);
		}
	}
}
