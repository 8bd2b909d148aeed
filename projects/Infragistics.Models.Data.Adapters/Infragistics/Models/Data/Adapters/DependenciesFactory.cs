using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infragistics.Models.Injection;
using Infragistics.Models.Injection.Adapters;
using JetBrains.Annotations;
using System.Reflection;

namespace Infragistics.Models.Data.Adapters
{
	/// <summary>
	/// A simple IoC helper.
	/// </summary>
	/// <remarks>
	/// The implementation contains the following known limitations:
	/// - Doesn't support composite/generic types (List&lt;T&gt;, IList&lt;int&gt;, IList of IDataCellsView), but you can create a wrapper class to serve as a binding for these types.
	/// </remarks>
	public class DependenciesFactory
    {
		/// <summary>
		/// Parameter signature used to find TypeFactory&lt;&gt;'s single constructor by reflection.
		/// </summary>
		private static readonly Type[] _DependenciesFactoryTypeArray = new[] { typeof(DependenciesFactory) };

		/// <summary>
		/// The array order must match the arity mapping in GetCreateFunction, with index n holding
		/// the helper that takes n leading arguments. The methods are found by name, so renaming
		/// any of them makes its entry null. IsFunctionDependency accepts exactly the five Func
		/// shapes covered here.
		/// </summary>
		private static readonly MethodInfo[] _CreateFactoryWithMethods = new []
		{
			typeof(DependenciesFactory).GetMethod( "CreateFunction",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.ExactBinding),
			typeof(DependenciesFactory).GetMethod( "CreateFunctionWith1",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.ExactBinding),
			typeof(DependenciesFactory).GetMethod( "CreateFunctionWith2",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.ExactBinding),
			typeof(DependenciesFactory).GetMethod( "CreateFunctionWith3",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.ExactBinding),
			typeof(DependenciesFactory).GetMethod( "CreateFunctionWith4",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.ExactBinding)
		};

		/// <summary>
		/// Covariance lets a factory for Foo be stored as IDependencyFactory&lt;object&gt;.
		/// Covariance applies only to reference types, which is why every factory and binding here
		/// constrains T to class.
		/// </summary>
		internal interface IDependencyFactory<out T> : IDisposable
		{
			bool IsSingleton
			{
				get;
			}

			T Create();
		}

		internal interface IDependencyFactoryWithParameters<out T> : IDisposable
		{
			T CreateWith(params object[] firstArguments);
		}

		private struct ComposedFactoryEntry
		{
			private readonly DependenciesFactory _factory;

			private readonly bool _isIndependent;

			public ComposedFactoryEntry(DependenciesFactory factory, bool isIndependent)
			{
				_factory = factory;
				_isIndependent = isIndependent;
			}

			public DependenciesFactory Factory
			{
				get { return _factory; }
			}

			public bool IsIndependent
			{
				get { return _isIndependent; }
			}
		}

		private readonly IDictionary<Type, ConstructorEntry> _constructorCache = new Dictionary<Type, ConstructorEntry>();
		private readonly IDictionary<Type, IDependencyFactory<object>> _factories = new Dictionary<Type, IDependencyFactory<object>>();
		private readonly IDictionary<string, IDependencyFactory<object>> _namedFactories = new Dictionary<string, IDependencyFactory<object>>();
		private readonly List<ComposedFactoryEntry> _composedFactories = new List<ComposedFactoryEntry>();
		private readonly object _sync = new object();
		/// <summary>
		/// Reused as the argument array when TypeFactory&lt;&gt; is constructed by reflection, so
		/// each auto-created factory needs no new allocation.
		/// </summary>
		private readonly object[] _selfArray;
		private Dictionary<Type, IWhenCreatingEntry> _whenCreatingEntries;
		private bool _disposing;
		private interface IWhenCreatingEntry
		{
			void Invoke(object obj);
		}

		private class WhenCreatingEntry<T> : IWhenCreatingEntry
		{
			private readonly List<Action<T>> _handlers = new List<Action<T>>();

			public void AddAction(Action<T> action)
			{
				_handlers.Add(action);
			}

			public void Invoke(object obj)
			{
				var typedObj = (T)obj;

				foreach (var handler in _handlers)
				{
					handler(typedObj);
				}
			}
		}

		internal class InitializedEventArgs<T> : EventArgs
		{
			internal InitializedEventArgs(T instance)
			{
				Instance = instance;
			}

			public T Instance { get; private set; }
		}

		internal interface IInitializableFactory
		{
			void Add(Action<object> initializer);
		}

		internal interface IInitializableFactory<T> : IInitializableFactory, IDependencyFactory<T>
		{
			List<Action<T>> Initializers { get; }

			void AsSingletonOf(Type parentType);

			event EventHandler<InitializedEventArgs<T>> Initialized;
		}

		internal class SingletonFactory<T> : IDependencyFactory<T>
		{
			private readonly T _singleton;

			private bool _isDisposed;

			public SingletonFactory(T singleton)
			{
				_singleton = singleton;
			}

			public bool IsSingleton
			{
				get { return true; }
			}

			public T Create()
			{
				if (_isDisposed)
				{
					throw new InvalidOperationException();
				}

				return _singleton;
			}

