using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Represents an optional value.
	/// </summary>
	public static class Optional
	{
		/// <summary>
		/// Returns an <see cref="Optional&lt;T&gt;"/> instance that contains the given value.
		/// </summary>
		/// <typeparam name="T">Type of the value.</typeparam>
		/// <param name="value">Value to wrap in an <see cref="Optional&lt;T&gt;"/>.</param>
		/// <returns><see cref="Optional&lt;T&gt;"/> that contains the value.</returns>
		public static Optional<T> Get<T>(T value)
		{
			return new Optional<T>(value);
		}
	}

	/// <summary>
	/// Represents an optional value.
	/// </summary>
	/// <typeparam name="T">Type of the optional value.</typeparam>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Optional<T> : DataObject
	{
		private bool _hasValue;
		private T _value;

		#region Metadata

		/// <summary>
		/// Readonly <see cref="DataType"/> registration instance.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		/// <summary>
		/// <see cref="DataProperty"/> accessor for the <see cref="Value"/> property.
		/// </summary>
		public static readonly DataProperty ValueProperty;

		static Optional()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Primitives",
				"Optional",
				DataTypeKind.Object,
				typeof(Optional<T>),
				typeof(DataObject),
				new Type[] { typeof(T) },
				t => new Optional<T>(),
				LoadTypeMembers,
				null);
			ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(T), default(T), DataPropertyFlags.None);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(ValueProperty);
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new empty <see cref="Optional&lt;T&gt;"/> instance.
		/// </summary>
		public Optional()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="Optional&lt;T&gt;"/> instance having the given value.
		/// </summary>
		/// <param name="value">Value to wrap in the instance.</param>
		public Optional(T value)
		{
			Value = value;
			_hasValue = true;
		}
		#endregion

		#region Methods

		#region Static operators

		/// <summary>
		/// Returns an empty <see cref="Optional&lt;T&gt;"/> instance.
		/// </summary>
		public static Optional<T> Default { get { return new Optional<T>(); } }
		#endregion

		/// <summary>
		/// Resets this optional, clearing any value it kept.
		/// </summary>
		/// <returns>True if the optional had a value; otherwise false.</returns>
		public bool Reset()
		{
			if (_hasValue)
			{
				Value = default(T);
				_hasValue = false;
				return true;
			}

			return false;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets if this optional contains a value at all.
		/// </summary>
		public bool HasValue { get { return _hasValue; } }

		/// <summary>
		/// Gets or sets the value of this instance.
		/// </summary>
		public T Value
		{
			get { return _value; }
			set
			{
				if (!EqualityComparer<T>.Default.Equals(_value, value))
					DataObjectImpl.SetValue<T>(this, ValueProperty, value, OnValuePropertyChanged, ref _value);
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Tests if another object instance is equal to this instance.
		/// </summary>
		/// <param name="obj">Second part to test for equality.</param>
		/// <returns>
		/// True if the <paramref name="obj"/> is equal to this instance; otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (!HasValue)
				return false;

			return obj is T && EqualityComparer<T>.Default.Equals(Value, (T)obj);
		}

		/// <summary>
		/// Returns a hash value for this instance.
		/// </summary>
		/// <returns>A hash value for this instance.</returns>
		public override int GetHashCode()
		{
			if (!HasValue || Value == null)
				return 0;

			return Value.GetHashCode();
		}

		/// <summary>
		/// Returns the data type of this instance.
		/// </summary>
		/// <returns>The <see cref="DataTypeInstance"/> registration.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes the property values of this instance.
		/// </summary>
		/// <param name="writer">Writer receiving the values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(ValueProperty, _value);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of a property.
		/// </summary>
		/// <param name="prop">Property to read.</param>
		/// <param name="createDefaultInstance">Whether a default instance is created.</param>
		/// <returns>The property value.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == ValueProperty)
				return Value;

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		/// <param name="prop">Property to write.</param>
		/// <param name="value">New value.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == ValueProperty)
			{
				Value = (T)value;
				return;
			}

			base.SetValue(prop, value);
		}
		#endregion

		#region Implementation

		private void OnValuePropertyChanged(T arg1, T arg2)
		{
			_hasValue = true;
		}
		#endregion
	}
}
