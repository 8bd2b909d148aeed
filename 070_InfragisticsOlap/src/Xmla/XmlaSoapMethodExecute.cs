using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents the XMLA Execute method.
    /// </summary>
    public class XmlaSoapMethodExecute : XmlaSoapMethod
    {
        private const string MethodName = "Execute";	// the method name
        private const string CommandConstant = "Command";
        private const string StatementConstant = "Statement";

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="statement">A string representing the statement to execute.</param>
        public XmlaSoapMethodExecute(string statement)
        {
            // The statement is stored as given and written as escaped element text in Construct.
            this.Statement = statement;
        }

        #endregion // Constructor


        #region Properties

        /// <summary>
        /// The name of the method.
        /// </summary>
        public override string Name
        {
            get { return MethodName; }
        }

        /// <summary>
        /// Gets a string representing the XMLA execute statement.
        /// </summary>
        public string Statement
        {
            get;
            private set;
        }

        #endregion // Properties

        /// <summary>
        /// Constructs all of the required headers and parameters
        /// for an EXECUTE Xmla call.
        /// </summary>
        /// <param name="headerNamespace">The specific namespace for the header.</param>        
        public override void Construct(XNamespace headerNamespace)
        {
            // The headerNamespace argument is not used, and Execute adds no headers.
            XNamespace xmlaNamespace = XNamespace.Get("urn:schemas-microsoft-com:xml-analysis");

            // ###################### Construct Parameters ###########################

            // Construct Command Element
            XElement command = new XElement(
                XName.Get(CommandConstant, xmlaNamespace.NamespaceName));

            XElement statement = new XElement(
                XName.Get(StatementConstant, xmlaNamespace.NamespaceName));

            // Setting Value escapes the statement text, so characters such as < are sent as
            // entities instead of markup.
            statement.Value = this.Statement;

            command.Add(statement);

            // Construct the Properties
            XElement properties = new XElement(
                XName.Get(PropertiesConstant, "urn:schemas-microsoft-com:xml-analysis"));

            XElement propertyList = new XElement(
                XName.Get(PropertyListConstant,
                properties.Name.Namespace.NamespaceName));

            properties.Add(propertyList);
         

            foreach (XmlaQueryProperty property in this.Properties)
            {
                // Each property name becomes an XML element name, so it must be a valid XML name.
                propertyList.Add(new XElement(
                    XName.Get(property.PropertyName, "urn:schemas-microsoft-com:xml-analysis"),
                    property.Value));
            }

            // ############# Add parameters to the method #################

            this.ParametersList.Clear();
            this.ParametersList.Add(command);  
            // Command comes before Properties in the Execute body; calling Construct again replaces
            // both.
            this.ParametersList.Add(properties);
        }
    }
}
