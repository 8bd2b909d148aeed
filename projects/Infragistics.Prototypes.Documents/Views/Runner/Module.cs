/*
 * Registers the SR resource manager under the key SRViewsRunner with the ResourceManagerRegistry
 * taken from the factory; RegisterModule forwards to one shared static instance.
 */
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes;

namespace Infragistics.Prototypes.Documents.Views.Runner
{
	public class Module : IModule
	{
		static readonly Module _Instance = new Module();
		public static void RegisterModule(DependenciesFactory factory)
		{
			_Instance.Register(factory);
		}

		#region IModule Members

		public void Register(DependenciesFactory factory)
		{
			factory.Get<ResourceManagerRegistry>().Register("SRViewsRunner",
				global::Infragistics.Prototypes.Documents.Views.Runner.SR.ResourceManager);
		}
		#endregion
	}
}
