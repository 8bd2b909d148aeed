/*
 * Upgrades a user-root document from version 3 to 4 by adding a namespaced UsedVersion1 attribute,
 * set to true, on the root element; nothing else changes.
 */
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
    public class UserRoot3To4 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/UserRoot"; }
        }

        public string SourceVersion
        {
            get { return "3"; }
        }

        public string TargetVersion
        {
            get { return "4"; }
        }

        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace ns = "http://prototypes.infragistics.com/";
            // XElement.Add throws if the root already has an attribute with this name, so this
            // step expects it to be absent.
            source.Root.Add(new XAttribute(ns + "UsedVersion1", true));          
            return source;
        }
        #endregion       
    }
}
