/*
 * Hooks this assembly into the shared data migration registry. A static entry point forwards the
 * DependenciesFactory to one shared Module instance, whose Register then adds the Page version 24
 * to 25 migrator.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data.Serialization;
using System.Security.Permissions;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.IOS.Model.Migration;

namespace Infragistics.Prototypes.IOS.Model
{
    public class Module
    {
        /// <summary>
        /// Created during type initialization, so RegisterModule needs no setup call first.
        /// </summary>
        static readonly Module _Instance = new Module();
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }
        public void Register(DependenciesFactory factory)
        {
            
                
            RegisterDataMigration();
        }

        /// <summary>
        /// Static, so the migrator can be registered without a Module instance or a factory.
        /// </summary>
        public static void RegisterDataMigration()
        {
            DataMigration.Register(new Page24To25());
        }



    }
}
