/*
 * Upgrades Page documents from version 9 to 10 by editing the XDocument in place and returning it.
 * Each Container whose immediate parent element is a ContainerBox, TabItem or OutlookBarItem gets
 * ClipToContainer set to "True"; every other container is left as it was.
 */
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page9To10 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "9"; } }
        public string TargetVersion { get { return "10"; } }

        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace defaultNamespace = "http://prototypes.infragistics.com/";

            XName containerName = defaultNamespace + "Container";

            // Go through all containers.
            XElement[] containers = source.Descendants(containerName).ToArray();

            ISet<XName> clipParents = new HashSet<XName>();
            clipParents.Add(defaultNamespace + "ContainerBox");
            clipParents.Add(defaultNamespace + "TabItem");
            clipParents.Add(defaultNamespace + "OutlookBarItem");

            foreach (var container in containers)
            {
                // Only the direct parent's name is tested, so a Container nested inside another
                // Container within a TabItem is not marked.
                if (clipParents.Contains(container.Parent.Name))
                {
                    // SetAttributeValue overwrites any existing ClipToContainer value rather than
                    // adding a second attribute.
                    container.SetAttributeValue("ClipToContainer", "True");
                }
            }

            return source;
        }
        #endregion IDataXmlDomMigrator Members
    }
}
