namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Used by <see cref="DataBindingSerializationHandler{T}"/> to indicate that its serializer has a possible updated value and an associated binding expression.
	/// </summary>
	public class DataBindingSerializedValue
	{
		/// <summary>
		/// A sentinel distinct from null, so a null Value still counts as a real value. HasValue
		/// compares against it by reference.
		/// </summary>
		internal static readonly object NoValue = new object();
		private readonly object _value;
		private readonly string _bindingExpression;

		/// <summary>
		/// Creates a new <see cref="DataBindingSerializedValue"/> that doesn't has a real value so the serialized value should be obtained as if the serializer didn't participate in the operation, but passes the <paramref name="bindingExpression"/> that should be used regardless.
		/// </summary>
		public DataBindingSerializedValue(string bindingExpression) : this(NoValue, bindingExpression) { }
		/// <summary>
		/// Creates a new <see cref="DataBindingSerializedValue"/> with the value to use and the binding expression to serialize.
		/// </summary>
		public DataBindingSerializedValue(object value, string bindingExpression)
		{
			// Passing NoValue here makes HasValue false, yet BindingExpression is kept either way.
			this._value = value;
			this._bindingExpression = bindingExpression;
		}

		/// <summary>
		/// Returns whether the serializer has a serialized value to provide.
		/// </summary>
		public bool HasValue { get { return this._value != NoValue; } }
		/// <summary>
		/// Returns the value to serialize (assuming <see cref="HasValue"/>) or <b>null</b> if it doesn't. Even if <see cref="HasValue"/> is <c>false</c>, if a <see cref="BindingExpression"/> exists, it will be used instead.
		/// </summary>
		public object Value { get { return this._value; } }
		/// <summary>
		/// Returns the binding expression that must be serialized (regardless of whether <see cref="HasValue"/> is true or false) or <b>null</b> if no binding should be serialized.
		/// </summary>
		public string BindingExpression { get { return this._bindingExpression; } }
	}
}
