using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Exposes methods that will provide the properties for an Editable class/object
    /// </summary>
    public interface IPropertyEditorMetadataProvider
    {
        /// <summary>
        /// The key matches IEditableProperty.PropertyEditorKey and selects which properties are
        /// exposed.
        /// </summary>
        IEnumerable<IEditableProperty> GetEditableProperties(string propertyEditorKey);
    }
}
