/*
 * Action that creates a screen part. Whether it is offered is decided by the screen part service
 * for the loaded element; Execute calls the service without arguments and ignores the transaction
 * flag.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class ConvertToScreenPartAction : SelectableElementEditorActionBaseViewModel
    {
        public ConvertToScreenPartAction(ViewDesignerServices services)
            : base(services)
        {
            this.Description = SR.ConvertToScreenPartAction;
        }

        public override void Unload()
        {
        }

        public override void Execute(bool insideTransaction)
        {
            this.Services.ScreenPartServices.CreateScreenPart();
        }

        protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            return this.Services.ScreenPartServices.CanCreateScreenPart(model);
        }
    }
}
