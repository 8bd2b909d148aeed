/*
 * Upgrades page XML from version 5 to 6 by clearing the closed flag on polylines whose outline
 * does not end where it starts. A Polyline counts as closed only when its IsClosed attribute
 * parses as true. Its StartPoint is then compared with the EndPoint of the last child under
 * Segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page5To6 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "5"; } }
        public string TargetVersion { get { return "6"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace pageNS = "http://prototypes.infragistics.com/";

            IEnumerable<XElement> polylines = source.Descendants(pageNS + "Polyline");

            foreach (var polyline in polylines)
            {
                bool isClosed = null != polyline.Attribute("IsClosed") && bool.Parse(polyline.Attribute("IsClosed").Value);
                if (isClosed)
                {
                    var startElement = polyline.Element(pageNS + "StartPoint");
                    // A missing X or Y counts as "0" on both ends, so an absent coordinate matches
                    // an explicit "0".
                    string startXCoordinates = null == startElement.Attribute("X") ? "0" : startElement.Attribute("X").Value;
                    string startYCoordinates = null == startElement.Attribute("Y") ? "0" : startElement.Attribute("Y").Value;

                    // A polyline with no Segments element keeps IsClosed unchanged.
                    if (null != polyline.Element(pageNS + "Segments"))
                    {
                        var endElement = polyline.Element(pageNS + "Segments").Elements().Last().Element(pageNS + "EndPoint");
                        string endXCoordinates = null == endElement.Attribute("X") ? "0" : endElement.Attribute("X").Value;
                        string endYCoordinates = null == endElement.Attribute("Y") ? "0" : endElement.Attribute("Y").Value;

                        // Coordinates are compared as strings, not as numbers. A start X of "1"
                        // against an end X of "1.0" counts as different and sets IsClosed to
                        // "False".
                        if (startXCoordinates != endXCoordinates || startYCoordinates != endYCoordinates)
                            polyline.SetAttributeValue("IsClosed", "False");
                    }
                    
                }

            }
            return source;
        }

        #endregion
    }
}
