/*
 * Registered as the Page migrator from version 10 to 11, it gives every OptionGroup element
 * anywhere in the document an Orientation of Vertical when it has none, and returns the same
 * XDocument instance changed in place.
 */
using Infragistics.Models.Data.Serialization.Migration;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates the Page document to version 11 :
    /// <list type="bullet">
    /// <item>Adds a default orientation of vertical to all OptionGroup elements in document</item>
    /// </list>
    /// </summary>
    public class Page10To11 : IDataXmlDomMigrator
    {
        #region IDataMigrator members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        public string SourceVersion
        {
            get { return "10"; }
        }

        public string TargetVersion
        {
            get { return "11"; }
        }
        #endregion //IDataMigrator members

        public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
        {
            XNamespace ns = "http://prototypes.infragistics.com/";

            XName optionGroupElement = ns + "OptionGroup";
            // Every OptionGroup is matched, at any depth, not only those directly under the root.
            var optionGroups = source.Descendants( optionGroupElement ).ToArray();
            foreach ( XElement optionGroup in optionGroups )
            {
                // An Orientation attribute that already exists is left as it is, even if its value
                // is empty; only a missing one is added.
                if ( optionGroup.Attribute( "Orientation" ) == null )
                    optionGroup.SetAttributeValue( "Orientation", "Vertical" );
            }
            
            return source;
        }
    }
}
