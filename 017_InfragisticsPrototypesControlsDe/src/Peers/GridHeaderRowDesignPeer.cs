using System.Collections.Generic;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    /// <summary>
    /// The header row offers no editor actions and returns an empty array instead of null.
    /// </summary>
    public class GridHeaderRowDesignPeer : IPropertyEditorPeer
    {
        IList<EditorAction> IPropertyEditorPeer.GetEditorActions()
        {
            return new EditorAction[0];
        }
    }
}
