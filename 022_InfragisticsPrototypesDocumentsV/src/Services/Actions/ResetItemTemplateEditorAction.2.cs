/*
 * Action that resets a shared part's template. It is offered only for shared parts that were added
 * in the scene editor's current key frame.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class ResetItemTemplateEditorAction : ViewDesignerEditorAction
    {
        private ISharedPart _model;

        public ResetItemTemplateEditorAction(ViewDesignerServices services) : base(services)
        {
            Description = SR.ResetItemTemplateAction;
            Tooltip = SR.CtxPanelResetItemTemplateTooltip;
        }

        public override void Unload()
        {
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            this.Services.TemplateEditorServices.ResetTemplate(_model);
        }

        protected override bool Load(DataObject model, System.Action<EditorAction> reloadActionCallback = null)
        {
            Unload();

            _model = model as ISharedPart;

            // Both checks must pass. A shared part added in an earlier key frame is still stored
            // in _model, but the action is rejected.
            return (_model != null) && this.Services.SceneEditorServices.WasAddedInCurrentKeyFrame(model);
        }
    }
}
