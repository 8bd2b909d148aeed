namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Represents a value that can be either string or an Infragistics.Prototypes.Model.Views.Control object
    /// </summary>
    public class ControlOrString
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ControlOrString class using string value
        /// </summary>
        public ControlOrString(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Initializes a new instance of the ControlOrString class using Control value
        /// </summary>
        public ControlOrString(Infragistics.Prototypes.Model.Views.Control value)
        {
            _value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the value containing string or Infragistics.Prototypes.Model.Views.Control object
        /// </summary>
        public object Value
        {
            get
            {
                return this._value;
            }
        }

        #endregion

        #region Fields
        private readonly object _value;
        #endregion
    }
}
