/*
 * Gives the grid header row no editor actions (an empty array) and no editable properties (null).
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class GridHeaderRowDesignPeer : IPropertyEditorPeer
    {
        IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
        {
            return new IEditorAction[0];
        }

        IEnumerable<Infragistics.Models.PropertyEditor.IEditableProperty> IPropertyEditorPeer.GetEditableProperties() { return null; }
    }
}
