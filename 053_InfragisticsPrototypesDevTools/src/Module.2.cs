/*
 * Registers DevServices and Tools with a dependencies factory and adds the registered Tools
 * instance to the bottom extension panel. The static RegisterModule delegates to one shared Module
 * instance.
 */
namespace Infragistics.Prototypes.DevTools
{
	using Infragistics.Models.Data.Adapters;
	using Infragistics.Prototypes.Services;

	public class Module
	{
		public static void RegisterModule(DependenciesFactory factory)
		{
			_Instance.Register(factory);
		}

		public void Register(DependenciesFactory factory)
		{
			factory.Register<DevServices>();

			var tools = factory.Register<Tools>();

			// The value returned by registering Tools is the instance placed in the bottom panel's
			// children.
			var panel = factory.Get<IExtensionPanels>().BottomPanel;

			panel.Children.Add(tools);
		}

		private static readonly Module _Instance = new Module();
	}
}
