using Infragistics.Models.Data.Serialization.Migration;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates the Page document to version 16 :
    /// <list type="bullet">
    /// <item>If font family is 'Segoe UI' makes it be 'Open Sans'.</item>
    /// </list>
    /// </summary>
	public class Page15To16 : IDataXmlDomMigrator
    {
        #region IDataMigrator members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        public string SourceVersion
        {
            get { return "15"; }
        }

        public string TargetVersion
        {
            get { return "16"; }
        }

        #endregion //IDataMigrator members

        public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
        {
			// The snapshot covers every element in any namespace. Only the exact value "Segoe UI"
			// is replaced, so a different case or a list of fonts is kept.
			XElement[] nodes = source.Descendants().ToArray();

			foreach ( var node in nodes )
			{
				XAttribute attrib = node.Attribute( "FontFamily" );

				if ( attrib != null && attrib.Value == "Segoe UI" )
					attrib.Value = "Open Sans";
			}

            return source;
        }
    }
}
