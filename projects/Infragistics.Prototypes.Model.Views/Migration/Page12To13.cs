using System.IO;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration {
    /// <summary>
    /// Migrates data xml from version 12 to 13.
    /// </summary>
    public class Page12To13 : IDataXmlDomMigrator {
        /// <summary>
        /// Gets the name of the type for which this migrator can migrate xml.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        /// <summary>
        /// Gets the supported version of the data xml.
        /// </summary>
        /// <value>The source version.</value>
        public string SourceVersion {
            get { return "12"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion {
            get { return "13"; }
        }

        /// <summary>
        /// Performs the migration of data xml.
        /// </summary>
        /// <param name="source">The xml document with data provided.</param>
        /// <param name="provider">Additional data about the containing document; may be <c>null</c>.</param>
        /// <returns>
        /// Returns the migrated xml document. The method may return the same document that it was provided if no changes were performed as part of the migration.
        /// </returns>
        public Xml.XDocument Migrate(Xml.XDocument source, IDataDocumentProvider provider) {

            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            // The prefix uses a backslash separator to match what Path.Combine produces on this
            // platform. Paths already under the assets folder are skipped, so running this twice
            // does not double the prefix.
            string assetsPrefix = Project.AssetsFolderName + "\\";

            // We are going to migrate all images' SourcePath to have the assets folder prefix
            foreach(var imageTag in source.Descendants(ns + "Image")) {
                var srcAttr = imageTag.Attribute("SourcePath");
                if (srcAttr != null && !srcAttr.Value.StartsWith(assetsPrefix)) {
                    // Path.Combine returns the second argument unchanged when it is rooted, so
                    // absolute paths stay absolute.
                    srcAttr.Value = Path.Combine(Project.AssetsFolderName, srcAttr.Value);
                }
            }

            return source;
        }
    }
}
