/*
 * Registers this assembly's data types with the catalog and adds the Flow migrators through one
 * shared static instance.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Flows.Migration;
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Model.Flows
{
	public class Module
	{
		public static void RegisterModule( DependenciesFactory factory )
		{
			_Instance.Register( factory );
		}

		public void Register( DependenciesFactory factory )
		{
			DataTypeCatalog.RegisterAssembly( typeof( Module ).Assembly );

			// Migrators chain by version: empty to "1", then "1" to "2".
			DataMigration.Register( new Flow0To1() );
			DataMigration.Register( new Flow1To2() );
		}
		private static readonly Module _Instance = new Module();
	}
}
