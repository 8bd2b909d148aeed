/*
 * Migrator contract that maps a source XmlReader to a migrated XmlReader, given a document
 * provider.
 */
using System.Xml;


namespace Infragistics.Models.Data.Serialization.Migration
{
	public interface IDataXmlReaderMigrator : IDataXmlMigrator
	{
		XmlReader Migrate(XmlReader source, IDataDocumentProvider provider);
	}
}
