using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Extensions.Events
{
	/// <summary>
	/// Base of the events handed out by the <see cref="EventAggregator"/>: keeps the subscriptions
	/// and runs them when the event is published.
	/// </summary>
	public abstract class EventBase
	{
		private readonly List<IEventSubscription> _subscriptions = new List<IEventSubscription>();

		protected ICollection<IEventSubscription> Subscriptions
		{
			get { return _subscriptions; }
		}

		protected virtual SubscriptionToken InternalSubscribe( IEventSubscription eventSubscription )
		{
			// Disposing the token removes the subscription again.
			var token = new SubscriptionToken( Unsubscribe );
			eventSubscription.SubscriptionToken = token;
			lock ( Subscriptions )
				Subscriptions.Add( eventSubscription );
			return token;
		}

		protected virtual void InternalPublish( params object[] arguments )
		{
			// The strategies are taken under the lock and run outside it, so a subscriber may
			// subscribe or unsubscribe while the event is being published.
			var strategies = new List<Action<object[]>>();
			lock ( Subscriptions )
			{
				for ( var i = _subscriptions.Count - 1; i >= 0; i-- )
				{
					var strategy = _subscriptions[i].GetExecutionStrategy();
					if ( strategy == null )
						_subscriptions.RemoveAt( i );
					else
						strategies.Insert( 0, strategy );
				}
			}

			foreach ( var strategy in strategies )
				strategy( arguments );
		}

		public virtual void Unsubscribe( SubscriptionToken token )
		{
			lock ( Subscriptions )
				_subscriptions.RemoveAll( s => Equals( s.SubscriptionToken, token ) );
		}
	}
}
