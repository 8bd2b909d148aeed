using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Infragistics.Models.Data.Adapters
{
    /// <summary>
    /// Provides an adapter factory that is constructed from its target type.
    /// </summary>
    public class FromTypeAdapterFactory : IAdapterFactory
    {
        /// <summary>
        /// Null when the adapter type is built directly from a single adapted-object argument;
        /// otherwise it supplies every constructor argument.
        /// </summary>
        private readonly DependenciesFactory _factory;
        private readonly ConstructorEntry _constructor;
        private readonly Boolean _requiresAdaptedObject;

        /// <summary>
        /// Constructs an instance of the <see cref="FromTypeAdapterFactory"/> class.
        /// </summary>
        /// <param name="source">A source type to be able to be adapted.</param>
        /// <param name="target">A target type that adapters shold be able to be generated for.</param>
        /// <param name="adapterType">The adapter type that instances will be generated from.</param>
        /// <remarks>
        /// <para>When instances of the adapted type are adapted, the system will use the most specific constructor
        /// of the adapter type. If the most specific constructor takes the adapted type (or a type that the instance
        /// supports) as a parameter, the factory will generate an adapter of the same type for all adaptable instances.
        /// Otherwise, a new instance of the adapter type will be created per instance of the adapted type.</para>
        /// </remarks>
        public FromTypeAdapterFactory(Type source, Type target, Type adapterType)
            : this(source, target, adapterType, null)
        {
        }

        /// <summary>
        /// Constructs an instance of the <see cref="FromTypeAdapterFactory"/> class.
        /// </summary>
        /// <param name="source">A source type to be able to be adapted.</param>
        /// <param name="target">A target type that adapters shold be able to be generated for.</param>
        /// <param name="adapterType">The adapter type that instances will be generated from.</param>
        /// <param name="factory">A factory capable of providing supporting objects for the
        /// most specific constructor of <paramref name="adapterType"/>.</param>
        /// <remarks>
        /// <para>When instances of the adapted type are adapted, the system will use the most specific constructor
        /// of the adapter type. If the most specific constructor takes the adapted type (or a type that the instance
        /// supports) as a parameter, the factory will generate an adapter of the same type for all adaptable instances.
        /// Otherwise, a new instance of the adapter type will be created per instance of the adapted type.</para>
        /// <para>If the most specific constructor takes more than a single argument, the <paramref name="factory"/>
        /// argument defines how the arguments are supplied.</para>
        /// </remarks>
        /// <exception cref="InvalidAdapterTypeException">
        /// <para>The type <paramref name="adapterType"/> is not assignable to <paramref name="target"/>.</para>
        /// <para>The type <paramref name="adapterType"/> does not provide any constructor.</para>
        /// <para>The type <paramref name="adapterType"/> does not provide any constructor that takes no arguments,
        /// or a single argument that the adapted type are assignable to, and no factory one is specified in
        /// the <paramref name="factory"/> argument.</para>
        /// </exception>
        public FromTypeAdapterFactory(Type source, Type target, Type adapterType, DependenciesFactory factory)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(adapterType, "adapterType");

            // The adapter must be usable as the target type, otherwise callers would receive an
            // object they cannot cast.
            if (!target.IsAssignableFrom(adapterType))
            {
                throw new InvalidAdapterTypeException(SR.AdapterRegistryAdapterTypeMustBeSubtypeofTargetType);
            }
            // Only public constructors are considered; a type with none fails the null check
            // below.
            ConstructorInfo[] constructors = adapterType.GetConstructors();
            // Starting at -1 lets a parameterless constructor (count 0) be chosen when it is the
            // only one.
            Int32 mostSpecificParameterCount = -1;
            ConstructorInfo mostSpecificConstructor = null;
            for (Int32 i = 0; i < constructors.Length; i++)
            {
                Int32 parameterCount = constructors[i].GetParameters().Length;
                // Strict comparison keeps the first constructor found among those with the highest
                // parameter count; for example, constructors taking 0, 2 and 2 arguments select
                // the first 2-argument one.
                if (mostSpecificParameterCount < parameterCount)
                {
                    mostSpecificConstructor = constructors[i];
                    mostSpecificParameterCount = parameterCount;
                }
            }

            if (mostSpecificConstructor == null)
            {
                throw new InvalidAdapterTypeException(SR.AdapterRegistryAdapterTypeMustHaveASingleConstructor);
            }
            _constructor = new ConstructorEntry(mostSpecificConstructor);
            // The adapted object is passed in only when the first parameter can accept the source
            // type; a constructor with no parameters never receives it.
            _requiresAdaptedObject = _constructor.Parameters.Length > 0 && _constructor.Parameters[0].IsAssignableFrom(source);
            if (factory == null)
            {
                // Without a dependencies factory, the only workable shape is exactly one parameter
                // that accepts the adapted object; anything else would leave arguments unsupplied.
                if (_constructor.Parameters.Length > 1 || !_requiresAdaptedObject)
                {
                    throw new InvalidAdapterTypeException(SR.AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFactory);
                }
            }
            _factory = factory;
        }

        /// <summary>
        /// Creates an adapted instance of the specified object.
        /// </summary>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <returns>An adapter instance for the adapted object.</returns>
        /// <remarks>
        /// Depending on its configuration, a factory can either create a new instance for each adapted instance,
        /// or shared instances.
        /// </remarks>
        public object CreateAdapter(object adaptedObject)
        {
            // With no dependencies factory the constructor was checked to take exactly the adapted
            // object. Otherwise the factory fills the arguments, receiving the adapted object only
            // when the constructor accepts it.
            return _factory == null ?
                _constructor.InvokeSingleArgument(adaptedObject) :
                _requiresAdaptedObject ?
                    _factory.CreateWith(_constructor, new[] { adaptedObject }) :
                    _factory.CreateWith(_constructor, new object[] {});
        }
    }

    /// <summary>
    /// Provides a generic implementation of the <see cref="FromTypeAdapterFactory"/> type.
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    /// <typeparam name="TTarget"></typeparam>
    public class FromTypeAdapterFactory<TSource, TTarget> : FromTypeAdapterFactory, IAdapterFactory<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        /// <summary>
        /// Constructs an instance of the <see cref="FromTypeAdapterFactory{TSource,TTarget}"/> class.
        /// </summary>
        /// <param name="adapterType">The adapter type that instances will be generated from.</param>
        /// <remarks>
        /// <para>When instances of the adapted type are adapted, the system will use the most specific constructor
        /// of the adapter type. If the most specific constructor takes the adapted type (or a type that the instance
        /// supports) as a parameter, the factory will generate an adapter of the same type for all adaptable instances.
        /// Otherwise, a new instance of the adapter type will be created per instance of the adapted type.</para>
        /// </remarks>
        public FromTypeAdapterFactory(Type adapterType)
            : this(adapterType, null)
        {
        }

        /// <summary>
        /// Constructs an instance of the <see cref="FromTypeAdapterFactory{TSource,TTarget}"/> class.
        /// </summary>
        /// <param name="adapterType">The adapter type that instances will be generated from.</param>
        /// <param name="factory">A factory capable of providing supporting objects for the
        /// most specific constructor of <paramref name="adapterType"/>.</param>
        /// <remarks>
        /// <para>When instances of the adapted type are adapted, the system will use the most specific constructor
        /// of the adapter type. If the most specific constructor takes the adapted type (or a type that the instance
        /// supports) as a parameter, the factory will generate an adapter of the same type for all adaptable instances.
        /// Otherwise, a new instance of the adapter type will be created per instance of the adapted type.</para>
        /// <para>If the most specific constructor takes more than a single argument, the <paramref name="factory"/>
        /// argument defines how the arguments are supplied.</para>
        /// </remarks>
        /// <exception cref="InvalidAdapterTypeException">
        /// <para>The type <paramref name="adapterType"/> is not assignable to <typeparamref name="TTarget"/>.</para>
        /// <para>The type <paramref name="adapterType"/> does not provide any constructor.</para>
        /// <para>The type <paramref name="adapterType"/> does not provide any constructor that takes no arguments,
        /// or a single argument that the adapted type are assignable to, and no factory one is specified in
        /// the <paramref name="factory"/> argument.</para>
        /// </exception>
        public FromTypeAdapterFactory(Type adapterType, DependenciesFactory factory)
            : base(typeof(TSource), typeof(TTarget), adapterType, factory)
        {
        }
        
        /// <summary>
        /// Creates an adapted instance of the specified object.
        /// </summary>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <returns>An adapter instance for the adapted object.</returns>
        /// <remarks>
        /// Depending on its configuration, a factory can either create a new instance for each adapted instance,
        /// or shared instances.
        /// </remarks>
        public TTarget CreateAdapter(TSource adaptedObject)
        {
            // The "as" cast yields null instead of throwing if the created adapter is not a
            // TTarget.
            return base.CreateAdapter(adaptedObject) as TTarget;
        }
    }
    /// <summary>
    /// Holds the factories for one target type, keyed by adapted type, plus a cache of the adapters
    /// already built. Entries marked inferred were derived by lookup or copying rather than
    /// registered directly.
    /// </summary>
    internal class TypeAdapters
    {
        private readonly IDictionary<Type, FactoryEntry> _factories = new Dictionary<Type, FactoryEntry>();
        private readonly AdapterCache _cache;
        private readonly Type _targetType;
        /// <summary>
        /// Bumped on every change to the factories or the cache so Create can tell whether another
        /// thread changed state while it was building an adapter outside the lock.
        /// </summary>
        volatile private Int32 _version;
        private readonly Object _sync = new Object();

        private TypeAdapters(Type targetType)
        {
            _targetType = targetType;
            _cache = new AdapterCache();
        }

        /// <summary>
        /// Copies every factory from the subtype's registry and marks each one inferred, so
        /// ClearCached removes them again.
        /// </summary>
        private TypeAdapters(TypeAdapters subtypeAdapters)
            : this(subtypeAdapters._targetType)
        {
            foreach (KeyValuePair<Type, FactoryEntry> entry in subtypeAdapters._factories)
            {
                Add(entry.Key, entry.Value.Factory, true);
            }
        }

        public static TypeAdapters ForType(Type targetType)
        {
            return new TypeAdapters(targetType);
        }

        public static TypeAdapters InferredFromSubtype(TypeAdapters subtypeAdapters)
        {
            return new TypeAdapters(subtypeAdapters);
        }

        public void Add(Type adaptedType, IAdapterFactory adapter, Boolean inferred)
        {
            Object locker = _sync;
            System.Threading.Monitor.Enter(locker);
            try
            {
                // A later registration for the same adapted type replaces the earlier one.
                _factories[adaptedType] = new FactoryEntry(adapter, inferred);
                _version++;
            }
            finally
            {
                System.Threading.Monitor.Exit(locker);
            }
        }

        /// <summary>
        /// Drops every cached adapter and every inferred factory entry; explicitly registered
        /// factories remain.
        /// </summary>
        public void ClearCached()
        {
            Object locker = _sync;
            System.Threading.Monitor.Enter(locker);
            try
            {
                _cache.Clear();
                // ToArray takes a snapshot so entries can be removed from the dictionary while
                // iterating.
                foreach (KeyValuePair<Type, FactoryEntry> entry in _factories.ToArray())
                {
                    if (entry.Value.Inferred)
                    {
                        _factories.Remove(entry.Key);
                    }
                }
                _version++;
            }
            finally
            {
                System.Threading.Monitor.Exit(locker);
            }
        }
        
        public Object Create(Object adaptedObject)
        {
            Object locker = _sync;
            Object value;
            // The version is read before the lock and before the adapter is built, so a change
            // made by another thread during construction can be detected afterwards.
            Int32 version = _version;
            System.Threading.Monitor.Enter(locker);
            try
            {
                if (_cache.TryGetValue(adaptedObject, out value))
                {
                    return value;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(locker);
            }

            // The factory lookup and the adapter construction run outside the lock, so a slow or
            // re-entrant factory does not block other callers.
            IAdapterFactory factory = Get(adaptedObject.GetType());
            if (factory != null)
            {
                value = factory.CreateAdapter(adaptedObject);
                locker = _sync;
                System.Threading.Monitor.Enter(locker);
                try
                {
                    Object cachedValue;
                    // When state changed in the meantime and another caller has already cached an
                    // adapter for this object, that one is returned so all callers share a single
                    // adapter.
                    if (version != _version && _cache.TryGetValue(adaptedObject, out cachedValue))
                    {
                        return cachedValue;
                    }
                    else
                    {
                        _cache.Add(adaptedObject, value);
                        _version++;
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(locker);
                }
                return value;
            }

            // Null when no factory matches the type, its interfaces or any base type.
            return null;
        }

        public IAdapterFactory Get(Type adaptedType)
        {
            Object locker = _sync;
            FactoryEntry entry;
            System.Threading.Monitor.Enter(locker);
            try
            {
                if (_factories.TryGetValue(adaptedType, out entry))
                {
                    return entry.Factory;
                }

                // Interfaces are tried before the base type, so an interface registration on the
                // type wins over one on its parent class.
                Type[] interfaces = adaptedType.GetInterfaces();
                if (_factories.TryGetValue(adaptedType, out entry))
                {
                    return entry.Factory;
                }
                foreach (Type interfaceType in interfaces)
                {
                    IAdapterFactory interfaceFactory = Get(interfaceType);
                    if (interfaceFactory != null)
                    {
                        // The match found through an interface is cached as an inferred entry, so
                        // later lookups for this type hit the dictionary directly and ClearCached
                        // can drop it.
                        _factories.Add(adaptedType, new FactoryEntry(interfaceFactory, true));
                        _version++;
                        return interfaceFactory;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(locker);
            }

            // The base-type search runs after the lock is released; the recursion ends at a type
            // whose BaseType is null, for example object or an interface.
            Type parentType = adaptedType.BaseType;
            if (null == parentType)
            {
                return null;
            }
            else
            {
                return Get(parentType);
            }
        }
        
        private class FactoryEntry
        {
            private readonly IAdapterFactory _factory;
            private readonly Boolean _inferred;
            public FactoryEntry(IAdapterFactory factory, Boolean inferred)
            {
                _factory = factory;
                _inferred = inferred;
            }
            
            public IAdapterFactory Factory { get { return _factory; } }
            
            public Boolean Inferred { get { return _inferred; } }
        }
    }
}
