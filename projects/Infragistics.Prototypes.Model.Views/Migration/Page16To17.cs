using System;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 16 to 17.
    /// </summary>
    public class Page16To17 : IDataXmlDomMigrator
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
            get { return "16"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "17"; }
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
            // This version corrects an issue where previously, if a table had column lines, but we tried to hide/show row lines
            // we auto-created the row lines and set their visiblity to false. The reverse was true as well in that if the table
            // had row lines but we tried to hide/show column lines we'd auto-create the column lines as false.
            // 
            // As such we need to find all tables that only have one style of gridlines (either Horizontal or vertical but
            // not both and add the attribute that uses false values for the other pair. When that attribute does not exist 
            // when the application initializes, the value is set to true (default).

            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            
                // Grids with both attributes, or with neither, are left unchanged.
                foreach (Xml.XElement grid in source.Descendants(ns + "Grid"))
                {
                    Xml.XAttribute vertAttr = grid.Attribute("VerticalGridLinesVisible");
                    Xml.XAttribute horAttr = grid.Attribute("HorizontalGridLinesVisible");
                    // Only vertical lines were stored. Writing Horizontal=False keeps the row
                    // lines hidden. A true vertical attribute is then removed, because a missing
                    // attribute loads as true.
                    if (vertAttr != null && horAttr == null)
                    {
                        grid.SetAttributeValue("HorizontalGridLinesVisible", "False");
                        if (!string.Equals(vertAttr.Value.Trim(), "False", StringComparison.OrdinalIgnoreCase))
                            vertAttr.Remove();
                    }
                    else if (horAttr != null && vertAttr == null)
                    {
                        // This is the mirror case: column lines are hidden and the stored
                        // horizontal attribute is dropped only when true, since it falls back to true.
                        grid.SetAttributeValue("VerticalGridLinesVisible", "False");
                        if (!string.Equals(horAttr.Value.Trim(), "False", StringComparison.OrdinalIgnoreCase))
                            horAttr.Remove();
                    }
                }
            

            return source;
        }
    }
}
