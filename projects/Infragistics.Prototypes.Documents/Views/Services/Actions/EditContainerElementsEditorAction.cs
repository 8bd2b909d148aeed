using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    /// <summary>
    /// Encapsulates an action for editing the elements inside a container <see cref="ViewElement"/>.
    /// </summary>
    public class EditContainerElementsEditorAction : SelectableElementEditorActionBaseViewModel
	{
        #region Constructors

        /// <summary>
		/// Initializes the editor action.
		/// </summary>
		public EditContainerElementsEditorAction(ViewDesignerServices services, string description)
			: base(services)
		{
			// Derived actions may clear or replace this text after the base constructor runs.
			SecondaryText = SR.SpaceClickToSelectElementsInside;
            Description = description;
		}
        #endregion

        #region Properties

        /// <summary>
        /// The container model being affected.
        /// </summary>
        protected ViewElement ContainerModel { get; set; }

        #endregion

        #region Overrides

        /// <summary>
		/// Clears the container model.
		/// </summary>
		public override void Unload()
		{
            ContainerModel = null;
		}

		/// <summary>
		/// Executes the action
		/// </summary>
		/// <param name="insideTransaction"></param>
		public override void Execute(bool insideTransaction)
		{
		    // Null when the last load did not receive a ViewElement.
		    if (ContainerModel == null)
				return;

            // The container is entered before the selection is cleared and focus is moved.
            Services.ContainerEditServices.EditContainer(ContainerModel);

			// Deselect everything since user can't select the container anyway
			Services.SelectionServices.UnselectAll();

			// Need to push the focus to the surface to continue editing
			Services.Surface.FocusDesignSurface();
		}


        /// <summary>
        /// Loads the container model
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns></returns>
        protected override bool OnLoading(DataObject model, System.Action<EditorAction> reloadActionCallback)
        {
            ContainerModel = model as ViewElement;
			// Any ViewElement loads the action; anything else hides it.
			return ContainerModel != null ;
        }
		#endregion

		#region Methods

		/// <summary>
		/// Loads this command.
		/// </summary>
		/// <param name="model"></param>
		protected override bool Load(DataObject model, System.Action<EditorAction> reloadActionCallback = null)
        {
            // Don't allow to edit the container we are currenly in containing it
            if (Services.ContainerEditServices.EditingObject == model)
                return false;

            // Calls OnLoading directly instead of base.Load, so the IsSelectable check does not
            // apply to this action or its subclasses.
            return OnLoading(model, reloadActionCallback);
        }
        #endregion
    }
}
