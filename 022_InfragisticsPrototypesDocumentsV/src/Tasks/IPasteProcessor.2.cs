using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Defines a an interface for the paste processors to be able to manipulate some aspects of the paste action.
    /// </summary>
    public interface IPasteProcessor
    {
        /// <summary>
        /// Sets a property value for a given <see cref="DataObject"/>. Use this instead of setting the value directly on the object
        /// since that could be deferred until the entire elements structure is copied. 
        /// </summary>
        /// <param name="obj">The data object for which you want to set the property.</param>
        /// <param name="dataProperty">The data property that you want set.</param>
        /// <param name="value">The value that will get set.</param>
        void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value);
    }
}
