/*
 * Keeps one static Module instance and registers the five XML migrators with DataMigration.
 * RegisterModule forwards to that instance's Register, which calls the static
 * RegisterDataMigration.
 */
using System.Reflection;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Migration;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model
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
            RegisterDataMigration();
        }

        public static void RegisterDataMigration()
        {
            // The user-root steps from 1 through 4 are registered first. The project steps follow,
            // from unversioned to 1 and then to 2.
            DataMigration.Register(new UserRoot1To2());
            DataMigration.Register(new UserRoot2To3());
            DataMigration.Register(new UserRoot3To4());
            DataMigration.Register(new ProjectTo1());
            DataMigration.Register(new Project1To2());
        }
    }
}
