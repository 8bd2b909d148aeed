using System.Xml.Linq;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
    /// <summary>
    /// Migration from version 1 to 2 of SharedProject.
    /// </summary>
    public class SharedProject1to2 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator
        /// <summary>
        /// The XML style namespace/assembly reference for SharedProject.
        /// </summary>
        public string TypeName { get { return "models:Infragistics.Prototypes.Model.Shares;assembly=Infragistics.Prototypes.Model.SL/SharedProject"; } }

        /// <summary>
        /// The starting version for the migration is 1.
        /// </summary>
        public string SourceVersion { get { return "1"; } }

        /// <summary>
        /// The ending version for the migration is 2.
        /// </summary>
        public string TargetVersion { get { return "2"; } }

        /// <summary>
        /// Performs the XML DOM based data migration for SharedProject.
        /// </summary>
        /// <param name="source">XML DOM from version 1 of SharedProject</param>
        /// <param name="provider">The provider to use to load any referenced documents.</param>
        /// <returns>XML DOM from version 2 of SharedProject</returns>
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            // Shared projects use this XAML-style CLR namespace rather than the http namespace of
            // Project, so TocEntry must be looked up under exactly this string.
            XNamespace ns = "models:Infragistics.Prototypes.Model.Shares;assembly=Infragistics.Prototypes.Model.SL";
            foreach (var tocEntry in source.Descendants(ns + "TocEntry"))
            {
                // Type is an unqualified attribute, so it is read without a namespace. Only
                // entries whose Type is "screen" can be retyped.
                var tocTypeAtt = tocEntry.Attribute("Type");
                if (tocTypeAtt != null && tocTypeAtt.Value == "screen")
                {
                    // Only attribute values change inside these loops, so the element structure
                    // being enumerated stays the same.
                    foreach (var target in tocEntry.Elements())
                    {
                        // Only the first TocEntry.Target child is examined; the break at the end
                        // skips any later ones.
                        if (target.Name == ns + "TocEntry.Target")
                        {
                            foreach (var tgt in target.Elements())
                            {
                                // Only the first TocEntryTarget inside that target decides the
                                // outcome.
                                if (tgt.Name == ns + "TocEntryTarget")
                                {
                                    var docAtt = tgt.Attribute("Screen");
                                    // A missing Screen attribute, or one not ending in
                                    // ".screenpart", leaves the entry typed "screen". The match is
                                    // case-sensitive.
                                    if (docAtt == null || !docAtt.Value.EndsWith(".screenpart"))
                                    {
                                        break;
                                    }

                                    // A target such as Screen="Pages/Header.screenpart" turns the
                                    // entry's Type from "screen" into "screenpart".
                                    tocTypeAtt.SetValue("screenpart");
                                    break;
                                }
                            }

                            break;
                        }
                    }
                }
            }

            return source;
        }
        #endregion IDataXmlDomMigrator
    }
 }