			/// <summary>
			/// Disposes the held instance even when the caller supplied it through Bind. Exceptions
			/// are swallowed so the container's Dispose can continue with the other dependencies.
			/// </summary>
			public void Dispose()
			{
				var disposable = _singleton as IDisposable;

				if (disposable != null)
				{
					try
					{
						disposable.Dispose();
					}
					catch
					{
						// ignore exceptions
					}
				}

				_isDisposed = true;
			}
		}

		internal class DelegateFactory<T> : IInitializableFactory<T> where T : class
		{
			private readonly DependenciesFactory _factory;

			private readonly Func<T> _constructor;

			private readonly Func<DependenciesFactory, T> _constructorWithFactory;

			private bool _isDisposed;

			private Type _asSingletonOf;

			private List<Action<T>> _initializers;

			public DelegateFactory(DependenciesFactory factory, Func<T> constructor)
			{
				_factory = factory;
				_constructorWithFactory = null;
				_constructor = constructor;
			}

			public DelegateFactory(DependenciesFactory factory, Func<DependenciesFactory, T> constructor)
			{
				_factory = factory;
				_constructorWithFactory = constructor;
				_constructor = null;
			}

			public bool IsSingleton
			{
				get { return _asSingletonOf != null; }
			}

			public List<Action<T>> Initializers
			{
				get
				{
					if (_initializers == null)
					{
						// If two threads race on first access, only one list is published and the
						// other is dropped.
						Interlocked.CompareExchange(ref _initializers, new List<Action<T>>(), null);
					}

					return _initializers;
				}
			}

			void IInitializableFactory.Add(Action<object> initializer)
			{
				Initializers.Add((Action<T>)initializer);
			}

			public void AsSingletonOf(Type type)
			{
				_asSingletonOf = type;
			}

			public T Create()
			{
				if (_isDisposed)
				{
					throw new InvalidOperationException();
				}

				var obj = _constructor != null
						  ? _constructor()
						  : _constructorWithFactory(_factory);

				// Reads the field rather than the property so that a factory with no initializers
				// never allocates a list.
				if (_initializers != null)
				{
					foreach (var initializer in _initializers)
					{
						initializer(obj);
					}
				}

				if (Initialized != null)
				{
					Initialized(this, new InitializedEventArgs<T>(obj));
				}

				// inform the factory that something has been created
				_factory.NotifyTypeCreated(typeof(T), obj);

				// check if the instance needs to replace the current version in the factory
				if (_asSingletonOf != null)
				{
					_factory.ReplaceWithSingleton(_asSingletonOf, obj);
				}

				return obj;
			}

			public void Dispose()
			{
				_isDisposed = true;
			}

			public event EventHandler<InitializedEventArgs<T>> Initialized;
		}

		internal class TypeFactory<T> : IInitializableFactory<T>, IDependencyFactoryWithParameters<T> where T : class
		{
			private readonly ConstructorEntry _constructorEntry;

			private readonly DependenciesFactory _factory;

			private bool _isDisposed;
			private Type _asSingletonOf;
			private List<Action<T>> _initializers;

			public TypeFactory(DependenciesFactory factory)
			{
				_factory = factory;

				var constructors =
						typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				ConstructorInfo selectedConstructor;

				// A type with only a parameterless constructor uses it. With several, a leading
				// parameterless one is skipped in favour of the next. Internal constructors count
				// too (the designer's services have only those).
				if (constructors.Length > 1 && constructors[0].GetParameters().Length == 0)
				{
					selectedConstructor = constructors[1];
				}
				else
				{
					selectedConstructor = constructors[0];
				}

				_constructorEntry = new ConstructorEntry(selectedConstructor);
			}

			public bool IsSingleton
			{
				get
				{
					if (_asSingletonOf != null)
					{
						return true;
					}

					var factoryOverride = FactoryOverride;

					return factoryOverride != null && factoryOverride.IsSingleton;
				}
			}

			public List<Action<T>> Initializers
			{
				get
				{
					if (_initializers == null)
					{
						Interlocked.CompareExchange(ref _initializers, new List<Action<T>>(), null);
					}

					return _initializers;
				}
			}

			public object[] CreateWithArguments
			{
				get;
				set;
			}

			/// <summary>
			/// Only consulted while no initializer list exists. Reading the Initializers property
			/// creates the list, even an empty one, which turns the override off for good. The
			/// lookup uses the concrete type, so for Bind&lt;IFoo&gt;().To&lt;Foo&gt;() a separate
			/// registration for Foo itself takes over creation.
			/// </summary>
			private IDependencyFactory<object> FactoryOverride
			{
				get
				{
					if (_initializers == null)
					{
						IDependencyFactory<object> factory;

						if (_factory.TryGetFactory<T>(out factory))
						{
							// it means someone replaced the default factory with another factory
							if (factory != this)
							{
								return factory;
							}
						}
					}

					return null;
				}
			}

			void IInitializableFactory.Add(Action<object> initializer)
			{
				Initializers.Add((Action<T>)initializer);
			}

			public void AsSingletonOf(Type type)
			{
				_asSingletonOf = type;
			}

			public T CreateWith(params object[] arguments)
			{
				return CreateWithPrivate(arguments);
			}

			public T Create()
			{
				return CreateWithPrivate(CreateWithArguments);
			}

			public void Dispose()
			{
				_isDisposed = true;
			}

			public event EventHandler<InitializedEventArgs<T>> Initialized;

