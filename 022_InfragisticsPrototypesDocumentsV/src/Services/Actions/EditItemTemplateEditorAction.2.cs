/*
 * Action that opens the template editor for a shared part. Load accepts only models implementing
 * ISharedPart. Execute edits the template's owner when that owner is a templated items control,
 * and otherwise edits the shared part itself.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditItemTemplateEditorAction : ViewDesignerEditorAction
    {
        private ISharedPart _model;

        public EditItemTemplateEditorAction(ViewDesignerServices services) : base(services)
        {
            Description = SR.EditItemTemplateAction;
            Tooltip = SR.CtxPanelEditItemTemplateTooltip;
        }

        public override void Unload()
        {
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            // Requires a successful Load; after Unload or a rejected model, _model is null.
            var owner = _model.Template.TemplateOwner as ITemplatedItemsControl;
            if (owner != null)
            {
                this.Services.TemplateEditorServices.EditTemplate(owner);
            }
            else
            {
                this.Services.TemplateEditorServices.EditTemplate(_model);
            }
        }

        protected override bool Load(DataObject model, System.Action<EditorAction> reloadActionCallback = null)
        {
            Unload();

            _model = model as ISharedPart;

            return _model != null;
        }
    }
}
