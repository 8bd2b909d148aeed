using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 14 to 15.
    /// </summary>
    public class Page14To15 : IDataXmlDomMigrator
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
            get { return "14"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "15"; }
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
            
            // The rules here are:
            //   All of these elements need FontSize and FontFamily attributes set to default values.
            //   Decided to go with an explicit list rather than check for IFontElement instances to be safe and in
            //   case we need to make a change later.
            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            // Only these element names receive defaults. A new font-bearing element type must be
            // added here to be covered.
            string[] elementNames = new string[]{
                "Button",
                "CheckBox",
                "Label",
                "Link",
                "Note",
                "TextBox",
                "Callout",
                "TextArea",
                "Title"
            };

            foreach (string typeName in elementNames)
            {
                
                var xname = ns + typeName;
                // The document is searched once per name. The matches are copied to an array
                // before attributes are added.
                Xml.XElement[] descendants = source.Descendants(xname).ToArray();

                foreach (Xml.XElement desc in descendants)
                {
                    // Existing values, even empty ones, are never overwritten. Only missing
                    // attributes are filled.
                    if (desc.Attribute("FontSize") == null)
                    {
                        // The defaults are written as strings: size "11" and family "Arial".
                        desc.SetAttributeValue("FontSize", "11");
                    }

                    if (desc.Attribute("FontFamily") == null)
                    {
                        desc.SetAttributeValue("FontFamily", "Arial");
                    }
                }
            }

            return source;
        }
    }
}
