/*
 * Holds the column names of an XMLA catalogs schema rowset as string constants.
 */
namespace Infragistics.Olap.Xmla.Core.DbSchema
{
	internal class CatalogConstants
	{
		public const string CatalogName = "CATALOG_NAME";
		public const string Description = "DESCRIPTION";
		public const string Roles = "ROLES";
		public const string DateModified = "DATE_MODIFIED";
	}
}
