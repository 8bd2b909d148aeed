using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page7To8 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "7"; } }
        public string TargetVersion { get { return "8"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace pageNS = "http://prototypes.infragistics.com/";

            IEnumerable<XElement> trees = source.Descendants(pageNS + "Tree");

            foreach (var tree in trees)
            {
                // The attribute is removed even when it is empty; only a non-empty value is turned
                // into an Icon element.
                if (null != tree.Attribute("ItemsIcon"))
                {
                    string icon = tree.Attribute("ItemsIcon").Value;
                    tree.Attribute("ItemsIcon").Remove();

                    if (!string.IsNullOrEmpty(icon))
                    {
                        var iconElement = new XElement(pageNS + "Icon");
                        iconElement.SetAttributeValue("Path", icon);
                        // The wrapper name has no namespace, unlike the Icon inside it. This
                        // differs from the other page elements, which all use pageNS.
                        var treeItemsIconElement = new XElement("Tree.ItemsIcon");
                        treeItemsIconElement.Add(iconElement);
                        tree.Add(treeItemsIconElement);
                    }
                }

            }

            IEnumerable<XElement> treeItems = source.Descendants(pageNS + "TreeItem");

            // Tree items get the same conversion: an Icon attribute becomes a TreeItem.Icon
            // element with no namespace, holding an Icon whose Path is the old value.
            foreach (var treeItem in treeItems)
            {
                if (null != treeItem.Attribute("Icon"))
                {
                    string icon = treeItem.Attribute("Icon").Value;
                    treeItem.Attribute("Icon").Remove();
                    if (!string.IsNullOrEmpty(icon))
                    {
                        var iconElement = new XElement(pageNS + "Icon");
                        iconElement.SetAttributeValue("Path", icon);
                        var treeItemIconElement = new XElement("TreeItem.Icon");
                        treeItemIconElement.Add(iconElement);
                        treeItem.Add(treeItemIconElement);
                    }
                }

            }


            return source;
        }

        #endregion
    }
}
