/*
 * Supplies a control's editor actions as a list and its editable properties as a sequence.
 */
using System.Collections.Generic;
using Infragistics.Models.PropertyEditor;

namespace Infragistics.Prototypes.Controls.Design
{
    public interface IPropertyEditorPeer
    {
        IList<IEditorAction> GetEditorActions();
        IEnumerable<IEditableProperty> GetEditableProperties();
    }
}
