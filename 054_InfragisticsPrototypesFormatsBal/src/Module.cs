/*
 * Exposes a static entry point that forwards to one shared instance, whose registration adds this
 * assembly's types to the data type catalog.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;


namespace Infragistics.Prototypes.Formats.Balsamiq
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
            DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);
        }
    }
}
