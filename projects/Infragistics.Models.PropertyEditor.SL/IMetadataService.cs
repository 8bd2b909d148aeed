using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// This interface represents the methods that a metadata service should provide.
    /// </summary>
    public interface IMetadataService
    {
        /// <summary>
        /// Add a new converter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="converter">The converter to add.</param>
        void AddConverter(Type type, TypeConverter converter);

        /// <summary>
        /// Add a new editable property.
        /// </summary>
        /// <param name="editableProperty">The property to add.</param>
        void AddPropertyMetadata(IEditableProperty editableProperty);

        /// <summary>
        /// Convert one value to the given type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="type">The type to convert to.</param>
        /// <returns>The converted value.</returns>
        Object Convert(Object value, Type type);

        /// <summary>
        /// Get all configured properties.
        /// </summary>
        /// <param name="obj">The object to get properties for.</param>
        /// <param name="propertyEditorKey">The property editor key.</param>
        /// <returns>An enumeration of configured properties.</returns>
        IEnumerable<IEditableProperty> GetConfiguredProperties(Object obj, String propertyEditorKey);

        /// <summary>
        /// Removes the given from the list of properties.
        /// </summary>
        /// <param name="editableProperty">The property to remove.</param>
        void RemovePropertyMetadata(IEditableProperty editableProperty);
    }
}
