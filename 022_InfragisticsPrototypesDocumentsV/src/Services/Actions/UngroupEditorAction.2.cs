/*
 * Action that dissolves a selected group through the grouping services. It runs in its own named
 * transaction unless the caller already holds one, and only Group models are accepted.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class UngroupEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private Group _model;

        public UngroupEditorAction(ViewDesignerServices services)
            : base(services)
        {
            Description = SR.UngroupAction;
            Tooltip = SR.CtxPanelUngroupTooltip;
        }

        public override void Unload()
        {
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            var action = new System.Action(() =>
            {
                this.Services.GroupingServices.Ungroup(_model);
            });

            if (insideTransaction)
            {
                action();
                return;
            }

            this.Services.ExecuteInsideTransaction(SR.TransactionUngroup, action);
        }

        protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            // Overwritten on each load, so a non-group model leaves null here and the action is
            // rejected.
            _model = model as Group;
            return _model != null;
        }
    }
}
