/*
 * Upgrades page XML from version 7 to 8 by turning icon path strings held in attributes into
 * nested elements. On each Tree, the ItemsIcon attribute becomes a Tree.ItemsIcon child holding an
 * Icon whose Path is the old text. Each TreeItem's Icon attribute becomes a TreeItem.Icon child in
 * the same way.
 */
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
                // The attribute is removed whenever it is present, but a child element is added
                // only for a non-empty value, so an empty ItemsIcon simply disappears.
                if (null != tree.Attribute("ItemsIcon"))
                {
                    string icon = tree.Attribute("ItemsIcon").Value;
                    tree.Attribute("ItemsIcon").Remove();

                    if (!string.IsNullOrEmpty(icon))
                    {
                        var iconElement = new XElement(pageNS + "Icon");
                        iconElement.SetAttributeValue("Path", icon);
                        // The wrapper name uses pageNS, like the Icon inside it and the other
                        // page elements.
                        var treeItemsIconElement = new XElement(pageNS + "Tree.ItemsIcon");
                        treeItemsIconElement.Add(iconElement);
                        // Add appends the wrapper after the tree's existing children.
                        tree.Add(treeItemsIconElement);
                    }
                }

            }

            // All trees are converted before any tree item is visited. The new wrapper elements
            // are not TreeItem elements, so this pass never picks them up.
            IEnumerable<XElement> treeItems = source.Descendants(pageNS + "TreeItem");

            // Tree items get the same conversion: an Icon attribute becomes a TreeItem.Icon
            // element in pageNS, holding an Icon whose Path is the old value.
            foreach (var treeItem in treeItems)
            {
                if (null != treeItem.Attribute("Icon"))
                {
                    string icon = treeItem.Attribute("Icon").Value;
                    treeItem.Attribute("Icon").Remove();
                    // As with trees, an empty Icon value is dropped without adding a TreeItem.Icon
                    // element.
                    if (!string.IsNullOrEmpty(icon))
                    {
                        var iconElement = new XElement(pageNS + "Icon");
                        iconElement.SetAttributeValue("Path", icon);
                        var treeItemIconElement = new XElement(pageNS + "TreeItem.Icon");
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
