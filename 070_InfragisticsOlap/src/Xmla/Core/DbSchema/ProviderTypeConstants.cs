/*
 * Declares an internal class in the DbSchema namespace with no members.
 */
namespace Infragistics.Olap.Xmla.Core.DbSchema
{
	internal class ProviderTypeConstants
	{
	}
}
