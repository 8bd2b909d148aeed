/*
 * Watches a root data object and every object reachable along its calculated properties'
 * dependency paths, and raises DependencyChanged when a watched input changes. The root is held
 * weakly with its own list of calculated properties. Other watched objects sit in _dependencies
 * with a reference count and the calculated properties that reached them. Bind registers handlers
 * on the root and walks its children. After that, property, collection-created and
 * collection-changed events release values that left a path, track values that entered one, and
 * notify. An object whose count reaches zero is unregistered and its children are released
 * recursively, while Unbind drops everything at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Expressions
{
    public sealed class ExpressionDependencyListener : IDisposable
    {
        // Holds all of the model's registered fake properties or object collections
        readonly IDictionary<DataObject, ModelCalculatedProperties> _dependencies = new Dictionary<DataObject, ModelCalculatedProperties>();

        /// <summary>
        /// Makes Bind a no-op when already bound, so handlers are registered once; Unbind resets
        /// it.
        /// </summary>
        bool _isBound;

        // The root object's calculated properties; treated special because the listener must be able to reference root objects after they go out of memory
        ModelCalculatedProperties _rootObjectCalculatedProperties;

        // We store a weak reference to the root object so that when the client doesn't hold a reference, we still stop referencing it
        WeakReference _rootObjectReference;

        /// <summary>
        /// Only a weak reference to the model is kept; the given calculated properties become the
        /// root's list as is.
        /// </summary>
        internal ExpressionDependencyListener(DataObject model, params CalculatedProperty[] calculatedProperties)
        {
            Debug.Assert(model != null);
            Debug.Assert(calculatedProperties != null);

            _rootObjectReference = new WeakReference(model);
            _rootObjectCalculatedProperties = new ModelCalculatedProperties(calculatedProperties.Length, calculatedProperties);
        }

        /// <summary>
        /// Raises DependencyChanged once per root calculated property with that property's cached
        /// args, whether or not anything changed; unlike NotifyDependencyChanged, handler
        /// exceptions are not wrapped.
        /// </summary>
        public void ForceNotification()
        {
            if (dependencyChanged == null)
            {
                return;
            }

            for (var i = 0; i < this._rootObjectCalculatedProperties.Count; i++)
            {
                dependencyChanged(this, _rootObjectCalculatedProperties[i].CachedChangedEventArgs);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the root has already been collected. Handlers go
        /// on the root before its children are walked, and each child reached is tracked with
        /// handlers of its own.
        /// </summary>
        public void Bind()
        {
            if (!_isBound)
            {
                var model = _rootObjectReference.Target as DataObject;
                if (model != null)
                {
                    RegisterEventHandlers(model);
                    ReferenceChildren(model, _rootObjectCalculatedProperties);
                }
                else
                {
                    throw new InvalidOperationException(SR.StaleReference);
                }

                _isBound = true;
            }
        }

        /// <summary>
        /// Unregisters the root if it is still alive and every tracked object, then forgets all
        /// counts; a later Bind rebuilds them from the current object graph.
        /// </summary>
        public void Unbind()
        {
            var model = _rootObjectReference.Target as DataObject;
            if (model != null)
            {
                UnregisterEventHandlers(model);
            }

            foreach (var obj in _dependencies.Keys)
            {
                UnregisterEventHandlers(obj);
            }

            _dependencies.Clear();
            _isBound = false;
        }

        public void Dispose()
        {
            Unbind();
        }

        private EventHandler<ExpressionDependencyChangedEventArgs> dependencyChanged;
        public event EventHandler<ExpressionDependencyChangedEventArgs> DependencyChanged
        {
            add
            {
                // Lock-free subscription: the delegate is combined from a snapshot and published
                // with CompareExchange, retrying while another thread replaced it in between.
                EventHandler<ExpressionDependencyChangedEventArgs> handler = this.dependencyChanged;
                EventHandler<ExpressionDependencyChangedEventArgs> prevHandler;
                do
                {
                    prevHandler = handler;
                    EventHandler<ExpressionDependencyChangedEventArgs> newHandler = (EventHandler<ExpressionDependencyChangedEventArgs>)Delegate.Combine(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.dependencyChanged, newHandler, prevHandler);
                }
                while (handler != prevHandler);
            }
            remove
            {
                EventHandler<ExpressionDependencyChangedEventArgs> handler = this.dependencyChanged;
                EventHandler<ExpressionDependencyChangedEventArgs> prevHandler;
                do
                {
                    prevHandler = handler;
                    EventHandler<ExpressionDependencyChangedEventArgs> newHandler = (EventHandler<ExpressionDependencyChangedEventArgs>)Delegate.Remove(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.dependencyChanged, newHandler, prevHandler);
                }
                while (handler != prevHandler);
            }
        }

        /// <summary>
        /// Returns null, so callers do nothing, when the root has been collected (which also
        /// unbinds the listener) or when no handler is attached. Throws ArgumentException for a
        /// sender that is neither the root nor tracked.
        /// </summary>
        private ModelCalculatedProperties GetCalculatedProperties(object sender)
        {
            var rootObject = _rootObjectReference.Target;

            // If the original object has gone out of memory, we should stop listening
            if (rootObject == null)
            {
                this.Unbind();
                return null;
            }

            if (dependencyChanged == null)
            {
                return null;
            }

            var obj = (DataObject)sender;

            ModelCalculatedProperties calculatedProperties;
            if (obj == rootObject)
            {
                calculatedProperties = _rootObjectCalculatedProperties;
            }
            else if (!_dependencies.TryGetValue(obj, out calculatedProperties))
            {
                throw new ArgumentException(SR.NotRegisteredToObjectChanges, "sender");
            }
            return calculatedProperties;
        }

        /// <summary>
        /// Any handler exception is rethrown as CalculatedPropertyHandlerException naming the
        /// calculated property whose notification failed.
        /// </summary>
        private void NotifyDependencyChanged(ExpressionDependencyChangedEventArgs args)
        {
            if (dependencyChanged != null)
            {
                try
                {
                    dependencyChanged(this, args);
                }
                catch (Exception ex)
                {
                    throw new CalculatedPropertyHandlerException(args.CalculatedProperty, ex);
                }
            }
        }

        /// <summary>
        /// For each calculated property with dependencies, removed data-object items are released
        /// and added ones tracked, which matches ReferenceChildren referencing collection items
        /// once per calculated property. Every calculated property of the sender is notified, with
        /// or without dependencies.
        /// </summary>
        private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs args)
        {
            var calculatedProperties = GetCalculatedProperties(sender);
            if (calculatedProperties == null)
            {
                return;
            }

            for (int i = 0; i < calculatedProperties.Count; i++)
            {
                var calculatedProperty = calculatedProperties[i];

                if (calculatedProperty.Dependencies != null)
                {
                    for (int j = 0; j < args.OldItems.Length; j++)
                    {
                        var oldItem = args.OldItems[j];
                        var oldModel = oldItem as DataObject;
                        if (oldModel != null)
                        {
                            this.Dereference(oldModel);
                        }
                    }

                    for (int j = 0; j < args.NewItems.Length; j++)
                    {
                        var newItem = args.NewItems[j];
                        var newModel = newItem as DataObject;
                        if (newModel != null)
                        {
                            this.Add(newModel, calculatedProperty);
                        }
                    }
                }
                NotifyDependencyChanged(calculatedProperty.CachedChangedEventArgs);
            }
        }

        /// <summary>
        /// A newly created collection is handled as its property changing from null to that
        /// collection, so it becomes tracked when that property lies on a dependency path.
        /// </summary>
        void OnCollectionCreated(object sender, DataCollectionCreatedEventArgs args)
        {
            this.PropertyChanged(sender, args.Property, null, args.Collection);
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs args)
        {
            this.PropertyChanged(sender, args.Property, args.OldValue, args.NewValue);
        }

        /// <summary>
        /// For each calculated property of the sender whose GetDependency finds a node for the
        /// changed property, the old value is released and the new value is tracked under that
        /// node's CalculatedProperty. That calculated property is then notified; changes to
        /// properties outside every tree are ignored.
        /// </summary>
        private void PropertyChanged(object sender, DataProperty property, object oldValue, object newValue)
        {
            var calculatedProperties = GetCalculatedProperties(sender);
            if (calculatedProperties == null)
            {
                return;
            }

            for (int i = 0; i < calculatedProperties.Count; i++)
            {
                var calculatedProperty = calculatedProperties[i];

                var dependency = calculatedProperty.GetDependency(property);
                if (dependency != null)
                {


                    var oldModel = oldValue as DataObject;
                    if (oldModel != null)
                    {
                        this.Dereference(oldModel);
                    }

                    var newModel = newValue as DataObject;
                    if (newModel != null)
                    {
                        this.Add(newModel, dependency.CalculatedProperty);
                    }

                    NotifyDependencyChanged(calculatedProperty.CachedChangedEventArgs);
                }
            }
        }

        /// <summary>
        /// For a collection, each data-object item is tracked under the same calculated property.
        /// For any other object, the current value of each dependency property is tracked under
        /// that dependency's CalculatedProperty, one level deeper in the tree. Calculated
        /// properties without dependencies reach no children.
        /// </summary>
        private void ReferenceChildren(DataObject obj, ModelCalculatedProperties calculatedProperties)
        {
            var collection = obj as IDataCollection;

            for (var i = 0; i < calculatedProperties.Count; i++ )
            {
                var calculatedProperty = calculatedProperties[i];

                if (calculatedProperty.Dependencies != null)
                {
                    if (collection != null)
                    {
                        for (var j = 0; j < collection.Count; j++)
                        {
                            var child = collection[j] as DataObject;
                            if (child != null)
                            {
                                Add(child, calculatedProperty);
                            }
                        }
                    }
                    else
                    {
                        for (var k = 0; k < calculatedProperty.Dependencies.Length; k++)
                        {
                            var dependency = calculatedProperty.Dependencies[k];
                            var child = dependency.Property.GetValue(obj) as DataObject;
                            if (child != null)
                            {
                                this.Add(child, dependency.CalculatedProperty);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every watched object gets PropertyChanged and CollectionCreated handlers, and
        /// collections also get CollectionChanged.
        /// </summary>
        private void RegisterEventHandlers(DataObject model)
        {
            model.PropertyChanged += this.OnPropertyChanged;
            model.CollectionCreated += this.OnCollectionCreated;

            var collection = model as IDataCollection;
            if (collection != null)
            {
                collection.CollectionChanged += this.OnCollectionChanged;
            }
        }

        private void UnregisterEventHandlers(DataObject model)
        {
            model.PropertyChanged -= OnPropertyChanged;
            model.CollectionCreated -= OnCollectionCreated;

            var collection = model as IDataCollection;
            if (collection != null)
            {
                collection.CollectionChanged -= OnCollectionChanged;
            }
        }

        /// <summary>
        /// On first sighting the object gets a count of 1, handlers and its own children. Later
        /// sightings only increment the count, and walk children again only for a calculated
        /// property not yet listed for it; the temporary list limits that walk to the new property.
        /// Example: object X reached by two paths under property P ends with References 2 and one
        /// list entry.
        /// </summary>
        internal void Add(DataObject model, CalculatedProperty calculatedProperty)
        {
            ModelCalculatedProperties depHandlerCount;

            if (!this._dependencies.TryGetValue(model, out depHandlerCount))
            {
                depHandlerCount = new ModelCalculatedProperties(1, calculatedProperty);
                this._dependencies.Add(model, depHandlerCount);
                this.RegisterEventHandlers(model);
                this.ReferenceChildren(model, depHandlerCount);
            }
            else
            {
                depHandlerCount.References++;
                if (depHandlerCount.Add(calculatedProperty))
                {
                    this.ReferenceChildren(model, new ModelCalculatedProperties(0, calculatedProperty));
                }
            }
        }
        /// <summary>
        /// Untracked objects are ignored. At zero the object is removed before its children are
        /// released, so a path leading back to it finds no entry and stops there.
        /// </summary>
        private void Dereference(DataObject obj)
        {
            ModelCalculatedProperties calculatedProperties;

            if (this._dependencies.TryGetValue(obj, out calculatedProperties))
            {
                calculatedProperties.References--;
                if (calculatedProperties.References == 0)
                {
                    this.Remove(obj);
                    this.DereferenceChildren(obj, calculatedProperties);
                }
            }
        }

        /// <summary>
        /// Mirrors ReferenceChildren: collection items are released once per calculated property
        /// with dependencies, and other objects release the current value of each dependency
        /// property, giving back the counts that walk took.
        /// </summary>
        private void DereferenceChildren(DataObject obj, ModelCalculatedProperties calculatedProperties)
        {
            var collection = obj as IDataCollection;
            if (collection != null)
            {
                if (collection != null)
                {
                    for (int k = 0; k < calculatedProperties.Count; k++)
                    {
                        if (calculatedProperties[k].Dependencies == null)
                        {
                            continue;
                        }

                        for (int i = 0; i < collection.Count; i++)
                        {
                            var child = collection[i] as DataObject;
                            if (child != null)
                            {
                                this.Dereference(child);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < calculatedProperties.Count; j++)
                {
                    var calculatedProperty = calculatedProperties[j];
                    if (calculatedProperty.Dependencies != null)
                    {

                        for (var i = 0; i < calculatedProperty.Dependencies.Length; i++)
                        {
                            var dependency = calculatedProperty.Dependencies[i];
                            var child = dependency.Property.GetValue(obj) as DataObject;
                            if (child != null)
                            {
                                this.Dereference(child);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException when the object was not tracked; otherwise stops listening to
        /// it.
        /// </summary>
        private void Remove(DataObject model)
        {
            var result = this._dependencies.Remove(model);
            if (!result)
            {
                throw new ArgumentException(SR.ModelNotRegistered, "model");
            }

            this.UnregisterEventHandlers(model);
        }

        /// <summary>
        /// Growable list of calculated properties for one watched object, plus its reference count.
        /// Count tracks filled slots, which can be fewer than the array length.
        /// </summary>
        private class ModelCalculatedProperties
        {
            int _count;
            CalculatedProperty[] _properties;

            int _references;

            public ModelCalculatedProperties(int references, params CalculatedProperty[] properties)
            {
                _references = references;
                _count = properties.Length;
                _properties = properties;
            }

            public int Count { get { return _count; } set { _count = value; } }
            public int References { get { return _references; } set { _references = value; } }

            /// <summary>
            /// Rejects indexes at or past Count even when the array is longer.
            /// </summary>
            public CalculatedProperty this[int index]
            {
                get
                {
                    if (index >= Count)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    return _properties[index];
                }
            }

            /// <summary>
            /// Returns false when the property is already listed. Returns true when it fills the
            /// first slot whose Property is null, or when it is appended after doubling the array.
            /// Example: a full list of 1 grows to length 2, with the new entry at index 1 and Count
            /// 2.
            /// </summary>
            public bool Add(CalculatedProperty property)
            {
                for (var i = 0; i < _properties.Length; i++)
                {
                    if (_properties[i].Property == null)
                    {
                        _properties[i] = property;
                        Count++;
                        return true;
                    }

                    if (_properties[i] == property)
                    {
                        return false;
                    }
                }

                var newArray = new CalculatedProperty[_properties.Length * 2];
                Array.Copy(_properties, newArray, _properties.Length);
                newArray[_properties.Length] = property;
                _properties = newArray;

                Count++;

                return true;
            }
        }
    }
}
