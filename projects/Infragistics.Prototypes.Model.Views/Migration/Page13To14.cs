using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.UX;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 13 to 14.
    /// </summary>
    public class Page13To14 : IDataXmlDomMigrator
    {
        /// <summary>
        /// Gets the name of the type for which this migrator can migrate xml.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        /// <summary>
        /// Gets the supported version of the data xml.
        /// </summary>
        /// <value>The source version.</value>
        public string SourceVersion
        {
            get { return "13"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "14"; }
        }

        /// <summary>
        /// Performs the migration of data xml.
        /// </summary>
        /// <param name="source">The xml document with data provided.</param>
        /// <param name="provider">Additional data about the containing document; may be <c>null</c>.</param>
        /// <returns>
        /// Returns the migrated xml document. The method may return the same document that it was provided if no changes were performed as part of the migration.
        /// </returns>
        public Xml.XDocument Migrate(Xml.XDocument source, IDataDocumentProvider provider)
        {
            // We need to do two bits of migration.
            // First we need to unwrap all <Set.Item> elements.
            MigrateSetHandlerToAddHandler(source);
            // Now fix up any property specifiers 
            MigrateOperationPropertyFormat(source);

            return source;
        }

        private void MigrateOperationPropertyFormat(Xml.XDocument source)
        {
            // The general flow for this migration is:
            // First create a map of ElementId => ElementName by walking all the elements.
            // Then iterate on all Set/Add/Remove elements in Page.Scenes.Scene.KeyFrame elements
            // prepending the property name with the target element's name.
            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            // When two elements share an Id, the later one in document order wins.
            Dictionary<string, string> idMap = new Dictionary<string, string>();
            foreach (Xml.XElement element in source.Descendants())
            {
                Xml.XAttribute idAttr = element.Attribute("Id");
                if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value))
                {
                    string prefix = element.GetPrefixOfNamespace(element.Name.Namespace);
                    // A prefixed element is stored as "prefix:LocalName", e.g. "ui:Button".
                    // Otherwise only the local name is stored.
                    idMap[idAttr.Value] = String.IsNullOrEmpty(prefix) ? element.Name.LocalName : prefix + ":" + element.Name.LocalName;
                }
            }

            Xml.XElement page = source.Element(ns + "Page");
            // Scenes may be serialized either as the property element Page.Scenes or as a plain
            // Scenes element.
            Xml.XElement scenes = page.Element(ns + "Page.Scenes") ?? page.Element(ns + "Scenes");

             foreach (Xml.XElement scene in scenes.Elements(ns + "Scene"))
             {
                 foreach (Xml.XElement keyFrame in scene.Elements(ns + "KeyFrame"))
                 {
                     // The selection is copied to an array because elements are removed inside the
                     // loop.
                     foreach (Xml.XElement element in keyFrame.Elements(ns + "Set").Union(keyFrame.Elements(ns + "Add")).Union(keyFrame.Elements(ns + "Remove")).ToArray())
                     {
                         Xml.XAttribute targetAttr = element.Attribute("Target");
                         Xml.XAttribute propertyAttr = element.Attribute("Property");
                         
                         // If we do not find a '.' in the Property value it's the old format where the property name did not include
                         // the target element. 
                         if (propertyAttr != null && !String.IsNullOrEmpty(propertyAttr.Value) && !propertyAttr.Value.Contains('.')) {
                             // For "Page.Scenes.Scene.button1" the local id is "button1". Without
                             // a dot, LastIndexOf returns -1, the index becomes 0 and the whole
                             // value is used.
                             int index = targetAttr.Value.LastIndexOf('.') + 1;
                             string localId = targetAttr.Value.Substring(index);

                             string tagName;
                             if (idMap.TryGetValue(localId, out tagName)) {
                                 // Special case: if it's a Content/Children property we need to change it to extend over the root panel element
                                 if (tagName == "Content" && propertyAttr.Value == "Children") {
                                     element.SetAttributeValue("Property", "Container." + propertyAttr.Value);
                                 } else {
                                     element.SetAttributeValue("Property", tagName + "." + propertyAttr.Value);
                                 }
                             }
                             else {
                                 // This is clearly an invalid property descriptor (the target no longer exists)
                                 // so just remove it
                                 element.Remove();
                             }
                         }
                     }
                 }
             }
           
        }

        private void MigrateSetHandlerToAddHandler(Xml.XDocument source)
        {
            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            // Only Set operations whose Property is one of these event names become Add or Remove
            // operations. Duplicate entries collapse in the set.
            HashSet<string> eventPropertyNames = new HashSet<string>{
                    "Click",
                    "DoubleClick",
                    "MouseOver",
                    "MouseOut",
                    "SceneApplied",
                    "SceneApplied",
                    "Checked",
                    "Unchecked",
                    "DropOverItem",
                    "DropOverControl",
                    "TextChanged",
                    "ItemDoubleClick",
                    "TextChanged",
                    "TextEmpty",
                    "GotFocus",
                    "LostFocus",
                    "KeyDown",
                    "ItemExpanded",
                    "ItemCollapsed"
                };

            Xml.XElement page = source.Element(ns + "Page");

            Xml.XElement scenes = page.Element(ns + "Page.Scenes") ?? page.Element(ns + "Scenes");
            foreach (Xml.XElement scene in scenes.Elements(ns + "Scene"))
            {
                foreach (Xml.XElement keyFrame in scene.Elements(ns + "KeyFrame"))
                {
                    // The selection is copied to an array because the Set elements are removed and
                    // new elements are inserted into the same keyframe.
                    foreach (Xml.XElement element in keyFrame.Elements(ns + "Set").ToArray())
                    {
                        Xml.XAttribute targetAttr = element.Attribute("Target");
                        Xml.XAttribute propertyAttr = element.Attribute("Property");
                        if (propertyAttr != null && eventPropertyNames.Contains(propertyAttr.Value))
                        {
                            // The Set element is detached first but keeps its children, so its
                            // value can still be read below.
                            element.Remove();
                            
                            // The value is looked up in order: Set.Value, then Value, then the
                            // Set's first child. Only the first child found is used.
                            Xml.XElement value = element.Element(ns + "Set.Value") ?? element.Element(ns + "Value");
                            if (value == null)
                            {
                                value = element.Elements().FirstOrDefault();
                            }
                            else
                            {
                                value = value.Elements().FirstOrDefault();
                            }

                            // A CommandList is unwrapped: each of its commands gets an Add of its own.
                            Xml.XElement[] commands = { value };
                            if (value != null && value.Name == ns + "CommandList")
                            {
                                commands = value.Elements().ToArray();
                                value = commands.FirstOrDefault();
                            }

                            if (value != null)
                            {
                                // Each new Add is inserted at the front of the keyframe, last command
                                // first, so the Adds keep the list's order. The loop works on a
                                // snapshot, so the new elements are not visited again.
                                foreach (Xml.XElement command in commands.Reverse())
                                {
                                    command.Remove();
                                    Xml.XElement addElement = new Xml.XElement(ns + "Add");
                                    addElement.SetAttributeValue("Property", propertyAttr.Value);
                                    addElement.SetAttributeValue("Target", targetAttr.Value);
                                    addElement.AddFirst(new Xml.XElement(ns + "Add.Item", command));
                                    keyFrame.AddFirst(addElement);
                                }
                            }
                            else
                            {
                                // A Set with no value becomes a Remove whose item is AnyValue.
                                Xml.XElement removeElement = new Xml.XElement(ns + "Remove");
                                removeElement.SetAttributeValue("Property", propertyAttr.Value);
                                removeElement.SetAttributeValue("Target", targetAttr.Value);
                                removeElement.AddFirst(new Xml.XElement(ns + "Remove.Item", new Xml.XElement(ns + "AnyValue")));
                                keyFrame.AddFirst(removeElement);
                            }
                        }
                    }
                }
            }
        }
    }
}
