using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 17 to 18.
    /// </summary>
    public class Page17To18 : IDataXmlDomMigrator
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
            get { return "17"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "18"; }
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
            // The document is rewritten in place.
            this.MigrateAutoRevertEventPropertyToUseEventCommandPropertySerialization(source);
            return source;
        }

        private void MigrateAutoRevertEventPropertyToUseEventCommandPropertySerialization(Xml.XDocument source)
        {
            Xml.XNamespace ns = "http://prototypes.infragistics.com/";

            // Only these two command names have their AutoRevertEvent rewritten.
            Xml.XName[] autoRevertCommands = new Xml.XName[] { 
                ns + "CommandNext", 
                ns + "CommandSwitchTo" 
            };

            // Valid operations include: 
            // <Add/>
            // <Set/>
            // <Remove/>
            Xml.XName[] operations = new Xml.XName[] { 
                ns + "Set", 
                ns + "Add", 
                ns + "Remove" 
            };

            // create a map of all elements with Ids, mapping their Id attributes to their names
            Dictionary<string, string> idMap = new Dictionary<string, string>();
            // Duplicate Ids resolve to the element that appears last in document order. Prefixed
            // names are stored as "prefix:Name".
            foreach (Xml.XElement element in source.Descendants())
            {
                Xml.XAttribute idAttr = element.Attribute("Id");
                if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value))
                {
                    string prefix = element.GetPrefixOfNamespace(element.Name.Namespace);
                    idMap[idAttr.Value] = String.IsNullOrEmpty(prefix) ? element.Name.LocalName : prefix + ":" + element.Name.LocalName;
                }
            }

            // Iterate on all autorevertable commands that have an AutoRevertEvent value.
            // If the command's owner can be found in the id map, the owner's element name is prepended to the value;
            // otherwise the AutoRevertEvent is removed.
            foreach (Xml.XElement element in source.Descendants())
            {
                // Array.IndexOf compares XName instances. XNames are atomized, so equal names
                // compare equal.
                if (Array.IndexOf(autoRevertCommands, element.Name) != -1)
                {
                    Xml.XAttribute autoRevertEventProperty = element.Attribute("AutoRevertEvent");
                    if (autoRevertEventProperty != null && !string.IsNullOrEmpty(autoRevertEventProperty.Value))
                    {
                        // A null owner id, or an id missing from the map, removes the attribute
                        // instead of rewriting it.
                        string commandElementOwnerLocalId = this.GetOwnerId(element, operations);
                        string elementName;
                        if (commandElementOwnerLocalId != null && idMap.TryGetValue(commandElementOwnerLocalId, out elementName))
                        {
                            // Prepend the owner's element name e.g. Click => Button.Click
                            autoRevertEventProperty.SetValue(elementName + '.' + autoRevertEventProperty.Value);
                        }
                        else
                        {
                            // The owner could not be found, so drop the AutoRevertEvent
                            autoRevertEventProperty.Remove();
                        }
                    }
                }
            }
        }

        // This method finds the owner element id of an indirectly associated element by walking up its ancestors
        // until it finds an operation with a Target or another element with an Id.
        private string GetOwnerId(Xml.XElement element, Xml.XName[] operations)
        {
            // The walk starts at the command's parent, so an Id on the command itself is not
            // taken as its owner.
            Xml.XElement commandOwner = element.Parent;
            while (commandOwner != null)
            {
                // Set, Add and Remove name their owner through Target. Any other element names it
                // through Id. An operation without a Target is passed over and the search
                // continues at its parent.
                if (Array.IndexOf(operations, commandOwner.Name) != -1)
                {
                    Xml.XAttribute targetAttr = commandOwner.Attribute("Target");
                    if (targetAttr != null)
                    {
                        return this.GetLocalId(targetAttr.Value);
                    }
                }
                else
                {
                    Xml.XAttribute targetAttr = commandOwner.Attribute("Id");
                    if (targetAttr != null)
                    {
                        return this.GetLocalId(targetAttr.Value);
                    }
                }
 
                // try parent and continue on looking for an Id
                commandOwner = commandOwner.Parent;
            }
            // no owner found
            return null;
        }

        // Get the leafy part of a valid xml descriptor that uses "."(dots) as section delimiters.
        // e.g. "Page.Scenes.Scene.button" => "button", "button" => "button"
        private string GetLocalId(string id)
        {
            // "a.b.c" gives "c". A trailing dot gives an empty string.
            int nameIndex = id.LastIndexOf('.');
            if (nameIndex != -1)
            {
                return id.Substring(nameIndex + 1);
            }

            // No section delimiters; return original
            return id;
        }
    }
}
