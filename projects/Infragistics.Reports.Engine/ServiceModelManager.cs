namespace Infragistics.Reports.Engine
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using Infragistics.Reports.Logging;

	// <summary>
	// This is the object used to access all services.
	// </summary>
	internal class ServiceModelManager : IServiceModelManager
	{
		/// <summary>
		/// One registry per manager. Services are created on demand through the resolver and cached
		/// here by requested type.
		/// </summary>
		private static readonly ILogger Logger = LogManager.GetLogger("Engine");
		private readonly IServiceModelResolver _serviceResolver;
		private readonly IDictionary<Type, IEngineService> _registeredServices = new Dictionary<Type, IEngineService>();
		
		// <summary>
		// Initializes a new instance of the  <see cref="ServiceModelManager"/> class.
		// </summary>
		// <param name="serviceResolver">A resolver to get services from system catagory.</param>
		internal ServiceModelManager(IServiceModelResolver serviceResolver)
		{
			_serviceResolver = serviceResolver;
		}

		// <summary>
		// Registers the specified service.
		// </summary>
		// <param name="engineService">The service to register.</param>
		// <param name="serviceType">The type of the service to register.</param>
		public void RegisterService(IEngineService engineService, Type serviceType)
		{
			engineService.NotNull("engineService");
			serviceType.NotNull("serviceType");
			
			// Rejects an instance that cannot be cast to the key type. A wrong entry would
			// otherwise fail later at the cast in GetService.
			if (!serviceType.IsInstanceOfType(engineService))
			{
				Logger.ErrorFormatted("[ServiceModelManager] Invalid service registration: [{0}] for [{1}]", engineService.GetType(), serviceType);
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Invalid service registration: [{0}] for [{1}]", engineService.GetType(), serviceType));
			}
			
			lock (_registeredServices)
			{
				Logger.InfoFormatted("[ServiceModelManager] Service registration: [{0}] for [{1}]", engineService.GetType().FullName, serviceType.FullName);
				// Registering again for the same type replaces the earlier instance without
				// disposing it.
				_registeredServices[serviceType] = engineService;
			}
		}

		// <summary>
		// Registers the specified service.
		// </summary>
		// <typeparam name="TService">The type of the service to register.</typeparam>
		// <param name="engineService">The service to register.</param>
		public void RegisterService<TService>(TService engineService) where TService : IEngineService
		{
			RegisterService(engineService, typeof(TService));
		}

		// <summary>
		// Gets the service for the specified consumer.
		// </summary>
		// <typeparam name="TService">The type of the service.</typeparam>
		// <typeparam name="TConsumer">The type of the consumer.</typeparam>
		// <returns>The service instance.</returns>
		public TService GetService<TService, TConsumer>() where TService : IEngineService
		{
			// Currently always passes, but the check stays ahead of the lookup so that consumer
			// rules can apply to every request.
			if (!ValidConsumer(typeof(TService), typeof(TConsumer)))
			{
				Logger.ErrorFormatted("[ServiceModelManager] No grants to access service: [{0}] from [{1}]", typeof(TService), typeof(TConsumer));
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "No grants to access service: [{0}] from [{1}]", typeof(TService), typeof(TConsumer)));
			}

			TService service;

			lock (_registeredServices)
			{
				// The whole check, resolve and register sequence runs under the lock, so two
				// threads asking for a missing service get one shared instance. The lock is
				// re-entrant, so the nested RegisterService call does not deadlock.
				if (!_registeredServices.ContainsKey(typeof(TService)))
				{
					if (!_serviceResolver.Resolve(out service))
					{
						Logger.ErrorFormatted("[ServiceModelManager] Unavailable service: [{0}]", typeof(TService));
						throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unavailable service: [{0}]", typeof(TService)));
					}

					RegisterService(service);
				}

                // Read back from the dictionary rather than returning the resolved value, so a
                // registration made while resolving takes precedence.
                service = (TService)_registeredServices[typeof(TService)];
				Logger.InfoFormatted("[ServiceModelManager] Service retrived: [{0}] for request [{1}] from [{2}]", service.GetType(), typeof(TService), typeof(TConsumer));
				return service;
			}
		}

        /// <summary>
        /// Runs without the lock. Only disposable instances are disposed, and then the cache is
        /// emptied, so a later GetService resolves new instances.
        /// </summary>
        public void Dispose()
        {
            // MEF returns some services that return true for IDisposable
            foreach (IDisposable service in _registeredServices.Values.OfType<IDisposable>())
                service.Dispose();

            _registeredServices.Clear();
        }

		private static Boolean ValidConsumer(Type serviceType, Type consumerType)
		{
			// All services can be used by all consumers. This may change.
			serviceType.NotNull("serviceType");
			consumerType.NotNull("consumerType");
			return true;
		}
	}
}