			private T CreateWithPrivate(object[] arguments)
			{
				if (_isDisposed)
				{
					throw new InvalidOperationException();
				}

				T obj = null;

				// only honour overrides if the initializers and with arguments aren't known, 
				//  otherwise we can't really apply those
				if (arguments == null)
				{
					var factoryOverride = FactoryOverride;

					if (factoryOverride != null)
					{
						obj = (T)factoryOverride.Create();
					}
				}

				if (obj == null)
				{
					// A null argument array becomes empty, so every constructor parameter is
					// resolved from the container.
					obj = (T)_factory.CreateWith(_constructorEntry, arguments ?? DataPool.Empty<object>());
				}

				// call any initializers
				if (_initializers != null)
				{
					foreach (var initializer in _initializers)
					{
						initializer(obj);
					}
				}

				if (Initialized != null)
				{
					Initialized(this, new InitializedEventArgs<T>(obj));
				}

				// check if the instance needs to replace the current version in the factory
				if (_asSingletonOf != null)
				{
					_factory.ReplaceWithSingleton(_asSingletonOf, obj);
				}

				return obj;
			}
        }

		public class Binding<T> where T : class
		{
			private readonly DependenciesFactory _factory;

			internal Binding(DependenciesFactory factory)
			{
				_factory = factory;
			}

			public InitializeTypeFactory<T, T> ToSelf()
			{
				return To<T>();
			}

			public void AsSingleton()
			{
				To<T>().AsSingleton();
			}

			public Initialize<T, T> InitWith(Action<T> initializer)
			{
				return To<T>().InitWith(initializer);
			}

			public void To(T instance)
			{
				_factory._factories[typeof(T)] = new SingletonFactory<T>(instance);
			}

			public Initialize<T, TInstance> To<TInstance>(Func<TInstance> factory) where TInstance : class, T
			{
				var instance = new DelegateFactory<TInstance>(_factory, factory);
				_factory._factories[typeof(T)] = instance;

				return new Initialize<T, TInstance>(instance);
			}

			public Initialize<T, TInstance> To<TInstance>(Func<DependenciesFactory, TInstance> factory) where TInstance : class, T
			{
				var instance = new DelegateFactory<TInstance>(_factory, factory);
				_factory._factories[typeof(T)] = instance;

				return new Initialize<T, TInstance>(instance);
			}

			public InitializeTypeFactory<T, TInstance> To<TInstance>() where TInstance : class, T
			{
				var instance = new TypeFactory<TInstance>(_factory);
				_factory._factories[typeof(T)] = instance;

				return new InitializeTypeFactory<T, TInstance>(instance);
			}
		}

		public class Initialize<T, TInstance> where TInstance : class, T
		{
			private readonly IInitializableFactory<TInstance> _factory;

			internal Initialize(IInitializableFactory<TInstance> factory)
			{
				_factory = factory;
			}

			internal IInitializableFactory<TInstance> Factory
			{
				get { return _factory; }
			}

			public void AsSingleton()
			{
				_factory.AsSingletonOf(typeof(T));
			}

			public Initialize<T, TInstance> InitWith(Action<TInstance> initializer)
			{
				_factory.Initializers.Add(initializer);

				return this;
			}
		}

		public class InitializeTypeFactory<T, TInstance> : Initialize<T, TInstance> where TInstance : class, T
		{
			internal InitializeTypeFactory(TypeFactory<TInstance> factory) : base(factory)
			{
			}

			public Initialize<T, TInstance> CreateWith(params object[] args)
			{
				((TypeFactory<TInstance>)Factory).CreateWithArguments = args;

				return this;
			}
		}

		public class NamedBinding
		{
			private readonly DependenciesFactory _factory;

			private readonly string _name;

			internal NamedBinding(DependenciesFactory factory, string name)
			{
				_factory = factory;
				_name = name;
			}

			public void To<TInstance>(TInstance instance) where TInstance : class
			{
				_factory._namedFactories[_name] = new SingletonFactory<TInstance>(instance);
			}

			public NamedInitialize<TInstance> To<TInstance>(Func<TInstance> factory) where TInstance : class
			{
				var instance = new DelegateFactory<TInstance>(_factory, factory);
				_factory._namedFactories[_name] = instance;

				return new NamedInitialize<TInstance>(_factory, _name, instance);
			}

			public NamedInitialize<TInstance> To<TInstance>() where TInstance : class
			{
				var instance = new TypeFactory<TInstance>(_factory);
				_factory._namedFactories[_name] = instance;

				return new NamedInitialize<TInstance>(_factory, _name, instance);
			}
		}

		public class NamedInitialize<TInstance> where TInstance : class
		{
			private readonly DependenciesFactory _dependenciesFactory;
			private readonly string _name;
			private readonly IInitializableFactory<TInstance> _factory;

			internal NamedInitialize(DependenciesFactory dependenciesFactory, string name, IInitializableFactory<TInstance> factory)
			{
				_dependenciesFactory = dependenciesFactory;
				_factory = factory;
				_name = name;
			}

			public void AsSingleton()
			{
				// The first named creation replaces the entry under this name with a
				// SingletonFactory holding that instance, so the handler fires at most once
				// through the name.
				_factory.Initialized += (sender, args) => _dependenciesFactory._namedFactories[_name] = new SingletonFactory<TInstance>(args.Instance);
			}

