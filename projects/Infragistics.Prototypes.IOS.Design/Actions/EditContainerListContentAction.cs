/*
 * Offers container-list content editing for controls that are both button bars and composite
 * controls, by loading their ContainerList part instead of the control itself. Load checks each
 * condition in turn and returns false at the first one that fails.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
    public class EditContainerListContentAction : EditItemsControlSelectedElementAction
    {
        private ViewElement _containerModel;

        public EditContainerListContentAction(ViewDesignerServices services, string description)
            : base(services, description)
        {
        }

        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            var buttonBar = model as IButtonBar;
            if (buttonBar == null)
            {
                return false;
            }

            var compositePartControl = model as ICompositeControlPart;
            if(compositePartControl == null)
            {
                return false;
            }

            // The first ContainerList among the composite parts becomes the edited model and is
            // kept in a field.
            _containerModel = compositePartControl.CompositeParts.FirstOrDefault(cp => cp is ContainerList);
            if (_containerModel == null)
            {
                return false;
            }

            // Refuses when that container is already the object being edited by the container edit
            // services.
            if (Services.ContainerEditServices.EditingObject == _containerModel)
            {
                return false;
            }

            // The base loading logic then runs against the container rather than the original
            // model.
            return OnLoading(_containerModel, reloadActionCallback);
        }
    }
}
