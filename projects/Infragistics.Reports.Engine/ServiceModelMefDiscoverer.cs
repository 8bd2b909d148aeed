/*
 * Discovers engine services through MEF from the system catalog. Initialize exports the service
 * manager into the container and composes this object, which fills Services. Discover then filters
 * Services by the "ServiceType" metadata entry, so it needs Initialize to have run first.
 */
namespace Infragistics.Reports.Engine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel.Composition;
	using System.ComponentModel.Composition.Hosting;
	using System.Reflection;

	internal class ServiceModelMefDiscoverer : IServiceModelDiscoverer
	{
		private readonly CompositionContainer _container;

		[ImportMany]
		internal IEnumerable<Lazy<IEngineService, IDictionary<String, Object>>> Services { get; set; }

		internal ServiceModelMefDiscoverer(IMefCatalogs mefCatalogs)
		{
			// The container is built over the system catalog only and is disposed by Dispose.
			_container = new CompositionContainer(mefCatalogs.SystemCatalog);
		}

		public void Initialize(IServiceModelManager serviceModel)
		{
			try
			{
				// Exporting the manager first lets discovered parts import it during composition.
				_container.ComposeExportedValue(serviceModel);
				_container.ComposeParts(this);
			}
			catch (ReflectionTypeLoadException rtex)
			{
				// Without an inner exception, the original exception is rethrown unchanged.
				var ex = rtex.InnerException;
				if (ex == null)
					throw;
				// Rethrows the innermost cause, losing the outer stack trace. Without an inner
				// exception the original exception is rethrown.
				while (ex.InnerException != null)
					ex = ex.InnerException;

				throw ex;
			}
		}

		public IEnumerable<Lazy<T, IDictionary<String, Object>>> Discover<T>()
		{
			// Example: Discover<IPagesManager>() keeps only exports whose "ServiceType" metadata
			// equals typeof(IPagesManager). Each match is rewrapped so that its value is created,
			// and cast to T, only on first access.
			return Services
				.Where(s => s.Metadata.ContainsKey("ServiceType") && (Type)s.Metadata["ServiceType"] == typeof(T))
				.Select(s => new Lazy<T, IDictionary<String, Object>>(() => (T)(Object)s.Value, s.Metadata));
		}

		public void Dispose()
		{
			_container.Dispose();
		}
	}
}
