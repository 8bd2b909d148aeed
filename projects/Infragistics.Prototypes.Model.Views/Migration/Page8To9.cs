using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates a version 8 page document to version 9. Containers nested directly in another
    /// container are lifted out to replace the content of their nearest non-container ancestor, and
    /// scene references to the outer containers are redirected to the lifted ones.
    /// </summary>
    public class Page8To9 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "8"; } }
        public string TargetVersion { get { return "9"; } }

        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace defaultNamespace = "http://prototypes.infragistics.com/";

            XName containerName = defaultNamespace + "Container";

            // Go through all containers.
            XElement[] containers = source.Descendants(containerName).ToArray();

            // Find the containers nested directly in another container.
            var shallowContainers = new System.Collections.Generic.HashSet<XElement>();
            // A container whose only child is a Container acts as a shell around that child, so it
            // is not itself lifted even when nested.
            foreach (XElement container in containers)
            {
                // Skip containers whose only child is a single Container.
                if (container.Elements().Count() == 1 && 
                    container.Elements().Single().Name == containerName)
                {
                    continue;
                }

                // Parent is assumed non-null here, because every element returned by Descendants
                // of a document has a parent element.
                if (container.Parent.Name == containerName)
                {
                    shallowContainers.Add(container);
                }
            }

            var shellContainerids = new System.Collections.Generic.Dictionary<string, string>();

            foreach (XElement shallowContainer in shallowContainers)
            {
                // Every lifted container needs an Id attribute; without one, .Value throws a
                // NullReferenceException and the migration fails.
                string innerId = shallowContainer.Attribute("Id").Value;

                // This walks the ancestors of this container, so each enclosing container id maps
                // to this innerId.
                foreach (XElement ancestor in shallowContainer.Ancestors())
                {
                    // Is this a container
                    if (ancestor.Name == containerName)
                    {
                        // Yes.  Grab its id
                        string outerId = ancestor.Attribute("Id").Value;

                        // Remember this association.
                        shellContainerids.Add(outerId, innerId);
                    }
                    else
                    {
                        // The walk stops at the first non-container ancestor, so only the unbroken
                        // chain of containers directly enclosing this container is mapped.
                        break;
                    }
                }

                // Finally grab the first ancestor that is not a container.
                XElement ancestorContainer = shallowContainer.Ancestors().First(ancestor => ancestor.Name != containerName);

                // Remove this container from its parent.
                shallowContainer.Remove();

                //  Add this over its ancestor.
                ancestorContainer.ReplaceNodes(shallowContainer);
            }

            // Finally update the scenes to all point at the correct container.
            foreach (XAttribute instanceOfIdAttribute in source.Descendants(defaultNamespace + "KeyFrame").SelectMany(scene => scene.Elements()).SelectMany(element => element.Attributes()))
            {
                // Every attribute of every KeyFrame child is checked. Any value that equals a
                // mapped outer id is rewritten, whatever the attribute's name.
                string mappedId;

                if (shellContainerids.TryGetValue(instanceOfIdAttribute.Value, out mappedId))
                {
                    instanceOfIdAttribute.Value = mappedId;
                }

            }

            // Update the scene customizations of shared parts.
            foreach (XAttribute instanceOfIdAttribute in source.Descendants(defaultNamespace + "SharedPart.SceneCustomizations").SelectMany(scene => scene.Elements()).SelectMany(element => element.Attributes()))
            {
                // Shared-part customizations hold the same kind of container references as key
                // frames and need the same rewrite.
                string mappedId;

                if (shellContainerids.TryGetValue(instanceOfIdAttribute.Value, out mappedId))
                {
                    instanceOfIdAttribute.Value = mappedId;
                }

            }
            // The source document is changed in place and returned as the result.
            return source;
        }

        #endregion
    }
}
