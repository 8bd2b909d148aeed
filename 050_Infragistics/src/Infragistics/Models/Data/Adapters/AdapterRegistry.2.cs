/*
 * Maps each target type to a TypeAdapters group of factories keyed by source type, and resolves a
 * lookup by direct cast, then the target's own group, then any group registered for a subtype of
 * the target. Every lookup calls CheckFrozen, which freezes the registry. Every registration calls
 * CheckUnfrozen, which defreezes it and clears each group's cached entries; in strict mode either
 * mismatch throws IllegalStateException instead. Require goes beyond Get by trying the target type
 * itself as the adapter class. As and TryAs run a callback on the result of Require or Get
 * respectively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Injection;

namespace Infragistics.Models.Data.Adapters
{
    public class AdapterRegistry : IAdapterRegistry
    {
        /// <summary>
        /// Keyed by target type; each group holds the factories for the source types adaptable to
        /// that target.
        /// </summary>
        private readonly IDictionary<Type, TypeAdapters> _adapters = new Dictionary<Type, TypeAdapters>();
        /// <summary>
        /// When true, CheckFrozen and CheckUnfrozen throw instead of switching the frozen state.
        /// </summary>
        private readonly bool _throwExceptionIfNotFrozen;
        private readonly object _sync = new object();
        private bool _frozen;

        public AdapterRegistry()
            : this(null)
        {
        }

        public AdapterRegistry(DependenciesFactory factory)
            : this(factory, false)
        {
        }

        public AdapterRegistry(DependenciesFactory factory, bool throwExceptionIfNotFrozen)
        {
            DependenciesFactory = factory;
            _throwExceptionIfNotFrozen = throwExceptionIfNotFrozen;
        }

        public DependenciesFactory DependenciesFactory { get; set; }

        public bool Frozen
        {
            get { return _frozen; }
        }

        public IAdapted<TSource> Adapt<TSource>() where TSource : class
        {
            return new Adapted<TSource>(this);
        }

        /// <summary>
        /// Goes through Require, so a miss throws NoAvailableAdapterException, but a null
        /// adaptedObject reaches action as null. Returns the original object, not the adapter.
        /// </summary>
        public object As<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class
        {
            CheckFrozen();
            TTarget casted = Require<TTarget>(adaptedObject);
            action.Invoke(casted);
            return adaptedObject;
        }

        public TResult As<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> function) where TTarget : class
        {
            CheckFrozen();
            TTarget casted = Require<TTarget>(adaptedObject);
            return function.Invoke(casted);
        }

        /// <summary>
        /// Clears the cached entries of each group, iterating a snapshot array of the dictionary,
        /// before marking the registry unfrozen.
        /// </summary>
        public IAdapterRegistry Defreeze()
        {
            foreach (var typeAdapter in _adapters.ToArray())
            {
                typeAdapter.Value.ClearCached();
            }

            _frozen = false;
            return this;
        }

        public IAdapterRegistry Freeze()
        {
            _frozen = true;
            return this;
        }

        /// <summary>
        /// Order matters: null gives null, an object already of the target type is returned as is,
        /// and only then are the groups searched; a miss gives null.
        /// </summary>
        public object Get(Type target, object adaptedObject)
        {
            CheckFrozen();
            if (adaptedObject == null)
            {
                return null;
            }

            if (target.IsInstanceOfType(adaptedObject))
            {
                return adaptedObject;
            }

            return FindAdapter(adaptedObject, target);
        }

        public TTarget Get<TTarget>(object adaptedObject) where TTarget : class
        {
            // This cast runs before Get, so an object that already implements TTarget is returned
            // without CheckFrozen and leaves the frozen state unchanged; Require<TTarget> does the
            // same.
            var target = adaptedObject as TTarget;
            if (target != null)
            {
                return target;
            }

            return (TTarget) Get(typeof (TTarget), adaptedObject);
        }

        /// <summary>
        /// Answers through FindAdapterFactory, so it creates no adapter.
        /// </summary>
        public bool Provides(object component, Type type)
        {
            CheckFrozen();
            if (component == null)
            {
                return false;
            }

            if (type.IsInstanceOfType(component))
            {
                return true;
            }

            return FindAdapterFactory(component.GetType(), type) != null;
        }

        /// <summary>
        /// Unlike Get, a miss is not final: the target type itself is tried as the adapter class,
        /// with no DependenciesFactory.
        /// </summary>
        public object Require(Type target, object adaptedObject)
        {
            CheckFrozen();
            if (adaptedObject == null)
            {
                return null;
            }

            object result = Get(target, adaptedObject);

            if (result == null)
            {
                Type sourceType = adaptedObject.GetType();
                IAdapterFactory adapterFactory;
                try
                {
                    // A target type rejected as an adapter class is reported as no available
                    // adapter.
                    adapterFactory = new FromTypeAdapterFactory(sourceType, target, target, null);
                }
                catch (InvalidAdapterTypeException)
                {
                    throw new NoAvailableAdapterException(SR.AdapterRegistryNoAvailableAdapter(target.FullName));
                }

                TypeAdapters adapters;
                // Like registration, this path adds the group under the lock.
                lock (_sync)
                {
                    if (!_adapters.TryGetValue(target, out adapters))
                    {
                        adapters = TypeAdapters.ForType(target);
                        _adapters.Add(target, adapters);
                    }
                }

                // The built factory is stored in the target's group under the object's runtime
                // type, and then used at once for this object.
                adapters.Add(sourceType, adapterFactory, true);
                result = adapterFactory.CreateAdapter(adaptedObject);
            }

            if (result == null)
            {
                throw new NoAvailableAdapterException(SR.AdapterRegistryNoAvailableAdapter(target.FullName));
            }

            return result;
        }

        public TTarget Require<TTarget>(object adaptedObject) where TTarget : class
        {
            var target = adaptedObject as TTarget;
            if (target != null)
            {
                return target;
            }

            return (TTarget) Require(typeof (TTarget), adaptedObject);
        }

        /// <summary>
        /// Get gives null for a null object or a miss; then action is skipped and the object is
        /// still returned.
        /// </summary>
        public object TryAs<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class
        {
            CheckFrozen();
            TTarget casted = Get<TTarget>(adaptedObject);
            if (casted != null)
            {
                action.Invoke((TTarget) casted);
            }

            return adaptedObject;
        }

        /// <summary>
        /// On a miss this returns default(TResult), for example 0 for int, which cannot be told
        /// apart from a real zero result.
        /// </summary>
        public TResult TryAs<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> function) where TTarget : class
        {
            CheckFrozen();
            TTarget casted = Get<TTarget>(adaptedObject);
            return casted != null ? function.Invoke((TTarget)casted) : default(TResult);
        }

        internal void InnerRegisterAdapter<TSource, TTargetType>(Type adaptedType, IAdapterFactory adapter) where TSource : class where TTargetType : class
        {
            InnerRegisterAdapter(typeof (TSource), typeof (TTargetType), adaptedType, adapter);
        }

        internal void InnerRegisterAdapter(Type source, Type target, Type adaptedType, IAdapterFactory adapter)
        {
            CheckUnfrozen();
            TypeAdapters adapters;
            // Looked up first without the lock and re-checked under it, so two registrations for a
            // new target create only one group.
            if (!_adapters.TryGetValue(target, out adapters))
            {
                lock (_sync)
                {
                    if (!_adapters.TryGetValue(target, out adapters))
                    {
                        adapters = TypeAdapters.ForType(target);
                        _adapters[target] = adapters;
                    }
                }
            }

            // Explicit registrations pass false as the last argument, whereas entries added during
            // lookups in Require, FindAdapter and FindAdapterFactory pass true.
            adapters.Add(adaptedType, adapter, false);
        }

        /// <summary>
        /// Runs at the start of each lookup: the first lookup on an unfrozen registry freezes it,
        /// or throws in strict mode.
        /// </summary>
        private void CheckFrozen()
        {
            if (Frozen == false)
            {
                if (_throwExceptionIfNotFrozen)
                {
                    throw new IllegalStateException(SR.AdapterRegistryMustBeFrozenBeforeAccessingAdapters);
                }

                Freeze();
            }
        }

        /// <summary>
        /// Runs before each registration: a frozen registry is defrozen, clearing cached entries,
        /// or throws in strict mode.
        /// </summary>
        private void CheckUnfrozen()
        {
            if (Frozen)
            {
                if (_throwExceptionIfNotFrozen)
                {
                    throw new IllegalStateException(SR.AdapterRegistryMustBeUnfrozenBeforeAddingNewAdapter);
                }

                Defreeze();
            }
        }

        /// <summary>
        /// Example: target IShape with adapters registered only under ICircle, which extends
        /// IShape. With no IShape group, the loop finds ICircle through IsAssignableFrom, its group
        /// creates the adapter, and IShape receives a group inferred from ICircle's group. If an
        /// IShape group existed but created nothing, the subtype's factory for the runtime type is
        /// added to that group instead.
        /// </summary>
        private object FindAdapter(object adaptedObject, Type targetType)
        {
            object result;
            TypeAdapters adapters;
            if (_adapters.TryGetValue(targetType, out adapters))
            {
                if ((result = adapters.Create(adaptedObject)) != null)
                {
                    return result;
                }
            }

            // The direct group takes precedence; subtype groups are then tried in dictionary
            // enumeration order, and the first one that yields an adapter wins.
            foreach (var typeAdaptersItem in _adapters)
            {
                if (targetType.IsAssignableFrom(typeAdaptersItem.Key))
                {
                    if ((result = typeAdaptersItem.Value.Create(adaptedObject)) != null)
                    {
                        if (adapters != null)
                        {
                            adapters.Add(adaptedObject.GetType(),
                                typeAdaptersItem.Value.Get(adaptedObject.GetType()), true);
                        }
                        else
                        {
                            // A group inferred from the subtype group is stored under the requested
                            // target, so later lookups hit the direct path.
                            _adapters[targetType] = TypeAdapters.InferredFromSubtype(typeAdaptersItem.Value);
                        }

                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors FindAdapter for a source type, returning the factory without creating an adapter
        /// and recording subtype matches under the target the same way.
        /// </summary>
        private IAdapterFactory FindAdapterFactory(Type sourceType, Type targetType)
        {
            IAdapterFactory factory;
            TypeAdapters adapters;
            if (_adapters.TryGetValue(targetType, out adapters))
            {
                if ((factory = adapters.Get(sourceType)) != null)
                {
                    return factory;
                }
            }

            foreach (var adapterGroup in _adapters)
            {
                Type subtype = adapterGroup.Key;
                TypeAdapters subtypeAdapters = adapterGroup.Value;
                if (targetType.IsAssignableFrom(subtype))
                {
                    if ((factory = subtypeAdapters.Get(sourceType)) != null)
                    {
                        if (adapters != null)
                        {
                            adapters.Add(sourceType, factory, true);
                        }
                        else
                        {
                            _adapters[targetType] = TypeAdapters.InferredFromSubtype(subtypeAdapters);
                        }

                        return factory;
                    }
                }
            }

            return null;
        }
    }
}
