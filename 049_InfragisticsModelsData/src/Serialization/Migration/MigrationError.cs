namespace Infragistics.Models.Data.Serialization.Migration
{
	public enum MigrationError
	{
		None = 0,
		/// <summary>
		/// No migrator path was found between the versions involved.
		/// </summary>
		NoAvailableMigrationPath = 1
	}
}
