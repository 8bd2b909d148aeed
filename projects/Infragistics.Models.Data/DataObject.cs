using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data {
	/// <summary>
	/// Represents the base class for every data object that is used in the compiled data model.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A <see cref="T:Infragistics.Models.Data.DataObject"/> instance is used to store data properties. A property name is associated with a value where the specific value depends on the implementation of the <see cref="T:Infragistics.Models.Data.DataObject"/>. The <see cref="T:Infragistics.Models.Data.DataObject"/> can expose the property members as treditional strongly typed CLI properties (get/set).
	/// In addition to the strongly typed members, each <see cref="T:Infragistics.Models.Data.DataObject"/> type needs to expose a <see cref="T:Infragistics.Models.Data.DataType"/> static field - this is the data type of the object instance. <see cref="T:Infragistics.Models.Data.DataType"/> adds another level of abstraction for data access where structures and CLI types can be treated in the same way. Every <see cref="T:Infragistics.Models.Data.DataType"/> instance wraps around the actual CLI type (when applicable) as well as exposes knownledge about the base <see cref="T:Infragistics.Models.Data.DataType"/> and/or its known children types.
	/// </para>
	/// <para>
	/// <see cref="T:Infragistics.Models.Data.DataObject"/> implements <see cref="T:System.ComponentModel.INotifyPropertyChanged"/> interface as well as exposes a strongly typed event <see cref="E:Infragistics.Models.Data.DataObject.PropertyChanged"/>. The difference between the two is that the strongly typed event provides information about the changed property while the .NET interface implementation does not (it is responsibility of the object consumer to ask the underlying instance of the object about the property name).
	/// The strongly typed <see cref="E:Infragistics.Models.Data.DataObject.PropertyChanged"/> event allows for write/pull semantics of property access/change - not only the consumer can pull the changed property, but the provider can also push a specific updated property where optionally values are stored as tentative for the client to get a confirmed notification later. This allows for supporting hierarhical change notifications where for example a parent object watches all its descendants instead of making every descendant notify its changes.
	/// Along with the strongly typed event, <see cref="T:Infragistics.Models.Data.DataObject"/> also implements <see cref="T:Infragistics.Models.Data.Bindings.Evaluation.IEvaluationSource"/> interface which allows for retrieving properties from the object by using a string path where the string path can contain multiple parts in a hierarhical sense.
	/// </para>
	/// </remarks>
	public class DataObject : INotifyDataPropertyChanged, IEvaluationObserver, IEvaluationDependency, IDataUnbindable, INotifyPropertyChanged {
		#region Events
		/// <summary>
		/// Occurs when a new collection instance has been created for particular property of the object.
		/// </summary>
		public event EventHandler<DataCollectionCreatedEventArgs> CollectionCreated {
			// Handlers are kept by DataEventManager per object and event. Remove passes only the
			// handler.
			add { DataEventManager.Subscribe(this, CollectionCreatedEvent, value); }
			remove { DataEventManager.Unsubscribe(this, value); }
		}



		/// <summary>
		/// Occurs when a data property changes.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This strongly typed event is similar to the <see cref="N:System.ComponentModel.INotifyPropertyChanged"/> interface implementation with the difference that this event exposes more information about the hosting object such as the values and the typed property itself.
		/// </para>
		/// </remarks>
		public event EventHandler<DataPropertyChangedEventArgs> PropertyChanged {
			add { DataEventManager.Subscribe(this, PropertyChangedEvent, value); }
			remove { DataEventManager.Unsubscribe(this, value); }
		}
		/// <summary>
		/// Shares PropertyChangedEvent with the typed event. The delegate type of each handler
		/// decides how it is invoked.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
			add { DataEventManager.Subscribe(this, PropertyChangedEvent, value); }
			remove { DataEventManager.Unsubscribe(this, value); }
		}

		#endregion
		#region Data Type

		private sealed class DataPropertyChangedEvent : DataEventWithArgs<DataCollectionCreatedEventArgs> {
			public DataPropertyChangedEvent(DataType ownerDataType, string name)
				: base(ownerDataType, name) {
			}

			/// <summary>
			/// Typed handlers receive the full arguments. INotifyPropertyChanged handlers receive
			/// only the property name.
			/// </summary>
			internal override void InvokeHandler(object handler, DataObject obj, object args) {
				var a = (DataPropertyChangedEventArgs)args;
				if (handler is EventHandler<DataPropertyChangedEventArgs>) {
					((EventHandler<DataPropertyChangedEventArgs>)handler).Invoke(obj, a);
				} else {
					((PropertyChangedEventHandler)handler).Invoke(obj, new PropertyChangedEventArgs(a.Property.Name));
				}
			}
		}

		private sealed class DataCollectionCreatedEvent : DataEventWithArgs<DataCollectionCreatedEventArgs> {
			public DataCollectionCreatedEvent(DataType ownerDataType, string name)
				: base(ownerDataType, name) {
			}

			internal override void InvokeHandler(object handler, DataObject obj, object args) {
				((EventHandler<DataCollectionCreatedEventArgs>)handler).Invoke(obj, (DataCollectionCreatedEventArgs)args);
			}
		}
		/// <summary>
		/// Represents the data type of the <see cref="T:Infragistics.Models.Data.DataObject"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(typeof(DataObject).Namespace, "DataObject", DataTypeKind.CompositeType, typeof(DataObject), null, null, DataObjectImpl.ThrowCreateInstanceNotSupported, null, null);

		/// <summary>
		/// Represents an empty collection of type &lt;see cref="T:Infragistics.Models.Data.DataObject"/> .
		/// </summary>
		public static readonly DataObject[] EmptyDataObjects = DataPool.Empty<DataObject>();
		/// <summary>
		/// Represents the strongly typed change notification.
		/// </summary>
		public static readonly DataEvent PropertyChangedEvent = new DataPropertyChangedEvent(DataTypeInstance, "PropertyChanged");

		public static readonly DataEvent CollectionCreatedEvent = new DataCollectionCreatedEvent(DataTypeInstance, "CollectionCreated");
		#endregion
		#region Fields

		/// <summary>
		/// A non-null array counts as having handlers in HasPropertyChangedHandlers.
		/// </summary>
		internal DataEventHandler[] EventHandlers;
		private DataDependencyList _dependencies;
		/// <summary>
		/// Out-of-line values, extension properties and lazily created collections alike. Null when
		/// nothing is stored, and entries with a null Property are skipped by every reader.
		/// </summary>
		private DataPropertyValue[] _propertyValues;
		#endregion
		#region Internal Properties

		internal IDataContext DataContext { get; set; }

		internal bool HasCollectionDependencies { get { return DataDependencyManager.HasCollectionDependencies(_dependencies); } }

		/// <summary>
		/// True when any handler array exists or any dependency is registered.
		/// </summary>
		protected internal bool HasPropertyChangedHandlers { get { return EventHandlers != null || DataDependency.HasDependencies(_dependencies); } }
		#endregion
		#region Public Methods

		/// <summary>
		/// Gets the data type of the current <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <returns>The data type of the current <see cref="T:Infragistics.Models.Data.DataObject"/> instance.</returns>
		public virtual DataType GetDataType() {
			// Every subclass must override this. The base answers only for the exact DataObject
			// type, so a missing override fails here instead of reporting the base type.
			if (this.GetType() != typeof(DataObject)) {
				throw new InvalidOperationException(SR.GetDataTypeWasNotCorrectlyOverwritten);
			}
			return DataTypeInstance;
		}

		/// <summary>
		/// Enumerates all extension properties of the <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <returns>The extension property values of the <see cref="T:Infragistics.Models.Data.DataObject"/> instance.</returns>
		public IEnumerable<DataPropertyValue> GetExtensionProperties() {
			// Runs lazily and reads _propertyValues at enumeration time. Non-extension and hidden
			// entries are skipped.
			if (_propertyValues != null) {
				for (int i = 0; i < (_propertyValues.Length); i++) {
					DataProperty property = _propertyValues[i].Property;
					if ((property != null) && property.IsExtension && !property.IsHidden) {
						yield return new DataPropertyValue(property, _propertyValues[i].Value);
					}
				}
			}
		}

		/// <summary>
		/// Clears all extension properties of the <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		public void ClearExtensionProperties() {
			// Drops the whole array, including values stored through SetSilentValueInternal such
			// as created collections. No change notification is raised.
			_propertyValues = null;
		}
		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>The string presentation of the <see cref="T:Infragistics.Models.Data.DataObject"/> instance.</returns>
		public override string ToString() {
			// Goes through the virtual GetDataType, so a subclass without the override throws
			// here.
			return "DataObject: " + GetDataType().Name;
		}
		#endregion
		#region Interface

		/// <summary>
		/// Always accepted, and obj and extensionPropertyOwner are ignored. Unlike ObserverObject,
		/// no hook runs on unregister.
		/// </summary>
		bool IEvaluationObserver.RegisterDependency(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source) {
			DataDependencyManager.RegisterDependency(memberName, source, ref _dependencies);
			return true;
		}

		bool IEvaluationObserver.RegisterBoundProperty(object obj, Type extensionPropertyOwner, string propertyName, IEvaluationSource source) {
			DataDependencyManager.RegisterBoundProperty(extensionPropertyOwner, propertyName, source, ref _dependencies);
			return true;
		}

		void IEvaluationDependency.UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2) {
			DataDependencyManager.UnregisterDependencies(source1, source2, _dependencies);
		}

		void IDataUnbindable.Unbind() {
			DataDependencyManager.UnregisterDependencies(_dependencies);
		}
		#endregion
		#region Private/Internal Methods

		internal static bool EqualValues<T>(T value1, T value2) {
			// The default comparer uses IEquatable<T> when T has it, which avoids boxing for value
			// types.
			return EqualityComparer<T>.Default.Equals(value1, value2);
		}

		/// <summary>
		/// Uses the same filter as GetExtensionProperties. A property for which ignoreFunc returns
		/// true is not counted, and a null ignoreFunc counts all.
		/// </summary>
		internal int CountExtensionProperty(Func<DataProperty, bool> ignoreFunc) {
			int count = 0;
			if (_propertyValues != null) {
				for (int i = 0; i < (_propertyValues.Length); i++) {
					DataProperty property = _propertyValues[i].Property;
					if ((property != null) && property.IsExtension && !property.IsHidden) {
						if (ignoreFunc != null && ignoreFunc(property)) {
							continue;
						}
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Extension is checked before event command, and only the remaining properties reach the
		/// subclass GetValue.
		/// </summary>
		internal object InvokeGetValue(DataProperty property, bool createDefaultInstance) {
			if (property.IsExtension) {
				return GetExtensionValueInternal(property, createDefaultInstance);
			}
			if (property.IsEventCommand) {
				return GetEventCommandValueInternal(property, createDefaultInstance);
			}
			return GetValue(property, createDefaultInstance);
		}

		internal void InvokeSetValue(DataProperty property, object value) {
			// Collection and command properties are changed in place and never assigned here.
			if (property.Type.IsCollection || property.IsEventCommand) {
				DataObjectImpl.ThrowCannotSetCollectionProperty(property.Name);
				return;
			}
			if (property.IsExtension) {
				// Validation runs before the store. Notification fires only when the dictionary
				// reports that a value was set.
				property.InvokeValidate(this, value);
				object oldValue;
				if (DataPropertyDictionary.SetValue(this, property, value, ref _propertyValues, out oldValue)) {
					DataObjectImpl.NotifyValueSet<object>(this, property, oldValue, value, null);
				}
			} else {
				SetValue(property, value);
			}
		}

		internal void InvokeSetParent(DataObject parent, DataProperty property) {
			SetParent(parent, property);
		}

		internal void InvokeUnsetParent(DataObject parent) {
			UnsetParent(parent);
		}

		internal bool InvokeHasDefaultValue(DataProperty property) {
			return HasDefaultValue(property);
		}

		internal void InvokeReset(DataProperty property) {
			Reset(property);
		}

		internal void NotifyPropertyChanged(DataProperty property, object oldValue, object newValue) {
			DataObjectImpl.NotifyValueSet<object>(this, property, oldValue, newValue, null);
		}

		internal void NotifyCalculatedPropertyChanged<TObject, TValue>(DataPropertyExpression<TObject, TValue> expression)
			where TObject : DataObject {
			DataObjectImpl.NotifyCalculatedValueSet(this, expression);
		}

		/// <summary>
		/// Subscribing raises a change for the event's name, so observers of that member
		/// re-evaluate.
		/// </summary>
		internal void NotifyEventSubscribed(DataEvent evnt) {
			UpdateDependencies(evnt.Name);
		}

		/// <summary>
		/// Stores without validation or notification.
		/// </summary>
		internal bool SetSilentValueInternal(DataProperty property, object value) {
			object oldValue;
			return DataPropertyDictionary.SetValue(this, property, value, ref _propertyValues, out oldValue);
		}

		internal void Write(IDataPropertyWriter writer) {
			WriteValues(writer);
		}

		internal bool HasBindingValue(DataProperty property) {
			return DataDependencyManager.HasBindingValue(property, _dependencies);
		}

		internal void SetValue<T>(DataProperty property, T value, Action<T, T> propertyChanged, ref T field) {
			DataObjectImpl.SetValue(this, property, value, propertyChanged, ref field);
		}

		internal void NotifyValueWritten(DataProperty property) {
			DataDependencyManager.NotifyValueWritten(property, _dependencies);
		}

		internal void RegisterCollectionDependency(DataCollectionDependencyHandler handler) {
			DataDependencyManager.RegisterCollectionDependency(handler, ref _dependencies);
		}

		internal bool UnregisterCollectionDependency(DataCollectionDependencyHandler handler) {
			return DataDependencyManager.UnregisterCollectionDependency(handler, _dependencies);
		}

		/// <summary>
		/// Must be paired with EndUpdateDependencies, called in a finally.
		/// </summary>
		internal DataDependency[] BeginUpdateDependencies(out int count) {
			return DataDependencyManager.BeginUpdateDependencies(_dependencies, out count);
		}

		internal void EndUpdateDependencies(DataDependency[] array) {
			DataDependencyManager.EndUpdateDependencies(array);
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Invokes the custom change notification for the <see cref="E:Infragistics.Models.Data.DataObject.PropertyChanged"/> event.
		/// </summary>
		protected internal void UpdateDependencies(string propertyName) {
			UpdateDependencies(propertyName, false);
		}

		/// <summary>
		/// Invokes the custom change notification for the <see cref="E:Infragistics.Models.Data.DataObject.PropertyChanged"/> event.
		/// </summary>
		protected internal void UpdateDependencies(string propertyName, bool forceUpdate) {
			// Only PropertyChangedEvent entries holding a PropertyChangedEventHandler are called
			// here, and typed handlers are not. Dependencies are updated after the handlers, and
			// only they receive forceUpdate.
			var eventHandlers = DataEventManager.BeginRaiseEvent(this);
			try {
				if (eventHandlers != null) {
					for (int i = 0; i < eventHandlers.Length; i++) {
						var eventHandler = eventHandlers[i];
						if (eventHandler.Event == PropertyChangedEvent) {
							var handler = eventHandler.Handler as PropertyChangedEventHandler;
							if (handler != null) {
								handler(this, new PropertyChangedEventArgs(propertyName));
							}
						}
					}
				}
			} finally {
				DataEventManager.EndRaiseEvent(eventHandlers);
			}

			// Skips the dependency snapshot when nothing has been registered.
			if (_dependencies != null) {
				int count;
				DataDependency[] dependencies = BeginUpdateDependencies(out count);
				try {
					DataDependencyManager.UpdateDependencies(dependencies, count, propertyName, forceUpdate);
				} finally {
					EndUpdateDependencies(dependencies);
				}
			}
		}

		/// <summary>
		/// Writes all values of the <see cref="T:Infragistics.Models.Data.DataObject"/> instance to a given <see cref="T:Infragistics.Models.Data.Serialization.IDataPropertyWriter"/> instance.
		/// </summary>
		/// <param name="writer">An instance of <see cref="T:Infragistics.Models.Data.Serialization.IDataPropertyWriter"/>.</param>
		protected virtual void WriteValues(IDataPropertyWriter writer) {
			DataContract.NotNull(writer, "writer");
			if (_propertyValues != null) {
				for (int i = 0; i < (_propertyValues.Length); i++) {
					DataProperty property = _propertyValues[i].Property;
					if ((property != null) && !property.IsHidden) {
						object value = _propertyValues[i].Value;
						if (property.Type.IsCollection) {
							// A collection is written when its property has a non-null default or
							// it holds items. An empty collection whose default is null is left
							// out.
							if (property.GetDefaultValue(this) != null || ((IDataCollection)value).Count != 0) {
								writer.WriteCollection(property, (IDataCollection)value);
							}
						} else {
							writer.WriteObject(property, value);
						}
					}
				}
			}
			// Event command lists are written after the property values.
			DataObjectImpl.WriteEventCommands(this, writer);
		}

		/// <summary>
		/// The base throws. Subclasses handle their own properties and pass the rest to base.
		/// </summary>
		protected virtual object GetValue(DataProperty property, bool createDefaultInstance) {
			throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, this.GetDataType().FullName));
		}

		protected virtual void SetParent(DataObject parent, DataProperty property) {
			DataContract.NotNull(parent, "parent");
			DataContract.NotNull(property, "property");
		}

		/// <summary>
		/// Extension: default when nothing is stored. Event command: default when no collection
		/// exists or it is empty, and passing false avoids creating one. Others: object.Equals
		/// against the default.
		/// </summary>
		protected virtual bool HasDefaultValue(DataProperty property) {
			if (property.IsExtension) {
				return !DataPropertyDictionary.Contains(this, property, _propertyValues);
			}
			if (property.IsEventCommand) {
				var commandProperty = (DataEventCommandProperty)property;
				var commands = DataEventManager.GetCommands(this, commandProperty.Event, false);
				return commands == null || commands.Count == 0;
			}
			return object.Equals(property.GetValue(this), property.GetDefaultValue(this));
		}

		/// <summary>
		/// Notifies only when an extension value was actually removed.
		/// </summary>
		protected virtual void Reset(DataProperty property) {
			if (property.IsExtension) {
				object oldValue;
				if (DataPropertyDictionary.Remove(this, property, ref _propertyValues, out oldValue)) {
					DataObjectImpl.NotifyReset(property, this, oldValue);
				}
			} else if (property.IsEventCommand) {
				DataEventManager.ClearCommands(this, (DataEventCommandProperty)property);
			} else {
				property.SetDefaultValue(this);
			}
		}

		protected virtual void SetValue(DataProperty property, object value) {
			throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
		}

		/// <summary>
		/// For event commands the collection is cast to T, and true means it holds at least one
		/// command.
		/// </summary>
		protected bool TryGetValue<T>(DataProperty property, out T value) {
			if (property.IsEventCommand) {
				var result = DataEventManager.GetCommands(this, (DataEventCommandProperty)property);
				value = (T)(object)result;
				return result.Count > 0;
			}
			object objValue;
			if (DataPropertyDictionary.TryGetValue(this, property, _propertyValues, out objValue)) {
				value = (T)objValue;
				return true;
			}
			value = default(T);
			return false;
		}

		protected virtual void UnsetParent(DataObject parent) {
			DataContract.NotNull(parent, "parent");
		}

		/// <summary>
		/// Raises a given <see cref="T:Infragistics.Models.Data.DataEvent"/> instance's event handlers.
		/// </summary>
		/// <typeparam name="TArgs">The type of the event arguments.</typeparam>
		/// <param name="evnt">The <see cref="T:Infragistics.Models.Data.DataEvent"/> instance holding the event handler collection.</param>
		/// <param name="args">The event arguments of the event.</param>
		protected void Raise<TArgs>(DataEvent evnt, TArgs args) where TArgs : EventArgs {
			var eventHandlers = DataEventManager.BeginRaiseEvent(this);
			try {
				DataEventManager.Raise(eventHandlers, this, evnt, args);
			} finally {
				DataEventManager.EndRaiseEvent(eventHandlers);
			}
		}
		#endregion
		#region Private Methods

		private object GetDefaultCollectionValue(DataProperty property) {
			// Builds the collection type from the first generic argument of the property's
			// instance type. For example, an instance type of DataCollection<string> gives
			// DataCollection<string>. A (DataObject, DataProperty) constructor is required.
			var type = typeof(DataCollection<>).MakeGenericType(property.Type.InstanceType.GetGenericArguments()[0]);
			var ctor = type.GetConstructor(new Type[] { typeof(DataObject), typeof(DataProperty) });
			if (ctor == null) {
				throw new NotSupportedException(SR.DataCollectionMustExposeAOwnerConstructor);
			}
			var result = (IDataCollection)ctor.Invoke(new object[] { this, property });
			// Stored silently before CollectionCreated is raised, so handlers reading the property
			// get this same instance and no property change is raised.
			SetSilentValueInternal(property, result);
			DataObjectImpl.NotifyCollectionCreated(this, property, result);
			return result;
		}

		private object GetExtensionValueInternal(DataProperty property, bool createDefaultInstance) {
			DataContract.NotNull(property, "property");
			object result;
			if (!DataPropertyDictionary.TryGetValue(this, property, _propertyValues, out result)) {
				// A non-extension property must belong to this object's type or a base. An
				// extension property is accepted on any object.
				if (!property.IsExtension && !property.OwnerDataType.IsAssignableFrom(this.GetDataType())) {
					throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
				}
				// createDefaultInstance matters only for collections, which are created and
				// stored. Any other default is returned without being stored.
				result = createDefaultInstance && property.Type.IsCollection ? GetDefaultCollectionValue(property) : property.GetDefaultValue(this);
			}
			return result;
		}

		private object GetEventCommandValueInternal(DataProperty property, bool createDefaultInstance) {
			DataContract.NotNull(property, "property");
			var commandProperty = (DataEventCommandProperty)property;
			object result = DataEventManager.GetCommands(this, commandProperty);
			if (result == null) {
				if (!property.OwnerDataType.IsAssignableFrom(this.GetDataType())) {
					throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
				}
				// Same as for extension properties: only a collection-typed command property is
				// created and kept.
				result = createDefaultInstance && property.Type.IsCollection ? DataEventManager.CreateCommandsCollection(this, (DataEventCommandProperty)property) : property.GetDefaultValue(this);
			}
			return result;
		}
		#endregion
	}
}
