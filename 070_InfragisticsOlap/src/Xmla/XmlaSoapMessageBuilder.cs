using System;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// A utility class to build XmlaSoapMessage provided an XMLA method and message headers.
    /// </summary>
    internal class XmlaSoapMessageBuilder
    {
        #region Constants

        /// <summary>
        /// Element names for the SOAP 1.1 envelope; Header and Body are created in the same
        /// namespace as Envelope, taken from the parent element.
        /// </summary>
        private const string EnvelopeConstant = "Envelope";
        private const string HeaderConstant = "Header";
        private const string BodyConstant = "Body";
        private const string SoapPrefixConstant = "soap";
        private const string XmlnsEnvelope = "http://schemas.xmlsoap.org/soap/envelope/";

        #endregion // Constants


        #region Public properties

        /// <summary>
        /// Gets or sets the XmlaSoapMethod instance.
        /// </summary>
        public IXmlaSoapMethod XmlaMethod
        {
            get;
            set;
        }

        #endregion // Public properties


        /// <summary>
        /// Builds and returns an XML message from the provided XMLA headers and method.
        /// </summary>
        /// <returns>The XML SOAP message.</returns>
        public string Build()
        {
            if (this.XmlaMethod == null)
            {
                // Build cannot produce a message without a method, since the method supplies the
                // body element name, headers and parameters.
                throw new InvalidOperationException("XmlaMethod is not specified.");
            }

            // Create a namespace for the envelope.
            XNamespace xmlnsEnvelope = XNamespace.Get(XmlnsEnvelope);

            // Construct must run before the envelope is created, because AddHeader and AddBody
            // only copy what Construct put into Headers and Parameters.
            this.XmlaMethod.Construct(xmlnsEnvelope);

            
            // Each call to Build runs Construct again on the same method, and the shown Construct
            // overrides replace what ParametersList held, so building twice from one method gives
            // the same parameters.
            XElement envelope = this.CreateEnvelope();
            // The envelope is serialized with no XML declaration, so the declaration is left to
            // the transport encoding.
            return envelope.ToString();
        }


        /// <summary>
        /// Creates a complete envelope SOAP element.
        /// </summary>
        /// <returns>An XML document that is a valid SOAP envelope.</returns>
        private XElement CreateEnvelope()
        {
            XElement envelope = new XElement(
                XName.Get(EnvelopeConstant, XmlnsEnvelope));

            // add all of the headers
            this.AddHeader(envelope);

            // add body
            this.AddBody(envelope);

            return envelope;
        }



        /// <summary>
        /// Adds all of the headers from the XMLA method to the parent element.
        /// </summary>
        /// <param name="parentElement">The parent element to add the header to.</param>
        private void AddHeader(XElement parentElement)
        {
            XElement header = new XElement(
                XName.Get(
                    HeaderConstant,
                    parentElement.Name.Namespace.NamespaceName));

            // The header element is always emitted, even when the method has no headers, and it
            // always comes before the body as SOAP requires.
            parentElement.Add(header);

            foreach (XElement headerEntry in this.XmlaMethod.Headers)
            {
                // Each header XElement is added as supplied; an element that already has a parent
                // is cloned by LINQ to XML instead of being moved.
                header.Add(headerEntry);
            }
        }


        /// <summary>
        /// Adds the body element.
        /// </summary>
        /// <param name="parentElement">The parent element to add the body to.</param>
        private void AddBody(XElement parentElement)
        {
            XElement body = new XElement(
                XName.Get(
                    BodyConstant,
                    parentElement.Name.Namespace.NamespaceName));

            parentElement.Add(body);

            // namespace required for the method header
            XElement methodHeader = new XElement(
                XName.Get(
                    this.XmlaMethod.Name,
                    "urn:schemas-microsoft-com:xml-analysis"));

            // The method element, for example Discover or Execute, is always in the XML for
            // Analysis namespace, whatever namespace the envelope uses.
            body.Add(methodHeader);

            // add any method parameters to the method header
            foreach (XElement parameter in this.XmlaMethod.Parameters)
            {
                // Parameters keep the order in which Construct added them.
                methodHeader.Add(parameter);
            }
        }
    }
}
