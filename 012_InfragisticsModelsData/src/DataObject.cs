using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;
using System.Collections;

namespace Infragistics.Models.Data
{
  #region DataObject

  /// <summary>
  /// The base data object for all data model types.
  /// </summary>
  /// <remarks>
  /// <para class="body">
  /// This type provides services common to all data model types as well as extension point that 
  /// allows unforseen requirements to be suppored.
  /// </para>
  /// </remarks>
  public class DataObject : INotifyDataPropertyChanged, IEvaluationObserver, IEvaluationDependency, IDataUnbindable, INotifyPropertyChanged
  {
    #region Type

    /// <summary>
    /// Represents the <see cref="DataType"/> instance for the contents in the <b>Infragistics.Models.Data</b> namespace.
    /// </summary>
    public static readonly DataType DataTypeInstance = new DataType(typeof(DataObject).Namespace, "DataObject", DataTypeKind.CompositeType, typeof(DataObject), null, null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
    #endregion //Type
    
    #region Events
    /// <summary>
    /// Represents the <see cref="DataEvent"/> instance for the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <seealso cref="PropertyChanged"/>
    public static readonly DataEvent PropertyChangedEvent = DataEvent.Create<DataPropertyChangedEventArgs>(DataTypeInstance, "PropertyChanged");
    
    /// <summary>
    /// Represents the <see cref="DataEvent"/> instance for the <see cref="CollectionCreated"/> event.
    /// </summary>
    /// <seealso cref="CollectionCreated"/>
    public static readonly DataEvent CollectionCreatedEvent = DataEvent.Create<DataCollectionCreatedEventArgs>(DataTypeInstance, "CollectionCreated");
    
    #endregion //Events
    
    #region Infragistics Code
    /// <summary>
    /// An empty array of <see cref="DataObject"/> instances.
    /// </summary>
    public static readonly DataObject[] EmptyDataObjects = DataPool.Empty<DataObject>();
    #endregion //Infragistics Code
    
    #region Methods
    #region Infragistics Code

    /// <summary>
    /// Returns a <see cref="DataType"/> instance that can be used to access type information for the runtime type of
    /// this instance.
    /// </summary>
    /// <returns>Instance of <see cref="DataType"/> that reflects on the runtime type of this instance.</returns>
    /// <remarks>
    /// Derived types should always override this method.
    /// </remarks>
    /// <exception cref="InvalidOperationException">This instance is not derived from <see cref="DataObject"/>.</exception>
    public virtual DataType GetDataType()
    {
      // Only a plain DataObject may use the base DataType; a derived type that does not override
      // this throws here.
      if (GetType() != typeof(DataObject))
        throw new InvalidOperationException(SR.GetDataTypeWasNotCorrectlyOverwritten);

      return DataObject.DataTypeInstance;
    }

    #region GetExtensionProperties
    /// <summary>
    /// Returns a list of extension properties that are initialized.
    /// </summary>
    /// <returns>An enumeration of initialized extension properties.</returns>
    public IEnumerable<DataPropertyValue> GetExtensionProperties()
    {
      if (_propertyValues != null)
      {
        int index = 0;

        while (index < _propertyValues.Length)
        {
          var property = _propertyValues[index].Property;

          // Hidden and unset slots are skipped, so only visible extension values that were
          // actually stored are returned.
          if (DataPropertyDictionary.HasValue(property) && property.IsExtension && !property.IsHidden)
          {
            yield return new DataPropertyValue(property, _propertyValues[index].Value);
          }

          index += 1;
        }
      }
    }

    /// <summary>
    /// Clears the stored property values which effectively clears all extension
    /// property values as they are stored there.
    /// </summary>
    public void ClearExtensionProperties()
    {
      // Dropping the array removes every stored value, including hidden extension values and
      // collections created by GetDefaultCollectionValue, and no change notification is raised.
      _propertyValues = null;
    }
    #endregion //GetExtensionProperties
    
    #region ToString
    /// <summary>
    /// Returns a string representing the current instance.
    /// </summary>
    /// <returns>A string representation of the current instance.</returns>
    public override string ToString()
    {
      return "DataObject: " + GetDataType().Name;
    }
    #endregion //ToString
    
    #region Infragistics
    //**************************************************************************
    //*
    //* IEvaluationObserver
    //*
    //**************************************************************************
    bool Bindings.Evaluation.IEvaluationObserver.RegisterDependency(object obj, Type extensionPropertyOwner, string memberName, Bindings.Evaluation.IEvaluationSource source)
    {
      DataDependencyManager.RegisterDependency(memberName, source, ref _dependencies);
      return true;
    }

    bool Bindings.Evaluation.IEvaluationObserver.RegisterBoundProperty(object obj, Type extensionPropertyOwner, string propertyName, Bindings.Evaluation.IEvaluationSource source)
    {
      DataDependencyManager.RegisterBoundProperty(extensionPropertyOwner, propertyName, source, ref _dependencies);
      return true;
    }

    //**************************************************************************
    //*
    //* IEvaluationDependency
    //*
    //**************************************************************************
    void Bindings.Evaluation.IEvaluationDependency.UnregisterDependencies(Bindings.Evaluation.IEvaluationSource source1, Bindings.Evaluation.IEvaluationSource source2)
    {
      DataDependencyManager.UnregisterDependencies(source1, source2, _dependencies);
    }
    
    //**************************************************************************
    //*
    //* IDataUnbindable
    //*
    //**************************************************************************
    void Bindings.IDataUnbindable.Unbind()
    {
      DataDependencyManager.UnregisterDependencies(_dependencies);
    }

    internal static bool EqualValues<T>(T value1, T value2)
    {
      return EqualityComparer<T>.Default.Equals(value1, value2);
    }

    internal int CountExtensionProperty(Func<DataProperty,bool> ignoreFunc)
    {
      int count = 0;
      if (_propertyValues != null)
      {
        for (int index = 0; index < _propertyValues.Length; index++)
        {
          var property = _propertyValues[index].Property;

          if (DataPropertyDictionary.HasValue(property) && property.IsExtension && !property.IsHidden)
          {
            if (ignoreFunc == null || !ignoreFunc(property))
            {
              count++;
            }
          }
        }
      }
      return count;
    }

    internal object InvokeGetValue(DataProperty property, bool createDefaultInstance)
    {
      if (property.IsExtension)
        return GetExtensionValueInternal(property, createDefaultInstance);
      else if (property.IsEventCommand)
        return GetEventCommandValueInternal(property, createDefaultInstance);

      return GetValue(property, createDefaultInstance);
    }

    internal void InvokeSetValue(DataProperty property, object value)
    {
      // Collection and event-command properties are read-only references; their contents are
      // changed through the returned collection instead.
      if (property.Type.IsCollection || property.IsEventCommand)
      {
        DataObjectImpl.ThrowCannotSetCollectionProperty(property.Name);
        return;
      }
      if (property.IsExtension)
      {
        // The value is validated before it is stored, so a rejected value leaves the old value and
        // the dependencies unchanged.
        property.InvokeValidate(this, value);

        object oldValue;
        // Binding dependencies and change notification run only when the stored value really
        // changed.
        if (DataPropertyDictionary.SetValue(this, property, value, ref _propertyValues, out oldValue))
        {
          NotifyValueWritten(property);
          DataObjectImpl.NotifyValueSet<object>(this, property, oldValue, value, null);
        }
      }
      else
        SetValue(property, value);
    }

    internal void InvokeSetParent(DataObject parent, DataProperty property)
    {
      SetParent(parent, property);
    }

    internal void InvokeUnsetParent(DataObject parent)
    {
      UnsetParent(parent);
    }

    internal bool InvokeHasDefaultValue(DataProperty property)
    {
      return HasDefaultValue(property);
    }

    internal void InvokeReset(DataProperty property)
    {
      Reset(property);
    }

    internal void NotifyPropertyChanged(DataProperty property, object oldValue, object newValue)
    {
      DataObjectImpl.NotifyValueSet<object>(this, property, oldValue, newValue, null);
    }

    internal void NotifyCalculatedPropertyChanged<TObject, TValue>(DataPropertyExpression<TObject, TValue> expression)
      where TObject : DataObject
    {
      DataObjectImpl.NotifyCalculatedValueSet(this, expression);
    }

    internal void NotifyEventSubscribed(DataEvent evnt)
    {
      UpdateDependencies(evnt.Name);
    }

    internal bool SetSilentValueInternal(DataProperty property, object value)
    {
      object oldValue;
      // This stores the value without validation, dependency updates or change events.
      return DataPropertyDictionary.SetValue(this, property, value, ref _propertyValues, out oldValue);
    }

    internal void Write(IDataPropertyWriter writer)
    {
      WriteValues(writer);
    }

    internal bool HasBindingValue(DataProperty property)
    {
      return DataDependencyManager.HasBindingValue(property, _dependencies);
    }

    internal void NotifyValueWritten(DataProperty property)
    {
      DataDependencyManager.NotifyValueWritten(property, _dependencies);
    }

    internal void RegisterCollectionDependency(DataCollectionDependencyHandler handler)
    {
      DataDependencyManager.RegisterCollectionDependency(handler, ref _dependencies);
    }

    internal bool UnregisterCollectionDependency(DataCollectionDependencyHandler handler)
    {
      return DataDependencyManager.UnregisterCollectionDependency(handler, _dependencies);
    }

    internal DataDependency[] BeginUpdateDependencies(out int count)
    {
      return DataDependencyManager.BeginUpdateDependencies(_dependencies, out count);
    }

    internal void EndUpdateDependencies(DataDependency[] array)
    {
      DataDependencyManager.EndUpdateDependencies(array);
    }

    #endregion //Infragistics

    #region GetValue

    /// <summary>
    /// Gets the value of the specified property.
    /// </summary>
    /// <param name="property">The <see cref="DataProperty"/> for the value being requested.</param>
    /// <param name="createDefaultInstance">Indicates if a default instance of a collection type should be created if one doesn't already exist.</param>
    /// <returns>The value of the specified property.</returns>
    /// <exception cref="ArgumentException">When the specified property is not defined for this data type.</exception>
    /// <remarks>
    /// <para class="body">
    /// Derived types must override this method to retreive the value of any non-extension property exposed by that
    /// derived type if that type has any exposed properties.
    /// </para>
    /// </remarks>
    protected virtual object GetValue(DataProperty property, bool createDefaultInstance)
    {
      throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
    }

    #endregion //GetValue

    #region SetParent

    /// <summary>
    /// Invoked when this instance is added to a collection assigned to one of its properties.
    /// </summary>
    /// <param name="parent">The parent instance.</param>
    /// <param name="property">The <see cref="DataProperty"/> for the collection property.</param>
    /// <remarks>
    /// <para class="body">
    /// This method is automatically invoked by the framework, you should never need to call this method directly.
    /// </para>
    /// </remarks>
    protected virtual void SetParent(DataObject parent, DataProperty property)
    {
      DataContract.NotNull(parent, "parent");
      DataContract.NotNull(property, "property");
    }

    #endregion //SetParent

    #region HasDefaultValue

    /// <summary>
    /// Returns a boolean indicating if the specified property has its default value.
    /// </summary>
    /// <param name="property">The <see cref="DataProperty"/> or <see cref="DataEventCommandProperty"/> to test.</param>
    /// <returns><b>true</b> if the specified property has its default value; otherwise <b>false</b>.</returns>
    protected virtual bool HasDefaultValue(DataProperty property)
    {
      // An extension property counts as default when nothing is stored for it, even if the stored
      // value equals the default.
      if (property.IsExtension)
        return !DataPropertyDictionary.Contains(this, property, _propertyValues);
      else if (property.IsEventCommand)
      {
        var commandProperty = (DataEventCommandProperty)property;

        var collection = DataEventManager.GetCommands(this, commandProperty.Event, false);

        // An event-command property counts as default when its collection was never created or is
        // empty.
        return collection == null || collection.Count == 0;
      }

      // Other properties compare the current value with the default using object.Equals, so boxed
      // value types are compared by value.
      return object.Equals(property.GetValue(this), property.GetDefaultValue(this));
    }

    #endregion //HasDefaultValue

    #region Reset

    /// <summary>
    /// Resets the specified property to its default value.
    /// </summary>
    /// <param name="property">The <see cref="DataProperty"/> or <see cref="DataEventCommandProperty"/> to reset.</param>
    protected virtual void Reset(DataProperty property)
    {
      if (property.IsExtension)
      {
        object oldValue;
        // Removing the stored slot restores the default, and a reset is raised only when a value
        // was stored.
        if (DataPropertyDictionary.Remove(this, property, ref _propertyValues, out oldValue))
        {
          DataObjectImpl.NotifyReset(property, this, oldValue);
        }
      }
      else if (property.IsEventCommand)
      {
        DataEventManager.ClearCommands(this, (DataEventCommandProperty)property);
      }
      else
      {
        property.SetDefaultValue(this);
      }
    }

    #endregion //Reset

    #region SetValue

    /// <summary>
    /// Sets the value of the specified property.
    /// </summary>
    /// <param name="property">The <see cref="DataProperty"/> for the value being set.</param>
    /// <param name="value">The value to set.</param>
    /// <exception cref="ArgumentException">When the specified property is not defined for this data type.</exception>
    /// <remarks>
    /// <para class="body">
    /// Derived types must override this method to set the value of any non-extension property exposed by that
    /// derived type if that type has any exposed properties.
    /// </para>
    /// </remarks>
    protected virtual void SetValue(DataProperty property, object value)
    {
      throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
    }
    #endregion //SetValue

    #region TryGetValue

    /// <summary>
    /// Used to get attempt to get a value without creating the default value if it does not exist.
    /// </summary>
    /// <typeparam name="T">The expected type of the property being retrieved.</typeparam>
    /// <param name="property">The <see cref="DataProperty"/> for the value being retrieved.</param>
    /// <param name="value">A value to be initialized when the return value is <b>true</b>.</param>
    /// <returns><b>true</b> if a value was returned; otherwise <b>false</b>.</returns>
    protected bool TryGetValue<T>(DataProperty property, out T value)
    {
      if (property.IsEventCommand)
      {
        var commandsCollection = DataEventManager.GetCommands(this, (DataEventCommandProperty)property);

        // The commands collection is returned even when the method returns false, so value is set
        // for event commands either way.
        value = (T)(object)commandsCollection;

        // The call at line 1284 uses the overload without a create flag; the result is used
        // without a null check.
        return commandsCollection.Count > 0;
      }

      object rVal;
      if (DataPropertyDictionary.TryGetValue(this, property, _propertyValues, out rVal))
      {
        value = (T)rVal;
        return true;
      }

      value = default(T);
      return false;
    }

    #endregion //TryGetValue

    #region UnsetParent

    /// <summary>
    /// Invoked when this instance is removed from a collection assigned to one of its properties.
    /// </summary>
    /// <param name="parent">The parent instance.</param>
    /// <remarks>
    /// <para class="body">
    /// This method is automatically invoked by the framework, you should never need to call this method directly.
    /// </para>
    /// </remarks>
    protected virtual void UnsetParent(DataObject parent)
    {
      DataContract.NotNull(parent, "parent");
    }
    #endregion //UnsetParent

    #region Raise
    /// <summary>
    /// Raises the specified event with the provided arguments.
    /// </summary>
    /// <typeparam name="TArgs">The type of the event arguments.</typeparam>
    /// <param name="evnt">The <see cref="DataEvent"/> to raise.</param>
    /// <param name="args">The arguments passed to the event handlers.</param>
    protected void Raise<TArgs>(DataEvent evnt, TArgs args) where TArgs : EventArgs
    {
      // BeginRaiseEvent and EndRaiseEvent are paired in try/finally so the handler array is
      // released even if a handler throws.
      var handlers = DataEventManager.BeginRaiseEvent(this);
      try
      {
        DataEventManager.Raise(handlers, this, evnt, args);
      }
      finally
      {
        DataEventManager.EndRaiseEvent(handlers);
      }
    }
    #endregion //Raise

    #region UpdateDependencies
    /// <summary>
    /// Updates all dependencies related to the specified property.
    /// </summary>
    /// <param name="propertyName">Name of the property that should be updates</param>
    protected internal void UpdateDependencies(string propertyName)
    {
      UpdateDependencies(propertyName, false);
    }

    /// <summary>
    /// Updates all dependencies related to the specified property.
    /// </summary>
    /// <param name="propertyName">Name of the property that should be updates</param>
    /// <param name="forceUpdate">True if every dependency should be updated even if nothing has changed. Otherwise, false.</param>
    protected internal void UpdateDependencies(string propertyName, bool forceUpdate)
    {
      var handlers = DataEventManager.BeginRaiseEvent(this);
      try
      {
        if (handlers != null)
        {
          for (int index = 0; index < handlers.Length; index++)
          {
            var handler = handlers[index];

            // Only handlers registered through INotifyPropertyChanged are called here, with just
            // the property name; handlers of the typed PropertyChanged event are not called.
            if (handler.Event == PropertyChangedEvent)
            {
              var pcHandler = handler.Handler as PropertyChangedEventHandler;

              if (pcHandler != null)
              {
                pcHandler(this, new PropertyChangedEventArgs(propertyName));
              }
            }
          }
        }
      }
      finally
      {
        DataEventManager.EndRaiseEvent(handlers);
      }

      // Binding dependencies are updated after the handlers have run, and the array from
      // BeginUpdateDependencies is always handed back in the finally block.
      if (_dependencies != null)
      {
        int count;
        var array = BeginUpdateDependencies(out count);

        try
        {
          DataDependencyManager.UpdateDependencies(array, count, propertyName, forceUpdate);
        }
        finally
        {
          DataDependencyManager.EndUpdateDependencies(array);
        }
      }
    }
    #endregion //UpdateDependencies

    #region WriteValues
    /// <summary>
    /// Writes the values of the properties on the instance using the specified 
    /// <see cref="IDataPropertyWriter"/>.
    /// </summary>
    /// <param name="writer">A <see cref="IDataPropertyWriter"/> used to write the property values.</param>
    /// <remarks>
    /// <para class="body">
    /// Derived types must override this method and write their property values appropriately.
    /// </para>
    /// </remarks>
    protected virtual void WriteValues(Serialization.IDataPropertyWriter writer)
    {
      DataContract.NotNull(writer, "writer");

      if (_propertyValues != null)
      {
        for (int index = 0; index < _propertyValues.Length; index++)
        {
          var key = _propertyValues[index].Property;

          if (DataPropertyDictionary.HasValue(key) && !key.IsHidden)
          {
            var value = _propertyValues[index].Value;
            // A collection whose default is null and which is empty is not written, so an empty
            // collection created on demand adds nothing to the output.
            if (!key.Type.IsCollection || key.GetDefaultValue(this) != null || ((ICollection)(IDataCollection)value).Count > 0)
              writer.WriteObject(key, value);
          }
        }
      }

      // Write out all event handlers that support serialization
      DataObjectImpl.WriteEventCommands(this, writer);
    }
    #endregion //WriteValues
    #endregion
    #endregion //Methods

    #region GetDefaultCollectionValue
    /// <summary>
    /// The collection type is built from the first generic argument of the property type, so the
    /// property's type must be generic, like DataCollection&lt;T&gt;.
    /// </summary>
    private object GetDefaultCollectionValue(DataProperty property)
    {
      var dataCollection = typeof(DataCollection<>).MakeGenericType(property.Type.InstanceType.GetGenericArguments()[0]);

      var collectionConstructor = dataCollection.GetConstructor(new Type[] { typeof(DataObject), typeof(DataProperty) });

      if (collectionConstructor == null)
        throw new NotSupportedException(SR.DataCollectionMustExposeAOwnerConstructor);

      var baseCollection = (IDataCollection)collectionConstructor.Invoke(new object[] { this, property });
      // The new collection is stored silently before CollectionCreated is raised, so handlers
      // already see it stored on this instance.
      SetSilentValueInternal(property, baseCollection);
      DataObjectImpl.NotifyCollectionCreated(this, property, baseCollection);

      return baseCollection;
    }
    #endregion //GetDefaultCollectionValue

    #region GetExtensionValueInternal

    private object GetExtensionValueInternal(DataProperty property, bool createDefaultInstance)
    {
      DataContract.NotNull(property, "property");

      object rVal;
      if (!DataPropertyDictionary.TryGetValue(this, property, _propertyValues, out rVal))
      {
        // InvokeGetValue only sends extension properties here, so this check passes; the
        // owner-type test acts only for other callers.
        if (!property.IsExtension && !property.OwnerDataType.IsAssignableFrom(GetDataType()))
        {
          throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
        }

        // A collection is created and stored only when asked for; otherwise the default value is
        // returned and nothing is stored.
        rVal = (createDefaultInstance && property.Type.IsCollection) ? GetDefaultCollectionValue(property) : property.GetDefaultValue(this);
      }
      return rVal;
    }
    #endregion //GetExtensionValueInternal

    #region GetEventCommandValueInternal

    private object GetEventCommandValueInternal(DataProperty property, bool createDefaultInstance)
    {
      DataContract.NotNull(property, "property");
      var commandProperty = (DataEventCommandProperty)property;

      object rVal = DataEventManager.GetCommands(this, commandProperty);

      if (rVal == null)
      {
        // A property from a type this instance is not assignable to throws instead of returning a
        // default.
        if (!property.OwnerDataType.IsAssignableFrom(GetDataType()))
        {
          throw new ArgumentException(SR.PropertyNotDefinedInType(property.Name, GetDataType().FullName));
        }

        rVal = (createDefaultInstance && property.Type.IsCollection) ? DataEventManager.CreateCommandsCollection(this, commandProperty) : property.GetDefaultValue(this);
      }
      return rVal;
    }
    #endregion //GetEventCommandValueInternal
    
    private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
    {
      collection.Capacity = 2;
      collection.Add(PropertyChangedEvent);
      collection.Add(CollectionCreatedEvent);
    }
    
    #region Interfaces
    /// <summary>
    /// Occurs when a new collection is created internally.
    /// </summary>
    public event EventHandler<DataCollectionCreatedEventArgs> CollectionCreated
    {
      add { DataEventManager.Subscribe(this, CollectionCreatedEvent, value); }
      // Unsubscribe takes only the handler, so removing a handler is not tied to the event it was
      // added to.
      remove { DataEventManager.Unsubscribe(this, value); }
    }
    
    /// <summary>
    /// Occurs when the value of a property on this instance changes.
    /// </summary>
    public event EventHandler<DataPropertyChangedEventArgs> PropertyChanged
    {
      add { DataEventManager.Subscribe(this, PropertyChangedEvent, value); }
      remove { DataEventManager.Unsubscribe(this, value); }
    }
    
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { DataEventManager.Subscribe(this, PropertyChangedEvent, value); }
      remove { DataEventManager.Unsubscribe(this, value); }
    }
    #endregion //Interfaces
    
    #region Fields
    #region Infragistics Code
    internal DataEventHandler[] EventHandlers;
    private DataDependencyList _dependencies;
    private DataPropertyValue<object>[] _propertyValues;
    internal IDataContext DataContext { get; set; }
    #endregion //Infragistics Code
    #endregion //Fields
    
    #region Properties
    #region Infragistics Code
    internal bool HasCollectionDependencies
    {
      get { return DataDependencyManager.HasCollectionDependencies(_dependencies); }
    }

    /// <summary>
    /// Indicates if this instance has any event subscribers.
    /// </summary>
    protected internal bool HasPropertyChangedHandlers
    {
      // This is true when any event handler list or binding dependency exists, not only
      // PropertyChanged handlers.
      get { return EventHandlers != null || DataDependency.HasDependencies(_dependencies); }
    }
    #endregion //Infragistics Code
    #endregion //Properties
  }
  #endregion //DataObject
}
