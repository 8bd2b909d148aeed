/*
 * Resets a selected screen part instance to its source through the scene editor services. Load
 * offers the action only when the instance has an Instance. It disables the action when the
 * instance came from an instantiated template or was not added in the current key frame. An
 * OnTemplateAppliedReloader re-runs loading when Instance changes.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class ResetScreenPartInstanceAction : ViewDesignerEditorAction
    {
        private readonly OnTemplateAppliedReloader _reloader;
        private ScreenPartInstance _screenPartInstance;

        public ResetScreenPartInstanceAction(ViewDesignerServices services) : base(services)
        {
            // Created once and reused; Load and Unload only retarget its subscription.
            _reloader = new OnTemplateAppliedReloader(this, services);
            Description = SR.ResetScreenPartInstanceAction;
            Tooltip = SR.ResetScreenPartInstanceActionTooltip;
            DisabledTooltip = SR.ResetScreenPartInstanceActionDisabledTooltip;
            ShortDescription = SR.ResetScreenPartInstanceShortAction;
            
        }

        public override void Unload()
        {
            _reloader.Unload();
            _screenPartInstance = null;
        }

        public override void Execute(bool insideTransaction)
        {
            Services.SceneEditorServices.ResetToSource(_screenPartInstance);
        }

        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            Unload();

            _screenPartInstance = model as ScreenPartInstance;

            if (_screenPartInstance != null)
            {
                // Watching starts before the Instance check, so an instance that is still empty is
                // reloaded once it gets one.
                _reloader.Load(_screenPartInstance, reloadActionCallback);
                if (_screenPartInstance.Instance != null)
                {
                    // The instantiated-template case returns right away with its own tooltip, so
                    // the key-frame check cannot overwrite that tooltip.
                    if (_screenPartInstance.WasAddedByInstantiatedTemplate())
                    {
                        DisabledTooltip = SR.ResetOnlyEnabledOnTemplateOrScreenPartSourceTooltip;
                        IsEnabled = false;
                        return true;
                    }

                    // Both disabled cases return true, so the action shows up disabled instead of
                    // hidden.
                    if (!Services.SceneEditorServices.WasAddedInCurrentKeyFrame(model))
                    {
                        DisabledTooltip = SR.ResetScreenPartInstanceActionDisabledTooltip;
                        IsEnabled = false;
                    }
                    else
                    {
                        IsEnabled = true;
                    }

                    return true;
                }
            }

            // Reached for models that are not screen part instances and for instances that are
            // still empty.
            return false;
        }
    }
}
