/*
 * Holds the Error entries parsed from the detail element of a SOAP fault.
 */
using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    class FaultDetail
    {
        public Error[] Error { get; set; }
    }
}
