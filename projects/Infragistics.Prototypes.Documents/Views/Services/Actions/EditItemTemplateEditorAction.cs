/*
 * Opens the template editor for a shared part and then refocuses the design surface. If the part's
 * template is owned by a templated items control, that control's template is edited; otherwise the
 * part itself is edited. Load resolves the part through the overridable GetSharedPart. It keeps
 * the action visible but disabled, with an explanatory tooltip, when the template editor reports
 * that editing is not allowed.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditItemTemplateEditorAction : ViewDesignerEditorAction
    {
        private ISharedPart _model;

        public EditItemTemplateEditorAction(ViewDesignerServices services)
            : base(services)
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
            // Execute assumes a successful Load; after Unload, _model is null.
            var itemsControl = _model.Template.TemplateOwner as ITemplatedItemsControl;

            if (itemsControl != null)
            {
                Services.TemplateEditorServices.EditTemplate(itemsControl);
            }
            else
            {
                Services.TemplateEditorServices.EditTemplate(_model);
            }

            Services.Surface.FocusDesignSurface();
        }

        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            // Clearing first means a failed lookup leaves no stale part from an earlier selection.
            Unload();

            _model = GetSharedPart(model);

            if (_model != null)
            {
                // A part that cannot be edited still returns true, so the action shows up disabled
                // instead of disappearing.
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

        /// <summary>
        /// Hook that maps the selected model to the shared part to edit; the base version is a
        /// direct cast that yields null for other types.
        /// </summary>
        protected virtual ISharedPart GetSharedPart(DataObject model)
        {
            return model as ISharedPart;
        }
    }
}
