/*
 * Static helpers that generated data-object members call to store property values, keep parent
 * links in step and announce changes. A setter writes the backing field, marks the property as
 * written, and then calls NotifyValueSet. NotifyValueSet opens a dependency-update bracket and an
 * event-raise bracket, tells the object's DataContext, updates dependencies, calls the optional
 * per-property callback, and raises PropertyChangedEvent last. Collection creation and change
 * notifications use the same brackets. The remaining members wrap DataAction calls in begin/end
 * notifications when listeners exist, forward metadata and event subscription calls, and throw the
 * framework's InvalidOperationExceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data
{
	public static class DataObjectImpl
	{
		#region Common property value setting methods

		/// <summary>
		/// Empty strings pass and only null throws, through ThrowPropertyCannotBeNull. Setters such
		/// as DataEnumValue.Name call this before the value is stored, so a null never reaches the
		/// field.
		/// </summary>
		public static void ValidateStringValue(String value, String propertyName)
		{
			if (value == null)
				ThrowPropertyCannotBeNull(propertyName);
		}

		/// <summary>
		/// Parent links are changed only when the old or new value is a DataObject and the property
		/// sets parents without being a parent property itself. Example: replacing child A with
		/// child B detaches A, then attaches B to obj. There is no equality check here, so callers
		/// compare values first, as the DataEnumValue setters do.
		/// </summary>
		public static void SetObjectValue(DataObject obj, DataProperty property, Object value, Action<Object, Object> propertyChanged, ref Object field)
		{
			Object oldValue = field;
			field = value;
			obj.NotifyValueWritten(property);

			// Unset the old parent, and set the new parent if necessary
			if (value is DataObject || oldValue is DataObject)
				if (property.IsSetParent && !property.IsParent)
					SetObjectParent(obj, oldValue as DataObject, value as DataObject, property);

			NotifyValueSet(obj, property, oldValue, value, propertyChanged);
		}

		/// <summary>
		/// Typed form for DataObject values, so no type test is needed; SetObjectParent skips
		/// whichever of the two values is null.
		/// </summary>
		public static void SetDataObjectValue<T>(DataObject obj, DataProperty property, T value, Action<T, T> propertyChanged, ref T field)
			where T : DataObject
		{
			T oldValue = field;
			field = value;
			obj.NotifyValueWritten(property);

			// Unset the old parent, and set the new parent if necessary
			if (property.IsSetParent && !property.IsParent)
				SetObjectParent(obj, oldValue, value, property);

			NotifyValueSet(obj, property, oldValue, value, propertyChanged);
		}

		/// <summary>
		/// For values that never own a parent: write the field, mark it written, then notify with
		/// the optional callback.
		/// </summary>
		public static void SetValue<T>(DataObject obj, DataProperty property, T value, Action<T, T> propertyChanged, ref T field)
		{
			T oldValue = field;
			field = value;
			obj.NotifyValueWritten(property);
			NotifyValueSet(obj, property, oldValue, value, propertyChanged);
		}

		/// <summary>
		/// Same as the overload above, with no per-property callback.
		/// </summary>
		public static void SetValue<T>(DataObject obj, DataProperty property, T value, ref T field)
		{
			SetValue(obj, property, value, null, ref field);
		}

		/// <summary>
		/// The nullable field holds a local value. When it is empty, the reported old value comes
		/// from property.GetValue(obj), and this is read before the field is overwritten so the new
		/// value is not reported as the old one.
		/// </summary>
		public static void SetValue<T>(DataObject obj, DataProperty property, T value, Action<T, T> propertyChanged, ref T? field)
			where T : struct
		{
			T oldValue = field.HasValue ? field.Value : (T)property.GetValue(obj);
			field = value;
			obj.NotifyValueWritten(property);
			NotifyValueSet(obj, property, oldValue, value, propertyChanged);
		}

		/// <summary>
		/// Unlike the setters above, parents are updated before the field changes and without
		/// checking IsSetParent. Only the DataContext is told, unless the property is hidden. No
		/// dependencies, callbacks or events run. The previous value is returned to the caller.
		/// </summary>
		public static T SetPropertyObjectWithParentToField<T>(DataObject obj, DataProperty property,
			T value, ref T field)
			where T : DataObject
		{
			SetObjectParent(obj, field, value, property);
			T oldValue = field;
			field = value;
			obj.NotifyValueWritten(property);
			if (obj.DataContext != null && !property.IsHidden)
				obj.DataContext.NotifySetPropertyValue(obj, property, oldValue, value);
			return oldValue;
		}

		/// <summary>
		/// For callers that have already stored the value themselves: marks it written and runs the
		/// full notification without a callback.
		/// </summary>
		public static void NotifySetValue(DataObject obj, DataProperty property, Object oldValue, Object value)
		{
			obj.NotifyValueWritten(property);
			NotifyValueSet<Object>(obj, property, oldValue, value, null);
		}

		#endregion // Common property value setting methods

		#region Common collection notification methods

		/// <summary>
		/// True when anything could observe a collection change: a DataContext, a handler for the
		/// given event, or collection dependencies.
		/// </summary>
		public static Boolean HasCollectionChangedHandlers<T>(T collection, DataEvent collectionChangedEvent)
			where T : DataObject, IDataCollection
		{
			DataObject obj = collection;
			return obj.DataContext != null || collectionChangedEvent.HasHandler(obj) || obj.HasCollectionDependencies;
		}

		/// <summary>
		/// The same test for a DataCollection&lt;T&gt;, read from its own members.
		/// </summary>
		public static Boolean HasCollectionChangedHandlers<T>(DataCollection<T> collection, DataEvent collectionChangedEvent)
		{
			return collection.DataContext != null || collectionChangedEvent.HasHandler(collection) || collection.HasCollectionDependencies;
		}

		/// <summary>
		/// Hidden properties raise nothing. The context is told before event handlers, and the
		/// handler list taken by BeginRaiseEvent is released in finally even if the context or a
		/// handler throws.
		/// </summary>
		public static void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection)
		{
			if (!property.IsHidden)
			{
				DataEventHandler[] handlers = DataEventManager.BeginRaiseEvent(obj);
				try
				{
					// Get the context and notify if not null
					if (obj.DataContext != null)
						obj.DataContext.NotifyCollectionCreated(obj, property, collection);

					if (handlers != null)
						DataEventManager.Raise(handlers, obj, DataObject.CollectionCreatedEvent, new DataCollectionCreatedEventArgs(property, collection));
				}
				finally
				{
					DataEventManager.EndRaiseEvent(handlers);
				}
			}
		}

		/// <summary>
		/// oldItem and newItem are each a single item, or an Object[] of items when the matching
		/// ItemArray flag is true; null means none. A collection with no owner property always
		/// notifies. Order is context, then dependencies, then the event. Example: adding x at
		/// index 3 passes newItem=x with newItemArray=false, giving NewItems={x},
		/// NewStartingIndex=3 and an empty OldItems.
		/// </summary>
		public static void NotifyCollectionChanged<T>(T collection, DataEvent changedEvent, DataCollectionChangedAction action,
			Object oldItem, Int32 oldStartingIndex, Boolean oldItemArray, Object newItem, Int32 newStartingIndex, Boolean newItemArray)
			where T : DataObject, IDataCollection
		{
			DataProperty ownerProperty = ((IDataCollection)collection).OwnerProperty;
			if (ownerProperty == null || !ownerProperty.IsHidden)
			{
				DataObject obj = collection;
				Int32 savedDependencyIndex;
				DataDependency[] dependencies = obj.BeginUpdateDependencies(out savedDependencyIndex);
				DataEventHandler[] handlers = DataEventManager.BeginRaiseEvent(obj);
				try
				{
					// Get the context and notify if not null
					if (obj.DataContext != null)
						obj.DataContext.NotifyCollectionChanged((IDataCollection)collection, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);

					// Update dependencies
					if (dependencies != null)
						DataDependencyList.UpdateCollectionDependencies(dependencies, savedDependencyIndex, (IDataCollection)collection, action, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);

					// The event args constructor rejects null arrays, so a missing side becomes
					// DataPool.Empty and a single item is wrapped in a one-element array.
					var args = new DataCollectionChangedEventArgs(action,
						oldItem == null ? DataPool.Empty<Object>() : oldItemArray ? (Object[])oldItem : new Object[] { oldItem }, oldStartingIndex,
						newItem == null ? DataPool.Empty<Object>() : newItemArray ? (Object[])newItem : new Object[] { newItem }, newStartingIndex);

					// Raise event last
					if (obj.EventHandlers != null)
						DataEventManager.Raise(handlers, obj, changedEvent, args);
				}
				finally
				{
					// Both brackets are closed even when the context, a dependency update or a
					// handler throws.
					obj.EndUpdateDependencies(dependencies);
					DataEventManager.EndRaiseEvent(handlers);
				}
			}
		}

		#endregion // Common collection notification methods

		#region Common property value reset methods

		/// <summary>
		/// Does nothing if the field is already null. Otherwise the field is cleared, and
		/// NotifyReset announces a change only if the old value differs from the property default.
		/// </summary>
		public static void Reset<T>(DataProperty property, DataObject obj, ref T field)
			where T : class
		{
			if (field != null)
			{
				T oldValue = field;
				field = null;
				NotifyReset(property, obj, oldValue);
			}
		}

		/// <summary>
		/// Nullable struct counterpart; the unwrapped old value is boxed when passed to
		/// NotifyReset.
		/// </summary>
		public static void Reset<T>(DataProperty property, DataObject obj, ref T? field)
			where T : struct
		{
			if (field != null)
			{
				T oldValue = field.Value;
				field = null;
				NotifyReset(property, obj, oldValue);
			}
		}

		#endregion // Common property value reset methods

		#region Common read-only collection notification method

		/// <summary>
		/// Sets the storage size of the type's Metadata collection ahead of the AddMetadata calls.
		/// </summary>
		public static void SetMetadataCapacity(DataType type, int capacity)
		{
			type.Metadata.Capacity = capacity;
		}

		public static void AddMetadata(DataType type, DataObject metadata)
		{
			type.Metadata.Add(metadata);
		}

		/// <summary>
		/// Member-level counterparts of the two type-level metadata helpers above.
		/// </summary>
		public static void SetMetadataCapacity(DataMember member, int capacity)
		{
			member.Metadata.Capacity = capacity;
		}

		public static void AddMetadata(DataMember member, DataObject metadata)
		{
			member.Metadata.Add(metadata);
		}

		#endregion // Common read-only collection notification method

		#region Common event notification method

		/// <summary>
		/// Subscription is handled entirely by DataEventManager.
		/// </summary>
		public static void Subscribe(DataObject obj, DataEvent evnt, Object handler)
		{
			DataEventManager.Subscribe(obj, evnt, handler);
		}

		public static void Unsubscribe(DataObject obj, Object handler)
		{
			DataEventManager.Unsubscribe(obj, handler);
		}

		#endregion // Common event notification method

		#region Event commands

		public static IEnumerable<DataEvent> GetEventsWithCommands(DataObject obj)
		{
			return DataEventManager.GetEventsWithCommands(obj);
		}

		/// <summary>
		/// Writes nothing when the object has no event handlers.
		/// </summary>
		public static void WriteEventCommands(DataObject obj, Serialization.IDataPropertyWriter writer)
		{
			if (obj.EventHandlers != null)
				DataEventManager.WriteCommandValues(obj.EventHandlers, writer);
		}

		#endregion // Event commands

		#region DataAction invocation

		/// <summary>
		/// Shared zero-length array passed by the parameterless Invoke, so no new array is built
		/// per call.
		/// </summary>
		private static readonly Object[] _EmptyArgs = new Object[0];

		/// <summary>
		/// With listeners, the handler runs between NotifyBeginInvoke and NotifyEndInvoke, and both
		/// receive the same args array. Without listeners, the handler runs alone and no array is
		/// built.
		/// </summary>
		public static void Invoke(DataObject obj, DataAction action, Action handler)
		{
			if (DataActionManager.HasListeners)
			{
				var args = _EmptyArgs;
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler();
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler();
			}
		}

		/// <summary>
		/// The argument is boxed into a one-element array only when listeners exist.
		/// </summary>
		public static void Invoke<TArg>(DataObject obj, DataAction action, Action<TArg> handler, TArg arg)
		{
			if (DataActionManager.HasListeners)
			{
				var args = new Object[] { arg };
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler(arg);
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler(arg);
			}
		}

		/// <summary>
		/// Same pattern as above, with two arguments packed in order.
		/// </summary>
		public static void Invoke<TArg1, TArg2>(DataObject obj, DataAction action, Action<TArg1, TArg2> handler, TArg1 arg1, TArg2 arg2)
		{
			if (DataActionManager.HasListeners)
			{
				var args = new Object[] { arg1, arg2 };
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler(arg1, arg2);
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler(arg1, arg2);
			}
		}

		/// <summary>
		/// Same pattern as above, with three arguments.
		/// </summary>
		public static void Invoke<TArg1, TArg2, TArg3>(DataObject obj, DataAction action, Action<TArg1, TArg2, TArg3> handler, TArg1 arg1, TArg2 arg2, TArg3 arg3)
		{
			if (DataActionManager.HasListeners)
			{
				var args = new Object[] { arg1, arg2, arg3 };
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler(arg1, arg2, arg3);
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler(arg1, arg2, arg3);
			}
		}

		/// <summary>
		/// Same pattern as above, with four arguments.
		/// </summary>
		public static void Invoke<TArg1, TArg2, TArg3, TArg4>(DataObject obj, DataAction action, Action<TArg1, TArg2, TArg3, TArg4> handler, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
		{
			if (DataActionManager.HasListeners)
			{
				var args = new Object[] { arg1, arg2, arg3, arg4 };
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler(arg1, arg2, arg3, arg4);
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler(arg1, arg2, arg3, arg4);
			}
		}

		/// <summary>
		/// The caller's args array goes unchanged to the listeners and to the handler, which also
		/// receives obj.
		/// </summary>
		public static void InvokeWithArgumentArray(DataObject obj, DataAction action, Action<DataObject, object[]> handler, object[] args)
		{
			if (DataActionManager.HasListeners)
			{
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler(obj, args);
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler(obj, args);
			}
		}

		/// <summary>
		/// Same as the overload above, except the handler is not given obj.
		/// </summary>
		public static void InvokeWithArgumentArray(DataObject obj, DataAction action, Action<object[]> handler, object[] args)
		{
			if (DataActionManager.HasListeners)
			{
				DataActionManager.NotifyBeginInvoke(obj, action, args);
				handler(args);
				DataActionManager.NotifyEndInvoke(obj, action, args);
			}
			else
			{
				handler(args);
			}
		}

		#endregion // DataAction invocation

		#region ThrowIf* methods

		/// <summary>
		/// Every Throw method always throws InvalidOperationException with an SR message. Those
		/// declared to return DataObject or Object never return; the return type only lets them
		/// appear in expressions.
		/// </summary>
		public static void ThrowCannotSetCalculatedProperty(String propertyName)
		{
			throw new InvalidOperationException(SR.CannotSetCalculatedProperty(propertyName));
		}

		public static DataObject ThrowCannotSetCollectionProperty(String propertyName)
		{
			throw new InvalidOperationException(SR.CannotSetCollectionProperty(propertyName));
		}

		public static void ThrowCannotSetParentProperty(String propertyName)
		{
			throw new InvalidOperationException(SR.CannotSetParentProperty(propertyName));
		}

		public static void ThrowCannotSetParentPropertyProperty(String propertyName)
		{
			// Unlike the others, this message is formatted here from an SR format string using the
			// invariant culture.
			throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, SR.CannotSetParentPropertyProperty, propertyName));
		}

		/// <summary>
		/// Matches the create-instance delegate shape, as in DataId.DataTypeInstance, for types
		/// that cannot be instantiated. A null type fails in DataContract before the main throw.
		/// </summary>
		public static Object ThrowCreateInstanceNotSupported(DataType type)
		{
			DataContract.NotNull(type, "type");
			throw new InvalidOperationException(SR.CreateInstanceNotSupported(type.FullName));
		}

		public static void ThrowNoSuchProperty(String propertyName)
		{
			throw new InvalidOperationException(SR.PropertyDoesNotExist(propertyName));
		}

		public static void ThrowObjectAlreadyHasAParent(String propertyName)
		{
			throw new InvalidOperationException(SR.ObjectAlreadyHasAParent(propertyName));
		}

		public static void ThrowObjectDoesNotHaveParentOfExpectedType()
		{
			throw new InvalidOperationException(SR.ObjectDoesNotHaveParentOfExpectedType);
		}

		public static DataObject ThrowPropertyCannotBeNull(String propertyName)
		{
			throw new InvalidOperationException(SR.PropertyCannotBeNull(propertyName));
		}

		#endregion // ThrowIf* methods

		#region Internal members

		/// <summary>
		/// Compares the default with the old value using DataObject.EqualValues. If they are equal,
		/// the property is not marked written and nothing is raised; no callback is passed.
		/// </summary>
		internal static void NotifyReset(DataProperty property, DataObject obj, Object oldValue)
		{
			Object value = property.GetDefaultValue(obj);
			if (!DataObject.EqualValues(value, oldValue))
			{
				obj.NotifyValueWritten(property);
				NotifyValueSet(obj, property, oldValue, value, null);
			}
		}

		/// <summary>
		/// A null or hidden property is left unannounced. Inside the brackets, the context is told
		/// first, then dependencies are updated by property name, then the callback runs, and
		/// PropertyChangedEvent is raised last with the old and new values.
		/// </summary>
		internal static void NotifyValueSet<T>(DataObject obj, DataProperty property, T oldValue, T newValue, Action<T, T> propertyChanged)
		{
			if (property != null && !property.IsHidden)
			{
				Int32 savedDependencyIndex;
				DataDependency[] dependencies = obj.BeginUpdateDependencies(out savedDependencyIndex);
				DataEventHandler[] handlers = DataEventManager.BeginRaiseEvent(obj);
				try
				{
					// Get the context and notify if not null
					if (obj.DataContext != null)
						obj.DataContext.NotifySetPropertyValue(obj, property, oldValue, newValue);

					// Update dependencies
					if (dependencies != null)
						DataDependencyManager.UpdateDependencies(dependencies, savedDependencyIndex, property.Name);

					if (propertyChanged != null)
						propertyChanged(oldValue, newValue);

					// Raise event last
					if (handlers != null)
						DataEventManager.Raise(handlers, obj, DataObject.PropertyChangedEvent, new DataPropertyChangedEventArgs(property, oldValue, newValue));
				}
				finally
				{
					// Released in the reverse order of acquisition, even when a listener throws.
					DataEventManager.EndRaiseEvent(handlers);
					DataDependencyManager.EndUpdateDependencies(dependencies);
				}
			}
		}

		/// <summary>
		/// For calculated properties there is no context notification. The event args carry
		/// expression.LastValue as the old value and a delegate to EvaluateObject in place of a
		/// computed new value.
		/// </summary>
		internal static void NotifyCalculatedValueSet<TObject, TValue>(DataObject obj, DataPropertyExpression<TObject, TValue> expression)
			where TObject : DataObject
		{
			Int32 savedDependencyIndex;
			DataDependency[] dependencies = obj.BeginUpdateDependencies(out savedDependencyIndex);
			DataEventHandler[] handlers = DataEventManager.BeginRaiseEvent(obj);
			try
			{
				var oldValue = expression.LastValue;

				// Update dependencies
				if (dependencies != null)
					DataDependencyManager.UpdateDependencies(dependencies, savedDependencyIndex, expression.Property.Name);

				// Raise event last
				if (handlers != null)
					DataEventManager.Raise(handlers, obj, DataObject.PropertyChangedEvent, DataPropertyChangedEventArgs.CreateCalculated(expression.Property, oldValue, new Func<Object>(expression.EvaluateObject)));
			}
			finally
			{
				DataEventManager.EndRaiseEvent(handlers);
				DataDependencyManager.EndUpdateDependencies(dependencies);
			}
		}

		/// <summary>
		/// The old value is detached before the new one is attached, so passing the same object as
		/// both values unsets and then resets its parent. Null values are skipped.
		/// </summary>
		internal static void SetObjectParent(DataObject parent, DataObject oldValue, DataObject newValue, DataProperty property)
		{
			// Unset the old value's parent
			if (oldValue != null)
				oldValue.InvokeUnsetParent(parent);

			// Set the new value's parent
			if (newValue != null)
				newValue.InvokeSetParent(parent, property);
		}

		#endregion // Internal members
	}
}
