/*
 * Resets the template of a selected shared part through the template editor. The instance's
 * container edit mode is kept across the reset. Load shows the action whenever a shared part is
 * found. It is disabled when the template came from an instantiated template, or when the model
 * was not added in the current key frame. GetSharedPart lets subclasses pick the part from a
 * related model.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class ResetItemTemplateEditorAction : ViewDesignerEditorAction
    {
        private ISharedPart _model;

        public ResetItemTemplateEditorAction(ViewDesignerServices services) : base(services)
        {
            Description = SR.ResetItemTemplateAction;
            ShortDescription = SR.ResetItemTemplateShortAction;
            Tooltip = SR.CtxPanelResetItemTemplateTooltip;
            DisabledTooltip = SR.ResetItemTemplateActionDisabledTooltip;
        }

        public override void Unload()
        {
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            // The edit mode is read before the reset and written back after it, so the instance
            // keeps its mode once its template changes.
            var editMode = ContainerDesignMetadata.GetEditMode(_model.Instance);
            Services.TemplateEditorServices.ResetTemplate(_model);
            ContainerDesignMetadata.SetEditMode(_model.Instance, editMode);
        }

        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            Unload();

            _model = GetSharedPart(model);

            if (_model != null)
            {
                // Parts that come from an instantiated template can only be reset at their source,
                // so the action stays visible but disabled.
                if (_model.Template.WasAddedByInstantiatedTemplate())
                {
                    DisabledTooltip = SR.ResetOnlyEnabledOnTemplateOrScreenPartSourceTooltip;
                    IsEnabled = false;
                }
                else if (!Services.SceneEditorServices.WasAddedInCurrentKeyFrame(model))           
                {
                    // The key-frame check gets the original model, not the resolved part.
                    DisabledTooltip = SR.ResetItemTemplateActionDisabledTooltip;
                    IsEnabled = false;
                }
                else
                {
                    IsEnabled = true;
                }

                // Any found part keeps the action listed; the branches above only set its enabled
                // state and tooltip.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subclasses override this to reach the part from a different selected model; a null
        /// result hides the action.
        /// </summary>
        protected virtual ISharedPart GetSharedPart(DataObject model)
        {
            return model as ISharedPart;
        }
    }
}
