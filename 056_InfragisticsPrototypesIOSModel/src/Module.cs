/*
 * Registers this model's assembly with the data type catalog. The static RegisterModule entry
 * point forwards to one shared instance, whose Register calls RegisterDataMigration to pass the
 * catalog the assembly containing Module.
 */
namespace Infragistics.Prototypes.IOS.Model
{
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Adapters;

    public class Module
    {
		#region Instance

		/// <summary>
		/// Created once, when the type is initialized, and shared by every RegisterModule call.
		/// </summary>
		private static readonly Module _Instance = new Module();

		#endregion Instance

		#region RegisterModule

		public static void RegisterModule(DependenciesFactory factory)
		{
			Module._Instance.Register(factory);
		}

		#endregion RegisterModule

		#region Custom/utility

		public void Register(DependenciesFactory factory)
		{
			RegisterDataMigration();
		}

		#endregion Custom/utility



		#region Data Migration Registration

		public static void RegisterDataMigration()
		{
			Infragistics.Models.Data.DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);
		}

		#endregion Data Migration Registration
	}
}
