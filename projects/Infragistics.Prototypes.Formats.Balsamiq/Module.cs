/*
 * Registers the Balsamiq reader with the format services, giving it image and environment services
 * from the dependency factory and the default top-left positioning. The static entry point
 * delegates to one shared module instance.
 */
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class Module : IModule
    {
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        private static readonly Module _Instance = new Module();

        public void Register(DependenciesFactory factory)
        {
            factory.Get<IFormatServices>().Register(new BalsamiqReader(factory.Get<IImageServices>(), factory.Get<IEnvironmentServices>(), new MockupPositioning()));
        }
    }
}
