/*
 * Turns the root element of an execute result into a core Result, choosing by the root's
 * namespace. The empty-result namespace gives a Result marked empty, the mddataset namespace gives
 * one filled with axes and cells, and any other namespace gives null. Both kinds of Result keep
 * the source XML text.
 */
using System.Xml;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
    class ResultXmlTypeSerializer : IXmlTypeSerializer<Result>
    {
        public Result Deserialize(XNode node)
        {
            if (node.NodeType != XmlNodeType.Element)
                return null;

            var root = (XElement)node;

            var xmlns = root.Name.NamespaceName;

            // The raw text is captured before the branch, so the empty Result and the dataset
            // Result both carry it.
            var rawResult = node.ToString();
            if (xmlns == "urn:schemas-microsoft-com:xml-analysis:empty")
                return new Result { SourceXml = rawResult, IsEmpty = true };
            if (xmlns == "urn:schemas-microsoft-com:xml-analysis:mddataset")
            {
                XElement __olapInfo = root.Element(XName.Get("OlapInfo", "urn:schemas-microsoft-com:xml-analysis:mddataset"));
                XElement __axes = root.Element(XName.Get("Axes", "urn:schemas-microsoft-com:xml-analysis:mddataset"));
                ArraySerializer _arraySerializer = new ArraySerializer();
                // Each Axis child of Axes goes through AxisXmlTypeSerializer and each Cell child
                // of CellData through CellXmlTypeSerializer, with one ArraySerializer shared by
                // both.
                var __axesColl = _arraySerializer
                    .Deserialize<Axis>(__axes, XName.Get("Axis", "urn:schemas-microsoft-com:xml-analysis:mddataset"),
                                                        new AxisXmlTypeSerializer());

                XElement _cellData = root.Element(XName.Get("CellData", "urn:schemas-microsoft-com:xml-analysis:mddataset"));
                var __cells = _arraySerializer
                    .Deserialize<Cell>(_cellData, XName.Get("Cell", "urn:schemas-microsoft-com:xml-analysis:mddataset"),
                                                        new CellXmlTypeSerializer());

                return new Result
                           {
                               SourceXml = rawResult,
                               Axes = __axesColl,
                               Cells = __cells
                           };
            }
            else 
                return null;
        }
    }
}
