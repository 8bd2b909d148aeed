/*
 * Resolves object instances for types and names from registered factories, and builds unregistered
 * concrete types by constructor injection. Bindings write factories into _factories or
 * _namedFactories. Each lookup checks those first, then asks composed containers in order; only
 * Create(Type) variants with createIfNotRegistered set may wrap an unregistered concrete type in a
 * new TypeFactory, which is cached unless forceNew is set. TypeFactory funnels into
 * CreateWith(ConstructorEntry, ...), which holds _sync, copies leading caller arguments and
 * resolves the remaining parameters recursively, turning Func parameters into delegates that call
 * back into the container. After an instance is built, NotifyTypeCreated runs WhenCreating
 * callbacks and forwards to composed containers, and factories marked AsSingleton swap their
 * registration for a SingletonFactory holding the first instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Infragistics.Models.Injection;
using JetBrains.Annotations;

namespace Infragistics.Models.Data.Adapters
{
    /// <summary>
    /// The dependency factory.
    /// </summary>
    public class DependenciesFactory
    {
        /// <summary>
        /// One-element argument array holding this container, created once in the constructor and
        /// passed to the reflected TypeFactory&lt;&gt;(DependenciesFactory) constructor each time
        /// Create builds a factory for an unregistered type.
        /// </summary>
        private readonly object[] _selfArray;
        /// <summary>
        /// Per-type constructor cache used only by the public CreateWith(Type, ...) path; an entry
        /// is replaced whenever a call selects a constructor with a different parameter list.
        /// </summary>
        private readonly IDictionary<Type, ConstructorEntry> _constructorCache = new Dictionary<Type, ConstructorEntry>();
        /// <summary>
        /// Type-keyed registrations. Bindings write through the indexer, so the last binding for a
        /// type wins. Create adds auto-built factories with Add, and ExportedTypes exposes these
        /// keys.
        /// </summary>
        private readonly IDictionary<Type, IDependencyFactory<object>> _factories = new Dictionary<Type, IDependencyFactory<object>>();
        /// <summary>
        /// Name-keyed registrations from Bind(string); only Create(string, ...) reads them, and
        /// nothing is ever built automatically for a name.
        /// </summary>
        private readonly IDictionary<string, IDependencyFactory<object>> _namedFactories = new Dictionary<string, IDependencyFactory<object>>();
        /// <summary>
        /// Other containers, consulted in the order they were composed when this one has no factory
        /// for a type or name; each also receives NotifyTypeCreated for instances built here.
        /// </summary>
        private readonly List<ComposedFactoryEntry> _composedFactories = new List<ComposedFactoryEntry>();
        /// <summary>
        /// Serializes Register and the constructor-injection step. Nested creations on the same
        /// thread re-enter it because Monitor locks are reentrant, so a whole object graph is built
        /// while it is held.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Created lazily by WhenCreating; while it is null no global creation callbacks exist and
        /// NotifyTypeCreated skips the lookup.
        /// </summary>
        private Dictionary<Type, IWhenCreatingEntry> _whenCreatingEntries;
        /// <summary>
        /// Set only while Dispose runs, so a re-entrant call to Dispose during teardown returns at
        /// once.
        /// </summary>
        private bool _disposing;

        public DependenciesFactory()
        {
            this._selfArray = new object[] { this };
        }

        /// <summary>
        /// When true, Create builds an unregistered concrete type once and caches it in a
        /// SingletonFactory, so later Create calls for that type return the same object. It also
        /// lets a call demanding a singleton with createIfNotRegistered set build such a type.
        /// </summary>
        public bool UseSingletonsForUnregisteredDependencies { get; set; }
        /// <summary>
        /// Set to true at the end of Dispose; most public members check it through
        /// DataContract.Requires before doing any work.
        /// </summary>
        public bool IsDisposed { get; set; }

        public IEnumerable<Type> ExportedTypes
        {
            // Returns the dictionary's live key collection, so it reflects bindings and
            // auto-registrations made after it was obtained.
            get { return this._factories.Keys; }
        }

        /// <summary>
        /// Appends the container to the lookup chain and returns this for chaining. Composed
        /// containers are always queried with createIfNotRegistered false, so they contribute only
        /// what they can resolve without auto-building. isIndependent decides whether Dispose also
        /// disposes the composed container.
        /// </summary>
        public DependenciesFactory ComposeFactory(DependenciesFactory factory, bool isIndependent)
        {
            DataContract.NotNull(factory, "factory");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            this._composedFactories.Add(new ComposedFactoryEntry(factory, isIndependent));

            return this;
        }

        /// <summary>
        /// Registers the instance as a SingletonFactory for T, replacing any existing binding for
        /// T.
        /// </summary>
        public void Bind<T>(T instance)
            where T : class
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            this.Bind<T>().To(instance);
        }

        /// <summary>
        /// Registers nothing by itself; the registration happens when one of the returned
        /// NamedBinding's To methods is called.
        /// </summary>
        public NamedBinding Bind(string name)
        {
            DataContract.NotNullOrEmpty(name, "name");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return new NamedBinding(this, name);
        }

        /// <summary>
        /// Registers nothing by itself; To, ToSelf, AsSingleton or InitWith on the returned Binding
        /// writes the factory for TFrom.
        /// </summary>
        public Binding<TFrom> Bind<TFrom>()
                                     where TFrom : class
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return new Binding<TFrom>(this);
        }

        /// <summary>
        /// Specifies a callback function that is invoked when an instance of type <typeparamref name="T"/> is created.
        /// </summary>
        public void WhenCreating<T>(Action<T> initializer)
                    where T : class
        {
            this.WhenCreating<T>(null, initializer);
        }

        /// <summary>
        /// Specifies a callback function that is invoked when an instance of type <typeparamref name="T"/> is created.
        /// </summary>
        public void WhenCreating<T>(Func<T, bool> selector, Action<T> initializer)
                    where T : class
        {
            // If T already has an initializable factory, the callback goes into that factory's
            // initializer list and runs only for instances it builds. Otherwise it is stored under
            // typeof(T) and NotifyTypeCreated runs it for instances reported with exactly that
            // type.
            DataContract.NotNull(initializer, "initializer");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            Action<T> finalInitializer;

            if (selector != null)
            {
                // Wraps the initializer so it runs only on instances the selector accepts; without
                // a selector every matching instance is passed.
                finalInitializer = (component) =>
                                            {
                                                if (selector(component))
                                                {
                                                    initializer(component);
                                                }
                                            };
            }
            else
            {
                finalInitializer = initializer;
            }

            IDependencyFactory<object> factoryObj;
            if (this._factories.TryGetValue(typeof(T), out factoryObj))
            {
                // if this is an initializable factory we're done.
                IInitializableFactory<T> initializableTypedFactory = factoryObj as IInitializableFactory<T>;
                // The typed interface matches only when the factory's own type argument is exactly
                // T, because IInitializableFactory<T> is invariant.
                if (initializableTypedFactory != null)
                {
                    initializableTypedFactory.Initializers.Add(finalInitializer);
                    return;
                }

                // Example: Bind<IService>().To<Service>() registers a TypeFactory<Service> under
                // IService. That factory is not an IInitializableFactory<IService>, so this branch
                // attaches a wrapper that casts each created object to IService.
                IInitializableFactory initalizable = factoryObj as IInitializableFactory;
                if (initalizable != null)
                {
                    initalizable.Add((o) => finalInitializer((T)o));
                    return;
                }

                // A SingletonFactory already holds its one instance and builds no more, so a
                // callback attached here could never run.
                if (factoryObj.GetType().IsGenericType && factoryObj.GetType().GetGenericTypeDefinition() == typeof(SingletonFactory<>))
                {
                    throw DataContract.RaiseInvalidOperationException(
                            "You cannot define additional 'when creating' initializers. The instance has already been created and it's registered as a singleton. No additional instances of this dependency will be created by this factory.");
                }
            }

            if (this._whenCreatingEntries == null)
            {
                this._whenCreatingEntries = new Dictionary<Type, IWhenCreatingEntry>();
            }

            IWhenCreatingEntry entryObj;
            WhenCreatingEntry<T> entry;
            // One entry per exact type, with callbacks run in the order they were added. The cast
            // below holds because entries are only ever added here, keyed by typeof(T) with a
            // WhenCreatingEntry<T>.
            if (!this._whenCreatingEntries.TryGetValue(typeof(T), out entryObj))
            {
                entry = new WhenCreatingEntry<T>();
                this._whenCreatingEntries.Add(typeof(T), entry);
            }
            else
            {
                entry = (WhenCreatingEntry<T>)entryObj;
            }

            entry.AddAction(finalInitializer);
        }

        /// <summary>
        /// Resolves only singletons: it passes createIfNotRegistered false and requireSingleton
        /// true. A registered non-singleton factory or a missing registration therefore throws, and
        /// no unregistered type is ever built.
        /// </summary>
        public T Get<T>()
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return this.Get<T>(true);
        }

        public T Get<T>(bool throwExceptionIfNotFound)
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return (T)this.Create(typeof(T), throwExceptionIfNotFound, false, true);
        }

        public T Register<T>()
            where T : class
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            lock (_sync)
            {
                // Under _sync, so two threads cannot both find nothing and register T twice. A
                // registered non-singleton binding for T also yields null here and is overwritten
                // by the self-binding below.
                T dependency = this.Get<T>(false);
                if (dependency == null)
                {
                    // Binds T to a self-constructing TypeFactory marked as singleton. The Get
                    // below builds the instance through it, and the factory then replaces its own
                    // registration with a SingletonFactory holding that instance.
                    this.Bind<T>().AsSingleton();
                    dependency = this.Get<T>();
                }

                return dependency;
            }
        }

        /// <summary>
        /// Goes through Create(Type, bool), so an unregistered concrete T is auto-built and
        /// registered, and non-singleton factories are accepted.
        /// </summary>
        public T Create<T>()
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return this.Create<T>(true);
        }

        public T Create<T>(bool throwExceptionIfNotFound)
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return (T)this.Create(typeof(T), throwExceptionIfNotFound);
        }

        public object Create(string name)
        {
            DataContract.NotNullOrEmpty(name, "name");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return this.Create(name, true);
        }

        /// <summary>
        /// Named registrations take priority, then composed containers in order. A null result from
        /// a composed container counts as not found, so the search moves on to the next one.
        /// </summary>
        public object Create(string name, bool throwExceptionIfNotFound)
        {
            DataContract.NotNullOrEmpty(name, "name");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            IDependencyFactory<object> factory;
            if (this._namedFactories.TryGetValue(name, out factory))
            {
                return factory.Create();
            }

            for (int i = 0; i < this._composedFactories.Count; i++)
            {
                ComposedFactoryEntry entry = this._composedFactories[i];
                object result = entry.Factory.Create(name, false);
                if (result != null)
                {
                    return result;
                }
            }

            if (!throwExceptionIfNotFound)
                return null;

            throw new FactoryException(SR.DependenciesFactoryNoRegisteredFactoryForTheName(name));
        }

        public object Create(Type type)
        {
            DataContract.NotNull(type, "type");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return this.Create(type, true, true, false);
        }

        public object Create(Type type, bool throwExceptionIfNotFound)
        {
            DataContract.NotNull(type, "type");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return this.Create(type, throwExceptionIfNotFound, true, false);
        }

        public object Create(
                Type type, bool throwExceptionIfNotFound, bool createIfNotRegistered, bool requireSingleton)
        {
            return this.Create(type, throwExceptionIfNotFound, createIfNotRegistered, requireSingleton, false);
        }

        /// <summary>
        /// Calls the full overload with throwExceptionIfNotFound false and forceNew true. A
        /// registered singleton factory is then bypassed in the lookup, and any factory built on
        /// this path is not cached.
        /// </summary>
        public object CreateNew(Type type)
        {
            return this.Create(type, false, true, false, true);
        }

        public object Create(
                Type type, bool throwExceptionIfNotFound, bool createIfNotRegistered, bool requireSingleton, bool forceNew)
        {
            DataContract.NotNull(type, "type");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            IDependencyFactory<object> factory;
            // A registered factory is used directly unless forceNew is set and that factory is a
            // singleton; in that case the code falls through to the building path.
            if (!this._factories.TryGetValue(type, out factory) || (forceNew && factory.IsSingleton))
            {
                for (int i = 0; i < this._composedFactories.Count; i++)
                {
                    ComposedFactoryEntry entry = this._composedFactories[i];
                    // Composed containers get createIfNotRegistered false and the caller's
                    // requireSingleton and forceNew flags, so they only return what they have
                    // registered themselves or can get from their own composed containers.
                    object result = entry.Factory.Create(type, false, false, requireSingleton, forceNew);
                    if (result != null)
                    {
                        return result;
                    }
                }

                // Interfaces and abstract classes cannot be constructed, so without a registration
                // they are always reported as not found.
                if (type.IsInterface || type.IsAbstract)
                {
                    if (!throwExceptionIfNotFound)
                        return null;

                    throw new FactoryException(SR.DependenciesFactoryNoRegisteredFactoryForTheType(type.FullName));
                }

                // forceNew skips these registration checks, since CreateNew always builds a fresh,
                // unregistered instance even for types that would otherwise be rejected. Composed
                // containers, asked not to build unregistered types, still build none.
                if (!forceNew || !createIfNotRegistered)
                {
                    // Example: Create(typeof(Foo)) for an unregistered Foo has
                    // createIfNotRegistered true and requireSingleton false, so it passes and
                    // builds. Get<Foo>(false) has createIfNotRegistered false, so it returns null.
                    if (!createIfNotRegistered
                        || (requireSingleton && !this.UseSingletonsForUnregisteredDependencies))
                    {
                        if (!throwExceptionIfNotFound)
                            return null;

                        throw new FactoryException(SR.DependenciesFactoryNoRegisteredFactoryForTheType(type.FullName));
                    }
                }

                try
                {
                    // The type is known only at runtime, so TypeFactory<type> is closed by
                    // reflection and built with this container as its argument. Any failure, such
                    // as a value type violating TypeFactory's class constraint, is wrapped below
                    // with the type name.
                    Type factoryType = typeof(TypeFactory<>).MakeGenericType(type);

                    factory =
                              (IDependencyFactory<object>)
                              factoryType.GetConstructor(_DependenciesFactoryTypeArray).Invoke(this._selfArray);
                    // In singleton mode the instance is built right away and held by a
                    // SingletonFactory. The final factory.Create() then returns that same object.
                    if (!forceNew && this.UseSingletonsForUnregisteredDependencies)
                    {
                        object instance = factory.Create();
                        Type singletonFactoryType = typeof(SingletonFactory<>).MakeGenericType(type);
                        ConstructorInfo ci = singletonFactoryType.GetConstructor(new Type[] { type });
                        factory = (IDependencyFactory<object>)ci.Invoke(new object[] { instance });
                    }

                    // Only non-forced factories are registered, so later lookups for the type
                    // reuse this factory instead of reflecting again.
                    if (!forceNew)
                    {
                        this._factories.Add(type, factory);
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(
                            "Unable to create factory for type '" + type + "': " + ex.Message, ex);
                }
            }

            // This check applies to both registered and newly built factories. For example, Get<T>
            // on a type bound with To<TInstance>() but without AsSingleton is rejected here.
            if (requireSingleton && !factory.IsSingleton)
            {
                if (!throwExceptionIfNotFound)
                    return null;

                throw new FactoryException(SR.RegisteredFactoryIsNotASingletonFactory(type.FullName));
            }

            return factory.Create();
        }

        public T CreateWith<T>(params object[] firstArguments)
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return (T)this.CreateWith(typeof(T), firstArguments);
        }

        /// <summary>
        /// A registered factory that accepts arguments (a TypeFactory) is given them directly.
        /// Otherwise a constructor of type itself is chosen by reflection, so an unregistered
        /// interface type, which has no constructors, ends in the FactoryException below.
        /// </summary>
        public object CreateWith(Type type, params object[] firstArguments)
        {
            DataContract.NotNull(type, "type");
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            IDependencyFactory<object> factory;
            if (this._factories.TryGetValue(type, out factory))
            {
                IDependencyFactoryWithParameters<object> factoryWithArguments
                        = factory as IDependencyFactoryWithParameters<object>;
                if (factoryWithArguments != null)
                {
                    return factoryWithArguments.CreateWith(firstArguments);
                }
            }

            ConstructorEntry constructorEntry;
            ConstructorInfo constructorInfo = FindConstructorForFirstArguments(type, firstArguments);
            if (constructorInfo == null)
            {
                throw new FactoryException(SR.DependenciesFactoryNoValidConstructorFound(type.FullName));
            }

            // The constructor is cached per type and reused only while it is the one chosen for
            // these arguments; otherwise it is replaced.
            if (!this._constructorCache.TryGetValue(type, out constructorEntry)
                || !constructorEntry.Parameters.SequenceEqual(constructorInfo.GetParameters().Select(p => p.ParameterType)))
            {
                constructorEntry = new ConstructorEntry(constructorInfo);
                this._constructorCache[type] = constructorEntry;
            }

            return this.CreateWith(constructorEntry, firstArguments);
        }

        /// <summary>
        /// Each registered and named factory is disposed. SingletonFactory disposes the instance it
        /// holds, while TypeFactory and DelegateFactory only mark themselves. Composed containers
        /// are disposed unless they were composed as independent. The finally block marks the
        /// container disposed even if a step throws.
        /// </summary>
        public void Dispose()
        {
            if (this._disposing || this.IsDisposed)
                return;

            this._disposing = true;
            try
            {
                foreach (IDependencyFactory<object> factory in this._factories.Values)
                {
                    factory.Dispose();
                }

                this._factories.Clear();

                foreach (IDependencyFactory<object> factory in this._namedFactories.Values)
                {
                    factory.Dispose();
                }

                this._namedFactories.Clear();

                foreach (var f in this._composedFactories)
                {
                    if (!f.IsIndependent)
                    {
                        f.Factory.Dispose();
                    }
                }

                this._composedFactories.Clear();
            }
            finally
            {
                this._disposing = false;
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Constructor injection with no caller-supplied arguments; every parameter is resolved by
        /// the container.
        /// </summary>
        internal object Create(ConstructorEntry entry)
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            return this.CreateWith(entry);
        }

        /// <summary>
        /// The core of constructor injection: caller arguments fill the leading parameters in
        /// order, and each remaining parameter is resolved by its declared type. The entry's
        /// PreallocArguments array is shared by every call on that entry, which is why the entry
        /// must not be re-entered.
        /// </summary>
        internal object CreateWith(ConstructorEntry entry, params object[] firstArguments)
        {
            DataContract.Requires(!this.IsDisposed, "!IsDisposed");

            Type[] parameterTypes = entry.Parameters;
            // Example: three arguments for a two-parameter constructor would overrun the parameter
            // list, so the call is rejected before anything is built.
            if (firstArguments.Length > parameterTypes.Length)
            {
                throw new FactoryException(SR.DependenciesFactoryMoreFirstArgumentsThanActualArguments);
            }

            lock (this._sync)
            {
                // Since _sync is held, only the current thread can have marked this entry, so
                // finding it marked means a constructor needs, directly or transitively, the type
                // being built. For example, A(B) with B(A) reaches A's registered TypeFactory
                // entry a second time.
                if (entry.InUseBy == this)
                {
                    throw new FactoryException(SR.DependenciesFactoryCycleDetected(entry.InstanceType));
                }

                entry.InUseBy = this;
                try
                {
                    object[] arguments = entry.PreallocArguments;
                    int i = 0;
                    for (; i < firstArguments.Length; i++)
                    {
                        arguments[i] = firstArguments[i];
                    }

                    // Resolution order for each remaining parameter: an exact registered factory,
                    // then a Func delegate back into the container, then Create(Type).
                    // Create(Type) auto-builds concrete types and throws for anything it cannot
                    // resolve.
                    for (; i < parameterTypes.Length; i++)
                    {
                        Type type = parameterTypes[i];
                        IDependencyFactory<object> argFactory;
                        if (this._factories.TryGetValue(type, out argFactory))
                        {
                            arguments[i] = argFactory.Create();
                        }
                        else if (IsFunctionDependency(type))
                        {
                            arguments[i] = this.GetCreateFunction(type);
                        }
                        else
                        {
                            arguments[i] = this.Create(parameterTypes[i]);
                        }
                    }

                    object obj = entry.Invoke(arguments);
                    // Runs while _sync is still held. For TypeFactory instances this happens
                    // before the factory's own initializers run.
                    this.NotifyTypeCreated(entry.InstanceType, obj);
                    return obj;
                }
                finally
                {
                    // Clears the shared argument array so it holds no references to the arguments,
                    // and releases the entry, even if construction threw.
                    Array.Clear(entry.PreallocArguments, 0, entry.PreallocArguments.Length);
                    entry.InUseBy = null;
                }
            }
        }

        /// <summary>
        /// Accepts Func types with zero to four parameters, one case for each method in
        /// _CreateFactoryWithMethods. Example: Func&lt;string, IFoo&gt; has the definition
        /// Func&lt;,&gt; and is accepted.
        /// </summary>
        private static bool IsFunctionDependency(Type type)
        {
            if (!type.IsGenericType)
                return false;

            Type genericTypeDefinition = type.GetGenericTypeDefinition();

            if (genericTypeDefinition == typeof(Func<>) ||
                genericTypeDefinition == typeof(Func<,>) ||
                genericTypeDefinition == typeof(Func<,,>) ||
                genericTypeDefinition == typeof(Func<,,,>) ||
                genericTypeDefinition == typeof(Func<,,,,>))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the public constructor with the most parameters whose leading parameters accept
        /// the given arguments; a null argument matches any parameter type. Example: with
        /// constructors (string) and (string, ILogger) and arguments ["x"], (string, ILogger) wins
        /// and the container supplies the ILogger.
        /// </summary>
        private static ConstructorInfo FindConstructorForFirstArguments(Type type, object[] firstArguments)
        {
            ConstructorInfo selectedConstructor = null;
            int paramCount = -1;

            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] parameters = c.GetParameters();
                // The strict comparison means that among matching constructors of equal length,
                // the first one enumerated is kept.
                if (parameters.Length >= firstArguments.Length && paramCount < parameters.Length)
                {
                    bool found = true;
                    for (int i = 0; i < firstArguments.Length; i++)
                    {
                        if (firstArguments[i] != null && !parameters[i].ParameterType.IsInstanceOfType(firstArguments[i]))
                        {
                            found = false;
                            break;
                        }
                    }

                    if (found)
                    {
                        paramCount = parameters.Length;
                        selectedConstructor = c;
                    }
                }
            }

            return selectedConstructor;
        }

        /// <summary>
        /// Callbacks are matched by the exact type reported, not by base types or interfaces. Each
        /// composed container then runs its own callbacks and forwards the notification to its own
        /// composed containers.
        /// </summary>
        private void NotifyTypeCreated(Type type, object obj)
        {
            if (this._whenCreatingEntries != null)
            {
                IWhenCreatingEntry entry;
                if (this._whenCreatingEntries.TryGetValue(type, out entry))
                {
                    entry.Invoke(obj);
                }
            }

            if (this._composedFactories.Count > 0)
            {
                for (int i = 0; i < this._composedFactories.Count; i++)
                {
                    this._composedFactories[i].Factory.NotifyTypeCreated(type, obj);
                }
            }
        }

        /// <summary>
        /// Example: Func&lt;A, B, T&gt; has the generic arguments [A, B, T], so index 2 selects
        /// CreateFunctionWith2&lt;A, B, T&gt;. The delegate is bound to this container, so calling
        /// it runs CreateWith&lt;T&gt;(a, b) at that moment.
        /// </summary>
        private Delegate GetCreateFunction(Type functionType)
        {
            Type[] functionTypes = functionType.GetGenericArguments();

            return Delegate.CreateDelegate(functionType,
                                           this,
                                           _CreateFactoryWithMethods[functionTypes.Length - 1].MakeGenericMethod(
                                                   functionTypes));
        }

        /// <summary>
        /// Reached only through reflection via _CreateFactoryWithMethods. Each call of the injected
        /// Func&lt;T&gt; resolves T again through Create&lt;T&gt;.
        /// </summary>
        [UsedImplicitly]
        private T CreateFunction<T>()
        {
            return this.Create<T>();
        }

        [UsedImplicitly]
        private T CreateFunctionWith2<T1, T2, T>(T1 t1, T2 t2)
        {
            return this.CreateWith<T>(t1, t2);
        }

        [UsedImplicitly]
        private T CreateFunctionWith1<T1, T>(T1 t1)
        {
            return this.CreateWith<T>(t1);
        }

        [UsedImplicitly]
        private T CreateFunctionWith3<T1, T2, T3, T>(T1 t1, T2 t2, T3 t3)
        {
            return this.CreateWith<T>(t1, t2, t3);
        }

        [UsedImplicitly]
        private T CreateFunctionWith4<T1, T2, T3, T4, T>(T1 t1, T2 t2, T3 t3, T4 t4)
        {
            return this.CreateWith<T>(t1, t2, t3, t4);
        }

        /// <summary>
        /// Lets TypeFactory check whether a different factory is registered for its own type.
        /// </summary>
        private bool TryGetFactory<T>(out IDependencyFactory<object> factory)
        {
            return this._factories.TryGetValue(typeof(T), out factory);
        }

        /// <summary>
        /// Overwrites the registration for the bound type, which may be an interface, with a
        /// SingletonFactory holding the first built instance, so later lookups return that
        /// instance.
        /// </summary>
        private void ReplaceWithSingleton<T>(Type ofType, T instance)
           where T : class
        {
            this._factories[ofType] = new SingletonFactory<T>(instance);
        }

        /// <summary>
        /// Signature used to find TypeFactory&lt;&gt;'s constructor that takes a
        /// DependenciesFactory.
        /// </summary>
        private static readonly Type[] _DependenciesFactoryTypeArray = new[] { typeof(DependenciesFactory) };
        /// <summary>
        /// The order matters: GetCreateFunction indexes this array by the Func's parameter count,
        /// so position n holds the method that takes n leading arguments.
        /// </summary>
        private static readonly MethodInfo[] _CreateFactoryWithMethods =
        {
                typeof(DependenciesFactory).GetMethod(
                        "CreateFunction",
                        BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance),
                typeof(DependenciesFactory).GetMethod(
                        "CreateFunctionWith1",
                        BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance),
                typeof(DependenciesFactory).GetMethod(
                        "CreateFunctionWith2",
                        BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance),
                typeof(DependenciesFactory).GetMethod(
                        "CreateFunctionWith3",
                        BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance),
                typeof(DependenciesFactory).GetMethod(
                        "CreateFunctionWith4",
                        BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
        };

        /// <summary>
        /// Pairs a composed container with whether Dispose should leave it alone.
        /// </summary>
        private struct ComposedFactoryEntry
        {
            private readonly DependenciesFactory _factory;
            private readonly bool _isIndependent;

            public ComposedFactoryEntry(DependenciesFactory factory, bool isIndependent)
            {
                this._factory = factory;
                this._isIndependent = isIndependent;
            }

            public DependenciesFactory Factory { get { return this._factory; } }

            public bool IsIndependent { get { return this._isIndependent; } }
        }

        internal interface IDependencyFactoryWithParameters<out T> : IDisposable
        {
            T CreateWith(params object[] firstArguments);
        }

        /// <summary>
        /// Declaring T as out lets an IDependencyFactory&lt;Foo&gt; be stored as
        /// IDependencyFactory&lt;object&gt;. Variance works only for reference types, which is why
        /// the factory classes require class.
        /// </summary>
        internal interface IDependencyFactory<out T> : IDisposable
        {
            bool IsSingleton { get; }

            T Create();
        }

        /// <summary>
        /// Non-generic, so entries for different types can share one dictionary.
        /// </summary>
        private interface IWhenCreatingEntry
        {
            void Invoke(object obj);
        }

        /// <summary>
        /// Each To method writes _factories[typeof(T)] immediately; the returned object only
        /// configures the factory that was just registered.
        /// </summary>
        public class Binding<T>
                    where T : class
        {
            private readonly DependenciesFactory _factory;

            internal Binding(DependenciesFactory factory)
            {
                this._factory = factory;
            }

            public InitializeTypeFactory<T, T> ToSelf()
            {
                return this.To<T>();
            }

            /// <summary>
            /// Self-binds T with a TypeFactory marked as singleton; its first Create replaces the
            /// registration with a SingletonFactory.
            /// </summary>
            public void AsSingleton()
            {
                this.To<T>().AsSingleton();
            }

            public Initialize<T, T> InitWith(Action<T> initializer)
            {
                return this.To<T>().InitWith(initializer);
            }

            public void To(T instance)
            {
                this._factory._factories[typeof(T)] = new SingletonFactory<T>(instance);
            }

            public Initialize<T, TInstance> To<TInstance>(Func<TInstance> factory)
                                     where TInstance : class, T
            {
                DelegateFactory<TInstance> f = new DelegateFactory<TInstance>(this._factory, factory);

                this._factory._factories[typeof(T)] = f;

                return new Initialize<T, TInstance>(f);
            }

            public Initialize<T, TInstance> To<TInstance>(Func<DependenciesFactory, TInstance> factory)
                                     where TInstance : class, T
            {
                DelegateFactory<TInstance> f = new DelegateFactory<TInstance>(this._factory, factory);

                this._factory._factories[typeof(T)] = f;

                return new Initialize<T, TInstance>(f);
            }

            public InitializeTypeFactory<T, TInstance> To<TInstance>()
                                     where TInstance : class, T
            {
                TypeFactory<TInstance> f = new TypeFactory<TInstance>(this._factory);

                this._factory._factories[typeof(T)] = f;

                return new InitializeTypeFactory<T, TInstance>(f);
            }
        }

        /// <summary>
        /// Configures a registered initializable factory. AsSingleton records the bound type T, so
        /// the later replacement is registered under T rather than TInstance.
        /// </summary>
        public class Initialize<T, TInstance>
            where TInstance : class, T
        {
            private readonly IInitializableFactory<TInstance> _factory;

            internal Initialize(IInitializableFactory<TInstance> factory)
            {
                this._factory = factory;
            }

            internal IInitializableFactory<TInstance> Factory
            {
                get { return this._factory; }
            }

            public void AsSingleton()
            {
                this._factory.AsSingletonOf(typeof(T));
            }

            public Initialize<T, TInstance> InitWith(Action<TInstance> initializer)
            {
                this._factory.Initializers.Add(initializer);
                return this;
            }
        }

        public class InitializeTypeFactory<T, TInstance> : Initialize<T, TInstance>
                    where TInstance : class, T
        {
            internal InitializeTypeFactory(TypeFactory<TInstance> factory)
                    : base(factory)
            {
            }

            /// <summary>
            /// Stores default arguments used by every later Create() on this factory. Non-empty
            /// arguments also disable TypeFactory's shortcut to another registered factory.
            /// </summary>
            public Initialize<T, TInstance> CreateWith(params object[] args)
            {
                ((TypeFactory<TInstance>)this.Factory).CreateWithArguments = args;
                return this;
            }
        }

        /// <summary>
        /// Each To method writes _namedFactories[name] immediately, replacing any earlier binding
        /// for that name.
        /// </summary>
        public class NamedBinding
        {
            private readonly DependenciesFactory _factory;
            private readonly string _name;

            internal NamedBinding(DependenciesFactory factory, string name)
            {
                this._factory = factory;
                this._name = name;
            }

            public void To<TInstance>(TInstance instance)
                                        where TInstance : class
            {
                this._factory._namedFactories[this._name] = new SingletonFactory<TInstance>(instance);
            }

            public NamedInitialize<TInstance> To<TInstance>(Func<TInstance> factory)
                                        where TInstance : class
            {
                DelegateFactory<TInstance> f = new DelegateFactory<TInstance>(this._factory, factory);

                this._factory._namedFactories[this._name] = f;

                return new NamedInitialize<TInstance>(this._factory, this._name, f);
            }

            public NamedInitialize<TInstance> To<TInstance>()
                                        where TInstance : class
            {
                TypeFactory<TInstance> f = new TypeFactory<TInstance>(this._factory);

                this._factory._namedFactories[this._name] = f;

                return new NamedInitialize<TInstance>(this._factory, this._name, f);
            }
        }

        public class NamedInitialize<TInstance>
            where TInstance : class
        {
            private readonly DependenciesFactory _dependenciesFactory;
            private readonly IInitializableFactory<TInstance> _factory;
            private readonly string _name;

            internal NamedInitialize(DependenciesFactory dependenciesFactory, string name,
                                     IInitializableFactory<TInstance> factory)
            {
                this._dependenciesFactory = dependenciesFactory;
                this._factory = factory;
                this._name = name;
            }

            /// <summary>
            /// Unlike the type binding, this leaves IsSingleton false and instead handles the
            /// factory's Initialized event, swapping in a SingletonFactory after the first
            /// instance. Each call adds another handler.
            /// </summary>
            public void AsSingleton()
            {
                this._factory.Initialized += (sender, args) =>
                                                    {
                                                        this._dependenciesFactory._namedFactories[this._name]
                                                                = new SingletonFactory<TInstance>(args.Instance);
                                                    };
            }

            public NamedInitialize<TInstance> InitWith(Action<TInstance> initializer)
            {
                this._factory.Initializers.Add(initializer);
                return this;
            }
        }

        /// <summary>
        /// A non-generic hook so WhenCreating can attach callbacks whose type differs from the
        /// factory's own type argument.
        /// </summary>
        internal interface IInitializableFactory
        {
            void Add(Action<object> initializer);
        }

        internal interface IInitializableFactory<T> : IInitializableFactory, IDependencyFactory<T>, IDisposable
        {
            IList<Action<T>> Initializers { get; }

            void AsSingletonOf(Type parentType);

            event EventHandler<InitializedEventArgs<T>> Initialized;
        }

        internal class InitializedEventArgs<T> : EventArgs
        {
            internal InitializedEventArgs(T instance)
            {
                this.Instance = instance;
            }

            public T Instance { get; private set; }
        }

        /// <summary>
        /// Builds instances from a user delegate instead of constructor injection. Create therefore
        /// bypasses _sync and cycle detection, and reports the instance under typeof(T) itself.
        /// </summary>
        internal class DelegateFactory<T> : IInitializableFactory<T>
                    where T : class
        {
            private readonly DependenciesFactory _factory;
            private readonly Func<T> _constructor;
            private readonly Func<DependenciesFactory, T> _constructorWithFactory;
            private bool _isDisposed;
            private Type _asSingletonOf;
            private IList<Action<T>> _initializers;

            public DelegateFactory(DependenciesFactory factory, Func<T> constructor)
            {
                this._factory = factory;
                this._constructorWithFactory = null;
                this._constructor = constructor;
            }

            public DelegateFactory(DependenciesFactory factory, Func<DependenciesFactory, T> constructor)
            {
                this._factory = factory;
                this._constructorWithFactory = constructor;
                this._constructor = null;
            }

            /// <summary>
            /// Becomes true once AsSingletonOf is called. The first Create then replaces this
            /// factory's registration with a SingletonFactory.
            /// </summary>
            public bool IsSingleton { get { return this._asSingletonOf != null; } }

            public IList<Action<T>> Initializers
            {
                get
                {
                    if (this._initializers == null)
                    {
                        // Publishes the list lazily. If two threads race, only one list is stored
                        // and the other thread's list is discarded. While the field is null,
                        // Create skips initializers altogether.
                        Interlocked.CompareExchange(ref this._initializers, new List<Action<T>>(), null);
                    }

                    return this._initializers;
                }
            }

            void IInitializableFactory.Add(Action<object> initializer)
            {
                this.Initializers.Add((o) => initializer(o));
            }

            public void AsSingletonOf(Type type)
            {
                this._asSingletonOf = type;
            }

            /// <summary>
            /// Order: build, run initializers, raise Initialized, notify creation callbacks, then
            /// replace the registration if marked singleton.
            /// </summary>
            public T Create()
            {
                if (this._isDisposed)
                {
                    throw new InvalidOperationException();
                }

                T instance;
                // Each constructor sets exactly one of the two delegates, so exactly one branch
                // applies.
                if (this._constructor != null)
                    instance = this._constructor();
                else
                    instance = this._constructorWithFactory(this._factory);

                if (this._initializers != null)
                {
                    foreach (var init in this._initializers)
                    {
                        init(instance);
                    }
                }

                if (this.Initialized != null)
                {
                    this.Initialized(this, new InitializedEventArgs<T>(instance));
                }

                this._factory.NotifyTypeCreated(typeof(T), instance);

                if (this._asSingletonOf != null)
                {
                    this._factory.ReplaceWithSingleton(this._asSingletonOf, instance);
                }

                return instance;
            }

            /// <summary>
            /// Only blocks further Create calls; instances it already built are not disposed.
            /// </summary>
            public void Dispose()
            {
                this._isDisposed = true;
            }

            public event EventHandler<InitializedEventArgs<T>> Initialized;
        }

        /// <summary>
        /// Holds one prebuilt instance. IsSingleton is always true, which is what Create's
        /// requireSingleton check and WhenCreating's rejection rely on.
        /// </summary>
        internal class SingletonFactory<T> : IDependencyFactory<T>
        {
            private readonly T _singleton;
            private bool _isDisposed;

            public SingletonFactory(T singleton)
            {
                this._singleton = singleton;
            }

            public bool IsSingleton { get { return true; } }

            public T Create()
            {
                if (this._isDisposed)
                {
                    throw new InvalidOperationException();
                }

                return this._singleton;
            }

            /// <summary>
            /// Disposes the held instance if it is IDisposable and ignores any exception, so
            /// container disposal carries on with the remaining factories.
            /// </summary>
            public void Dispose()
            {
                IDisposable d = this._singleton as IDisposable;
                if (d != null)
                {
                    try
                    {
                        d.Dispose();
                    }
                    catch
                    {
                    }
                }

                this._isDisposed = true;
            }
        }

        internal class TypeFactory<T> : IInitializableFactory<T>, IDependencyFactoryWithParameters<T>
                    where T : class
        {
            private readonly ConstructorEntry _constructorEntry;
            private readonly DependenciesFactory _factory;
            private bool _isDisposed;
            private Type _asSingletonOf;
            private IList<Action<T>> _initializers;

            /// <summary>
            /// Looks at public and non-public instance constructors. If more than one exists and
            /// the first listed is parameterless, the second is used; otherwise the first. The
            /// choice therefore depends on the order reflection returns them. A type with no
            /// instance constructors makes the indexing throw.
            /// </summary>
            public TypeFactory(DependenciesFactory factory)
            {
                this._factory = factory;

                ConstructorInfo[] constructorInfos = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ConstructorInfo constructorInfo;
                if (constructorInfos.Length > 1 && constructorInfos[0].GetParameters().Length == 0)
                {
                    constructorInfo = constructorInfos[1];
                }
                else
                {
                    constructorInfo = constructorInfos[0];
                }
                this._constructorEntry = new ConstructorEntry(constructorInfo);
            }

            public bool IsSingleton { get { return this._asSingletonOf != null; } }

            public IList<Action<T>> Initializers
            {
                get
                {
                    if (this._initializers == null)
                    {
                        Interlocked.CompareExchange(ref this._initializers, new List<Action<T>>(), null);
                    }

                    return this._initializers;
                }
            }

            /// <summary>
            /// Default leading arguments for Create(), set through
            /// InitializeTypeFactory.CreateWith; null means all parameters are resolved by the
            /// container.
            /// </summary>
            public object[] CreateWithArguments { get; set; }

            void IInitializableFactory.Add(Action<object> initializer)
            {
                this.Initializers.Add((o) => initializer(o));
            }

            public void AsSingletonOf(Type type)
            {
                this._asSingletonOf = type;
            }

            /// <summary>
            /// Explicit arguments from CreateWith(Type, ...) replace the stored CreateWithArguments
            /// for this call only.
            /// </summary>
            public T CreateWith(params object[] arguments)
            {
                return this.CreateWithPrivate(arguments);
            }

            public T Create()
            {
                return this.CreateWithPrivate(this.CreateWithArguments);
            }

            public void Dispose()
            {
                this._isDisposed = true;
            }

            private T CreateWithPrivate(object[] arguments)
            {
                if (this._isDisposed)
                {
                    throw new InvalidOperationException();
                }

                T instance = null;
                IDependencyFactory<object> factory;

                // Example: Bind<IFoo>().To<Foo>() registers this factory under IFoo. If Foo is
                // also registered, say as a singleton, a plain Create with no arguments and no
                // initializers returns what that registration gives. When the registration is this
                // factory itself, the constructor is used instead.
                if ((arguments == null || arguments.Length == 0)
                    && this._initializers == null
                    && this._factory.TryGetFactory<T>(out factory)
                    && factory != this)
                {
                    instance = (T)factory.Create();
                }

                // Also covers another factory returning null, in which case the instance is
                // constructed here.
                if (instance == null)
                {
                    // Null arguments are replaced with DataPool.Empty<object>() because
                    // constructor injection reads firstArguments.Length. That call also runs
                    // NotifyTypeCreated, so here creation callbacks fire before this factory's
                    // initializers.
                    instance = (T)this._factory.CreateWith(this._constructorEntry, arguments ?? DataPool.Empty<object>());
                }

                if (this._initializers != null)
                {
                    foreach (var initializer in this._initializers)
                    {
                        initializer(instance);
                    }
                }

                if (this.Initialized != null)
                {
                    this.Initialized(this, new InitializedEventArgs<T>(instance));
                }

                if (this._asSingletonOf != null)
                {
                    this._factory.ReplaceWithSingleton(this._asSingletonOf, instance);
                }

                return instance;
            }

            public event EventHandler<InitializedEventArgs<T>> Initialized;
        }

        /// <summary>
        /// Holds the global callbacks for one exact type and runs them in the order they were
        /// added.
        /// </summary>
        private class WhenCreatingEntry<T> : IWhenCreatingEntry
        {
            private readonly List<Action<T>> _handlers = new List<Action<T>>();

            public void AddAction(Action<T> action)
            {
                this._handlers.Add(action);
            }

            public void Invoke(object obj)
            {
                T obj2 = (T)obj;

                foreach (var handler in this._handlers)
                {
                    handler(obj2);
                }
            }
        }
    }
}
