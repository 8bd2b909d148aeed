using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Extensions.Events
{
	/// <summary>
	/// This class encapsulates <see cref="EventBase"/> so that consumers can use strongly-typed
	/// parameters for the callback <see cref="Action{TPayload}"/>. 
	/// To define a composite event, define a new class that inherits from this one.
	/// </summary>
	/// <typeparam name="TPayload">
	/// Indicates the type of message this event carries. Can be used to pass information
	/// to the subscribers <see cref="Action{TPayload}"/>.
	/// </typeparam>
	public class CompositePresentationEvent<TPayload>: EventBase
	{
	    private IDispatcherFacade _uiDispatcher;
 
        /// <summary>
        /// Created on first use, when a UIThread subscription is made. There is one dispatcher per
        /// event instance, shared by all its UI-thread subscriptions.
        /// </summary>
        private IDispatcherFacade UIDispatcher
        {
            get
            {
                if ( _uiDispatcher == null)
                {
                    _uiDispatcher = new DefaultDispatcher();
                }
                return _uiDispatcher;
            }
        }

        public virtual bool Contains( Action<TPayload> subscriber )
		{
			// This takes the same lock as Unsubscribe, so the subscription list cannot change
			// during the scan. The Cast expects every entry to be an EventSubscription<TPayload>.
			lock ( Subscriptions )
			{
				var removeToken = Subscriptions.Cast<EventSubscription<TPayload>>().FirstOrDefault(evt => evt.Matches(subscriber));
				return removeToken != null;
			}
		}

		/// <summary>
		/// Publishes the <see cref="EventBase"/>.<br/>
		/// Notifies all subscribers.
		/// </summary>
		public virtual void Publish( TPayload payload )
		{
			InternalPublish( payload );
		}

		/// <summary>
		/// Adds the handler to receive the event notifications on the publisher thread.
		/// </summary>
		/// <param name="action">An <see cref="Action{TPayload}"/> delegate that references the method to invoke through the event aggregator.</param>
		public SubscriptionToken Subscribe( Action<TPayload> action )
		{
			// The defaults are the publisher thread and a weak reference to the action.
			return Subscribe( action, ThreadOption.PublisherThread );
		}

		/// <summary>
		/// Adds the handler to receive the event notifications.
		/// </summary>
		/// <param name="action">An <see cref="Action{TPayload}"/> that references the method to invoke through the event aggregator.</param>
		/// <param name="threadOption">The thread on which the <see cref="Action{TPayload}"/> will be executed.</param>
		public SubscriptionToken Subscribe( Action<TPayload> action, ThreadOption threadOption )
		{
			return Subscribe( action, threadOption, false );
		}

		/// <summary>
		/// Adds the handler to receive the event notifications.
		/// </summary>
		/// <param name="action">
		/// An <see cref="Action{TPayload}"/> that references the method to invoke through the event aggregator.
		/// </param>
		/// <param name="keepSubscriberReferenceAlive">
		/// When <see langword="false"/> the event aggregator will internally keep a <see langword="WeakReference"/> to the <paramref name="action"/> delegate.
		/// When <see langword="true"/> the event aggregator will internally keep a <see langword="StrongRefrence"/> to the <paramref name="action"/> delegate.
		/// </param>
		public SubscriptionToken Subscribe( Action<TPayload> action, bool keepSubscriberReferenceAlive )
		{
			return Subscribe( action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive );
		}

		/// <summary>
		/// Adds the handler to receive the event notifications.
		/// </summary>
		/// <param name="action">An <see cref="Action{TPayload}"/> that references the method to invoke through the event aggregator.</param>
		/// <param name="threadOption">The thread on which the <see cref="Action{TPayload}"/> will be executed.</param>
		/// <param name="keepSubscriberReferenceAlive">
		/// When <see langword="false"/> the event aggregator will internally keep a <see langword="WeakReference"/> to the <paramref name="action"/> delegate.
		/// When <see langword="true"/> the event aggregator will internally keep a <see langword="StrongRefrence"/> to the <paramref name="action"/> delegate.
		/// </param>
		public SubscriptionToken Subscribe( Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive )
		{
			return Subscribe( action, threadOption, keepSubscriberReferenceAlive, null );
		}

		/// <summary>
		/// Adds the handler to receive the event notifications.
		/// The <paramref name="action"/> will be executed if the <see cref="EventBase.Publish"/> method is called
		/// and the payload meets the criteria of the <paramref name="filter"/>.
		/// </summary>
		/// <param name="action">
		/// An <see cref="Action{TPayload}"/> that references the method to invoke through the event aggregator.
		/// </param>
		/// <param name="filter">
		/// An <see cref="Predicate{TPayload}"/> that filters the messages received by the subscriber.
		/// </param>
		/// <param name="threadOption">The thread on which the <see cref="Action{TPayload}"/> will be executed.</param>
		/// <param name="keepSubscriberReferenceAlive">
		/// When <see langword="false"/> the event aggregator will internally keep a <see langword="WeakReference"/> to the <paramref name="action"/> delegate.
		/// When <see langword="true"/> the event aggregator will internally keep a <see langword="StrongRefrence"/> to the <paramref name="action"/> delegate.
		/// </param>
		public virtual SubscriptionToken Subscribe( Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter )
		{
			var actionReference = new DelegateReference<TPayload>( action, keepSubscriberReferenceAlive );
			PredicateReference<TPayload> filterReference;
			// Without a filter, an always-true predicate is used. It is held strongly because
			// nothing else references that lambda, so a weak reference could let it be collected.
			if ( filter != null )
				filterReference = new PredicateReference<TPayload>( filter, keepSubscriberReferenceAlive );
			else
				filterReference = new PredicateReference<TPayload>( p => true, true );

			EventSubscription<TPayload> subscription;
			// Values not listed here fall back to delivery on the publisher thread, like
			// PublisherThread.
			switch ( threadOption )
			{
				case ThreadOption.PublisherThread:
					subscription = new EventSubscription<TPayload>( actionReference, filterReference );
					break;

				case ThreadOption.BackgroundThread:
					subscription = new BackgroundEventSubscription<TPayload>( actionReference, filterReference );
					break;

				case ThreadOption.UIThread:
					subscription = new DispatcherEventSubscription<TPayload>( actionReference, filterReference, UIDispatcher );
					break;

				default:
					subscription = new EventSubscription<TPayload>( actionReference, filterReference );
					break;
			}

			return InternalSubscribe( subscription );
		}

		/// <summary>
		/// Removes the subscription to the event.
		/// </summary>
		/// <param name="subscriber">An <see cref="Action{TPayload}"/> representing the notification to remove.</param>
		public virtual void Unsubscribe( Action<TPayload> subscriber )
		{
			// Only the first matching subscription is removed, so an action subscribed twice needs
			// two calls. With no match nothing changes.
			lock ( Subscriptions )
			{
				var removeToken = Subscriptions.Cast<EventSubscription<TPayload>>().FirstOrDefault(evt => evt.Matches(subscriber));
				if ( removeToken != null )
					Subscriptions.Remove( removeToken );
			}
		}
	}
}
