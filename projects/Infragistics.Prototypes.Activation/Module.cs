/*
 * Picks the feature set once, at registration: a free license gets LiteFeatures, otherwise
 * ProFeatures built from the license's current version, and that choice becomes the current
 * features.
 */
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Activation
{
	public class Module
	{
		private static readonly Module _Instance = new Module();

		public static void RegisterModule(DependenciesFactory factory)
		{
			_Instance.Register(factory);
		}

		public void Register(DependenciesFactory factory)
		{
			IFeatures features;
			ILicenseManager licenseManager = factory.Get<ILicenseManager>();

			if (licenseManager.IsFree)
				features = new LiteFeatures();
			else
				features = new ProFeatures(licenseManager.CurrentIndigoVersion);
			Features.SetCurrent(features);
		}
	}
}
