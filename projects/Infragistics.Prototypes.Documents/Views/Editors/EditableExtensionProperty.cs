using System;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
	// not publicly exposed
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
	public class EditableExtensionProperty : EditablePropertyBase
	{
		/// <summary>
		/// Name, type, ownership and access are all delegated to this one DataProperty.
		/// </summary>
		private readonly DataProperty _property;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditableExtensionProperty"/> class.
		/// </summary>
		/// <param name="property">The extension data property.</param>
		public EditableExtensionProperty(DataProperty property)
		{
			_property = property;
		}

		/// <summary>
		/// Gets the name of this property.
		/// </summary>
		public override string Name { get { return _property.Name; } }

		/// <summary>
		/// Gets the type of this property.
		/// </summary>
		public override Type PropertyType { get { return _property.Type.InstanceType; } }

		/// <summary>
		/// Returns true if this property is defined for the specified object.
		/// </summary>
		/// <param name="obj">The object to be examined.</param>
		public override bool IsDefinedFor(object obj)
		{
			// IsInstanceOfType also accepts subclasses of the owner type and returns false for
			// null.
			return _property.OwnerDataType.InstanceType.IsInstanceOfType(obj);
		}

		/// <summary>
		/// Converts the given value to a value of <see cref="PropertyType"/>. Implementations must be tolerant
		/// of null references. Implementations may throw an exception if the conversion is not possible.
		/// </summary>
		/// <param name="value">The value to be converted.</param>
		/// <param name="metadataService">a <see cref="IMetadataService"/> instance</param>
		public override object ConvertFrom(object value, IMetadataService metadataService)
		{
			var newType = _property.Type.InstanceType;

			// Null and values of exactly the target type pass through. Any other type, including a
			// subclass of the target, goes to metadataService, which must then be non-null.
			if (value != null && value.GetType() != newType)
				return metadataService.Convert(value, newType);

			return value;
		}

		/// <summary>
		/// Gets the value of this property for the specified object.
		/// </summary>
		/// <param name="obj">The object containing the property.</param>
		/// <returns>A value of <see cref="PropertyType"/></returns>
		public override object GetValue(object obj)
		{
			// This throws an InvalidCastException for objects that are not a DataObject, and
			// IsDefinedFor does not check for that.
			return _property.GetValue((DataObject)obj);
		}

		/// <summary>
		/// Sets the value of this property on the specified object.
		/// </summary>
		/// <param name="obj">The object containing the property.</param>
		/// <param name="value">A value of <see cref="PropertyType"/></param>
		public override void SetValue(object obj, object value)
		{
			// The value is stored as given, because ConvertFrom is not applied here.
			_property.SetValue((DataObject)obj, value);
		}
	}
}
