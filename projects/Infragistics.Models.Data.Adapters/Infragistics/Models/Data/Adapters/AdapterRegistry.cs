namespace Infragistics.Models.Data.Adapters {
	using System;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Infragistics.Models.Injection;

    /// <summary>
    /// Alternate instance of <see cref="Adapter"/>, providing an easy way to regsiter and use optional adapters for types.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// Instances of this registry can be created explicitly, or via dependency injection from the configured <see cref="DependenciesFactory"/>.  In general,
    /// Instance.Require(x).DoSomething() is preferred to xyz.Adaption.Require(x, type).DoSomething().
    /// </para>
    /// <para class="body">
    /// The registry must be unfozen while configuring adapters, and frozen when using adapters.  
    /// </para>
    /// </remarks>
    public class AdapterRegistry : IAdapterRegistry {
		/// <summary>
		/// Keyed by target type. Reads take no lock; only InnerRegisterAdapter locks, and only when
		/// inserting a new target.
		/// </summary>
		private readonly IDictionary<Type,TypeAdapters> _adapters = new Dictionary<Type,TypeAdapters>();
		private readonly object _sync = new object();

		/// <summary>
		/// Fixed at construction. When true, use in the wrong frozen state throws. When false, the
		/// registry flips its own state: it freezes on lookup and defreezes, clearing caches, on
		/// registration.
		/// </summary>
		private readonly bool _throwExceptionIfNotFrozen;
		private bool _frozen;
        /// <summary>
        /// Creates an <see cref="AdapterRegistry"/>.
        /// </summary>
		public AdapterRegistry() : this(null) { }
        /// <summary>
        /// Creates an <see cref="AdapterRegistry"/>.
        /// </summary>
        /// <param name="factory">Optional <see cref="DependenciesFactory"/> for resolving dependencies for adapters.</param>
        public AdapterRegistry(DependenciesFactory factory) : this(factory, true) { }
        /// <summary>
        /// Creates an <see cref="AdapterRegistry"/>.
        /// </summary>
        /// <param name="factory">Optional <see cref="DependenciesFactory"/> for resolving dependencies for adapters.</param>
        /// <param name="throwExceptionIfNotFrozen">If true, the default, the registry throws an exception when adapters are accessed while not frozen.
        /// If false, the registry silently freezes itself when accessed while not frozen.</param>
        public AdapterRegistry(DependenciesFactory factory, bool throwExceptionIfNotFrozen) {
            this.DependenciesFactory = factory;
            _throwExceptionIfNotFrozen = throwExceptionIfNotFrozen;
            _frozen = false;
        }

		/// <summary>
		/// Gets or sets an optional <see cref="DependenciesFactory"/>, used to create dependencies for adapters (e.g., to resolve a service in a <c>Func</c> delegate).
		/// </summary>
		public DependenciesFactory DependenciesFactory { get; set; }

		/// <summary>
		/// Gets whether this registry is frozen, and no changes can be made.
		/// </summary>
		public bool Frozen { get { return _frozen; } }

		/// <summary>
		/// Registers optional adaption to an interface <c>IAdaptedType</c>.  Not normally needed.
		/// </summary>
		/// <typeparam name="TSource">Type for which adaption registered.</typeparam>
		/// <returns>Interface adapted for registration.</returns>
		public IAdapted<TSource> Adapt<TSource>() where TSource : class {
			// Nothing is registered until a With or Disabled call ends the chain.
			return new Adapted<TSource>(this);
		}

        /// <summary>
        /// Gets adapted instance if available, and calls action on it; otherwise, does nothing and returns object unchanged.
        /// </summary>
        /// <typeparam name="TTarget">The type to adapt the object to.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="action">The action to perform on the adapter.</param>
        /// <returns>The original object passed.</returns>
        public object As<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class {
            // The state is checked before Require runs, so an unfrozen strict registry throws even
            // for null or already-implementing objects.
            CheckFrozen();
            var adapted = Require<TTarget>(adaptedObject);
            action(adapted);
            return adaptedObject;
        }

        /// <summary>
        /// Gets adapted instance if available, and returns the result of the passed function. Throws an exception if the instance is not adaptable.
        /// </summary>
        /// <typeparam name="TTarget">Interface the instance is expected to support.</typeparam>
        /// <typeparam name="TResult">The returned type.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="function">Action to perform on the adapter.</param>
        /// <returns>The result of the given function.</returns>
        public TResult As<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> function) where TTarget : class {
            CheckFrozen();
            var adapted = Require<TTarget>(adaptedObject);
            return function(adapted);
        }

        /// <summary>
        /// Removes all cached data: call after adding new adapters.
        /// </summary>
        /// <returns>This instance, for chaining.</returns>
        public IAdapterRegistry Defreeze() {
            // Registrations are kept; only each entry's cached data is cleared. Aliased entries
            // stored under two keys are cleared twice.
            foreach (var adapter in _adapters.ToArray()) {
                adapter.Value.ClearCached();
            }
            _frozen = false;
            return this;
        }

        /// <summary>
        /// Marks the registry as frozen, allowing it to be used and preventing changing by new registrations.
        /// </summary>
        /// <returns>This instance, for chaining.</returns>
        public IAdapterRegistry Freeze() {
            // Freezing clears nothing; caches built before Defreeze are dropped there.
            _frozen = true;
            return this;
        }


		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <param name="target">Interface the instance is expected to support.</param>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Null if the instance is not adaptable.</returns>
		public object Get(Type target, object adaptedObject) {
            // Order matters. Null gives null, and an object that already implements the target is
            // returned as itself. Only then is the registry searched.
            CheckFrozen();
            if (adaptedObject == null) return null;
			if (target.IsInstanceOfType(adaptedObject)) return adaptedObject;
			return FindAdapter(adaptedObject, target);
		}

		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <typeparam name="TTarget">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Null if the instance is not adaptable.</returns>
		public TTarget Get<TTarget>(object adaptedObject) where TTarget : class {
			// This fast path runs before any frozen check, so it works even on an unfrozen strict
			// registry.
			if (adaptedObject is TTarget) return (TTarget)adaptedObject;
			return (TTarget)Get(typeof(TTarget), adaptedObject);
		}

        /// <summary>
        /// Determines whether the adapter provides the target interface.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="type">The type.</param>
        /// <returns>True if adapted type is supported by the given object, otherwise false.</returns>
        public bool Provides(object component, Type type) {
            CheckFrozen();
            if (component == null) return false;
            if (type.IsInstanceOfType(component)) return true;
            // Lookup is by types only. A match found through a subtype is stored in _adapters, so
            // this query can change the registry while frozen.
            var factory = FindAdapterFactory(component.GetType(), type);
            return factory != null;
        }

		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <param name="target">Interface the instance is expected to support.</param>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Throws <see cref="NoAvailableAdapterException"/> if the object is not available.</returns>
		public object Require(Type target, object adaptedObject) {
            CheckFrozen();
            // A null object returns null; NoAvailableAdapterException is never raised for null.
            if (adaptedObject == null) return null;
			var optional = Get(target, adaptedObject);
			if (optional == null) {
				var adaptedType = adaptedObject.GetType();
				IAdapterFactory adapterFactory;
				try {
					// Last resort: the adapted type itself is tried as a factory source for the
					// target. If the constructor rejects the pair, the caller sees
					// NoAvailableAdapterException instead.
					adapterFactory = new FromTypeAdapterFactory(adaptedType, target, target, this.DependenciesFactory, null);
				} catch (InvalidAdapterTypeException) {
					// repackage as no such adapter
					throw new NoAvailableAdapterException(SR.AdapterRegistryNoAvailableAdapter(target.FullName));
				}
				TypeAdapters typeAdapters;
				lock (_sync) {
					if (!_adapters.TryGetValue(target, out typeAdapters)) {
						typeAdapters = TypeAdapters.ForType(target);
						_adapters.Add(target, typeAdapters);
					}
				}
				// Stored with the same true flag used for lookup-derived entries. The next Require
				// for this type then finds it through Get.
				typeAdapters.Add(adaptedType, adapterFactory, true);
				optional = adapterFactory.CreateAdapter(adaptedObject);
			}
			// The factory built above can still yield null, so this check is needed after both
			// paths.
			if (optional == null) {
				throw new NoAvailableAdapterException(SR.AdapterRegistryNoAvailableAdapter(target.FullName));
			}
			return optional;
		}

		/// <summary>
		/// Gets an adapted instance object, throwing if none is found. 
		/// </summary>
		/// <typeparam name="TTarget">Interface the instance is expected to support.</typeparam>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Throws <see cref="NoAvailableAdapterException"/> if the object is not available.</returns>
		public TTarget Require<TTarget>(object adaptedObject) where TTarget : class {
			// Same unchecked fast path as Get<TTarget>.
			if (adaptedObject is TTarget) return (TTarget)adaptedObject;
			return (TTarget)Require(typeof(TTarget), adaptedObject);
		}

        /// <summary>
        /// Gets adapted instance if available, and calls action on it; otherwise, does nothing and returns object unchanged.
        /// </summary>
        /// <typeparam name="TTarget">Interface the instance is expected to support.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="action">The action to perform on the adapter.</param>
        /// <returns>The original object passed.</returns>
        public object TryAs<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class {
            CheckFrozen();
            // Get never throws for a missing adapter, so only the frozen check can raise here.
            TTarget adapted = Get<TTarget>(adaptedObject);
            if (adapted != null) {
                action(adapted);
            }
            return adaptedObject;
        }

        /// <summary>
        /// Gets adapted instance if available, and returns the result of the passed function. Throws an exception if the instance is not adaptable.
        /// </summary>
        /// <typeparam name="TTarget">Interface the instance is expected to support.</typeparam>
        /// <typeparam name="TResult">The returned type.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="function">Action to perform on the adapter.</param>
        /// <returns>The result of the given function.</returns>
        public TResult TryAs<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> function) where TTarget : class {
            CheckFrozen();
            var adapted = Get<TTarget>(adaptedObject);
            // A null object also lands here and returns default(TResult).
            if (adapted == null) return default(TResult);
            return function(adapted);
        }

		internal void InnerRegisterAdapter<TSource,TTargetType>(Type adaptedType, IAdapterFactory adapter)
			where TSource : class
			where TTargetType : class {
			InnerRegisterAdapter(typeof(TSource), typeof(TTargetType), adaptedType, adapter);
		}

        internal void InnerRegisterAdapter(Type source, Type target, Type adaptedType, IAdapterFactory adapter) {
            // Runs first. A strict registry throws here; a lenient one defreezes and clears caches
            // before adding.
            CheckUnfrozen();
			TypeAdapters typeAdapters;
			if (!_adapters.TryGetValue(target, out typeAdapters)) {
				lock (_sync) {
					// Re-checked under the lock so two threads registering the same new target do
					// not each create an entry.
					if (!_adapters.TryGetValue(target, out typeAdapters)) {
						typeAdapters = TypeAdapters.ForType(target);
						_adapters[target] = typeAdapters;
					}
				}
			}
			typeAdapters.Add(adaptedType, adapter, false); // factory can be null, but we still need to have added a type adapter for it to be invalidated...        
        }

        /// <summary>
        /// In lenient mode, the first lookup freezes the registry.
        /// </summary>
        void CheckFrozen() {
            if (!Frozen) {
                if (_throwExceptionIfNotFrozen) {
                    throw new IllegalStateException(SR.AdapterRegistryMustBeFrozenBeforeAccessingAdapters);
                }
                Freeze();
            }
        }

        /// <summary>
        /// In lenient mode, a registration after use defreezes and so clears all cached adapters.
        /// </summary>
        void CheckUnfrozen() {
            if (Frozen) {
                if (_throwExceptionIfNotFrozen) {
                    throw new IllegalStateException(SR.AdapterRegistryMustBeUnfrozenBeforeAddingNewAdapter);
                }
                Defreeze();
            }
        }

		/// <summary>
		/// Exact target first, then any registered subtype key. When several subtypes match,
		/// Dictionary enumeration order picks the winner, not registration order.
		/// </summary>
		object FindAdapter(object adaptedObject, Type targetType) {
			object result;
			
            TypeAdapters typeAdapters;
            if (_adapters.TryGetValue(targetType, out typeAdapters)) {
                // When the exact entry yields nothing, the parent search below still runs.
                if (typeAdapters.Create(adaptedObject, out result)) {
                    return result;
                }
            }

            // if no direct access to that type, try all parents
            // Arbitrarily prefer the first supported interface implementing parent.
			foreach (var kv in _adapters) {
				// Example: a request for IShape is served by an entry registered for ICircle when
				// ICircle extends IShape.
				if (targetType.IsAssignableFrom(kv.Key)) {
					if (kv.Value.Create(adaptedObject, out result)) {
                        // add exact match for next 
                        if (typeAdapters != null) { 
                            typeAdapters.Add(adaptedObject.GetType(), kv.Value.Get(adaptedObject.GetType()), true);
                        } else {
                            // An entry derived from the subtype's entry is stored under the target,
                            // so adds for the target do not alter the subtype's.
                            _adapters[targetType] = TypeAdapters.InferredFromSubtype(kv.Value);
                        }
                        // _adapters was just written inside its own foreach. Returning here keeps
                        // the enumerator from advancing over the changed dictionary.
                        return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same search as FindAdapter but by type alone; no instance is created.
		/// </summary>
		IAdapterFactory FindAdapterFactory(Type sourceType, Type targetType) {
			IAdapterFactory result;
            TypeAdapters typeAdapters;
			if (_adapters.TryGetValue(targetType, out typeAdapters)) {
				if ((result = typeAdapters.Get(sourceType)) != null) return result;
			}
			foreach (var kv in _adapters) {
				var key = kv.Key;
				var value = kv.Value;
				if (targetType.IsAssignableFrom(key)) {
					if ((result = value.Get(sourceType)) != null) {
                        if (typeAdapters != null) { 
                            typeAdapters.Add(sourceType, result, true);
                        } else {
                            // Like FindAdapter, this stores a new entry derived from the
                            // subtype's entry.
                            _adapters[targetType] = TypeAdapters.InferredFromSubtype(value);
                        }
                        // Returns right after writing _adapters, so the enumeration never
                        // continues.
                        return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// CreateAdapter always throws NotSupportedException. One shared instance is used.
		/// </summary>
		class DisabledFactory : IAdapterFactory {
			static readonly IAdapterFactory _Instance = new DisabledFactory();
			public static IAdapterFactory Instance { get { return _Instance; } }
			public object CreateAdapter(object adaptedObject) {
				// Should never be called
				throw new NotSupportedException();
			}
		}
	}

	/// <summary>
	/// Result of <see cref="AdapterRegistry.Adapt{TSource}"/>, exposing methods to register optional adaption to an interface.
	/// </summary>
	/// <typeparam name="TSource">Type for which adaption registered.</typeparam>
	public class Adapted<TSource> : IAdapted<TSource> where TSource : class {
		/// <summary>
		/// Each step of the fluent chain is a new object holding only the registry.
		/// </summary>
		private readonly AdapterRegistry _registry;
		internal Adapted(AdapterRegistry registry) {
			_registry = registry;
		}

		/// <summary>
		/// Registers optional adaption to an interface <c>IAdaptedType</c>.
		/// </summary>
		/// <typeparam name="TTarget">Interface type that adapter may provide.</typeparam>
		/// <returns>Interface adapted for registration.</returns>
		public IAdaptTo<TSource, TTarget> To<TTarget>() where TTarget : class {
			return new AdaptTo<TSource, TTarget>(_registry);
		}

        /// <summary>
        /// Immediately registers an optional adapter that can produce the same <typeparamref name="TSource"/> interface.
        /// </summary>
        /// <typeparam name="TAdapter">Adapter expected to support <typeparamref name="TSource"/> interface.</typeparam>
        /// <param name="init">Optional initialization callback, to set up additional service locator registrations, etc.</param>
        /// <returns>Adapter registry, unchanged.</returns>
        /// <remarks>
        /// <para class="body">
        /// Final execution is the same as if configured by calling 
        /// Adapt&lt;<typeparamref name="TSource"/>&gt;().With&lt;<typeparamref name="TSource"/>,<typeparamref name="TAdapter"/>&gt;(...).
        /// </para>
        /// </remarks>
        public IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null) {
            // One factory is shared by every interface TAdapter implements. For example, IA and IB
            // give two registrations with the same factory. A TAdapter with no interfaces
            // registers nothing.
            var factory = new FromTypeAdapterFactory(typeof(TSource), typeof(TAdapter), typeof(TAdapter), _registry.DependenciesFactory, init == null ? (Action<object>)null : o => init((TAdapter)o));
            foreach (var i in typeof(TAdapter).GetInterfaces()) {
                // Each call runs the registry's unfrozen check separately.
                _registry.InnerRegisterAdapter(typeof(TSource), i, typeof(TSource), factory);
            }
            return _registry;
        }
	}

	/// <summary>
	/// Result of <see cref="Adapted{TSource}.To{TTargetType}"/>, describing the registration targets for adaption to an interface. 
	/// </summary>
	/// <typeparam name="TSource">Type for which adaption registered.</typeparam>
	/// <typeparam name="TTarget">Type which adapter may be registered.</typeparam>
	public class AdaptTo<TSource, TTarget> : IAdaptTo<TSource,TTarget> 
		where TTarget : class
		where TSource : class {
		private readonly AdapterRegistry _registry;
		internal AdaptTo(AdapterRegistry registry) {
			_registry = registry;
		}

		/// <summary>
		/// Registers a type that must extend <c>TTargetType</c> as the adapter for the particular adaption interface. 
		/// </summary>
		/// <typeparam name="TAdapter">Adapter type to register.</typeparam>
		/// <param name="init">Optional initialization action.</param>
		/// <returns>Completed registry.</returns>
		public IAdapterRegistry With<TAdapter>(Action<TAdapter> init=null) 
			where TAdapter: TTarget {
			_registry.InnerRegisterAdapter<TSource,TTarget>(
				typeof(TSource),
				new FromTypeAdapterFactory<TSource,TTarget>(typeof(TAdapter), _registry.DependenciesFactory, 
				init == null ? (Action<TTarget>)null : o=>init((TAdapter)(object)o)));
			return _registry;
		}

        /// <summary>
        /// Registers a delegate used to construct an adapter.  
        /// </summary>
        /// <param name="factory">The factory used to create the adapter type.</param>
        /// <returns>Completed registry.</returns>
        public IAdapterRegistry With(IAdapterFactory<TSource, TTarget> factory) {
            // The source type is the key under the target's entry.
            _registry.InnerRegisterAdapter(typeof(TSource), typeof(TTarget), 
                typeof(TSource), (IAdapterFactory)factory);
            return _registry;
        }

        /// <summary>
        /// Registers an existing object to adapt the interface.  
        /// </summary>
        /// <param name="singletonAdapter">The singleton adapter instance.</param>
        /// <returns>Completed registry.</returns>
        public IAdapterRegistry With(TTarget singletonAdapter) {
            _registry.InnerRegisterAdapter(
                typeof(TSource), typeof(TTarget), 
                typeof(TSource), new FromSingletonAdapterFactory<TSource, TTarget>(singletonAdapter));
            return _registry;
        }

        /// <summary>
        /// Registers a delegate used to construct an adapter.  
        /// </summary>
        /// <param name="factory">The factory used to create the adapter type.</param>
        /// <returns>Completed registry.</returns>
        public IAdapterRegistry With(Func<TSource, TTarget> factory) {
            _registry.InnerRegisterAdapter(
                typeof(TSource), typeof(TTarget),
                typeof(TSource), new FromDelegateAdapterFactory<TSource, TTarget>(factory));
            return _registry;
        }

		/// <summary>
		/// Registers that no adapter is available for the particular interface, and that it should not be searched for via inheritance.
		/// </summary>
		/// <returns></returns>
		public IAdapterRegistry Disabled() {
			// A null factory marks the pair as disabled and still creates the target's entry.
			_registry.InnerRegisterAdapter<TSource,TTarget>(typeof(TSource), null);
			return _registry;
		}
	}

	/// <summary>
	/// Exception when the registry is used while in the wrong frozen state.
	/// </summary>
	public class IllegalStateException : Exception {
		/// <summary>
		/// Internal constructors: only this assembly raises these, but callers can catch them by
		/// type.
		/// </summary>
		internal IllegalStateException(string message) : base(message) { }
	}

	/// <summary>
	/// Exception when trying to use an adapter that has not been registered.
	/// </summary>
	public class NoAvailableAdapterException : Exception {
		internal NoAvailableAdapterException(string message) : base(message) { }
	}

	/// <summary>
	/// Exception when trying use an invalid adapter type (i.e., when requesting one)
	/// </summary>
	public class InvalidAdapterTypeException : Exception {
		internal InvalidAdapterTypeException(string message) : base(message) { }
	}
}
