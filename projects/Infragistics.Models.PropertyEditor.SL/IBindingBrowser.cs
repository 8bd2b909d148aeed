using System;

namespace Infragistics.Models.PropertyEditor
{
    // <summary>
    // Provides an interface for a binding editor.
    // </summary>
    public interface IBindingBrowser
    {
        /// <summary>
        /// Gets or sets the selected property editor.
        /// </summary>
        Infragistics.Models.PropertyEditor.EditControls.PropertyEditorControl SelectedEditor { get; set; }

        /// <summary>
        /// Occurs when a binding is selected.
        /// </summary>
        event EventHandler<BindingSelectedEventArgs> BindingSelected;
    }
}
