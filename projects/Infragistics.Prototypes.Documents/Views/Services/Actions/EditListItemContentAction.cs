/*
 * Enters container-edit mode on the content of a list item whose content is a shared part. It then
 * clears the selection and focuses the design surface. OnLoading records that shared part as
 * ContainerModel. Load adds one more condition: it hides the action while that content is already
 * the object being edited.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditListItemContentAction : EditContainerElementsEditorAction
    {
        public EditListItemContentAction(ViewDesignerServices services, string description)
            : base(services, description)
        {
        }

        public override void Execute(bool insideTransaction)
        {
            var screenPart = ContainerModel as SharedPart;

            // Execute quietly does nothing unless the stored container is a SharedPart with an
            // Instance, because the instance is what gets opened for editing.
            if (screenPart == null || screenPart.Instance == null)
                return;

            Services.ContainerEditServices.EditContainer(screenPart.Instance);
            // Clearing the selection after entering the container drops selections made outside
            // it.
            Services.SelectionServices.UnselectAll();
            Services.Surface.FocusDesignSurface();
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            var listItemModel = model as ListItem;

            if (listItemModel == null)
                return false;

            // Content that is not a SharedPart leaves ContainerModel null and hides the action.
            ContainerModel = listItemModel.Content as SharedPart;
            if (ContainerModel == null)
                return false;

            return true;
        }

        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            var listItemModel = model as ListItem;

            if (listItemModel == null)
                return false;

            // When the content is already being edited, entering it again would be a no-op, so the
            // action is hidden.
            if (Services.ContainerEditServices.EditingObject == listItemModel.Content)
                return false;

            // The remaining checks and the ContainerModel assignment are shared with OnLoading.
            return OnLoading(model, reloadActionCallback);
        }
    }
}
