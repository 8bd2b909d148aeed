using System.Windows;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Flows.Migration;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Flows
{
	/// <summary>
	/// Module for Flow contract initialization.
	/// </summary>
	public class Module
	{
		#region Fields

		/// <summary>
		/// A single shared instance is used, so RegisterModule can be called statically.
		/// </summary>
		private static readonly Module _Instance = new Module();

		#endregion

		#region Public methods

		/// <summary>
		/// Registers the module with <see cref="DependenciesFactory"/>.
		/// </summary>
		/// <param name="factory"><see cref="DependenciesFactory"/> to register with.</param>
		public static void RegisterModule(DependenciesFactory factory)
		{
			_Instance.Register(factory);
		}

		public void Register(DependenciesFactory factory)
		{
			// Both upgrade steps must be registered so that an unversioned file can be chained
			// through 1 up to the current version 2.
			DataMigration.Register(new Flow0To1());
			DataMigration.Register(new Flow1To2());
		}

		#endregion
	}
}
