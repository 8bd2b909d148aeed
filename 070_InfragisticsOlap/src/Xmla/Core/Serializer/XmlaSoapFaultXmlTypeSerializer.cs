/*
 * Builds an XmlaSoapFault from a SOAP fault element. It copies the faultcode, faultstring and
 * faultactor children by local name, then turns each Error element under an unqualified detail
 * element into an Error through ErrorXmlTypeSerializer and stores them in FaultDetail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
    class XmlaSoapFaultXmlTypeSerializer : IXmlTypeSerializer<XmlaSoapFault>
    {
        public XmlaSoapFault Deserialize(XNode node)
        {
            // The cast assumes an element, so any other node type throws InvalidCastException.
            XElement root = (XElement) node;

            XmlaSoapFault xmlaSoapFault = new XmlaSoapFault();

            var rootRetElmts = new List<XElement>(root.Elements());
            foreach (XElement element in rootRetElmts)
            {
                // Matching on the local name ignores namespaces, and when a name repeats, the last
                // occurrence wins.
                switch (element.Name.LocalName)
                {
                    case "faultcode":
                        xmlaSoapFault.FaultCode = SerializerUtils.GetText(element);
                        break;
                    case "faultstring":
                        xmlaSoapFault.FaultString = SerializerUtils.GetText(element);
                        break;
                    case "faultactor":
                        xmlaSoapFault.FaultActor = SerializerUtils.GetText(element);
                        break;
                    default:
                        break;
                }
            }

            // With the empty namespace, detail and Error match only when they carry no namespace;
            // a qualified detail is skipped and FaultDetail is left unset.
            const string NamespaceResponse = "";


            XElement faultDetail = root.Element(XName.Get("detail", NamespaceResponse));

            if (faultDetail != null)
            {
                IEnumerable<XElement> faultDetailXElements = faultDetail.Elements(XName.Get("Error", NamespaceResponse));
                List<Error> errors = new List<Error>();

                ErrorXmlTypeSerializer errorSerializer = new ErrorXmlTypeSerializer();

                List<XElement> faultDetailXElementsList = new List<XElement>(faultDetailXElements);
                foreach (XElement faultDetailXElement in faultDetailXElementsList)
                {
                    Error error = errorSerializer.Deserialize(faultDetailXElement);

                    errors.Add(error);
                }

                xmlaSoapFault.FaultDetail = new FaultDetail
                {
                    Error = errors.ToArray()
                };
            }
            
            return xmlaSoapFault;
        }
    }
}
