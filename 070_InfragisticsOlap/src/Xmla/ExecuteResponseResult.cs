/*
 * Binds the XMLA ExecuteResponse element to the shared SOAP result shape.
 */
using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    [XmlRoot("ExecuteResponse", Namespace = ("urn:schemas-microsoft-com:xml-analysis"))]
    public class ExecuteResponseResult : XmlaSoapMethodResult
    { }
}
