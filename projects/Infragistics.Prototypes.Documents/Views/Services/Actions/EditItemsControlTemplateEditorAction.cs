/*
 * Opens the template editor for a selected templated items control and then returns focus to the
 * design surface. OnLoading offers the action for any such control. When the template editor
 * refuses the edit, the action is disabled with a tooltip instead of hidden.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditItemsControlTemplateEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private ITemplatedItemsControl _model;

        public EditItemsControlTemplateEditorAction(ViewDesignerServices services) : base(services)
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
            // This relies on OnLoading having stored a non-null control; Unload sets it back to
            // null.
            Services.TemplateEditorServices.EditTemplate(_model);
            Services.Surface.FocusDesignSurface();
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            // The old reference is dropped before the cast, so a non-matching model leaves _model
            // null.
            Unload();
            _model = model as ITemplatedItemsControl;

            if (_model != null)
            {
                // Returning true on both branches keeps the action listed; only its enabled state
                // and tooltip differ.
                if (!Services.TemplateEditorServices.CanEditTemplate(_model))
                {
                    DisabledTooltip = SR.CtxPanelEditItemTemplateOnScreenpartInstanceDisabledTooltip;
                    IsEnabled = false;
                }
                else
                    IsEnabled = true;

                return true;
            }
            
            return false;
        }
    }
}
