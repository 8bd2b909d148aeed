/*
 * Exposes the editor that a binding browser works on and raises BindingSelected when a binding is
 * chosen.
 */
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Models.PropertyEditor
{
    public interface IBindingBrowser
    {
        PropertyEditorControl SelectedEditor { get; set; }

        event System.EventHandler<BindingSelectedEventArgs> BindingSelected;
    }
}
