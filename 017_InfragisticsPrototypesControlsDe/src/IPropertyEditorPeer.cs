using System.Collections.Generic;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// A design peer that shows actions in property editor.
    /// </summary>
    public interface IPropertyEditorPeer
    {
        /// <summary>
        /// Gets the property editor actions.
        /// </summary>
        IList<EditorAction> GetEditorActions();
    }
}
