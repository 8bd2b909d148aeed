using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a single XmlAnalysis SOAP fault.
    /// </summary>
    internal class XmlaSoapFault
    {
        /// <summary>
        /// Gets or sets the string representation of the SOAP fault code.
        /// </summary>
        /// <remarks>
        /// Common values include http://schemas.xmlsoap.org/soap/envelope/,
        /// http://www.w3.org/2001/12/soap-envelope and 
        /// http://www.w3.org/2003/05/soap-envelope.
        /// </remarks>
        public string FaultCode { get; set; }


        /// <summary>
        /// Gets or sets the string representation of the SOAP fault.
        /// </summary>
        public string FaultString { get; set; }


        /// <summary>
        /// Gets or sets the string representation of the SOAP fault actor.
        /// </summary>
        public string FaultActor { get; set; }

        /// <summary>
        /// Gets or sets the specific detail of the SOAP fault.
        /// </summary>
        public FaultDetail FaultDetail { get; set; }
    }
}
