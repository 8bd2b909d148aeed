/*
 * Migrator contract that turns a source XDocument into a migrated one, given a document provider.
 */
using System.Xml.Linq;


namespace Infragistics.Models.Data.Serialization.Migration
{
	public interface IDataXmlDomMigrator : IDataXmlMigrator
	{
		XDocument Migrate(XDocument source, IDataDocumentProvider provider);
	}
}
