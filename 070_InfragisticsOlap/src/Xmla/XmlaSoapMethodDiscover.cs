using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents the XMLA Discover method.
    /// </summary>
    public sealed class XmlaSoapMethodDiscover : XmlaSoapMethod
    {
        #region Member variables

        private const string MethodName = "Discover";   // the Xmla discover method
        private const string RequestTypeConstant = "RequestType";
        private const string RestrictionsConstant = "Restrictions";
        private const string RestrictionListConstant = "RestrictionList";
        private const string SessionIdConstant = "SessionId";
        /// <summary>
        /// The keys become element names with no namespace, and the values become their text
        /// content.
        /// </summary>
        private Dictionary<string, object> _restrictions;

        #endregion // Member variables


        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="requestType">A string specifying the discover request type.</param>
        public XmlaSoapMethodDiscover(string requestType)
        {
            // HeaderType is only stored; Construct never reads it and adds no headers.
            this.HeaderType = XmlaSoapMessageHeader.None;
            this.RequestType = requestType;
            this._restrictions = new Dictionary<string, object>();
        }

        #endregion // Constructor 


        #region Properties

        /// <summary>
        /// Gets a collection of restrictions for the specified Xmla discover schema.
        /// </summary>
        /// <remarks>
        /// <para class="note">Note: Refer to the specification for what restrictions are applicable
        /// to a given XMLA schema.</para>
        /// </remarks>
        public Dictionary<string, object> Restrictions
        {
            get
            {
                return _restrictions;
            }
        }

        /// <summary>
        /// Gets a String representing the discover request type
        /// </summary>
        public string RequestType
        {
            get;
            private set;
        }

        #endregion // Properties


        #region IXmlaSoapMethod overrides

        /// <summary>
        /// Returns the schema call (String) that this XmlaSoapMethod Represents
        /// </summary>
        public override string Name
        {
            get { return MethodName; }
        }

        /// <summary>
        /// Gets or sets the headers needed for the DISCOVER Xmla call.
        /// </summary>
        /// <remarks>
        /// <para class="note">Note: Refer to the specification on the specific XMLA
        /// discover type that you are interested in retrieving.</para></remarks>
        public XmlaSoapMessageHeader HeaderType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a String representing the session id
        /// </summary>
        public string SessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Constructs all of the required headers and parameters
        /// for a DISCOVER Xmla call.
        /// </summary>
        /// <param name="headerNamespace">The specific namespace for the header.</param>
        public override void Construct(XNamespace headerNamespace)
        {            
            // The headerNamespace argument is not used; all elements here are in the XML for
            // Analysis namespace except the restriction entries.
            XNamespace xmlaNamespace = XNamespace.Get("urn:schemas-microsoft-com:xml-analysis");

            // ###################### Construct Parameters ###########################

            // Construct RequestType
            XElement requestType = new XElement(
                XName.Get(RequestTypeConstant, xmlaNamespace.NamespaceName));

            // A null RequestType yields an empty RequestType element.
            requestType.Value = this.RequestType;

            // Construct the Properties
            XElement properties = new XElement(
                XName.Get(PropertiesConstant, "urn:schemas-microsoft-com:xml-analysis"));

            XElement propertyList = new XElement(
                XName.Get(PropertyListConstant,
                properties.Name.Namespace.NamespaceName));

            properties.Add(propertyList);

            // Construct the Restrictions
            XElement restrictions = new XElement(
                XName.Get(RestrictionsConstant, "urn:schemas-microsoft-com:xml-analysis"));

            XElement restrictionList = new XElement(
                XName.Get(RestrictionListConstant,
                restrictions.Name.Namespace.NamespaceName));

            restrictions.Add(restrictionList);

            foreach (XmlaQueryProperty property in this.Properties)
            {
                // PropertyName is used as an XML local name, so it must be a valid XML name or
                // XName.Get throws.
                propertyList.Add(new XElement(
                    XName.Get(property.PropertyName, "urn:schemas-microsoft-com:xml-analysis"),
                    property.Value));
            }


            foreach (KeyValuePair<string, object> restriction in this._restrictions)
            {
                // Restrictions are written with no namespace, and the value is converted to text
                // by LINQ to XML; a null value gives an empty element.
                restrictionList.Add(new XElement
                   (XName.Get(restriction.Key, ""), restriction.Value));
            }


            // ############# Add parameters to the method #################

            this.ParametersList.Clear();
            this.ParametersList.Add(requestType);
            // The order RequestType, Restrictions, Properties is the order the elements appear in
            // the Discover body.
            this.ParametersList.Add(restrictions);
            this.ParametersList.Add(properties);
        }

        #endregion // IXmlaSoapMethod overrides
    }
}
