/*
 * Discovers report loaders and data source providers through MEF and hands them out by interface
 * type. Each constructor builds a composition container over a catalog and composes a
 * RuntimeCollector, whose ImportMany properties receive lazily created exports. ResolveAll picks
 * the matching collector list, and Dispose releases the created providers, then the container,
 * then the catalogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

namespace Infragistics.Reports.Engine
{
	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IRuntimeServices))]
	internal class RuntimeServiceManager : IRuntimeServices, IEngineService
	{
		#region Private Members

		private readonly IMefCatalogs _mefCatalogs;
		private readonly CompositionContainer _container;
		private readonly RuntimeCollector _collector;

		#endregion // Private Members

		#region Constructor

		[ImportingConstructor]
		internal RuntimeServiceManager(IServiceModelManager serviceModel)
		{
			
			this._mefCatalogs = serviceModel.GetService<IMefCatalogs, IRuntimeServices>();
			// The report catalog comes from the catalogs service; the parameterless constructor
			// below uses the user catalog of a new MefCatalogs instead.
			this._container = new CompositionContainer(_mefCatalogs.ReportCatalog);
			this._collector = new RuntimeCollector();
			AttributedModelServices.ComposeParts(this._container, this._collector);
			
		}

		internal RuntimeServiceManager()
		{
			_mefCatalogs = new MefCatalogs(null);
			_container = new CompositionContainer(_mefCatalogs.UserCatalog);
			_collector = new RuntimeCollector();
			AttributedModelServices.ComposeParts(_container, _collector);
		}

		#endregion // Constructor

		#region Methods

		public IEnumerable<Lazy<T, TM>> ResolveAll<T, TM>()
		{
			// OfType keeps only entries whose Lazy type matches exactly, so TM must be
			// IDictionary<string, object> for resolvers or IReportDataSourceProviderCapabilities
			// for data sources; otherwise the result is empty.
			if (typeof(T) == typeof(IReportUriResolver))
			{
				return this._collector.ReportLoaderProviders.OfType<Lazy<T, TM>>();
			}
			if (typeof(T) == typeof(IReportDataSourceProvider))
			{
				return this._collector.DataSourceProviders.OfType<Lazy<T, TM>>();
			}
			// Any other service type gives an empty sequence.
			return Enumerable.Empty<Lazy<T, TM>>();
		}

		#endregion // Methods

		#region IDisposable Members

		public void Dispose()
		{
			// Providers are released before the container that created them is disposed, then the
			// catalogs it was built on.
			_collector.ReleaseProviders();
			_container.Dispose();
			_mefCatalogs.Dispose();
		}

		#endregion

		#region Private Classes

		internal class RuntimeCollector
		{
			#region Public Members

			[ImportMany]

			internal IEnumerable<Lazy<IReportUriResolver, IDictionary<string, object>>> ReportLoaderProviders { get; set; }

			[ImportMany]

			internal IEnumerable<Lazy<IReportDataSourceProvider, IReportDataSourceProviderCapabilities>> DataSourceProviders { get; set; }

			#endregion // Public Members

			#region Methods

			public void ReleaseProviders()
			{
				// Only values that were already created are disposed; checking IsValueCreated
				// avoids building a provider just to dispose it.
				foreach (var releasable in
					(from provider in ReportLoaderProviders where provider.IsValueCreated select provider.Value).OfType<IDisposable>())
				{
					releasable.Dispose();
				}

				foreach (var releasable in
					(from provider in DataSourceProviders where provider.IsValueCreated select provider.Value).OfType<IDisposable>())
				{
					releasable.Dispose();
				}
			}
			#endregion // Methods

		}

		#endregion // Private Classes
	}
}
