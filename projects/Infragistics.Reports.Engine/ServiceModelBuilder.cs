/*
 * Builds the engine's service model from a configuration. First an optional "systemDpi" setting is
 * applied. Then the MEF catalogs, discoverer, resolver and manager are created in that order, each
 * wrapped by the one after it. They are preconfigured without overwrite, so instances already
 * placed in the configuration are kept. The configuration and every preconfigured service are then
 * registered with the manager. For a first-time session the page count is reset to zero.
 */
namespace Infragistics.Reports.Engine
{
    using Infragistics.Reports.Logging;
    using Infragistics.Reports.Client;

	internal static class ServiceModelBuilder
	{
		public static IServiceModelManager Setup(IServiceModelConfiguration configuration)
		{
            double systemDpi;
            // Parsed with the current culture's number format; a missing or unparsable value
            // leaves the DPI unchanged.
            if (configuration.Settings != null && configuration.Settings.ContainsKey("systemDpi") && double.TryParse(configuration.Settings["systemDpi"], out systemDpi))
                DpiProvider.Instance.SystemDpi = systemDpi;
            
            
            // With overwrite false, an existing instance of the same service type wins, and the
            // returned instance is the one actually used.
            IMefCatalogs mefCatalogs = configuration.PreconfigureService<IMefCatalogs>(new MefCatalogs(configuration.ReportAssembly), false);
            IServiceModelDiscoverer serviceDiscover = configuration.PreconfigureService<IServiceModelDiscoverer>(new ServiceModelMefDiscoverer(mefCatalogs), false);
            IServiceModelResolver serviceResolver = configuration.PreconfigureService<IServiceModelResolver>(new ServiceModelResolver(configuration, serviceDiscover), false);
            IServiceModelManager serviceModel = configuration.PreconfigureService<IServiceModelManager>(new ServiceModelManager(serviceResolver), false);

			serviceModel.RegisterService(configuration);
			// Discovery is initialized only after the manager exists, because the discoverer
			// exports the manager into its MEF container.
			serviceDiscover.Initialize(serviceModel);

			// This includes the four services preconfigured above, so they become available
			// through the manager.
			foreach (var item in configuration.PreconfiguredServices.Keys)
				serviceModel.RegisterService(configuration.PreconfiguredServices[item], item);

            // IsFirstTime is true when no session restore is required.
            if (configuration.IsFirstTime)
            {
                serviceModel.GetService<IPagesManager, IServiceModelManager>().TotalPages = 0;
            }

			return serviceModel;
		}
    }
}
