namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// Represents data binding element holding binding definition and target element name. Instances are used as members of the <see cref="DataBindingGroup"/>.
    /// </summary>
    /// <seealso cref="DataBindingGroup"/>
    /// <seealso cref="DataBindingDefinition"/>
    public class DataBindingElement
    {
        #region Fields

        /// <summary>
        /// The element name is stored exactly as given and is not checked.
        /// </summary>
        private readonly string _elementName;
        private readonly DataBindingDefinition _binding;
        #endregion //Fields

        #region Constructor
        /// <summary>
        /// Creates new instance of <see cref="DataBindingElement"/> class.
        /// </summary>
        /// <param name="elementName">Specifies the name of the target element.</param>
        /// <param name="binding">Specifies the data binding definition.</param>
        public DataBindingElement(string elementName, DataBindingDefinition binding)
        {
            _elementName = elementName;
            _binding = binding;
        }
        #endregion //Constructor

        #region Properties

        #region Public Properties

        /// <summary>
        /// Returns the name of the target element.
        /// </summary>
        public string ElementName
        {
            get { return _elementName; }
        }

        /// <summary>
        /// Returns the data binding definition.
        /// </summary>
        public DataBindingDefinition Binding
        {
            get { return _binding; }
        }
        #endregion //Public Properties
        #endregion //Properties
    }
}
