using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Attribute for defining the correspondence between an XML namespace and 
    /// one or more CLR namespaces and optionally an assembly when defining a Models class library.
    /// </summary>
    /// <remarks>
    /// 	<para class="body">Each instance of the <see cref="DataXmlnsDefinitionAttribute"/> defines a single CLR to XML namespace mapping. 
    ///     To create a mapping between an XML namespace and multiple CLR namespaces, specify more than one instance of <see cref="DataXmlnsDefinitionAttribute"/>. 
    /// 	</para>
    ///     
    /// </remarks>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DataXmlnsDefinitionAttribute : Attribute
    {
        /// <summary>
        /// Initializes an instance of the <see cref="DataXmlnsDefinitionAttribute"/> class.
        /// </summary>
        /// <param name="xmlNamespace">
        /// A <see cref="String"/> that identifies the XML namespace that is being mapped to CLR namespace.
        /// The XML value of the declared namespace can be any <see cref="String"/>
        ///</param>
        /// <param name="clrNamespace">
        /// A <see cref="String" /> that specifies the CLR namespace that contains relevant definitions.
        /// </param>
        public DataXmlnsDefinitionAttribute(string xmlNamespace, string clrNamespace) : this(xmlNamespace, clrNamespace, (string)null)
        { }
        /// <summary>
        /// Initializes an instance of the <see cref="DataXmlnsDefinitionAttribute"/> class.
        /// </summary>
        /// <param name="xmlNamespace">
        /// A <see cref="String"/> that identifies the XML namespace that is being mapped to CLR namespace.
        /// The XML value of the declared namespace can be any <see cref="String"/>
        ///</param>
        /// <param name="clrNamespace">
        /// A <see cref="String" /> that specifies the CLR namespace that contains relevant definitions.
        /// </param>
        public DataXmlnsDefinitionAttribute(string xmlNamespace, string clrNamespace, string loaderKey)
        {
			// Both namespaces are required, while the loader key may be null, as the two-argument
			// constructor passes.
			if(xmlNamespace == null)
			{
				throw new ArgumentNullException("xmlNamespace");
			}
			if(clrNamespace == null)
			{
				throw new ArgumentNullException("clrNamespace");
			}

            // These are set once here; only AssemblyName can be changed after construction,
            // through the named property syntax.
            XmlNamespace = xmlNamespace;
            ClrNamespace = clrNamespace;
            // A null loader key means the mapping names no data model collection component.
            LoaderKey = loaderKey;
        }

        /// <summary>
        /// Gets or sets an optional <see cref="String"/> attribute that specifies 
        /// the source assembly that contains the CLR namespace to which the XML namespace is mapped.
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// Specifies a CLR namespace to which the XML namespace is mapped.
        /// </summary>
        public string ClrNamespace { get; private set; }
        /// <summary>
        /// Identifies the XML namespace that is being mapped to CLR namespace. 
        /// The XML value of the declared namespace can be any <see cref="String"/>.
        /// </summary>
        public string XmlNamespace { get; private set; }

        /// <summary>
        /// Identifies the data model collection component representing this XML format.
        /// </summary>
        public string LoaderKey { get; private set; }
    }
}
