/*
 * Opens the source screen part behind a selected screen part instance. OnLoading stores the
 * instance and registers it with an OnTemplateAppliedReloader, then offers the action only when
 * the instance has an Instance. When that property changes later, the reloader re-runs loading
 * through the callback.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditScreenPartAction : SelectableElementEditorActionBaseViewModel
    {
        /// <summary>
        /// Created once per action. It watches the Instance property of the current screen part
        /// instance and asks for a reload when it changes.
        /// </summary>
        private readonly OnTemplateAppliedReloader _reloader;
        private ScreenPartInstance _screenPartInstance;

        public EditScreenPartAction(ViewDesignerServices services) : base(services)
        {
            _reloader = new OnTemplateAppliedReloader(this, services);
            Description = SR.EditScreenPart;
            IconTemplateName = "UpRightFillArrowIcon";
        }

        public override void Unload()
        {
            _screenPartInstance = null;
            // Detaches the reloader's model-change subscription so it no longer fires for an old
            // selection.
            _reloader.Unload();
        }

        public override void Execute(bool insideTransaction)
        {
            Services.ScreenPartServices.EditSourceScreenPart(_screenPartInstance, null);
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            _screenPartInstance = model as ScreenPartInstance;

            if (_screenPartInstance != null)
            {
                // Registration happens before the Instance check, so an instance that is still
                // empty keeps being watched and the action can appear once Instance is set.
                _reloader.Load(_screenPartInstance, reloadActionCallback);
                if (_screenPartInstance.Instance != null)
                    return true;
            }

            return false;
        }
    }
}
