using System;
using System.Collections.Generic;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{

    /// <summary>
    /// Presents a property that can be edited using an <see cref="IEditableProperty"/> component.
    /// </summary>
    public abstract class EditablePropertyBase : IEditableProperty
    {
        private object _defaultValue;

        /// <summary>
        /// Gets the CLR type of the property.
        /// </summary>
        public abstract Type PropertyType { get; }

        /// <summary>
        /// Determines whether <param name="obj"/> is a valid target object to be edited.
        /// </summary>
        /// <param name="obj">Object to verify.</param>
        /// <returns></returns>
        public abstract bool IsDefinedFor(object obj);

        /// <summary>
        /// Converts the value of the property before setting if through <see cref="SetPropertyValue"/> method.
        /// </summary>
        /// <param name="value">Value of the property, as it is present in the control inside <see cref="DataPropertyEditor"/>.</param>
        /// <param name="metadataService">The <see cref="MetadataService" /> instance used for the conversion.</param>
        /// <returns></returns>
        public abstract object ConvertFrom(object value, MetadataService metadataService);

        /// <summary>
        /// Retrieves the value of the property in the specified object.
        /// </summary>
        /// <param name="obj">Object to retrieve the property from.</param>
        /// <returns></returns>
        public abstract object GetValue(object obj);

        /// <summary>
        /// Sets the value of the property in the specified object.
        /// </summary>
        /// <param name="obj">Object to set the property to.</param>
        /// <param name="value">The new value of the property.</param>
        public abstract void SetValue(object obj, object value);

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// If <see cref="UpdatesMultipleProperties"/> is true you have to indicate property dependencies using this property
        /// </summary>
        public String[] PropertyDependendcies { get; set; }

        /// <summary>
        /// Gets or sets the editor component key. This value is used when the editor operate in dynamic mode so the 
        /// <see cref="PropertyEditorContextService"/> resolve the editor component.
        /// </summary>
        public string PropertyEditorKey
        {
            get { return _propertyEditorKey; }
            set { _propertyEditorKey = value; }
        }

        /// <summary>
        /// If <c>True</c> this editable property update more than one property.
        /// Used to dynamic binding a block property, like Padding (Infragistics.Controls.Dock) or CornerRadius (Infragistics.Controls.Shapes)
        /// </summary>
        public virtual bool UpdatesMultipleProperties
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the default value of this property as a result of the value gotten from
        /// <see cref="EditControlsService.GetDefaultValue(Type)"/> method for the <see cref="PropertyType"/>.
        /// Or explicity sets the new value here.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                // A null cache counts as not yet computed, so a null default is looked up again on
                // every read, and setting null makes the next read fall back to the service
                // default.
                return _defaultValue ?? (_defaultValue = EditControlsService.GetDefaultValue(PropertyType));
            }

            set
            {
                // Setting a value here bypasses the lookup for as long as it is non-null.
                _defaultValue = value;
            }
        }


        /// <summary>
        /// Gets or sets a <see cref="T:System.Boolean" /> value that indicates whether the
        /// control is visible in a property editor panel (<see cref="PropertyEditorPanel"/>).
        /// </summary>
        public bool IsBrowsable { get; set; }

        /// <summary>
        /// If <c>True</c> you need provide a stlye for <c>PropertyEditorControlContainer</c> in your 
        /// <see cref="PropertyEditorPanel"/> that can hide/show your control.
        /// </summary>
        public bool HasCustomContainer { get; set; }

        /// <summary>
        /// Identifies the control position within the grid that contains all the present controls.
        /// </summary>
        public GridPosition Position { get; set; }

        /// <summary>
        /// Starts at the default category, whose Index is DefaultIndex, so an unassigned property
        /// sorts ahead of any assigned category.
        /// </summary>
        private EditablePropertyCategory _category = new EditablePropertyCategory();

        /// <summary>
        /// Identifies the category where this control will appear.
        /// </summary>
        public EditablePropertyCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Empty rather than null, so the description region can bind to it without a null check.
        /// </summary>
        private string _description = string.Empty;

        /// <summary>
        /// Identifies the description used in the informative region of the control.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets the <see cref="EditorAttribute"/> for this property. <c>Null</c> if there is no attribute.
        /// </summary>
        public EditorAttribute Editor { get; set; }

        /// <summary>
        /// Identifies if the property is enable or disable (<c>True</c>, <c>False</c>). If equal <c>Null</c> the 
        /// property is enable or disable using the <see cref="IsEnabledFunc"/>.
        /// </summary>
        public bool? IsEnabled { get; set; }

        /// <summary>
        /// Identifies a function that determine if the property is enable or disable, using the 
        /// dependent properties <see cref="PropertyDependendcies"/>.
        /// </summary>
        public Func<IEnumerable<object>, bool> IsEnabledFunc { get; set; }

        /// <summary>
        /// Identifies the property as "secondary".
        /// </summary>
        public bool IsSecondary { get; set; }

        /// <summary>
        /// Identifies the caption of the property, when it is visible through the <see cref="PropertyEditorPanel"/> control.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets the validation attribute if it exists, <c>Null</c> otherwise.
        /// </summary>
        public ValidationAttribute ValidationAttribute { get; set; }

        /// <summary>
        /// Converts the specified property value to the specified type considering the default
        /// behavior (i.e. using <see cref="MetadataService.Convert(object, Type)"/> method) or a custom 
        /// behavior overriding this method.
        /// </summary>
        public virtual object ConvertTo(object propertyValue, Type type, MetadataService metadataService)
        {
            // Null is returned unchanged, with no conversion attempted even for value types.
            if (propertyValue != null)
            {
                // A value already of the target type, or of a derived type, is returned as is;
                // only mismatches go through the metadata service.
                if (!type.IsInstanceOfType(propertyValue))
                {
                    return metadataService.Convert(propertyValue, type);
                }
            }

            return propertyValue;
        }

        /// <summary>
        /// Validates the specified value with the <see cref="ValidationAttribute"/> and throw a 
        /// <see cref="FormatException"/> if the value is not valid.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="selection">Current list of objects selected used to evaluate the result of the validation method.</param>
        public void Validate(object value, IEnumerable<object> selection)
        {
            if (ValidationAttribute != null)
            {
                // The FormatException raised below is itself caught and wrapped again, so callers
                // always see the validation message, sometimes with an inner exception carrying
                // the same message.
                try
                {
                    var func = ValidationAttribute.ValidationFunction;
                    // The function receives the whole selection so that a rule can depend on the
                    // other selected objects.
                    if (!func(value, selection))
                    {
                        throw new FormatException(ValidationAttribute.ValidationMessage);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure inside the validation function, including a null function, is
                    // reported as invalid input with the attribute's message.
                    throw new FormatException(ValidationAttribute.ValidationMessage, ex);
                }
            }
        }

        /// <summary>
        /// Starts empty, so a property with no key assigned never reads as null.
        /// </summary>
        private string _propertyEditorKey = "";

        /// <summary>
        /// Identifies the declaring type of the property.
        /// </summary>
        public Type DeclaringType { get; set; }
    }
}
