/*
 * Upgrades page XML from version 4 to 5 with no edits: Migrate hands back the very document it
 * receives, so this step differs from its neighbours only in its version strings.
 */
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page4To5 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "4"; } }
        public string TargetVersion { get { return "5"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {

            return source;
        }

        #endregion
    }
}
