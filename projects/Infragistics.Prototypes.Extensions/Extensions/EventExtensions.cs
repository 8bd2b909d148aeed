/*
 * Runs an action once: immediately, or on an event's first raise, after which the handler unhooks
 * itself.
 */
using System;

namespace Infragistics.Prototypes.Extensions {

	public class EventExtensions {

		public static void OneShot<T>(
			Action action,
			Action<EventHandler<T>> registerHandler,
			Action<EventHandler<T>> unregisterHandler,
			bool fireImmediately = false
		) where T : EventArgs {

			if (fireImmediately) {
			
				action();
			
			} else {
				
				// Assigned separately so the lambda can refer to itself.
				EventHandler<T> handler = null;
				
				handler = (sender, e) => {
					
					action();
					
					unregisterHandler(handler);
				};
				
				registerHandler(handler);
			}
		}
		 
	}
}
