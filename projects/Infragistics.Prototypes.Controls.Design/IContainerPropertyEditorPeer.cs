using System.Collections.Generic;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Interface implemented by <see cref="IContainerManager"/> implemented classes 
    /// to prodide editable properties for a child, given their parent control manager.
    /// </summary>
    public interface IContainerPropertyEditorPeer
    {
        /// <summary>
        /// The parent supplies the properties for a child, so the same child can expose different
        /// properties under different parents.
        /// </summary>
        IEnumerable<IEditableProperty> GetChildEditableProperties(Control child);
    }
}
