using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Extensions.Events {
	/// <summary>
	/// Keeps one event object per event type. Every call to GetEvent for the same type returns the
	/// same instance.
	/// </summary>
	public class EventAggregator : IEventAggregator {
		readonly Dictionary<System.Type, EventBase> _events = new Dictionary<System.Type, EventBase>();


		/// <summary>
		/// Gets an instance of an event object of the specified type. If an existing
		/// instance of the specified event type is not found, a new instance is created.
		/// </summary>
		/// <typeparam name="TEventType">The type of event to get. This type must
		/// inherit from <see cref="EventBase"/>.</typeparam>
		/// <returns>A new or previously existing instance of the event type.</returns>
		public TEventType GetEvent<TEventType>() where TEventType : EventBase, new() {
			EventBase existingEvent = null;
			// The first request for a type creates and stores the instance. Later requests cast
			// the stored one, which always has that type because the key is typeof(TEventType).
			if (!_events.TryGetValue(typeof(TEventType), out existingEvent)) {
				var newEvent = new TEventType();
				_events[typeof(TEventType)] = newEvent;

				return newEvent;
			}

			return (TEventType)existingEvent;
		}
	}
}
