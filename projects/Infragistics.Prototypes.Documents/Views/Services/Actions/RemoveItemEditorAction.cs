using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    /// <summary>
    /// Editor Action to Remove an item from the active view
    /// </summary>
    public class RemoveItemEditorAction : ViewDesignerEditorAction
    {
        #region Private mutable members

        private DataObject _model;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="RemoveItemEditorAction"/> class.
        /// </summary>
        /// <param name="services">Services for performing certain actions in the designer.</param>
        public RemoveItemEditorAction(ViewDesignerServices services) 
            : base(services)
        {
            // The text is set once here because it does not depend on the loaded model.
            Description = SR.RemoveItemAction;
            Tooltip = SR.CtxPanelRemoveItemTooltip;
            // The secondary text differs on Mac.
            SecondaryText = EnvironmentHelper.IsMac
                ? global::Infragistics.Prototypes.Controls.Design.SR.RemoveItemActionSecondaryTextMac
                : global::Infragistics.Prototypes.Controls.Design.SR.RemoveItemActionSecondaryText;
            
        }
        #endregion

        #region Public Methods

        /// <summary>When it fails to load, it should be manually unloaded by calling this method,
        /// since usually Unload will not be called in this case.
        /// </summary>
        public override void Unload()
        {
            _model = null;
        }

        /// <summary>
        /// This will actually perform the changes to the model
        /// </summary>
        /// <param name="insideTransaction"></param>
        public override void Execute(bool insideTransaction)
        {
            // Deletion goes through the design services with the transaction flag; _model is not
            // passed to it.
            Services.ControlDesignServices.Delete(insideTransaction);
        }

        /// <summary>
        /// The protected method that performs all of the work of loading the data, you can call this
        /// when your editor action initializes, but make it protected if you publicly expose the Load.
        /// The assumption is that the methods are given the correct target and the result flag indicates
        /// if the action was successful.  Callers may use this information to Activate, you shouldn't
        /// call Activate from this method.
        /// </summary>
        /// <param name="model">The item where the action can be performed</param>
        /// <param name="reloadActionCallback">Callback to ask the owner to call Load() again, very useful for complex loading where the load result may 
        /// have unexpectedly changed</param>
        /// <returns>True if the load was successul</returns>
        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            // Any model is accepted and the result is always true, so this action is offered for
            // every item.
            Unload();
            _model = model;
            return true;
        }
        #endregion
    }
}
