using System;
using System.Collections.Generic;

using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Models.PropertyEditor
{
	/// <summary>
	/// A base class for editable properties
	/// </summary>
	public abstract class EditablePropertyBase : IEditableProperty
	{
		#region Constructors

		/// <summary>
		/// Instances come only from subclasses, which must supply PropertyType, GetValue, SetValue,
		/// ConvertFrom and IsDefinedFor. IsBrowsable and HasCustomContainer start false. IsEnabled
		/// starts null, so IsEnabledFunc decides until a value is assigned.
		/// </summary>
		protected EditablePropertyBase( )
		{
		}

		#endregion //Constructors

		#region Properties

		#region Public Properties

		#region DeclaringType

		/// <summary>
		/// Returns the declaring type of the underlying property.
		/// </summary>
		public Type DeclaringType { get; set; }

		#endregion //DeclaringType

		#region Name

		/// <summary>
		/// Returns the name of the property.
		/// </summary>
		public virtual string Name { get; set; }

		#endregion //Name

		#region PropertyDependencies

		/// <summary>
		/// Returns the names of properties that depend on this property.
		/// </summary>
		public string[] PropertyDependendcies { get; set; }

		#endregion //PropertyDependencies

		#region PropertyEditorKey

		private string _propertyEditorKey = "";

		/// <summary>
		/// Returns the editor strategy that should be used to provide user interface for the property
		/// or <c>null</c> if default strategy should be used.
		/// </summary>
		public string PropertyEditorKey
		{
			get
			{
				return _propertyEditorKey;
			}
			set
			{
				_propertyEditorKey = value;
			}
		}

		#endregion //PropertyEditorKey

		#region PropertyType

		/// <summary>
		/// Returns the property type of the underlying property.
		/// </summary>
		public abstract Type PropertyType { get; }

		#endregion //PropertyType

		#region UpdatesMultipleProperties

		/// <summary>
		/// Gets whether the property updates multiple target properties.
		/// </summary>
		public virtual bool UpdatesMultipleProperties { get { return false; } }

		#endregion //UpdatesMultipleProperties

		/// <summary>
		/// Null means the default has not been resolved yet.
		/// </summary>
		private object _defaultValue;

		#region DefaultValue

		/// <summary>
		/// Gets/sets the default value for this property.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If specified, this value will be used as DefaultValue when <see cref="Reset"/> is called.
		/// </para>
		/// <para class="note"><b>Note: </b>Assigning a new value to this property won't call the <see cref="Reset"/> method.
		/// It could be called manually if necessary.</para>
		/// </remarks>
		public object DefaultValue
		{
			get
			{
				// Resolved lazily from PropertyType and then cached. A null type default is never
				// cached, so the lookup repeats on each read. Assigning null brings back the type
				// default rather than storing null.
				return _defaultValue ?? ( _defaultValue = EditControlsService.GetDefaultValue( this.PropertyType ) );
			}
			set
			{
				_defaultValue = value;
			}
		}

		#endregion //DefaultValue

		#region IsBrowsable

		///<summary>
		///Gets or sets whether this property is visible in the PropertyEditor
		///</summary>
		public bool IsBrowsable { get; set; }

		#endregion //IsBrowsable

		#region HasCustomContainer

		/// <summary>
		/// Gets or sets whether the each editor of this property handles the creation of the custom container.
		/// </summary>
		public bool HasCustomContainer { get; set; }

		#endregion //HasCustomContainer

		#region Position

		/// <summary>
		/// Gets or sets the <see cref="GridPosition"/> of an editable property in a multiple items selection.
		/// </summary>
		public GridPosition Position { get; set; }

		#endregion //Position

		#region Category

		/// <summary>
		/// Each property starts with its own category, which has an empty name and DefaultIndex.
		/// Category is therefore never null unless null is assigned.
		/// </summary>
		private EditablePropertyCategory _category = new EditablePropertyCategory( );

		/// <summary>
		/// Gets or sets the category for this editable property, used by the categorized mode.
		/// </summary>
		public EditablePropertyCategory Category
		{
			get
			{
				return _category;
			}
			set
			{
				_category = value;
			}
		}

		#endregion //Category

		#region Description

		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		private string _description = string.Empty;

		/// <summary>
		/// Gets the description of the editable property.
		/// </summary>
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		#endregion //Description

		#region BrowsableWhenMultiple

		/// <summary>
		/// Gets whether this property is visible when multiple items are edited.
		/// </summary>
		public virtual bool BrowsableWhenMultiple { get { return true; } }

		#endregion //BrowsableWhenMultiple

		#region Editor

		/// <summary>
		/// Gets or sets the property editor wrapped in an <see cref="EditorAttribute"/> instance.
		/// </summary>
		public EditorAttribute Editor { get; set; }
		
		#endregion //Editor

		#region IsEnabled

		/// <summary>
		/// Gets or sets whether this property is enabled in the PropertyEditor.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// When a non-null value is assigned, it always overrides the logic determined by <see cref="IsEnabledFunc"/>.
		/// </para>
		/// </remarks>
		/// <see cref="IsEnabledFunc"/>
		public bool? IsEnabled { get; set; }

		#endregion //IsEnabled

		#region IsEnabledFunc

		/// <summary>
		/// Gets or sets the function which updates <see cref="IsEnabled"/> value when necessary.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The delegate accepts one argument - the list of the selected objects - built in <see cref="DataPropertyEditor" />.
		/// </para>
		/// <para class="note"><b>Note: </b>If non-<c>null</c> value is assigned to <see cref="IsEnabled"/> property this property is not used.</para>
		/// </remarks>
		public Func<IEnumerable<object>, bool> IsEnabledFunc { get; set; }

		#endregion //IsEnabledFunc

		#region IsVisibleFunc

		/// <summary>
		/// Gets or sets the function which updates the visibility when necessary.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The delegate accepts one argument - the list of the selected objects - built in <see cref="DataPropertyEditor" />.
		/// </para>
		/// </remarks>
		public Func<IEnumerable<object>, bool> IsVisibleFunc { get; set; }

		#endregion //IsVisibleFunc

	    #region IsSecondary

	    public bool IsSecondary { get; set; }

	    #endregion //IsSecondary

		#region Caption

		/// <summary>
		/// Get or sets the caption fo the property.
		/// </summary>
		public string Caption { get; set; }

		#endregion //Caption

		#region ValidationAttribute

		/// <summary>
		/// Gets the <see cref="ValidationAttribute"/> applied to this property.
		/// </summary>
		public ValidationAttribute ValidationAttribute { get; set; }

		#endregion //ValidationAttribute

		#endregion //Public Properties
		#endregion //Properties

		#region Methods

		#region Public Methods

		#region IsDefinedFor

		/// <summary>
		/// Checks if the specified object exposes the underlying <see cref="T:Infragistics.Models.PropertyEditor.EditablePropertyBase"/>.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public abstract bool IsDefinedFor( object obj );

		#endregion //IsDefinedFor

		#region ConvertFrom

		/// <summary>
		/// Converts the specified value to one appropriate for the underlying property.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="metadataService"></param>
		/// <returns></returns>
		public abstract object ConvertFrom( object value, IMetadataService metadataService );

		#endregion //ConvertFrom

		#region ConvertTo

		/// <summary>
		/// Converts the specified value to the requested type.
		/// </summary>
		/// <param name="propertyValue"></param>
		/// <param name="type"></param>
		/// <param name="metadataService"></param>
		/// <returns></returns>
		public virtual object ConvertTo( object propertyValue, Type type, IMetadataService metadataService )
		{
			// Null and values already of the requested type are returned untouched, so
			// metadataService is consulted only when a real conversion is needed. type must be
			// non-null whenever propertyValue is.
			if ( propertyValue != null && !type.IsInstanceOfType( propertyValue ) )
			{
				return metadataService.Convert( propertyValue, type );
			}

			return propertyValue;
		}

		#endregion //ConvertTo  
        
		#region GetValue

		/// <summary>
		/// Returns the value of the underlying property.
		/// </summary>
		/// <param name="obj">Owner object</param>
		/// <returns></returns>
		public abstract object GetValue( object obj );

		#endregion //GetValue

		#region SetValue

		/// <summary>
		/// Sets the value of the underlying property.
		/// </summary>
		/// <param name="obj">Owner object</param>
		/// <param name="value">Value to set</param>
		public abstract void SetValue( object obj, object value );

		#endregion //SetValue

		#region IsNotSetValue

		/// <summary>
		/// Checks if the passed in object is considered a place holder value for the 
		/// unset value. By default only checks if the value is a null reference.
		/// </summary>
		/// <param name="value">The value to check</param>
		/// <returns>True if the value represents a set value, false if it is a place holder for unset.</returns>
		public virtual bool IsNotSetValue( object value )
		{
			// This is a reference comparison against the DataPropertyEditor.NotSetValue sentinel.
			// Overrides can treat other placeholders as unset.
			return value == DataPropertyEditor.NotSetValue;
		}

		#endregion //IsNotSetValue

		#region Validate

		/// <summary>
		/// Validates the specified raw input to make sure it can be applied to the
		/// property, if not an exception is thrown.
		/// </summary>
		/// <param name="value">The value to validate, if necessary can be converted using <see cref="EditablePropertyBase.ConvertFrom"/></param>
		/// <param name="selection">The collection of items for which one or more values are being applied</param>
		public virtual void Validate( object value, IEnumerable<object> selection )
		{
			// Without a ValidationAttribute every value passes.
			if ( this.ValidationAttribute != null )
			{
				try
				{
					// A null ValidationFunction throws at this point, and that is also reported as
					// a FormatException.
					var validationFunction = this.ValidationAttribute.ValidationFunction;
					// The function receives the raw value, not one passed through ConvertFrom,
					// together with the whole selection.
					if ( !validationFunction( value, selection ) )
						throw new FormatException( this.ValidationAttribute.ValidationMessage );
				}
				catch ( Exception ex )
				{
					// Every failure is wrapped here, including the FormatException thrown just
					// above for a false result. Callers therefore always receive a FormatException
					// carrying ValidationMessage, and any original exception becomes its
					// InnerException.
					throw new FormatException( this.ValidationAttribute.ValidationMessage, ex );
				}
			}
		}

		#endregion
		#endregion //Public Methods
		#endregion //Methods
	}
}
