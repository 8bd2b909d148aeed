/*
 * Registers this assembly's theme resource dictionary with the ResourceRegistry obtained from the
 * dependency factory, passing the module instance along with the relative path. The static
 * RegisterModule forwards to one shared instance, so direct initialization and the IModule path
 * run the same Register.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Controls.Design.Commons
{
    public class Module : IModule
    {
        private static readonly Module _Instance = new Module();

        /// <summary>
        /// Static method intended for use when directly initializing a module.
        /// </summary>
        public static void RegisterModule(Infragistics.Models.Data.Adapters.DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        public void Register(DependenciesFactory factory)
        {
            var registry = factory.Get<ResourceRegistry>();

            registry.Register(this, "themes/Flat.ColorsAndBrushes.xaml");
        }
    }
}
