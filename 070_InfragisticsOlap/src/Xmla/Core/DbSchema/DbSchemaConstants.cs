/*
 * Holds the names of the XMLA schema rowsets for catalogs, columns, tables and provider types as
 * string constants.
 */
namespace Infragistics.Olap.Xmla.Core.DbSchema
{
	internal class DbSchemaConstants
	{
		public const string Catalogs = "DBSCHEMA_CATALOGS";
		public const string Columns = "DBSCHEMA_COLUMNS";
		public const string Tables = "DBSCHEMA_TABLES";		
		public const string ProviderTypes = "DBSCHEMA_PROVIDER_TYPES";		
	}
}
