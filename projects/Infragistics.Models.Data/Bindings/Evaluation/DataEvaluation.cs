namespace Infragistics.Models.Data.Bindings.Evaluation
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

    #endregion

    /// <summary>
    /// Collects what a binding reads while it evaluates. Property dependencies go to one list when
    /// no item is being evaluated, and bindings created for an item go to a second list. One
    /// instance is reused across evaluations through Prepare, SetItem, ResetItem and Reset.
    /// </summary>
    public class DataEvaluation : IConvertContext
    {
        private static readonly object _Sync = new object();
        /// <summary>
        /// Shared by every instance and handed out by GetDependencies when there are no
        /// dependencies. It must never be written to; ReleaseDependencyArray ignores length 0, so
        /// it is never pooled.
        /// </summary>
        private static readonly IEvaluationDependency[] _DependenciesPoolLength0 = new IEvaluationDependency[0];
        /// <summary>
        /// One spare array per length from 1 to 4. GetDependencies takes it with
        /// Interlocked.Exchange and leaves null, so two callers never receive the same array.
        /// ReleaseDependencyArray puts it back.
        /// </summary>
        private static IEvaluationDependency[] _DependenciesPoolLength1;
        private static IEvaluationDependency[] _DependenciesPoolLength2;
        private static IEvaluationDependency[] _DependenciesPoolLength3;
        private static IEvaluationDependency[] _DependenciesPoolLength4;
        /// <summary>
        /// Replaced as a whole and never modified in place, so GetObserver can enumerate the array
        /// it read without taking _Sync.
        /// </summary>
        private static IObserverObjectFactory[] _ObserverFactories = new IObserverObjectFactory[0];

        private readonly List<IEvaluationDependency> _dependencies;
        private readonly List<IDataUnbindable> _itemBindings;

        private DataBinding _binding;
        private IEvaluationSource _source;
        /// <summary>
        /// -1 means no item is being evaluated. Any other value sends registrations to
        /// _itemBindings instead of _dependencies.
        /// </summary>
        private int _itemIndex;
        private bool _isValid;

        public DataEvaluation()
        {
            _itemIndex = -1;
            _dependencies = new List<IEvaluationDependency>();
            _itemBindings = new List<IDataUnbindable>();
        }

        #region IConvertContext implementation

        /// <summary>
        /// Gets the binding's source object.
        /// </summary>
        public object Source
        {
            get { return _binding == null ? null : _binding.Relation.Source; }
        }

        /// <summary>
        /// Gets the binding's target object.
        /// </summary>
        public object Target
        {
            get { return _binding == null ? null : _binding.Relation.Target; }
        }

        /// <summary>
        /// Gets the <see cref="DataObject"/> used to provide a settings.
        /// </summary>
        public DataObject Settings
        {
            get { return _binding == null ? null : _binding.Relation.Context.Settings; }
        }

        /// <summary>
        /// Gets the <see cref="DataBindingContext"/> object that created this evaluation object.
        /// </summary>
        public DataBindingContext Context
        {
            get { return _binding == null ? null : _binding.Relation.Context; }
        }

        /// <summary>
        /// Gets a value indicating whether the evaluated value is valid.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This flag will serve as indication to the converter whether the inputs are valid for conversion. If they are not, 
        /// the converter will likely be bypassed and an invalid source value will be returned instead.
        /// If a particular input for a converter is known to be invalid, then the converter should call <see cref="MarkInvalid"/>
        /// method or use <see cref="Validate&lt;TObj,TResult&gt;"/> method to check whether it should proceed with converting the value.
        /// </para>
        /// </remarks>
        public bool IsValid
        {
            get { return _isValid; }
        }

        /// <summary>
        /// Gets the factory object that creates this instance.
        /// </summary>
        public DataBindingContext BindingContext
        {
            get { return _binding == null ? null : _binding.Relation.Context; }
        }

        /// <summary>
        /// Registers an object that can provide an <see cref="IEvaluationObserver"/> object
        /// that allows observing non-<see cref="DataObject"/> objects.
        /// </summary>
        /// <param name="factory">The object to be registered.</param>
        public static void RegisterObserverFactory(IObserverObjectFactory factory)
        {
            // Copy-on-write: a new array one longer is built and then published, so an enumeration
            // already running in GetObserver keeps its old snapshot. Factories are consulted in
            // registration order, and registering the same factory twice adds a second entry.
            lock (_Sync)
            {
                var factories = new IObserverObjectFactory[_ObserverFactories.Length + 1];
                _ObserverFactories.CopyTo(factories, 0);
                factories[_ObserverFactories.Length] = factory;
                _ObserverFactories = factories;
            }
        }

        /// <summary>
        /// Checks the validity of an input before providing it to converter's method.
        /// </summary>
        /// <returns>Result of the conversion, or <c>null</c> if validation failed.</returns>
        /// <typeparam name="TObj">Type of input object to convert.</typeparam>
        /// <typeparam name="TResult">Type of object that results from conversion.</typeparam>
        /// <param name="isValid">Indicates whether the input is valid. If <c>false</c>, then <c>Validate</c> 
        /// will call <see cref="MarkInvalid"/> and returns <c>default(TResult)</c>.</param>
        /// <param name="obj">Input object to convert. Should be the same as the input to the converter.</param>
        /// <param name="calculateValue">Method of the converter that converts the input into the output.</param>
        public TResult Validate<TObj, TResult>(bool isValid, TObj obj, Func<TObj, IConvertContext, TResult> calculateValue)
        {
            // When the input is invalid, the converter delegate is not called. A valid input never
            // sets IsValid back to true; only Prepare does.
            if (!isValid)
            {
                _isValid = false;
                return default(TResult);
            }

            return calculateValue(obj, this);
        }

        /// <summary>
        /// Marks that the evaluated value is invalid and ensures that the source value will
        /// be returned without calling any more converters.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Normally after a converter finished executing, its return value will be passed to the next converter
        /// in the chain for processing. However, if the <see cref="MarkInvalid"/> method is called while converting, the
        /// source value (first input of the conversion chain) will be immediately returned from the conversion chain.
        /// </para>
        /// </remarks>
        public void MarkInvalid()
        {
            _isValid = false;
        }

        /// <summary>
        /// Registers a property dependency, for which changes will cause the binding to re-evaluate its value.
        /// </summary>
        /// <typeparam name="T">Type of the dependency object.</typeparam>
        /// <param name="obj">Dependency object.</param>
        /// <param name="property">Property of the dependency object.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> or <paramref name="property"/> is <c>null</c>.</exception>
        public void RegisterDependency<T>(T obj, DataProperty property)
            where T : DataObject
        {
            // The DataObject acts as its own observer. An extension property is keyed by the type
            // that declares it, and any other property by the object's runtime type rather than by
            // T.
            if (property.IsExtension)
                RegisterDependencyInternal(obj, obj, property.OwnerDataType.InstanceType, property.Name);
            else
                RegisterDependencyInternal(obj, obj, obj.GetType(), property.Name);
        }

        /// <summary>
        /// Registers an object's property as a dependency that will cause the binding to re-evaluate its value.
        /// </summary>
        /// <typeparam name="T">Type of the dependency object.</typeparam>
        /// <param name="obj">Dependency object.</param>
        /// <param name="propertyName">Name of the property of the dependency object.</param>
        /// <returns>Dependency object.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> or <paramref name="propertyName"/> is <c>null</c>.</exception>
        /// <exception cref="System.EntryPointNotFoundException"><paramref name="obj"/> does not support observing properties.</exception>
        /// <remarks>
        /// <para class="body">
        /// This method expects the specified object to be one of the following:
        /// <list type="bullet">
        /// <item><description>Implementing <see cref="IEvaluationObserver"/> - in this case the
        /// specified <paramref name="obj"/> object will be be cast to <see cref="IEvaluationObserver"/> and its
        /// <see cref="IEvaluationObserver.RegisterDependency"/> method will be invoked.</description></item>
        /// <item><description>Implementing .NET's <see cref="INotifyPropertyChanged"/> - in this case
        /// <see cref="NotifyPropertyChangedObserverObject"/> object will be used to observe its changes.</description></item>
        /// <item><description>Being a special object that one of the registered <see cref="IObserverObjectFactory"/>
        /// instances can provide an observer for.</description></item>
        /// </list>
        /// In any other case, this method will throw an <see cref="EntryPointNotFoundException"/>.
        /// </para>
        /// </remarks>
        public T RegisterDependency<T>(T obj, string propertyName)
        {
            RegisterDependencyInternal(GetObserver(obj), obj, null, propertyName);
            return obj;
        }

        /// <summary>
        /// Registers an object's extension property as a dependency that will cause the binding to re-evaluate its value.
        /// </summary>
        /// <typeparam name="T">Type of the dependency object.</typeparam>
        /// <param name="obj">Dependency object.</param>
        /// <param name="extensionPropertyOwner">Type of the DataObject that defined the specified extension property.</param>
        /// <param name="propertyName">Name of the extension property of the dependency object.</param>
        /// <returns>Dependency object.</returns>
        /// <remarks>
        /// <para class="body">
        /// This overload of the method is used when the specified object needs to be considered an extension property
        /// and the extension property is owned by a type other than the currently evaluating object.
        /// </para>
        /// </remarks>
        ///
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> or <paramref name="propertyName"/> is <c>null</c>.</exception>
        /// <exception cref="System.EntryPointNotFoundException"><paramref name="obj"/> does not support observing properties.</exception>
        /// <see cref="RegisterDependency&lt;T&gt;(T,string)"/>
        public T RegisterDependency<T>(T obj, Type extensionPropertyOwner, string propertyName)
        {
            RegisterDependencyInternal(GetObserver(obj), obj, extensionPropertyOwner, propertyName);
            return obj;
        }

        /// <summary>
        /// Registers an <see cref="IEvaluationCustomObserver"/> instance as a dependency that will cause the binding to re-evaluate its value.
        /// </summary>
        /// <param name="observer">Custom observer to be registered.</param>
        /// <remarks>
        /// <para class="body">
        /// This overload is to be used when the nested binding dependencies need to be tracked (e.g. nested view model support.)
        /// </para>
        /// </remarks>
        public void RegisterDependency(IEvaluationCustomObserver observer)
        {
            // The evaluation source set through SetSource takes precedence over the binding as the
            // thing to re-evaluate.
            observer.RegisterDependency(_source ?? _binding);

            // Outside item evaluation, the observer must also implement IEvaluationDependency and
            // is stored only once. During item evaluation it must implement IDataUnbindable and is
            // appended even if already present. Either cast throws InvalidCastException otherwise.
            if (_itemIndex == -1)
            {
                if (_dependencies.Contains((IEvaluationDependency)observer) == false)
                    _dependencies.Add((IEvaluationDependency)observer);
            }
            else
            {
                _itemBindings.Add((IDataUnbindable)observer);
            }
        }

        /// <summary>
        /// Registers an <see cref="IEvaluationDependency"/> instance as a dependency that will cause the binding to re-evaluate its value.
        /// </summary>
        /// <param name="dependency">Definition of a dependency.</param>
        /// <remarks>
        /// <para class="body">
        /// This overload is to be used when the dependency needs to be tracked.
        /// </para>
        /// </remarks>
        public void RegisterDependency(IEvaluationDependency dependency)
        {
            // Same routing as the overload above: deduplicated in _dependencies, or cast to
            // IDataUnbindable and appended during item evaluation.
            if (_itemIndex == -1)
            {
                if (_dependencies.Contains(dependency) == false)
                    _dependencies.Add(dependency);
            }
            else
            {
                _itemBindings.Add((IDataUnbindable)dependency);
            }
        }

        /// <summary>
        /// Registers a dependency property of the specified object with the target element.
        /// </summary>
        /// <typeparam name="T">Type of the dependency object.</typeparam>
        /// <param name="obj">Dependency object.</param>
        /// <param name="property">Dependency object's property.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> or <paramref name="property"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">Current binding target is not <see cref="DependencyObject"/>.</exception>
        public void RegisterBoundProperty<T>(T obj, DataProperty property)
            where T: DataObject
        {
            // A non-extension property is registered with a null owner type here.
            if (property.IsExtension)
                RegisterBoundPropertyInternal(obj, obj, property.OwnerDataType.InstanceType, property.Name);
            else
                RegisterBoundPropertyInternal(obj, obj, null, property.Name);
        }

        /// <summary>
        /// Registers a dependency property of the specified object with the target element based on
        /// the name if the property.
        /// </summary>
        /// <typeparam name="T">Type of the dependency object.</typeparam>
        /// <param name="obj">Dependency object.</param>
        /// <param name="propertyName">Name of the dependency object's property.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> or <paramref name="propertyName"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">Current binding target is not <see cref="DependencyObject"/>.</exception>
        public T RegisterBoundProperty<T>(T obj, string propertyName)
            where T: DataObject
        {
            RegisterBoundPropertyInternal(obj, obj, null, propertyName);
            return obj;
        }

        /// <summary>
        /// Registers an extension dependency property of the specified object with the target element based on
        /// the name if the property.
        /// </summary>
        /// <typeparam name="T">Type of the dependency object.</typeparam>
        /// <param name="obj">Dependency object.</param>
        /// <param name="extensionPropertyOwner">Type of the DataObject that defined the specified extension property.</param>
        /// <param name="propertyName">Name of the dependency object's property.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> or <paramref name="propertyName"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">Current binding target is not <see cref="DependencyObject"/>.</exception>
        public T RegisterBoundProperty<T>(T obj, Type extensionPropertyOwner, string propertyName)
        {
            RegisterBoundPropertyInternal(GetObserver(obj), obj, extensionPropertyOwner, propertyName);
            return obj;
        }

        /// <summary>
        /// Creates data bindings between the specified source and target objects.
        /// </summary>
        /// <param name="source">Source object for the binding.</param>
        /// <param name="target">Target object for the binding.</param>
        /// <param name="bindingDefinitions">Definitions of data bindings to be created between the objects.</param>
        /// <exception cref="System.InvalidOperationException">This method was called outside of the scope of the
        /// binding initialization (more precisely, while binding was not being initialized).</exception>
        public void Bind(object source, object target, DataBindingDefinition[] bindingDefinitions)
        {
            // Only valid between Prepare and Reset, while a binding is being evaluated.
            if (_binding == null)
                throw new InvalidOperationException(SR.BindNotSupportedInEvaluation);

            var context = _binding.Relation.Context;

            if(_itemIndex == -1)
            {
                // All bindings from one call share one relation and are released together through
                // a single BindDependency. A null binding stays in the array and is skipped when
                // unbinding.
                var bindings = new DataBinding[bindingDefinitions.Length];
                var relation = context.GetRelation(source, target);

                for(var i=0; i<bindingDefinitions.Length; ++i)
                {
                    bindings[i] = context.Bind(relation, bindingDefinitions[i]);
                }

                _dependencies.Add(new BindDependency(bindings));
            }
            else
            {
                // During item evaluation each non-null binding is tracked on its own, so
                // GetItemBindings can hand it to the caller.
                var relation = context.GetRelation(source, target);

                for (var i = 0; i < bindingDefinitions.Length; ++i)
                {
                    var binding = context.Bind(relation, bindingDefinitions[i]);
                    if (binding != null)
                        _itemBindings.Add(binding);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns an array obtained from GetDependencies to its pool slot. Entries are cleared
        /// first so the pooled array does not keep dependencies alive. If the slot is already
        /// filled, or the length is 0 or above 4, the array is simply dropped. The caller must not
        /// use the array afterwards.
        /// </summary>
        internal static void ReleaseDependencyArray(IEvaluationDependency[] array)
        {
            switch (array.Length)
            {
                case 1:
                    if (_DependenciesPoolLength1 == null)
                    {
                        array[0] = null;
                        _DependenciesPoolLength1 = array;
                    }
                    break;
                case 2:
                    if (_DependenciesPoolLength2 == null)
                    {
                        array[0] = null;
                        array[1] = null;
                        _DependenciesPoolLength2 = array;
                    }
                    break;
                case 3:
                    if (_DependenciesPoolLength3 == null)
                    {
                        array[0] = null;
                        array[1] = null;
                        array[2] = null;
                        _DependenciesPoolLength3 = array;
                    }
                    break;
                case 4:
                    if (_DependenciesPoolLength4 == null)
                    {
                        array[0] = null;
                        array[1] = null;
                        array[2] = null;
                        array[3] = null;
                        _DependenciesPoolLength4 = array;
                    }
                    break;
            }
        }

        /// <summary>
        /// Lookup order is the object itself if it is an IEvaluationObserver, then each registered
        /// factory, then the INotifyPropertyChanged adapter. The first non-null result wins, so a
        /// factory can take over types that also raise PropertyChanged. Any other object gets
        /// ObserverObject.NullObserverObject, and only a null obj throws.
        /// </summary>
        internal static IEvaluationObserver GetObserver(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException();

            var observer = obj as IEvaluationObserver;
            if (observer != null)
                return observer;

            foreach (var factory in _ObserverFactories)
            {
                observer = factory.GetObserverObject(obj);
                if (observer != null)
                    return observer;
            }

            var npc = obj as INotifyPropertyChanged;
            if (npc != null)
                return NotifyPropertyChangedObserverObject.GetObserver(npc);

            return ObserverObject.NullObserverObject;
        }

        internal void Prepare(DataBinding binding)
        {
            // Callers must call ResetItem and clear the source before preparing the next binding.
            DataContract.Assert(_itemIndex == -1);
            DataContract.Assert(_source == null);

            _binding = binding;
            // Every evaluation starts as valid; Validate and MarkInvalid can only lower it.
            _isValid = true;
        }

        internal void Reset()
        {
            // This clears _dependencies, so GetDependencies must be called first. IsValid, the
            // source and the item index are left as they are.
            _binding = null;
            _dependencies.Clear();
        }

        internal void ResetItem()
        {
            _itemIndex = -1;
            _itemBindings.Clear();
        }

        internal void SetSource(IEvaluationSource source)
        {
            _source = source;
        }

        /// <summary>
        /// Item bindings from the previous item are discarded, so GetItemBindings must be called
        /// before moving to the next index.
        /// </summary>
        internal void SetItem(int index)
        {
            _itemIndex = index;
            _itemBindings.Clear();
        }

        /// <summary>
        /// The result is a separate array, so a later Reset does not change it. Counts 1 to 4 reuse
        /// a pooled array when one is free. For example, three dependencies with an empty length-3
        /// slot fall back to ToArray.
        /// </summary>
        internal IEvaluationDependency[] GetDependencies()
        {
            IEvaluationDependency[] array;

            switch (_dependencies.Count)
            {
                case 0:
                    return _DependenciesPoolLength0;

                case 1:
                    array = Interlocked.Exchange(ref _DependenciesPoolLength1, null);
                    if (array == null)
                        return _dependencies.ToArray();
                    array[0] = _dependencies[0];
                    return array;

                case 2:
                    array = Interlocked.Exchange(ref _DependenciesPoolLength2, null);
                    if (array == null)
                        return _dependencies.ToArray();
                    array[0] = _dependencies[0];
                    array[1] = _dependencies[1];
                    return array;

                case 3:
                    array = Interlocked.Exchange(ref _DependenciesPoolLength3, null);
                    if (array == null)
                        return _dependencies.ToArray();
                    array[0] = _dependencies[0];
                    array[1] = _dependencies[1];
                    array[2] = _dependencies[2];
                    return array;

                case 4:
                    array = Interlocked.Exchange(ref _DependenciesPoolLength4, null);
                    if (array == null)
                        return _dependencies.ToArray();
                    array[0] = _dependencies[0];
                    array[1] = _dependencies[1];
                    array[2] = _dependencies[2];
                    array[3] = _dependencies[3];
                    return array;

                default:
                    return _dependencies.ToArray();
            }
        }

        internal IDataUnbindable[] GetItemBindings()
        {
            // Returns null, not an empty array, when nothing was bound for the item.
            if (_itemBindings.Count == 0)
                return null;

            return _itemBindings.ToArray();
        }

        /// <summary>
        /// These three notifications need a prepared binding; after Reset, _binding is null and the
        /// call throws NullReferenceException.
        /// </summary>
        internal void NotifyBindingGroupCreatedObject(object source, object newObject)
        {
            _binding.Relation.Context.NotifyBindingGroupCreatedObject(source, newObject, this);
        }

        internal void NotifyBindingGroupAppliedObject(object source, object newObject)
        {
            _binding.Relation.Context.NotifyBindingGroupAppliedObject(source, newObject, this);
        }

        internal void NotifyBindingGroupBoundObject(object source, object newObject)
        {
            _binding.Relation.Context.NotifyBindingGroupBoundObject(source, newObject, this);
        }

        private void RegisterDependencyInternal(IEvaluationObserver observer, object obj, Type extensionPropertyOwner, string propertyName)
        {
            // The observer returns false when it did not take the registration. Only accepted
            // observers are tracked, each once however many properties it watches.
            if (observer.RegisterDependency(obj, extensionPropertyOwner, propertyName, _source ?? _binding))
            {
                if (_dependencies.Contains(observer) == false)
                    _dependencies.Add(observer);
            }
        }

        private void RegisterBoundPropertyInternal(IEvaluationObserver observer, object obj, Type extensionPropertyOwner, string propertyName)
        {
            if (observer.RegisterBoundProperty(obj, extensionPropertyOwner, propertyName, _source ?? _binding))
            {
                if (_dependencies.Contains(observer) == false)
                    _dependencies.Add(observer);
            }
        }

        /// <summary>
        /// Owns the bindings created by one Bind call. Unregistering the dependency unbinds them
        /// all, whatever the two sources are.
        /// </summary>
        private class BindDependency : IEvaluationDependency, IDataUnbindable
        {
            private readonly DataBinding[] _bindings;

            public BindDependency(DataBinding[] bindings)
            {
                _bindings = bindings;
            }

            public void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2)
            {
                Unbind();
            }

            public void Unbind()
            {
                for (var i = 0; i < _bindings.Length; ++i)
                {
                    var binding = _bindings[i];
                    if (binding == null)
                        continue;

                    _bindings[i].Unbind();
                }
            }
        }
    }
}
