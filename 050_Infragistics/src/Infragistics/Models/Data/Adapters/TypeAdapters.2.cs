/*
 * Keeps, for one target type, a registry of adapter factories keyed by adapted type, plus a cache
 * of adapters already built for particular objects. Create checks the cache, resolves a factory
 * through Get, builds the adapter outside the lock and then stores it. Get tries the exact type,
 * then its interfaces, then base types, recording interface matches as inferred entries.
 * ClearCached empties the cache and drops inferred entries so that later registrations take
 * effect, and _version is bumped on every mutation made under _sync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Injection;

namespace Infragistics.Models.Data.Adapters {
    internal class TypeAdapters {
        private readonly AdapterCache _cache;
        private readonly IDictionary<Type, FactoryEntry> _factories = new Dictionary<Type, FactoryEntry>();
        private readonly Type _targetType;
        private readonly object _sync = new object();
        /// <summary>
        /// Read outside the lock by Create to detect whether anything changed while an adapter was
        /// being built.
        /// </summary>
        private volatile Int32 _version;

        private TypeAdapters(Type targetType) {
            this._targetType = targetType;
            this._cache = new AdapterCache();
        }

        /// <summary>
        /// Copies every factory of the given registry and marks each one inferred, so ClearCached
        /// will later remove all of them.
        /// </summary>
        private TypeAdapters(TypeAdapters subtypeAdapters) : this(subtypeAdapters._targetType) {
            foreach (var pair in subtypeAdapters._factories) {
                this.Add(pair.Key, pair.Value.Factory, true);
            }
        }

        public static TypeAdapters ForType(Type targetType) {
            return new TypeAdapters(targetType);
        }

        public static TypeAdapters InferredFromSubtype(TypeAdapters subtypeAdapters) {
            return new TypeAdapters(subtypeAdapters);
        }

        public void Add(Type adaptedType, IAdapterFactory adapter, Boolean inferred) {
            lock (this._sync) {
                // Overwrites any earlier entry for the same adapted type instead of throwing.
                this._factories[adaptedType] = new FactoryEntry(adapter, inferred);
                this._version++;
            }
        }

        public void ClearCached() {
            lock (this._sync) {
                this._cache.Clear();

                // ToArray takes a snapshot because removing from a Dictionary while enumerating it
                // throws.
                foreach (var entry in this._factories.ToArray()) {
                    if (entry.Value.Inferred) {
                        this._factories.Remove(entry.Key);
                    }
                }

                this._version++;
            }
        }

        public Object Create(Object adaptedObject) {
            var cachedVersion = this._version;
            Object cachedAdapter;

            lock (this._sync) {
                if (this._cache.TryGetValue(adaptedObject, out cachedAdapter)) {
                    return cachedAdapter;
                }
            }

            // The factory is resolved and invoked outside the lock, so a slow adapter constructor
            // does not block other callers.
            var factory = this.Get(adaptedObject.GetType());
            if (factory != null) {
                var newAdapter = factory.CreateAdapter(adaptedObject);
                lock (this._sync) {
                    // If another thread changed state and cached an adapter for this object
                    // meanwhile, its adapter wins and the new one is discarded, so both callers
                    // share one instance.
                    if (cachedVersion != this._version && this._cache.TryGetValue(adaptedObject, out cachedAdapter)) {
                        return cachedAdapter;
                    }

                    this._cache.Add(adaptedObject, newAdapter);
                    this._version++;
                }
                return newAdapter;
            }
		    return null;
        }

        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        [SuppressMessage("ReSharper", "HeuristicUnreachableCode")]
        public IAdapterFactory Get(Type adaptedType) {
            // Get recurses while holding _sync; the lock is reentrant, so the nested calls do not
            // deadlock.
            lock (this._sync) {
                FactoryEntry factory;
                if (this._factories.TryGetValue(adaptedType, out factory)) {
                    return factory.Factory;
                }

                var interfaces = adaptedType.GetInterfaces();
                if (this._factories.TryGetValue(adaptedType, out factory)) {
                    return factory.Factory;
                }

                foreach (var type in interfaces) {

                    // An interface match is memoised for the concrete type as an inferred entry,
                    // so the interface walk is not repeated.
                    var result = this.Get(type);
                    if (result != null) {
                        this._factories.Add(adaptedType, new FactoryEntry(result, true));
                        this._version++;
                        return result;
                    }
                }
            }
            
            // Base-type matches are not memoised: with class B : A and only A registered, Get(B)
            // returns A's factory each time by recursing to A.
            var baseType = adaptedType.BaseType;
            return baseType != null ? this.Get(baseType) : null;
        }

        /// <summary>
        /// Pairs a factory with whether it was derived rather than registered directly; only
        /// inferred entries are discarded by ClearCached.
        /// </summary>
        private class FactoryEntry {
            private readonly IAdapterFactory _factory;
            private readonly Boolean _inferred;
            
            public FactoryEntry(IAdapterFactory factory, Boolean inferred) {
                this._factory = factory;
                this._inferred = inferred;
            }

            public IAdapterFactory Factory {
                get { return this._factory; }
            }

            public Boolean Inferred {
                get { return this._inferred; }
            }
        }
    }
}
