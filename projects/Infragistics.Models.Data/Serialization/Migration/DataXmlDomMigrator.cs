/*
 * Base class for migration steps that edit a whole XDocument. DataMigrationManager loads the
 * streamed input into a document before it calls any step of this kind.
 */
using System.Xml.Linq;

namespace Infragistics.Models.Data.Serialization.Migration
{
    public abstract class DataXmlDomMigrator : IDataXmlDomMigrator
	{
        protected DataXmlDomMigrator(string typeName, string sourceVersion, string targetVersion)
        {
            TypeName = typeName;
            SourceVersion = sourceVersion;
            TargetVersion = targetVersion;
        }

        public string SourceVersion { get; private set; }
        public string TargetVersion { get; private set; }
        public string TypeName { get; private set; }
        public abstract XDocument Migrate(XDocument source, IDataDocumentProvider provider);
	}
}
