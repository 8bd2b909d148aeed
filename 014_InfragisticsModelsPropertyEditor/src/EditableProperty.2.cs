using System;
using System.Dynamic;
using System.Reflection;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Editable Property found in a class decorated with <see cref="EditableClassAttribute" /> attribute
    /// </summary>
    public class EditableProperty : EditablePropertyBase
    {
        #region Members

        private PropertyInfo _property;

        #endregion

        #region Properties

        #region Property

        /// <summary>
        /// Gets the property
        /// </summary>
        public PropertyInfo Property
        {
            get
            {
                // Looked up once by name on DeclaringType, then cached. If no public property
                // matches, null is cached and later access fails.
                return _property ?? (_property = DeclaringType.GetProperty(Name));
            }
        }

        #endregion

        #region PropertyType

        /// <summary>
        /// Type of the property
        /// </summary>
        public override Type PropertyType
        {
            get { return this.Property.PropertyType; }
        }

        #endregion

        #region Valueget/set

        /// <summary>
        /// This property can be set to provide custom handling that runs before a property value is set
        /// ex. editableProperty.OnSetValue = (obj, value, prop) =>
        /// {
        ///     //your code goes here
        /// };
        /// </summary>
        public Action<object, object, PropertyInfo> OnSetValue { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Validate if obj is of type DeclaringType used when getting value
        /// </summary>
        public override bool IsDefinedFor(object obj)
        {
            // Subclasses of DeclaringType also count, so one property can apply to mixed
            // selections.
            return DeclaringType.IsInstanceOfType(obj);
        }

        /// <summary>
        /// When editing the property, the value of the editor is converted to the Property type using IConvertible interface
        /// or OnTextConvert for text base editors, OnValueChange for other controls
        /// </summary>
        public override object ConvertFrom(object value, MetadataService metadataService)
        {
            // Conversion happens only when the runtime type differs exactly. Null and exact
            // matches pass through unchanged, and a derived type is still converted.
            if (value != null && value.GetType() != PropertyType) return metadataService.Convert(value, PropertyType);
            return value;
        }

        /// <summary>
        /// Gets the property virtual get method
        /// </summary>
        public override object GetValue(object obj)
        {
            return Property.GetValue(obj, null);
        }

        /// <summary>
        /// Sets the propety virtual set method
        /// </summary>
        public override void SetValue(object obj, object value)
        {
            //Execute custom setting of value
            if (OnSetValue != null)
                OnSetValue(obj, value, Property);
            Property.SetValue(obj, value, null);
        }

        #endregion
    }
}
