using System;
using System.ComponentModel;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Represents a structure that holds a value for a given property.
	/// </summary>
	public struct DataPropertyValue
	{
		#region Members

		DataProperty _property;
		object _value;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates a new DataPropertyValue instance.
		/// </summary>
		/// <param name="property">The property for the value.</param>
		/// <param name="value">The value to assign to a property.</param>
		public DataPropertyValue(DataProperty property, object value)
		{
			_property = property;
			_value = value;
		}

		/// <summary>
		/// An empty structure.
		/// </summary>
		public static readonly DataPropertyValue Empty = new DataPropertyValue();

		#endregion //Constructor

		#region Interface

		/// <summary>
		/// Gets the property.
		/// </summary>
		public DataProperty Property
		{
			get
			{
				return _property;
			}
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
		}
		#endregion //Interface

		#region Operators

		/// <summary>
		/// Lets you compare two DataPropertyValue instances to see whether they are equal.
		/// </summary>
		/// <param name="value1">The first DataPropertyValue to compare to the second instance.</param>
		/// <param name="value2">The second DataPropertyValue to compare to the first instance.</param>
		/// <returns>True if the instances are equal.</returns>
		public static bool operator ==(DataPropertyValue value1, DataPropertyValue value2)
		{
			// Two pairs are equal only when both the properties and the values match. GetHashCode
			// must stay consistent with this test, so pairs that compare equal here must also
			// produce the same hash.
			return value1._property == value2._property && 
				DataObject.EqualValues(value1._value, value2._value);
		}

		/// <summary>
		/// Lets you compare two DataPropertyValue instances to see whether they are not equal.
		/// </summary>
		/// <param name="value1">The first DataPropertyValue to compare to the second instance.</param>
		/// <param name="value2">The second DataPropertyValue to compare to the first instance.</param>
		/// <returns>True if the instances are not equal.</returns>
		public static bool operator !=(DataPropertyValue value1, DataPropertyValue value2)
		{
			return !(value1 == value2);
		}

		/// <summary>
		/// See <see cref="Object.Equals(Object)"/>
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			// The is check guards the unboxing cast, so it never throws.
			return obj is DataPropertyValue
				? (DataPropertyValue)obj == this
				: false;
		}

		/// <summary>
		/// See <see cref="Object.GetHashCode()"/>
		/// </summary>
		public override int GetHashCode()
		{
			// A null property or value adds 0, so Empty hashes to 0. The two hashes are summed,
			// and the sum wraps on overflow in an unchecked context.
			int hash = _property != null ? _property.GetHashCode() : 0;

			if (_value != null)
				hash += _value.GetHashCode();

			return hash;
		}


		/// <summary>
		/// See <see cref="object.ToString()"/>.
		/// </summary>
		public override string ToString()
		{
			// A null operand concatenates as an empty string, so Empty prints as " = ".
			return _property + " = " + _value;
		}

		#endregion //Operators

		#region Internal Methods

		/// <summary>
		/// This mutates the struct in place. Called on a copy, such as a property result or the
		/// readonly Empty field, it changes only that copy.
		/// </summary>
		internal void Reset()
		{
			_property = null;
			_value = null;
		}

		#endregion //Internal Methods
	}
}
