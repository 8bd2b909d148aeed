using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    /// <summary>
    /// This edit action relies on an already valid screen-part instantiated with a screen part instance and NOT source instance.
    /// </summary>
    public class EditScreenPartInstanceAction : EditContainerElementsEditorAction
    {
        private readonly OnTemplateAppliedReloader _reloader;

        /// <summary>
        /// Initializes a new <see cref="EditScreenPartInstanceAction"/>.
        /// </summary>
        public EditScreenPartInstanceAction(ViewDesignerServices services)
            : base(services, SR.EditScreenPartInstanceElements)
        {
            _reloader = new OnTemplateAppliedReloader(this, services);
            // Clears the secondary text the base constructor set.
            this.SecondaryText = null;
        }

        /// <summary>
        /// Unloads the reloader and the container model.
        /// </summary>
        public override void Unload()
        {
            // Releases the reloader before the base clears the container model.
            _reloader.Unload();
            base.Unload();
        }

        /// <summary>
        /// Enters the screen part with the services - provided it is rendered.
        /// </summary>
        /// <param name="insideTransaction"></param>
        public override void Execute(bool insideTransaction)
        {
            var screenPartInstance = ContainerModel as ScreenPartInstance;
            // Other containers pass straight through. A screen part whose Instance became null
            // after loading is ignored.
            if (screenPartInstance != null && screenPartInstance.Instance == null)
                return;

            base.Execute(insideTransaction);
        }


        /// <summary>
        /// Only returns true if the model is a <see cref="ScreenPartInstance"/> that contains a <see cref="Model.Views.Instance"/> rendered.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns></returns>
        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            
            var screenPart = model as ScreenPartInstance;
            // The reloader is loaded for any screen part, so the action reloads once the Instance
            // is present.
            if (screenPart != null)
            {
                _reloader.Load(screenPart, reloadActionCallback);
                // If we've loaded screen part that is already rendered (i.e. the template has succeeded) then we should show this command.
                if (screenPart.Instance != null)
                    return base.Load(model, reloadActionCallback);
            }

            // Non-screen-part models, and screen parts with no Instance, hide this action.
            return false;
        }

    }
}
