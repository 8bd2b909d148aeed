/*
 * Base for XMLA response results: XmlSerializer reads the return element first, as raw XML, and
 * then the session id, following the Order values.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    public abstract class XmlaSoapMethodResult : IXmlaMethodResult
    {
        private const string ReturnPropertyName = "return";
        XElement _returnField;

        [XmlElement(ElementName = ReturnPropertyName, Order = 0)]
        public XElement Return
        {
            get { return _returnField; }
            set { _returnField = value; }
        }

        [XmlElement(Order = 1)]
        public string SessionId { get; set; }
    }
}
