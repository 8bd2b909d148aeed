namespace Infragistics.Prototypes.Services
{
    using System;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.Prototypes.Model;

    /// <summary>
    /// Tailors <see cref="DependenciesFactory"/> to the needs of document designers.
    /// </summary>
    public class DocumentDesignerDependencies
    {
        private readonly DocumentType _documentType;
        private readonly DependenciesFactory _factory;
        private readonly AdapterRegistry _adapterRegistry;
        private readonly System.Collections.Generic.List<Type> _services = new System.Collections.Generic.List<Type>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentDesignerDependencies"/> class.
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="factory"></param>
        /// <param name="adapterRegistry"></param>
        public DocumentDesignerDependencies(DocumentType documentType, DependenciesFactory factory, AdapterRegistry adapterRegistry)
        {
            this._documentType = documentType;
            this._factory = factory;
            this._adapterRegistry = adapterRegistry;
        }

        /// <summary>
        /// Gets the document type.
        /// </summary>
        /// <value>The document type.</value>
        public DocumentType DocumentType
        {
            get
            {
                return this._documentType;
            }
        }

        /// <summary>
        /// Called by the designers once their surface is set up. Every binding and adaptation made
        /// through this class goes straight to the shared factory and adapter registry when it is
        /// made (the WhenCreating initializers run as this instance is created); what is left is to
        /// create the services registered with RegisterService, in the order they were registered.
        /// </summary>
        public void InitializeServices()
        {
            foreach (var type in this._services)
            {
                this._factory.Get(type);
            }
        }

        /// <summary>
        /// Registers a service the designer creates, through the factory, once its surface is set up.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        public void RegisterService<T>() where T : class
        {
            if (!this._services.Contains(typeof(T)))
            {
                this._services.Add(typeof(T));
            }
        }

        /// <summary>
        /// Binds to an instance.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="instance">The instance.</param>
        public void Bind<T>(T instance) where T : class
        {
            // Every binding forwards to the shared factory, so bindings made here are visible to
            // anything else that uses that factory.
            this._factory.Bind<T>(instance);
        }

        /// <summary>
        /// Binds to a provider identified by the specified name.
        /// </summary>
        /// <param name="name">The name of the provider.</param>
        /// <returns></returns>
        public DependenciesFactory.NamedBinding Bind(string name)
        {
            // Returns the factory's binding object so the caller can complete the named binding
            // fluently.
            return this._factory.Bind(name);
        }

        /// <summary>
        /// Binds to the specified type.
        /// </summary>
        /// <typeparam name="TFrom">The type to bind to.</typeparam>
        /// <returns></returns>
        public DependenciesFactory.Binding<TFrom> Bind<TFrom>() where TFrom : class
        {
            return this._factory.Bind<TFrom>();
        }

        /// <summary>
        /// Defines actions to be executed when instances of <typeparamref name="T"/>
        /// have been created.<br />The actions are invoked in the same order as they were registered.
        /// </summary>
        /// <typeparam name="T">The type of instance to act on.</typeparam>
        /// <param name="initializer">The action to execute.</param>
        public void WhenCreating<T>(Action<T> initializer) where T : class
        {
            // Initializers run in registration order, so register later ones knowing earlier
            // actions have already run.
            this._factory.WhenCreating<T>(initializer);
        }

        /// <summary>
        /// Adapts objects the specified source.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        public IAdapted<TSource> Adapt<TSource>() where TSource : class
        {
            // Adaptation goes to the adapter registry, not the dependency factory, so adapters are
            // not affected by the bindings above.
            return this._adapterRegistry.Adapt<TSource>();
        }
    }
}
