/*
 * Base for editor actions that apply only to selectable elements. Load rejects any model the
 * services report as not selectable, and otherwise hands it, together with the reload callback, to
 * the subclass's OnLoading.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public abstract class SelectableElementEditorActionBaseViewModel : ViewDesignerEditorAction
    {
        protected abstract bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback);

        protected SelectableElementEditorActionBaseViewModel(ViewDesignerServices services)
            : base(services)
        {
        }

    	protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            if (!this.Services.IsSelectable(model))
                return false;

            return OnLoading(model, reloadActionCallback);
        }
    }
}
