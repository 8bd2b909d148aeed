/*
 * Editor action that appends a new item to a selectable element. Loading stores the model, and
 * executing asks the control design services to begin editing it; an item is inserted at the end
 * only if that begin-edit call succeeds.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class AddItemEditorAction : SelectableElementEditorActionBaseViewModel
    {
        public AddItemEditorAction(ViewDesignerServices services)
            : base(services)
        {
            this.Description = SR.AddItemAction;
            this.Tooltip = SR.CtxPanelAddItemTooltip;
        }

        /// <summary>
        /// Set by OnLoading and cleared by Unload, so it is null until a model has been loaded.
        /// </summary>
        protected DataObject Model { get; private set; }

        public override void Unload()
        {
            Model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            if (this.Services.ControlDesignServices.TryBeginEdit(Model, false))
            {
                this.Services.ControlDesignServices.InsertLast(insideTransaction);
            }
        }

    	protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            this.Unload();

            Model = model;

            return true;
        }
    }
}
