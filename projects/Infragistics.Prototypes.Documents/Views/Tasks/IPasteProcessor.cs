using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Provides a hook whereby clients of <see cref="ViewEditorService.PasteToDocument" /> may update values before the objects are pasted into the document.
    /// </summary>
    public interface IPasteProcessor
    {
        /// <summary>
        /// Sets <paramref name="value" /> as the value of the given <paramref name="dataProperty" /> on the given <paramref name="obj" />.
        /// </summary>
        /// <param name="obj">data object</param>
        /// <param name="dataProperty">data prop</param>
        /// <param name="value">value to set</param>
        void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value);
    }
}
