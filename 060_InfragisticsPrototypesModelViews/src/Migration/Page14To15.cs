/*
 * Registered as the Page migrator from version 14 to 15, it gives each element of nine named
 * text-bearing types a FontSize of 11 and a FontFamily of Arial wherever the attribute is missing,
 * changing the XDocument in place and returning it.
 */
using Infragistics.Models.Data.Serialization.Migration;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates the Page document to version 15 :
    /// <list type="bullet">
    /// <item>Text elements without a font size or font family get the defaults 11 and Arial</item>
    /// </list>
    /// </summary>
    public class Page14To15 : IDataXmlDomMigrator
    {
        #region IDataMigrator members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        public string SourceVersion
        {
            get { return "14"; }
        }

        public string TargetVersion
        {
            get { return "15"; }
        }

        #endregion //IDataMigrator members

        public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
        {
            XNamespace ns = "http://prototypes.infragistics.com/";

			// add FontSize="11" FontFamily="Arial"
			string[] textElements = new string[] { "Button", "CheckBox", "Label", "Link", "Note", "TextBox", "Callout", "TextArea", "Title" };
            // Each name is searched separately over all descendants, so elements of these types at
            // any depth are covered.
            foreach ( string elemName in textElements )
            {
                var name = ns + elemName;
                var textElems = source.Descendants(name).ToArray();
                foreach ( var textElem in textElems )
                {
                    // Each attribute is checked on its own; an element with only FontFamily set
                    // still gets FontSize 11, and existing values, even empty ones, are kept.
                    if ( textElem.Attribute( "FontSize" ) == null )
                        textElem.SetAttributeValue( "FontSize", "11" );
                    if ( textElem.Attribute( "FontFamily" ) == null )
                        textElem.SetAttributeValue( "FontFamily", "Arial" );
                }
            }
            
            return source;
        }
    }
}
