/*
 * Action that deletes through the control design services and passes on the transaction flag. Load
 * accepts any model without a selectability check, and the secondary text is picked once, in the
 * constructor, according to whether the platform is Mac.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class RemoveItemEditorAction : ViewDesignerEditorAction
    {
        DataObject _model;

        public RemoveItemEditorAction(ViewDesignerServices services)
            : base(services)
        {
            Description = SR.RemoveItemAction;
            Tooltip = SR.CtxPanelRemoveItemTooltip;
            SecondaryText = EnvironmentHelper.IsMac ? SR.RemoveItemActionSecondaryTextMac : SR.RemoveItemActionSecondaryText;
        }

        public override void Unload()
        {
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            // Delete receives only the transaction flag, not _model.
            this.Services.ControlDesignServices.Delete(insideTransaction);
        }

        protected override bool Load(DataObject model, System.Action<EditorAction> reloadActionCallback = null)
        {
            Unload();
            _model = model;
            return true;
        }
    }   
}
