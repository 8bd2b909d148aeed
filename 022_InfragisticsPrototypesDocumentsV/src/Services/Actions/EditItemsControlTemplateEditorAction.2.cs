/*
 * Action that opens the template editor for a selectable templated items control and then returns
 * focus to the design surface. Loading keeps the model only when it implements
 * ITemplatedItemsControl.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditItemsControlTemplateEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private ITemplatedItemsControl _model;

        public EditItemsControlTemplateEditorAction(ViewDesignerServices services)
            : base(services)
        {
            Description = SR.EditItemsControlTemplateAction;
            Tooltip = SR.CtxPanelEditItemsControlTemplateTooltip;
        }

        public override void Unload()
        {
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            this.Services.TemplateEditorServices.EditTemplate(_model);
            this.Services.Surface.FocusDesignSurface();
        }

        protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            // Clearing first means a rejected model leaves no earlier control stored.
            Unload();

            _model = model as ITemplatedItemsControl;

            return _model != null;
        }
    }
}
