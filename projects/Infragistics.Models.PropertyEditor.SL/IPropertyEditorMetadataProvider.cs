using System;
using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Provides the metadata for property editor.
    /// </summary>
    public interface IPropertyEditorMetadataProvider
    {
        /// <summary>
        /// Gets the editable properties for the specified property editor key.
        /// </summary>
        /// <param name="propertyEditorKey">The property editor key.</param>
        /// <returns>The collection of the editable properties for the property editor.</returns>
        IEnumerable<IEditableProperty> GetEditableProperties(String propertyEditorKey);
    }
}
