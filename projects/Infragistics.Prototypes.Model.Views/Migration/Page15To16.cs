using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 15 to 16.
    /// </summary>
    public class Page15To16 : IDataXmlDomMigrator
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
            get { return "15"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "16"; }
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
            const string TARGET_FONT_FAMILY = "Open Sans";

            // The rules here are:
            //   The objects need to have FontFamily == "Segoe UI"
            //       change those to have Open Sans

            Xml.XElement[] descendants = source.Descendants().ToArray();

            // The descendants are copied into an array first, and only attribute values change in
            // the loop. No element is added or removed while the document is walked.
            foreach (Xml.XElement desc in descendants) {
                Xml.XAttribute fontFamily = desc.Attribute("FontFamily");
                // The match is exact and case-sensitive. A value such as "segoe ui", or a family
                // list that merely contains Segoe UI, stays as it is. Elements with no FontFamily
                // attribute are left without one.
                if (fontFamily != null && fontFamily.Value == "Segoe UI") {
                    fontFamily.Value = TARGET_FONT_FAMILY;
                }
            }

            // The same document instance is returned, changed in place. A document with no
            // matching attribute comes back untouched.
            return source;
        }
    }
}
