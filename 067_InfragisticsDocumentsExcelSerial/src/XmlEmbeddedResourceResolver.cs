#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Schema;


#endregion // Using directives

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
    /// <summary>
    /// Custom XML resolver which reads files from embedded resources when required. 
    /// </summary>
    internal class XmlEmbeddedResourceResolver : XmlResolver
    {
        /// <summary>
        /// New instance of class.
        /// </summary>
        public XmlEmbeddedResourceResolver()
        {
            this.schemaHasXmlNamespace = false;
            this.schemaHasXsiNamespace = false;
        }

        /// <summary>
        /// Gets a value indicating whether the schema defines the xml namespace.
        /// </summary>
        public bool SchemaHasXmlNamespace
        {
            get
            {
                return this.schemaHasXmlNamespace;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the schema defines the xsi namespace.
        /// </summary>
        public bool SchemaHasXsiNamespace
        {
            get
            {
                return this.schemaHasXsiNamespace;
            }
        }

        /// <summary>
        /// Retrieves a schema object based upon the specified uri.
        /// </summary>
        /// <param name="absoluteUri">uri of schema to be used.</param>
        /// <param name="role">Not used, can be null (Nothing).</param>
        /// <param name="ofObjectToReturn">Not used, can be null (Nothing).</param>
        /// <returns>The XmlSchema that the package conformance manager returns for the specified Uri.</returns>
        public override object GetEntity( Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            // Only OriginalString is passed on, so the lookup key is the exact text that
            // ResolveUri produced, such as the embedded resource name, not a normalized URI.
            XmlSchema schema = PackageConformanceManager.GetSchema( absoluteUri.OriginalString );
            return schema;
        }

        /// <summary>
        /// Resolves a schema filename into the URI of its embedded resource.
        /// </summary>
        /// <param name="baseUri">Not used.</param>
        /// <param name="relativeUri">Relative schema filename for embedded resource.</param>
        /// <returns>Resolved URI object given the specified arguments.</returns>
        public override Uri ResolveUri( Uri baseUri, string relativeUri )
        {
            // RelativeOrAbsolute is needed because the resource name is a dotted name with no
            // scheme; an Absolute-only Uri would throw on it, and baseUri is ignored.
            return new Uri( XmlEmbeddedResourceResolver.ResolveXSDResourcePath( relativeUri ), UriKind.RelativeOrAbsolute );
        }

        /// <summary>
        /// Convenience method that converts an xsd filename into the qualified path to the embedded resource.
        /// </summary>
        /// <param name="xsdBaseName">Base schema filename. The .xsd extension can be removed and this method will 
        /// refigure out the filename appending the extension.</param>
        /// <returns>Fully qualified string name of the embedded resource schema file.</returns>
        public static string ResolveXSDResourcePath( string xsdBaseName )
        {
            // The extension check is case sensitive and culture sensitive, so "sheet.XSD" still
            // gets ".xsd" appended. A null name throws here.
            if ( !xsdBaseName.EndsWith( ".xsd" ) )
                xsdBaseName += ".xsd";
            // Example: "sml" and "sml.xsd" both give
            // "Infragistics.Documents.Excel.Serialization.Excel2007.XSD.sml.xsd.gz".
            return @"Infragistics.Documents.Excel.Serialization.Excel2007.XSD." + xsdBaseName + ".gz";
        }

        /// <summary>
        /// These flags are set false in the constructor and nothing shown ever changes them, so
        /// both properties return false.
        /// </summary>
        private bool schemaHasXmlNamespace;
        private bool schemaHasXsiNamespace;
    }
}