			public NamedInitialize<TInstance> InitWith(Action<TInstance> initializer)
			{
				_factory.Initializers.Add(initializer);

				return this;
			}
		}

		/// <summary>
		/// Initializes a new instance of the DependenciesFactory class.
		/// </summary>
		public DependenciesFactory()
		{
			_selfArray = new object[] { this };
		}

		/// <summary>
		/// Gets or sets a value indicating whether this DependenciesFactory should use singletons for all unregistered dependencies.
		/// </summary>
		public bool UseSingletonsForUnregisteredDependencies
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets a value indicating whether the instance has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            set;
        }
        
        /// <summary>
		/// Gets a collection of types for which a specific dependency is registered.
		/// </summary>
		public IEnumerable<Type> ExportedTypes
		{
			// A live view of the keys, including types auto-registered on first request.
			get { return _factories.Keys; }
		}

		/// <summary>
		/// Composes an external factory to be used in the lookup process.
		/// </summary>
		/// <param name="factory">A DependenciesFactory that will participate in the lookup process.</param>
		/// <param name="isIndependent"><em>True</em> to disallow any changes to the external factory, <em>false</em>
		/// to allow applying overrides to the external context attached through this method.</param>
		/// <returns>Current instance.</returns>
		public DependenciesFactory ComposeFactory(DependenciesFactory factory, bool isIndependent)
		{
			DataContract.NotNull(factory, "factory");
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			_composedFactories.Add(new ComposedFactoryEntry(factory, isIndependent));

			return this;
		}

		/// <summary>
		/// Binds a singleton instance to a type.
		/// </summary>
		/// <typeparam name="T">The singleton type.</typeparam>
		/// <param name="instance">The singleton instance.</param>
		public void Bind<T>(T instance) where T : class
		{
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			Bind<T>().To(instance);
		}

        /// <summary>
        /// Binds a type instance to a name.
        /// </summary>
        /// <param name="name">The name to bind to a type.</param>
        /// <returns>A <see cref="NamedBinding"/> instance.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        public NamedBinding Bind( string name )
        {
            DataContract.NotNullOrEmpty(name, "name");
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            return new NamedBinding(this, name);
        }

        /// <summary>
        /// Registers a dependency.
        /// </summary>
        /// <typeparam name="TFrom">The type of the initial dependency.</typeparam>
        /// <returns>An instance of the <see cref="Binding{TFrom}"/> class.</returns>
        public Binding<TFrom> Bind<TFrom>() where TFrom : class
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");
            
