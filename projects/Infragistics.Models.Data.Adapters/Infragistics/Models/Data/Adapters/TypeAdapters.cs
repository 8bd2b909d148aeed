/*
 * Holds the adapter factories for one target type, keyed by adapted type, plus a cache of adapters
 * already built per adapted object, all guarded by one lock. Create looks in the cache first, then
 * resolves a factory through Get. Get tries the exact type, then its interfaces, then its base
 * types, and records a match found through an interface as an inferred entry under the type that
 * started the search. Adapters are built outside the lock, and a version counter bumped on every
 * change tells Create whether another thread may have cached an adapter meanwhile. ClearCached
 * empties the cache and drops inferred entries, so later lookups resolve again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Models.Data.Adapters
{
    internal class TypeAdapters
    {
        private readonly AdapterCache _cache;
        private readonly Type _targetType;
        /// <summary>
        /// Bumped under _sync on every change to _factories or _cache. It is volatile so Create can
        /// read its starting value before taking the lock.
        /// </summary>
        private volatile int _version;
        private readonly IDictionary< Type, FactoryEntry > _factories = new Dictionary< Type, FactoryEntry >();
        private readonly object _sync = new object();
        
        private TypeAdapters(Type targetType)
        {
            _targetType = targetType;
            _cache = new AdapterCache();
        }

        /// <summary>
        /// Copies every entry of the other instance and marks each one inferred, so a later
        /// ClearCached discards all of them.
        /// </summary>
        private TypeAdapters(TypeAdapters subtypeAdapters)
            : this(subtypeAdapters._targetType)
        {
            foreach (var factory in subtypeAdapters._factories)
                Add(factory.Key, factory.Value.Factory, true);
        }

        public static TypeAdapters ForType(Type targetType)
        {
            return new TypeAdapters(targetType);
        }

        public static TypeAdapters InferredFromSubtype(TypeAdapters subtypeAdapters)
        {
            return new TypeAdapters(subtypeAdapters);
        }
        
        public void Add(Type adaptedType, IAdapterFactory adapter, bool inferred)
        {
            lock (_sync)
            {
                // The indexer replaces any existing entry for the same type instead of throwing on
                // a duplicate.
                _factories[adaptedType] = new FactoryEntry(adapter, inferred);
                _version++;
            }
        }

        public bool HasCachedItems()
        {
            lock (_sync)
            {
                return !_cache.IsEmpty;
            }
        }

        public void ClearCached()
        {
            lock (_sync)
            {
                _cache.Clear();
                // ToArray snapshots the entries, so removing keys inside the loop does not break
                // enumeration.
                foreach (var factory in _factories.ToArray())
                {
                    if (factory.Value.Inferred)
                        _factories.Remove(factory.Key);
                }
                
                _version++;
            }
        }

        public bool HasExplicitFactory(Type type)
        {
            lock (_sync)
            {
                return _factories.ContainsKey(type);
            }
        }
        
        public bool Create(object adaptedObject, out object adapter)
        {
            var startVersion = _version;

            lock (_sync)
            {
                if (_cache.TryGetValue(adaptedObject, out adapter))
                    return true;
            }

            var factory = Get(adaptedObject.GetType());

            if (factory != null)
            {
                // Built without holding the lock, so two threads may construct adapters for the
                // same object at the same time.
                adapter = factory.CreateAdapter(adaptedObject);

                lock (_sync)
                {
                    // A version change since entry means another thread may have cached an adapter
                    // for this object; if so, that one wins and the adapter just built is dropped.
                    // For example, with a start version of 5, another thread caches and bumps the
                    // counter to 6, and this call returns the cached adapter.
                    if (startVersion != _version && _cache.TryGetValue(adaptedObject, out var cached))
                    {
                        adapter = cached;
                        return true;
                    }

                    _cache.Add(adaptedObject, adapter);
                    _version++;
                }

                return true;
            }

            return false;
        }

        public IAdapterFactory Get(Type adaptedType)
        {
            return PrivateGet(adaptedType, adaptedType);
        }

        public IAdapterFactory PrivateGet(Type adaptedType, Type actualAdaptedType)
        {
            lock (_sync)
            {
                if (_factories.TryGetValue(adaptedType, out var entry))
                    return entry.Factory;

                var interfaces = adaptedType.GetInterfaces();

                if (_factories.TryGetValue(adaptedType, out entry))
                    return entry.Factory;

                foreach (var interfaceType in interfaces)
                {
                    // Monitor locks are reentrant, so this nested Get on the same thread does not
                    // deadlock.
                    var factory = Get(interfaceType);

                    if (factory != null)
                    {
                        // Stored under the type that began the search, not under the interface.
                        // For example, Foo : IBar with a factory for IBar records Foo mapped to
                        // that factory as inferred.
                        _factories.Add(actualAdaptedType, new FactoryEntry(factory, true));
                        _version++;
                        return factory;
                    }
                }
            }
            
            // The base-type walk runs after the lock is released. It keeps the original type as
            // the key for any inferred entry and ends with null once BaseType is null, as for
            // object or an interface.
            var baseType = adaptedType.BaseType;

            if (baseType == null)
                return null;
            
            return PrivateGet(baseType, actualAdaptedType);
        }

        /// <summary>
        /// Pairs a factory with its inferred flag; inferred entries are the only ones ClearCached
        /// removes.
        /// </summary>
        private class FactoryEntry
        {
            private readonly IAdapterFactory _factory;
            private readonly bool _inferred;

            public FactoryEntry(IAdapterFactory factory, bool inferred)
            {
                _factory = factory;
                _inferred = inferred;
            }

            public IAdapterFactory Factory => _factory;

            public bool Inferred => _inferred;
        }
    }
}
