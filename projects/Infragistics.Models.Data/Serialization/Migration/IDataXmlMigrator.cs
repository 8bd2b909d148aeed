/*
 * Base migrator contract naming the type it handles and its source and target versions.
 */
namespace Infragistics.Models.Data.Serialization.Migration
{
	public interface IDataXmlMigrator
	{
		string TypeName { get; }
		string SourceVersion { get; }
		string TargetVersion { get; }

	}
}
