/*
 * Action that opens the definition behind a selected screen part instance. The instance's template
 * reference is resolved to a file in the active project, and that file is opened and activated
 * with an empty completion callback.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditScreenPartAction : SelectableElementEditorActionBaseViewModel
    {
        private ScreenPartInstance _instance;
        
        public EditScreenPartAction(ViewDesignerServices services): base(services)
        {
            Description = SR.EditScreenPart;
        }

        public override void Unload()
        {
        }

        public override void Execute(bool insideTransaction)
        {
            var file = this.Services.EnvironmentServices.ActiveProject.GetFile(_instance.TemplateReference);
            this.Services.EnvironmentServices.OpenAndActivate(file, x => { });
        }

        protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            // Unload keeps _instance, so each load overwrites it, with null for any model that is
            // not an instance.
            _instance = model as ScreenPartInstance;
            return _instance != null;
        }
    }
}
