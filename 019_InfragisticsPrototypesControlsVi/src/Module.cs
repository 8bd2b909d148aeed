using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Controls.Views.Bindings.Converters;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Registers the converters that the bindings between the model and the controls use.
    /// </summary>
    public class Module
    {
        private static bool _registered;

        public static void RegisterModule(DependenciesFactory factory)
        {
            // The converter catalog is static: register once per application.
            if (!_registered)
            {
                _registered = true;
                Catalog.RegisterBasicConverters();
            }
        }

        /// <summary>
        /// The player needs the same converters to render a prototype.
        /// </summary>
        public static void RegisterModuleForPlayer(DependenciesFactory factory)
        {
            RegisterModule(factory);
        }
    }
}
