using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 10 to 11.
    /// </summary>
    public class Page10To11 : IDataXmlDomMigrator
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
            get { return "10"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "11"; }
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
            // We need to look for all option groups that do not have orientation specified and give them
            // vertical orientation.
            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            // The element name must carry the document namespace. A bare "OptionGroup" name would
            // match nothing.
            Xml.XName tag = ns + "OptionGroup";
            Xml.XElement[] descendants = source.Descendants(tag).ToArray();

            foreach (Xml.XElement desc in descendants) {
                // An existing Orientation is kept whatever its value, even an empty one. Only a
                // missing attribute gets Vertical, so running this step twice changes nothing
                // further.
                if (desc.Attribute("Orientation") == null) {
                    desc.SetAttributeValue("Orientation", "Vertical");
                }
            }

            // The source is mutated in place and returned.
            return source;
        }
    }
}
