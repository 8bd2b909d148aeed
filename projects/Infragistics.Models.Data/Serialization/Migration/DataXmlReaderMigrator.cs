/*
 * Base class for migration steps that transform a streaming XmlReader into another reader.
 * DataMigrationManager passes a reader to these steps, recreating one from a document if needed.
 */
using System.Xml;

namespace Infragistics.Models.Data.Serialization.Migration
{
    public abstract class DataXmlReaderMigrator : IDataXmlReaderMigrator
    {
        protected DataXmlReaderMigrator(string typeName, string sourceVersion, string targetVersion)
        {
            TypeName = typeName;
            SourceVersion = sourceVersion;
            TargetVersion = targetVersion;
        }

        public string SourceVersion { get; private set; }
        public string TargetVersion { get; private set; }
        public string TypeName { get; private set; }
        public abstract XmlReader Migrate(XmlReader source, IDataDocumentProvider provider);
    }
}
