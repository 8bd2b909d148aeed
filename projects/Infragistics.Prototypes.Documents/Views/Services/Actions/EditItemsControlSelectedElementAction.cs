/*
 * Enters container editing on the selected item of an items control. Load accepts a model only if
 * it is not already the object being edited and is an IItemsControl, and stores it in
 * _itemsControl. Execute needs that stored control. It finds the first selected ItemBase child,
 * opens that child for editing, clears the selection and refocuses the design surface.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditItemsControlSelectedElementAction : EditContainerElementsEditorAction
    {
        #region Members

        private IItemsControl _itemsControl;

        #endregion

        #region Constructors

        public EditItemsControlSelectedElementAction(ViewDesignerServices services, string description)
            : base(services, description)
        {
        }

        #endregion


        #region Overrides of ControlAction

        public override void Execute(bool insideTransaction)
        {
            var selectedItem = _itemsControl.Children.OfType<ItemBase>().FirstOrDefault(ib => ib.IsSelected);
            // With no selected ItemBase child, the action does nothing.
            if (selectedItem == null)
            {
                return;
            }

            Services.ContainerEditServices.EditContainer(selectedItem);
            Services.SelectionServices.UnselectAll();
            Services.Surface.FocusDesignSurface();
        }

        protected override bool OnLoading(DataObject model, System.Action<EditorAction> reloadActionCallback)
        {
            _itemsControl = model as IItemsControl;
            return _itemsControl != null;
        }
        
        protected override bool Load(DataObject model, System.Action<EditorAction> reloadActionCallback = null)
        {
            return Services.ContainerEditServices.EditingObject != model && OnLoading(model, reloadActionCallback);
        }

        #endregion
    }
}
