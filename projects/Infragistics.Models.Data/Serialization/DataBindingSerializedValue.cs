namespace Infragistics.Models.Data.Serialization
{
    #region Using directives

    using System.Linq;

    #endregion

    /// <summary>
    /// Allows representing a property binding and/or text binding during serialization.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// The main use of this class is to represent a mixture of, for example, <c>Value</c> property assignment,
    /// in combination with the <c>Binding</c> property assignment during serialization.
    /// </para>
    /// </remarks>
    public class DataBindingSerializedValue
    {
        /// <summary>
        /// Sentinel meaning no value was given. It is compared by reference, so null counts as a
        /// real value and still makes HasValue true.
        /// </summary>
        internal static readonly object NoValue = new object();
        
        private readonly object _value;
        private readonly string _bindingExpression;

        /// <summary>
        /// Creates an instance of <see cref="DataBindingSerializedValue"/> from a binding expression string.
        /// </summary>
        /// <param name="bindingExpression">Binding expression.</param>
        public DataBindingSerializedValue(string bindingExpression)
            : this(NoValue, bindingExpression)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="DataBindingSerializedValue"/>.
        /// </summary>
        /// <param name="value">Serialized string representation of the value.</param>
        /// <param name="bindingExpression">Binding expression or <c>null</c> if no binding is specified.</param>
        public DataBindingSerializedValue(object value, string bindingExpression)
        {
            _value = value;
            _bindingExpression = bindingExpression;
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="Value"/> is specified.
        /// </summary>
        public bool HasValue
        {
            // False only when built from a binding expression alone. The expression itself may be
            // null with either constructor.
            get { return _value != NoValue; }
        }

        /// <summary>
        /// Gets the serialized value of the property.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets the binding expression assigned to the property.
        /// </summary>
        public string BindingExpression
        {
            get { return _bindingExpression; }
        }
    }
}
