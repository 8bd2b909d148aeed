/*
 * Registers the documents module: the static RegisterModule forwards to one shared instance, whose
 * Register configures the designer dependencies on the factory and then registers two theme
 * resource files with the ResourceRegistry it takes from that factory.
 */
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Tools;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Documents
{
    public class Module : IModule
    {
        private static readonly Module _Instance = new Module();

        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        public void Register(DependenciesFactory factory)
        {
            // Configured first, before the ResourceRegistry is taken from the factory.
            DesignersDependenciesFactory.Configure(factory);
            var resourceService = factory.Get<ResourceRegistry>();
            resourceService.Register(this, "themes/Styles.xaml");
            resourceService.Register(this, "themes/Adorners.snap.xaml");
        }
    }
}
