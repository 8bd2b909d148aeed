using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Keeps the event handlers and the event commands of each data object in its
	/// <see cref="DataObject.EventHandlers"/> array. The array is replaced, never changed in place, so
	/// the array taken by <see cref="BeginRaiseEvent"/> stays the same while handlers subscribe or
	/// unsubscribe during the raise. A commands entry holds the event and its command collection.
	/// </summary>
	internal static class DataEventManager
	{
		#region Handlers

		public static void Subscribe(DataObject obj, DataEvent evnt, object handler)
		{
			if (handler != null)
				Add(obj, new DataEventHandler(evnt, handler));
		}

		public static void Unsubscribe(DataObject obj, object handler)
		{
			var handlers = obj.EventHandlers;
			if (handlers == null || handler == null)
				return;

			// The last subscription goes first, as with multicast delegates.
			for (int i = handlers.Length - 1; i >= 0; i--)
			{
				if (!(handlers[i].Handler is DataCollection<IDataEventCommand>) && handlers[i].Handler.Equals(handler))
				{
					RemoveAt(obj, i);
					return;
				}
			}
		}

		public static bool HasHandler(DataObject obj, DataEvent evnt)
		{
			var handlers = obj.EventHandlers;
			if (handlers != null)
			{
				for (int i = 0; i < handlers.Length; i++)
				{
					var commands = handlers[i].Handler as DataCollection<IDataEventCommand>;
					if (handlers[i].Event == evnt && (commands == null || commands.Count > 0))
						return true;
				}
			}
			return false;
		}

		public static DataEventHandler[] BeginRaiseEvent(DataObject obj)
		{
			return obj.EventHandlers;
		}

		public static void EndRaiseEvent(DataEventHandler[] handlers)
		{
			// Nothing to release: the handlers array is never changed in place.
		}

		/// <summary>
		/// Calls the handlers of the event in the order they subscribed. A typed handler is called
		/// directly; the event itself invokes the others: its commands, and the handlers of the
		/// standard notifications (INotifyPropertyChanged, INotifyCollectionChanged).
		/// </summary>
		public static void Raise<TArgs>(DataEventHandler[] handlers, DataObject obj, DataEvent evnt, TArgs args)
		{
			if (handlers == null)
				return;

			for (int i = 0; i < handlers.Length; i++)
			{
				if (handlers[i].Event != evnt)
					continue;

				var typedHandler = handlers[i].Handler as EventHandler<TArgs>;
				if (typedHandler != null)
					typedHandler(obj, args);
				else
					evnt.InvokeHandler(handlers[i].Handler, obj, args);
			}
		}

		#endregion // Handlers

		#region Commands

		public static DataCollection<IDataEventCommand> GetCommands(DataObject obj, DataEventCommandProperty property)
		{
			return GetCommands(obj, property.Event, true);
		}

		/// <summary>
		/// Gets the commands of the event; without commands, creates the collection when
		/// <paramref name="create"/> is set and returns null otherwise.
		/// </summary>
		public static DataCollection<IDataEventCommand> GetCommands(DataObject obj, DataEvent evnt, bool create = true)
		{
			var handlers = obj.EventHandlers;
			if (handlers != null)
			{
				for (int i = 0; i < handlers.Length; i++)
				{
					var commands = handlers[i].Handler as DataCollection<IDataEventCommand>;
					if (commands != null && handlers[i].Event == evnt)
						return commands;
				}
			}

			return create ? CreateCommandsCollection(obj, evnt.CommandProperty) : null;
		}

		public static DataCollection<IDataEventCommand> CreateCommandsCollection(DataObject obj, DataEventCommandProperty property)
		{
			var commands = new DataCollection<IDataEventCommand>(obj, property);
			Add(obj, new DataEventHandler(property.Event, commands));
			DataObjectImpl.NotifyCollectionCreated(obj, property, commands);
			return commands;
		}

		public static void AddCommand(DataObject obj, DataEventCommandProperty property, IDataEventCommand command)
		{
			GetCommands(obj, property.Event, true).Add(command);
		}

		public static bool RemoveCommand(DataObject obj, DataEventCommandProperty property, IDataEventCommand command)
		{
			var commands = GetCommands(obj, property.Event, false);
			return commands != null && commands.Remove(command);
		}

		public static void ClearCommands(DataObject obj, DataEventCommandProperty property)
		{
			var commands = GetCommands(obj, property.Event, false);
			if (commands != null)
				commands.Clear();
		}

		public static bool HasCommand(DataObject obj, DataEvent evnt)
		{
			var commands = GetCommands(obj, evnt, false);
			return commands != null && commands.Count > 0;
		}

		public static IEnumerable<DataEvent> GetEventsWithCommands(DataObject obj)
		{
			var handlers = obj.EventHandlers;
			if (handlers == null)
				yield break;

			for (int i = 0; i < handlers.Length; i++)
			{
				var commands = handlers[i].Handler as DataCollection<IDataEventCommand>;
				if (commands != null && commands.Count > 0)
					yield return handlers[i].Event;
			}
		}

		/// <summary>
		/// Writes the non-empty command collections as the values of the events' command properties.
		/// </summary>
		public static void WriteCommandValues(DataEventHandler[] handlers, IDataPropertyWriter writer)
		{
			for (int i = 0; i < handlers.Length; i++)
			{
				var commands = handlers[i].Handler as DataCollection<IDataEventCommand>;
				if (commands != null && commands.Count > 0)
					writer.WriteCollection(handlers[i].Event.CommandProperty, commands);
			}
		}

		#endregion // Commands

		#region Private methods

		private static void Add(DataObject obj, DataEventHandler entry)
		{
			var handlers = obj.EventHandlers;
			int count = handlers == null ? 0 : handlers.Length;
			var newHandlers = new DataEventHandler[count + 1];

			if (handlers != null)
				Array.Copy(handlers, newHandlers, count);

			newHandlers[count] = entry;
			obj.EventHandlers = newHandlers;
		}

		private static void RemoveAt(DataObject obj, int index)
		{
			var handlers = obj.EventHandlers;

			if (handlers.Length == 1)
			{
				obj.EventHandlers = null;
				return;
			}

			var newHandlers = new DataEventHandler[handlers.Length - 1];
			Array.Copy(handlers, 0, newHandlers, 0, index);
			Array.Copy(handlers, index + 1, newHandlers, index, handlers.Length - index - 1);
			obj.EventHandlers = newHandlers;
		}

		#endregion // Private methods
	}
}
