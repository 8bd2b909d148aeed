using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// This interface represents certain things for editable properties.
    /// </summary>
    public interface IEditableProperty
    {
        /// <summary>
        /// Gets the type which declares this property.
        /// </summary>
        Type DeclaringType { get; }

        /// <summary>
        /// Gets the name of this property.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Gets the array of property dependencies.
        /// </summary>
        String[] PropertyDependendcies { get; }

        /// <summary>
        /// Gets the key of the property editor.
        /// </summary>
        String PropertyEditorKey { get; }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        Type PropertyType { get; }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        Object DefaultValue { get; }

        /// <summary>
        /// Gets whether it should be browsable.
        /// </summary>
        Boolean IsBrowsable { get; }

        /// <summary>
        /// Gets whether it has a custom container.
        /// </summary>
        Boolean HasCustomContainer { get; }

        /// <summary>
        /// Gets the category of the property.
        /// </summary>
        EditablePropertyCategory Category { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Gets the editor attribute.
        /// </summary>
        EditorAttribute Editor { get; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        GridPosition Position { get; }

        /// <summary>
        /// Gets a bool value denoting whether it is enabled.
        /// </summary>
        Boolean? IsEnabled { get; }

        /// <summary>
        /// Gets a bool value denoting whether it updates multiple properties.
        /// </summary>
        Boolean UpdatesMultipleProperties { get; }

        /// <summary>
        /// Gets a bool value denoting whether it is browsable while multiple objects are selected.
        /// </summary>
        Boolean BrowsableWhenMultiple { get; }

        /// <summary>
        /// Gets the function to determine enabling rules on that property.
        /// </summary>
        Func<IEnumerable<Object>, Boolean> IsEnabledFunc { get; }

        /// <summary>
        /// Gets the function to determine visibility of this property.
        /// </summary>
        Func<IEnumerable<Object>, Boolean> IsVisibleFunc { get; }

        /// <summary>
        /// Gets whether it is secondary.
        /// </summary>
        Boolean IsSecondary { get; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        String Caption { get; }

        /// <summary>
        /// Determines whether it is defined for the given object.
        /// </summary>
        /// <param name="obj">The object to determine.</param>
        /// <returns>Bool value denoting whether it is defined for the given object.</returns>
        Boolean IsDefinedFor(Object obj);

        /// <summary>
        /// Determines whether the given value denotes a value that is not set.
        /// </summary>
        /// <param name="value">The value to determine.</param>
        /// <returns>Bool value denoting whether the given value denotes a value that is not set.</returns>
        Boolean IsNotSetValue(Object value);

        /// <summary>
        /// Converts the given value to the given type.
        /// </summary>
        /// <param name="propertyValue">The value to convert.</param>
        /// <param name="type">The type to convert to.</param>
        /// <param name="metadataService">A metadata service for the editable property.</param>
        /// <returns>The converted object.</returns>
        Object ConvertTo(Object propertyValue, Type type, IMetadataService metadataService);

        /// <summary>
        /// Converts from the given value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="metadataService">A metadata service for the editable property.</param>
        /// <returns>The converted object.</returns>
        Object ConvertFrom(Object value, IMetadataService metadataService);

        /// <summary>
        /// Validates the given value with the given selection.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="selection">The selection for the validation.</param>
        void Validate(Object value, IEnumerable<Object> selection);

        /// <summary>
        /// Gets the value for the given object.
        /// </summary>
        /// <param name="obj">The object to get the value for.</param>
        /// <returns>The value.</returns>
        Object GetValue(Object obj);

        /// <summary>
        /// Sets the value for the given object.
        /// </summary>
        /// <param name="obj">The object to set the value for.</param>
        /// <param name="value">The value to set.</param>
        void SetValue(Object obj, Object value);
    }
}
