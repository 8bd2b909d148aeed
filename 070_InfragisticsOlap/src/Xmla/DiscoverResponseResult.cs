/*
 * Binds the XMLA DiscoverResponse element to the shared SOAP result shape.
 */
using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    [XmlRoot("DiscoverResponse", Namespace = ("urn:schemas-microsoft-com:xml-analysis"))]
    public class DiscoverResponseResult : XmlaSoapMethodResult
    { }
}
