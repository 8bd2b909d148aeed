/*
 * Wraps an action and a filter, both required at construction. The execution strategy takes the
 * first argument as the payload, or the type's default when arguments are missing or the first one
 * is null. It runs the filter on that payload and, if the filter passes, calls InvokeAction, which
 * subclasses may override to change how the action is run.
 */
using System;

namespace Infragistics.Prototypes.Extensions.Events
{
	/// <summary>
	/// A subscriber of a <see cref="CompositePresentationEvent{TPayload}"/>: runs the action on the
	/// publisher thread when the filter lets the payload through.
	/// </summary>
	public class EventSubscription<TPayload> : IEventSubscription
	{
		private readonly DelegateReference<TPayload> _actionReference;
		private readonly PredicateReference<TPayload> _filterReference;

		public EventSubscription( DelegateReference<TPayload> actionReference, PredicateReference<TPayload> filterReference )
		{
			if ( actionReference == null )
				throw new ArgumentNullException( "actionReference" );
			if ( filterReference == null )
				throw new ArgumentNullException( "filterReference" );

			_actionReference = actionReference;
			_filterReference = filterReference;
		}

		public SubscriptionToken SubscriptionToken { get; set; }

		public bool Matches( Action<TPayload> subscriber )
		{
			return _actionReference.Matches( subscriber );
		}

		public virtual Action<object[]> GetExecutionStrategy()
		{
			return arguments =>
			{
				// A non-null first argument of another type throws InvalidCastException here,
				// before the filter runs.
				var payload = arguments != null && arguments.Length > 0 && arguments[0] != null ? (TPayload)arguments[0] : default(TPayload);
				if ( _filterReference.Predicate( payload ) )
					InvokeAction( _actionReference.Action, payload );
			};
		}

		public virtual void InvokeAction( Action<TPayload> action, TPayload argument )
		{
			action( argument );
		}
	}
}
