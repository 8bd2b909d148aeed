using System;

using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
	/// <summary>
	/// An object designed to wrap getter and setter delegates over particular type into an editable property.
	/// </summary>
	public class DelegateEditableProperty<TTarget, TProp> : EditablePropertyBase
	{
		#region Constructors

		/// <summary>
		/// Initializes an instance of the DelegateEditableProperty class, based on the getter and the setter functions.
		/// </summary>
		/// <param name="name">Name of the property.</param>
		/// <param name="getter">Getter function.</param>
		/// <param name="setter">Setter function.</param>
		public DelegateEditableProperty( string name, Func<TTarget, TProp> getter, Action<TTarget, TProp> setter )
		{
			// The name, getter and setter are fixed for the lifetime of the instance. Name
			// overrides only the getter, so a value assigned through the base setter is never
			// returned.
			this._name = name;
			this._getter = getter;
			this._setter = setter;
		}

		#endregion // Constructors

		#region Properties

		#region Public Properties

		#region Name

		private readonly string _name;

		/// <summary>
		/// Returns the name of the property.
		/// </summary>
		public override string Name
		{
			get { return _name; }
		}

		#endregion

		#region PropertyType

		/// <summary>
		/// Returns the type of the property.
		/// </summary>
		public override Type PropertyType
		{
			get { return typeof( TProp ); }
		}

		#endregion

		#endregion // Public Properties

		#endregion // Properties

		#region Methods
		#region Private/Internal Methods

		private readonly Func<TTarget, TProp> _getter;
		private readonly Action<TTarget, TProp> _setter;

		/// <summary>
		/// Returns the source of the property given the selected objects
		/// </summary>
		public virtual object GetSource( object obj )
		{
			return obj;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Checks if the specified object exposes the underlying property.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool IsDefinedFor( object obj )
		{
			// Returns false for null, since null is never an instance of TTarget.
			return obj is TTarget;
		}

		/// <summary>
		/// Converts the specified value to one appropriate for the underlying property.
		/// </summary>
		/// <param name="value">Value to be converted.</param>
		/// <param name="metadataService"></param>
		/// <returns></returns>
		public override object ConvertFrom( object value, IMetadataService metadataService )
		{
			return value;
		}

		/// <summary>
		/// Returns the value of the underlying property.
		/// </summary>
		/// <param name="obj">Owner object</param>
		/// <returns></returns>
		public override object GetValue( object obj )
		{
			// Check IsDefinedFor first: an obj that is not a TTarget throws InvalidCastException
			// here.
			return _getter( (TTarget)obj );
		}

		/// <summary>
		/// Sets the value of the underlying property.
		/// </summary>
		/// <param name="obj">Owner object</param>
		/// <param name="value">Value to set</param>
		public override void SetValue( object obj, object value )
		{
			// No conversion happens here or in ConvertFrom, so value must already be a TProp. Null
			// throws when TProp is a non-nullable value type.
			_setter( (TTarget)obj, (TProp)value );
		}

		#endregion // Public Methods
		#endregion // Methods
	}
}
