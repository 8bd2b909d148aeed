using System;
using System.Collections.Generic;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Interface of a property that will be bound to the propertyGrid
    /// </summary>
    public interface IEditableProperty
    {
        /// <summary>
        /// Type that contains the property
        /// </summary>
        Type DeclaringType { get; }

        /// <summary>
        /// The property name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Type of the property
        /// </summary>
        Type PropertyType { get; }

        /// <summary>
        /// The value of propeties that this property depends for validation/conversion might be affected, so the property needs to be reevaluated and updated
        /// </summary>
        string[] PropertyDependendcies { get; }

        /// <summary>
        /// Identifies the key to be used to get the properties when using the PropertyEditorMetadataProvider to expose the properties
        /// </summary>
        string PropertyEditorKey { get; }

        /// <summary>
        /// Default value of the property
        /// </summary>
        object DefaultValue { get; }

        /// <summary>
        /// If not defined it is browsable
        /// </summary>
        bool IsBrowsable { get; }

        /// <summary>
        /// If true, the property editor will not use generate the place in which to show the editor. You will need to get the PropertyEditor using the GridPosition and Row and Column properties using the IEditableProperty as the dataContext for FindAncestorBindingAndGetPropertyEditor method.
        /// </summary>
        bool HasCustomContainer { get; }

        /// <summary>
        /// Define what category the property will be shown by default
        /// </summary>
        EditablePropertyCategory Category { get; }

        /// <summary>
        /// If not set or empty this description will not be shown
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Which editor to use
        /// </summary>
        EditorAttribute Editor { get; }

        /// <summary>
        /// Position for common position property editors
        /// </summary>
        GridPosition Position { get; }

        /// <summary>
        /// If populated, it will enable or disable the edit control accordingly
        /// </summary>
        bool? IsEnabled { get; }

        /// <summary>
        /// If true, the updating on one of the group member will trigger an update on all the other members
        /// </summary>
        bool UpdatesMultipleProperties { get; }

        /// <summary>
        /// If set, this function will disable the property for the selected objects if it evaluates to false
        /// </summary>
        Func<IEnumerable<object>, bool> IsEnabledFunc { get; }

        /// <summary>
        /// Identifies if the property is a secondary property
        /// </summary>
        bool IsSecondary { get; }

        /// <summary>
        /// Gets the caption to be shown for the property name.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Validate if obj is of type DeclaringType used when getting value
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool IsDefinedFor(object obj);

        /// <summary>
        /// Convert the type
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        object ConvertTo(object propertyValue, Type type, MetadataService metadataService);

        /// <summary>
        /// Converts a value unto the PropertyType
        /// </summary>
        /// <param name="value"></param>
        /// <param name="metadataService"></param>
        /// <returns></returns>
        object ConvertFrom(object value, MetadataService metadataService);

        /// <summary>
        /// Validates the value for the objects in the selection
        /// </summary>
        /// <param name="value"></param>
        /// <param name="selection"></param>
        void Validate(object value, IEnumerable<object> selection);

        /// <summary>
        /// Gets the value of the object for this property
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        object GetValue(object obj);

        /// <summary>
        /// Sets the value of the object for this property
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        void SetValue(object obj, object value);
    }
}