            return new Binding<TFrom>(this);
        }

		/// <summary>
		/// Registers an action to be invoked when a specific type is created.
		/// </summary>
		/// <typeparam name="T">The type on which invoke the specified initializer.</typeparam>
		/// <param name="initializer">An action to be invoked against an instance of the specified type.</param>
		public void WhenCreating<T>(Action<T> initializer) where T : class
		{
			WhenCreating(null, initializer);
		}

		/// <summary>
		/// Registers an action to be invoked when a specific type is created matching the selector.
		/// </summary>
		/// <typeparam name="T">The type on which invoke the specified initializer.</typeparam>
		/// <param name="selector">Filters the instances on which to invoke the initializer delegate.</param>
		/// <param name="initializer">An action to be invoked against an instance of the specified type.</param>
		public void WhenCreating<T>(Func<T, bool> selector, Action<T> initializer) where T : class
		{
			DataContract.NotNull(initializer, "initializer");
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			Action<T> finalInitializer;

			if (selector != null)
			{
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

            IDependencyFactory<object> existingFactory;

			// Handlers go on the registered factory when it can run them. For
			// Bind<IFoo>().To<Foo>() followed by WhenCreating<IFoo>, the factory is
			// IInitializableFactory<Foo>, not <IFoo>, so the second branch wraps the handler with
			// a cast instead.
			if (_factories.TryGetValue(typeof(T), out existingFactory))
            {
                // if a factory already exists for the type, add the handler to the initializers collection
                var initializableFactory = existingFactory as IInitializableFactory<T>;

                if (initializableFactory != null)
                {
                    initializableFactory.Initializers.Add(finalInitializer);
                    return;
                }

				var optimizedOIndirectInitializableFactory = existingFactory as IInitializableFactory;

				if (optimizedOIndirectInitializableFactory != null)
				{
					// Action<T> is contravariant, so the Action<object> wrapper casts cleanly to
					// the factory's Action<TInstance>.
					optimizedOIndirectInitializableFactory.Add(o => finalInitializer((T)o));
					return;
				}

                // A SingletonFactory never creates again, so a handler added now could never run.
                if (existingFactory.GetType().IsGenericType && 
                    existingFactory.GetType().GetGenericTypeDefinition() == typeof(SingletonFactory<>))
                {
                    // throw exception because this indicates that the user is likely requesting a type to be instantiated
                    //  but we don't know the actual instance to subscribe to
                    throw DataContract.RaiseInvalidOperationException(
                        "You cannot define additional 'when creating' initializers. The instance has already been created and it's registered as a singleton. No additional instances of this dependency will be created by this factory.");
                }
            }

			// initialize the dictionary on demand
			if (_whenCreatingEntries == null)
			{
				_whenCreatingEntries = new Dictionary<Type, IWhenCreatingEntry>();
			}

			IWhenCreatingEntry entry;

			// Entries are keyed by the exact type. NotifyTypeCreated looks up the concrete type it
			// is given, so an entry for a base type or interface does not fire for a derived
			// instance.
			if (!_whenCreatingEntries.TryGetValue(typeof(T), out entry))
			{
				var typedEntry = new WhenCreatingEntry<T>();

				_whenCreatingEntries.Add(typeof(T), typedEntry);

				entry = typedEntry;
			}

			((WhenCreatingEntry<T>)entry).AddAction(finalInitializer);
		}

		/// <summary>
		/// Gets an instance of a specific type.
		/// </summary>
		/// <typeparam name="T">The type of the instance to get.</typeparam>
		/// <returns>An instance of the specified type.</returns>
		/// <exception cref="FactoryException">No factory registered for the requested type or no constructor found for the requested type.</exception>
		public T Get<T>()
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return Get<T>(true);
		}

		/// <summary>
		/// Gets an instance of a specific type.
		/// </summary>
		/// <typeparam name="T">The type of the instance to get.</typeparam>
		/// <param name="throwExceptionIfNotFound">True if an exception should be thrown if the dependency wasn't
		/// found, false otherwise.</param>
		/// <returns>An instance of the specified type.</returns>
		/// <exception cref="FactoryException">No factory registered for the requested type or no constructor found
		/// for the requested type and <em>throwExceptionIfNotFound</em> is true.</exception>
		public T Get<T>(bool throwExceptionIfNotFound)
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");
			
			return (T)Get(typeof(T), throwExceptionIfNotFound);
		}

		/// <summary>
		/// Gets an instance of a specific type.
		/// </summary>
		/// <param name="type">The type of object to be instantiated.</param>
		/// <param name="throwExceptionIfNotFound"><em>True</em> to throw an exception if the type wasn't found,
		/// <em>false</em> to return a <em>null</em> reference is the type wasn't found.</param>
		/// <returns>An instance of the specified type.</returns>
		public object Get(Type type, bool throwExceptionIfNotFound = true)
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return Create(type, throwExceptionIfNotFound, true);
		}

		/// <summary>
		/// Gets an instance by name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="throwExceptionIfNotFound"><em>True</em> to throw an exception if the name wasn't bound
		/// to a type, false otherwise.</param>
		/// <returns>An instance of the specified name.</returns>
		/// <exception cref="FactoryException">The name wasn't bound to a type and <em>throwExceptionIfNotFound</em>
		/// is set to <em>true</em>.</exception>
		public object Get(string name, bool throwExceptionIfNotFound = true)
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            return Create(name, throwExceptionIfNotFound, true);
		}

		/// <summary>
		/// Registers a dependency, if one doesn't exist and forces it
		/// to be this factory.
		/// </summary>
		/// <typeparam name="T">The type of the dependency.</typeparam>
		public T Register<T>() where T : class 
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			T instance;

			// The check and the bind happen under one lock, so two callers cannot both bind.
			// Get<T>(false) sees only singletons, so an existing non-singleton registration is
			// replaced by a self-binding singleton.
			lock (_sync)
			{
				instance = Get<T>(false);

				if (instance == null)
				{
					Bind<T>().AsSingleton();

					instance = Get<T>();
				}
			}

			return instance;
		}

		/// <summary>
		/// Creates an instance of a specific type.
		/// </summary>
		/// <typeparam name="T">The type of the instance to create.</typeparam>
		/// <returns>An instance of the specified type.</returns>
		public T Create<T>()
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return Create<T>(true);
		}

		/// <summary>
		/// Creates an instance of a specific type.
		/// </summary>
		/// <typeparam name="T">The type of the instance to create.</typeparam>
		/// <param name="throwExceptionIfNotFound">True if an exception should be thrown if the dependency wasn't
		/// found, false otherwise.</param>
		/// <returns>An instance of the specified type.</returns>
		/// <exception cref="FactoryException">No factory registered for the requested type or no constructor found
		/// for the requested type and <em>throwExceptionIfNotFound</em> is true.</exception>
		public T Create<T>(bool throwExceptionIfNotFound)
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return (T)Create(typeof(T), throwExceptionIfNotFound);
		}

		/// <summary>
		/// Creates an instance by name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>An instance of the specified name.</returns>
		/// <exception cref="FactoryException">The name wasn't bound to a type.</exception>
		public object Create(string name)
		{
			DataContract.NotNullOrEmpty(name, "name");
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return Create(name, true, false);
		}

		/// <summary>
		/// Creates an instance of a specific type.
		/// </summary>
		/// <param name="type">The type of object to be instantiated.</param>
		/// <returns>An instance of the specified type.</returns>
		public object Create(Type type)
		{
			DataContract.NotNull(type, "type");
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return Create(type, true, false);
		}

		/// <summary>
		/// Creates an instance of a specific type.
		/// </summary>
		/// <param name="type">The type of object to be instantiated.</param>
		/// <param name="throwExceptionIfNotFound"><em>True</em> to throw an exception if the type wasn't found,
		/// <em>false</em> to return a <em>null</em> reference is the type wasn't found.</param>
		/// <returns>An instance of the specified type.</returns>
		public object Create(Type type, bool throwExceptionIfNotFound)
		{
			DataContract.NotNull(type, "type");
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return Create(type, throwExceptionIfNotFound, false);
		}

		public object Create(Type type, bool throwExceptionIfNotFound, bool requireSingleton)
		{
			return Create(type, throwExceptionIfNotFound, true, requireSingleton, false);
		}

		public object CreateNew(Type type)
		{
			return Create(type, false, true, false, true);
		}

		/// <summary>
		/// Creates an instance using the specified parameters.
		/// </summary>
		/// <typeparam name="T">The type of the object to be instantiated.</typeparam>
		/// <param name="firstArguments">An array of arguments to be passed to the constructor, the object will be instantiated
		/// with the remaining parameters.</param>
		/// <returns>A new instance of the specified type.</returns>
		/// <remarks>
		/// If any of the first arguments is of function type, wrapping the actual argument, it will not be evaluated. i.e.
		/// If a constructor takes an <em>int iteration</em> and <em>string name</em> parameter and <em>firstArguments</em> is
		/// <em>{ 40 }</em>. The value <em>40</em> is going to be passed for the <em>iteration</em> argument. If <em>firstArguments</em>
		/// were <em>{ new Func&lt;int&gt;( () => 20 + 20 ) }</em>, the value would be <em>new Func&lt;int&gt;( () => 20 + 20 )</em>.
		/// To supply a value instead of a function, use the <em>Func.CreateSafe</em> extension method.
		/// </remarks>
		public T CreateWith<T>(params object[] firstArguments)
		{
            DataContract.Requires(!IsDisposed, "!IsDisposed");

			return (T)CreateWith(typeof(T), firstArguments);
		}

		/// <summary>
		/// Creates an instance of a specific type.
		/// </summary>
		/// <param name="type">The type of object to be instantiated.</param>
		/// <param name="firstArguments">An array of arguments to be passed to the constructor, the object will be instantiated
		/// with the remaining parameters.</param>
		/// <returns>An new instance of the specified type.</returns>
		/// <remarks>
		/// If any of the first arguments is of function type, wrapping the actual argument, it will not be evaluated. i.e.
		/// If a constructor takes an <em>int iteration</em> and <em>string name</em> parameter and <em>firstArguments</em> is
		/// <em>{ 40 }</em>. The value <em>40</em> is going to be passed for the <em>iteration</em> argument. If <em>firstArguments</em>
		/// were <em>{ new Func&lt;int&gt;( () => 20 + 20 ) }</em>, the value would be <em>new Func&lt;int&gt;( () => 20 + 20 )</em>.
		/// To supply a value instead of a function, use the <em>Func.CreateSafe</em> extension method.
		/// </remarks>
		public object CreateWith(Type type, params object[] firstArguments)
		{
			DataContract.NotNull(type, "type");
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            IDependencyFactory<object> factory;

			// Only a TypeFactory registration accepts arguments. A delegate or instance
			// registration falls through, and the type itself is constructed.
			if (_factories.TryGetValue(type, out factory))
			{
				var factoryWithParameters = factory as IDependencyFactoryWithParameters<object>;

				if (factoryWithParameters != null)
				{
					return factoryWithParameters.CreateWith(firstArguments);
				}
			}

			ConstructorEntry constructorEntry;

			var constructor = FindConstructorForFirstArguments(type, firstArguments);

			// The cache is keyed by type only, so the cached entry is reused only when it wraps
			// the constructor chosen for these arguments; otherwise it is replaced.
			if (constructor != null && _constructorCache.TryGetValue(type, out constructorEntry) && constructorEntry.Parameters.SequenceEqual(constructor.GetParameters().Select(p => p.ParameterType)))
			{
				return CreateWith(constructorEntry, firstArguments);
			}

			if (constructor != null)
			{
				constructorEntry = new ConstructorEntry(constructor);
				_constructorCache[type] = constructorEntry;

				return CreateWith(constructorEntry, firstArguments);
			}

			throw new FactoryException(SR.DependenciesFactoryNoValidConstructorFound(type.FullName));
		}
		
		public void Dispose()
        {
			// _disposing stops re-entry, for example when composed factories refer back to this
			// one. IsDisposed is set in finally even if a dependency throws, and any dependencies
			// not yet reached are then left undisposed.
			if (_disposing || IsDisposed)
			{
				return;
			}

			_disposing = true;

			try
			{
				// dispose all dependencies
				foreach (var dependency in _factories.Values)
				{
					dependency.Dispose();
				}

				_factories.Clear();

				// dispose all dependencies
				foreach (var dependency in _namedFactories.Values)
				{
					dependency.Dispose();
				}

				_namedFactories.Clear();

				// dispose all dependencies
				foreach (var entry in _composedFactories)
				{
					// Independent composed factories belong to someone else and are only detached.
					if (!entry.IsIndependent)
					{
						entry.Factory.Dispose();
					}
				}

				_composedFactories.Clear();
			}
			finally
			{
				_disposing = false;
				IsDisposed = true;
			}
        }

		internal object Create(ConstructorEntry entry)
		{
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			// Passes an empty argument array, so every parameter is resolved.
			return CreateWith(entry);
		}

		internal object CreateWith(ConstructorEntry entry, params object[] firstArguments)
		{
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			var types = entry.Parameters;

			// For example, two first arguments for a one-parameter constructor fail here, before
			// the lock is taken.
			if (firstArguments.Length > types.Length)
			{
				throw new FactoryException(SR.DependenciesFactoryMoreFirstArgumentsThanActualArguments);
			}

			lock (_sync)
			{
				// PreallocArguments is one array per entry, so a nested construction of the same
				// entry would overwrite arguments still being filled. The lock is re-entrant for
				// the same thread, so a constructor graph that loops back to this entry reaches
				// this check and fails instead of recursing.
				if (entry.InUseBy == this)
				{
					throw new FactoryException(SR.DependenciesFactoryCycleDetected(entry.InstanceType));
				}

				entry.InUseBy = this;

				try
				{
					var arguments = entry.PreallocArguments;
					int i = 0;

					// Leading parameters take the caller's values as given; the rest are resolved.
					// For a constructor (int iteration, string name, IService s) with
					// firstArguments { 40 }, slot 0 gets 40 and slots 1 and 2 are resolved by the
					// loop below.
					for (; i < firstArguments.Length; i++)
					{
						arguments[i] = firstArguments[i];
					}

					for (; i < types.Length; i++)
					{
						var type = types[i];

						IDependencyFactory<object> factory;

						if (_factories.TryGetValue(type, out factory))
						{
							arguments[i] = factory.Create();
						}
						else if (IsFunctionDependency(type))
						{
							arguments[i] = GetCreateFunction(type);
						}
						else
						{
							// Goes through the public Create path. An unregistered concrete
							// parameter type gets a factory cached in _factories as a side effect.
							arguments[i] = Create(types[i]);
						}
					}

					var obj = entry.Invoke(arguments);

					// Runs under the lock and before InUseBy is cleared, so a handler that asks
					// for this same entry is reported as a cycle.
					NotifyTypeCreated(entry.InstanceType, obj);

					return obj;
				}
				finally
				{
					// Clearing keeps the shared array from holding references to the created
					// dependencies, and resetting InUseBy lets the entry be used again. This runs
					// even when a dependency or the constructor throws.
					Array.Clear(entry.PreallocArguments, 0, entry.PreallocArguments.Length);
					entry.InUseBy = null;
				}
			}
		}

        private static bool IsFunctionDependency(Type type)
        {
            if (!type.IsGenericType)
            {
                return false;
            }

            var typeDef = type.GetGenericTypeDefinition();

            return typeDef == typeof(Func<>)
                || typeDef == typeof(Func<,>)
                || typeDef == typeof(Func<,,>)
                || typeDef == typeof(Func<,,,>)
                || typeDef == typeof(Func<,,,,>);
        }

		private static ConstructorInfo FindConstructorForFirstArguments(Type type, object[] firstArguments)
		{
			ConstructorInfo matchingConstructor = null;
			int matchingArguments = -1;

			// Keeps the constructor with the most parameters whose leading parameters accept the
			// first arguments. A null first argument passes the type check for any parameter. On
			// equal counts the first one seen wins, because the comparison is strict.
			foreach (var constructor in type.GetConstructors())
			{
				var parameters = constructor.GetParameters();

				if (parameters.Length >= firstArguments.Length && matchingArguments < parameters.Length)
				{
					bool ok = true;

					for (int i = 0; i < firstArguments.Length; i++)
					{
						if (firstArguments[i] != null && !parameters[i].ParameterType.IsInstanceOfType(firstArguments[i]))
						{
							ok = false;
							break;
						}
					}

					if (ok)
					{
						matchingArguments = parameters.Length;
						matchingConstructor = constructor;
					}
				}
			}

			return matchingConstructor;
		}

        private object Create(string name, bool throwExceptionIfNotFound, bool requireSingleton)
        {
			DataContract.NotNullOrEmpty(name, "name");
			DataContract.Requires(!IsDisposed, "!IsDisposed");

            IDependencyFactory<object> factory;

            if (_namedFactories.TryGetValue(name, out factory))
            {
                if (!requireSingleton || factory.IsSingleton)
                {
                    return factory.Create();
                }
            }

			for (int i = 0; i < _composedFactories.Count; i++)
			{
				var entry = _composedFactories[i];

				// Composed factories are asked without throwing, so a miss falls through to the
				// next factory and finally to this method's own throw or null.
				var result = entry.Factory.Create(name, false, requireSingleton);

				if (result != null)
				{
					return result;
				}
			}

			if (!throwExceptionIfNotFound)
			{
				return null;
			}

			throw new FactoryException(SR.DependenciesFactoryNoRegisteredFactoryForTheName(name));
        }

		/// <summary>
		/// Lookup order is own registrations, then composed factories in the order they were added,
		/// then automatic creation. Composed factories are asked only for their registered types,
		/// never to auto-create or force a new instance.
		/// </summary>
		private object Create(Type type, bool throwExceptionIfNotFound, bool createIfNotRegistered, bool requireSingleton, bool forceNew)
		{
			DataContract.NotNull(type, "type");
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			IDependencyFactory<object> factory;

			if (!_factories.TryGetValue(type, out factory))
			{
				for (int i = 0; i < _composedFactories.Count; i++)
				{
					var entry = _composedFactories[i];

					var result = entry.Factory.Create(type, false, false, requireSingleton, false);

					if (result != null)
					{
						return result;
					}
				}

				// don't create unregistered types when they're abstract or interfaces
				//  or when it has explicitly been asked to not create them (i.e. Get instead of Create)
				if (type.IsInterface || type.IsAbstract || !createIfNotRegistered || (requireSingleton && !UseSingletonsForUnregisteredDependencies))
				{
					if (!throwExceptionIfNotFound)
					{
						return null;
					}

					throw new FactoryException(SR.DependenciesFactoryNoRegisteredFactoryForTheType(type.FullName));
				}

				try
				{
					var ctor = typeof(TypeFactory<>).MakeGenericType(type).GetConstructor(_DependenciesFactoryTypeArray);

					DataContract.Assert(ctor != null);

					factory = (IDependencyFactory<object>)ctor.Invoke(_selfArray);
				}
				catch (Exception ex)
				{
					throw new InvalidOperationException("Unable to create type factory for type '" + type + "': " + ex.Message, ex);
				}

				bool hasInstanceAttribute;

				try
				{
					hasInstanceAttribute = type.GetCustomAttributes(typeof(InstanceAttribute), true).Length > 0;
				}
				catch (Exception ex)
				{
					throw new InvalidOperationException("Unable to get custom attributes for type '" + type + "': " + ex.Message, ex);
				}

				try
				{
					// create a mock implementation to be instantiated on demand 
					//  so that two instances aren't created
					if (!hasInstanceAttribute && !forceNew && UseSingletonsForUnregisteredDependencies)
					{
						object singleton;

						try
						{
							singleton = factory.Create();
						}
						catch (Exception ex)
						{
							throw new InvalidOperationException("Unable to instantiate instance for singleton factory for type '" + type + "': " + ex.Message, ex);
						}

						var singletonFactoryType = typeof(SingletonFactory<>).MakeGenericType(type);

						var ctor = singletonFactoryType.GetConstructor(new[] { type });

						DataContract.Assert(ctor != null);

						factory = (IDependencyFactory<object>)ctor.Invoke(new[] { singleton });
					}
				}
				catch (Exception ex)
				{
					throw new InvalidOperationException("Unable to create singleton factory for type '" + type + "': " + ex.Message, ex);
				}

				// Cached for every later request of this type. After CreateNew on an unregistered
				// type, the cached factory is not a singleton, so a later Get for that type fails
				// the singleton check.
				_factories.Add(type, factory);
			}
			else
			{
				// CreateNew cannot be satisfied by a registration that always returns the same
				// instance.
				if (forceNew && factory.IsSingleton)
				{
					throw new InvalidOperationException("Unable to create factory for type '" + type + "': The factory is registered as a singleton factory but a new instance was requested.");
				}
			}

			// Get passes requireSingleton, so it only ever returns instances from singleton
			// registrations.
			if (requireSingleton && !factory.IsSingleton)
			{
				if (!throwExceptionIfNotFound)
				{
					return null;
				}

				throw new FactoryException(SR.RegisteredFactoryIsNotASingletonFactory(type.FullName));
			}

			return factory.Create();
		}

		private void NotifyTypeCreated(Type type, object obj)
		{
			IWhenCreatingEntry entry;

			if (_whenCreatingEntries != null && _whenCreatingEntries.TryGetValue(type, out entry))
			{
				entry.Invoke(obj);
			}

			// Every composed factory is notified, independent or not, so its WhenCreating handlers
			// see instances built here.
			if (_composedFactories.Count > 0)
			{
				for (int i = 0; i < _composedFactories.Count; i++)
				{
					_composedFactories[i].Factory.NotifyTypeCreated(type, obj);
				}
			}
		}

		private Delegate GetCreateFunction(Type functionType)
		{
			var typeArgs = functionType.GetGenericArguments();
			// Picks the helper by generic arity. The last type argument is the result type, so
			// Func<T> has one argument and maps to index 0 (CreateFunction), and Func<int, string,
			// Foo> has three and maps to index 2 (CreateFunctionWith2<int, string, Foo>). The
			// resulting delegate calls back into this container each time it is invoked.
			return Delegate.CreateDelegate(functionType, this, _CreateFactoryWithMethods[typeArgs.Length - 1].MakeGenericMethod(typeArgs));
		}

		[UsedImplicitly]
		private T CreateFunction<T>()
		{
			return Create<T>();
		}

		[UsedImplicitly]
		private T CreateFunctionWith1<T1, T>(T1 t1)
		{
			return CreateWith<T>(t1);
		}

		[UsedImplicitly]
		private T CreateFunctionWith2<T1, T2, T>(T1 t1, T2 t2)
		{
			return CreateWith<T>(t1, t2);
		}

		[UsedImplicitly]
		private T CreateFunctionWith3<T1, T2, T3, T>(T1 t1, T2 t2, T3 t3)
		{
			return CreateWith<T>(t1, t2, t3);
		}

		[UsedImplicitly]
		private T CreateFunctionWith4<T1, T2, T3, T4, T>(T1 t1, T2 t2, T3 t3, T4 t4)
		{
			return CreateWith<T>(t1, t2, t3, t4);
		}

		private bool TryGetFactory<T>(out IDependencyFactory<object> factory)
		{
			return _factories.TryGetValue(typeof(T), out factory);
		}

		private void ReplaceWithSingleton<T>(Type ofType, T instance) where T : class
		{
			_factories[ofType] = new SingletonFactory<T>(instance);
		}
	}
}
