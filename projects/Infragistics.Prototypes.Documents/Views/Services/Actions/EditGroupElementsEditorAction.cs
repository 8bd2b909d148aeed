/*
 * Action that puts a selected group into editing mode, then clears the selection and focuses the
 * design surface. Only Group models are accepted, and Unload keeps the stored group.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditGroupElementsEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private Group _group;

        public EditGroupElementsEditorAction(ViewDesignerServices services)
            : base(services)
        {
            Description = SR.EditGroupElements;
        }

        public override void Unload()
        {
        }

        public override void Execute(bool insideTransaction)
        {
            this.Services.GroupingServices.EditGroup(_group);
            this.Services.SelectionServices.UnselectAll();
            this.Services.Surface.FocusDesignSurface();
        }

        protected override bool OnLoading(DataObject model, System.Action<Prototypes.Controls.Design.EditorAction> reloadActionCallback)
        {
            // Replaced on every load; a non-group model stores null and is rejected.
            _group = model as Group;
            return _group != null;
        }
    }
}
