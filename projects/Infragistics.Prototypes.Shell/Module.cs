using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell
{
	/// <summary>
	/// This is the module that registers the resources for this assembly.
	/// </summary>
	public class Module : IModule
	{
		/// <summary>
		/// The static instance of this module.
		/// </summary>
		private static readonly Module _Instance = new Module();
		
		/// <summary>
		/// This method can be invoked to register this module with the Injection container.
		/// </summary>
		/// <param name="factory"></param>
		public static void RegisterModule(DependenciesFactory factory)
		{
			// Every static registration goes through the one shared instance, so the resource
			// registry always receives the same owner object.
			_Instance.Register(factory);
		}
		
		public void Register(DependenciesFactory factory)
		{
			factory.Get<ResourceRegistry>().Register(this, "themes/Styles.xaml");
		}
	}
}
