/*
 * Enumerates migration error outcomes; None is the default zero value.
 */
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Serialization.Migration
{
	public enum MigrationError
	{
		None,
		NoAvailableMigrationPath,
	}
}
