/*
 * Ungroups a selected group through the grouping services, in a transaction unless the caller
 * already holds one. OnLoading offers the action only when the model is a Group.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class UngroupEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private Group _model;

        public UngroupEditorAction(ViewDesignerServices services) : base(services)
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
            Action ungroup = () =>
            {
                // The grouping service takes a collection, so the single group is wrapped in a
                // one-element array.
                this.Services.GroupingServices.Ungroup(new[] { _model });
            };

            // An existing transaction is joined directly so that the ungroup is not nested in a
            // second one.
            if (insideTransaction)
                ungroup();
            else
                Services.ExecuteInsideTransaction(SR.TransactionUngroup, ungroup);
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            _model = model as Group;
            // Models of any other type leave _model null and hide the action.
            return !(_model == null);
        }
    }
}
