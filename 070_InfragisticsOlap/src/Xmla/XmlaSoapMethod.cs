using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents an XMLA method.
    /// </summary>
    public abstract class XmlaSoapMethod : IXmlaSoapMethod
    {
        #region Constants

        /// <summary>
        /// The name of the properties element.
        /// </summary>
        protected const string PropertiesConstant = "Properties";

        /// <summary>
        /// The name of the property list element.
        /// </summary>
        protected const string PropertyListConstant = "PropertyList";

        #endregion // Constants


        #region Member variables

        /// <summary>
        /// The read-only wrappers are live views over the lists below, so callers see every later
        /// addition but cannot add anything themselves.
        /// </summary>
        private ReadOnlyCollection<XElement> _parameters;
        private ReadOnlyCollection<XElement> _headers;
        private IList<XElement> _parametersList;
        private IList<XElement> _headersList;
        private XmlaPropertiesCollection _properties;
        
        #endregion // Member variables


        /// <summary>
        /// Default constructor.
        /// </summary>
        protected XmlaSoapMethod()
        {
            _parametersList = new List<XElement>();
            _headersList = new List<XElement>();
            _parameters = new ReadOnlyCollection<XElement>(_parametersList);
            _headers = new ReadOnlyCollection<XElement>(_headersList);
            // Properties start empty; MergeProperties fills them and Construct writes them into
            // the PropertyList.
            _properties = new XmlaPropertiesCollection();
        }
        #region Properties

        /// <summary>
        /// Gets the name of the specific XMLA method.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the collection of properties.
        /// </summary>
        public XmlaPropertiesCollection Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Gets the list of parameters for this method.
        /// </summary>
        public ReadOnlyCollection<XElement> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        /// <summary>
        /// Gets the list of headers for this method.
        /// </summary>
        public ReadOnlyCollection<XElement> Headers
        {
            get
            {
                return _headers;
            }
        }

        /// <summary>
        /// Gets a list of the parameters that this method uses.
        /// </summary>
        /// <remarks>
        /// <para class="note">Note: When the method is required to create a parameter, 
        /// add it to this list.</para>
        /// </remarks>
        protected IList<XElement> ParametersList
        {
            get
            {
                return _parametersList;
            }
        }

        /// <summary>
        /// Gets a list of the headers that this method uses.
        /// </summary>
        /// <remarks>
        /// <para class="note">Note: When the method is required to create a header, 
        /// add it to this list.</para>
        /// </remarks>
        protected IList<XElement> HeadersList
        {
            get
            {
                return _headersList;
            }
        }

        #endregion // Properties


        /// <summary>
        /// Constructs the headers and parameters for this XMLA method.
        /// </summary>
        /// <param name="headerNamespace">The namespace for the header.</param>
        /// <remarks>
        /// <para class="note">Note: The contents of <paramref name="headerNamespace"/>
        /// vary among the different XMLA methods. Consult the XMLA specification for details.</para>
        /// </remarks>
        public abstract void Construct(XNamespace headerNamespace);

        /// <summary>
        /// Merges the query properties from the client with the properties in this request.
        /// </summary>
        /// <param name="properties">A collection of query properties from the client.</param>
        /// <remarks>
        /// <para class="remarks">Any query property in <paramref name="properties"/>  
        /// with the same name as in <see cref="Properties"/> will have its value replaced
        /// with the value from <paramref name="properties"/>.</para> 
        /// <para class="remarks">Query properties from <paramref name="properties"/> that don't
        /// exist in <see cref="Properties"/> are added.</para>
        /// </remarks>
        public void MergeProperties(XmlaPropertiesCollection properties)
        {
            if (properties == null)
            {
                // A null collection is treated as nothing to merge, and existing properties are
                // kept.
                return;
            }
            XmlaQueryProperty property;

            foreach (XmlaQueryProperty p in properties)
            {
                // The lookup is by PropertyName; whether it is case sensitive depends on
                // XmlaPropertiesCollection.
                if (Properties.TryGetValue(p.PropertyName, out property))
                {
                    // Only the value of the existing entry is overwritten, so the local instance
                    // stays in the collection while the incoming one is not stored.
                    property.Value = p.Value;
                }
                else
                {
                    // The caller's instance is added by reference, so later edits to it also
                    // change this request.
                    Properties.Add(p);
                }
            }
        }
    }
}
