using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Editors
{
    /// <summary>
    /// The view - editors integration module.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// A single shared instance backs the static RegisterModule entry point.
        /// </summary>
        private static readonly Module _Instance = new Module();

        /// <summary>
        /// Registers the module in the given dependencies factory.
        /// </summary>
        /// <param name="factory"></param>
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        /// <summary>
        /// Registers the module in the given dependencies factory.
        /// </summary>
        /// <param name="factory"></param>
        public void Register(DependenciesFactory factory)
        {
            // Registration makes this assembly's data types known to the catalog, so data
            // migration can resolve them when files are loaded.
            RegisterDataMigration();
        }

        /// <summary>
        /// Registers data types in the view model module.
        /// </summary>
        /// <remarks>
        /// Useful if the view model uses data migration to load files.
        /// </remarks>
        public static void RegisterDataMigration()
        {
            // At the very least the view assembly should be registered
            Models.Data.DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);
        }
    }
}
