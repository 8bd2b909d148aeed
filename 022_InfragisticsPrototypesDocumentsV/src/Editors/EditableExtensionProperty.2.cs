namespace Infragistics.Prototypes.Documents.Views.Editors
{
    using System;
    using System.Linq;
    using System.Text;
    using Infragistics.Models.Data;
    using Infragistics.Models.PropertyEditor;

    /// <summary>
    /// Extension property for standard panels.
    /// </summary>
    public class EditableExtensionProperty : EditablePropertyBase
    {
        /// <summary>
        /// The data property being manipulated.
        /// </summary>
        private readonly DataProperty _property;

        /// <summary>
        /// Initializes a new instance of <see cref="EditableExtensionProperty"/>
        /// </summary>
        /// <param name="property">Extension property to manipulate</param>
        public EditableExtensionProperty(DataProperty property)
        {
            this._property = property;
        }

        /// <summary>
        /// Gets the name of the property being edited.
        /// </summary>
        public override string Name
        {
            // Name and type come from the wrapped data property, so one instance edits exactly one
            // extension property.
            get { return this._property.Name; }
        }

        /// <summary>
        /// Gets the type of the property being edited.
        /// </summary>
        public override Type PropertyType
        {
            get { return this._property.Type.InstanceType; }
        }

        /// <summary>
        /// Determines whether the specified object is defined for this instance.
        /// </summary>
        /// <param name="obj">Object to check if the property is defined on.</param>
        /// <returns><c>true</c> if the this instance is defined otherwise <c>false</c></returns>
        public override bool IsDefinedFor(object obj)
        {
            // Defined for any object whose runtime type is, or derives from, the property's owner
            // type.
            return this._property.OwnerDataType.InstanceType.IsInstanceOfType(obj);
        }

        /// <summary>
        /// Converts a property value from one type to another.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="metadataService">Metadata service providing access to a type specific converter.</param>
        /// <returns>Converted value; <c>null</c> if the value passed in cannot be converted.</returns>
        public override object ConvertFrom(object value, MetadataService metadataService)
        {
            Type targetType = this._property.Type.InstanceType;
            // A null value or one already of the target type is returned unchanged; only other
            // types go through the metadata service.
            if (value != null && value.GetType() != targetType)
            {
                return metadataService.Convert(value, targetType);
            }

            return value;
        }

        /// <summary>
        /// Gets the value associated with the object.
        /// </summary>
        /// <param name="obj">Object to get the value from.</param>
        /// <returns>Value from the object.</returns>
        public override object GetValue(object obj)
        {
            // The cast throws for objects that are not DataObject; callers are expected to check
            // IsDefinedFor first.
            return this._property.GetValue((DataObject)obj);
        }

        /// <summary>
        /// Updates the value of the object with the new value.
        /// </summary>
        /// <remarks><para class="note"><b>Note:</b> This method should only be called after calling <see cref="ConvertFrom(object, MetadataService)" />.</para></remarks>
        /// <param name="obj">Object to update.</param>
        /// <param name="value">New value of the object.</param>
        public override void SetValue(object obj, object value)
        {
            // Stores the value as given; ConvertFrom must run first so it already has the
            // property's type.
            this._property.SetValue((DataObject)obj, value);
        }
    }
}
