/*
 * Upgrades page XML from version 1 to 2 by editing every Icon element in the page namespace in
 * place and returning the same document object. An Icon with content gets a fixed Path geometry
 * and loses its child nodes. Every Icon, with or without content, loses its AutoSize attribute.
 */
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page1To2 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "1"; } }
        public string TargetVersion { get { return "2"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace pageNS = "http://prototypes.infragistics.com/";

            IEnumerable<XElement> icons = source.Descendants(pageNS + "Icon");

            foreach (var icon in icons)
            {

                // IsEmpty is true only for a self-closed Icon with no content, so such an icon
                // keeps its attributes and gets no Path.
                if (!icon.IsEmpty)
                {
                    // Any Path the icon already had is overwritten with this one fixed value.
                    icon.SetAttributeValue("Path", "F1 M 63.0981,100.963C 62.9248,107.99 55.2715,113.71 48.5234,111.43C 43.3395,110.163 39.8568,104.95 40.0061,99.6965C 39.8568,79.6166 40.1261,59.5366 39.8994,39.47C 32.9114,46.2032 26.3262,53.3499 19.2195,59.9353C 14.8568,64.2686 7.20605,63.9633 3.11279,59.4299C -1.34058,54.9633 -0.916504,47.2832 3.65942,43.0566C 16.7368,29.8833 29.8728,16.7632 43.0315,3.66992C 47.4327,-1.22339 55.7648,-1.22339 60.1514,3.66992C 73.1115,16.5232 85.9648,29.4833 98.8982,42.3633C 102.685,45.7899 104.711,51.6019 102.151,56.3367C 99.4315,62.8833 90.0981,65.2832 84.6981,60.5366C 77.2181,53.8966 70.5381,46.3899 63.2981,39.4833C 63.0315,59.9766 63.3915,80.4833 63.0981,100.963 Z");
                    icon.RemoveNodes();
                }

                // Passing null to SetAttributeValue removes the attribute, and does nothing when
                // AutoSize is absent.
                icon.SetAttributeValue("AutoSize", null);

            }


            return source;
        }

        #endregion
    }
}
