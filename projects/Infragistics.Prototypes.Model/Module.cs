using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Migration;

namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Contains the registration logic for the data types introduced by this module.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// A single shared instance serves the static RegisterModule entry point.
        /// </summary>
        private static readonly Module _Instance = new Module();

        /// <summary>
        /// Registers the framework components introduced by this module.
        /// </summary>
        /// <param name="factory">The dependencies factory to register against.</param>
        public static void RegisterModule(DependenciesFactory factory)
		{
            _Instance.Register(factory);
		}

        /// <summary>
        /// Registers the framework components introduced by this module.
        /// </summary>
        /// <param name="factory">The dependencies factory to register against.</param>
        public void Register(DependenciesFactory factory)
        {
            // The factory is not used here. Registration covers only data types and migration
            // steps.
            RegisterDataMigration();
        }

        /// <summary>
        /// Registers the object model types introduced by this module for XML data migration.
        /// </summary>
        public static void RegisterDataMigration()
		{
			// Register types
			DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);

			// Using the model resources puts both types in the same assembly for the test code, allowing us
			// to test the register by namespace option.
			DataMigration.Register(new UserRoot1To2());
			// Each step's target version equals the next step's source, giving the UserRoot chain
			// 1→2→3→4→5.
			DataMigration.Register(new UserRoot2To3());
			DataMigration.Register(new UserRoot3To4());
			DataMigration.Register(new UserRoot4To5());

			// The Project chain runs ProjectTo1, then 1→2→3→4. Each target again matches the next
			// source.
			DataMigration.Register(new ProjectTo1());
			DataMigration.Register(new Project1To2());
			DataMigration.Register(new Project2To3());
			DataMigration.Register(new Project3To4());
            // SharedProject steps are keyed by their own XAML-style type name, so they form a
            // chain separate from Project.
            DataMigration.Register(new SharedProject1to2());
        }
	}
}
