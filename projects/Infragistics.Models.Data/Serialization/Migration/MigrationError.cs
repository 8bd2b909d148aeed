namespace Infragistics.Models.Data.Serialization.Migration
{
	public enum MigrationError
	{
		None = 0,
		/// <summary>
		/// No migrator path was found between the versions involved.
		/// </summary>
		NoAvailableMigrationPath = 1,
		// names the callers use when a document's version has no migration path here
		UnsupportedVersion = NoAvailableMigrationPath,
		UnsupportedDocumentVersion = NoAvailableMigrationPath,
		UnsupportErrorVersion = NoAvailableMigrationPath
	}
}
